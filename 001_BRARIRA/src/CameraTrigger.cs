/*
 * A player-layer trigger that passes its offset, easing speed and follow flag to
 * CameraMove.SetCameraOffect.
 */
using UnityEngine;
using DG.Tweening;

public class CameraTrigger : MonoBehaviour {
	public Vector3 _cameraOffect;
	public float _speed = 1;
	public bool _isFllow = true;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == Data.self.playerLayer)
		{
			CameraMove.self.SetCameraOffect (_cameraOffect,_speed,_isFllow);
		}
	}
}
