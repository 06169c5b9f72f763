/*
 * Drives the player and pet showcase: it tweens the camera between near and far anchor transforms,
 * shows the selected model while hiding the rest, and slides pet models in and out when cycling.
 * Selection comes from PlayerDataMgr.curPlayerId, which is persisted, and PetDataMgr.curPetId.
 * playerModels and petModels are indexed directly by these ids, so each array must be longer than
 * the largest id it is given. Most show methods face a model back toward this transform by taking
 * its Euler angles plus 180 on Y. Drag input in UiMgr is locked around player moves.
 */
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviour {

	/// <summary>
	/// Set by the last instance to run Awake; other scripts reach the controller through it.
	/// </summary>
	public static CameraController instance;

	public GameObject[] playerModels;
	public GameObject[] petModels;

	public Transform leftTran;
	public Transform rightTran;
	public Transform targetTran;
	public Transform rightTargetTran;

	/// <summary>
	/// True while SetCameraSpecialAction's rotation tween runs, and cleared in that tween's
	/// completion callback; Update returns early while it is set.
	/// </summary>
	private bool stopCameraCurTween;

	public Transform playerShowTF;
	public Transform petShowTF;

	public GameObject[] floorModels;

	public Transform middleTF;
	public Transform backTF;

	/// <summary>
	/// Not serialized, so it only holds the last value passed to setCameraMoveChange at runtime.
	/// </summary>
	[System.NonSerialized]
	public CameraMoveType cameraMoveType;
	public Transform nearTF;
	public Transform farTF;
	public Transform cameraTF;
	public float moveTime;

	public float cameraRotateSpeed = 5f;

	public float modelMoveTime = 1f;

	public Transform leftPos;	//模型的位置点
	public Transform rightPos;


	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if(stopCameraCurTween)
		{
			return;
		}
	}

	/// <summary>
	/// Records the mode, then tweens the camera's world position and local rotation toward the
	/// matching anchor over moveTime seconds; any other type only updates the field.
	/// </summary>
	public void setCameraMoveChange(CameraMoveType type)
	{
		cameraMoveType = type;
		if(type==CameraMoveType.FAR)
		{
			Vector3 targetAngle = farTF.localEulerAngles;
			cameraTF.DOMove(farTF.position,moveTime);
			cameraTF.DOLocalRotate(targetAngle,moveTime);
		}
		else if(type == CameraMoveType.NEAR)
		{
			Vector3 targetAngle = nearTF.localEulerAngles;
			cameraTF.DOMove(nearTF.position,moveTime);
			cameraTF.DOLocalRotate(targetAngle,moveTime);
		}
	}

	/// <summary>
	/// Other models are not hidden here. If this transform's Y angle is 30, the model gets Y 210.
	/// </summary>
	public void SetInitPlayer(){
		playerModels [PlayerDataMgr.instance.curTempPlayerId].SetActive (true);
		playerModels [PlayerDataMgr.instance.curTempPlayerId].transform.position = targetTran.position;
		playerModels [PlayerDataMgr.instance.curTempPlayerId].transform.rotation =  Quaternion.Euler (new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y + 180, transform.localEulerAngles.z));

	}

	/// <summary>
	/// Kills this transform's tweens, then tweens its local rotation to the current angles offset
	/// by targetYChange (0) over 0.2 seconds. When the tween ends, the flag is cleared and call
	/// runs if it is not null.
	/// </summary>
	public void SetCameraSpecialAction(bool isselectplayer,CallBack_Void call)
	{
		float targetYChange = 0;

		stopCameraCurTween = true;
		transform.DOKill();
		Vector3 cameraAngles = transform.localEulerAngles;
		transform.DOLocalRotate (new Vector3(cameraAngles.x,cameraAngles.y+targetYChange,cameraAngles.z), 0.2f).OnComplete(()=>{
			stopCameraCurTween = false;
			if(call!=null)
			{
				call();
			}
		});
	}

	/// <summary>
	/// Same steps as SetInitPlayer, applied to petModels at PetDataMgr.curPetId.
	/// </summary>
	public void SetInitPet(){
		
		petModels [PetDataMgr.instance.curPetId].SetActive (true);
		petModels [PetDataMgr.instance.curPetId].transform.position = targetTran.position;
		petModels [PetDataMgr.instance.curPetId].transform.rotation =  Quaternion.Euler (new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y + 180, transform.localEulerAngles.z));

	}

	/// <summary>
	/// Spins about its own up axis at cameraRotateSpeed degrees per second; speed 5 at 60 fps turns
	/// about 0.083 degrees per frame.
	/// </summary>
	void SetRotateCamera()
	{
		transform.RotateAround (transform.position,transform.up,cameraRotateSpeed*Time.deltaTime);
	}

	/// <summary>
	/// Folds 0–7 onto 0–3 (4→0, 5→1, 6→2, 7→3), the same as num % 4 in that range; negative values
	/// or values above 7 return 0.
	/// </summary>
	public int judgeNum(int num)
	{
		int returnNum = 0;
		switch (num) {
		case 0:
			returnNum = 0;
			break;
		case 1:
			returnNum = 1;
			break;
		case 2:
			returnNum = 2;
			break;
		case 3:
			returnNum = 3;
			break;
		case 4:
			returnNum = 0;
			break;
		case 5:
			returnNum = 1;
			break;
		case 6:
			returnNum = 2;
			break;
		case 7:
			returnNum = 3;
			break;
		default:
			break;
		}
		return returnNum;
	}

	/// <summary>
	/// Activates only the model at curPlayerId and faces it back, deactivating every other player
	/// model. curPlayerId must be a key of allPlayerProperties, or the dictionary indexer throws.
	/// </summary>
	public void checkCurrentPlayer()
	{
		int curPlayerNum =PlayerDataMgr.instance.curPlayerId;
		if (LItemManager.Instance.GetItem (PlayerDataMgr.instance.allPlayerProperties [PlayerDataMgr.instance.curPlayerId].itemId).Count > 0) {
		}
		for (int i = 0; i < playerModels.Length; i++) {
			if(i == curPlayerNum)
			{
				playerModels[i].SetActive(true);
				playerModels [i].transform.rotation = Quaternion.Euler (new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y + 180, transform.localEulerAngles.z));
			}
			else
			{
				playerModels[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Unlike checkCurrentPlayer, this also moves the chosen pet to targetTran and uses this
	/// transform's angles without the 180 offset. curPetNum is read before the item check, so the
	/// loop uses the id as it was on entry.
	/// </summary>
	public void checkCurrentPet()
	{
		int curPetNum =PetDataMgr.instance.curPetId;
		if (LItemManager.Instance.GetItem (PetDataMgr.instance.allPetProperties [PetDataMgr.instance.curPetId].itemId).Count > 0) {
			PetDataMgr.instance.curPetId = PetDataMgr.instance.curPetId;
		}
		for (int i = 0; i < petModels.Length; i++) {
			if(i == curPetNum)
			{
				petModels[i].transform.position = targetTran.position;
				petModels [i].transform.rotation = Quaternion.Euler (transform.localEulerAngles);
				petModels[i].SetActive(true);
			}
			else
			{
				petModels[i].SetActive(false);
			}
		}
	}


	void setShowVisible()
	{
		if(UiMgr.self.selectPetPanel.gameObject.activeSelf)
		{
			petShowTF.gameObject.SetActive(true);
		}
		else
		{
			petShowTF.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Only the local X changes; Y and Z stay where they are.
	/// </summary>
	public void backToMiddle()
	{
			UiMgr.self.isCanDrag=false;
			// Dragging stays locked for the 1 second move and is allowed again once it ends.
			playerModels [PlayerDataMgr.instance.curPlayerId].transform.DOLocalMoveX (targetTran.localPosition.x, 1.0f).OnComplete (() => {
				UiMgr.self.isCanDrag=true;
			});
	}

	/// <summary>
	/// Snaps the current player model to leftPos when UiMgr.self.isDirRight is true, otherwise to
	/// rightPos.
	/// </summary>
	public void setToPreparePos()	//回准备位置
	{
		if (UiMgr.self.isDirRight) {
			playerModels [PlayerDataMgr.instance.curPlayerId].transform.localPosition = leftPos.localPosition;
		} else {
			playerModels [PlayerDataMgr.instance.curPlayerId].transform.localPosition = rightPos.localPosition;
		}
	}

	/// <summary>
	/// Steps curPlayerId down with wraparound: with 4 models, 0 becomes 3. Each write goes through
	/// the property, so both the decrement and the wrap are saved through LPlayerUtils. The drag
	/// lock is set and cleared within the call.
	/// </summary>
	public void SetPlayerBtnLeft()
	{
		UiMgr.self.isCanDrag=false;
		PlayerDataMgr.instance.curPlayerId--;
		if (PlayerDataMgr.instance.curPlayerId < 0) {
			PlayerDataMgr.instance.curPlayerId = playerModels.Length - 1;
		}
		UiMgr.self.isCanDrag=true;
	}

	/// <summary>
	/// Mirror of SetPlayerBtnLeft: with 4 models, 3 becomes 0.
	/// </summary>
	public void SetPlayerBtnRight()
	{
		UiMgr.self.isCanDrag=false;
		PlayerDataMgr.instance.curPlayerId++;
		if (PlayerDataMgr.instance.curPlayerId > playerModels.Length-1) {
			PlayerDataMgr.instance.curPlayerId = 0;
		}
		UiMgr.self.isCanDrag=true;
	}

	public void SetPlayerLeftMoving()
	{
	}

	public void SetPlayerRightMoving()
	{
	}

	/// <summary>
	/// Slides the current pet out to rightTran and hides it when that tween ends, then selects the
	/// previous pet (wrapping to the last index) and slides it in from leftTran. SetUpdate(true)
	/// runs both tweens on unscaled time, so they still play when Time.timeScale is 0.
	/// </summary>
	public void SetPetBtnLeft()
	{
		// Captured before the id changes, so the completion callback hides the outgoing pet and
		// not the new one.
		int curpetindex = PetDataMgr.instance.curPetId;
		int curid = 0;
		petModels [curpetindex].transform.DOKill();
		petModels [curpetindex].transform.DOMove (rightTran.position, modelMoveTime).SetUpdate(true).OnComplete (() => {
			petModels [curpetindex].SetActive(false);
		});
		PetDataMgr.instance.curPetId--;
		if (PetDataMgr.instance.curPetId < 0) {
			PetDataMgr.instance.curPetId = petModels.Length - 1;
		}
		if (LItemManager.Instance.GetItem (PetDataMgr.instance.allPetProperties [PetDataMgr.instance.curPetId].itemId).Count > 0) {
			PetDataMgr.instance.curPetId = PetDataMgr.instance.curPetId;
		}
		curid = PetDataMgr.instance.curPetId;
		// Killing this pet's tweens also cancels a pending hide callback. With two pets and two
		// quick presses, the pet coming back in is therefore not deactivated by its earlier exit
		// tween.
		petModels [curid].transform.DOKill();
		petModels [curid].transform.position = leftTran.position;
		petModels [curid].transform.rotation =  Quaternion.Euler (new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y + 180, transform.localEulerAngles.z));
		petModels [curid].SetActive (true);
		petModels [curid].transform.DOMove (targetTran.position, modelMoveTime).SetUpdate(true).OnComplete (() => {
		});
	}

	/// <summary>
	/// Mirror of SetPetBtnLeft: the outgoing pet leaves toward leftTran, and the next pet (wrapping
	/// to 0) enters from rightTran.
	/// </summary>
	public void SetPetBtnRight()
	{
		int curpetindex = PetDataMgr.instance.curPetId;
		int curid = 0;
		petModels [curpetindex].transform.DOKill();
		petModels [curpetindex].transform.DOMove (leftTran.position, modelMoveTime).SetUpdate(true).OnComplete (() => {
			petModels [curpetindex].SetActive(false);
		});
		PetDataMgr.instance.curPetId++;
		if (PetDataMgr.instance.curPetId >= petModels.Length) {
			PetDataMgr.instance.curPetId = 0;
		}
		if (LItemManager.Instance.GetItem (PetDataMgr.instance.allPetProperties [PetDataMgr.instance.curPetId].itemId).Count > 0) {
			PetDataMgr.instance.curPetId = PetDataMgr.instance.curPetId;
		}
		curid = PetDataMgr.instance.curPetId;
		petModels [curid].transform.DOKill();
		petModels [curid].transform.position = rightTran.position;
		petModels [curid].transform.rotation =  Quaternion.Euler (new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y + 180, transform.localEulerAngles.z));
		petModels [curid].SetActive (true);
		petModels [curid].transform.DOMove (targetTran.position, modelMoveTime).SetUpdate(true).OnComplete (() => {
		});
	}

	/// <summary>
	/// Turns off the GraySkin child on the current player model and turns it on for every other
	/// one. Each model needs that child, or FindChild returns null and the access throws.
	/// </summary>
	public void showCurPlayerHighLight()
	{
		for (int i = 0; i < playerModels.Length; i++) {
			if(i == PlayerDataMgr.instance.curPlayerId)
			{
				playerModels[i].transform.FindChild("GraySkin").gameObject.SetActive(false);
			}
			else
			{
				playerModels[i].transform.FindChild("GraySkin").gameObject.SetActive(true);
			}
		}
	}

}
