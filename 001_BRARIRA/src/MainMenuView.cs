/*
 * Runs the in-game HUD. On open it enables multitouch, switches the background music and marks the
 * game as running; pause, resume and exit toggle multitouch and UI effects to match. Update
 * measures run distance from the start z, keeps the player moving, adds up run time and handles
 * Escape, F and the festival counter. Other game code calls the public methods to refresh hp and
 * score, flash praise or hit images, run the boss warning tween and pulse the score icon. The gift
 * buttons freeze time with Time.timeScale = 0 before pushing their popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

public class MainMenuViewContext : BaseContext
{
    public MainMenuViewContext() : base(UIType.MainMenu)
    {

    }
}

public class MainMenuView : BaseView
{









    public GameObject[] _hps;
    public Text _textStar;
    public Sprite[] _spriteHeads;
    public Image _imgHead;
    public Image _imgSplash;

    public GameObject[] zanImgs;
    public AudioClip[] zanClips;
    public GameObject[] bangImgs;
    public AudioClip[] bangClips;
    public Transform scoreImgTran;
    public Transform[] bossWarnings;

    public GameObject btnRoleGift;
    public GameObject btnPetGift;

    public GameObject tiantianQuan;
    public Text tiantianQuanText;




    public void Start()
    {
        _imgSplash.gameObject.SetActive(false);
        SetRefreshRoleInfo(PlayerDataMgr.instance.curPlayerId);
        SetShowGift();

        if (Data.self.isOpenFestival)
        {
            tiantianQuan.SetActive(true);
        }
        else
            tiantianQuan.SetActive(false);
    }

    public void SetShowGift()
    {
        // Gift buttons change only when showRoleGiftFighting is set; otherwise they keep their
        // scene state.
        if (UiMgr.self.showRoleGiftFighting)
        {
            if (UiMgr.self.SetJudgePackageIsBuide((int)ItemID.RolePackage))
            {
                btnRoleGift.SetActive(false);
                if (!UiMgr.self.SetJudgePackageIsBuide((int)ItemID.PetPackage))
                    btnPetGift.SetActive(true);
                else
                    btnPetGift.SetActive(false);
            }
            else
            {
                btnRoleGift.SetActive(true);
            }
        }
    }


    /// <summary>
    /// 设置打开人物礼包
    /// </summary>
    public void SetBtnRoleGift()
    {
        // Ignored while the player can't be controlled. Time stops before the popup opens, and the
        // flag set here records that the gift was opened mid-fight.
        if (Player.self.curIsDisControl || !Player.self._canControl)
            return;
        Time.timeScale = 0;
        UiMgr.self.enterRoleGiftFighting = 1;
        Singleton<ContextManager>.Instance.Push(new RoleGiftContext());
    }

    /// <summary>
    /// 设置打开宠物礼包
    /// </summary>
    public void SetBtnPetGift()
    {
        if (Player.self.curIsDisControl || !Player.self._canControl)
            return;
        Time.timeScale = 0;
        UiMgr.self.enterPetGiftFighting = 1;
        Singleton<ContextManager>.Instance.Push(new PetGiftPopupContext());
    }

    public void SetRefreshRoleInfo(int playerid)
    {
        int level = PlayerDataMgr.instance.GetPlayerCurLevel(playerid);
        PlayerProperty tempPropert = PlayerDataMgr.instance.GetPlayerData(playerid);
        // Below max grade the hp display uses hpBase; at max grade it uses hpMax.
        if (level < PlayerDataMgr.maxGrade)
        {
            PlayerDataMgr.instance.hpShowNum = tempPropert.hpBase;
        }
        else
            PlayerDataMgr.instance.hpShowNum = tempPropert.hpMax;


        // Ids from 4 up reuse the heads of ids 0 to 3: id 5 shows head 1. An id past the array
        // keeps the current sprite.
        int tempPlayerId = playerid < 4 ? playerid : playerid - 4;
        if (tempPlayerId < _spriteHeads.Length)
        {
            _imgHead.sprite = _spriteHeads[tempPlayerId];
        }
        RefreshHp();

        RefreshScore();
    }

    public void RefreshHp()
    {
        for (int ii = 0; ii < _hps.Length; ii++)
        {
            // Icons show from the front: hpShowNum 3 with five icons shows the first three.
            if (ii < PlayerDataMgr.instance.hpShowNum)
                _hps[ii].SetActive(true);
            else
                _hps[ii].SetActive(false);
        }
    }

    public void RefreshScore()
    {

        // The score text changes only while a Player exists.
        if (Player.self != null)
        {
            _textStar.text = Data.self.curChapterScore.ToString();
        }
    }
    public override void OnEnter(BaseContext context)
    {

        Input.multiTouchEnabled = true;
        Data.self.SetPlayBgAC(UiMgr.self.gameBgAudioClip);
        base.OnEnter(context);
        Data.self.IsInGame = true;
        PlayerDataMgr.instance._curStarCount = 0;
        UIDataMgr.Instance.SetUIEffectEnable(false);
    }

    public override void OnExit(BaseContext context)
    {
        Input.multiTouchEnabled = false;
        base.OnExit(context);
        DestroySelf();
        UIDataMgr.Instance.SetUIEffectEnable(true);
    }
    public override void OnResume(BaseContext context)
    {
        Input.multiTouchEnabled = true;
        base.OnResume(context);
        RefreshHp();

    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);

        Input.multiTouchEnabled = false;
    }

    public void PlayerJump()
    {
        Player.self.SetControlJump();
    }
    public void PlayerAttactk()
    {
        Player.self.SetControlRunAttack();
    }

    public void PauseGame()
    {
        // Pausing is refused when the player is dead, the game is won, or time is already frozen
        // by another popup.
        if (Player.self.curStateType == Player.StateType.Dead || Data.self.isGameWin || Time.timeScale == 0)
            return;
        Singleton<ContextManager>.Instance.Push(new PauseGamePopupContext());
    }



    IEnumerator Splash()
    {
        yield return new WaitForSeconds(1f);
        // The wait uses scaled time, while the fade ignores time scale and finishes in 0.2 s even
        // if the game is paused.
        _imgSplash.CrossFadeAlpha(0f, 0.2f, true);
        yield return new WaitForSeconds(0.2f);
        _imgSplash.gameObject.SetActive(false);
    }

    public void StartSplash()
    {
        _imgSplash.gameObject.SetActive(false);
        // Turning the object off before on restarts its enable-driven behaviour even if it was
        // already visible.
        _imgSplash.gameObject.SetActive(true);
    }


    void Update()
    {
        if (Player.self)
        {
            // Distance is the absolute z gap from the start position, so it grows whichever way
            // along z the player runs.
            Data.self.curRunDistance = Mathf.Abs(Data.self.startPosition.z - Player.self.transform.position.z);
            Player.self.SetControlMove(true, true);
        }

        // Scaled delta time doesn't add up while timeScale is 0, so the gift popups and the pause
        // popup stop this clock.
        Data.self.curRunTime += Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!_isPause)
            {
                PauseGame();
            }
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            StartSplash();
        }
        if (Data.self.isOpenFestival)
        {
            tiantianQuanText.text = Data.self.donutCount + "";
        }
    }

    public void SetShowZan(int num)
    {
        // Counts below 2 show nothing; 2 shows the first image, and higher counts wrap: 7 with
        // three images gives 5 % 3 = 2.
        int index = num - 2;
        if (index >= 0)
        {
            if (index >= zanImgs.Length)
                index = index % zanImgs.Length;
            for (int ii = 0; ii < zanImgs.Length; ii++)
            {
                zanImgs[ii].SetActive(false);
            }

            zanImgs[index].SetActive(true);
        }
    }


    public void SetShowBang()
    {
        // A random image is shown; its clip has a 50% chance of playing, and bangClips must be at
        // least as long as bangImgs.
        int index = Random.Range(0, bangImgs.Length);

        for (int ii = 0; ii < bangImgs.Length; ii++)
        {
            bangImgs[ii].SetActive(false);
        }

        bangImgs[index].SetActive(true);

        if (Random.value < 0.5f && bangClips[index] != null)
        {
            Data.self.SetPlayEffectAC(bangClips[index]);
        }
    }

    public void SetShowBossWarning()
    {
        bossWarnings[0].gameObject.SetActive(true);
        Image _imgLight = bossWarnings[1].GetComponent<Image>();
        // The light's alpha is reset to 1 so each warning starts fully lit.
        _imgLight.color = new Color(1, 1, 1, 1);
        // The banner drops 370 units with OutBack in 0.5 s; then the light fades out in 0.3 s ten
        // times over, and the banner rises 370 units and hides.
        bossWarnings[0].DOLocalMoveY(bossWarnings[0].localPosition.y - 370, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            _imgLight.DOFade(0, 0.3f).SetLoops(10).OnComplete(() =>
            {
                bossWarnings[0].DOLocalMoveY(bossWarnings[0].localPosition.y + 370, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    bossWarnings[0].gameObject.SetActive(false);
                });
            });
        });
    }

    public void SetChangeScoreImgScale()
    {

        // Killing the previous pulse and resetting the scale lets every call start from 1; the
        // icon grows to 2 and back in 0.4 s in total.
        scoreImgTran.DOKill();
        scoreImgTran.localScale = Vector3.one;
        scoreImgTran.DOScale(2, 0.2f).SetLoops(2, LoopType.Yoyo);
    }
}
