/*
 * Makes a path into a rope the player can catch. With no rider, each frame line-casts between
 * consecutive points against the player layer. On a hit, it spawns a child carrier at the hit
 * point, which tweens along the rest of the path with the player parented to it. While the player
 * rides, a falling player is held at the carrier's height. When the tween ends, the player is
 * released with gravity, the carrier is destroyed and detection starts again.
 */
using UnityEngine;
using DG.Tweening;

namespace BRARIRA.GuideLine
{
    public class RopePath : Path
    {
        private Transform thisTF;
        private Transform movePointTF;

        void Awake()
        {
            thisTF = transform;
        }

        void Update()
        {
            if (movePointTF == null)
            {
                RaycastHit tempRH = new RaycastHit();
                for (int i = 0; i < pathPointTFs.Length - 1; i++)
                {
                    if (Physics.Linecast(pathPointTFs[i].position, pathPointTFs[i + 1].position,
                        out tempRH, Data.self.playerLayerMask))
                    {
                        movePointTF = new GameObject("MovePoint").transform;
                        movePointTF.position = tempRH.point;
                        movePointTF.SetParent(thisTF);
                        // The remaining route begins at the hit point and continues from point
                        // i+1. A hit on segment 1 of five points gives four positions.
                        Vector3[] tempPointV3s = new Vector3[pathPointTFs.Length - i];
                        tempPointV3s[0] = movePointTF.position;
                        for (int j = 1; j < tempPointV3s.Length; j++)
                        {
                            tempPointV3s[j] = pathPointTFs[i + j].position;
                        }
                        SetPathMove(movePointTF, tempPointV3s).OnComplete(delegate ()
                        {
                            Player.self.myTF.SetParent(null);
                            Player.self.SetOnRopeState(false);
                            Player.self.GetComponent<Rigidbody>().useGravity = true;
                            Destroy(movePointTF.gameObject);
                            movePointTF = null;
                        });
                        Player.self.myTF.SetParent(movePointTF);
                        Player.self.SetOnRopeState(true);
                        break;
                    }
                }
            }
            else
            {
                // Once the head is at or below the carrier, a falling player is stopped, hung
                // without gravity and given one jump. A rising player gets gravity back.
                if (Player.self.headV3.y <= movePointTF.position.y)
                {
                    if (Player.self.myRigidbody.velocity.y < 0)
                    {
                        Player.self.GetComponent<Rigidbody>().useGravity = false;
                        Player.self.GetComponent<Rigidbody>().velocity = Vector3.zero;
                        Player.self.SetJumpNum(1);
                    }
                    else if (Player.self.myRigidbody.velocity.y > 0)
                    {
                        Player.self.GetComponent<Rigidbody>().useGravity = true;
                    }
                }
            }
        }

    }
}
