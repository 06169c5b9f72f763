/*
 * Drives a companion pet that trails the player, fires its weapon at nearby targets and switches
 * between idle, show and attack animations. Each Update first moves the pet toward a point offset
 * from the player. Logic then runs targeting and random show scheduling for in-world pets only,
 * and returns finished show or attack animations to idle. SetState is the single path that changes
 * _curState, mirrors it to the animator's State integer and plays the start clip. A UI pet skips
 * following and targeting, and instead goes from idle to show every idleTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pet_new : MonoBehaviour
{
    /// <summary>
    /// The animator's State integer receives these values by ordinal (NONE 0, IDLE 1, SHOW 2,
    /// UI_SHOW 3, ATTACK 4), so reordering them changes which animator state is requested.
    /// </summary>
    public enum PET_STATE_TYPE
    {
        NONE,
        IDLE,
        SHOW,
        UI_SHOW,
        ATTACK
    }

    public Animator _curAnimator;
    public Weapon _gun;
    public PET_STATE_TYPE _curState;
    public int _Id;
    public Vector3 _followPositionOffset;
    public bool _isUI;
    public float _attackRange;
    public AudioClip _startAc;
    public Transform _modle;
    public GameObject attackEffect;
    private Vector3 targetV3;
    /// <summary>
    /// idleTime is the number of seconds a UI pet stays idle before playing its show animation.
    /// </summary>
    private float idleTimer,idleTime = 4;
    /// <summary>
    /// Set by ShootBullet and used up by the first shot that AttackObstacle fires afterwards.
    /// </summary>
    private bool _canShoot;
    /// <summary>
    /// True while a DoShowAction call is pending, so RandomShow never has more than one scheduled.
    /// </summary>
    private bool _isInRandomAction;

    private void Init()
    {
        if (!_isUI)
        {
            // In-world pets start exactly at the follow point instead of sliding in from their
            // scene position.
            transform.position = Player.self.myTF.position + _followPositionOffset;
        }
        _curAnimator.SetInteger("State", (int)PET_STATE_TYPE.IDLE);
        if (_isUI)
        {
            SetIdle();
        }
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        FollowPlayer();
        Logic();
    }

    void FollowPlayer()
    {
        if (_isUI)
        {
            return;
        }
        // While the player is airborne in a jump, roll or run attack, the pet keeps its own height
        // and follows only horizontally.
        if (Player.self.curIsCollideGround == false &&
            (Player.self.curStateType == Player.StateType.Jump ||
             Player.self.curStateType == Player.StateType.Roll ||
             Player.self.curStateType == Player.StateType.RunAttack))
        {
            targetV3 = new Vector3(
                Player.self.bodyCenterV3.x + _followPositionOffset.x,
                transform.position.y,
                Player.self.bodyCenterV3.z + _followPositionOffset.z);
        }
        else
        {
            if (Player.self.inLargeState)
            {
                // In the large state the follow point is pushed 5 units further along negative z.
                targetV3 = Player.self.bodyCenterV3 + _followPositionOffset + new Vector3(0, 0, -5);
            }
            else
            {
                targetV3 = Player.self.bodyCenterV3 + _followPositionOffset;
            }
        }

        if (Player.self.isLookRight)
        {
            transform.eulerAngles = Vector3.zero;
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        // Each frame moves the pet by TimeMgr.deltaTime * 5 of the remaining gap; at a deltaTime
        // of 0.02 that is 10%, so the pet eases in and does not overshoot while the factor stays
        // below 1.
        transform.position = Vector3.Lerp(transform.position, targetV3, TimeMgr.deltaTime * 5);
    }

    private void Logic()
    {
        if (!_isUI)
        {
            AttackObstacle();
            RandomShow();
        }

        switch (_curState)
        {
            case PET_STATE_TYPE.NONE:
                break;
            case PET_STATE_TYPE.ATTACK:
                if (_curAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    // Returns to idle only when the clip that finished is the Attack state itself.
                    if (_curAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
                    {
                        SetState(PET_STATE_TYPE.IDLE);
                    }
                }
                break;
            case PET_STATE_TYPE.UI_SHOW:
                // Show clips hand back to idle at 90% of their length rather than at their end.
                if (_curAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f)
                {
                    if (_curAnimator.GetCurrentAnimatorStateInfo(0).IsName("UI_Show"))
                    {
                        SetState(PET_STATE_TYPE.IDLE);
                    }
                }
                break;
            case PET_STATE_TYPE.SHOW:
                if (_curAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f)
                {
                    if (_curAnimator.GetCurrentAnimatorStateInfo(0).IsName("Show"))
                    {
                        SetState(PET_STATE_TYPE.IDLE);
                    }
                }
                break;
            case PET_STATE_TYPE.IDLE:
                if (_isUI)
                {
                    idleTimer += Time.deltaTime;
                    // SetState resets idleTimer on entering IDLE, so a UI pet shows again idleTime
                    // seconds after each return to idle.
                    if (idleTimer >= idleTime)
                    {
                        SetState(PET_STATE_TYPE.SHOW);
                    }
                }
                break;
        }
    }

    public void AttackObstacle()
    {
        if (!UiMgr.self.canPetAutoAttack)
        {
            return;
        }
        GameObject target = GetCanAttackedEnemy();
        if (target)
        {
            Weapon weapon = _gun.GetComponent<Weapon>();
            // The weapon is only used when a target exists and its _shootCooldown is at most 0.1;
            // with no target it is told to stop attacking.
            if (weapon !=null && weapon._shootCooldown <= 0.1f)
            {
                // The weapon is reset to not attacking every time and is only set attacking and
                // aimed when a shot is available, so one ShootBullet call allows one shot.
                weapon.Attacking(false);
                SetState(PET_STATE_TYPE.ATTACK);
                if (_canShoot)
                {
                    _canShoot = false;
                    weapon.Attacking(true);
                    weapon.SetWeaponLookTarget(target);
                }
            }
        }
        else
        {
            Weapon weapon = _gun.GetComponent<Weapon>();
            if (weapon != null)
            {
                weapon.Attacking(false);
            }
        }
    }

    public void ShootBullet()
    {
        _canShoot = true;
    }

    void SetState(PET_STATE_TYPE type)
    {
        // Re-entering the current state is ignored, so the idle timer and the start clip are not
        // triggered again.
        if (_curState == type)
        {
            return;
        }
        if (type == PET_STATE_TYPE.UI_SHOW)
        {
            if (_startAc != null)
            {
                Data.self.SetPlaySpeakAC(_startAc);
            }
        }
        _curState = type;
        _curAnimator.SetInteger("State", (int)type);
        if (type == PET_STATE_TYPE.IDLE)
        {
            idleTimer = 0;
        }
    }
    /// <summary>
    /// 获得可攻击的敌人
    /// </summary>
    /// <returns></returns>
    public GameObject GetCanAttackedEnemy()
    {
        GameObject target = null;
        // Flying SceneEnemy hits take priority, and the nearest one is returned directly.
        // Otherwise the nearest other collider is chosen and kept only if it has an Obstacle
        // component, so a non-flying target without one gives null.
        Collider[] cols = Physics.OverlapSphere(transform.position, _attackRange, Data.self.enemyLayerMask);
        float minDis = 0;
        int index = -1;
        if (cols.Length > 0)
        {
            List<GameObject> flys = new List<GameObject>();
            minDis = Vector3.Distance(transform.position, cols[0].transform.position);
            for (int i = 0; i < cols.Length; i++)
            {
                float distance = Vector3.Distance(transform.position, cols[i].transform.position);
                SceneEnemy se = cols[i].GetComponent<SceneEnemy>();
                if (se != null && se._curEnemyTYpe == SceneEnemy.EnemyType.FLY)
                {
                    flys.Add(cols[i].gameObject);
                    continue;
                }
                if (minDis >= distance)
                {
                    minDis = distance;
                    index = i;
                }
            }
            if (flys.Count > 0)
            {
                // index is reused here as a position in flys; the search starts from flys[0], so
                // index is always set before the return.
                minDis = Vector3.Distance(transform.position, flys[0].transform.position);
                for (int i = 0; i < flys.Count; i++)
                {
                    float distance = Vector3.Distance(transform.position, flys[i].transform.position);
                    if (minDis >= distance)
                    {
                        minDis = distance;
                        index = i;
                    }
                }
                return flys[index];
            }
        }

        // An index still at -1 means no non-flying collider was picked.
        if (index !=-1)//攻击其他物体
        {
            target = cols[index].gameObject;
        }

        if (target != null && target.GetComponent<Obstacle>() == null)
        {
            target = null;
        }
        return target;
    }

    void RandomShow()
    {
        if (_isInRandomAction || _curState == PET_STATE_TYPE.ATTACK)
        {
            return;
        }
        _isInRandomAction = true;
        // Random.Range with ints excludes the upper bound, so the delay is 3 to 7 whole seconds.
        int random = Random.Range(3, 8);
        this.Invoke("DoShowAction", random);
    }

    void DoShowAction()
    {
        // Yields 0 or 1 with equal chance: 1 plays SHOW and 0 plays UI_SHOW.
        int type = Random.Range(0, 2);
        if (type == 1)
        {
            SetState(PET_STATE_TYPE.SHOW);
        }
        else
        {
            SetState(PET_STATE_TYPE.UI_SHOW);
        }
        // Clearing the flag lets the next RandomShow call schedule another show.
        _isInRandomAction = false;
    }

    public void SetIdle()
    {
        SetState(PET_STATE_TYPE.IDLE);
    }

    public void SetUIShow()
    {
        SetState(PET_STATE_TYPE.UI_SHOW);
        if (_modle)
        {
            // Resets the model's local rotation to face forward for the UI show.
            _modle.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }
}
