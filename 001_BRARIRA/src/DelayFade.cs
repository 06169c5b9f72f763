/*
 * On each enable, resets the Image to opaque white; after delayTime seconds it fades the alpha to
 * endColor over another delayTime seconds, once per enable.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DelayFade : MonoBehaviour {
	public float endColor;
	public float delayTime;
	private float curDelayTime;
	
	private bool isFade;
	
	void OnEnable()
	{
		GetComponent<Image>().color = new Color32(255,255,255,255);
		curDelayTime = delayTime + Time.time;
		isFade = false;
	}

	void Update () {
		if(curDelayTime <= Time.time && !isFade)
		{
			if(GetComponent<Image>())
			{
				isFade = true;
				GetComponent<Image>().DOFade(endColor, delayTime);
			}
		}
	}
}
