/*
 * Slides the joystick panel's anchored position to EndPos to show it, or back to InitPos to hide
 * it, over moveSpeed seconds with a cubic ease-in.
 */
using UnityEngine;
using DG.Tweening;
using Game.Patterns;

public class JoystickMove : MonoBehaviour
{
    public RectTransform JoystickRTF;
    public RectTransform btnMove;
    public Vector3 InitPos;
    public Vector3 EndPos;
    public float moveSpeed = 0.7f;

    public void ShowThisTF()
    {
        JoystickRTF.DOAnchorPos3D(EndPos, moveSpeed).SetEase(Ease.InCubic);
    }

    public void hideThisTF()
    {
        JoystickRTF.DOAnchorPos3D(InitPos, moveSpeed).SetEase(Ease.InCubic);
    }
}
