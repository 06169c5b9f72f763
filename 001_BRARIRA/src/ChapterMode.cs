/// <summary>
/// Chapter modes, plus consume types where Exchange and Change alias exchange.
/// </summary>
public enum ChapterMode
{
    Main = 0,//主模式
    AttackEndless = 1,//无限暴走
    InfiniteFight = 2,//无尽挑战
}

public enum ConsumeType
{
    Buy,
    Upgrade,
    OnKeyFullLevel,
    exchange,
    Exchange = exchange,
    Change = exchange,
}
