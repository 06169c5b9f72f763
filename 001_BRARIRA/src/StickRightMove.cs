/*
 * Slides SkillRTF out to EndPos with ShowThisTF and back to InitPos with hideThisTF; moveSpeed is
 * the tween length in seconds, eased InCubic.
 */
using UnityEngine;
using DG.Tweening;

public class StickRightMove : MonoBehaviour {

    public RectTransform SkillRTF;
    public Vector3 InitPos;
    public Vector3 EndPos;
    public float moveSpeed = 0.7f;   
    public void ShowThisTF()
    {       
        SkillRTF.DOAnchorPos3D(EndPos, moveSpeed).SetEase(Ease.InCubic);       
    }
    public void hideThisTF()
    {        
        SkillRTF.DOAnchorPos3D(InitPos, moveSpeed).SetEase(Ease.InCubic);        
    }    
}
