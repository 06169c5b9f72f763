using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LSDK;

/// <summary>
/// The UI hub on the boot object: pushes the first screen, runs purchases through LPayment, shows
/// what was gained, decides which gift opens on its own, and holds the flags the views share.
/// </summary>
public class UiMgr : MonoBehaviour
{
	public static UiMgr self;

	public enum UserType
	{
		根据充值金额判断,
		默认非特殊用户,
		默认特殊用户,
	}

	public enum NumSpriteEnum
	{
		Yellow,
		Red,
		Green,
		Blue,
	}

	/// <summary>
	/// One role's current power, as UpPanel reads it.
	/// </summary>
	public class RolePower
	{
		public int FightingPower;
	}

	#region settings (boot prefab)
	public UserType userType;
	public bool isSpecialUser;
	public bool isBlockGift;
	public bool isDemo;
	public bool isShowCostConfirm = true;

	public AudioClip uiBgAudioClip;
	public AudioClip[] uiBtnAudioClip;
	public AudioClip[] gameBgAudioClips;
	public AudioClip gameBgAudioClip;

	public LoadPanel loadPanel;
	public Camera UICamera;
	public GameObject panelEffect;
	public GameObject getAnimalEffect;
	public Transform selectPetPanel;
	public GameObject tapJoyObj;
	public UpPanel upSuccessPanel;
	/// <summary>
	/// Digit sprites 0-9 for each NumSpriteEnum in turn: colour c, digit d is at c * 10 + d.
	/// </summary>
	public Sprite[] numSprites;
	#endregion

	#region shared state
	[NonSerialized]
	public List<Action> PanelAction = new List<Action>();
	[NonSerialized]
	public CallBack_Void gainThingPanelYesCB;
	[NonSerialized]
	public CallBack_Void autoToNextPanel;

	[NonSerialized]
	public ConsumeType consumeType;
	[NonSerialized]
	public int consumeItemId;
	[NonSerialized]
	public bool isShowConsumeTargetName;
	[NonSerialized]
	public int tempBuyItemId;
	[NonSerialized]
	public int tempBuyItemCount;

	[NonSerialized]
	public bool autoShowGift;
	[NonSerialized]
	public GiftPath tempGiftPanelPath;
	/// <summary>
	/// 0 none, 1 the gift was opened from the run's HUD, 2 it was bought from there.
	/// </summary>
	[NonSerialized]
	public int enterRoleGiftFighting;
	[NonSerialized]
	public int enterPetGiftFighting;
	[NonSerialized]
	public bool showRoleGiftFighting;
	[NonSerialized]
	public bool moveRoleGift;
	[NonSerialized]
	public bool showNotHaveRole;
	[NonSerialized]
	public bool buyPackageWhenRevive;
	[NonSerialized]
	public int tempChangeRoleId = -1;

	[NonSerialized]
	public bool fromHomeToSelectRolePanel;
	[NonSerialized]
	public bool fromRoleToPetPanel;
	[NonSerialized]
	public bool fromPetToLevelPanel;
	[NonSerialized]
	public bool backToSelectRoleFromFighting;
	[NonSerialized]
	public bool autoBackToMainCity;
	[NonSerialized]
	public bool isShowNextStep = true;
	[NonSerialized]
	public bool hasTrialRole;
	[NonSerialized]
	public bool hasInitParams;
	[NonSerialized]
	public bool isLoginSucc;
	[NonSerialized]
	public bool canClickBtn = true;
	[NonSerialized]
	public bool isCanDrag = true;
	[NonSerialized]
	public bool isDirRight;
	[NonSerialized]
	public bool canPetAutoAttack = true;
	#endregion

	int[] _playerOldPower;
	bool hasShowGameTip;
	bool isShaking;

	void Awake()
	{
		self = this;
		DontDestroyOnLoad(gameObject);
		LAldenia.Instance.RegisterSDKInf(new DefaultSDKInfImpl());
	}

	void Start()
	{
		LAldenia.OnGotPackageListData += SetGotServerParams;
		// A direct-start build is already in a level (ChapterMgr starts it).
		if (!Data.self.build.isDirectStart)
		{
			Singleton<ContextManager>.Instance.Push(new StartGameContext());
		}
	}

	void Update()
	{
		// The back key closes the last tip or confirm panel first.
		if (Input.GetKeyDown(KeyCode.Escape) && PanelAction.Count > 0)
		{
			PanelAction[PanelAction.Count - 1]();
		}
	}

	/// <summary>
	/// The server's switches: the UI mode and special user first, then the gift settings.
	/// </summary>
	void SetGotServerParams()
	{
		ShowBtUI.instance.GetShowBtUIParam();
		ShowGiftBox.instance.GetPackageParams();
	}

	public static void SetSendPageLog(bool isPage, string from, string to, string mark = "")
	{
		LAldenia.Instance.logSender.SendPageLog(isPage, from, to, mark);
	}

	#region purchase
	/// <summary>
	/// Buys count of itemId through the SDK at the pay config's price; isConfirm lets the SDK ask
	/// before charging money for missing diamonds or coins. The result goes to callBack.
	/// </summary>
	public void SetBuyThingPassSDK(int itemId, int count, bool isConfirm, Action<PayResult, int, int> callBack, bool sdkFlag = false)
	{
		LPayment.Instance.StartBuyItem(itemId, count, GetPayCallBack(callBack), LogData.Get(LPayReason.购买物品, itemId, count, -1), isConfirm, sdkFlag);
	}

	/// <summary>
	/// Buys the next level, level, of itemId.
	/// </summary>
	public void SetUpgrade(int itemId, int level, Action<PayResult, int, int> callBack)
	{
		LPayment.Instance.StartBuyItem(itemId, level, GetPayCallBack(callBack), LogData.Get(LPayReason.购买物品, itemId, level, -1), true, false, DealPayReason.oneLevel);
	}

	/// <summary>
	/// Buys every level of itemId up to level at the full-level price.
	/// </summary>
	public void SetOneKeyFullLevel(int itemId, int level, Action<PayResult, int, int> callBack)
	{
		LPayment.Instance.StartBuyItem(itemId, level, GetPayCallBack(callBack), LogData.Get(LPayReason.购买物品, itemId, level, -1), true, false, DealPayReason.fullLevel);
	}

	/// <summary>
	/// Hands the result on; a purchase that did not go through is also told on screen.
	/// </summary>
	Action<PayResult, int, int> GetPayCallBack(Action<PayResult, int, int> callBack)
	{
		return (result, itemId, payType) =>
		{
			if (result.code != PayResultCode.计费成功 && MessageController.instance != null)
			{
				MessageController.SetShowMessage("购买失败！", Color.red);
			}
			if (callBack != null)
			{
				callBack(result, itemId, payType);
			}
		};
	}

	/// <summary>
	/// Runs buyAction when the diamonds or coins for the price (count of itemId for reason) are at
	/// hand, or it is paid in money. Otherwise it asks first, naming what is missing and what the
	/// price is for (consumeType): the shortage popup (with a month tip, the month one) runs
	/// buyAction on confirm, where the SDK offers the money for the rest, and loseAction on cancel.
	/// </summary>
	public void SetPublicBuyDiamondOrCoin(int itemId, int count, DealPayReason reason, CallBack_Void buyAction, CallBack_Void loseAction = null, string tipMonth = null)
	{
		LPayItem payItem = LPaymentConfigManager.GetPayConfigItem(itemId, count, reason);
		int have = payItem == null ? 0 : LItemManager.Instance.GetItem(payItem.priceItemId).Count;
		if (payItem == null || payItem.chargeId > 0 || have >= payItem.price)
		{
			buyAction();
			return;
		}
		consumeItemId = itemId;
		isShowConsumeTargetName = true;
		tempBuyItemId = payItem.priceItemId;
		tempBuyItemCount = payItem.price - have;
		string currency = LItemManager.Instance.GetItem(tempBuyItemId).name;
		string title = currency + "不足";
		string text = "还差" + tempBuyItemCount + currency + "，是否购买" + currency + "？";
		if (string.IsNullOrEmpty(tipMonth))
		{
			Singleton<ContextManager>.Instance.Push(new SpecialSecondContext());
			Singleton<UIManager>.Instance.GetSingleUI(UIType.SpecialSecond).GetComponent<SpecialSecondPopupView>().SetInfo(buyAction, title, text, loseAction);
		}
		else
		{
			Singleton<ContextManager>.Instance.Push(new MonthSecondContext());
			Singleton<UIManager>.Instance.GetSingleUI(UIType.MonthSecond).GetComponent<MonthSecondPopupView>().SetInfo(buyAction, title, text, loseAction, tipMonth);
		}
	}

	/// <summary>
	/// Sets itemId to exactly level (a redeemed full level may have gone past it).
	/// </summary>
	public void SetThingCurLevel(int itemId, int level)
	{
		LItemManager.Instance.UpgradeItem(itemId, level - LItemManager.Instance.GetItem(itemId).Level);
	}

	/// <summary>
	/// Shows the price of payItem: the icon of what it is paid in and the amount (money in yuan);
	/// with no price (not for sale) priceObj, the group, is hidden.
	/// </summary>
	public void SetShowThingPrice(Image priceImg, Text priceText, LPayItem payItem, GameObject priceObj = null)
	{
		if (priceObj != null)
		{
			priceObj.SetActive(payItem != null);
		}
		if (payItem == null)
		{
			priceText.text = string.Empty;
			return;
		}
		priceImg.SetSprite(LItemManager.Instance.GetItem(payItem.priceItemId).spriteName);
		priceText.text = payItem.chargeId > 0 ? payItem.money + "元" : payItem.price.ToString();
	}
	#endregion

	#region gain
	/// <summary>
	/// Lists count of itemId in the gain panel, opening it when it is not open; itemNum is how
	/// many entries the panel is sized for.
	/// </summary>
	public void SetGainThingItem(int itemId, int count, int itemNum)
	{
		if (!(Singleton<ContextManager>.Instance.TopView() is AchievesPopupView))
		{
			Singleton<ContextManager>.Instance.Push(new AchievesPopupContext());
		}
		Singleton<UIManager>.Instance.GetSingleUI(UIType.Achieves).GetComponent<AchievesPopupView>().SetParams(itemId, count, itemNum);
	}

	/// <summary>
	/// Shows num with one digit per image from the left, hiding the images left over; isFillZero
	/// pads with zeros to fill every image, isAlignRight puts the last digit in the last image.
	/// </summary>
	public void SetImageNumber(int num, Image[] images, NumSpriteEnum color, bool isFillZero, bool isAlignRight)
	{
		string digits = num.ToString();
		if (isFillZero)
		{
			digits = digits.PadLeft(images.Length, '0');
		}
		int start = isAlignRight ? images.Length - digits.Length : 0;
		for (int i = 0; i < images.Length; i++)
		{
			int d = i - start;
			bool show = d >= 0 && d < digits.Length;
			images[i].gameObject.SetActive(show);
			if (show)
			{
				images[i].sprite = numSprites[(int)color * 10 + digits[d] - '0'];
			}
		}
	}
	#endregion

	#region power
	public int[] playerOldPower
	{
		get
		{
			if (_playerOldPower == null)
			{
				_playerOldPower = new int[PlayerDataMgr.instance.allPlayerProperties.Count];
			}
			return _playerOldPower;
		}
	}

	/// <summary>
	/// The current power of every role, each with the current pet.
	/// </summary>
	public RolePower[] rolePowers
	{
		get
		{
			RolePower[] powers = new RolePower[playerOldPower.Length];
			for (int i = 0; i < powers.Length; i++)
			{
				powers[i] = new RolePower();
				powers[i].FightingPower = GetTrueTotalPower(i);
			}
			return powers;
		}
	}

	public int GetCurTrueTotalPower()
	{
		return GetTrueTotalPower(PlayerDataMgr.instance.curPlayerId);
	}

	/// <summary>
	/// The role's power at its level, plus the current pet's at its level when a pet is owned.
	/// </summary>
	int GetTrueTotalPower(int playerId)
	{
		int level = Mathf.Max(PlayerDataMgr.instance.GetPlayerCurLevel(playerId), 1);
		int power = PlayerDataMgr.instance.GetPlayerData(playerId).playerPower[level - 1];
		if (PetDataMgr.instance.curPetId > -1)
		{
			int petLevel = Mathf.Min(PetDataMgr.instance.GetCurLevel(PetDataMgr.instance.curPetId), PetDataMgr.maxGrade);
			if (petLevel > 0)
			{
				power += PetDataMgr.instance.GetCurPetData().petPower[petLevel - 1];
			}
		}
		return power;
	}
	#endregion

	#region gift routing
	/// <summary>
	/// True when the pack (5 role pack, 6 pet pack) is owned.
	/// </summary>
	public bool SetJudgePackageIsBuide(int packageId)
	{
		return LItemManager.Instance.GetItem(packageId).Count > 0;
	}

	/// <summary>
	/// Opens the gift the server settings pick for this screen, if it is still for sale; with none,
	/// autoShowGift is cleared (ending the chain of gifts) and noneAction runs.
	/// </summary>
	public void SetJudgeAutoEnterGiftPanel(GiftPath path, CallBack_Void roleAction, CallBack_Void petAction, CallBack_Void newComerAction, CallBack_Void monthAction = null, CallBack_Void noneAction = null)
	{
		CallBack_Void action = null;
		switch (ShowGiftBox.instance.GetGiftAutoShow(path))
		{
			case GiftType.RolePackage:
				action = SetJudgePackageIsBuide((int)ItemID.RolePackage) ? null : roleAction;
				break;
			case GiftType.petPackage:
				action = SetJudgePackageIsBuide((int)ItemID.PetPackage) ? null : petAction;
				break;
			case GiftType.NewComerPackage:
				action = SetJudgePackageIsBuide((int)ItemID.NewComerPackage) ? null : newComerAction;
				break;
			case GiftType.MonthPackage:
				action = LMonthGiftManager.GetIsMonthGiftHasBuy() ? null : monthAction;
				break;
		}
		autoShowGift = action != null;
		if (action != null)
		{
			action();
		}
		else if (noneAction != null)
		{
			noneAction();
		}
	}

	/// <summary>
	/// After the gift box of a won level: back to role select.
	/// </summary>
	public void SetBackToMainCity()
	{
		autoBackToMainCity = false;
		ChapterMgr.self.LevelSceneBackToRoleSelectView();
	}
	#endregion

	#region screens
	/// <summary>
	/// The finger shows only while the guide has not started (stage 0) and the build wants it.
	/// </summary>
	public void SetShowGuideFinger(GameObject finger)
	{
		finger.SetActive(GuideMgr.Instance._curentGuideStage == GuideStage.NONE && Data.self.build.isNeedGuide);
	}

	/// <summary>
	/// Opens the game tip once per run for a player past the guide; true when it opened.
	/// </summary>
	public bool SetJudgeShowGameTip()
	{
		if (hasShowGameTip || GuideMgr.Instance._curentGuideStage == GuideStage.NONE)
		{
			return false;
		}
		hasShowGameTip = true;
		Singleton<ContextManager>.Instance.Push(new GameTipPopupContext());
		return true;
	}

	public IEnumerator SetDelayInitUID(float delay, Text userId, GameObject moreGameObj)
	{
		yield return new WaitForSeconds(delay);
		userId.text = "UID:" + LAldenia.Instance.UID;
		moreGameObj.SetActive(LBaseData.isOpenChannelIcon);
	}

	public void SetShakeCamera(float time, Vector3 strength)
	{
		if (!isShaking && Camera.main != null)
		{
			StartCoroutine(ShakeCamera(Camera.main.transform, time, strength));
		}
	}

	/// <summary>
	/// Turns the camera by up to strength degrees per axis, fading out over time.
	/// </summary>
	IEnumerator ShakeCamera(Transform cam, float time, Vector3 strength)
	{
		isShaking = true;
		Quaternion origin = cam.localRotation;
		for (float t = 0; t < time && cam != null; t += Time.deltaTime)
		{
			float k = 1 - t / time;
			cam.localRotation = origin * Quaternion.Euler(UnityEngine.Random.Range(-1f, 1f) * strength.x * k, UnityEngine.Random.Range(-1f, 1f) * strength.y * k, UnityEngine.Random.Range(-1f, 1f) * strength.z * k);
			yield return null;
		}
		if (cam != null)
		{
			cam.localRotation = origin;
		}
		isShaking = false;
	}
	#endregion
}
