/*
 * Drives the pet selection screen: a horizontal strip of pets paged with arrows, plus buy,
 * upgrade, one-key full level, gift, exchange and video reward actions for the pet in focus.
 * OnEnter runs Init, which picks a starting pet, slides the strip to it and calls ShowSelectFrame;
 * ShowSelectFrame sets the arrows, attribute panel and lock and frame markers, writes
 * PetDataMgr.curTempPetId and ends in RefreshButton. RefreshButton chooses buy, upgrade or
 * full-level controls from the pet's item count and level, and for owned pets copies curTempPetId
 * into curPetId. Purchases go through UiMgr to result callbacks that redraw the same way, and
 * leaving pops this context and pushes role or level select.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

/// <summary>
/// Context that opens the pet selection screen under UIType.PetSelect.
/// </summary>
public class PetSelectContext : BaseContext
{
    public PetSelectContext() : base(UIType.PetSelect)
    {
    }
}

public class PetSelectView : BaseView
{
    /// <summary>
    /// Number of slots the arrows page through; the index stays within 0 to _numObjIndexes - 1, so
    /// 0 to 3 with the default 4.
    /// </summary>
    public int _numObjIndexes = 4;
    public GameObject _preObjButton;
    public GameObject _nextObjButton;
    /// <summary>
    /// Strip moved along local X by -7 units per index, so index 2 sits at x = -14.
    /// </summary>
    public GameObject _objGroup;
    public GameObject _upGradeSuccess;
    public PetAttributeController _petAttribute;
    /// <summary>
    /// ShowSelectFrame walks this array by its length and indexes _imgSelected, _imgLockAnimation
    /// and allPetProperties with the same i, so those need at least as many entries.
    /// </summary>
    public GameObject[] _imgSelectedFrames;
    public GameObject[] _imgLockAnimation;
    public GameObject[] _pets;
    public GameObject _btnBuy;
    public GameObject _exchangeBtn;
    public GameObject[] _imgSelected;
    public GameObject _btnUpgrade;
    public GameObject _btnOneKeyUpgrade;
    public GameObject _imgFullLevel;
    /// <summary>
    /// Slot in focus; kept in step with PetDataMgr.curTempPetId by ShowSelectFrame.
    /// </summary>
    private int _currentObjIndex = 0;
    public GameObject _btnPre;
    public GameObject _btnNext;

    public Image unlockPriceImg;
    public Text unlocakPriceText;
    public GameObject unlockStrictObj;
    public GameObject unlockLooseObj;

    public Image upgradePriceImg;
    public Text upgradePriceText;

    public Image oneKeyFullLevelPriceImg;
    public Text oneKeyFullLevelPriceText;
    public GameObject oneKeyFullLevelStrictObj;
    public GameObject oneKeyFullLevelLooseObj;

	public GameObject btnPetGift;

    public GameObject guideFinger;

    public GameObject videoBtn;

    void OnEnable()
    {       
        // Calls OpenScreenAdvertisement with 4 on every enable, and shows the video button only
        // while an ad of type PT_ReceiveBagUI is available.
        SDKManager.instance.OpenScreenAdvertisement(4);

        if (SDKManager.instance.GetADType(PushType.PT_ReceiveBagUI))
        {
            videoBtn.SetActive(true);
        }
        else
        {
            videoBtn.SetActive(false);
        }
    }

    public void SetVideoGetAward()
    {
		// Starts the video gift flow with id -2; success goes to VideoCallBack and failure to
		// VideoFailueCallBack.
		SDKManager.instance.OnVideoGiftPackgeClick(-2, VideoCallBack, VideoFailueCallBack);
    }

    public void VideoCallBack()
    {
        // Adds 10 diamonds to inventory and then shows them as gained; adding and showing are
        // separate calls.
        LItemManager.Instance.AddItem(ConstString.diamondId, 10);
        UiMgr.self.SetGainThingItem(ConstString.diamondId, 10, 1);
    }

    public void VideoFailueCallBack()
    {
        // PERMISSION_DENIED gets the daily-limit message and any other result the load-failure
        // message, shown in a continue popup with no callbacks.
        AdPlayResultCode res = SDKManager.instance.adResType;
        string content;  
        if (res == AdPlayResultCode.PERMISSION_DENIED) content = "今天视频已经看完了，明天再看吧！";
        else content = "视频加载失败，请稍后再试！";
        Singleton<ContextManager>.Instance.Push(new WhetherContinuePopupContext());
        var whetherContinuePopupView = Singleton<UIManager>.Instance.GetSingleUI(UIType.WhetherContinueView).GetComponent<WhetherContinuePopupView>();
        whetherContinuePopupView.SetInfo(null, null, content);
    }

    void Start ()
    {
        // Checked once at Start: the exchange button shows only while the festival flag is on.
        if (Data.self.isOpenFestival)
        {
            _exchangeBtn.SetActive(true);
        }
        else
        {
            _exchangeBtn.SetActive(false);
        }
    }
	
    /// <summary>
    /// Returns the highest owned pet as an index by checking Pet5 down to Pet1: owning Pet5 gives
    /// 4, owning Pet3 but neither Pet4 nor Pet5 gives 2. With none of the five owned it falls back
    /// to PlayerDataMgr.curPlayerId.
    /// </summary>
    int GetAppropriateIndex()
    {
        int petIndex = 4;
        if (LItemManager.Instance.GetItem((int)ItemID.Pet5).Count <= 0)
        {
            --petIndex;
            if (LItemManager.Instance.GetItem((int)ItemID.Pet4).Count <= 0)
            {
                --petIndex;
                if (LItemManager.Instance.GetItem((int)ItemID.Pet3).Count <= 0)
                {
                    --petIndex;
                    if (LItemManager.Instance.GetItem((int)ItemID.Pet2).Count <= 0)
                    {
                        --petIndex;
                        if (LItemManager.Instance.GetItem((int)ItemID.Pet1).Count <= 0)
                        {                    
                            petIndex = PlayerDataMgr.instance.curPlayerId;
                        }
                    }
                }
            }
        }

        return petIndex;
    }
    
    void Init()
    {
        UiMgr.self.SetShowGuideFinger(guideFinger);
        UiMgr.self.panelEffect.SetActive(true);
        PetDataMgr.instance.curTempPetId = GetAppropriateIndex();
        ShowObjByIndex(PetDataMgr.instance.curTempPetId);
        // The local index is clamped to the last slot after the move, e.g. 4 becomes 3 with
        // _numObjIndexes of 4, and the matching edge arrow is disabled.
        _currentObjIndex = PetDataMgr.instance.curTempPetId;
        if (_currentObjIndex >= (_numObjIndexes - 1))
        {
            _currentObjIndex = _numObjIndexes - 1;
            DisableButton(_nextObjButton);
        }
        else if (_currentObjIndex <= 0)
        {
            DisableButton(_preObjButton);
        }
        // Redraws with the clamped index.
        ShowSelectFrame();

		SetRefreshPetGiftBtn();

		// Arriving from the role screen while a guide stage is active records the pet panel path
		// and asks for an auto gift panel; the flag is cleared either way so this fires once per
		// arrival.
		if (UiMgr.self.fromRoleToPetPanel && GuideMgr.Instance._curentGuideStage != GuideStage.NONE)
        {
            UiMgr.self.tempGiftPanelPath = GiftPath.Path_ToSelectPetPanel;
			SetJudgeAutoEnterGiftPanel ();
		}

        UiMgr.self.fromRoleToPetPanel = false;
	}

	public void SetJudgeAutoEnterGiftPanel()
	{
		// Hands the stored path and this screen's three gift openers to UiMgr, which picks one to
		// run; PetGiftPopupView.Close also calls this.
		UiMgr.self.SetJudgeAutoEnterGiftPanel(UiMgr.self.tempGiftPanelPath, AutoShowRoleGift, ShowPetGift, ShowNewComerGift, null, null);
	}

	public void AutoShowRoleGift()
	{
		Singleton<ContextManager>.Instance.Push(new RoleGiftContext());
	}

	private void ShowPetGift()
	{
		Singleton<ContextManager>.Instance.Push(new PetGiftPopupContext());
	}

	private void ShowNewComerGift()
	{
		Singleton<ContextManager>.Instance.Push(new NewComerPopupContext());
	}

	public void SetRefreshPetGiftBtn() {
		// The gift button shows only while the pet package is not yet bought.
		if (UiMgr.self.SetJudgePackageIsBuide ((int)ItemID.PetPackage)) {
			btnPetGift.SetActive(false);
		} else {
			btnPetGift.SetActive(true);
		}
	}

    #region Private Methods
    /// <summary>
    /// Arrows are shown by alpha 1 and hidden by alpha 0 with interactable switched to match, so
    /// the objects stay active; both components are optional.
    /// </summary>
    private void EnableButton(GameObject button)
    {
        Image im = button.GetComponent<Image>();
        if (im != null)
        {
            Color color = im.color;
            color.a = 1;
            im.color = color;
        }

        AnimatedButton ab = button.GetComponent<AnimatedButton>();
        if (ab)
            ab.interactable = true;
    }

    private void DisableButton(GameObject button)
    {
        Image im = button.GetComponent<Image>();
        if (im != null)
        {
            Color color = im.color;
            color.a = 0;
            im.color = color;
        }

        AnimatedButton ab = button.GetComponent<AnimatedButton>();
        if (ab)
            ab.interactable = false;
    }
    #endregion
    public void ShowPreviousObj()
    {
        // Steps one slot left with a floor of 0; killing the running tween first stops moves from
        // stacking, then the strip eases to the new x over 0.5 seconds.
        _currentObjIndex--;
        if (_currentObjIndex <= 0)
            _currentObjIndex = 0;

        DOTween.Kill(_objGroup.transform);
        var tweener = _objGroup.transform.DOLocalMoveX(_currentObjIndex * -7f, 0.5f, false);
        tweener.SetEase(Ease.OutQuart);
        ShowSelectFrame();
    }

    public void ShowNextObj()
    {
        // Steps one slot right, capped at the last slot, with the same tween handling.
        _currentObjIndex++;
        if (_currentObjIndex >= _numObjIndexes - 1)
            _currentObjIndex = _numObjIndexes - 1;

        DOTween.Kill(_objGroup.transform);
        var tweener = _objGroup.transform.DOLocalMoveX(_currentObjIndex * -7f, 0.5f, false);
        tweener.SetEase(Ease.OutQuart);
        ShowSelectFrame();
    }

    public void ShowObjByIndex(int index)
    {
        // Jumps to an index without clamping; setting isShowNextStep makes GoToLevelSceneView show
        // the buy tip for an unowned pet.
        UiMgr.self.isShowNextStep = true;
        _currentObjIndex = index;
        DOTween.Kill(_objGroup.transform);
        var tweener = _objGroup.transform.DOLocalMoveX(index * -7f, 0.5f, false);
        tweener.SetEase(Ease.OutQuart);
        ShowSelectFrame();
    }

    public void ShowSelectFrame()
    {
        // At 0 only the next arrow works, at the last slot only the previous one, otherwise both.
        if (_currentObjIndex <= 0)
        {
            DisableButton(_preObjButton);
            EnableButton(_nextObjButton);
        }
        else if (_currentObjIndex >= _numObjIndexes - 1)
        {
            DisableButton(_nextObjButton);
            EnableButton(_preObjButton);
        }
        else
        {
            EnableButton(_preObjButton);
            EnableButton(_nextObjButton);
        }

        // show attribute
        _petAttribute.RefreshAttribute(_currentObjIndex);

        // An index past the frame array skips the markers and the curTempPetId update, but
        // RefreshButton still runs.
        if (_currentObjIndex < _imgSelectedFrames.Length)
        {
            for (int i = 0; i < _imgSelectedFrames.Length; i++)
            {
                _imgSelectedFrames[i].gameObject.SetActive(false);
                _imgSelected[i].SetActive(false);

                // A pet with zero items shows its lock animation; all frames and checks are
                // cleared before the focused frame is lit.
                if (LItemManager.Instance.GetItem(PetDataMgr.instance.allPetProperties[i].itemId).Count == 0)
                    _imgLockAnimation[i].SetActive(true);
                else
                    _imgLockAnimation[i].SetActive(false);

            }

            var pet = _pets[_currentObjIndex].GetComponent<Pet_new>();
            if (pet) pet.SetUIShow();

            _imgSelectedFrames[_currentObjIndex].gameObject.SetActive(true);
            // RefreshButton and the buy paths read this value, so it has to follow the focused
            // slot.
            PetDataMgr.instance.curTempPetId = _currentObjIndex;
        }

        RefreshButton();
    }

    public void BackToRoleSelectView()
    {
        Singleton<ContextManager>.Instance.Pop();
        Singleton<ContextManager>.Instance.Push(new RoleSelectContext());
    }

    public void GoToLevelSceneView()
    {
		// The pet in focus is read from curTempPetId, not from the local index.
		int itemId = PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curTempPetId].itemId;
        Debug.Log("PetDataMgr.instance.curTempPetId" + PetDataMgr.instance.curTempPetId);
        Debug.Log("PetDataMgr.instance.curTempPetId" + LItemManager.Instance.GetItem(itemId).Count);
        Debug.Log("GuideMgr.Instance._curentGuideStage++" + GuideMgr.Instance._curentGuideStage);
        // Goes straight on when the focused pet is owned or no guide stage is active.
        if (LItemManager.Instance.GetItem(itemId).Count > 0 || GuideMgr.Instance._curentGuideStage == GuideStage.NONE)
        {
            SetNextStep();
        }
        else
        {
            UiMgr.self.consumeType = ConsumeType.Buy;

            // Special users stop here; others get the buy tip while isShowNextStep is set and
            // otherwise go on to level select.
            if (UiMgr.self.isSpecialUser)
            {
                return;
            }

            if (UiMgr.self.isShowNextStep)
            {
                SetBuyTipAction();
            }
            else
            {
                SetNextStep();
            }

        }
    }

    private void SetBuyTipAction()
    {
        // Pushes the continue popup with a message naming the unowned pet, handing SetHavePetData
        // and SetNextStep to it as its two callbacks.
        LPaymentConfigManager.GetPayConfigItem(PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curTempPetId].itemId, 1, DealPayReason.unlock, false);
        string showText = "还没有拥有" + LItemManager.Instance.GetItem(PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curTempPetId].itemId).name + "哦！";
                             Singleton<ContextManager>.Instance.Push(new WhetherContinuePopupContext());
                             var buyThingView = Singleton<UIManager>.Instance.GetSingleUI(UIType.WhetherContinueView)
			    .GetComponent<WhetherContinuePopupView>();
        buyThingView.SetInfo(SetHavePetData, SetNextStep, showText);
    }
    
    public void SetHavePetData()
    {
        Debug.Log("aaaa");
        // Clearing the flag makes the next GoToLevelSceneView go on without the tip.
        UiMgr.self.isShowNextStep = false;
    }

    public void SetBuyPetWhenClickNextStep()
    {
        LPayItem payItem = LPaymentConfigManager.GetPayConfigItem(PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curTempPetId].itemId, 1, DealPayReason.unlock, true);

        // Buys unless the user is special and the pet costs real money; a special user with a
        // price of 0 still buys.
        if (!(UiMgr.self.isSpecialUser && payItem.priceInRMB > 0))
        {
            SetBuyActionNextStep();
        }
    }

    private void SetBuyActionNextStep()
    {
        UiMgr.self.SetBuyThingPassSDK(PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curTempPetId].itemId, 1, true, OnBuyPetResultWhenClickNextStep, true);
    }

    /// <summary>
    /// On success the gain panel's confirm callback is set to SetNextStep before the pet is shown
    /// as gained, so confirming leads on to level select.
    /// </summary>
    private void OnBuyPetResultWhenClickNextStep(PayResult result, int param1, int payType)
    {
        if (result.code == PayResultCode.计费成功)
        {
            RefreshButton();
            UiMgr.self.gainThingPanelYesCB = SetNextStep;
            UiMgr.self.SetGainThingItem(PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curTempPetId].itemId, 1, 1);
        }
    }

    /// <summary>
    /// Marks arrival from the pet screen, logs the page change and swaps this context for level
    /// select.
    /// </summary>
    public void SetNextStep()
    {
        UiMgr.self.fromPetToLevelPanel = true;
        UiMgr.SetSendPageLog(true, ConstString.selectPetPage, ConstString.selectLevelPage, "");
        Singleton<ContextManager>.Instance.Pop();
        Singleton<ContextManager>.Instance.Push(new LevelSelectContext());
    }

    public void GoShop()
    {
        Singleton<ContextManager>.Instance.Push(new ShopPopupContext());
    }

    public void Gift()
    {
        UiMgr.SetSendPageLog(false, ConstString.selectPetPage, ConstString.selectPetPage_PetGift, "");
        Singleton<ContextManager>.Instance.Push(new PetGiftPopupContext());
    }

    public void Upgrade()
    {
        // Works on curPetId, which RefreshButton sets only for owned pets, and prices the next
        // level, current + 1, with the oneLevel reason; SetUpgradeAction is passed as the action
        // to run.
        int grade = PetDataMgr.instance.GetCurLevel(PetDataMgr.instance.curPetId);
        UiMgr.self.consumeType = ConsumeType.Upgrade;
        UiMgr.self.SetPublicBuyDiamondOrCoin(PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curPetId].itemId, grade + 1, DealPayReason.oneLevel, SetUpgradeAction, null, null);
    }

    private void SetUpgradeAction()
    {
        // Reads the level again and requests grade + 1, reporting to OnUpgradeResult.
        int grade = PetDataMgr.instance.GetCurLevel(PetDataMgr.instance.curPetId);
        UiMgr.self.SetUpgrade(PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curPetId].itemId, grade + 1, OnUpgradeResult);
    }

    public void OnUpgradeResult(PayResult result, int param1, int payType)
    {
        if (result.code == PayResultCode.计费成功)
        {
            _upGradeSuccess.SetActive(true);
            _petAttribute.RefreshAttribute(_currentObjIndex);
            RefreshButton();
        }
    }
    public void OneKeyUpgrade()
    {
        // The focused pet is saved as petUpdataId before the special-user check, so the save
        // happens even when special users return without buying.
        Data.self.petUpdataId = PetDataMgr.instance.curTempPetId;
        Data.self.SetSaveData();
        if (UiMgr.self.isSpecialUser)
        {
            return;
        }
        SetOneKeyUpgradeAction();
    }

    private void SetOneKeyUpgradeAction()
    {
		UiMgr.self.SetOneKeyFullLevel(PetDataMgr.instance.GetCurPetData().itemId, PetDataMgr.maxGrade, OnOneKeyUpgradeResult);
    }

    public void OnOneKeyUpgradeResult(PayResult result, int param1, int payType)
    {
        if (result.code == PayResultCode.计费成功)
        {
			// A successful full level also raises that pet's max HP by 2 and saves.
			Data.MaxPetHP[PetDataMgr.instance.curPetId] += 2;
			Data.self.SetSaveData();

            _upGradeSuccess.SetActive(true);
            _petAttribute.RefreshAttribute(_currentObjIndex);
            RefreshButton();
        }
    }

    public void ButtonBuyCallBack()
    {
        UiMgr.self.consumeType = ConsumeType.Buy;
        // Unlocks the focused pet at count 1 with the unlock reason, passing SetBuyAction as the
        // action that starts the payment.
        UiMgr.self.SetPublicBuyDiamondOrCoin(PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curTempPetId].itemId, 1, DealPayReason.unlock, SetBuyAction, null, null);
    }

    public void ButtonExchangeCallBack()
    {
        Singleton<ContextManager>.Instance.Push(new ExchangerPopupContext());
    }

    private void SetBuyAction()
    {
        int itemId = PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curTempPetId].itemId;
        UiMgr.self.SetBuyThingPassSDK(itemId, 1, true, OnBuyPetResult, true);
    }

    private void OnBuyPetResult(PayResult result, int param1, int payType)
    {
        if (result.code == PayResultCode.计费成功)
        {
            // On success the view redraws, shows the pet as gained and rechecks the gift button.
            ShowSelectFrame();
            UiMgr.self.SetGainThingItem(PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curTempPetId].itemId, 1, 1);
			SetRefreshPetGiftBtn();
        }
    }

    public void RefreshButton()
    {
        // Three states: count 0 shows the buy button with the unlock price; owned below maxGrade
        // shows upgrade and one-key with next-level and full-level prices; otherwise only the
        // full-level image. Both owned states make the focused pet the current pet.
        int itemId = PetDataMgr.instance.allPetProperties[PetDataMgr.instance.curTempPetId].itemId;
        Debug.Log(itemId);
        if (LItemManager.Instance.GetItem(itemId).Count == 0)
        {
            _btnBuy.SetActive(true);
            _btnUpgrade.SetActive(false);
            _btnOneKeyUpgrade.SetActive(false);
            _imgFullLevel.SetActive(false);
            LPayItem payItem = LPaymentConfigManager.GetPayConfigItem(itemId, 1, DealPayReason.unlock, true);
            UiMgr.self.SetShowThingPrice(unlockPriceImg, unlocakPriceText, payItem, null);
            ShowBtUI.instance.SetJudgeIsLooseUI(ShowBtUI.instance.isLooseUI, unlockStrictObj, unlockLooseObj);
        }
        else if (LItemManager.Instance.GetItem(itemId).Level < PetDataMgr.maxGrade)
        {
            PetDataMgr.instance.curPetId = PetDataMgr.instance.curTempPetId;
            _btnBuy.SetActive(false);
            _btnUpgrade.SetActive(true);
            _btnOneKeyUpgrade.SetActive(true);
            _imgFullLevel.SetActive(false);
            int curLevel = PetDataMgr.instance.GetCurLevel(PetDataMgr.instance.curPetId);
            LPayItem payItem = LPaymentConfigManager.GetPayConfigItem(itemId, curLevel + 1, DealPayReason.oneLevel, false);
            UiMgr.self.SetShowThingPrice(upgradePriceImg, upgradePriceText, payItem, null);
            LPayItem fullLevelPayItem = LPaymentConfigManager.GetPayConfigItem(itemId, 1, DealPayReason.fullLevel, false);
            UiMgr.self.SetShowThingPrice(oneKeyFullLevelPriceImg, oneKeyFullLevelPriceText, fullLevelPayItem, null);
            ShowBtUI.instance.SetJudgeIsLooseUI(ShowBtUI.instance.isLooseUI, oneKeyFullLevelStrictObj, oneKeyFullLevelLooseObj);
        }
        else
        {
            PetDataMgr.instance.curPetId = PetDataMgr.instance.curTempPetId;
            _btnBuy.SetActive(false);
            _btnUpgrade.SetActive(false);
            _btnOneKeyUpgrade.SetActive(false);
            _imgFullLevel.SetActive(true);
        }

        // curPetId of -1 means no current pet; otherwise its check mark is lit, which can be a
        // different slot from the focused one when the focused pet is unowned.
        if (PetDataMgr.instance.curPetId > -1)
        {
            _imgSelected[PetDataMgr.instance.curPetId].SetActive(true);
        }

    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        Init();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);

        // Destroys the view on exit rather than only closing it as the popups do.
        DestroySelf();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !this._isPause)
        {
            BackToRoleSelectView();
        }

        // Data.self.isUpdate is polled and cleared here, so each raised flag triggers one redraw.
        if (Data.self.isUpdate)
        {
            Data.self.isUpdate = false;
            ShowSelectFrame();
			SetRefreshPetGiftBtn();
        }
    }
}
