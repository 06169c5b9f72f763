/*
 * Slides a UI RectTransform between two anchored positions with DOTween cubic ease-in tweens:
 * ShowThisTF moves it to EndPos, hideThisTF moves it back to InitPos, each over moveSpeed seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AttackMove : MonoBehaviour
{
     public RectTransform btnRTF;

    public Vector3 InitPos;
    public Vector3 EndPos;
    public float moveSpeed = .7f;

    public void ShowThisTF()
    {
        btnRTF.DOAnchorPos3D(EndPos, moveSpeed).SetEase(Ease.InCubic);
    }

    public void hideThisTF()
    {
        btnRTF.DOAnchorPos3D(InitPos, moveSpeed).SetEase(Ease.InCubic);
    }
}
