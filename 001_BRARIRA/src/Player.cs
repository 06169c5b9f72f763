/*
 * Runs the player character as a state machine over StateType, where each gameplay state is
 * mirrored into Animator integer parameters. Update runs once per frame. It refreshes body
 * positions, raycasts for walls and picks Move, Jump, HoldWall or Rebound from the contact flags.
 * It then calls SetCheckData for timers, buffs and coins, and SetCheckAnimState for transitions
 * driven by clip progress. Every state change is meant to pass SetState, which rejects transitions
 * the current state forbids, and then SetAnimParam, which does the per-state setup and writes
 * StateI. SetInit loads speed, weapon, wing and hp from Data.self; OnEnable and SetRevive both
 * call it before play continues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LSDK;
using DG.Tweening;

public class Player : Biont
{
	[KV.EditorTool.Hide]
	public StateType curStateType = StateType.Move;
	/// <summary>
	/// Static handle to the most recently awakened Player; Awake assigns it and Destroy clears it.
	/// </summary>
	public static Player self;
	private CapsuleCollider myCapsuleCollider;
	[System.NonSerialized]
	public Vector3 headV3;
	public Transform spawnParentTF;
	public int id;
	public int _roleKind;
//角色的类型ID，1表示只有唯一一种 2表示普通还有辅助 3表示兑换   目前externalId==id

	private float originMoveSpeed;
	public float moveSpeed;
	public float curMoveSpeed;
	public float jumpSpeed;
	public float holdWallSpeed;
	[System.NonSerialized]
	public int curWeaponAttack;
	[System.NonSerialized]
	public float curCritRate;
	public int maxHpBase;
	public int maxHpAddWithLevel;
	[System.NonSerialized]
	public int maxHp;
	public int curHp;

	private int curWeaponI;
	private bool curIsShowWeapen;
	public GameObject _gun;
	[SerializeField]
	private AtkType _atkType = AtkType.CloseAtk;
	public float _playerGroundPositionY;
	public GameObject _winCup;
	public Vector3 _preTransferPosition;//从PlayerTransfer传送过来 设置的Player位置
	public GameObject _speedUpEffect;
	public GameObject jumpEffect;
	public GameObject _secondJumpEffect;
	public GameObject _effectFireworks;
	[HideInInspector]
	public int _bigSkillNeedStarCount = 10;
	public GameObject[] _meshRenders;
	private bool _isInvincible = false;
	public GameObject _winRole;//加载到胜利界面的模型
	[HideInInspector]
	public int _curStarCount;//当前收集到的星星数量
	[HideInInspector]
	public bool _isInBigSkill = false;//是否在使用大招 变大
	public AudioClip _hurtAc;//受伤音效
	[System.Serializable]
	public class Skill
	{
		public SkillParent skillParent;
		public float cd;
	}
	public Skill[] skills;
	public bool isUsuallyShowWeapon;//是否平时就显示武器
	[System.Serializable]
	public class WeaponClass
	{
		public Transform[] TFs;
		public int maxLevel;
		public int attackBase;
		public int attackAddWithLevel;
		[Range(0, 1)]
		public float critRateBase;
		[Range(0, 1)]
		public float critRateAddWithLevel;
	}
	public WeaponClass[] weapons;
	public GameObject[] attackEnemyEffectObjs;
	public AudioClip[] attackSpeakACs;
	public AudioClip[] attackMissACs;
	[System.Serializable]
	public class AttackClass
	{
		[Range(0, 1)]
		public float FireWithAima;
		public float attackMultiple = 1F;
		public float Distance;
		[UnityEngine.Serialization.FormerlySerializedAs("Move")]
		public float selfForceForward;
		public float selfForceUp;
		public float ForceY;
		public float minForceZ;
		public float maxForceZ;
		public Transform[] KnifeLightTFs;
		public GameObject[] SelfEffectObjs;
		public AudioClip hitAC;
	}
	public AttackClass[] normalAttacks;
	public AttackClass[] runAttacks;
	public AttackClass[] onRopeAttacks;
	[System.Serializable]
	public class FlyMode
	{
		public Transform impactWaveTF;
		public GameObject fireEffectObj;
		public GameObject bulletObj;
	}
	public enum AtkType
	{
		CloseAtk = 0,
		LongAtk = 1,
	}
	public enum StateType
	{
		Idle = -1,
		Move = 0,
		Jump = 1,
		HoldWall = 2,
		Roll = 3,
		Hurt = 4,
		Dead = 5,
		Attack = 6,
		Skill = 7,
		Celebrate = 8,
		Bump = 9,
		RunAttack = 10,
		FlyModePre = 11,
		FlyMode = 12,
		OnRope = 13,
		AttackOnRope = 14,
		Win = 15,
		RollLoop = 16,
		AttackStart = 17,
		GameStart = 18,
		Sprint = 19,
		Rebound = 20,
	}
	[KV.EditorTool.Hide]
	public int collideGroundNum;
	[KV.EditorTool.Hide]
	public bool curIsCollideGround;
	public bool curIsCollideWall;
	[KV.EditorTool.Hide]
	public bool curIsOnRope;

	private int curPetI;
	private int curNormalWingI;
	private int curNormalWingStageI;
	private int curNormalWingStageLevel;

	private bool isAttackFire;
	private bool isNextAttack;
	private int curAttackI;
	private int curSkillI;
	private int willSkillI;

	[System.NonSerialized]
	public Rigidbody myRigidbody;
	[System.NonSerialized]
	public float bodyRadius;
	private Vector3 capsuleColliderCenterV3;
	/// <summary>
	/// Seconds without a new hit before SetCheckData resets the shared combo counter to zero.
	/// </summary>
	private float comboNumResetCD = 5;
	private float curComboNumResetCD;
	[System.NonSerialized]
	public bool isLookRight = true;
	[KV.EditorTool.Hide]
	public bool curIsDisControl;
	private bool isJumpWall;
	/// <summary>
	/// Jumps left before landing; every ground contact refills it to 2, and the prop jump sets it
	/// to 1.
	/// </summary>
	private int curJumpNum;
	[HideInInspector]
	public bool _canControl = true;
	private int curRollLoopI;
	private int willRollLoopI;
	private bool isWaitDead;

	private int curWeaponsLevel;

	public Transform runTrailTF;
	private bool isRunTrailShowed;

	private float curFlyAttackCd;

	private bool isAutoAttack;
	public Biont autoAttackTargetBiont;
	[System.NonSerialized]
	public Tween moveTween;
	[System.NonSerialized]
	public Transform pathTF;

	public Transform wingsParentTF;

	private Transform curWingTF;

	/// <summary>
	/// Attack bonus, hurt and crit-damage multipliers, per-second regen and coin bonus;
	/// SetInitAttribute resets them to 0, 1, 1.5, 0 and 0.
	/// </summary>
	private int curAttackAttach;
	private float curHurtMultiple;
	private float curCritDamageMultiple;
	private int curRecoverHpNum;
	private float curRecoverHpCdTime;
	private int curCoinAttach = 0;

	/// <summary>
	/// Sum of forward z progress only; LateUpdate adds positive per-frame z motion and ignores
	/// backward motion.
	/// </summary>
	[KV.EditorTool.Hide]
	public float curTotalMoveDistanceZ = 0;

	/// <summary>
	/// Length in seconds of the grow and shrink transitions; SpeedUpAndBig adds it to the prop
	/// duration so the timer covers the grow animation.
	/// </summary>
	private float changetime = 1.5f;

	public GameObject attackEffectFirstStep;
	public GameObject attackEffectSecondStep;
	public GameObject rainbowEffect;
	public GameObject leftHandEffect;
	public GameObject rightHandEffect;
	public GameObject changeScaleEffect;
	public GameObject[] substituteMeshrenders;
	public GameObject winEffect;

	public Transform wallRaycastPointTF;

	private Vector3 lastPositonV3;
	public Vector3 curMoveV3;

	private bool _isJumpTwoToMove = false;//是否使用道具从二段跳过渡到moveState状态
	private bool _jumpByProp = false;//是否有商店购买的弹药 或 借助于砸稻草的跳跃
	private float largeTime = 0f;//道具大小改变加速持续的时间
	private float largeTimer = 0f;//道具大小改变加速持续的时间的计时器
	[KV.EditorTool.Hide]
	public bool inLargeState = false;//是否吃了只大药水变大
	public GameObject CoinEffectObj;
	public FlyMode _flyMode;

	private float curConvertCoinBuffTime;
	public GameObject PropEffectObj;
	private float convertCoinBuffTime = 10F;
	private float convertCoinBuffRadius = 6F;
	private float curMagnetBuffTime;
	public Transform magnetBuffEffectTF;
	private float magnetBuffTime = 10F;
	private float magnetBuffRadius = 2F;
	public GameObject RecoverHpEffectObj;
	[System.NonSerialized]
	public float curShieldBuffTime;
	public Transform shieldBuffEffectTF;
	[System.NonSerialized]
	public float shieldBuffTime = 3F;
	public GameObject propOverEffectObj;

	public GameObject ReviveEffectObj;
	public AudioClip reviveAC;

	public bool inReboundState = false;
	private RaycastHit hit;
	public GameObject hitWallEffect;

	/// <summary>
	/// Resets per-run state: control, stars, chapter speed, win objects, Move state, saved weapon
	/// and wing, and full hp; SetRevive reuses it, which is why Dead is allowed to go to Move.
	/// </summary>
	public void SetInit()
	{
		_canControl = true;
		_curStarCount = 0;
		// 如果当前关卡没有GameStartMgr，这里不执行Init
		if (GameStartMgr._instance)
		{
			GameStartMgr._instance.Init();
		}
		// Base speed comes from the current chapter entry, so curChapterI must be a valid index
		// into mainChapters.
		int curChapterI = Data.self.curChapterI;
		moveSpeed = ChapterMgr.self.mainChapters[curChapterI]._speed;
		curMoveSpeed = moveSpeed;
		_isInvincible = false;
		if (_winCup)
			_winCup.SetActive(false);
		if (_winRole)
			_winRole.SetActive(false);

		lastPositonV3 = myTF.position;

		SetState(StateType.Move);

		// 恢复武器属性
		if (Data.self.curChapterI != 1 || Data.self.savePassChapterI >= 1)
        {

			curWeaponI = Data.self.savePlayers[id].weaponI;
			int weaponsLevel = Data.self.savePlayers[id].weaponsLevel;
			// The saved weaponsLevel is a running total across weapons; subtracting each earlier
			// weapon's maxLevel gives the level within the current one, e.g. maxLevels 5 and 5,
			// weaponI 2, saved 12 gives 12-5-5 = 2.
			for (int i = 0; i < curWeaponI; i++)
			{
				weaponsLevel -= weapons[i].maxLevel;
			}
			curWeaponsLevel = weaponsLevel;
			//翅膀系统
			curNormalWingI = Data.self.savePlayers[id].normalWingI;
			// A negative wing index means no wing is equipped, so the per-wing stage lookup is
			// skipped.
			if (curNormalWingI >= 0)
            {
				curNormalWingStageI = Data.self.saveNormalWings[curNormalWingI].stageI;
				curNormalWingStageLevel = Data.self.saveNormalWings[curNormalWingI].stageLevel;
			}
		}
		else
        {
			curWeaponI = 1;
			curWeaponsLevel = 0;
			curNormalWingI = 2; // 获得默认翅膀
			curNormalWingStageI = 0;
			curNormalWingStageLevel = 0;
		}
		curPetI = Data.self.savePetI;
		// SetInitAttribute computes maxHp, so it must run before curHp is filled from it.
		SetInitAttribute();
		curHp = maxHp;
	}

	void Awake()
	{
		self = this;
		// Radius and collider center are scaled by localScale.x once here; later scale changes
		// from the size props do not update bodyRadius or capsuleColliderCenterV3.
		myTF = transform;
		myRigidbody = GetComponent<Rigidbody>();
		myAnimator = GetComponentInChildren<Animator>();
		myCapsuleCollider = GetComponent<CapsuleCollider>();
		bodyRadius = myCapsuleCollider.radius * myTF.localScale.x;
		capsuleColliderCenterV3 = myCapsuleCollider.center * myTF.localScale.x;

        // Picks an opening voice clip by curTempPlayerId: 0, then 1 or 2, then 3; any other id
        // plays nothing.
        if (PlayerDataMgr.instance.curTempPlayerId == 0)
        {
            Data.self.SetPlaySpeakAC(MusicMgr.instance.fightClips[(int)FightClips.熊大开场]);
        }
        else if (PlayerDataMgr.instance.curTempPlayerId == 1 || PlayerDataMgr.instance.curTempPlayerId == 2)
        {
            Data.self.SetPlaySpeakAC(MusicMgr.instance.fightClips[(int)FightClips.熊二开场]);
        }
        else if (PlayerDataMgr.instance.curTempPlayerId == 3)
        {
            Data.self.SetPlaySpeakAC(MusicMgr.instance.fightClips[(int)FightClips.光头强开场]);
        }
    }

	void OnEnable()
	{
		// SetInit sets curMoveSpeed too, so the following assignment only repeats it.
		SetInit();
		curMoveSpeed = moveSpeed;
		// runTrail
		runTrailTF.gameObject.SetActive(Data.self.curGameMode == GameMode.Run);
		isRunTrailShowed = Data.self.curGameMode == GameMode.Run;

		// Stops a blink left running when the object was disabled and shows every mesh object
		// again, so no part stays hidden after re-enabling.
		CancelInvoke("Glint");
		for (int i = 0; i < _meshRenders.Length; i++)
		{
			if (_meshRenders[i] != null)
			{
				_meshRenders[i].SetActive(true);
			}
		}
		_isInvincible = false;
	}

	void Update()
	{
		// Body center is position plus the scaled collider center; the head point adds the center
		// offset a second time, i.e. position + 2 × center.
		bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
		headV3 = bodyCenterV3 + capsuleColliderCenterV3;

        // Two short forward rays of length bodyRadius + 0.1, one from head height and one from
        // wallRaycastPointTF, each raised 0.2; a scene hit on either counts as touching a wall.
        if (Physics.Raycast(bodyCenterV3 + capsuleColliderCenterV3 + new Vector3(0, 0.2F, 0), myTF.forward, 0.1F + bodyRadius, Data.self.sceneLayerMask)
			|| Physics.Raycast(wallRaycastPointTF.position + new Vector3(0,0.2F,0), myTF.forward, 0.1F + bodyRadius, Data.self.sceneLayerMask))
		{
			curIsCollideWall = true;
		}
		else
		{
			curIsCollideWall = false;
		}

		if (curIsDisControl)
		{
			isJumpWall = false;
		}

		// On landing, Jump and HoldWall fall back to Move; wall-jump lock stays only while still
		// in Roll, which OnTriggerEnter ends separately.
		if (curIsCollideGround)
		{
			if (curStateType == StateType.Jump || curStateType == StateType.HoldWall)
			{
				SetState(StateType.Move);
			}
			if (curStateType != StateType.Roll)
			{
				isJumpWall = false;
			}
		}
		else
		{
			// Airborne against a wall while not rising enters HoldWall, where SetCheckAnimState
			// then holds vertical speed at holdWallSpeed.
			if (curIsCollideWall && myRigidbody.velocity.y <= 0)
			{
				if (curStateType != StateType.HoldWall)
				{
					SetState(StateType.HoldWall);
				}
			}
			else
			{
				if (inReboundState && curStateType != StateType.Rebound)
				{
					SetState(StateType.Rebound);
				}
				else
				{
					// Only a plain Move that loses ground contact becomes Jump; rope, no-control
					// and every other state keep their current state while airborne.
					if (curIsOnRope || curIsDisControl || curStateType != StateType.Move)
					{

					}
					else
					{
						SetState(StateType.Jump);
					}
				}
            }
        }
        
		// Keyboard shortcuts are polled only when running in the Windows editor.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			SetCheckKeyboard();
		}
		if (curStateType != StateType.FlyMode)//飞行模式阴影保留
		{
			SetShadow();
		}
		SetCheckData();
		SetCheckAnimState();

		// In Attack game mode the player follows the pointer and fires every 0.2 s, counted down
		// with TimeMgr.deltaTime.
		if (Data.self.curGameMode == GameMode.Attack)
		{
			SetFlyModeMove();
			curFlyAttackCd -= TimeMgr.deltaTime;
			if (curFlyAttackCd <= 0F)
			{
				SetFireFlyAttack();
				curFlyAttackCd = 0.2F;
			}
		}
		else if (Data.self.curGameMode == GameMode.RunAttack &&
			Data.self.curChapterMode == ChapterMode.AttackEndless)
		{
			// In endless run-attack chapters the player is driven forward to the right every frame
			// without input.
			SetControlMove(true, true);
		}

		if (curStateType == StateType.Dead)
		{
			isAutoAttack = false;
			autoAttackTargetBiont = null;
		}
		else if (isAutoAttack && Data.self.curChapterMode != ChapterMode.AttackEndless)
		{
			SetCheckAutoAttack();
		}

		if (inLargeState)
		{
			// The size-prop timer uses Time.deltaTime, unlike the TimeMgr timers elsewhere; when
			// largeTime passes, SpeedUpAndBigPropEnd is called, and it is called again each frame
			// if it declines.
			largeTimer = largeTimer + Time.deltaTime;
			if (largeTimer >= largeTime)
			{
				SpeedUpAndBigPropEnd();
			}
		}
	}

	void LateUpdate()
	{
		// Movement is measured from the previous frame's position after all Update moves, so
		// translate, physics and tweens all count.
		curMoveV3 = myTF.position - lastPositonV3;
		if (curMoveV3.z > 0)
		{
			curTotalMoveDistanceZ += curMoveV3.z;
		}
		lastPositonV3 = myTF.position;
	}

	private void SetInitAttribute()
	{
		// Max hp grows linearly with saved level, e.g. base 3, +1 per level, level 2 gives 5.
		maxHp = maxHpBase + Data.self.savePlayers[id].level * maxHpAddWithLevel;
		curAttackAttach = 0;
		curHurtMultiple = 1F;
		curCritDamageMultiple = 1.5F;
		curRecoverHpNum = 0;
		curCoinAttach = 0;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == Data.self.sceneLayer)
		{
			// Only the first of overlapping scene triggers sets ground, ends a rebound and refills
			// jumps to 2; later overlaps just add to the count.
			if (collideGroundNum == 0)
			{
				curIsCollideGround = true;
				if (inReboundState && curStateType == StateType.Rebound)
				{
					inReboundState = false;
				}
				curJumpNum = 2;
			}
			collideGroundNum++;
			_playerGroundPositionY = transform.position.y;
			// Touching ground while rolling ends the roll in Move.
			if (curStateType == StateType.Roll)
			{
				SetState(StateType.Move);
			}
		}
		else if (other.gameObject.CompareTag("TortoiseProp"))
		{
			if (!curIsCollideGround)
			{
				curIsCollideGround = true;
				curJumpNum = 2;
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == Data.self.sceneLayer)
		{
			// Each scene exit matches an earlier enter; ground contact is lost only when no scene
			// trigger remains overlapped.
			collideGroundNum--;
			if (collideGroundNum == 0)
			{
				curIsCollideGround = false;
			}
		}
	}

	private void RandomMoveAnimation()
	{
		if (curStateType == StateType.Move)
		{
			// Integer Random.Range excludes its maximum, so the run variant is 1 or 2;
			// SetAnimParam schedules this 5 s after entering Move.
			int n = UnityEngine.Random.Range(1, 3);
			myAnimator.SetInteger("MoveRandom", n);
		}
	}

	/// <summary>
	/// Polls layer 0 each frame and moves on when the current clip finishes (normalizedTime ≥ 1).
	/// The name checks stop a clip that is still fading out from ending the new state early.
	/// </summary>
	private void SetCheckAnimState()
	{
		curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
		switch (curStateType)
		{
		case StateType.Roll:
			if (curAnimatorStateInfo.normalizedTime >= 1F)
			{
				if (curAnimatorStateInfo.IsName("Roll") || curAnimatorStateInfo.IsName("Roll1") || curAnimatorStateInfo.IsName("Roll2"))
				{
					if (curIsOnRope)
					{
						// SetAnimParam is used here, not SetState, so the transition filters are
						// bypassed when an animation ends itself.
						SetAnimParam(StateType.OnRope);
					}
					else
					{
						SetAnimParam(StateType.Move);
					}
				}
			}
			break;
		case StateType.HoldWall:
			// Vertical velocity is overwritten every frame while holding a wall, giving a steady
			// slide; losing the wall returns to Move.
			Vector3 tempV3 = myRigidbody.velocity;
			tempV3.y = holdWallSpeed;
			myRigidbody.velocity = tempV3;
			if (!curIsCollideWall)
            {
				SetAnimParam(StateType.Move);
			}
			break;
		case StateType.Attack:
			// Normal combo: the hit lands once when the clip reaches the entry's FireWithAima
			// fraction (e.g. 0.4 means 40 % through). After that, a queued press moves to the next
			// entry if one exists; otherwise the clip end returns to Move.
			if (curAnimatorStateInfo.IsName(string.Format("Attack{0:d}", curAttackI)))
			{
				if (isAttackFire)
				{
					if (curAnimatorStateInfo.normalizedTime >= normalAttacks[curAttackI].FireWithAima)
					{
						isAttackFire = false;
						myRigidbody.velocity = Vector3.zero;
						SetAttackToEnemy(normalAttacks);
					}
				}
				else
				{
					if (isNextAttack && curAttackI + 1 < normalAttacks.Length)
					{
						isAttackFire = true;
						isNextAttack = false;
						curAttackI++;
						myAnimator.SetInteger("AttackI", curAttackI);
					}
					else
					{
						if (curAnimatorStateInfo.normalizedTime > 1F)
						{
							SetAnimParam(StateType.Move);
						}
					}
				}
			}
			break;
		case StateType.RunAttack:
			if (isAttackFire)
			{
				if (curAnimatorStateInfo.normalizedTime >= runAttacks[curAttackI].FireWithAima && curAnimatorStateInfo.IsName(string.Format("RunAttack{0:d}", curAttackI)))
                {
					isAttackFire = false;
					SetAttackToEnemy(runAttacks);
				}
			}
			// curAttackI is advanced after each run-attack clip, and the chain continues only
			// while the new index is below Length - 1; with three entries, entry 0 leads to 1, and
			// entry 1 ends the chain.
			if (curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName(string.Format("RunAttack{0:d}", curAttackI)))
			{
				myRigidbody.velocity = Vector3.zero;

				curAttackI++;
				if (isNextAttack && curAttackI < runAttacks.Length - 1)
				{
					isAttackFire = true;
					isNextAttack = false;
					myAnimator.SetInteger("RunAttackI", curAttackI);
				}
				else
				{
					if (curIsOnRope)
					{
						SetState(StateType.OnRope);
					}
					else
					{
						SetAnimParam(StateType.Move);
					}
				}
			}
			break;
		case StateType.AttackOnRope:
			if (isAttackFire)
			{
				if (curAnimatorStateInfo.normalizedTime >= runAttacks[0].FireWithAima && curAnimatorStateInfo.IsName("AttackOnRope"))
				{
					isAttackFire = false;
					SetAttackToEnemy(onRopeAttacks);
				}
			}
			if (curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName("AttackOnRope"))
			{
				myRigidbody.velocity = Vector3.zero;
				SetAnimParam(StateType.OnRope);
			}
			break;
		case StateType.Skill:
			// A skill ends when its SkillParent object has switched itself off.
			if (!skills[curSkillI].skillParent.myObj.activeSelf)
			{
				SetAnimParam(StateType.Move);
			}
			break;
		case StateType.Hurt:
			if (curAnimatorStateInfo.normalizedTime >= 1F && curAnimatorStateInfo.IsName("Hurt"))
			{
				SetAnimParam(StateType.Move);
			}
			break;
		case StateType.Bump:
			if (curAnimatorStateInfo.normalizedTime >= 1F && curAnimatorStateInfo.IsName("Bump"))
			{
				SetAnimParam(StateType.Move);
				curIsDisControl = false;
			}
			break;
		case StateType.RollLoop:
			if (!curIsDisControl)
			{
				SetState(StateType.Jump);
			}
			break;
		case StateType.OnRope:
			if (!curIsOnRope)
			{
				SetState(StateType.Jump);
			}
			break;
		case StateType.Dead:
			// isWaitDead makes the end of the death clip act only once. A stored VIP revive is
			// spent and revives at once; otherwise a death voice matched to curPlayerId plays and
			// the relive screen is pushed.
			if (isWaitDead && curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName("Dead"))
			{
				isWaitDead = false;
				if (Data.self.curVipReviveNum > 0)
                {
					Data.self.isGiftAlreadyBuy = true;
					Data.self.curVipReviveNum--;
					SetRevive();
				}
				else
                {
					if (PlayerDataMgr.instance.curPlayerId == 0)
					{
						Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.熊大死亡]);
					}
					else if (PlayerDataMgr.instance.curPlayerId == 1 || PlayerDataMgr.instance.curPlayerId == 2)
					{
						Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.熊二死亡]);
					}
					else if (PlayerDataMgr.instance.curPlayerId == 3)
					{
						Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.小强死亡]);
					}
					// 失败界面走拉新的流程
					Singleton<ContextManager>.Instance.Push(new ReliveContext());
				}
			}
			break;
		case StateType.AttackStart:
			if (curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName("AttackStart"))
			{
				// After the attack intro the player faces the default yaw again, because
				// AttackStart turned it 90°.
				curIsDisControl = false;
				myTF.eulerAngles = Vector3.zero;
				SetState(StateType.Move);
			}
			break;
		case StateType.GameStart:
			if (curAnimatorStateInfo.normalizedTime >= 1F)
			{
				if (curAnimatorStateInfo.IsName("GameStart") || curAnimatorStateInfo.IsName("GameStart1"))
				{
					curIsDisControl = false;
					SetState(StateType.Move);
				}
			}
			break; 
		case StateType.Win:// 所有正常走到Win结束的逻辑
			if (curAnimatorStateInfo.normalizedTime >= 1F && curAnimatorStateInfo.IsName("Win"))
			{
			}
			break;
		case StateType.Move:
			// After a variant or landing clip finishes, both variant parameters are zeroed so the
			// animator returns to the base run loop.
			if (curAnimatorStateInfo.normalizedTime >= 1F)
			{
				if (curAnimatorStateInfo.IsName("Move1") || curAnimatorStateInfo.IsName("Move2") || curAnimatorStateInfo.IsName("JumpToMove"))
				{
					myAnimator.SetInteger("JumpLoop", 0);
					myAnimator.SetInteger("MoveRandom", 0);
				}
			}
			break;
		case StateType.Rebound:
			// Rebound is left only when landing clears inReboundState; the bounce's negative speed
			// is then replaced and control returned.
			if (!inReboundState)
			{
				SetState(StateType.Move);
				curMoveSpeed = moveSpeed;
				_canControl = true;
			}
			break;
		}
	}

	/// <summary>
	/// Applies a state with no transition checks. Every entry first cancels the pending random-run
	/// call and zeroes MoveRandom and JumpLoop, so each state starts from the base animation.
	/// </summary>
	private void SetAnimParam(StateType stateType)
    {
		CancelInvoke("RandomMoveAnimation");
		myAnimator.SetInteger("MoveRandom", 0);
		myAnimator.SetInteger("JumpLoop", 0);
		switch (stateType)
		{
			case StateType.Attack:
				// Entering Attack from another state starts the combo at entry 0 with a hit
				// pending; pressing again during Attack only queues the next hit while the current
				// entry's clip is playing.
				if (curStateType != StateType.Attack)
				{
					isAttackFire = true;
					isNextAttack = false;
					curAttackI = 0;
					myAnimator.SetInteger("AttackI", 0);
				}
				else
				{
					if (curAnimatorStateInfo.IsName(string.Format("Attack{0:d}", curAttackI)))
					{
						isNextAttack = true;
					}
				}
				break;
			case StateType.RunAttack:
				if (curStateType != StateType.RunAttack)
				{
					isAttackFire = true;
					isNextAttack = false;
					curAttackI = 0;
					myAnimator.SetInteger("RunAttackI", curAttackI);
					if (Data.self._runAttackAC)
					{
						Data.self.SetPlayEffectAC(Data.self._runAttackAC);
					}
				}
				else
				{
					// A repeated run-attack press queues the next swing only when on the ground.
					if (curIsCollideGround)
					{
						isNextAttack = true;
					}
				}
				break;
			case StateType.AttackOnRope:
				if (curStateType != StateType.AttackOnRope)
				{
					isAttackFire = true;
					curAttackI = 0;
				}
				break;
			case StateType.HoldWall:
				myRigidbody.velocity = Vector3.zero;
				break;
			case StateType.Skill:
				curSkillI = willSkillI;
				myAnimator.SetInteger("SkillI", curSkillI);
				// The skill object is switched on here; SetCheckAnimState ends the Skill state
				// when that object switches itself off.
				skills[curSkillI].skillParent.gameObject.SetActive(true);
				break;
			case StateType.RollLoop:
				curRollLoopI = willRollLoopI;
				myAnimator.SetInteger("RollLoopI", curRollLoopI);
				break;
			case StateType.Win:
				if (_winCup)
					_winCup.SetActive(true);
				if (_winRole)
				{
					_winRole.SetActive(true);
					myAnimator.gameObject.SetActive(false);
				}
				break;
			case StateType.AttackStart:
				myTF.eulerAngles = new Vector3(0, 90, 0);
				break;
			case StateType.Move:
				// JumpLoop 4 plays the landing from a prop double jump once, then the flag is
				// cleared.
				if (_isJumpTwoToMove)
				{
					_isJumpTwoToMove = false;
					myAnimator.SetInteger("JumpLoop", 4);
				}
				// Schedules a random run variant 5 s later; any later state change cancels it at
				// the top of this method.
				Invoke("RandomMoveAnimation", 5F);
				break;
			case StateType.Jump:
				// A prop-driven jump picks JumpLoop 1 or 2 once; the flag is consumed here, which
				// re-enables SetPlayerJumpWithProp.
				if (_jumpByProp)
				{
					_jumpByProp = false;
					int n = UnityEngine.Random.Range(1, 3);
					myAnimator.SetInteger("JumpLoop", n);
				}
				break;
		}
		// curStateType is updated last so the cases above can compare against the previous state,
		// e.g. to tell a fresh attack from a repeated press.
		myAnimator.SetInteger("StateI", (int)stateType);
		curStateType = stateType;
	}

	public void SetState(StateType stateType)
	{
		// RunAttackI is zeroed whenever another state is entered, so a later run attack starts at
		// its first swing.
		if (stateType != StateType.RunAttack)
		{
			myAnimator.SetInteger("RunAttackI", 0);
		}
		// While bouncing back from a wall, only Rebound or Dead are accepted; dying also clears
		// the bounce flag so Dead is not blocked later.
		if (curStateType == StateType.Rebound && inReboundState)
		{
			if (stateType != StateType.Rebound && stateType != StateType.Dead)
				return;
			else if (stateType == StateType.Dead)
				inReboundState = false;
		}
        // Per-state rules: Skill exits only to Dead; HoldWall refuses attacks; Hurt refuses
        // Attack; RollLoop refuses HoldWall; FlyMode refuses Jump; Dead accepts only Move; Sprint
        // accepts only Move or RollLoop. A request for the current state passes, which is how
        // combo presses are queued.
        switch (curStateType)
        {
			case StateType.Skill:
				if (stateType != StateType.Dead)
				{
					return;
				}
				break;
			case StateType.HoldWall:
				if (stateType == StateType.Attack || stateType == StateType.RunAttack)
				{
					return;
				}
				break;
			case StateType.Hurt:
				if (stateType == StateType.Attack)
				{
					return;
				}
				break;
			case StateType.RollLoop:
				if (stateType == StateType.HoldWall)
				{
					return;
				}
				break;
			case StateType.FlyMode:
				if (stateType == StateType.Jump)
				{
					return;
				}
				break;
			case StateType.Dead:
				if (stateType != StateType.Move)
				{
					return;
				}
				break;
			case StateType.Sprint:
				if (stateType != StateType.Move && stateType != StateType.RollLoop)
				{
					return;
				}
				break;
		}
		SetAnimParam(stateType);
	}

	private void SetCheckData()
	{
		// The combo counter drops to zero once 5 s pass without SetAddCombo restarting the
		// countdown.
		if (curComboNumResetCD > 0F)
		{
			curComboNumResetCD -= TimeMgr.deltaTime;
			if (curComboNumResetCD <= 0F)
			{
				Data.self.curComboNum = 0;
			}
		}
		// Weapon visibility is decided each frame: it is always shown in run-attack mode, after a
		// win or in endless chapters, and also during run or rope attacks. Otherwise
		// isUsuallyShowWeapon decides, hidden while rolling, on a wall or on a rope.
		if (Data.self.curGameMode == GameMode.RunAttack || Data.self.isGameWin || Data.self.curChapterMode == ChapterMode.AttackEndless)
		{
			if (!curIsShowWeapen)
			{
				SetShowCurWeapon(true);
			}
		}
		else
		{
			if (curStateType == StateType.RunAttack || curStateType == StateType.AttackOnRope || Data.self.curChapterMode == ChapterMode.AttackEndless)
			{
				if (!curIsShowWeapen)
				{
					SetShowCurWeapon(true);
				}
			}
			else
			{
				if (isUsuallyShowWeapon)
				{
					if (curStateType == StateType.RollLoop || curStateType == StateType.HoldWall || curStateType == StateType.OnRope)
					{
						if (curIsShowWeapen)
						{
							SetShowCurWeapon(false);
						}
					}
					else
					{
						if (!curIsShowWeapen)
						{
							SetShowCurWeapon(true);
						}
					}
				}
				else
				{
					if (curIsShowWeapen)
					{
						SetShowCurWeapon(false);
					}
				}
			}
		}

		// Coin-convert buff: while time remains, every silver coin within 6 units becomes a pooled
		// gold coin at the same spot and keeps its moving flag. The end effect spawns once, on the
		// frame the timer reaches zero, because the outer check needs a positive timer.
		if (curConvertCoinBuffTime > 0F)
		{
			curConvertCoinBuffTime -= TimeMgr.deltaTime;
			if (curConvertCoinBuffTime > 0F)
			{
				Collider[] cols = Physics.OverlapSphere(myTF.position, convertCoinBuffRadius, Data.self.triggerLayerMask);
				for (int i = 0; i < cols.Length; i++)
				{
					if (cols[i].CompareTag("Coin"))
					{
                        Coin CurCoin = cols[i].GetComponent<Coin>();
                        bool isSilverCoin = CurCoin._coinEnum == Coin.CoinEnum.SilverCoin;
                        if (isSilverCoin)
                        {
							Data.self.objectPool.SetSpawn(CoinEffectObj, cols[i].transform.position, Quaternion.identity, null, true);
							Coin goldCoin = Data.self.objectPool.SetSpawn(Data.self.goldCoinObj, cols[i].transform.position, Quaternion.identity, null, true).GetComponent<Coin>();
							if(CurCoin.IsCanCoinMove == true || CurCoin.stayForMove == true)
                            {
								goldCoin.IsCanCoinMove = true;
                            }
							cols[i].gameObject.SetActive(false);
						}
					}
				}
			}
			else
			{
				Data.self.objectPool.SetSpawn(propOverEffectObj, bodyCenterV3, Quaternion.identity, spawnParentTF, true);
			}
		}
		// Magnet buff pulls coins within magnetBuffRadius; its end hides the effect and spawns the
		// end effect once.
		if (curMagnetBuffTime > 0F)
		{
			curMagnetBuffTime -= TimeMgr.deltaTime;
			if (curMagnetBuffTime > 0F)
			{
				Collider[] cols = Physics.OverlapSphere(myTF.position, magnetBuffRadius, Data.self.triggerLayerMask);
				for (int i = 0; i < cols.Length; i++)
				{
					if (cols[i].CompareTag("Coin"))
					{
						cols[i].GetComponent<Coin>().SetCoinMove();
					}
				}
			}
			else
			{
				magnetBuffEffectTF.gameObject.SetActive(false);
				Data.self.objectPool.SetSpawn(propOverEffectObj, bodyCenterV3, Quaternion.identity, spawnParentTF, true);
			}
		}
		else
		{
			// With no magnet buff, coins within the same magnetBuffRadius are still pulled every
			// frame.
			Collider[] cols = Physics.OverlapSphere(myTF.position, magnetBuffRadius, Data.self.triggerLayerMask);
			for (int i = 0; i < cols.Length; i++)
			{
				if (cols[i].CompareTag("Coin"))
				{
					cols[i].GetComponent<Coin>().SetCoinMove();
				}
			}
		}
		// The shield timer only drives the effect object and its end effect; SetHurt does not read
		// it.
		if (curShieldBuffTime > 0F)
		{
			curShieldBuffTime -= TimeMgr.deltaTime;
			if (curShieldBuffTime <= 0F)
			{
				shieldBuffEffectTF.gameObject.SetActive(false);
				Data.self.objectPool.SetSpawn(propOverEffectObj, bodyCenterV3, Quaternion.identity, spawnParentTF, true);
			}
		}

		if (Data.self.curGameMode == GameMode.Run)
		{
			if (!isRunTrailShowed)
			{
				runTrailTF.gameObject.SetActive(true);
				isRunTrailShowed = true;
			}
		}
		else
		{
			if (isRunTrailShowed)
			{
				runTrailTF.gameObject.SetActive(false);
				isRunTrailShowed = false;
			}
		}
        // Regeneration fires at most once per second of TimeMgr time and uses the int overload;
        // curRecoverHpNum is 0 after SetInitAttribute.
        if (curRecoverHpNum > 0 && curRecoverHpCdTime <= TimeMgr.time)
        {
            SetRecoverHp(curRecoverHpNum);
            curRecoverHpCdTime = TimeMgr.time + 1F;
        }
    }

	private void SetCheckKeyboard()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			SetControlJump();
		}
		if (Input.GetKeyDown(KeyCode.J))
		{
			SetControlRunAttack();
		}
	}

	/// <summary>
	/// Horizontal movement from input or auto-drive. It is ignored during a wall jump, on a rope,
	/// in Attack, in FlyMode and when Dead.
	/// </summary>
	public void SetControlMove(bool isMove,bool isRight)
	{
		if (isJumpWall || curIsOnRope
			|| curStateType == StateType.Attack
			|| curStateType == StateType.FlyMode
			|| curStateType == StateType.Dead)
		{
			return;
		}
		if(isMove && !curIsDisControl)
		{
			if(curStateType != StateType.Skill)
			{
				// Facing can change only on the ground, so a held direction cannot turn the player
				// in mid-air.
				if (curIsCollideGround)
				{
					SetSelfRotation(isRight);
				}
				if (!curIsCollideWall)
				{
					// Translate uses local forward, so the same call moves right or left depending
					// on the yaw set by SetSelfRotation; a negative curMoveSpeed moves backward.
					myTF.Translate(Vector3.forward * curMoveSpeed * TimeMgr.deltaTime);
					myAnimator.SetFloat("Forward", 1F);
				}
                else
                {
					myAnimator.SetFloat("Forward", 0F);
				}
			}
			else
			{
				// During a skill, movement comes from the skill's own speed, and only while the
				// skill allows control.
				if (skills[curSkillI].skillParent.curControlMoveSpeed > 0F)
				{
					if (skills[curSkillI].skillParent.curIsControlMove)
					{
						if (!curIsCollideWall)
						{
							myTF.Translate(Vector3.forward * skills[curSkillI].skillParent.curControlMoveSpeed * TimeMgr.deltaTime);
						}
					}
				}
			}
		}
		else
		{
			// Releasing input stops the run animation, except while auto-attacking or in endless
			// chapters where movement is driven by code.
			if (!isAutoAttack && Data.self.curChapterMode != ChapterMode.AttackEndless)
			{
				myAnimator.SetFloat("Forward", 0F);
			}
		}
    
	}

	/// <summary>
	/// Right means yaw 0 and left yaw 180; the transform is written only when the facing actually
	/// changes.
	/// </summary>
	private void SetSelfRotation(bool isRight)
	{
		if (isRight)
		{
			if (!isLookRight)
			{
				myTF.eulerAngles = Vector3.zero;
				isLookRight = true;
			}
		}
		else
		{
			if (isLookRight)
			{
				myTF.eulerAngles = new Vector3(0, 180, 0);
				isLookRight = false;
			}
		}
	}

	/// <summary>
	/// SetState runs before the speed is zeroed, so a blocked transition still leaves the player
	/// stopped and without control.
	/// </summary>
	public void SetIdleState()
	{
		this.curIsDisControl = true;
		SetState(StateType.Idle);
		myRigidbody.velocity = Vector3.zero;
		curMoveSpeed = 0F;
	}
	public void ResetToMoveState()
    {
		this.curIsDisControl = false;
		SetState(StateType.Move);
		curMoveSpeed = moveSpeed;
    }

	public void SetPlayerJumpWithProp(float speedY = 17)//第一段跳道具
	{
		if (curIsDisControl ||
			curStateType == StateType.Bump ||
			curStateType == StateType.Skill ||
			curStateType == StateType.Dead ||
			curStateType == StateType.Sprint ||
			curStateType == StateType.Rebound)
		{
			return;
		}
		if (_jumpByProp)
		{
			return;
		}
		// One air jump remains after a prop jump; _jumpByProp blocks a second prop jump until
		// SetAnimParam consumes it on entering Jump.
		curJumpNum = 1;
		Vector3 tempV3 = myRigidbody.velocity;
		tempV3.y = speedY;
		myRigidbody.velocity = tempV3;
		_jumpByProp = true;
		SetState(StateType.Jump);
	}

	public void SpeedUpAndBig(float speedafteracce, float scaleMultiple,float time)
	{
		// A second size prop while already large is ignored, so the first duration is not
		// extended.
		if (inLargeState)
			return;
		Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.变大]);
		// The duration includes the grow transition, e.g. time 5 with changetime 1.5 lasts 6.5 s
		// before Update ends it.
		largeTime = time + changetime;
		largeTimer = 0f;
		inLargeState = true;
		_isInvincible = true;
		SetHandEffectVisable(true);
		SetChangeAnimationSpeed(0.5f);//加速变大的过渡过程中 动画速度缓慢
		myRigidbody.velocity = Vector3.zero;
		// The normal speed is saved so SpeedUpAndBigPropEnd can restore it; moveSpeed keeps the
		// boosted value for the whole effect.
		originMoveSpeed = moveSpeed;
		moveSpeed = speedafteracce;
		curMoveSpeed = moveSpeed;

		if (_speedUpEffect)
		{
			_speedUpEffect.SetActive(false);
			_speedUpEffect.SetActive(true);
		}
		// During the grow transition the animator, gravity, control and movement are frozen;
		// SetChangeBig restores them after its last step.
		_canControl = false;
		curMoveSpeed = 0f;
		myAnimator.enabled = false;
		myRigidbody.useGravity = false;
		StartCoroutine(SetChangeBig(scaleMultiple));
		UIObjectPool.instance.GetObjectByName(changeScaleEffect, null, true, false, transform.position, true);
	}

	IEnumerator SetChangeBig(float destscale)
	{
		// Five steps of changetime / 5 each. Each odd step overshoots its share and the next one
		// dips back, giving a pulse; e.g. start 1, target 2 gives 1.4, 1.2, 1.8, 1.6, 2.0. The end
		// scale is the start scale plus destscale - 1.
		float tempscale = transform.localScale.x;
		float changevalue = destscale - 1F;
		float changecount = 5f;
		for (int i = 0; i < changecount; i++)
		{
			if ((i + 1) % 2 != 0)
			{
				if (i + 1 < changecount)
					transform.DOScale(changevalue / changecount * (i + 1 + 1) + tempscale, changetime / changecount);
				else
					transform.DOScale(changevalue / changecount * (i + 1) + tempscale, changetime / changecount);
			}
			else
			{
				transform.DOScale(changevalue / changecount * (i) + tempscale, changetime / changecount);
			}
			yield return new WaitForSeconds(changetime/ changecount);
			// After the last step, control and physics return and, when substitute meshes exist,
			// they replace the normal ones.
			if (i + 1 >= changecount)
			{
				_canControl = true;
				curMoveSpeed = moveSpeed;
				myAnimator.enabled = true;
				myRigidbody.useGravity = true;
				//替换模型
				if (substituteMeshrenders.Length > 0)
				{
					for (int j = 0; j < _meshRenders.Length; j++)
					{
						_meshRenders[j].SetActive(false);
					}
					for (int j = 0; j < substituteMeshrenders.Length; j++)
					{
						substituteMeshrenders[j].SetActive(true);
					}
				}
			}
		}
	}
	IEnumerator SetChangeSmall(float destscale)
	{
		// Mirror of SetChangeBig toward a smaller scale, e.g. 2 to 1 gives 1.6, 1.8, 1.2, 1.4,
		// 1.0; the final step restores control and the normal meshes.
		float tempscale = transform.localScale.x;
		float changevalue = tempscale - destscale;
		float changecount = 5f;
		for (int i = 0; i < changecount; i++)
		{
			if ((i + 1) % 2 != 0)
			{
				if (i + 1 < changecount)
					transform.DOScale(tempscale - changevalue / changecount * (i + 1 + 1) , changetime / changecount);
				else
					transform.DOScale(tempscale - changevalue / changecount * (i + 1), changetime / changecount);
			}
			else
			{
				transform.DOScale(tempscale - changevalue / changecount * (i), changetime / changecount);
			}
			yield return new WaitForSeconds(changetime / changecount);
			if (i + 1 >= changecount)
			{
				_canControl = true;
				curMoveSpeed = moveSpeed;
				myAnimator.enabled = true;
				myRigidbody.useGravity = true;
				//替换模型
				if (substituteMeshrenders.Length > 0)
				{
					for (int j = 0; j < _meshRenders.Length; j++)
					{
						_meshRenders[j].SetActive(true);
					}
					for (int j = 0; j < substituteMeshrenders.Length; j++)
					{
						substituteMeshrenders[j].SetActive(false);
					}
				}
			}
		}
	}


	public void ChangeSpeed(float speed)
	{
		moveSpeed = speed;
		curMoveSpeed = moveSpeed;
	}


	public void SpeedUpAndBigPropEnd()
	{
		// Ending is refused in RollLoop or Sprint; inLargeState stays true, so Update retries
		// every frame until the state allows it.
		if (curStateType == StateType.RollLoop
			|| curStateType == StateType.Sprint)
		{
			return;
		}
		_isInvincible = false;
		inLargeState = false;
		SetHandEffectVisable(false);
		SetChangeAnimationSpeed(1f);
		SetState(StateType.Move);
		// Gravity is switched on and then off again; the net result keeps it off until
		// SetChangeSmall's last step restores it.
		myRigidbody.useGravity = true;
		myRigidbody.velocity = Vector3.zero;
		moveSpeed = originMoveSpeed;
		_isInBigSkill = false;
		_bigSkillNeedStarCount = 10; 
		_canControl = false;
		curMoveSpeed = 0f;
		myAnimator.enabled = false;
		myRigidbody.useGravity = false;
		StartCoroutine(SetChangeSmall(1f));
	}

	/// <summary>
	/// Invoked by SetBeginAccelerate after its duration; it snaps the scale to one and clears the
	/// big-skill counters.
	/// </summary>
	public void SpeedUpEnd()
	{
		SetState(StateType.Move);
		myRigidbody.useGravity = true;
		curMoveSpeed = moveSpeed;
		transform.localScale = Vector3.one;
		_isInBigSkill = false;
		_bigSkillNeedStarCount = 10;
	}

	public void SpeedUpAndBigPropEndBySpring()
	{
		CancelInvoke("SpeedUpEnd");
		myRigidbody.useGravity = true;
		curMoveSpeed = moveSpeed;
	}

	private void SetHandEffectVisable(bool visable)
	{
		if (rightHandEffect != null)
		{
			rightHandEffect.SetActive(visable);
		}
		if (leftHandEffect != null)
		{
			leftHandEffect.SetActive(visable);
		}
	}

	public void SetBeginAccelerate(float speedafteracce,float time)
	{
		// Sprint can only be left to Move or RollLoop, so the pending SpeedUpEnd is what normally
		// ends it. Cancelling first makes a repeated call restart the timer instead of adding a
		// second one.
		SetState(StateType.Sprint);
		myRigidbody.velocity = Vector3.zero;
		curMoveSpeed = speedafteracce;
		myRigidbody.useGravity = false;
		CancelInvoke("SpeedUpEnd");
		Invoke("SpeedUpEnd", time);
		if (_speedUpEffect)
		{
			_speedUpEffect.SetActive(false);
			_speedUpEffect.SetActive(true);
		}
	}

	public void SetEndAccelerate()
    {
		SetState(StateType.Move);
		myRigidbody.useGravity = true;
		curMoveSpeed = moveSpeed;
	}

	public void SetJumpOfTortoiseProp()
	{
		Vector3 tempV3 = myRigidbody.velocity;
		tempV3.y = jumpSpeed;
		myRigidbody.velocity = tempV3;
		SetState(StateType.Roll);
    }

	public void SetControlJump()
	{
		// Jumps are refused without control, when bumped, during a skill, when dead or while
		// sprinting.
		if (curIsDisControl ||
			curStateType == StateType.Bump ||
			curStateType == StateType.Skill ||
			curStateType == StateType.Dead ||
			curStateType == StateType.Sprint ||
			!_canControl)
		{
			return;
		}

		if (curIsCollideGround)
		{
			curJumpNum--;
			Vector3 tempV3 = myRigidbody.velocity;
			tempV3.y = jumpSpeed;
			myRigidbody.velocity = tempV3;
			SetState(StateType.Jump);
			SetShowJumpEffect();
			// A ground jump while touching a wall turns into a wall kick. Facing flips and a
			// velocity change of (forward × 0.5 + up) × 4 is added, e.g. (0, 4, -2) after turning
			// left. The Roll state and isJumpWall then block steering until landing.
			if (curIsCollideWall)
			{
				curJumpNum = 0;
				if (isLookRight)
				{
					isLookRight = false;
					myTF.rotation = Quaternion.Euler(new Vector3(0,180,0));
				}
				else
				{
					myTF.rotation = Quaternion.Euler(Vector3.zero);
					isLookRight = true;
				}
				tempV3 = myTF.forward * 0.5F;
				tempV3.y++;
				myRigidbody.AddForce(tempV3 * 4F, ForceMode.VelocityChange);
				SetState(StateType.Roll);
				isJumpWall = true;
			}
		}
		else
		{
			// The mid-air wall kick uses the same direction scaled by 20 and spends all remaining
			// jumps.
			if (curIsCollideWall)
			{
				curJumpNum = 0;
				if (isLookRight)
                {
					isLookRight = false;
					myTF.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
				}
				else
                {
					myTF.rotation = Quaternion.Euler(Vector3.zero);
					isLookRight = true;
				}

				Vector3 tempv3 = myTF.forward * 0.5F;
				tempv3.y++;
				myRigidbody.AddForce(tempv3 * 20F, ForceMode.VelocityChange);
				SetState(StateType.Roll);
				isJumpWall = true;
			}
			else
			{
				// The air jump spends one jump, resets vertical speed to jumpSpeed, and plays a
				// roll variant 1 or 2 with a 60 % chance of a sound; in FlyMode only the velocity
				// changes.
				if (curJumpNum > 0)
				{
					curJumpNum--;
					Vector3 tempV3 = myRigidbody.velocity;
					tempV3.y = jumpSpeed;
					myRigidbody.velocity = tempV3;
							
					if (curStateType != StateType.FlyMode)
                    {
						SetState(StateType.Roll);
						int n = UnityEngine.Random.Range(1, 3);
						//第二段跳的翻滚动画区分开passroll和sneakroll
						SetShowSecondJumpEffect();
						myAnimator.SetInteger("RollType", n);
						if (UnityEngine.Random.value < 0.6f)
						{
							Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.二段跳音效2]);
						}
					}
				}
			}
		}
	}

	private void SetShowJumpEffect()
	{
		UIObjectPool.instance.GetObjectByName(jumpEffect, null, true, false, transform.position, true);
	}

	private void SetShowSecondJumpEffect()
	{
		UIObjectPool.instance.GetObjectByName(_secondJumpEffect, transform, true, true, Vector3.zero, true);
	}

	private void SetCheckAutoAttack()
	{
		// A new target is picked when the current one is dead or out of reach. Reach is measured
		// with the z offset removed, against bodyRadius plus the first normal attack's Distance.
		if (autoAttackTargetBiont.isDead
			|| Vector3.Distance(autoAttackTargetBiont.myTF.position, new Vector3(myTF.position.x, myTF.position.y, autoAttackTargetBiont.myTF.position.z)) > bodyRadius + normalAttacks[0].Distance
			|| autoAttackTargetBiont == null
			)
		{
			autoAttackTargetBiont = GetAttackModeMinDistanceWithEnemyInAttackDistance();
		}
		if (autoAttackTargetBiont == null)
		{
			isAutoAttack = false;
		}
		else
		{
			// The player is driven along z toward the target every frame; with no target left,
			// auto-attack switches itself off.
			if ((autoAttackTargetBiont.myTF.position.z - myTF.position.z) > 0F)
			{
				SetControlMove(true, true);
			}
			else
			{
				SetControlMove(true, false);
			}
		}
	}

	public void SetControlRunAttack()//单次攻击
	{
		if (!_canControl)
			return;
		if (curIsDisControl ||
			curStateType == StateType.Bump ||
			curStateType == StateType.Dead)
		{
			return;
		}
		// A rope attack is used only while on a rope with gravity off; otherwise the press becomes
		// a run attack.
		if (curIsOnRope && !this.myRigidbody.useGravity)
		{
			SetState(StateType.AttackOnRope);
		}
		else
		{
			SetState(StateType.RunAttack);
		}
	}
	// 飞机射击
	public void SetFireFlyAttack()
	{
		// Muzzle effect and bullet both spawn one unit ahead of the body center, facing world
		// identity.
		Data.self.objectPool.SetSpawn(_flyMode.fireEffectObj, bodyCenterV3 + myTF.forward, Quaternion.identity, null, true);
		Data.self.objectPool.SetSpawn(_flyMode.bulletObj, bodyCenterV3 + myTF.forward, Quaternion.identity, null, true);
	}

	public void SetControlSkill(int skillI)
	{
		if (curIsDisControl ||
			curStateType == StateType.Skill ||
			curStateType == StateType.Dead)
		{
			return;
		}
		// The index is staged in willSkillI; if SetState accepts Skill, SetAnimParam copies it
		// into curSkillI and enables that skill.
		willSkillI = skillI;
		SetState(StateType.Skill);
	}

	public bool GetIsCrit()
	{
		// Crit chance equals curCritRate, e.g. 0.25 crits about a quarter of the time; a rate of 1
		// or more always crits.
		return curCritRate > UnityEngine.Random.Range(0F, 1F);
	}

	/// <summary>
	/// Incoming damage and force are ignored; any hit costs one shown hp through SetHurt.
	/// </summary>
	public override void SetReceiveAttack(int attack, Vector3 force)
	{
		SetHurt();
	}

	public void SetReceiveForce(Vector3 force)
    {
		myRigidbody.AddForce(force, ForceMode.Impulse);
	}

	public void SetWeapon(int weaponI)
	{
		// Weapon models are swapped only while the weapon is shown, but stats are recalculated
		// every time.
		if (curIsShowWeapen)
		{
			for (int i = 0; i < weapons.Length; i++)
			{
				for (int j = 0; j < weapons[i].TFs.Length; j++)
				{
					weapons[i].TFs[j].gameObject.SetActive(false);
				}
			}
			for (int i = 0; i < weapons[weaponI].TFs.Length; i++)
			{
				weapons[weaponI].TFs[i].gameObject.SetActive(true);
			}
		}
		// Stats grow linearly with the level inside the current weapon, e.g. base 10, +2 per
		// level, level 3 gives 16.
		curWeaponAttack = weapons[weaponI].attackBase + weapons[weaponI].attackAddWithLevel * curWeaponsLevel;
		curCritRate = weapons[weaponI].critRateBase + weapons[weaponI].critRateAddWithLevel * curWeaponsLevel;
	}

	private void SetShowCurWeapon(bool isShow)
	{
		// Only the flag is stored; SetCheckData compares against it to avoid repeating the same
		// change every frame.
		curIsShowWeapen = isShow;
	}

	public void SetAddCombo()
	{
		// Each hit raises the shared combo, records a new maximum and restarts the 5 s reset
		// countdown.
		Data.self.curComboNum++;
		if (Data.self.curMaxComboNum < Data.self.curComboNum)
		{
			Data.self.curMaxComboNum = Data.self.curComboNum;
		}
		curComboNumResetCD = comboNumResetCD;
	}
	public void SetAddCoin(int num)
	{
		Data.self.curCoin += num;
		LItemManager.Instance.AddItem(ConstString.coinThingId, num);
		Data.self.saveCoin = Data.self.saveCoin + num;

		// The run's collected-coin tally adds curCoinAttach on top of num, while the wallet and
		// saved coins get num alone.
		Data.self.curCoinGetNum += num + curCoinAttach;
		//获得金币效果
		Data.self.objectPool.SetSpawn(CoinEffectObj, bodyCenterV3, Quaternion.identity,spawnParentTF, true);
	}

	public void SetJumpNum(int jumpNum)
	{
		curJumpNum = jumpNum;
	}

	public void SetAttacking(bool attacking)
	{
		// Only ranged characters forward the firing flag to the Weapon on _gun.
		if (_atkType == AtkType.CloseAtk)
            return;

		var gun = _gun.GetComponent<Weapon>();
		if(gun)
		{
			gun.Attacking(attacking);
		}
	}

	//这里固定是攻击人，人没有法术
	private void SetAttackToEnemy(AttackClass[] attacks)
	{
		// Ranged characters fire their gun and skip all melee logic below.
		if (_atkType == AtkType.LongAtk)
        {
			var gun = _gun.GetComponent<Weapon>();
			if (gun)
            {
				gun.Attack1(false);
            }
			return;
        }

		// The attack entry pushes the player forward and up as instant velocity changes.
		myRigidbody.AddForce(myTF.forward * attacks[curAttackI].selfForceForward, ForceMode.VelocityChange);
		myRigidbody.AddForce(myTF.up * attacks[curAttackI].selfForceUp, ForceMode.VelocityChange);


		for (int i = 0; i < attacks[curAttackI].KnifeLightTFs.Length; i++)
		{
			// Each knife-light object is switched off and on so its effect restarts even if it was
			// still active.
			attacks[curAttackI].KnifeLightTFs[i].gameObject.SetActive(false);
			attacks[curAttackI].KnifeLightTFs[i].gameObject.SetActive(true);
		}
		for (int i = 0; i < attacks[curAttackI].SelfEffectObjs.Length; i++)
		{
			Data.self.objectPool.SetSpawn(attacks[curAttackI].SelfEffectObjs[i], myTF.position, myTF.rotation, null, true);
		}
		if (attacks[curAttackI].Distance > 0F)
		{
			// Targets are enemy-layer colliders within bodyRadius + Distance, filtered to those
			// less than 90° from forward, i.e. in front of the player.
			Collider[] hitColliders = Physics.OverlapSphere(myTF.position, bodyRadius + attacks[curAttackI].Distance, Data.self.enemyLayerMask);
			bool isAttackHaveMonster = false;
			for (int i = 0; i < hitColliders.Length; i++)
			{
				Biont hitBiont = hitColliders[i].GetComponent<Biont>();
				if (Vector3.Angle((hitBiont.myTF.position - myTF.position), myTF.forward) < 90)
                {
					float tempDistanceZ = hitBiont.myTF.position.z - myTF.position.z;
					// Knockback along z points away from the player and eases from maxForceZ at
					// contact to minForceZ at full Distance. For example, Distance 2, max 10, min
					// 4 and dz 1 give 7; Lerp clamps, so targets behind fall back to maxForceZ.
					Vector3 tempForce = new Vector3(0F, attacks[curAttackI].ForceY, Mathf.Sign(tempDistanceZ) * Mathf.Lerp(attacks[curAttackI].maxForceZ, attacks[curAttackI].minForceZ, tempDistanceZ / attacks[curAttackI].Distance));
					if (Data.self.curGameMode == GameMode.RunAttack)
                    {
						bool isCrit = GetIsCrit();
						// Damage is (weapon attack + bonus) × entry multiple × 1.5 on a crit,
						// truncated before randomising, e.g. 16 × 1 × 1.5 = 24. Outside run-attack
						// mode every hit deals 1.
						hitBiont.SetReceiveAttack(Tool.GetAddRandom((int)((curWeaponAttack + curAttackAttach) * attacks[curAttackI].attackMultiple * (isCrit ? curCritDamageMultiple : 1F))), tempForce, isCrit);
					}
					else
                    {
						 hitBiont.SetReceiveAttack(1, tempForce);
					}
					for (int j = 0; j < attackEnemyEffectObjs.Length; j++)
					{
						Data.self.objectPool.SetSpawn(attackEnemyEffectObjs[j], hitBiont.bodyCenterV3, Quaternion.identity, null, true);
					}

					isAttackHaveMonster = true;

					if (attacks[curAttackI].hitAC != null)
					{
						Data.self.SetPlayEffectAC(attacks[curAttackI].hitAC);
					}
				}
			}
			if (!isAttackHaveMonster)//攻击没打到怪物
			{
                if (attackMissACs.Length > 0)
                {
					Data.self.SetPlayEffectAC(attackMissACs[UnityEngine.Random.Range(0, attackMissACs.Length)]);
				}
			}
		}
		// A voice line plays with a chance of one in attacks.Length, e.g. a third of the time with
		// three entries.
		int n = UnityEngine.Random.Range(0, attacks.Length);
		//随机说一段话
		if (n == 0)
		{
			Data.self.SetPlayEffectAC(attackSpeakACs[UnityEngine.Random.Range(0, attackSpeakACs.Length)]);
		}
	}

	public void SetFlyModeState(bool isToFlyMode)
	{
		if (isToFlyMode)
		{
			SetState(StateType.FlyMode);
			// With no equipped wing, a stage-0 wing is created for flying and destroyed again on
			// leaving fly mode.
			if (curNormalWingI < 0)
			{
				SetInstantiateWing(Data.self.normalWings[0]._stages[0].wingWithPlayers[id].gameObject);
			}
		}
		else
		{
			SetState(StateType.Move);
			if (curNormalWingI < 0)
			{
				Destroy(curWingTF.gameObject);
			}
		}
		_flyMode.impactWaveTF.gameObject.SetActive(isToFlyMode);
		shadowTF.gameObject.SetActive(!isToFlyMode);
	}

	private void SetInstantiateWing(GameObject wingObj)
	{
		// The wing is parented under wingsParentTF. Time-scale-independent helpers are turned off
		// or removed so it follows the game's time scale.
		curWingTF = (Instantiate(wingObj, wingsParentTF.position, wingsParentTF.rotation) as GameObject).transform;
		curWingTF.SetParent(wingsParentTF);
		ChangeMaterialOffest changeMaterialOffest = curWingTF.GetComponentInChildren<ChangeMaterialOffest>();
		if (changeMaterialOffest != null)
		{
			changeMaterialOffest.isIgnoreTimeScale = false;
		}
		ParticleIgnoreTimeScale[] particleIgnoreTimeScales = curWingTF.GetComponentsInChildren<ParticleIgnoreTimeScale>();
		for (int i = 0; i < particleIgnoreTimeScales.Length; i++)
		{
			Destroy(particleIgnoreTimeScales[i]);
		}
	}

	public void SetFlyModeMove()
	{
		Vector3 v3 = CameraMgr.self.mainCameraTF.GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition);
		// Pointer positions in the top or bottom 10 % of the viewport are ignored.
		if (v3.y < 0.1F || v3.y > 0.9F)
		{
			return;
		}
		Vector3 dirV3 = CameraMgr.self.mainCameraTF.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition).direction;
		dirV3.z = 0F;
		v3 = myTF.position;
		// Only y changes: the pointer ray is flattened to the x–y plane, and its angle to the
		// camera forward, through tan and the x distance to the camera, gives a height offset. The
		// sign of the ray's y picks above or below camera height.
		v3.y = CameraMgr.self.mainCameraTF.position.y - capsuleColliderCenterV3.y + (CameraMgr.self.mainCameraTF.position.x - myTF.position.x) * Mathf.Sign(dirV3.y) * Mathf.Tan(Tool.GetAngleToRadian(Vector3.Angle(CameraMgr.self.mainCameraTF.forward, dirV3)));
	
		myTF.position = v3;	
	}

	public void SetMoveState()
	{
		SetState(StateType.Move);
		myAnimator.SetFloat("Forward", 1F);
	}

	public void SetOnRopeState(bool isToOnRope)
	{
		// A repeated call with the same value does nothing; grabbing a rope also stops all motion.
		if (isToOnRope == curIsOnRope)
			return;
		curIsOnRope = isToOnRope;
		if (isToOnRope)
		{
			SetState(StateType.OnRope);
			myRigidbody.velocity = Vector3.zero;
		}
		else
		{
			SetState(StateType.Jump);
		}
	}

	public void SetWinState()
	{
		// 走赛道收集模式且为结束状态
		if(Data.self.curChapterMode == ChapterMode.AttackEndless)
        {
			return;
        }
		StartCoroutine(StartWinState());
		StartCoroutine(SetShowWinEffect());
	}
	IEnumerator StartWinState()
	{
		CameraMove.self.ShowWinCamera();
        WaitForSeconds tempWFS = new WaitForSeconds(0.1F);
		// The win pose waits, checking every 0.1 s, until a running skill has ended, because
		// SetState refuses to leave Skill for anything but Dead.
		while (curStateType == StateType.Skill)
		{
			yield return tempWFS;
		}
		curIsDisControl = true;
		SetState(StateType.Win);	
		// The win popup replaces the current context 4 s after the pose starts.
		yield return new WaitForSeconds(4F);
		Singleton<ContextManager>.Instance.Pop();
		Singleton<ContextManager>.Instance.Push(new WinPopupContext());
		yield return new WaitForSeconds(1F);
	}
	IEnumerator SetShowWinEffect()
	{
		yield return new WaitForSeconds(1F);
		winEffect.SetActive(true);
	}

	public void SetAttackStartState()
	{
		SetState(StateType.AttackStart);
		curIsDisControl = true;
	}

	public void SetGameStartState()
	{
		SetState(StateType.GameStart);
		// Integer Random.Range(0, 2) gives intro variant 0 or 1; control returns when the intro
		// clip ends in SetCheckAnimState.
		int n = UnityEngine.Random.Range(0, 2);
		myAnimator.SetInteger("StartType", n);
		curIsDisControl = true;
		curMoveSpeed = moveSpeed;
	}

	public void SetGameStartRapidly()
	{
		SetState(StateType.Move);
		curMoveSpeed = moveSpeed;
		curIsDisControl = false;
	}

	public void SetRollLoopState(int rollLoopI)
	{
		// Asking again for the loop already playing is ignored. SetCheckAnimState leaves RollLoop
		// for Jump as soon as curIsDisControl is false, so callers must remove control first.
		if (curRollLoopI == rollLoopI && curStateType == StateType.RollLoop)
		{
			return;
		}
		willRollLoopI = rollLoopI;
		SetState(StateType.RollLoop);
	}

	public void SetBumpState()
	{
		SetState(StateType.Bump);
	}

	public void SetConvertCoinBuff()
	{
		Data.self.objectPool.SetSpawn(PropEffectObj, bodyCenterV3, Quaternion.identity, spawnParentTF, true);
		// Starts the 10 s coin-convert timer; SetCheckData does the conversion and the ending.
		curConvertCoinBuffTime = convertCoinBuffTime;
	}
	public void SetMagnetBuff()
	{
		magnetBuffEffectTF.gameObject.SetActive(true);
		curMagnetBuffTime = magnetBuffTime;
	}
	public void SetRecoverHp(float multiple)
	{
		Data.self.objectPool.SetSpawn(RecoverHpEffectObj, myTF.position, Quaternion.identity, spawnParentTF, true);
		// Heals a fraction of maxHp, truncated and capped, e.g. maxHp 5, multiple 0.5 and curHp 1
		// give 3.
		curHp = (int)(curHp + maxHp * multiple);
		if (curHp > maxHp)
		{
			curHp = maxHp;
		}
	}
    public void SetRecoverHp(int num)
    {
        // Adds a flat amount capped at maxHp; SetCheckData's per-second regeneration calls this
        // overload.
        curHp += num;
        if (curHp > maxHp)
        {
            curHp = maxHp;
        }
    }

    public void SetShieldBuff()
	{
		curShieldBuffTime = shieldBuffTime;
		shieldBuffEffectTF.gameObject.SetActive(true);
	}
	public void CloseShieldBuff()
    {
		shieldBuffEffectTF.gameObject.SetActive(false);
    }

	public void SetRevive()
	{
		Data.self.objectPool.SetSpawn(ReviveEffectObj, bodyCenterV3, Quaternion.identity, spawnParentTF, true);
		// SetInit puts the player back in Move, which Dead allows, and refills hp. The shield and
		// 2 s of invincibility follow; DelayStopGlint ends them.
		SetInit();
		SetShieldBuff();

		_isInvincible = true;

		StartCoroutine(DelayStopGlint()); 
	}
	 
	private Biont GetAttackModeMinDistanceWithEnemyInAttackDistance()
	{
		// Picks the nearest enemy by full distance among those whose x–y offset is within attack
		// reach; it returns null for an empty list or no reachable enemy.
		float mindistance = int.MaxValue;
		Biont resultBiont = null;
		for (int i = 0; i < Data.self.curAttackModeEnemyBionts.Count; i++)
		{
			Biont biont = Data.self.curAttackModeEnemyBionts[i];
			float distance = Vector3.Distance(myTF.position, biont.myTF.position);
			if (distance < mindistance)
			{
				if (Vector3.Distance(biont.myTF.position, new Vector3(myTF.position.x, myTF.position.y, biont.myTF.position.z)) <= normalAttacks[0].Distance + bodyRadius)
				{
					mindistance = distance;
					resultBiont = biont;
				}
			}
		}
		return resultBiont;
	}

	public void ShowFireworks()
	{
		_effectFireworks.SetActive(true);
	}

	// 受到伤害的逻辑
	public void SetHurt()
	{
		// 剧情版不会受伤
		if (_isInvincible || Data.self.savePassChapterI < 0)
			return;
		// Damage lowers the shared display counter hpShowNum, not curHp; the main menu's hp
		// display is refreshed when the view exists.
		PlayerDataMgr.instance.hpShowNum--;
		MainMenuView view = Singleton<UIManager>.Instance.GetSingleUI(UIType.MainMenu).GetComponent<MainMenuView>();
		if(view)
        {
			view.RefreshHp();
		}
		// At zero the Dead state waits for its clip to end before reviving or showing the relive
		// screen. Otherwise the player becomes invincible and blinks every 0.1 s for 2 s.
		if (PlayerDataMgr.instance.hpShowNum <= 0)
		{
			isWaitDead = true;
			SetState(StateType.Dead);
		}
		else
		{
			_isInvincible = true;
			SetState(StateType.Hurt);

			CancelInvoke("Glint");
			InvokeRepeating("Glint", 0.1F, 0.1f);

			StartCoroutine(DelayStopGlint());

			if (_hurtAc != null)
			{
				Data.self.SetPlayEffectAC(_hurtAc);
			}
		}
	}
	/// <summary>
	/// Flips each mesh object's active flag; called repeatedly to blink the model.
	/// </summary>
	void Glint()
	{
		for (int i = 0; i < _meshRenders.Length; i++)
		{
			if (_meshRenders[i] != null)
			{
				_meshRenders[i].SetActive(!_meshRenders[i].activeSelf);
			}
		}
	}
	/// <summary>
	/// Two seconds later it stops the blink, leaves every mesh object shown and ends invincibility.
	/// </summary>
	IEnumerator DelayStopGlint()
	{
		yield return new WaitForSeconds(2f);
		CancelInvoke("Glint");
		for (int i = 0; i < _meshRenders.Length; i++)
		{
			if (_meshRenders[i] != null)
			{
				_meshRenders[i].SetActive(true);
			}
		}
		_isInvincible = false;
	}
	void Destroy()
	{
		self = null;
	}

	public void BigSkillWithStar()
	{
	}

	/// <summary>
	/// Resets scale and the star requirement back to 10 without touching speed or state.
	/// </summary>
	public void BigSkillEnd()
	{
		transform.localScale = Vector3.one;
		_isInBigSkill = false;
		_bigSkillNeedStarCount = 10;
    }

	public void SetReboundAction(int hitcount)
    {
		// Hitting three or more obstacles at once gives a 0.5 s sprint at speed 15 instead of a
		// bounce.
		if (hitcount >= 3)
		{
			SetBeginAccelerate(15f, 0.5f);
        }
        else
        {
			Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.撞墙]);
			UiMgr.self.SetShakeCamera(0.5F, new Vector3(20F, 20F, 0F));
			// The bounce reverses the run with speed -8, since Translate moves along local
			// forward, and launches 8 up. Control is locked, and once airborne Update enters
			// Rebound, which only landing ends.
			inReboundState = true;
			_canControl = false;
			curMoveSpeed = -8f;
			Vector3 tempV3 = myRigidbody.velocity;
			tempV3.y = 8.0F;
			myRigidbody.velocity = tempV3;
			UIObjectPool.instance.GetObjectByName(hitWallEffect, null, true, false, transform.position + new Vector3(0.0f, 2.5f, 0.0f), true);
        }
    }

    public void SetReboundSpecialLogic()
    {
    }


	/// <summary>
	/// Returns control half a second after a spring, unless a size prop or rebound is active; those
	/// return control themselves.
	/// </summary>
	public IEnumerator SetDelayCanControlAfterSpring()
	{
		yield return new WaitForSeconds(0.5f);
		if (inLargeState || inReboundState) 
		{
			yield break;
		}
		_canControl = true;
	}

	public void SetActiveRainbowEffect(bool active)
	{
		if (rainbowEffect)
		{
			rainbowEffect.SetActive(active);
		}
	}
	//设置人物动画速度 在过渡变大过程中速度慢 形态变大后动画速度快
	public void SetChangeAnimationSpeed(float speed)
	{
		myAnimator.speed = speed;
	}
	//弹簧中止
	public void SetAheadStopSpring()
	{
		// Stops every tween whose target is the transform, such as a spring path, then clears the
		// path references and restores gravity, default facing and control.
		DOTween.Kill(transform);
		pathTF = null;
		moveTween = null;
		curIsDisControl = false;
		myRigidbody.useGravity = true;
		myTF.eulerAngles = Vector3.zero;
		SetActiveRainbowEffect(false);
		_canControl = true;
	}
}
