/*
 * Base for creatures: it holds shared transform, animator and shadow references, lets subclasses
 * override how hits are received, and drops the shadow onto the scene below.
 */
using UnityEngine;

public class Biont : MonoBehaviour {
    [System.NonSerialized]
    public Transform myTF;
    [System.NonSerialized]
    public Animator myAnimator;
    [System.NonSerialized]
    public AnimatorStateInfo curAnimatorStateInfo;
    [System.NonSerialized]
    public Vector3 bodyCenterV3;
    public Transform shadowTF;
    [System.NonSerialized]
    public bool isDead;
    
    public virtual void SetReceiveAttack(int attack, Vector3 force) {
        SetReceiveAttack(attack, force, false);
    }
    /// <summary>
    /// Does nothing here; the two-argument overload forwards to it with isCrit false.
    /// </summary>
    public virtual void SetReceiveAttack(int attack, Vector3 force, bool isCrit) {
    }
    public void SetShadow() {
        if(shadowTF == null) return;
        
        RaycastHit hitInfo;
        // Casts down from one unit above myTF for up to 300 units; on a miss the shadow is parked
        // 300 units below bodyCenterV3.
        if(Physics.Raycast(myTF.position + Vector3.up, -Vector3.up, out hitInfo, 300, Data.self.sceneLayerMask)) {
            shadowTF.position = hitInfo.point + Vector3.up * 0.03f;
        } else {
            shadowTF.position = bodyCenterV3 - Vector3.up * 300;
        }
    }
}
