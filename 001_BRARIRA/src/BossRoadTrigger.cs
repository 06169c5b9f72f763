/*
 * A player-layer trigger that acts by its configured type: it advances the boss road, or it
 * removes itself and spawns the boss. The end type does nothing.
 */
using UnityEngine;

public class BossRoadTrigger : MonoBehaviour {
    public enum BossRoadTirggerType
    {
        BEGIN_BOSS_ROAD = 0,
        END_BOSS_ROAD = 1,
        SHOW_BOSS = 2,
    }

    public BossRoadTirggerType _roadType;
    public BossRoad _bossRoad;

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == Data.self.playerLayer)
        {
            switch (_roadType)
            {
                case BossRoadTirggerType.BEGIN_BOSS_ROAD:
                    _bossRoad.ChangeRoadPosition();
                    break;
                case BossRoadTirggerType.END_BOSS_ROAD:
                    break;
                case BossRoadTirggerType.SHOW_BOSS:
                    // Unity defers Destroy to the end of the frame, so ShowBoss below still runs.
                    // Removing the trigger keeps the boss from spawning twice.
                    Destroy(gameObject);
                    _bossRoad.ShowBoss();
                    break;
                default:
                    break;
            }
        }
    }
}
