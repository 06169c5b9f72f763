/*
 * Builds and runs the level-select screen. OnEnter first initialises the month-card manager.
 * SetJudgePackage then picks which gift buttons show, and InitLevel lays out the map from
 * Data.self.savePassChapterI: levels up to two past that value unlock, stars come from
 * saveMissions, the current-level marker moves under the next level and the scroll view is tweened
 * toward it. InitLevel removes entries from the front of _bossLevels as it matches them, so the
 * list must hold 1-based level numbers in ascending order. Buttons push popup contexts onto the
 * ContextManager stack, or pop this view to load a chapter or the pet select screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class LevelSelectView : BaseView
{
    public Transform _levesParent;
    public Transform _currentLevel;
    public Transform _scrollView;
    /// <summary>
    /// Boss level numbers, 1-based like the LevelN child names; InitLevel only compares the first
    /// entry and removes it when matched, so the list shrinks during each build.
    /// </summary>
    public List<int> _bossLevels;
    /// <summary>
    /// Number of LevelN children under _levesParent; it also bounds the index into
    /// Data.self.saveMissions.
    /// </summary>
    public int _levesCount;
    public Sprite _spriteLock;
    public Sprite _spriteUnLock;
    public Sprite _spriteSelected;
    public Sprite _spriteBossUnLock;
    public Sprite _spriteBossSelected;

    public GameObject btnNewComer;
    public GameObject btnPenny;
    public GameObject btnRoleGift;
    public GameObject btnPetGift;
    public GameObject startGameRapidly;
    public GameObject btnBuyMonth;
    public Image btnBuyMonthImage;

    public GameObject guideFinger;
    public GameObject videoBtn;

    /// <summary>
    /// World-space waypoints for the looping path tween in SetMoveGift; their order is the order of
    /// the path.
    /// </summary>
    public Transform[] pathTrans;



    void OnEnable()
    {
        SDKManager.instance.OpenScreenAdvertisement(5);
        // The video reward button is shown only when the SDK reports a video ad as available,
        // checked again each time the view is enabled.
        if (SDKManager.instance.GetADType(PushType.VIDEO))
            videoBtn.SetActive(true);
        else
            videoBtn.SetActive(false);
    }



    /// <summary>
    /// 设置视频奖励
    /// </summary>
    public void SetVideoGetAward()
    {
        // The SDK receives both callbacks; VideoCallBack grants the reward and VideoFailueCallBack
        // shows a message instead.
        SDKManager.instance.OnVideoGiftPackgeClick(-3, VideoCallBack, VideoFailueCallBack);
    }

    //看完广告的回掉
    public void VideoCallBack()
    {
        //奖励
        LItemManager.Instance.AddItem(ConstString.diamondId, 10);
        // The item is credited first and the same id and amount are then shown in the gain
        // display, so change both numbers together.
        UiMgr.self.SetGainThingItem(ConstString.diamondId, 10, 1);
    }

    //看广告失败的回掉
    public void VideoFailueCallBack()
    {
        string tipText;
        AdPlayResultCode resultCode = SDKManager.instance.adResType;

        // PERMISSION_DENIED selects one message; every other result code falls through to the
        // other.
        if (resultCode == AdPlayResultCode.PERMISSION_DENIED)
        {
            tipText = "今天视频已经看完了，明天再看吧！";
        }
        else
        {
            tipText = "视频加载失败，请稍后再试！";
        }

        // The popup context is pushed before its view is fetched and filled; SetInfo gets no
        // callbacks, so the popup only shows the text.
        Singleton<ContextManager>.Instance.Push(new WhetherContinuePopupContext());
        Singleton<UIManager>.Instance.GetSingleUI(UIType.WhetherContinueView).GetComponent<WhetherContinuePopupView>().SetInfo(null, null, tipText);
    }

    /// <summary>
    /// 设置新人礼包等按钮显示情况
    /// </summary>
    public void SetJudgePackage()
    {
        // When the RolePackage check returns true, the role button hides and the pet gift is
        // checked next; otherwise the role button shows and the pet button keeps whatever state it
        // already had. Whichever gift button is turned on gets the path tween.
        if (UiMgr.self.SetJudgePackageIsBuide((int)ItemID.RolePackage))
        {
            btnRoleGift.SetActive(false);
            if (!UiMgr.self.SetJudgePackageIsBuide((int)ItemID.PetPackage))
            {
                btnPetGift.SetActive(true);
                SetMoveGift(btnPetGift);
            }
            else
            {
                btnPetGift.SetActive(false);
            }
        }
        else
        {
            btnRoleGift.SetActive(true);
            SetMoveGift(btnRoleGift);
        }

        // The new-comer button hides once the player holds at least one NewComerPackage item.
        if (LItemManager.Instance.GetItem((int)ItemID.NewComerPackage).Count > 0)
            btnNewComer.SetActive(false);
        else
            btnNewComer.SetActive(true);

        string channelId = LAldenia.Instance.getChannelID();

        // For these two channel ids the penny button always hides; for any other channel it shows
        // only when IsCMCard is true and no PennyPackage item is held.
        if (channelId == "2000000" || channelId == "0002160")
        {
            btnPenny.SetActive(false);
        }
        else if (LPayment.Instance.paySDK.IsCMCard == true && LItemManager.Instance.GetItem((int)ItemID.PennyPackage).Count <= 0)
        {
            btnPenny.SetActive(true);
        }
        else
        {
            btnPenny.SetActive(false);
        }
    }

    /// <summary>
    /// 判断是否自动弹出礼包面板
    /// </summary>
    public void SetJudgeAutoEnterGiftPanel()
    {
        // UiMgr receives the stored gift-panel path and one callback per popup type and decides
        // from them what to open.
        UiMgr.self.SetJudgeAutoEnterGiftPanel(UiMgr.self.tempGiftPanelPath, AutoShowRoleGift, ShowPetGift, ShowNewComerGift, ShowBuyMontGift);
    }

    //显示人物礼包
    public void AutoShowRoleGift()
    {
        Singleton<ContextManager>.Instance.Push(new RoleGiftContext());
    }

    //显示宠物礼包
    void ShowPetGift()
    {
        Singleton<ContextManager>.Instance.Push(new PetGiftPopupContext());
    }


    //显示新人礼包
    void ShowNewComerGift()
    {
        Singleton<ContextManager>.Instance.Push(new NewComerPopupContext());
    }


    //显示月卡礼包
    void ShowBuyMontGift()
    {
        Singleton<ContextManager>.Instance.Push(new BuyMonthGiftPopupContext());
    }

    /// <summary>
    /// 初始化关卡
    /// </summary>
    void InitLevel()
    {
        //是否显示购买月卡
        btnBuyMonth.SetActive(BuyMonthGiftManager.instance.BeShowBuyMonthGiftBtn());
        btnBuyMonthImage.sprite = BuyMonthGiftManager.instance.GetBuyMonthGiftBtnSprite();
        btnBuyMonthImage.SetNativeSize();


        // The automatic gift popup is considered only on arrival from the pet panel while a guide
        // stage is active; the flag is cleared right after, so it triggers once per arrival.
        if (UiMgr.self.fromPetToLevelPanel && GuideMgr.Instance._curentGuideStage != GuideStage.NONE)
        {
            UiMgr.self.tempGiftPanelPath = GiftPath.Path_ToSelectLevelPanel;
            SetJudgeAutoEnterGiftPanel();
        }

        UiMgr.self.fromPetToLevelPanel = false;

        if (GuideMgr.Instance._curentGuideStage == GuideStage.NONE)
        {
            // With no active guide stage the scroll view starts at x = -1020 and slides to +1020
            // over 3 s. From saved chapter 7 up the move below replaces this tween.
            _scrollView.localPosition = new Vector3(-1020, 30, 0);
            _scrollView.DOLocalMoveX(1020, 3);
        }

        UiMgr.self.SetShowGuideFinger(guideFinger);

        // With no guide stage, the quick-start button hides and the marker's button animation is
        // switched off.
        if (GuideMgr.Instance._curentGuideStage == GuideStage.NONE)
        {
            startGameRapidly.SetActive(false);
            _currentLevel.GetComponent<AnimatedButton>().enabled = false;
        }
        else
        {
            startGameRapidly.SetActive(true);
        }

        int tempCurLevel = Data.self.savePassChapterI;
        float tempScrollerPos = 0.0f;
        // The scroll target is clamped at level 24, so from there on the map stops moving further.
        int scrollLevel = tempCurLevel < 24 ? tempCurLevel : 24;
        if (tempCurLevel == 29)
        {
            // At saved value 29 the marker is hidden.
            _currentLevel.gameObject.SetActive(false);
        }

        if (tempCurLevel >= 7)
        {
            // Example: saved value 10 gives -107 * 10 + 1500 = 430; saved 24 or more gives -107 *
            // 24 + 1500 = -1068. Any running tween on the scroll view is killed first so the two
            // moves don't compete.
            tempScrollerPos = -107 * scrollLevel + 1500;
            DOTween.Kill(_scrollView);
            _scrollView.DOLocalMoveX(tempScrollerPos, 1f);
        }

        for (int ii = 1; ii < _levesCount + 1; ii++)
        {
            string levelName = "Level" + ii.ToString();
            // Children are found by the names Level1..LevelN; each one must contain Button with
            // AnimatedButton and AnimatedUpButton, Button/imgLock, Button/Stars/Stars, Button/Lock
            // and Button/Text, or the lookups below throw.
            Transform trans = _levesParent.FindChild(levelName);

            AnimatedButton button = trans.FindChild("Button").GetComponent<AnimatedButton>();
            AnimatedUpButton upButton = trans.FindChild("Button").GetComponent<AnimatedUpButton>();
            Image imgLock = trans.FindChild("Button/imgLock").GetComponent<Image>();
            GameObject imgStars = trans.FindChild("Button/Stars/Stars").gameObject;
            GameObject lockObj = trans.FindChild("Button/Lock").gameObject;
            GameObject imgLevelNo = trans.FindChild("Button/Text").gameObject;

            // Levels up to savePassChapterI + 2 are playable; with saved value 5, levels 1 to 7
            // open and 8 onward get the lock sprite, lock object and no stars.
            if (ii > tempCurLevel + 2)
            {
                button.interactable = false;
                upButton.interactable = false;
                imgLock.sprite = _spriteLock;
                lockObj.SetActive(true);
                imgStars.SetActive(false);
            }
            else
            {
                button.interactable = true;
                upButton.interactable = true;
                imgLevelNo.SetActive(true);

                if (_bossLevels.Count > 0)
                {
                    // A boss entry is used up only when its level is reached here, and the marker
                    // level is skipped so the marker block below can still match it. Locked levels
                    // never consume entries.
                    if (ii == _bossLevels[0] && ii != tempCurLevel + 2)
                    {
                        imgLock.sprite = _spriteBossUnLock;
                        _bossLevels.RemoveAt(0);
                    }
                    else
                    {
                        imgLock.sprite = _spriteUnLock;
                    }
                }
                else
                    imgLock.sprite = _spriteUnLock;

                lockObj.SetActive(false);
                imgStars.SetActive(true);
                if ((ii - 1) < _levesCount)
                {
                    for (int kk = 0; kk < imgStars.transform.childCount; kk++)
                    {
                        GameObject star = imgStars.transform.GetChild(kk).gameObject;
                        // saveMissions[ii - 1] is the star count for level ii; with a value of 2
                        // and three star children, the first two show.
                        if (kk < Data.self.saveMissions[ii - 1])
                            star.SetActive(true);
                        else
                            star.SetActive(false);
                    }
                }
            }

            // The marker level, savePassChapterI + 2, maps through GoToLevel's decrement to
            // chapter savePassChapterI + 1, the same chapter SetStartGameRapid loads. The sprite
            // set here overrides the one chosen above.
            if (ii == tempCurLevel + 2)
            {
                _currentLevel.SetParent(trans);
                // The local position is set after reparenting, so the marker ends at this fixed
                // offset inside the level whatever its earlier place was.
                _currentLevel.localPosition = new Vector3(-40, 80, 0);
                if (_bossLevels.Count > 0)
                {
                    if (ii == _bossLevels[0])
                    {
                        imgLock.sprite = _spriteBossUnLock;
                        _bossLevels.RemoveAt(0);
                    }
                    else
                    {
                        imgLock.sprite = _spriteSelected;
                    }
                }
                else
                    imgLock.sprite = _spriteSelected;

            }


        }
    }

    public override void OnEnter(BaseContext context)
    {
        // Init runs before InitLevel, because InitLevel reads the month-card button state and
        // sprite from this manager.
        BuyMonthGiftManager.instance.Init();
        base.OnEnter(context);
        SetJudgePackage();
        InitLevel();
        UiMgr.self.panelEffect.SetActive(false);

    }


    public override void OnExit(BaseContext context)
    {

        base.OnExit(context);
        DestroySelf();

    }

    public void GoToLevel(int level)
    {

        // Button numbers are 1-based and chapter indices 0-based, so level 1 loads chapter 0.
        level--;
        Singleton<ContextManager>.Instance.Pop();
        ChapterMgr.self.SetLoadMainChapter(level);
        GuideMgr.Instance.SaveGuideData();
    }

    public void SetStartGameRapid()
    {
        Singleton<ContextManager>.Instance.Pop();
        // Past the end the current chapter is replayed: saved 29 loads chapter 29, while saved 10
        // loads chapter 11.
        if (Data.self.savePassChapterI + 1 >= 30)
            ChapterMgr.self.SetLoadMainChapter(Data.self.savePassChapterI);
        else
            ChapterMgr.self.SetLoadMainChapter(Data.self.savePassChapterI + 1);
        GuideMgr.Instance.SaveGuideData();
    }

    public void GoShop()
    {

        Singleton<ContextManager>.Instance.Push(new ShopPopupContext());
    }

    public void Close()
    {
        // This view is popped before the pet select context is pushed, so the two screens replace
        // each other on the stack.
        Singleton<ContextManager>.Instance.Pop();
        Singleton<ContextManager>.Instance.Push(new PetSelectContext());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while the view is paused, for example while a popup sits above it.
            if (!_isPause)
            {
                Close();
            }
        }
    }



    /// <summary>
    /// 设置打开人物礼包
    /// </summary>
    public void SetToRolePackage()
    {
        // Each gift button logs a page event before pushing its popup.
        UiMgr.SetSendPageLog(false, ConstString.selectLevelPage, ConstString.selectLevelPage_RoleGift);
        Singleton<ContextManager>.Instance.Push(new RoleGiftContext());
    }

    /// <summary>
    /// 设置打开宠物礼包
    /// </summary>
    public void SetToPetPackage()
    {
        UiMgr.SetSendPageLog(false, ConstString.selectLevelPage, ConstString.selectLevelPage_PetGift);
        Singleton<ContextManager>.Instance.Push(new PetGiftPopupContext());
    }

    /// <summary>
    /// 设置打开新人礼包
    /// </summary>
    public void SetToNewComerPackage()
    {
        UiMgr.SetSendPageLog(false, ConstString.selectLevelPage, ConstString.selectLevelPage_NewComerGift);
        Singleton<ContextManager>.Instance.Push(new NewComerPopupContext());
    }

    /// <summary>
    /// 设置打开红色毛爷爷礼包
    /// </summary>
    public void SetToPennyPackage()
    {
        UiMgr.SetSendPageLog(false, ConstString.selectLevelPage, ConstString.selectLevelPage_PennyGift);
        Singleton<ContextManager>.Instance.Push(new PennyPopupContext());
    }

    /// <summary>
    /// 设置挪动礼包图标
    /// </summary>
    public void SetMoveGift(GameObject go)
    {
        // Runs only when moveRoleGift is set. The Animator is disabled so it can't override the
        // transform, and the scale is reset before the button follows the CatmullRom path through
        // pathTrans for 15 seconds per pass, back and forth with no end.
        if (UiMgr.self.moveRoleGift)
        {
            go.GetComponent<Animator>().enabled = false;
            go.transform.localScale = Vector3.one;
            Vector3[] path = new Vector3[this.pathTrans.Length];
            for (int ii = 0; ii < this.pathTrans.Length; ii++)
            {
                path[ii] = this.pathTrans[ii].position;
            }
            go.transform.DOPath(path, 15, PathType.CatmullRom, PathMode.Full3D).SetLoops(-1, LoopType.Yoyo);
        }
    }

    /// <summary>
    /// 触发购买月卡
    /// </summary>
    public void OnClickToBuyMonth()
    {
        Singleton<ContextManager>.Instance.Push(new BuyMonthGiftPopupContext());
    }

    /// <summary>
    /// 兑换中心按钮点击回调
    /// </summary>
    public void ButtonExchangeCallBack()
    {
        Singleton<ContextManager>.Instance.Push(new ExchangerPopupContext());
    }
}
