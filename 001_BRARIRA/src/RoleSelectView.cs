/*
 * Drives the role selection screen. It slides a row of role models to the chosen index, highlights
 * that role, and switches the action buttons between buy, upgrade and full-level states from the
 * role item's count and level. Init runs from OnEnter and picks the starting index. ShowObjByIndex
 * and ShowSelectFrame then write the viewed role into PlayerDataMgr.curTempPlayerId, which
 * RefreshButton, GoToPetSelectView and the buy paths all read. Purchases go through UiMgr with a
 * result callback; on success the callbacks refresh the buttons and show a gain panel. The screen
 * also grants 10 diamonds through video and SDK promotion rewards and can auto-open gift panels
 * while a guide stage is active.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GMGSDK;
using LitJson;
using LSDK;
using System;
using LS_Core;
using GMG;

public class RoleSelectView : BaseView
{
    /// <summary>
    /// Arrow buttons that step through the roles; ShowSelectFrame dims and disables both whenever
    /// the index is outside 1..2.
    /// </summary>
    public GameObject _preObjButton;
    public GameObject _nextObjButton;
    /// <summary>
    /// Container whose local x is tweened to index * -moveDistance; with moveDistance 12, index 2
    /// sits at x = -24.
    /// </summary>
    public GameObject _objGroup;
    /// <summary>
    /// Index of the role being shown. It also indexes the per-role arrays below, so it has to stay
    /// below their lengths.
    /// </summary>
    private int _currentObjIndex;
    /// <summary>
    /// Role count. Init clamps the starting index to _numObjIndexes - 1, which is 3 with the
    /// default.
    /// </summary>
    public int _numObjIndexes = 4;
    private float moveDistance = 12;

    public PlayerAttributeController _playerAttribute;
    /// <summary>
    /// Per-role arrays indexed by role slot. _roles and _wakeningRoles hold the normal and awakened
    /// model for the same slot, and RefreshButton leaves only one of the pair active for the
    /// current role.
    /// </summary>
    public GameObject[] _imgSelectedFrames;
    public GameObject[] _imgLocks;
    public GameObject[] _imgSelected;
    public GameObject[] _roles;
    public GameObject[] _wakeningRoles;

    public GameObject _btnBuy;
    public GameObject _btnUpgrade;
    public GameObject _btnOneKeyUpgrade;
    public GameObject _btnWakening;
    public GameObject _imgFullLevel;
    public GameObject _imgWakened;
    public Transform _upgradeSuccess;//升级成功面板
    public GameObject _btnPre;
    public GameObject _btnNext;

    /// <summary>
    /// Price widgets: RefreshButton fills the unlock price for an unowned role, and the upgrade and
    /// one-key full-level prices for an owned role below max grade.
    /// </summary>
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
    public GameObject btnRoleGift;


    public GameObject player4ShowEffect;
    public GameObject player2ShowEffect1;
    public GameObject player2ShowEffect2;
    /// <summary>
    /// ShowSelectFrame turns these off whenever the viewed role is not index 2; null entries are
    /// skipped.
    /// </summary>
    public GameObject[] player3ShowEffects;

    public GameObject guideFinger;

    /// <summary>
    /// symbols[i] is shown only when the current index is i + 1, and the whole group is hidden
    /// outside indexes 1..2.
    /// </summary>
    public GameObject symbolObj;
    public GameObject[] symbols;


    public GameObject videoBtn;

    public Button PushSdkControlBtn;

    /// <summary>
    /// Index last moved to, or -1 after Init. ShowObjByIndex uses it to ignore a repeat click, and
    /// ShowSelectFrame uses it to find the role being left.
    /// </summary>
    private int previousIndex = -1;

    private void OnEnable()
    {
        // Runs each time the object is enabled. It requests a screen advertisement and shows the
        // video and promotion buttons only when the SDK reports something to offer.
        SDKManager.instance.OpenScreenAdvertisement(3);

        if (SDKManager.instance.GetADType(PushType.RoleSelected))
        {
            videoBtn.SetActive(true);
        }
        else
        {
            videoBtn.SetActive(false);
        }

        PushSdkControlBtn.gameObject.SetActive(LAldenia.Instance.hasSDKPromotionData());
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
	private void Init()
    {
        UiMgr.self.SetShowGuideFinger(guideFinger);

        // Resetting this forces the ShowObjByIndex call below to run even when the start index
        // equals the one last shown.
        previousIndex = -1;
        // With showNotHaveRole set, the screen starts on the highest owned role instead of the
        // saved current one.
        if (UiMgr.self.showNotHaveRole)
        {
            _currentObjIndex = GetAppropriateIndex();
        }
        else
        {
            _currentObjIndex = PlayerDataMgr.instance.curPlayerId;
        }
        // Clamps to the last slot; with 4 roles, a stored id of 5 becomes 3. ShowSelectFrame,
        // called next, sets both arrows again from the index, so its result is what remains.
        if (_currentObjIndex >= _numObjIndexes - 1)
        {
            _currentObjIndex = _numObjIndexes - 1;
            DisableButton(_nextObjButton);
        }
        else if (_currentObjIndex <= 0)
        {
            DisableButton(_preObjButton);
        }
        ShowSelectFrame();
        ShowObjByIndex(_currentObjIndex);

        // Gift auto-open is only considered while a guide stage is active. The path value tells
        // UiMgr which entry route to judge.
        if (UiMgr.self.fromHomeToSelectRolePanel && GuideMgr.Instance._curentGuideStage != GuideStage.NONE)
        {
            UiMgr.self.tempGiftPanelPath = GiftPath.Path_ToSelectRolePanel;
            SetJudgeAutoEnterGiftPanel();
        }

        if (UiMgr.self.backToSelectRoleFromFighting)
        {
            // The flag is consumed here, so the return-from-fighting gift check runs once per
            // return.
            UiMgr.self.backToSelectRoleFromFighting = false;
            if (GuideMgr.Instance._curentGuideStage != GuideStage.NONE)
            {
                UiMgr.self.tempGiftPanelPath = GiftPath.Path_BackToSelectRolePanelFromFighting;
                SetJudgeAutoEnterGiftPanel();
            }
        }

        // Cleared after use, so a later Init that does not come from home skips the home-route
        // gift check.
        UiMgr.self.fromHomeToSelectRolePanel = false;

        SetRefreshRoleGiftBtn();

        // Range(0, 100) yields 0..99, and 30 of those values pass, giving roughly a 30% chance per
        // Init to pop the promotion dialog. The persisted show count caps how often this happens.
        if (UnityEngine.Random.Range(0, 100) < 30 && Data.self.curPushSdkControlBtnShowCnt < Data.self.PushSdkControlBtnShowCnt && LAldenia.Instance.hasSDKPromotionData())
        {
            LAldenia.Instance.showSDKPromotionDialog(PushSdkControlCallBack);

            // The count is incremented and written to PlayerPrefs each time the dialog is shown.
            Data.self.curPushSdkControlBtnShowCnt++;
            PlayerPrefs.SetInt("curPushSdkControlBtnShowCnt", Data.self.curPushSdkControlBtnShowCnt);
        }
    }

    public void SetVideoGetAward()
    {
        // Starts a rewarded video: VideoCallBack grants the reward, and VideoFailueCallBack shows
        // a message instead.
        SDKManager.instance.OnVideoGiftPackgeClick(-1, VideoCallBack, VideoFailueCallBack);
    }

    public void VideoFailueCallBack()
    {
        string content = "";

        // A PERMISSION_DENIED result here means the day's views are spent, not a load failure, so the
        // text differs.
        if (SDKManager.instance.adResType == AdPlayResultCode.PERMISSION_DENIED)
        {
            content = "今天视频已经看完了，明天再看吧！";
        }
        else
        {
            content = "视频加载失败，请稍后再试！";
        }

        // The popup context is pushed first so the view exists when GetSingleUI fetches it.
        // SetInfo gets no callbacks, only the message text.
        Singleton<ContextManager>.Instance.Push(new WhetherContinuePopupContext());

        Singleton<UIManager>.Instance.GetSingleUI(UIType.WhetherContinueView).GetComponent<WhetherContinuePopupView>().SetInfo(null, null, content);
    }


    public void VideoCallBack()
    {
        // Adds 10 diamonds, then shows the gain panel for the same amount.
        LItemManager.Instance.AddItem(ConstString.diamondId, 10);

        UiMgr.self.SetGainThingItem(ConstString.diamondId, 10, 1);
    }

    /// <summary>
    /// 自动
    /// </summary>
    /// <returns></returns>
    private int GetAppropriateIndex()
    {
        // Checks roles from the highest down. It returns 3 if Player4 is owned, else 2 if Player3
        // is owned, else 1 if Player2 is owned, else the saved current id; Player1 is never
        // checked. Example: owning Player2 and Player3 but not Player4 yields 2.
        int index = 3;
        if (LItemManager.Instance.GetItem((int)ItemID.Player4).Count <= 0)
        {
            index--;//2
            if (LItemManager.Instance.GetItem((int)ItemID.Player3).Count <= 0)
            {
                index--;//1
                if (LItemManager.Instance.GetItem((int)ItemID.Player2).Count <= 0)
                {
                    return PlayerDataMgr.instance.curPlayerId;
                }
            }
        }
        return index;
    }

    /// <summary>
    /// 控制角色界面礼包按钮
    /// </summary>
    public void SetRefreshRoleGiftBtn()
    {
        // Hides the role gift button when UiMgr.SetJudgePackageIsBuide returns true for the role
        // package item, and shows it otherwise.
        if (UiMgr.self.SetJudgePackageIsBuide((int)ItemID.RolePackage))
        {
            btnRoleGift.SetActive(false);
        }
        else
        {
            btnRoleGift.SetActive(true);
        }
    }

    /// <summary>
    /// 启用角色按钮
    /// </summary>
    /// <param name="button"></param>
    private void EnableButton(GameObject button)
    {

        // Restores full alpha on the Image and re-enables the AnimatedButton. Either component may
        // be missing, in which case that step is skipped.
        Image img = button.GetComponent<Image>();
        if (img != null)
        {
            Color c = img.color;
            c.a = 1;
            img.color = c;
        }

        AnimatedButton ab = button.GetComponent<AnimatedButton>();
        if (ab)
        {
            ab.interactable = true;
        }
    }

    /// <summary>
    /// 禁用角色按钮
    /// </summary>
    /// <param name="button"></param>
    private void DisableButton(GameObject button)
    {
        // The mirror of EnableButton: dims the Image to about 16% opacity and turns off
        // interaction.
        Image img = button.GetComponent<Image>();
        if (img != null)
        {
            Color c = img.color;
            c.a = 0.156862745098039f;
            img.color = c;
        }

        AnimatedButton ab = button.GetComponent<AnimatedButton>();
        if (ab)
        {
            ab.interactable = false;
        }
    }

    /// <summary>
    /// 上一个角色
    /// </summary>
    public void ShowPreviousObj()
    {
        // Arrow navigation only cycles between indexes 1 and 2: stepping back from 1 gives 0,
        // which wraps to 2.
        _currentObjIndex--;


        if (_currentObjIndex < 1)
            _currentObjIndex = 2;

        // Killing the running tween first stops an earlier slide from competing with the new one
        // when the arrows are tapped quickly.
        _objGroup.transform.DOKill();

        // Example: index 2 with moveDistance 12 tweens the group to local x = -24 over 0.5 s.
        _objGroup.transform.DOLocalMoveX(_currentObjIndex * -moveDistance, 0.5f).SetEase(Ease.OutQuart);

        ShowSelectFrame();
        // Updated only after ShowSelectFrame, which still needs the old value to reset the role
        // being left.
        previousIndex = _currentObjIndex;
    }

    /// <summary>
    /// 下一个角色
    /// </summary>
    public void ShowNextObj()
    {
        // Mirrors ShowPreviousObj: going forward from 2 gives 3, which wraps to 1.
        _currentObjIndex++;

        if (_currentObjIndex > 2)
            _currentObjIndex = 1;

        _objGroup.transform.DOKill();

        _objGroup.transform.DOLocalMoveX(_currentObjIndex * -moveDistance, 0.5f).SetEase(Ease.OutQuart);
        ShowSelectFrame();
        previousIndex = _currentObjIndex;
    }

    /// <summary>
    /// 直接点击index角色
    /// </summary>
    /// <param name="index"></param>
    public void ShowObjByIndex(int index)
    {
        // A click on the role already shown does nothing. Unlike the arrows, any index is accepted
        // here, including 0 and 3.
        if (previousIndex == index)
            return;

        _currentObjIndex = index;
        _objGroup.transform.DOKill();

        _objGroup.transform.DOLocalMoveX(index * -moveDistance, 0.5f).SetEase(Ease.OutQuart);
        ShowSelectFrame();
        previousIndex = index;
    }

    /// <summary>
    /// 选中展示
    /// </summary>
    public void ShowSelectFrame()
    {
        // Outside indexes 1..2, both arrows are dimmed and the symbols hidden. Inside that range,
        // both arrows are enabled and only symbols[index - 1] shows.
        if (_currentObjIndex < 1 || _currentObjIndex > 2)
        {
            DisableButton(_nextObjButton);
            DisableButton(_preObjButton);

            symbolObj.SetActive(false);
        }
        else
        {
            EnableButton(_preObjButton);
            EnableButton(_nextObjButton);

            symbolObj.SetActive(true);

            for (int i = 0; i < symbols.Length; i++)
            {
                if (i == _currentObjIndex - 1)
                {
                    symbols[i].SetActive(true);
                }
                else
                {
                    symbols[i].SetActive(false);
                }
            }
        }

        _playerAttribute.RefreshAttribute(_currentObjIndex);
        // Frames, model lookup and the temp id are only updated when the index fits
        // _imgSelectedFrames; otherwise only the attributes and buttons refresh.
        if (_currentObjIndex < _imgSelectedFrames.Length)
        {
            for (int i = 0; i < _imgSelectedFrames.Length; i++)
            {
                _imgSelectedFrames[i].SetActive(false);
            }
            _imgSelectedFrames[_currentObjIndex].SetActive(true);

            NPCPlayer curPlayer;
            // The model used is the awakened one if the saved status is awaken, and the normal one
            // otherwise.
            if (Data.self.savePlayers[_currentObjIndex].hasAakening == (int)LitJson.AwakenStatus.awaken)
            {
                curPlayer = _wakeningRoles[_currentObjIndex].GetComponent<NPCPlayer>();
            }
            else
            {
                curPlayer = _roles[_currentObjIndex].GetComponent<NPCPlayer>();
            }

            // curTempPlayerId is the role being looked at. RefreshButton, GoToPetSelectView and
            // the buy paths read it, while curPlayerId changes only for owned roles.
            PlayerDataMgr.instance.curTempPlayerId = _currentObjIndex;

            if (PlayerDataMgr.instance.curTempPlayerId != 2)
            {
                for (int j = 0; j < player3ShowEffects.Length; j++)
                {
                    if (player3ShowEffects[j] != null)
                    {
                        player3ShowEffects[j].SetActive(false);
                    }
                }
            }

            // Clears isAutoToShow on the NPCPlayer of the role being left, picking its awakened or
            // normal model by the same rule. It is skipped on the first call after Init, when
            // previousIndex is -1.
            if (previousIndex != _currentObjIndex && previousIndex >= 0)
            {
                if (Data.self.savePlayers[previousIndex].hasAakening == (int)LitJson.AwakenStatus.awaken)
                {
                    _wakeningRoles[previousIndex].GetComponent<NPCPlayer>().isAutoToShow = false;
                }
                else
                {
                    _roles[previousIndex].GetComponent<NPCPlayer>().isAutoToShow = false;
                }
            }

            // Unity's bool check skips a model that has no NPCPlayer component.
            if (curPlayer)
            {
                curPlayer.SetUIShow();
            }
        }
        // Runs in every case. When the frame block was skipped, it works from the curTempPlayerId
        // set earlier.
        RefreshButton();
    }

    /// <summary>
    /// 进入宠物选择
    /// </summary>
    public void GoToPetSelectView()
    {
        //1.拥有角色则直接进入
        int id = PlayerDataMgr.instance.allPlayerProperties[PlayerDataMgr.instance.curTempPlayerId].itemId;
        // An owned role goes straight to pet selection. For an unowned role, a confirm popup is
        // shown first when isShowNextStep is set; otherwise the player proceeds anyway.
        if (LItemManager.Instance.GetItem(id).Count > 0)
        {
            SetNextStep();
        }
        else
        {
            if (UiMgr.self.isSpecialUser == true)
            {
            }
            else
            {
                if (UiMgr.self.isShowNextStep)
                {
                    SetBuyPlayerActionNextStep();
                }
                else
                {
                    SetNextStep();
                }
            }

        }
    }

    /// <summary>
    /// 卖角色下一步操作
    /// </summary>
    private void SetBuyPlayerActionNextStep()
    {
        LPaymentConfigManager.GetPayConfigItem(PlayerDataMgr.instance.allPlayerProperties[PlayerDataMgr.instance.curTempPlayerId].itemId,
            1, DealPayReason.unlock);//获取需要的金币数

        // The message names the item of the unowned role being viewed.
        string content = "您还没拥有" + LItemManager.Instance.GetItem(PlayerDataMgr.instance.allPlayerProperties[PlayerDataMgr.instance.curTempPlayerId].itemId).name + "哦！";
        Singleton<ContextManager>.Instance.Push(new WhetherContinuePopupContext());
        // Cancel runs SetBackHaveRole, which calls Init again; confirm runs SetNextStep.
        Singleton<UIManager>.Instance.GetSingleUI(UIType.WhetherContinueView).GetComponent<WhetherContinuePopupView>().SetInfo(SetBackHaveRole, SetNextStep, content);
    }

    /// <summary>
    /// 返回原来角色
    /// </summary>
    public void SetBackHaveRole()
    {
        Init();
    }

    /// <summary>
    /// 设置自动购卖角色
    /// </summary>
    public void SetBuyPlayerWhenClickNextStep()
    {
        if (UiMgr.self.isSpecialUser == true)
        {

        }
        else
        {
            // Buys the viewed role through UiMgr; on success, confirming the gain panel moves on
            // to pet selection.
            SetBuyActionNextStep();
        }
    }

    private void SetBuyActionNextStep()
    {
        UiMgr.self.SetBuyThingPassSDK(PlayerDataMgr.instance.allPlayerProperties[PlayerDataMgr.instance.curTempPlayerId].itemId,
            1, true, OnBuyPlayerResultWhenClickNextStep);
    }

    private void OnBuyPlayerResultWhenClickNextStep(LSDK.PayResult result, int param1, int payType)
    {
        if (result.code == LSDK.PayResultCode.计费成功)
        {
            RefreshButton();
            // Set before the gain panel is shown, so that confirming the panel runs SetNextStep.
            UiMgr.self.gainThingPanelYesCB = SetNextStep;
            UiMgr.self.SetGainThingItem(PlayerDataMgr.instance.allPlayerProperties[PlayerDataMgr.instance.curTempPlayerId].itemId,
                1, 1);
        }
    }

    public void SetNextStep()
    {
        // Flags the pet screen as entered from here and logs the page change. It then pops this
        // context before pushing PetSelectContext, so the pet screen replaces this one rather than
        // stacking on it.
        UiMgr.self.fromRoleToPetPanel = true;
        UiMgr.SetSendPageLog(true, ConstString.selectRolePage, ConstString.selectPetPage);
        Singleton<ContextManager>.Instance.Pop();
        Singleton<ContextManager>.Instance.Push(new PetSelectContext());
    }

    //返回启动界面
    public void BackToStartGameView()
    {
        Singleton<ContextManager>.Instance.Pop();
        Singleton<ContextManager>.Instance.Push(new StartGameContext());
    }

    /// <summary>
    /// 显示商店
    /// </summary>
    public void ShowShop()
    {
        // Pushed without a Pop, so this view stays beneath the shop popup.
        Singleton<ContextManager>.Instance.Push(new ShopPopupContext());
    }

    public void ShowUpgrade()
    {
        UiMgr.SetSendPageLog(false, ConstString.selectRolePage, ConstString.selectRolePage_Awaken);
        Singleton<ContextManager>.Instance.Pop();
        Singleton<ContextManager>.Instance.Push(new RoleUpgradeContext());
    }

    /// <summary>
    /// 控制按钮刷新设置
    /// </summary>
    private void RefreshButton()
    {

        // Three states, chosen by the viewed role's item. A count of 0 shows buy with the unlock
        // price. A level below maxGrade shows upgrade, one-key and awaken buttons with their
        // prices. Max level shows the full-level image with only the awaken button.
        int thingId = PlayerDataMgr.instance.allPlayerProperties[PlayerDataMgr.instance.curTempPlayerId].itemId;
        if (LItemManager.Instance.GetItem(thingId).Count == 0)
        {
            _btnBuy.SetActive(true);
            _btnOneKeyUpgrade.SetActive(false);
            _btnUpgrade.SetActive(false);
            _btnWakening.SetActive(false);
            _imgFullLevel.SetActive(false);
            _imgWakened.SetActive(false);

            LPayItem payItem = LPaymentConfigManager.GetPayConfigItem(thingId, 1, DealPayReason.unlock, true);//获取需要的钻石数量

            UiMgr.self.SetShowThingPrice(unlockPriceImg, unlocakPriceText, payItem);

            ShowBtUI.instance.SetJudgeIsLooseUI(ShowBtUI.instance.isLooseUI, unlockStrictObj, unlockLooseObj);
        }
        else if (LItemManager.Instance.GetItem(thingId).Level < PlayerDataMgr.maxGrade)
        {
            // Only an owned role becomes the current role. Viewing an unowned one leaves
            // curPlayerId on the last owned role.
            PlayerDataMgr.instance.curPlayerId = PlayerDataMgr.instance.curTempPlayerId;
            _btnBuy.SetActive(false);
            _btnOneKeyUpgrade.SetActive(true);
            _btnUpgrade.SetActive(true);
            _btnWakening.SetActive(true);
            _imgFullLevel.SetActive(false);
            _imgWakened.SetActive(false);

            // The level is read for curPlayerId, which was just set equal to the temp id, and the
            // price asked is for the next level; for example, level 3 prices level 4.
            int curGrade = PlayerDataMgr.instance.GetPlayerCurLevel(PlayerDataMgr.instance.curPlayerId);

            LPayItem payItem = LPaymentConfigManager.GetPayConfigItem(thingId, curGrade + 1, DealPayReason.oneLevel);//获取需要的钻石数量

            UiMgr.self.SetShowThingPrice(upgradePriceImg, upgradePriceText, payItem);

            //一键升满：
            LPayItem fullLevelPayItem = LPaymentConfigManager.GetPayConfigItem(thingId, 1, DealPayReason.fullLevel);
            UiMgr.self.SetShowThingPrice(oneKeyFullLevelPriceImg, oneKeyFullLevelPriceText, fullLevelPayItem);

            ShowBtUI.instance.SetJudgeIsLooseUI(ShowBtUI.instance.isLooseUI, oneKeyFullLevelStrictObj, oneKeyFullLevelLooseObj);
        }
        else
        {
            PlayerDataMgr.instance.curPlayerId = PlayerDataMgr.instance.curTempPlayerId;
            _btnBuy.SetActive(false);
            _btnOneKeyUpgrade.SetActive(false);
            _btnUpgrade.SetActive(false);
            _btnWakening.SetActive(true);
            _imgFullLevel.SetActive(true);
            _imgWakened.SetActive(false);
        }

        //设置展示角色
        for (int i = 0; i < _imgSelected.Length; i++)
        {
            // Lock icons follow ownership for every slot, looking up the item through
            // allPlayerProperties by slot index.
            _imgSelected[i].SetActive(false);
            if (LItemManager.Instance.GetItem(PlayerDataMgr.instance.allPlayerProperties[i].itemId).Count == 0)
            {
                _imgLocks[i].SetActive(true);
            }
            else
            {
                _imgLocks[i].SetActive(false);
            }
        }

        // The selected marker and the normal/awakened model switch follow curPlayerId, not the
        // temp id.
        _imgSelected[PlayerDataMgr.instance.curPlayerId].SetActive(true);
        if (Data.self.savePlayers[PlayerDataMgr.instance.curPlayerId].hasAakening == (int)LitJson.AwakenStatus.awaken)
        {
            _roles[PlayerDataMgr.instance.curPlayerId].SetActive(false);
            _wakeningRoles[PlayerDataMgr.instance.curPlayerId].SetActive(true);
        }
        else
        {
            _roles[PlayerDataMgr.instance.curPlayerId].SetActive(true);
            _wakeningRoles[PlayerDataMgr.instance.curPlayerId].SetActive(false);
        }
    }

    /// <summary>
    /// 升级按钮回调
    /// </summary>
    public void Upgrade()
    {
        // Upgrading runs in two stages. SetPublicBuyDiamondOrCoin charges for the next level and
        // then calls SetUpgradeAction, which asks UiMgr to apply the level and reports back
        // through OnUpgradeResult.
        int curGrade = PlayerDataMgr.instance.GetPlayerCurLevel(PlayerDataMgr.instance.curPlayerId);
        UiMgr.self.consumeType = ConsumeType.Upgrade;
        UiMgr.self.SetPublicBuyDiamondOrCoin(PlayerDataMgr.instance.GetCurPlayerData().itemId,
            curGrade + 1, DealPayReason.oneLevel, SetUpgradeAction);

    }

    private void SetUpgradeAction()
    {
        // The level is read again at callback time, so the target is one above whatever the level
        // is at that point.
        int curGrade = PlayerDataMgr.instance.GetPlayerCurLevel(PlayerDataMgr.instance.curPlayerId);

        UiMgr.self.SetUpgrade(PlayerDataMgr.instance.GetCurPlayerData().itemId, curGrade + 1, OnUpgradeResult);
    }

    /// <summary>
    /// 一键升满按钮回调
    /// </summary>
    public void OneKeyUpgrade()
    {
        // Records and saves which role is being upgraded before the purchase starts.
        Data.self.playerUpdataId = PlayerDataMgr.instance.curPlayerId;
        Data.self.SetSaveData();
        if (UiMgr.self.isSpecialUser == true)
        {

        }
        else
        {
            SetOneKeyUpgradeAction();
        }
    }

    private void SetOneKeyUpgradeAction()
    {
        // Asks UiMgr to raise the role's item straight to maxGrade.
        UiMgr.self.SetOneKeyFullLevel(PlayerDataMgr.instance.GetCurPlayerData().itemId, PlayerDataMgr.maxGrade, OneKeyUpgradeResult);
    }


    public void OneKeyUpgradeResult(LSDK.PayResult result, int param1, int payType)
    {
        if (result.code == LSDK.PayResultCode.计费成功)
        {
            // On success, the role's stored max HP rises by 2 and is saved. Attributes and buttons
            // then refresh and the success panel opens.
            Data.MaxHP[PlayerDataMgr.instance.curPlayerId] += 2;
            Data.self.SetSaveData();
            _playerAttribute.RefreshAttribute(_currentObjIndex);
            RefreshButton();
            _upgradeSuccess.gameObject.SetActive(true);
        }
    }

    public void ButtonExchangeCallBack()
    {
        Singleton<ContextManager>.Instance.Push(new ExchangerPopupContext());
    }

    private void OnUpgradeResult(LSDK.PayResult result, int param1, int payType)
    {
        if (result.code == LSDK.PayResultCode.计费成功)
        {
            // Same refresh as the one-key path, but without the HP bonus.
            _playerAttribute.RefreshAttribute(_currentObjIndex);
            RefreshButton();
            _upgradeSuccess.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 购买
    /// </summary>
    public void ButtonBuyCallBack()
    {
        Debug.Log("是否特殊用户:" + UiMgr.self.isSpecialUser);
        if (UiMgr.self.isSpecialUser == true)
        {
            Debug.Log("走这里1");
        }
        else
        {
            Debug.Log("走这里2");
            SetBuyAction();
        }
    }

    private void SetBuyAction()
    {
        int thingId = PlayerDataMgr.instance.allPlayerProperties[PlayerDataMgr.instance.curTempPlayerId].itemId;
        Debug.Log("买角色");
        // Buying starts only while the viewed role is still unowned, so a tap after a completed
        // purchase does nothing.
        if (LItemManager.Instance.GetItem(thingId).Count == 0)
        {
            Debug.Log("确认买角色");
            UiMgr.self.SetBuyThingPassSDK(thingId, 1, true, OnBuyPlayerResult);
        }
    }

    private void OnBuyPlayerResult(LSDK.PayResult result, int param1, int payType)
    {
        if (result.code == LSDK.PayResultCode.计费成功)
        {
            // Buttons refresh first, then the gain panel shows the role item, then the role gift
            // button is rechecked.
            RefreshButton();
            UiMgr.self.SetGainThingItem(PlayerDataMgr.instance.allPlayerProperties[PlayerDataMgr.instance.curTempPlayerId].itemId,
                1, 1);

            SetRefreshRoleGiftBtn();//刷新角色礼包
        }
    }

    public void ShowRoleGift()
    {
        UiMgr.SetSendPageLog(false, ConstString.selectRolePage, ConstString.selectRolePage_RoleGift);
        Singleton<ContextManager>.Instance.Push(new RoleGiftContext());
    }

    public void AutoShowRoleGift()
    {
        // Same popup as ShowRoleGift but without the page log; it is passed to UiMgr as a
        // gift-panel callback.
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

    //初始化视图，完成之后就显示这个视图
    public override void OnEnter(BaseContext context)
    {
        // The main menu UI is destroyed before the base setup, and Init runs last.
        Singleton<UIManager>.Instance.DestroySingleUI(UIType.MainMenu);
        base.OnEnter(context);
        Init();
    }


    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // The view destroys itself on exit, so its own fields do not carry over to the next entry.
        DestroySelf();
    }

    void Update()
    {
        // The back key returns to the start screen unless the view is paused.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!_isPause)
            {
                BackToStartGameView();
            }
        }
    }



    /// <summary>
    /// 设置自动弹出礼包界面
    /// </summary>
    public void SetJudgeAutoEnterGiftPanel()
    {
        // Passes the path chosen in Init and three popup callbacks; UiMgr decides which gift
        // popup, if any, to push.
        UiMgr.self.SetJudgeAutoEnterGiftPanel(UiMgr.self.tempGiftPanelPath, AutoShowRoleGift, ShowPetGift,
            ShowNewComerGift);
    }



    public void SetPushSdkControl()
    {
        // Opens the promotion dialog on demand, without the chance roll or show-count cap that
        // Init applies.
        if (LAldenia.Instance.hasSDKPromotionData())
        {
            LAldenia.Instance.showSDKPromotionDialog(PushSdkControlCallBack);
        }
    }

    void PushSdkControlCallBack(bool result)
    {
        // A true result grants 10 diamonds. The button is then shown or hidden depending on
        // whether promotion data remains.
        if (result)
        {
            LItemManager.Instance.AddItem(ConstString.diamondId, 10);

            UiMgr.self.SetGainThingItem(ConstString.diamondId, 10, 1);
        }

        PushSdkControlBtn.gameObject.SetActive(LAldenia.Instance.hasSDKPromotionData());
    }
}
