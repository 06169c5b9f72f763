/*
 * Switches the role-select view between near and far framing. The camera tweens to the anchor, the
 * background moves to initPos for FAR or farBgPos for NEAR, and the player models turn, all over
 * moveTime seconds.
 */
using UnityEngine;
using DG.Tweening;

public class SelectRoleCamera : MonoBehaviour {
	public static SelectRoleCamera instance;

	public GameObject[] playerModels;
	public GameObject[] petModels;

	public Transform nearTF;
	public Transform farTF;
	public Transform initPos;
	public Transform farBgPos;
	public Transform cameraTF;
	public Transform bgTF;
	public float moveTime;

	[System.NonSerialized]
	public SelectCameraMoveType cameraMoveType;


	void Awake()
	{
		instance = this;
	}

	public void setCameraMoveChange(SelectCameraMoveType type)
	{
		cameraMoveType = type;
		if(type==SelectCameraMoveType.FAR)
		{
			Vector3 targetAngle = farTF.localEulerAngles;
			cameraTF.DOMove(farTF.position,moveTime);
			cameraTF.DOLocalRotate(targetAngle,moveTime);
			bgTF.DOMove (initPos.position, moveTime);
			setPlayersRotate (false);
		}
		else if(type == SelectCameraMoveType.NEAR)
		{
			Vector3 targetAngle = nearTF.localEulerAngles;
			cameraTF.DOMove(nearTF.position,moveTime);
			cameraTF.DOLocalRotate(targetAngle,moveTime);
			bgTF.DOMove (farBgPos.position, moveTime);
			setPlayersRotate (true);
		}
	}

	/// <summary>
	/// Near turns each player model to local Y -19 degrees and far turns it back to 0. Both use
	/// moveTime, so the models finish turning with the camera.
	/// </summary>
	private void setPlayersRotate(bool isNear)
	{
		if (isNear) {
			for (int i = 0; i < playerModels.Length; i++) {
				playerModels [i].transform.DOLocalRotate (new Vector3 (0, -19, 0), moveTime);
			}
		} else {
			for (int i = 0; i < playerModels.Length; i++) {
				playerModels [i].transform.DOLocalRotate (new Vector3 (0, 0, 0), moveTime);
			}
		}


	}
}
