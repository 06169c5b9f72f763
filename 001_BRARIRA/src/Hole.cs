/*
 * Pit trigger that damages the player by the current enemy level, freezes them and respawns them
 * at the first marker ahead. On entry it picks the revive point, detaches the camera and glides it
 * there over one second. A coroutine spawns the revive effect, moves the player after that second
 * and restores control, camera follow and gravity. It hides the effect two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using Spine;
using Kit;
using DarkTonic.MasterAudio;
using UnityEngine.SceneManagement;
using BRARIRA.EditorTool;

public class Hole : MonoBehaviour
{
    public Transform[] points;
    public int[] attackWithLevels;

    private Vector3 reviveV3;
    private Player player;

    public GameObject reviveEffectObj;

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == Data.self.playerLayer)
        {
            player =  other.GetComponent<Player>();
            // attackWithLevels needs an entry for every enemy level index.
            player.SetReceiveAttack(attackWithLevels[Data.self.curEnemyLevelI],Vector3.zero);
            player.curIsDisControl = true;
            player.myRigidbody.useGravity = false;
            player.myRigidbody.velocity = Vector3.zero;
            reviveV3 = GetReviveV3(player.myTF.position);
            player.SetHurt();
            CameraMove tempCameraMove = Camera.main.GetComponent<CameraMove>();
            tempCameraMove.lookTarget = null;
            tempCameraMove.autoFindTarget = false;
            // The camera target is the revive point offset by CameraMove's deepth, heigh and wide
            // as x, y and z.
            Camera.main.transform.DOMove(reviveV3 + new Vector3(tempCameraMove.deepth,tempCameraMove.heigh,tempCameraMove.wide), 1f, false).SetEase(Ease.Linear);
            StartCoroutine(StartCameraMove());          
        }
    }
    private IEnumerator StartCameraMove()
    {
        GameObject reviveEffect = Data.self.objectPool.SetSpawn(reviveEffectObj, reviveV3, Quaternion.identity,null,true);
        yield return new WaitForSeconds(1f);
        player.myTF.position = reviveV3;
        Camera.main.GetComponent<CameraMove>().lookTarget = player.myTF;
        Camera.main.GetComponent<CameraMove>().autoFindTarget = true;
        player.curIsDisControl = false;
        player.myRigidbody.useGravity = true;
        player.myTF.eulerAngles = Vector3.zero;
        yield return new WaitForSeconds(2f);
        reviveEffect.SetActive(false);
    }
    private Vector3 GetReviveV3(Vector3 playerV3)
    {
        // Returns the first point further along z than the player, or the last point if none is.
        // Example: points at z 10, 50 and 90 give 90 for a player at 60 and also for one at 95.
        // With no points it returns the origin.
        for (int i = 0; i < points.Length; i++)
        {
            if(i == points.Length -1)
            {
                return points[i].position;
            }
            if (points[i].position.z > playerV3.z)
            {
                return points[i].position;
            }
        }
        return Vector3.zero;
    }
}
