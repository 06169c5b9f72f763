/*
 * Implements a portal. A BEGIN portal teleports the player to _transferPoint. An END portal sends
 * the player back to the spot saved at the last transfer and kills any live Boss_SuperPig or
 * Goblin. Transfer freezes the player, detaches the camera and glides it toward the target.
 * StartCameraMove then restores everything two seconds later, and the portal destroys itself after
 * the trip starts.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PropProtal : MonoBehaviour
{
	public Transform _transferPoint;
	public GameObject _transferEffect;
	public AudioClip _protalAc;
	public ProtalType _protalType;

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.layer == Data.self.playerLayer) {
			// The roll is stopped before Transfer freezes the player and zeroes their velocity.
			if (Player.self.curStateType == Player.StateType.RollLoop) {
				Player.self.SetAheadStopSpring ();
			}

			switch (_protalType) {
			case ProtalType.PROTAL_BEGIN:
				Transfer (_transferPoint.position);
				if (_protalAc)
					Data.self.SetPlayEffectAC (_protalAc);
				break;

			case ProtalType.PROTAL_END:
				if (_protalAc)
					Data.self.SetPlayEffectAC (_protalAc);
				// The argument is read before Transfer overwrites _preTransferPosition, so the
				// player returns to the position saved when they entered the BEGIN portal.
				Transfer (Player.self._preTransferPosition);
				if (Boss_SuperPig._instance) {
					Boss_SuperPig._instance.Dead ();
				}
				if (Goblin._instance) {
					Goblin._instance.Dead ();
				}
				break;
			}

			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Teleports the player at once, then gives back camera follow, control and gravity after the
	/// wait, once the camera's glide is over.
	/// </summary>
	IEnumerator StartCameraMove (Vector3 position)
	{
		Player.self.myTF.position = position;
		yield return new WaitForSeconds (2.0f);
		CameraMove cm = Camera.main.GetComponent<CameraMove> ();
		cm.lookTarget = Player.self.myTF;
		cm.enabled = true;
		Player.self.curIsDisControl = false;
		Player.self.myRigidbody.useGravity = true;
		Player.self.myTF.eulerAngles = Vector3.zero;
	}

	void Transfer (Vector3 position)
	{
		GameObject obj = Singleton<UIManager>.Instance.GetSingleUI (UIType.MainMenu);
		MainMenuView mmv = obj.GetComponent<MainMenuView> ();
		if (mmv) {
			mmv.StartSplash ();
		}
		Player.self.curIsDisControl = true;
		Player.self.myRigidbody.useGravity = false;
		Player.self.myRigidbody.velocity = Vector3.zero;
		// This is saved before the teleport so that a later END portal can bring the player back
		// here.
		Player.self._preTransferPosition = Player.self.transform.position;
		CameraMove cm = Camera.main.GetComponent<CameraMove> ();
		cm.lookTarget = null;
		cm.enabled = false;
		// The camera keeps its usual deepth, heigh and wide offset from the target and glides
		// there linearly over one second. That finishes inside StartCameraMove's two-second wait.
		Camera.main.transform.DOMove (position + new Vector3 (cm.deepth, cm.heigh, cm.wide), 1.0f).SetEase (Ease.Linear);

		// Run by the player, since the portal is destroyed in this frame.
		Player.self.StartCoroutine (StartCameraMove (position));
	}

	public enum ProtalType
	{
		PROTAL_BEGIN,
		PROTAL_END
	}
}
