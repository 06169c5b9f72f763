/// <summary>
/// Five actor states, from idle and walking to attacks.
/// </summary>
public enum StateEnum
{
    IDLE,
    WALK,
    LEFT_ATTACK,
    RIGHT_ATTACK,
    SHOW_ROBOT_PRE
}
