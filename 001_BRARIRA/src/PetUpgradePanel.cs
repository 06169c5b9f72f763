/*
 * Shows the selected pet's level, power, HP and attack with next-level previews, and starts paid
 * upgrades through UiMgr. While enabled it listens for LItemUpgradeEvent and adds SetExitSelf to
 * UiMgr.self.PanelAction. OnDisable removes whichever PanelAction entry is last, and stops
 * listening. On enable, only the model at curPetId is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetUpgradePanel : MonoBehaviour {

	public static PetUpgradePanel instance;

	public Text petNameText;
	public Text petLevelText;
	public Text petPowerText;
	public Text curHpText;
	public Text nextHpText;
	public Text curAttackText;
	public Text nextAttackText;

	public GameObject btnSuperAdvance;
	public GameObject btnAdvance;
	public GameObject fullLevelObj;
	public Image advancePriceImg;
	public Text advancePriceText;
	public Image superAdvancePriceImg;
	public Text superAdvancePriceText;

	public GameObject[] petModels;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		LGameEventDispatcher.addListener("LItemUpgradeEvent",OnItemUpgrEvent);

		UiMgr.self.PanelAction.Add(SetExitSelf);
		SetRefreshPetProperty (PetDataMgr.instance.curPetId);
		for (int i = 0; i < petModels.Length; i++) {
			if(i == PetDataMgr.instance.curPetId)
			{
				petModels[i].SetActive(true);
			}
			else
			{
				petModels[i].SetActive(false);
			}
		}
	}

	void OnDisable()
	{
		LGameEventDispatcher.removeListener("LItemUpgradeEvent",OnItemUpgrEvent);

		if (UiMgr.self.PanelAction.Count >= 1) {
			UiMgr.self.PanelAction.RemoveAt (UiMgr.self.PanelAction.Count - 1);
		}
	}

	public void SetExitSelf()
	{
		gameObject.SetActive (false);
	}

	#region card method
	/// <summary>
	/// Caps the level at maxGrade, then reads each table at level minus one: at level 3 the current
	/// HP is petHp[2] and the preview is petHp[3]. At max grade the preview repeats the current
	/// values and fullLevelObj replaces both buttons. Otherwise it shows the full-level price and
	/// the price for curlevel + 1. A level of 0 would index -1 and throw.
	/// </summary>
	public void SetRefreshPetProperty(int petid)
	{
		PetProperty petdata = PetDataMgr.instance.GetPetData (petid);
		int curlevel = PetDataMgr.instance.GetCurLevel (petid);
		if (curlevel > PetDataMgr.maxGrade) {
			curlevel = PetDataMgr.maxGrade;
		}
		petNameText.text = petdata.petName;
		petLevelText.text = curlevel.ToString ();
		petPowerText.text = petdata.petPower [curlevel - 1].ToString ();
		curHpText.text = petdata.petHp [curlevel - 1].ToString ();
		curAttackText.text = petdata.petAttack [curlevel - 1].ToString ();
		if (curlevel == PetDataMgr.maxGrade) {
			nextHpText.text = petdata.petHp [curlevel - 1].ToString ();
			nextAttackText.text = petdata.petAttack [curlevel - 1].ToString ();
			btnSuperAdvance.SetActive (false);
			btnAdvance.SetActive (false);
			fullLevelObj.SetActive (true);
		} else {
			nextHpText.text = petdata.petHp [curlevel].ToString ();
			nextAttackText.text = petdata.petAttack [curlevel].ToString ();
			btnSuperAdvance.SetActive (true);
			btnAdvance.SetActive (true);
			fullLevelObj.SetActive (false);
			UiMgr.self.SetShowThingPrice (superAdvancePriceImg, superAdvancePriceText, 
				LPaymentConfigManager.GetPayConfigItem (petdata.itemId, 5, DealPayReason.fullLevel, false), null);
			UiMgr.self.SetShowThingPrice (advancePriceImg, advancePriceText, 
				LPaymentConfigManager.GetPayConfigItem (petdata.itemId, curlevel + 1, DealPayReason.oneLevel, false), null);
		}
	}

	/// <summary>
	/// Requests a one-level upgrade to curlevel + 1, and only below maxGrade. The level comes from
	/// curTempPetId, while the item id comes from GetCurPetData.
	/// </summary>
	public void SetAdvancePet()
	{
		int curlevel = PetDataMgr.instance.GetCurLevel (PetDataMgr.instance.curTempPetId);
		if (curlevel < PetDataMgr.maxGrade) {
			UiMgr.self.SetUpgrade(PetDataMgr.instance.GetCurPetData().itemId,curlevel+1,OnAdvanceResult);
		}
	}

	/// <summary>
	/// Only PayResultCode.计费成功 shows the success panel; param1 and payType are not read.
	/// </summary>
	public void OnAdvanceResult(PayResult result, int param1,int payType)
	{
		if (result.code == PayResultCode.计费成功) {
			UiMgr.self.upSuccessPanel.showUp (false);
		}
	}

	/// <summary>
	/// Requests the jump straight to maxGrade with no level check, unlike SetAdvancePet.
	/// </summary>
	public void SetSuperAdvancePet()
	{
		UiMgr.self.SetOneKeyFullLevel (PetDataMgr.instance.GetCurPetData().itemId,PetDataMgr.maxGrade,OnSuperAdvanceResult);
	}

	public void OnSuperAdvanceResult(PayResult result, int param1,int payType)
	{
		if (result.code == PayResultCode.计费成功) {
			UiMgr.self.upSuccessPanel.showUp (false);
		}
	}

	#endregion

	#region event
	/// <summary>
	/// Refreshes only when the upgraded item belongs to the current pet; the cast expects every
	/// event under this name to be an LItemUpgradeEvent.
	/// </summary>
	private void OnItemUpgrEvent(object sender,LGameEvent evt)
	{
		LItemUpgradeEvent e = (LItemUpgradeEvent)evt;
		if (e.itemId == PetDataMgr.instance.GetCurPetData().itemId) {
			SetRefreshPetProperty(PetDataMgr.instance.curPetId);
		}
	}
	#endregion
}
