/*
 * This works like an enable-time anchored-position tween, except that a coroutine waits delay
 * seconds before starting it. Disabling kills any tween on the RectTransform and restores the
 * position recorded in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DoMoveRectAppear : MonoBehaviour {
    private RectTransform ThisTF;
    private Vector3 InitV3;

    public Vector3 GoalV3;
    public float Time = 1;
    public bool IsLoop;
    public LoopType loopType;
    public bool isUnscaled;
    public float delay;

    void Awake () {
        ThisTF = transform.GetComponent<RectTransform>();
        InitV3 = ThisTF.anchoredPosition3D;
    }
    void OnEnable() {
        StartCoroutine(domove());
    }
    void OnDisable() {
        ThisTF.DOKill();
        ThisTF.anchoredPosition3D = InitV3;
    }
    IEnumerator domove() {
        // WaitForSeconds runs on scaled time, so the delay itself stretches or stalls with
        // Time.timeScale even when isUnscaled is set.
        yield return new WaitForSeconds(delay);
        Tweener tweener = ThisTF.DOAnchorPos3D(GoalV3, Time).SetEase(Ease.Linear);
        if (IsLoop) tweener.SetLoops(-1, loopType);
        if (isUnscaled) tweener.SetUpdate(isUnscaled);
    }
}
