/*
 * Win camera move. It first tweens to _movePosition1 in local space over _time1. Then it moves in
 * world space over _time2 to the player plus a per-character offset chosen by curTempPlayerId,
 * ignoring time scale.
 */
using UnityEngine;
using DG.Tweening;

public class WinCamera : MonoBehaviour
{
    Vector3[] _tempPosition = new Vector3[8]
    {
        new Vector3(9, 1.8f,12),
        new Vector3(9, 2,11.2f),
        new Vector3(7.4f, 1.6f ,11.5f),
        new Vector3(9, 2,10),
        new Vector3(9, 2,13.5f),
        new Vector3(9, 2,10),
        new Vector3(9, 2,10),
        new Vector3(10, 2,9.5f),
    };
    public Vector3 _movePosition1;

    public Vector3 _offectPosition;

    public float _time1 = 4;
    public float _time2 = 0.5f;
    // Use this for initialization
    void Start()
    {
        WinCameraMove();
    }

    void WinCameraMove()
    {
        gameObject.transform.DOLocalMove(_movePosition1, _time1).OnComplete(() => {
            // curTempPlayerId indexes the eight-entry table, so it must be 0 to 7.
            gameObject.transform.DOMove(Player.self.transform.position + _tempPosition[PlayerDataMgr.instance.curTempPlayerId], _time2).SetEase(Ease.InCubic).SetUpdate(true);
        });
    }
}
