/*
 * Turns any player-layer object that enters this trigger to this object's world rotation over a
 * 0.1-second tween.
 */
using DG.Tweening;
using UnityEngine;

public class SlideTrigger : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == Data.self.playerLayer)
		{
			other.transform.DORotate(base.transform.eulerAngles, 0.1f);
		}
	}
}
