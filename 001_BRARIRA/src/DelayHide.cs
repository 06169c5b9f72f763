/*
 * Deactivates its object once delayTime seconds of Time.time have passed after each enable.
 */
using UnityEngine;

public class DelayHide : MonoBehaviour {
	public float delayTime;
	private float curDelayTime;

	void OnEnable()
	{
		curDelayTime = delayTime + Time.time;
	}
	
	void Update () {
		if(curDelayTime <= Time.time)
		{
			gameObject.SetActive(false);
		}
	}
}
