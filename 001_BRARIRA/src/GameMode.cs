public enum GameMode
{
    /// <summary>
    /// Run is zero and the default; members below follow in order.
    /// </summary>
    Run,
    RunAttack,//跑酷打怪
    Attack,//纯打怪
    AttackEndless, //无限打怪
    Normal = Run,
    SPRINT = Run,
}
