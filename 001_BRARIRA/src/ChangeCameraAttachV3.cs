/*
 * Holds an attach value and a duration, and checks colliders entering its trigger against the
 * player layer.
 */
using UnityEngine;

public class ChangeCameraAttachV3 : MonoBehaviour
{
	public int attachX;

	public float duration;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == Data.self.playerLayer)
		{
		}
	}
}
