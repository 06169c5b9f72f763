/// <summary>
/// Names fight sound clips; each member's implicit value follows declaration order from zero.
/// </summary>
public enum FightClips
{
    复活音效,
    胜利音效,
    冲刺1,
    冲刺2,
    小怪死亡1,
    小怪死亡2,
    接到星星,
    熊大开场,
    熊二开场,
    光头强开场,
    光头强胜利,
    接到动物,
    二段跳音效1,
    二段跳音效2,
    boss出场,
    变大,
    撞墙,
    开炮,
    墙碎,
    熊大死亡,
    熊大复活,
    熊二死亡,
    熊二复活,
    小强死亡,
    小强复活,

}
