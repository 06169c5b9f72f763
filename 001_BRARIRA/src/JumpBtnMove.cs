/*
 * Shows or hides the jump button by tweening its anchored position to EndPos or InitPos over
 * moveSpeed seconds.
 */
using UnityEngine;
using DG.Tweening;
using Game.Patterns;

public class JumpBtnMove : MonoBehaviour {
    public RectTransform JumpRTF;
    public Vector3 InitPos;
    public Vector3 EndPos;
    public float moveSpeed = 0.7f;

    public void ShowThisTF()
    {
        JumpRTF.DOAnchorPos3D(EndPos, moveSpeed).SetEase(Ease.InCubic);
    }

    public void hideThisTF()
    {
        JumpRTF.DOAnchorPos3D(InitPos, moveSpeed).SetEase(Ease.InCubic);
    }
}
