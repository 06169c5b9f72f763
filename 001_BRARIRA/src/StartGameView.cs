/*
 * Runs the start menu. On Start it schedules the sign-in popup unless a game tip takes priority,
 * fills the UID and more-games entry after a delay, restores the music and effect toggle sprites
 * from saved data, and may show a screen ad. Its buttons push other popups onto the context stack,
 * toggle the settings panel, exit through the SDK, or start a channel login. The login result
 * arrives through the static LAldenia.OnChannelLoginListener event. Starting a game pops this view
 * and pushes role selection, and OnExit unhooks the login handlers before destroying the instance.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GMGSDK;
using LSDK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StartGameContext : BaseContext
{
    public StartGameContext() : base(UIType.StartGameMenu)
    {
    }
}

//游戏开始选关界面
public class StartGameView : BaseView
{
    public Animator _settingAnimator; //显示设置面板
    private bool _settingOpen = false; //显示设置面板
    public SpriteSwapper _musicButton; //显示音乐开关
    public SpriteSwapper _effectButton; //显示音效开关

    public GameObject moreGameObj; //更多游戏
    public Text userId; //uid显示
    public GameObject guideFinger; //手势按钮

    public GameObject btn360Login;
    public GameObject btnAnZhiLogin;

    public void Start()
    {
        // The sign-in popup is scheduled only when SetJudgeShowGameTip returns false, so it is not
        // queued on a visit where that call returns true.
        if (!UiMgr.self.SetJudgeShowGameTip()) //优先显示提升面板
        {
            StartCoroutine(SetDelayShowSignPanel(0.1f));
        }

        UiMgr.self.SetShowGuideFinger(guideFinger);

        // hasInitParams lives on UiMgr.self. Only the first visit that finds it false waits 2
        // seconds before filling the UID, and that visit sets the flag so later visits pass a
        // delay of 0.
        if (UiMgr.self.hasInitParams == false)
        {
            UiMgr.self.hasInitParams = true;
            StartCoroutine(UiMgr.self.SetDelayInitUID(2.0f, userId, moreGameObj));
        }
        else
        {
            StartCoroutine(UiMgr.self.SetDelayInitUID(0f, userId, moreGameObj));
        }

        Data.self.SetPlayBgAC(UiMgr.self.uiBgAudioClip);

        // Each toggle is swapped once at start when its saved setting is false, so its sprite
        // reflects the stored value.
        if (!Data.self.saveIsMusic)
        {
            _musicButton.SwapSprite();
        }
        if (!Data.self.savaIsEffect)
        {
            _effectButton.SwapSprite();
        }

        Input.multiTouchEnabled = false;

        SetJudge360Channel();
        SetJudgeAnZhiChannel();

        if (Data.self.isStartGamePanelShowAD)
        {
            SDKManager.instance.OpenScreenAdvertisement(2);
        }
    }

    public IEnumerator SetDelayShowSignPanel(float delaytime)
    {
        // The award check runs after the delay, so a claim recorded in the meantime keeps the
        // popup from opening.
        yield return new WaitForSeconds(delaytime);
        if (!Data.self.IsGetAward())
        {
            Singleton<ContextManager>.Instance.Push(new SignPopupContext());
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // This view is destroyed when its context exits, so each visit builds a new instance and
        // runs Start again; its login handlers leave the static event with it.
        LAldenia.OnChannelLoginListener -= Set360LoginSuccess;
        LAldenia.OnChannelLoginListener -= SetAnZhiLoginSuccess;
        DestroySelf();
    }

    public void StartGame()
    {
        UiMgr.SetSendPageLog(true, ConstString.homePage, ConstString.selectRolePage, string.Empty);
        UiMgr.self.fromHomeToSelectRolePanel = true;
        // This view is popped before RoleSelectContext is pushed, so role selection replaces the
        // start menu instead of stacking over it.
        Singleton<ContextManager>.Instance.Pop();
        Singleton<ContextManager>.Instance.Push(new RoleSelectContext());
    }

    //显示设置面板
    public void Setting()
    {
        if (_settingOpen)
        {
            _settingAnimator.SetTrigger("Close");
        }
        else
        {
            _settingAnimator.SetTrigger("Open");
        }
        // _settingOpen tracks which trigger fires next. It starts false, so the first tap sends
        // Open and the next one sends Close.
        _settingOpen = !_settingOpen;
    }

    //按钮回调
    public void MusicButtonCallback()
    {
        _musicButton.SwapSprite();
        // The saved flag is read from the button's swapped state after the swap. It then drives
        // the background music and is persisted through SavaMusic.
        Data.self.saveIsMusic = _musicButton._swapped;  //save

        if (!Data.self.saveIsMusic)
        {
            Data.self.SetPlayBgAC(false);
        }
        else
        {
            Data.self.SetPlayBgAC(true);
        }
        Data.self.SavaMusic();
    }

    //按钮回调
    public void EffectButtonCallback()
    {
        //音效开关
        _effectButton.SwapSprite();
        Data.self.savaIsEffect = _effectButton._swapped;  //save
        // SavaMusic also persists the effect flag.
        Data.self.SavaMusic();
    }

    //显示签到攻略
    public void Sign()
    {
        Singleton<ContextManager>.Instance.Push(new SignPopupContext());
    }


    void Update()
    {
        // Escape on the start menu exits the game through the SDK rather than popping a view,
        // unless the view is paused.
        if (Input.GetKeyDown(KeyCode.Escape) && !_isPause)
        {
            LSDK.LSDKManager.Instance.sdkInstance.ExitGame();
        }
    }

    public void SetExitGame()
    {
        LSDK.LSDKManager.Instance.sdkInstance.ExitGame();
    }

    public void SetToHelpView()
    {
        Singleton<ContextManager>.Instance.Push(new HelpPopupContext());
    }

    public void SetToAboutView()
    {
        Singleton<ContextManager>.Instance.Push(new AboutPopupContext());
    }

    public void SetToCDKView()
    {
        Singleton<ContextManager>.Instance.Push(new CDKPopupContext());
    }

    public void SetMoreGame()
    {
        LPayment.Instance.paySDK.StartMoreGame();
    }

    public void SetActivity()
    {
        // When ShowActivityPage returns false, the message distinguishes an activity that is not
        // open from a missing network connection.
        bool isShow = LAldenia.Instance.ShowActivityPage(false);
        if (!isShow)
        {
            if (LAldenia.Instance.IsHaveInternet)
            {
                MessageController.SetShowMessage("活动暂未开启！", Color.red, "middle");
            }
            else
            {
                MessageController.SetShowMessage("数据异常，请检查你的网络！", Color.red, "middle");
            }
        }
    }

    public void SetMailbox()
    {
        LAldenia.Instance.ShowMailDialog("normal");
    }

    private void SetJudge360Channel()
    {
        if (UiMgr.self.isLoginSucc)
        {
            return;
        }
    }

    public void Set360LoginFunc()
    {
        // Removed first, so repeated taps keep one handler.
        LAldenia.OnChannelLoginListener -= Set360LoginSuccess;
        LAldenia.OnChannelLoginListener += Set360LoginSuccess;
        LSDK.LSDKManager.Instance.sdkInstance.Login();
    }

    private void Set360LoginSuccess(bool issuccess)
    {
        // A failed login leaves the button and the flag untouched, so the player can tap again.
        if (issuccess)
        {
            UiMgr.self.isLoginSucc = true;
            btn360Login.SetActive(false);
        }
    }

    private void SetJudgeAnZhiChannel()
    {
        if (UiMgr.self.isLoginSucc)
        {
            return;
        }
    }
    
    public void SetAnZhiLoginFunc()
    {
        // Uses the same remove-then-add pattern as Set360LoginFunc. Both handlers hook the same
        // event, so a reported success runs whichever of them are attached.
        LAldenia.OnChannelLoginListener -= SetAnZhiLoginSuccess;
        LAldenia.OnChannelLoginListener += SetAnZhiLoginSuccess;
        LSDK.LSDKManager.Instance.sdkInstance.Login();
    }

    private void SetAnZhiLoginSuccess(bool issuccess)
    {
        if (issuccess)
        {
            btnAnZhiLogin.SetActive(false);
            UiMgr.self.isLoginSucc = true;
        }
    }
}
