/*
 * Whenever it is enabled, this tweens a UI element's anchored position linearly to GoalV3,
 * optionally looping and ignoring time scale. On disable it kills the tween and snaps back to the
 * position recorded in Awake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DoMoveRect : MonoBehaviour {
    private RectTransform ThisTF;
    private Vector3 InitV3;

    public Vector3 GoalV3;
    public float Time = 1;
    public bool IsLoop;
    public LoopType loopType;
    public bool isUnscaled;

    void Awake () {
        ThisTF = transform.GetComponent<RectTransform>();
        InitV3 = ThisTF.anchoredPosition3D;
    }
    void OnEnable () {
        Tweener tweener = ThisTF.DOAnchorPos3D(GoalV3, Time).SetEase(Ease.Linear);
        // A loop count of -1 repeats the tween until it is killed.
        if(IsLoop)  tweener.SetLoops(-1, loopType);
        if(isUnscaled) tweener.SetUpdate(isUnscaled);
    }
    void OnDisable() {
        ThisTF.DOKill();
        ThisTF.anchoredPosition3D = InitV3;
    }
}
