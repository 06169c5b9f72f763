/*
 * Sets up shared game state in Data.self for one of three play modes (main chapter, endless
 * attack, infinite fight), loads that mode's scene in a coroutine, then spawns the player and pet.
 * Each public SetLoad method first writes the mode, chapter index and enemy level into Data.self
 * and then starts its load coroutine. The coroutine calls SetInitData, sets the game mode, and
 * hands off to the spawn coroutines. SetInstantiateInitPrefab waits for SetLoadingRole to create
 * the player and then puts it into a start state. Awake must run before other scripts read
 * ChapterMgr.self.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChapterMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently woken instance is the one other scripts reach.
    /// </summary>
    public static ChapterMgr self;
    /// <summary>
    /// Indexed directly by Data.self.curChapterI in main mode, so that index must stay inside this
    /// array.
    /// </summary>
    public Chapter[] mainChapters;

    [System.NonSerialized]
    public int maxEnemyNum = 30;

    [System.Serializable]
    public class Chapter
    {
        public string sceneName;
        public int enemyLevelI;
        public bool isBoss;
        public int needCoin;
        public int sweepDiamond;
        public int needPowerNum;
        public WinGain[] winGains;

        public float _speed = 6f;

        /// <summary>
        /// HP-fraction thresholds, one per mission index, read by GetIsMissionPass.
        /// </summary>
        public float[] missionWithHpMultiples = new float[3];
        //==========================
        [System.Serializable]
        public class WinGain
        {
            public ThingType thingType;
            public int minNum;
            public int maxNum;
        }
        //==========================
        public enum ThingType
        {
            Coin,
            Diamond,
            PetFood,
            Feather
        }
        //==========================
    }
    //========================
    void Awake()
    {
        self = this;
        // Keeps this manager alive across scene loads, because its coroutines span them.
        DontDestroyOnLoad(gameObject);  
    }

    // Use this for initialization
    void Start()
    {
        // The direct-start path sets up chapter 0 in the scene that is already loaded and loads no
        // new scene.
        if (Data.self.build.isDirectStart)
        {
            Data.self.curAttackModeEnemyNum = 0;
            Data.self.curVipReviveNum = 0;
            if (Data.self.savePetI >= 0)
            {
                Pet pet = Data.self.pets[Data.self.savePetI];
                if (pet.passiveSkill.type == Pet.PassiveSkill.Type.Revive)
                {
                    // Revive count is baseNum + addNumWithLevel * level, truncated to an int. For
                    // example, base 1, add 0.5 and level 3 give 2.5, so 2 revives are added.
                    Data.self.curVipReviveNum += (int)(pet.passiveSkill.baseNum + pet.passiveSkill.addNumWithLevel * Data.self.savePetLevels[Data.self.savePetI]);
                }
            }

            Data.self.curChapterI = 0;
            Data.self.CurEnemyLevelI(this.mainChapters[0].enemyLevelI);
            Data.self.isBossChapter = this.mainChapters[0].isBoss;
            StartCoroutine(SetInstantiateInitPrefab());
        }

    }

    //==========================================
    public Coroutine SetLoadMainChapter(int chapterI)
    {
        PlayerDataMgr.instance.curTempPlayerId = PlayerDataMgr.instance.curPlayerId;
        // Background clips cycle every three chapters, so chapter 4 uses clip 1. gameBgAudioClips
        // needs at least three entries.
        int bgClipI = chapterI % 3;
        UiMgr.self.gameBgAudioClip = UiMgr.self.gameBgAudioClips[bgClipI];

        Data.self.curChapterMode = ChapterMode.Main;
        Data.self.curChapterI = chapterI;
        Data.self.CurEnemyLevelI(this.mainChapters[chapterI].enemyLevelI);
        Data.self.isBossChapter = this.mainChapters[chapterI].isBoss;

        // The returned coroutine finishes once spawning has started. It does not wait for the
        // player's start state, because SetInstantiateInitPrefab is not yielded at 122.
        return StartCoroutine(StartLoadMainChapterScene());
    }

    IEnumerator StartLoadMainChapterScene()
    {
        System.GC.Collect();
        GuideMgr.Instance.CurStageGuideComplet();

        // Waits for the chapter's configured scene to finish loading before any state is reset or
        // objects are spawned.
        yield return StartCoroutine(UIDataMgr.Instance.LoadSecene(this.mainChapters[Data.self.curChapterI].sceneName, new MainMenuViewContext()));

        // Runs after the scene load so the reset applies to the newly loaded scene.
        Data.self.SetInitData();
        Data.self.curGameMode = GameMode.Run;
        StartCoroutine(SetInstantiateInitPrefab());

        LAldenia.Instance.logSender.SendStartGameLog();
    }

    public void LevelSceneBackToRoleSelectView()
    {
        System.GC.Collect();
        UiMgr.self.backToSelectRoleFromFighting = true;
        Data.self.IsInGame = false;
        Data.self.isGameOver = true;
        // Pooled objects are hidden rather than destroyed, so they can be reused in the next
        // scene.
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();

        // Clears the UI context stack before the role-select scene loads.
        Singleton<ContextManager>.Instance.PopAll();
        StartCoroutine(UIDataMgr.Instance.LoadSecene("Clear", new RoleSelectContext()));
        Data.self.SetPlayBgAC(UiMgr.self.uiBgAudioClip);
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
    }

    public void RestartGame()
    {
        // Clears any pause so the reloaded chapter runs at normal time scale.
        TimeScaleTool.SetPause(false);
        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
        Data.self.isGameOver = true;
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();
        // Reloads the same chapter through the normal main-chapter path.
        self.SetLoadMainChapter(Data.self.curChapterI);
    }

    //==========================================
    public Coroutine SetLoadAttackEndlessChapter()
    {

        Data.self.curChapterMode = ChapterMode.AttackEndless;

        // Non-main modes use -2 as the chapter index. This also keeps the chapter-2 pet rule from
        // applying.
        Data.self.curChapterI = -2;
        // Enemy level is three times the saved wave number, so wave 4 starts at level 12.
        Data.self.CurEnemyLevelI(Data.self.saveAttackEndlessConvertWaveNum * 3);


        return StartCoroutine(StartLoadAttackEndlessChapterScene());
    }
    IEnumerator StartLoadAttackEndlessChapterScene()
    {
        // The load panel is shown first, and its own loader loads the "AttackEndless" scene.
        UiMgr.self.loadPanel.gameObject.SetActive(true);
        System.GC.Collect();
        yield return StartCoroutine(UiMgr.self.loadPanel.StartLoadScene("AttackEndless"));

        Data.self.SetInitData();
        Data.self.curGameMode = GameMode.RunAttack;
        StartCoroutine(SetInstantiateInitPrefab());

    }

    //=============================
    public Coroutine SetLoadPureAttackScene(int progress)
    {

        Data.self.curChapterMode = ChapterMode.InfiniteFight;

        Data.self.curChapterI = -2;
        Data.self.CurEnemyLevelI(0);

        return StartCoroutine(StartLoadPureAttackScene(progress));
    }

    IEnumerator StartLoadPureAttackScene(int progress)
    {
        System.GC.Collect();
        // Fixed delay of 1.5 seconds before state is reset. There is a further 2 seconds after
        // spawning before the coroutine ends.
        yield return new WaitForSeconds(1.5f);

        Data.self.SetInitData();
        Data.self.curGameMode = GameMode.Run;
        yield return StartCoroutine(SetInstantiatePureAttackPrefab());
        yield return new WaitForSeconds(2.0f);
    }


    //==================
    public bool GetIsMissionPass(int missionI)
    {
        // Passes when the HP fraction is at least the chapter's threshold for that mission. For
        // example, 80 of 100 HP gives 0.8, which passes 0.5 but not 0.9. This only works in main
        // mode, where curChapterI is a valid index.
        return Player.self.curHp / Player.self.maxHp >= mainChapters[Data.self.curChapterI].missionWithHpMultiples[missionI];
    }

    //===========================================
    IEnumerator SetInstantiateInitPrefab()
    {
        // Waits for the role to spawn so that Player.self exists before the start-state calls
        // below.
        yield return StartCoroutine(SetLoadingRole());

        if (Data.self.curChapterMode == ChapterMode.Main)
        {
            // If a GameStartMgr exists in the scene, it runs the start sequence; otherwise the
            // player starts directly.
            if (GameStartMgr._instance != null)
            {
                GameStartMgr._instance.StartLogic();
            }
            else
            {
                Player.self.SetGameStartState();
            }
        }
        else
        {
            Player.self.SetAttackStartState();
        }
        //================================
        if (Data.self.curChapterMode == ChapterMode.AttackEndless)
        {
            // Only endless mode creates a camera from the Data.self prefab and points it at the
            // player.
            Instantiate(Data.self.cameraMgr.gameObject);
            CameraMgr.self.SetFollowTarget(Player.self.transform);
            CameraMgr.self.SetLookPosition(Player.self.transform.position, 0, false);
        }
    }

    IEnumerator SetLoadingRole()
    {
        // Without a PlayerDataMgr, the player index and pet come from Data.self. With one, they
        // come from PlayerDataMgr and PetDataMgr.
        if (PlayerDataMgr.instance == null)
        {
            // Main mode spawns at the "StartPoint" object, so main scenes must contain it. Other
            // modes spawn at the origin.
            Instantiate(Data.self.players[Data.self.curPlayerI].gameObject, ((Data.self.curChapterMode == ChapterMode.Main) ? GameObject.Find("StartPoint").transform.position : Vector3.zero), Quaternion.identity);

            // With no saved pet, on chapter index 2, and savePassChapterI below 2, the last pet in
            // the array is lent to the player.
            if (Data.self.savePetI < 0 && Data.self.curChapterI == 2 && Data.self.savePassChapterI < 2)
            {
                Data.self.curPetI = Data.self.pets.Length - 1;
            }
            else
            {
                Data.self.curPetI = Data.self.savePetI;
            }

            if (Data.self.curPetI >= 0)
            {
                Instantiate(Data.self.pets[Data.self.curPetI].gameObject);
            }

        }
        else
        {
            int playerIndex = PlayerDataMgr.instance.curPlayerId;
            if (Data.self.savePlayers[PlayerDataMgr.instance.curPlayerId].hasAakening == (int)LitJson.AwakenStatus.awaken)
            {
                // Awakened prefabs sit 4 slots after their base, so awakened player id 1 uses
                // players[5].
                playerIndex += 4;
            }
            Instantiate(Data.self.players[playerIndex].gameObject, ((Data.self.curChapterMode == ChapterMode.Main) ? GameObject.Find("StartPoint").transform.position : Vector3.zero), Quaternion.identity);

            // This lookup runs in every mode, so in this branch every scene needs a "StartPoint".
            Data.self.startPosition = GameObject.Find("StartPoint").transform.position;

            if (PetDataMgr.instance.curPetId > -1)
            {
                Instantiate(Data.self.pets[PetDataMgr.instance.curPetId].gameObject);
            }

        }

        // Yields until the end of the frame before the caller moves on to the start-state calls.
        yield return new WaitForEndOfFrame();
    }

    IEnumerator SetInstantiatePureAttackPrefab()
    {

        if (Player.self == null)
        {
            Instantiate(Data.self.players[Data.self.curPlayerI].gameObject, Vector3.zero, Quaternion.identity);
            // The player moves at 30% speed on a new spawn, or 40% on a reused player, during the
            // 1-second intro. Full speed is restored at 317.
            Player.self.curMoveSpeed = Player.self.moveSpeed * 0.3f;
        }
        else
        {
            Player.self.myTF.position = GameObject.Find("StartPoint").transform.position;
            Player.self.curMoveSpeed = Player.self.moveSpeed * 0.4f;
        }
        //==================
        yield return new WaitForSeconds(1f);
        if (Data.self.curChapterMode == ChapterMode.InfiniteFight)
        {
            Player.self.SetGameStartState();
        }
        else
        {
            Player.self.SetAttackStartState();
        }


        //========================
        if (Data.self.savePetI < 0 && Data.self.curChapterI == 2 && Data.self.savePassChapterI < 2)
        {
            Data.self.curPetI = Data.self.pets.Length - 1;
        }
        else
        {
            Data.self.curPetI = Data.self.savePetI;
        }

        if (Data.self.curPetI >= 0)
        {
            Instantiate(Data.self.pets[Data.self.curPetI].gameObject);
        }

        Player.self.curMoveSpeed = Player.self.moveSpeed;

    }



}
