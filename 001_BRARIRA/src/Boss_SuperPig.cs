/*
 * Boss controller. On Start it holds the player idle, places itself 10 units ahead of the player
 * plus an offset, plays the entrance sound and starts the camera cutscene, which later calls
 * SetStartLogic. The state enum is sent to the Animator as an integer, and the Show and Attack
 * states fall back to Idle when their clip ends. Once started, repeating timers trigger an attack
 * every 3 seconds and pick a new random offset that the position eases toward. Bullet hits play
 * hurt feedback and may fire the coin weapon. SetDisappear stops the timers, tweens the boss away
 * and destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class Boss_SuperPig : MonoBehaviour {

    private enum BOSS_SUPER_PIG_STATE_TYPE
    {
        NONE = 0,
        IDLE = 1,
        SHOW = 2,
        ATTACK = 3,
    }

    /// <summary>
    /// Integer Animator parameter. Its values are the enum values 0 to 3, so Animator transitions
    /// must use the same numbers.
    /// </summary>
    private const string State = "State";

    /// <summary>
    /// Chance per bullet hit of firing the coin weapon, compared against Random.value in [0, 1].
    /// </summary>
    public float _probability = 0.3f;

    private BOSS_SUPER_PIG_STATE_TYPE _curState;
    public Animator _curAnimator;

    public bool _isNeedFollowPlayer;
    public Vector3 _offect;
    private Vector3 _randomOffect;
    private AnimatorStateInfo _curAnimationInfo;

    public Weapon _weapon;
    public Weapon _coinWeapon;

    /// <summary>
    /// Set in Awake and cleared in Dead so other code can test whether a boss is alive.
    /// </summary>
    static public Boss_SuperPig _instance;

    public GameObject _hurtEffect;
    public AudioClip _hurtAc;

    public float _offectScaleY = 1f;
    public float _offectScaleZ = 1f;

    public Transform bossCameraTargetTran;

    [HideInInspector]
    public bool startDisappear;

    void Awake()
    {
        _instance = this;
    }

	// Use this for initialization
	void Start () {
        _hurtEffect.SetActive(false);
        _randomOffect = _offect;
        SetState(BOSS_SUPER_PIG_STATE_TYPE.SHOW);
        Player.self.SetIdleState();
        // Same formula as FollowPlayer, so the boss starts exactly where following would put it.
        transform.position = new Vector3(Player.self.transform.position.x, Player.self._playerGroundPositionY, Player.self.transform.position.z + 10f) + _offect;
        transform.LookAt(Player.self.transform);
        Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.boss出场]);
        Data.self.isInBossSpecialCamera = true;
        StartCoroutine(CameraMove.self.SetBossSpecialCameraLogic(bossCameraTargetTran));

        UIManager.Instance.GetSingleUI(UIType.MainMenu).GetComponent<MainMenuView>().SetShowBossWarning();
    }

    void Update()
    {
        // Editor-only debug key that fires the coin weapon.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.H))
        {
            _coinWeapon.Attacking();
        }
        // Following stops once disappearing begins, so the leave tween is not overwritten each
        // frame.
        if (!startDisappear) FollowPlayer();
        UpdateState();
        Logic();
    }

    void UpdateState()
    {
        switch (_curState)
        {
            case BOSS_SUPER_PIG_STATE_TYPE.ATTACK:
                _curAnimationInfo = _curAnimator.GetCurrentAnimatorStateInfo(0);
                // normalizedTime >= 1 means the clip has played through once. The name check keeps
                // the previous clip from triggering this during a transition.
                if (_curAnimationInfo.normalizedTime >= 1 && _curAnimationInfo.IsName("Attack"))
                {
                    SetState(BOSS_SUPER_PIG_STATE_TYPE.IDLE);
                }
                break;
            case BOSS_SUPER_PIG_STATE_TYPE.SHOW:
                _curAnimationInfo = _curAnimator.GetCurrentAnimatorStateInfo(0);
                if (_curAnimationInfo.normalizedTime >= 1 && _curAnimationInfo.IsName("Show"))
                {
                    SetState(BOSS_SUPER_PIG_STATE_TYPE.IDLE);
                }
                break;
        }
    }

    public void SetStartLogic()
    {
        Player.self.ResetToMoveState();
        _isNeedFollowPlayer = true;
        AttackLogic();
    }

    void SetState(BOSS_SUPER_PIG_STATE_TYPE type)
    {
        // Skips the Animator call when the state is unchanged.
        if (_curState == type)
        {
            return;
        }
        _curState = type;
        _curAnimator.SetInteger(State, (int)_curState);
    }

    void Logic()
    {

    }

    public void SetDisappear()
    {
        startDisappear = true;
        CancelInvoke("SetAttack");
        CancelInvoke("RandomOffect");
        SetState(BOSS_SUPER_PIG_STATE_TYPE.IDLE);
        // Moves 3 units up and 30 along world z over 2 seconds, then destroys the boss.
        transform.DOMove(transform.position + new Vector3(0, 3f, 30), 2f).OnComplete(()=> {
            Dead();
        });
    }

    void FollowPlayer()
    {
        if (_isNeedFollowPlayer)
        {
            transform.position = new Vector3(Player.self.transform.position.x, Player.self._playerGroundPositionY, Player.self.transform.position.z + 10f) + _offect;
        }
        // The offset eases toward the random target at 3 × deltaTime per frame, even while the
        // boss is not following.
        _offect = Vector3.Lerp(_offect, _randomOffect, Time.deltaTime * 3f);
    }
    
    void OpeningShow()
    {
        SetState(BOSS_SUPER_PIG_STATE_TYPE.SHOW);
        Player.self.SetIdleState();
    }

    void ShootBullet()
    {
        _weapon.Attacking();
    }

	public void AttackLogic () {
        // Cancelling first keeps repeated calls from stacking duplicate timers.
        CancelInvoke("SetAttack");
        CancelInvoke("RandomOffect");
        // The first attack comes after 3 seconds, while the first random offset is picked at once.
        InvokeRepeating("SetAttack", 3f, 3f);
        InvokeRepeating("RandomOffect", 0f, 3f);
    }

    public void SetAttack()
    {
        if(Player.self.curStateType == Player.StateType.Dead || Player.self.curStateType == Player.StateType.GameStart)
        {
            return;
        }
        SetState(BOSS_SUPER_PIG_STATE_TYPE.ATTACK);
    }

    void RandomOffect()
    {
        if (Player.self.curStateType == Player.StateType.Dead || Player.self.curStateType == Player.StateType.GameStart)
        {
            return;
        }

        // The int overload of Random.Range excludes 4, so y is 0, 1, 2 or 3 times the scale. For z
        // the scale only widens the upper bound: with a scale of 2, z falls in [-1.5, 1].
        float y = Random.Range(0, 4) * _offectScaleY;
        float z = Random.Range(-1.5f, 0.5f * _offectScaleZ);
        _randomOffect = new Vector3(0, y, z);
    }

    public void Dead()
    {
        _instance = null;
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.bulletLayer)
        {
            _hurtEffect.SetActive(true);
            if (_hurtAc)
            {
                Data.self.SetPlayEffectAC(_hurtAc);
            }
            float _curProbability = Random.value;
            // With the default 0.3, about three hits in ten fire the coin weapon.
            if (_curProbability <= _probability)
            {
                _coinWeapon.Attacking();
            }
        }
    }
}
