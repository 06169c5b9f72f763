/*
 * Keeps a boss state and mirrors it into the animator's State integer; UpdateAI schedules a left
 * attack three seconds later.
 */
using UnityEngine;

public class BossAI : MonoBehaviour
{

    public BossType _enemyType;

    public StateEnum _state;

    public Animator _curAnimator;

    private void SetState(StateEnum state)
    {
        if (_state == state)
        {
            return;
        }
        // Only IDLE and LEFT_ATTACK write to the animator; other states are recorded without
        // changing it.
        switch (state)
        {
            case StateEnum.IDLE:
                PlayAnimation((int)StateEnum.IDLE);
                break;
            case StateEnum.LEFT_ATTACK:
                PlayAnimation((int)StateEnum.LEFT_ATTACK);
                break;
        }
        _state = state;
    }
    void PlayAnimation(int state)
    {
        _curAnimator.SetInteger("State", state);
    }

    private void UpdateAI()
    {
        Invoke("Attack", 3);
    }

    private void Attack()
    {

        SetState(StateEnum.LEFT_ATTACK);
    }
}
