/*
 * Builds the level-complete screen. It scores the run with the role and pet bonus percentages,
 * awards one to three stars, records the best star count and the furthest chapter, and may push a
 * trial role offer. OnEnable shows the video button when a video ad is available and opens a
 * screen ad chosen by chapter. OnEnter sends the play log and decides whether to show the role
 * purchase box. The next button appears only after the star animation finishes. The purchase box
 * and the purchase callback share playerShowItemid, and TrialRolePopupView also writes into slot 2
 * of btnsBuy and btnsBuied.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LSDK;
using GMGSDK;

public class WinPopupContext : BaseContext
{
    public WinPopupContext() : base(UIType.Win)
    {
    }
}

//胜利界面
public class WinPopupView : BaseView
{
    public GameObject[] _imgStars;
    public Text _textLevel;
    public Text _textScore;
    public Text _textAddPercent; //加成值
    public GameObject[] playerBuyInfos;
    public GameObject[] btnsBuy;
    public GameObject[] btnsBuied;
    public GameObject[] playerImgs;
    /// <summary>
    /// Item id of the role offered in the purchase box. It stays -1 when no role is offered, and
    /// OnBuyPlayerResult uses it to pick the slot to mark as bought.
    /// </summary>
    private int playerShowItemid = -1;

    //手指提示显示
    public GameObject guideFinger;
    public GameObject btnNext;

    public GameObject playBuyInfoPop;
    //视频获得砖石
    public GameObject videoBtn;

    void OnEnable()
    {
        Debug.Log("Data.self.curChapterI" + Data.self.curChapterI);
        if (SDKManager.instance.GetADType(PushType.VIDEO))
        {
            videoBtn.SetActive(true);
        }
        else
        {
            videoBtn.SetActive(false);
        }

        // Chapters 0 to 7 map to screen ad ids 8 to 15, chapter 8 maps to 17, and any other
        // chapter falls back to 8.
        switch (Data.self.curChapterI)
        {
            case 0:
                SDKManager.instance.OpenScreenAdvertisement(8);
                break;
            case 1:
                SDKManager.instance.OpenScreenAdvertisement(9);
                break;
            case 2:
                SDKManager.instance.OpenScreenAdvertisement(10);
                break;
            case 3:
                SDKManager.instance.OpenScreenAdvertisement(11);
                break;
            case 4:
                SDKManager.instance.OpenScreenAdvertisement(12);
                break;
            case 5:
                SDKManager.instance.OpenScreenAdvertisement(13);
                break;
            case 6:
                SDKManager.instance.OpenScreenAdvertisement(14);
                break;
            case 7:
                SDKManager.instance.OpenScreenAdvertisement(15);
                break;
            case 8:
                SDKManager.instance.OpenScreenAdvertisement(17);
                break;
            default:
                SDKManager.instance.OpenScreenAdvertisement(8);
                break;
        }
    }

    public void SetVideoGetAward()
    {
        SDKManager.instance.OnVideoGiftPackgeClick(PushType.Video_Pkg, VideoCallBack, VideoFailueCallBack);
    }

    public void VideoCallBack()
    {
        // A completed video grants 10 diamonds and shows the gain popup.
        LItemManager.Instance.AddItem(ConstString.diamondId, 10);
        UiMgr.self.SetGainThingItem(ConstString.diamondId, 10, 1);
    }

    public void VideoFailueCallBack()
    {
        string messStr;
        // A denied result shows a try-tomorrow message and any other failure a try-later one, both
        // in the continue popup.
        if (SDKManager.instance.adResType == AdPlayResultCode.PERMISSION_DENIED)
        {
            messStr = "今天视频已经看完了，明天再看吧！";
        }
        else
        {
            messStr = "视频加载失败，请稍后再试！";
        }
        Singleton<ContextManager>.Instance.Push(new WhetherContinuePopupContext());
        Singleton<UIManager>.Instance.GetSingleUI(UIType.WhetherContinueView).GetComponent<WhetherContinuePopupView>().SetInfo(null, null, messStr);
    }

    private void Start()
    {
        UiMgr.self.isShowNextStep = true;
        UiMgr.self.SetShowGuideFinger(guideFinger);

        // Ids 1 and 2 share the second image, and an id above 3 shows none of the three.
        if (PlayerDataMgr.instance.curTempPlayerId == 0)
        {
            //正常
            playerImgs[0].SetActive(true);
        }
        else if (PlayerDataMgr.instance.curTempPlayerId == 1 || PlayerDataMgr.instance.curTempPlayerId == 2)
        {
            playerImgs[1].SetActive(true);
        }
        else if (PlayerDataMgr.instance.curTempPlayerId == 3)
        {
            playerImgs[2].SetActive(true);
        }

        _textLevel.text = (Data.self.curChapterI + 1).ToString();

        //1. 得分统计
        float percent = 0;
        int playerId = PlayerDataMgr.instance.curTempPlayerId;
        PlayerProperty playerProperty = PlayerDataMgr.instance.GetPlayerData(playerId);
        int playLevel = PlayerDataMgr.instance.GetPlayerCurLevel(playerId);
        // The level is clamped, so any level above maxGrade reads the maxGrade entry of
        // addPercent.
        if (playLevel > PlayerDataMgr.maxGrade)
        {
            playLevel = PlayerDataMgr.maxGrade;
        }
        percent = playerProperty.addPercent[playLevel];

        float petPercent = 0;
        int petId = PetDataMgr.instance.curPetId;
        // The pet bonus applies only when curPetId is above -1; otherwise it stays 0.
        if (petId > -1)
        {
            PetProperty petProperty = PetDataMgr.instance.GetCurPetData();
            int petLevel = PetDataMgr.instance.GetCurLevel(petId);
            if (petLevel > PetDataMgr.maxGrade)
            {
                petLevel = PetDataMgr.maxGrade;
            }
            petPercent = petProperty.addPercent[petLevel];
        }
        // Both bonuses are percentages added to 1. A score of 800 with a player bonus of 20 and a
        // pet bonus of 10 gives 800 * 1.3 = 1040, shown as 1040 and "30%". Any fractions are
        // truncated by the int casts.
        float prescore = Data.self.curChapterScore * (1 + petPercent / 100 + percent / 100);
        _textScore.text = ((int)prescore).ToString();

        _textAddPercent.text = ((int)(petPercent + percent)).ToString() + "%";

        //2.是否完美关卡
        int starCount = 1;
        // Stars start at 1 for the win. One is added when hpShowNum is at least the current
        // player's hp, and one more when the score reaches 1000 in chapters 0 to 5 or 4000 from
        // chapter 6 on. The 1040 run above earns the score star before chapter 6 but not after.
        if (PlayerDataMgr.instance.hpShowNum >= PlayerDataMgr.instance.GetCurPlayerHp())//完美通关
        {
            starCount++;
        }

        if (Data.self.curChapterI < 6)
        {
            if (prescore >= 1000) //1000分通关
            {
                starCount++;
            }
        }
        else
        {
            if (prescore >= 4000) //4000分通关
            {
                starCount++;
            }
        }
        StartCoroutine(SetShowStar(starCount));

        //3.星数结束记录
        if (Data.self.saveMissions[Data.self.curChapterI] < starCount)
        {
            // Only an improved star count is written and saved, so replaying a level never lowers
            // its record.
            Data.self.saveMissions[Data.self.curChapterI] = starCount;

            Data.self.SetSaveData();
        }

        // 赢关获得体验角色
        if (!UiMgr.self.isBlockGift && !UiMgr.self.hasTrialRole && Data.self.curChapterI == 2)
        {
            // hasTrialRole is set before the ownership and channel checks. Later wins in chapter
            // index 2 therefore skip the offer while the flag stays set, even if it was never
            // shown.
            UiMgr.self.hasTrialRole = true;
            if (LItemManager.Instance.GetItem((int)ItemID.Player4).Count <= 0)
            {
                string channel = LAldenia.Instance.getChannelID();

                // Any of the listed channel ids, or having no internet, suppresses the offer. The
                // return simply ends Start, since nothing follows it.
                if (channel == "0001142" || channel == "0002427" || channel == "0000699" ||
                    channel == "0001062" || channel == "1000000" || channel == "2000000" ||
                    channel == "0001582" || channel == "0002160" || !LAldenia.Instance.IsHaveInternet)
                {
                    return;
                }
                Singleton<ContextManager>.Instance.Push(new TrialRolePopupContext());
            }
        }
    }

    private IEnumerator SetShowStar(int starcount)
    {
        // With three images and a starcount of 2, stars 0 and 1 appear 0.3 s apart and star 2 is
        // hidden. btnNext then shows about 1.6 s after the coroutine starts.
        for (int i = 0; i < _imgStars.Length; i++)
        {
            if (i < starcount)
            {
                _imgStars[i].SetActive(true);
                yield return new WaitForSeconds(0.3f);
            }
            else
            {
                _imgStars[i].SetActive(false);
            }
        }

        yield return new WaitForSeconds(1f);
        btnNext.SetActive(true);
    }

    public void GoBox()
    {
        Singleton<ContextManager>.Instance.Pop(); //pop win
        Singleton<ContextManager>.Instance.Push(new GiftBoxContext());
    }

    private void WinLogic()
    {
        int chapterI = Data.self.curChapterI;

        // Only a chapter beyond the saved furthest one raises savePassChapterI and flags a new
        // chapter.
        if (Data.self.savePassChapterI < chapterI)
        {
            Data.self.saveIsShowNewChapter = true;

            Data.self.savePassChapterI = chapterI;
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        GuideMgr.Instance._currentGuideStageInRoad = Data.self.curChapterI;
        GuideMgr.Instance.SaveGuideData();

        Popup popup = GetComponent<Popup>();
        if (popup)
        {
            popup.Open();
        }

        //开始-胜利
        LAldenia.Instance.logSender.sendPlayLog(true, Data.self.curPayReviveNum,
        Data.self.curRunDistance,
        Data.self.curChapterScore, (int)Data.self.curRunTime, 
        Data.self.curCoinGetNum);
        WinLogic();

        Debug.Log(AldeniaManager.instance);

        // The purchase box is offered only when gifts are not blocked, the channel is not the main
        // one, and there is an internet connection.
        if (!UiMgr.self.isBlockGift && !AldeniaManager.instance.CheckMainChannel() && LAldenia.Instance.IsHaveInternet)
        {
            Debug.Log(222);
            playBuyInfoPop.SetActive(true);
            SetShowPlayerBuyInfo();
        }
        else
        {
            playBuyInfoPop.SetActive(false);
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        Popup popup = GetComponent<Popup>();
        if (popup)
        {
            popup.Close();
        }
    }

    private void SetShowPlayerBuyInfo()
    {
        // Roles are offered from the fourth down. The first one not owned is shown in slot 2, 1 or
        // 0 for Player4, Player3 or Player2, and owning all three hides the box.
        if (LItemManager.Instance.GetItem((int)ItemID.Player4).Count <= 0)
        {
            playerBuyInfos[2].SetActive(true);
            btnsBuy[2].SetActive(true);
            btnsBuied[2].SetActive(false);
            playerShowItemid = (int)ItemID.Player4;
        }
        else if (LItemManager.Instance.GetItem((int)ItemID.Player3).Count <= 0)
        {
            playerBuyInfos[1].SetActive(true);
            btnsBuy[1].SetActive(true);
            btnsBuied[1].SetActive(false);
            playerShowItemid = (int)ItemID.Player3;
        }
        else if (LItemManager.Instance.GetItem((int)ItemID.Player2).Count <= 0)
        {
            playerBuyInfos[0].SetActive(true);
            btnsBuy[0].SetActive(true);
            btnsBuied[0].SetActive(false);
            playerShowItemid = (int)ItemID.Player2;
        }
        else
        {
            playBuyInfoPop.SetActive(false);
        }
    }

    public void SetBuyRole()
    {
        SetBuyAction();
    }

    private void SetBuyAction()
    {
        UiMgr.self.SetBuyThingPassSDK(playerShowItemid, 1, true, OnBuyPlayerResult, true);
    }

    private void OnBuyPlayerResult(PayResult result, int param1, int payType)
    {
        // On payment success, the role picked by playerShowItemid is granted, its slot is marked
        // as bought, and it becomes the current player (3, 2 or 1).
        if (result.code == PayResultCode.计费成功)
        {
            UiMgr.self.SetGainThingItem(playerShowItemid, 1, 1);

            if (playerShowItemid == (int)ItemID.Player4)
            {
                btnsBuy[2].SetActive(false);
                btnsBuied[2].SetActive(true);
                PlayerDataMgr.instance.curPlayerId = 3;
            }
            else if (playerShowItemid == (int)ItemID.Player3)
            {
                btnsBuy[1].SetActive(false);
                btnsBuied[1].SetActive(true);
                PlayerDataMgr.instance.curPlayerId = 2;
            }
            else if (playerShowItemid == (int)ItemID.Player2)
            {
                btnsBuy[0].SetActive(false);
                btnsBuied[0].SetActive(true);
                PlayerDataMgr.instance.curPlayerId = 1;
            }
        }
    }
}
