/*
 * On enable, floats up by Ymove over showTime. It hands Tool.SetCoroutine a callback, with
 * showTime + deadTime, that kills its tweens and deactivates it. SetImaNum draws an integer into
 * NumImage through UiMgr in the set color.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UINumber : MonoBehaviour
{
    public Image[] NumImage;
    public UiMgr.NumSpriteEnum color;
    public float showTime;
    public float deadTime;
    public float Ymove;
    public bool isMoveY;
    float distanceX;
    void Awake()
    {
    }

    void OnEnable()
    {
        transform.DOLocalMoveY(transform.localPosition.y + Ymove, showTime).SetEase(Ease.OutCubic);
        Tool.SetCoroutine(this, () =>
        {
            transform.DOKill();
            gameObject.SetActive(false);
        }, showTime + deadTime, false);
    }

    public void SetImaNum(int num)
    {
        UiMgr.self.SetImageNumber(num, NumImage, color, false, false);
    }
}
