/*
 * Idles the player when the boss intro starts; at its end, hides this camera, frees the player and
 * starts the parent Boss1 following and attacking.
 */
using UnityEngine;

public class BossShowCam : MonoBehaviour
{
    void BossShowBegin()
    {
        Player.self.SetIdleState();
    }
    void BossShowCamEnd()
    {
        gameObject.SetActive(false);
        Player.self.ResetToMoveState();
        Boss1 boss = transform.parent.GetComponent<Boss1>();
        if (boss)
        {
            boss._isFollowPlayer = true;
            boss.StartAttackLogic();
        }
    }
}
