/*
 * Trigger on a spring path point that launches the player along the rest of that path. On player
 * entry it calls the player's spring hook and plays the optional animation, pooled effect and
 * sound. Unless the player already rides this path, it then takes away control and starts a path
 * tween from this point. When the tween completes, it clears the path reference, restores gravity
 * and starts the player's delayed control coroutine. Its sphere collider, if any, is then disabled
 * so it fires once.
 */
using UnityEngine;
using DG.Tweening;

namespace BRARIRA.GuideLine
{
    public class Spring : MonoBehaviour
    {
        private Transform thisTF;
        private Transform movePointTF;
        private Tween moveTween;
        public SpringPath springPath;
        public GameObject colliderEffectObj;
        public AudioClip colliderAC;
        public Animator _animator;
        public bool _isResetPosition = false;

        void Awake()
        {
            thisTF = transform;
            if (springPath == null)
            {
                // With no path assigned, the parent must carry a SpringPath.
                springPath = thisTF.parent.GetComponent<SpringPath>();
            }
            // Registers the effect in the pool, when the spring has one.
            if (colliderEffectObj != null)
            {
                GameObjectPoolController.AddEntry(colliderEffectObj.name, colliderEffectObj, 10, 15);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == Data.self.playerLayer)
            {
                Player.self.SpeedUpAndBigPropEndBySpring();
                if (_animator != null)
                {
                    _animator.SetBool("Trigger", true);
                }
                if (colliderEffectObj != null)
                {
                    GameObject effectObj = GameObjectPoolTools.Instance.ShowGameObject(colliderEffectObj, transform.position);
                    GameObjectPoolTools.Instance.DelayDestroy(1.5f, effectObj);
                }
                if (colliderAC != null)
                {
                    Data.self.SetPlayEffectAC(colliderAC);
                }
                // Comparing pathTF with this path's transform stops a second spring on the same
                // path from restarting the ride mid-flight.
                if (Player.self.pathTF != springPath.thisTF)
                {
                    Player tempPlayer = Player.self;
                    Player.self.SetActiveRainbowEffect(false);
                    Player.self.pathTF = springPath.thisTF;
                    tempPlayer.curIsDisControl = true;
                    tempPlayer.myRigidbody.useGravity = false;
                    tempPlayer.myRigidbody.velocity = Vector3.zero;
                    tempPlayer.SetRollLoopState(springPath.rollLoopI);
                    int startPointI = 0;
                    // startPointI is this spring's index among the path points, or 0 if it is not
                    // one of them. A spring at index 2 skips points 0 and 1.
                    for (int i = 0; i < springPath.pathPointTFs.Length; i++)
                    {
                        if (thisTF == springPath.pathPointTFs[i])
                        {
                            startPointI = i;
                            break;
                        }
                    }
					if (tempPlayer.moveTween != null)
					{
                        // Killing without completing means the old ride's OnComplete does not run
                        // over the new one.
                        tempPlayer.moveTween.Kill(false);
                    }
                    tempPlayer.moveTween = springPath.SetPathMove(tempPlayer.myTF, startPointI).OnComplete(delegate ()
                    {
                        tempPlayer.pathTF = null;
                        tempPlayer.moveTween = null;
                        tempPlayer.curIsDisControl = false;
                        tempPlayer.myRigidbody.useGravity = true;
                        tempPlayer.myTF.eulerAngles = Vector3.zero;
                        tempPlayer._canControl = false;
                        // The coroutine runs on this spring, so deactivating the spring's object
                        // stops it.
                        StartCoroutine(tempPlayer.SetDelayCanControlAfterSpring());
                    });
                }
				if (GetComponent<SphereCollider>())
				{
                    GetComponent<SphereCollider>().enabled = false;
                }
            }
        }   
        
    }
}
