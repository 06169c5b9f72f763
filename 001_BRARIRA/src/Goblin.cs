/*
 * Runs a goblin that starts when it is idle and the player comes within 11 units. It then takes
 * the player's rotation and x, and its parent follows ahead of the player. The parent transform is
 * what moves; _stateType mirrors the Animator's State integer. Logic switches to THROW every two
 * seconds, 20 times, and the Throw clip's ThrowCoin event fires the coin weapon. After a long wait
 * the goblin speeds away, and its parent is destroyed 2.5 s later.
 */
using UnityEngine;
using System.Collections;

public class Goblin : MonoBehaviour {

    private const string State = "State";
    public Animator _curAnimator;
    private bool _isActive;
    //横向速度
    private float _moveSpeed = 10;
    private bool _needOutScreen;
    public Weapon _coinWeapon;
    //类型
    public GoblinStateType _stateType;
    /// <summary>
    /// Holds the most recent goblin to run Awake. Only Dead sets it back to null.
    /// </summary>
    public static Goblin _instance;
    public enum GoblinStateType
    {
        IDLE,
        TURN_AGROUND,
        RUN,
        THROW,
    }
    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        UpdateAnimation();
        MoveControl();
    }


    /// <summary>
    /// 发现玩家
    /// </summary>
    private void SeeByPlayer()
    {
        if (!_isActive)
        {
            // Copies the player's rotation and x once. From then on, Logic and MoveControl drive
            // the goblin, and _isActive stops this from running again.
            transform.parent.rotation = Player.self.transform.rotation;
            _isActive = true;
            SetState((int)GoblinStateType.RUN);
            StartCoroutine(Logic());
            transform.parent.position = new Vector3(Player.self.transform.position.x, transform.parent.position.y, transform.parent.position.z);
        }
    }

    /// <summary>
    /// 当前摆pose   金币掉落
    /// 动画事件
    /// </summary>
    public void ThrowCoin()
    {
        _coinWeapon.Attacking(true);
    }

    private void SetState(int state)
    {
        _stateType = (GoblinStateType)state;
        _curAnimator.SetInteger(State, state);
    }

    private void UpdateAnimation()
    {
        switch (_stateType)
        {
            case GoblinStateType.IDLE:
                //距离不大于11时候 进入动作逻辑
                if (Player.self)
                {
                    if (Vector3.Distance(transform.parent.position, Player.self.transform.position) <= 11)
                    {
                        SeeByPlayer();
                    }
                }
                break;
            case GoblinStateType.THROW:
                {
                    AnimatorStateInfo animatorStateInfo = _curAnimator.GetCurrentAnimatorStateInfo(0);
                    if (animatorStateInfo.IsName("Throw"))
                    {
                        // normalizedTime 1 means the Throw clip has played through once. The
                        // goblin returns to RUN until Logic sets THROW again.
                        if (animatorStateInfo.normalizedTime >= 1)
                        {
                            SetState((int)GoblinStateType.RUN);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 移动控制
    /// 移动过来   然后落脚点是当玩家的一半高度
    /// </summary>
    private void MoveControl()
    {
        if (_isActive)
        {
            SpeedUpOutScreen();
            // Eases the parent toward a point _moveSpeed ahead of the player in z, at the player's
            // x and ground height; e.g. a deltaTime of 1/60 gives t ≈ 0.33 per frame.
            transform.parent.position = Vector3.Lerp(transform.parent.position, new Vector3(Player.self.transform.position.x, Player.self._playerGroundPositionY, Player.self.transform.position.z + _moveSpeed), TimeMgr.deltaTime * 20);
        }
    }

    /// <summary>
    /// 加速跑出屏幕
    /// </summary>
    private void SpeedUpOutScreen()
    {
        if (_needOutScreen)
        {
            // Eases _moveSpeed from 10 toward 15, so the goblin pulls further ahead before it is
            // destroyed.
            _moveSpeed = Mathf.Lerp(_moveSpeed, 15, Time.deltaTime);
        }
    }

    private IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(2.5f);
        Dead();
    }

    private void StartRunOutScreen()
    {
        _needOutScreen = true;
        StartCoroutine("DelayDestroy");
    }

    IEnumerator Logic()
    {
        int maxLimit = 20;
        // 20 throws two seconds apart take 40 s. Then 99 s pass, plus 2.5 s in DelayDestroy, so
        // the goblin lasts about 141.5 s after being seen.
        for (int i = 0; i < maxLimit; i++)
        {
            yield return new WaitForSeconds(2);
            SetState((int)GoblinStateType.THROW);
        }
        yield return new WaitForSeconds(99);
        StartRunOutScreen();
    }

    public void Dead()
    {
        // Destroys the parent, which removes this component with it.
        Destroy(transform.parent.gameObject);
        _instance = null;
    }

    private void OnTriggerEnter(Collider other)
    {

    }
}
