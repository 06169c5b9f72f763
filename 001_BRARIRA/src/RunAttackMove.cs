/*
 * ShowThisTF slides btnRTF to EndPos and hideThisTF slides it back to InitPos, each as an InCubic
 * anchored-position tween lasting moveSpeed seconds.
 */
using UnityEngine;
using DG.Tweening;

public class RunAttackMove : MonoBehaviour {

     public RectTransform btnRTF;
    public Vector3 InitPos;
    public Vector3 EndPos;
    public float moveSpeed = 0.7f;
    

    public void ShowThisTF()
    {
       
        btnRTF.DOAnchorPos3D(EndPos, moveSpeed).SetEase(Ease.InCubic);
       
    }
    public void hideThisTF()
    {
       
        btnRTF.DOAnchorPos3D(InitPos, moveSpeed).SetEase(Ease.InCubic);
       
    }
    

    
}
