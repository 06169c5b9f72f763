/*
 * Boss controller: it spawns ten units past the player on Z, plays a walk then a start animation,
 * and drives the animator through an integer State parameter. BossShowCam later turns on following
 * and calls StartAttackLogic, which runs a fixed weapon sequence and then random attacks.
 */
using UnityEngine;
using System.Collections;

public class Boss1 : MonoBehaviour
{
    public enum StateType
    {
        STATE_IDLE = 0,
        STATE_START = 1,
        STATE_WALK = 2,
        STATE_LEFT_ATTACK = 3,
        STATE_RIGHT_ATTACK = 4,
    }

    public Weapon[] _weapons;
    public StateType _curState = StateType.STATE_IDLE;
    public Animator _animator;
    public bool _isFollowPlayer = false;
    private AnimatorStateInfo _curAnimatorInfo;
    // Use this for initialization
    void Start()
    {
        _curState = StateType.STATE_IDLE;
        // Placed at the player's ground height, ten units ahead on Z, and turned to face the
        // player.
        transform.position = new Vector3(Player.self.transform.position.x, Player.self._playerGroundPositionY, Player.self.transform.position.z + 10);
        transform.LookAt(Player.self.transform);
        StartCoroutine("StartAnimation");
    }

    // Update is called once per frame
    void Update()
    {
        FllowPlayer();
        UpdateState();

        if (Input.GetKeyDown(KeyCode.K))
        {
            SetState(StateType.STATE_WALK);
        }
    }

    void FllowPlayer()
    {
        if (_isFollowPlayer)
        {
            transform.position = new Vector3(Player.self.transform.position.x, Player.self._playerGroundPositionY, Player.self.transform.position.z + 10);
        }
    }
    IEnumerator StartAnimation()
    {
        SetState(StateType.STATE_WALK);
        yield return new WaitForSeconds(1);
        SetState(StateType.STATE_START);
    }
    void OnEnable()
    {

    }

    void UpdateState()
    {
        _curAnimatorInfo = _animator.GetCurrentAnimatorStateInfo(0);
        switch (_curState)
        {
            case StateType.STATE_START:
                // Leaves START only after the Start clip has played through once, when
                // normalizedTime reaches 1.
                if (_curAnimatorInfo.normalizedTime >= 1 && _curAnimatorInfo.IsName("Start"))
                {
                    SetState(StateType.STATE_IDLE);
                }
                break;
        }
    }
    void SetState(StateType state)
    {
        // Repeats are ignored, so the State parameter is written only on a real change; the enum
        // values are the integers the animator sees.
        if (state == _curState)
        {
            return;
        }
        _curState = state;
        _animator.SetInteger("State", (int)state);
    }
    #region 攻击
    public void StartAttackLogic()
    {
        StartCoroutine("Attack");
    }
    IEnumerator Attack()
    {
        // Weapons fire at 0, 3, 6 and 9 seconds (indices 0, 0, 1, 0); RandomAttack then begins at
        // 11 seconds and repeats every 2.
        _weapons[0].Attacking(true);
        yield return new WaitForSeconds(3);
        _weapons[0].Attacking(true);
        yield return new WaitForSeconds(3);
        _weapons[1].Attacking(true);
        yield return new WaitForSeconds(3);
        _weapons[0].Attacking(true);
        InvokeRepeating("RandomAttack", 2, 2);
    }
    void RandomAttack()
    {

        // The integer overload of Range excludes its maximum, so num is 0 or 1 and _weapons needs
        // at least two entries.
        int num = Random.Range(0, 2);
        _weapons[num].Attacking(true);
    }
    #endregion
}
