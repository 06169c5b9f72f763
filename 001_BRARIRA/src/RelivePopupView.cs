/*
 * Runs the revive popup shown during a level. On enable it requests a screen advertisement chosen
 * by the current chapter. On entry it opens its Popup, lights the portrait for the temporary
 * player id and asks UiMgr whether to auto-open a gift panel for the revive path. A revive comes
 * from a rewarded video, a free revive in demo mode, or a purchase through UiMgr. Each of these
 * increments Data.self.curPayReviveNum, calls Player.self.SetRevive, switches back to the game
 * background audio and pops the context stack. Close instead sends a play log, unpauses and leaves
 * the level for role selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RelivePopupView : BaseView
{
    /// <summary>
    /// SetInitInfo indexes these portraits: 0 for temporary player id 0, 2 for id 3 and 1 for every
    /// other id, so the array needs at least three entries.
    /// </summary>
    public GameObject[] playerImgs;
    /// <summary>
    /// Must carry a Text component, because SetVideoGetAward overwrites its label depending on
    /// whether the video revive ad type is available.
    /// </summary>
    public GameObject videoBtn;
    void OnEnable()
    {
        Debug.Log("Data.self.curChapterI"+ Data.self.curChapterI);
        // Chapter index n from 0 to 8 requests ad n + 18, so chapter 4 requests 22. Any other
        // index, negative ones included, falls to 27.
        switch (Data.self.curChapterI)
        {
            case 0:
                SDKManager.instance.OpenScreenAdvertisement(18);
                break;
            case 1:
                SDKManager.instance.OpenScreenAdvertisement(19);
                break;
            case 2:
                SDKManager.instance.OpenScreenAdvertisement(20);
                break;
            case 3:
                SDKManager.instance.OpenScreenAdvertisement(21);
                break;
            case 4:
                SDKManager.instance.OpenScreenAdvertisement(22);
                break;
            case 5:
                SDKManager.instance.OpenScreenAdvertisement(23);
                break;
            case 6:
                SDKManager.instance.OpenScreenAdvertisement(24);
                break;
            case 7:
                SDKManager.instance.OpenScreenAdvertisement(25);
                break;
            case 8:
                SDKManager.instance.OpenScreenAdvertisement(26);
                break;
            default:
                SDKManager.instance.OpenScreenAdvertisement(27);
                break;
        }
	}
    /// <summary>
    /// When PushType.Video_Revive is available, the label is set and a video is requested with
    /// VideoCallBack and VideoFailueCallBack as its handlers. Otherwise the alternate label is set
    /// and the revive goes straight through Relive, which decides between demo and purchase.
    /// </summary>
    public void SetVideoGetAward()
    {
        if (SDKManager.instance.GetADType(PushType.Video_Revive))
        {
            videoBtn.GetComponent<Text>().text = "看视频";
            SDKManager.instance.OnVideoGiftPackgeClick(-4, VideoCallBack, VideoFailueCallBack);
        }
        else
        {
            videoBtn.GetComponent<Text>().text = "50钻石";
            Relive();
        }
    }
    public void VideoFailueCallBack()
    {
        // One message is chosen when the SDK's last ad result is PERMISSION_DENIED and another for
        // any other failure. The WhetherContinue popup is then pushed and given only that message,
        // with both other SetInfo arguments null.
        string message;
        if (SDKManager.instance.adResType == AdPlayResultCode.PERMISSION_DENIED)
        {
            message = "今天视频已经看完了，明天再看吧！";
        }
        else
        {
            message = "视频加载失败，请稍后再试！";
        }
        Singleton<ContextManager>.Instance.Push(new WhetherContinuePopupContext());
        UIManager.Instance.GetSingleUI(UIType.WhetherContinueView).GetComponent<WhetherContinuePopupView>().SetInfo(null, null, message);
    }
    /// <summary>
    /// Handles a completed video. It matches the demo branch of Relive and, unlike SetReviveLogic,
    /// leaves hpShowNum untouched and plays no character clip.
    /// </summary>
    public void VideoCallBack()
    {
        Data.self.curPayReviveNum++;
        Player.self.SetRevive();
        Data.self.SetPlayBgAC(UiMgr.self.gameBgAudioClip);
        Singleton<ContextManager>.Instance.Pop();
    }
    /// <summary>
    /// Abandons the run. It logs false with the current revive count, distance, score, run time
    /// truncated to int and coins, clears the pause and returns from the level scene to role
    /// selection.
    /// </summary>
    public void Close()
    {
        LAldenia.Instance.logSender.sendPlayLog(
              false,
              Data.self.curPayReviveNum,
              Data.self.curRunDistance,
              Data.self.curChapterScore,
              (int)Data.self.curRunTime,
              Data.self.curCoinGetNum);
        TimeScaleTool.SetPause(false);
        ChapterMgr.self.LevelSceneBackToRoleSelectView();
    }
 
    /// <summary>
    /// Marks the game over, hides every pooled object and UI element, records the death and shows
    /// the load panel before loading the Clear scene with a RoleSelectContext.
    /// </summary>
    IEnumerator StartGoBackCapter()
    {
       
        Data.self.isGameOver = true;
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();

        Data.self.SetDeathLog();
        UiMgr.self.loadPanel.gameObject.SetActive(true);
        // yield return StartCoroutine suspends until the nested load coroutine finishes, so the UI
        // background audio is set only after the scene load completes.
        yield return StartCoroutine(UIDataMgr.Instance.LoadSecene("Clear", new RoleSelectContext()));
        Data.self.SetPlayBgAC(UiMgr.self.uiBgAudioClip);

    }
    /// <summary>
    /// In demo mode the revive is granted for free. Otherwise consumeType is set to Buy before
    /// asking UiMgr for one ItemID.Revive, with SetReviveAction as the follow-up.
    /// </summary>
    public void Relive()
    {
        if (UiMgr.self.isDemo)
        {
            Data.self.curPayReviveNum++;
            Player.self.SetRevive();
            Data.self.SetPlayBgAC(UiMgr.self.gameBgAudioClip);
            Singleton<ContextManager>.Instance.Pop();
        }
        else
        {
            UiMgr.self.consumeType = ConsumeType.Buy;
            UiMgr.self.SetPublicBuyDiamondOrCoin((int)ItemID.Revive, 1, DealPayReason.unlock, SetReviveAction);
        }
    }
    /// <summary>
    /// This is the second purchase step: it goes through the SDK with OnBuyReviveResult, so the
    /// revive applies only once a payment result arrives.
    /// </summary>
    void SetReviveAction()
    {
        UiMgr.self.SetBuyThingPassSDK((int)ItemID.Revive, 1, true, OnBuyReviveResult, true);
    }
    public void SetBeStrong()
    {
        UiMgr.SetSendPageLog(false, ConstString.revivePage, ConstString.revivePage_RoleGift, string.Empty);
        Singleton<ContextManager>.Instance.Push(new RoleGiftContext());
    }
    void OnBuyReviveResult(PayResult result, int param1, int payType)
    {

        // Any code other than PayResultCode.计费成功 is ignored and the popup stays open.
        if (result.code == PayResultCode.计费成功)
        {
            SetReviveLogic();
        }
    }
    void SetReviveLogic()
    {
        Data.self.curPayReviveNum++;

        int tempGrade = PlayerDataMgr.instance.GetPlayerCurLevel(PlayerDataMgr.instance.curPlayerId);
        PlayerProperty playerData = PlayerDataMgr.instance.GetPlayerData(PlayerDataMgr.instance.curPlayerId);
        // Below PlayerDataMgr.maxGrade the shown HP resets to hpBase; at or above it, hpMax is
        // used.
        if (tempGrade < PlayerDataMgr.maxGrade)
        {
            PlayerDataMgr.instance.hpShowNum = playerData.hpBase;
        }
        else
        {
            PlayerDataMgr.instance.hpShowNum = playerData.hpMax;
        }
        Player.self.SetRevive();
        // Player ids 0, 1 or 2, and 3 each play their own revive clip. Any other id plays none,
        // but still gets the background audio and the pop.
        if (PlayerDataMgr.instance.curPlayerId == 0)
        {
            Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.熊大复活]);
        }
        else if (PlayerDataMgr.instance.curPlayerId == 1 || PlayerDataMgr.instance.curPlayerId == 2)
        {
            Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.熊二复活]);
        }
        else if (PlayerDataMgr.instance.curPlayerId == 3)
        {
            Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.小强复活]);
        }
        Data.self.SetPlayBgAC(UiMgr.self.gameBgAudioClip);
        Singleton<ContextManager>.Instance.Pop();

    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // The Popup component is optional. When it is present, its Open runs before the portrait
        // and the gift-panel check are set up.
        Popup popupAppear = GetComponent<Popup>();
        if (popupAppear)
        {
            popupAppear.Open();
        }
        SetInitInfo();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        Popup popupAppear = GetComponent<Popup>();
        if (popupAppear)
        {
            popupAppear.Close();
        }
    }

    void SetInitInfo()
    {
        if (PlayerDataMgr.instance.curTempPlayerId == 0)
        {
            playerImgs[0].SetActive(true);
        }
        else if (PlayerDataMgr.instance.curTempPlayerId == 3)
        {
            playerImgs[2].SetActive(true);
        }
        else
        {
            playerImgs[1].SetActive(true);
        }
        // The path is stored on UiMgr before SetJudgeAutoEnterGiftPanel reads it back, so the
        // revive path decides which gift panel may open.
        UiMgr.self.tempGiftPanelPath = GiftPath.Path_RevivePanel;
        SetJudgeAutoEnterGiftPanel();
    }

    public void ShowRoleGift()
    {
        Singleton<ContextManager>.Instance.Push(new RoleGiftContext());
    }

    void ShowPetGift()
    {
        Singleton<ContextManager>.Instance.Push(new PetGiftPopupContext());
    }
    void ShowNewComerGift()
    {
        Singleton<ContextManager>.Instance.Push(new NewComerPopupContext());
    }
    void ShowBuyMontGift()
    {
        Singleton<ContextManager>.Instance.Push(new BuyMonthGiftPopupContext());
    }

	/// <summary>
	/// The role gift popup's Close also calls this method, which re-runs the check against whatever
	/// tempGiftPanelPath holds at that moment.
	/// </summary>
	public void SetJudgeAutoEnterGiftPanel()
	{
        UiMgr.self.SetJudgeAutoEnterGiftPanel(UiMgr.self.tempGiftPanelPath, ShowRoleGift, ShowPetGift, ShowNewComerGift, ShowBuyMontGift, null);
	}
    void Update()
    {
        // Escape acts as Close only while _isPause is false.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!_isPause)
            {
                Close();
            }
        }
    }
}
