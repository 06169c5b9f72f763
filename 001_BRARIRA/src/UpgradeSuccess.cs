/*
 * Plays an upgrade celebration each time the object is enabled: sound, a short hidden delay, the
 * effect and side pieces shown, then self-deactivation.
 */
using UnityEngine;
using System.Collections;

public class UpgradeSuccess : MonoBehaviour
{
	public Transform successEffect;
	
	public RectTransform left;
	public RectTransform right;

	public AudioClip _upSound;

	void OnEnable()
	{
		successEffect.gameObject.SetActive(false);
		left.gameObject.SetActive(false);
		right.gameObject.SetActive(false);
		StartCoroutine(ShowUp());
	}

	IEnumerator ShowUp()
	{
		if(_upSound)
		{
			Data.self.SetPlayEffectAC(_upSound);
		}
		var tempTime = TimeMgr.unscaledTime + 0.2f;
		while(TimeMgr.unscaledTime < tempTime)
		{
			yield return null;
		}
		successEffect.gameObject.SetActive(true);
		left.gameObject.SetActive(true);
		right.gameObject.SetActive(true);

		// This wait follows Time.timeScale; deactivating afterwards lets the next OnEnable replay
		// everything.
		yield return new WaitForSeconds(1.2f);

		gameObject.SetActive(false);
	}
}
