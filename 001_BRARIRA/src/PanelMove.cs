/*
 * On enable, tweens each travelTF entry to the endV3 entry at the same index. hideThisTF tweens
 * them back to initV3 and then deactivates this object.
 */
using UnityEngine;
using DG.Tweening;

public class PanelMove : MonoBehaviour {

    public RectTransform[] travelTF;
    public Vector3[] initV3;
    public Vector3[] endV3;
    public float moveSpeed = 0.7f;
    void OnEnable()
    {

        for(int i=0;i<travelTF.Length;i++)
        {
            travelTF[i].DOAnchorPos3D(endV3[i], moveSpeed).SetEase(Ease.InCubic);
        }
    }
    public void hideThisTF()
    {
        for (int i = 0; i < travelTF.Length; i++)
        {
            if (i==travelTF.Length-1)
            {
                // Only the last tween's completion deactivates the object. Every tween shares the
                // moveSpeed duration, so they all finish together.
                travelTF[i].DOAnchorPos3D(initV3[i], moveSpeed).SetEase(Ease.InCubic).OnComplete(() => { this.gameObject.SetActive(false); });
            }
            else
            {
                travelTF[i].DOAnchorPos3D(initV3[i], moveSpeed).SetEase(Ease.InCubic);
            }
        }
       
    }
    
}
