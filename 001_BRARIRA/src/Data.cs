using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Game state on the boot object: saved progress (through LPlayerUtils), the state of the current
/// run, the layers, the pools and the sound sources.
/// </summary>
public class Data : MonoBehaviour
{
	public static Data self;

	const int roleCount = 4;
	const int petCount = 5;
	const int chapterCount = 30;
	const int awardWeekDays = 7;
	/// <summary>
	/// attackWithLevels and the enemy level tables hold 5 levels.
	/// </summary>
	const int maxEnemyLevelI = 4;

	[Serializable]
	public class Build
	{
		public bool isDirectStart;
		public bool isNeedGuide;
	}
	public Build build = new Build();

	/// <summary>
	/// Roles 0-3, then their awakened forms at id + 4.
	/// </summary>
	public Player[] players;
	public Pet[] pets;
	public GameObject goldCoinObj;
	public GameObject silverCoinObj;
	public CameraMgr cameraMgr;
	public AudioClip _runAttackAC;
	public NormalWing[] normalWings = new NormalWing[0];
	public bool isOpenFestival;
	public bool guidePass;
	public int PushSdkControlBtnShowCnt = 3;

	[Serializable]
	public class NormalWing
	{
		public Stage[] _stages;

		[Serializable]
		public class Stage
		{
			public Transform[] wingWithPlayers;
		}
	}

	public class SavePlayer
	{
		public int id;
		public int hasAakening;
		public int weaponI;
		public int weaponsLevel;
		public int normalWingI = -1;

		/// <summary>
		/// Upgrade level counted from 0, read from the role's item.
		/// </summary>
		public int level
		{
			get { return PlayerDataMgr.instance == null ? 0 : Mathf.Max(PlayerDataMgr.instance.GetPlayerCurLevel(id) - 1, 0); }
		}
	}

	public struct SaveNormalWing
	{
		public int stageI;
		public int stageLevel;
	}

	//========== saved ==========
	[NonSerialized]
	public SavePlayer[] savePlayers = new SavePlayer[roleCount];
	[NonSerialized]
	public SaveNormalWing[] saveNormalWings;
	[NonSerialized]
	public int[] saveMissions = new int[chapterCount];
	public static int[] MaxHP = new int[roleCount];
	public static int[] MaxPetHP = new int[petCount];
	[NonSerialized]
	public bool saveIsMusic = true, savaIsEffect = true, isBuyPet;
	[NonSerialized]
	public int curPushSdkControlBtnShowCnt;
	int awardDays;
	string awardDate = "";

	/// <summary>
	/// Index of the last passed chapter, -1 before the first.
	/// </summary>
	public int savePassChapterI
	{
		get { return LPlayerUtils.GetInt("savePassChapterI", -1); }
		set { LPlayerUtils.Save("savePassChapterI", value); }
	}
	public int saveCoin
	{
		get { return LPlayerUtils.GetInt("saveCoin", 0); }
		set { LPlayerUtils.Save("saveCoin", value); }
	}
	/// <summary>
	/// Same key that CDKPopupView writes.
	/// </summary>
	public int donutCount
	{
		get { return LPlayerUtils.GetInt("donutCount", 0); }
		set { LPlayerUtils.Save("donutCount", value); }
	}
	public bool saveIsShowNewChapter
	{
		get { return LPlayerUtils.GetInt("saveIsShowNewChapter", 0) == 1; }
		set { LPlayerUtils.Save("saveIsShowNewChapter", value ? 1 : 0); }
	}
	public int saveAttackEndlessConvertWaveNum
	{
		get { return LPlayerUtils.GetInt("saveAttackEndlessConvertWaveNum", 0); }
		set { LPlayerUtils.Save("saveAttackEndlessConvertWaveNum", value); }
	}
	/// <summary>
	/// The chosen pet, -1 for none; stored by PetDataMgr.
	/// </summary>
	public int savePetI
	{
		get { return PetDataMgr.instance == null ? -1 : PetDataMgr.instance.curPetId; }
	}
	/// <summary>
	/// Each pet's upgrade level counted from 0, read from its item.
	/// </summary>
	public int[] savePetLevels
	{
		get
		{
			int[] levels = new int[petCount];
			for (int i = 0; PetDataMgr.instance != null && i < petCount; i++)
			{
				levels[i] = Mathf.Max(PetDataMgr.instance.GetCurLevel(i) - 1, 0);
			}
			return levels;
		}
	}
	/// <summary>
	/// Sign-in days claimed this week; after the last day it starts again the next day.
	/// </summary>
	public int _awardDays
	{
		get
		{
			if (awardDays >= awardWeekDays && !IsGetAward())
			{
				awardDays = 0;
			}
			return awardDays;
		}
	}

	//========== run ==========
	[NonSerialized]
	public int curPetI = -1;
	[NonSerialized]
	public int curChapterI, curEnemyLevelI, curChapterScore, curCoin, curCoinGetNum, curComboNum, curMaxComboNum, receiveStarNum,
		curPayReviveNum, curVipReviveNum, curAttackModeEnemyNum, playerUpdataId, petUpdataId;
	[NonSerialized]
	public float curRunDistance, curRunTime;
	[NonSerialized]
	public bool isBossChapter, IsInGame, isGameOver, isInBossSpecialCamera, isGiftAlreadyBuy, isUpdate, isStartGamePanelShowAD;
	[NonSerialized]
	public ChapterMode curChapterMode;
	[NonSerialized]
	public GameMode curGameMode;
	[NonSerialized]
	public List<Biont> curAttackModeEnemyBionts = new List<Biont>();
	[NonSerialized]
	public Vector3 startPosition;

	/// <summary>
	/// The role in play: the browsed or trial role once a chapter has started.
	/// </summary>
	public int curPlayerI
	{
		get { return PlayerDataMgr.instance == null ? 0 : PlayerDataMgr.instance.curTempPlayerId; }
	}
	/// <summary>
	/// True while the role celebrates a won chapter.
	/// </summary>
	public bool isGameWin
	{
		get { return Player.self != null && Player.self.curStateType == Player.StateType.Win; }
	}

	//========== layers, pools, sound ==========
	[NonSerialized]
	public int playerLayer, enemyLayer, sceneLayer, bulletLayer, bossLayer;
	[NonSerialized]
	public LayerMask playerLayerMask, enemyLayerMask, sceneLayerMask, triggerLayerMask;
	[NonSerialized]
	public Pool objectPool = new Pool(), uiPool = new Pool();
	[NonSerialized]
	public AudioSource bgAS, effectAS, speakAS, _coinPickupSound;

	void Awake()
	{
		self = this;
		DontDestroyOnLoad(gameObject);

		playerLayer = LayerMask.NameToLayer("Player");
		enemyLayer = LayerMask.NameToLayer("Enemy");
		sceneLayer = LayerMask.NameToLayer("Scene");
		bulletLayer = LayerMask.NameToLayer("Bullet");
		bossLayer = LayerMask.NameToLayer("Boss");
		playerLayerMask = 1 << playerLayer;
		enemyLayerMask = 1 << enemyLayer;
		sceneLayerMask = 1 << sceneLayer;
		triggerLayerMask = 1 << LayerMask.NameToLayer("Trigger");

		bgAS = gameObject.AddComponent<AudioSource>();
		bgAS.loop = true;
		effectAS = gameObject.AddComponent<AudioSource>();
		speakAS = gameObject.AddComponent<AudioSource>();
		_coinPickupSound = gameObject.AddComponent<AudioSource>();

		for (int i = 0; i < roleCount; i++)
		{
			savePlayers[i] = new SavePlayer();
			savePlayers[i].id = i;
		}
		saveNormalWings = new SaveNormalWing[normalWings.Length];
		SetLoadData();
	}

	//========== save ==========
	public void SetSaveData()
	{
		for (int i = 0; i < roleCount; i++)
		{
			LPlayerUtils.Save("hasAakening" + i, savePlayers[i].hasAakening);
		}
		SaveInts("saveMissions", saveMissions);
		SaveInts("MaxHP", MaxHP);
		SaveInts("MaxPetHP", MaxPetHP);
		LPlayerUtils.Save("isBuyPet", isBuyPet ? 1 : 0);
	}

	public void SetLoadData()
	{
		for (int i = 0; i < roleCount; i++)
		{
			savePlayers[i].hasAakening = LPlayerUtils.GetInt("hasAakening" + i, 0);
		}
		LoadInts("saveMissions", saveMissions);
		LoadInts("MaxHP", MaxHP);
		LoadInts("MaxPetHP", MaxPetHP);
		isBuyPet = LPlayerUtils.GetInt("isBuyPet", 0) == 1;
		saveIsMusic = LPlayerUtils.GetInt("isMusic", 1) == 1;
		savaIsEffect = LPlayerUtils.GetInt("isEffect", 1) == 1;
		awardDays = LPlayerUtils.GetInt("awardDays", 0);
		awardDate = LPlayerUtils.GetString("awardDate", "");
		// RoleSelectView keeps this count in PlayerPrefs itself.
		curPushSdkControlBtnShowCnt = PlayerPrefs.GetInt("curPushSdkControlBtnShowCnt", 0);
	}

	void SaveInts(string key, int[] values)
	{
		for (int i = 0; i < values.Length; i++)
		{
			LPlayerUtils.Save(key + i, values[i]);
		}
	}

	void LoadInts(string key, int[] values)
	{
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = LPlayerUtils.GetInt(key + i, 0);
		}
	}

	/// <summary>
	/// Saves the music and effect switches.
	/// </summary>
	public void SavaMusic()
	{
		LPlayerUtils.Save("isMusic", saveIsMusic ? 1 : 0);
		LPlayerUtils.Save("isEffect", savaIsEffect ? 1 : 0);
	}

	/// <summary>
	/// Opens the first count levels (levels up to savePassChapterI + 2 are open).
	/// </summary>
	public void UnLockLevel(int count)
	{
		int passI = Mathf.Min(count - 2, chapterCount - 1);
		if (passI > savePassChapterI)
		{
			savePassChapterI = passI;
		}
	}

	//========== sign-in ==========
	string Today()
	{
		return DateTime.Now.ToString("yyyy-MM-dd");
	}

	public bool IsGetAward()
	{
		return awardDate == Today();
	}

	public void GetAward()
	{
		if (IsGetAward())
		{
			return;
		}
		awardDays = _awardDays + 1;
		awardDate = Today();
		LPlayerUtils.Save("awardDays", awardDays);
		LPlayerUtils.Save("awardDate", awardDate);
	}

	//========== run ==========
	public void SetInitData()
	{
		curChapterScore = 0;
		curCoin = 0;
		curCoinGetNum = 0;
		curComboNum = 0;
		curMaxComboNum = 0;
		receiveStarNum = 0;
		curRunDistance = 0;
		curRunTime = 0;
		curPayReviveNum = 0;
		curAttackModeEnemyNum = 0;
		curAttackModeEnemyBionts.Clear();
		isGameOver = false;
		isInBossSpecialCamera = false;
		isGiftAlreadyBuy = false;
	}

	public void CurEnemyLevelI(int levelI)
	{
		curEnemyLevelI = Mathf.Clamp(levelI, 0, maxEnemyLevelI);
	}

	/// <summary>
	/// Adds num to the chapter score and shows it on the in-run screen.
	/// </summary>
	public void spawnScoreAddEffectByNum(int num)
	{
		curChapterScore += num;
		if (Singleton<UIManager>.Instance.HasSingleUI(UIType.MainMenu))
		{
			Singleton<UIManager>.Instance.GetSingleUI(UIType.MainMenu).GetComponent<MainMenuView>().RefreshScore();
		}
	}

	/// <summary>
	/// Puts role roleId (awakened form if owned) in place of the role in play.
	/// </summary>
	public void ChangeRole(int roleId)
	{
		if (Player.self == null)
		{
			return;
		}
		Transform oldTF = Player.self.transform;
		PlayerDataMgr.instance.curTempPlayerId = roleId;
		Destroy(oldTF.gameObject);
		Instantiate(players[savePlayers[roleId].hasAakening == (int)LitJson.AwakenStatus.awaken ? roleId + roleCount : roleId].gameObject, oldTF.position, oldTF.rotation);
		Player.self.SetGameStartRapidly();
		if (Singleton<UIManager>.Instance.HasSingleUI(UIType.MainMenu))
		{
			Singleton<UIManager>.Instance.GetSingleUI(UIType.MainMenu).GetComponent<MainMenuView>().SetRefreshRoleInfo(roleId);
		}
	}

	/// <summary>
	/// Lets the player try role roleId for the rest of the run; nothing changes after a win.
	/// </summary>
	public void SetTrialRole(int roleId)
	{
		if (!isGameWin)
		{
			ChangeRole(roleId);
		}
	}

	/// <summary>
	/// Logs a lost run.
	/// </summary>
	public void SetDeathLog()
	{
		LAldenia.Instance.logSender.sendPlayLog(false, curPayReviveNum, curRunDistance, curChapterScore, (int)curRunTime, curCoinGetNum);
	}

	//========== sound ==========
	public void SetPlayBgAC(AudioClip clip)
	{
		if (bgAS.clip == clip && bgAS.isPlaying)
		{
			return;
		}
		bgAS.clip = clip;
		SetPlayBgAC(true);
	}

	public void SetPlayBgAC(bool isPlay)
	{
		if (isPlay && saveIsMusic)
		{
			bgAS.Play();
		}
		else
		{
			bgAS.Stop();
		}
	}

	public void SetPlayEffectAC(AudioClip clip)
	{
		if (savaIsEffect && clip != null)
		{
			effectAS.PlayOneShot(clip);
		}
	}

	/// <summary>
	/// A voice line; it cuts off the one playing.
	/// </summary>
	public void SetPlaySpeakAC(AudioClip clip)
	{
		if (savaIsEffect && clip != null)
		{
			speakAS.clip = clip;
			speakAS.Play();
		}
	}

	/// <summary>
	/// A voice line that plays only when no other is playing.
	/// </summary>
	public void SetPlayeSpeakAcOnece(AudioClip clip)
	{
		if (!speakAS.isPlaying)
		{
			SetPlaySpeakAC(clip);
		}
	}

	public void PlayCoinPickupSound(AudioClip clip)
	{
		if (savaIsEffect && clip != null)
		{
			_coinPickupSound.PlayOneShot(clip);
		}
	}
}
