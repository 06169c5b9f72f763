/*
 * Launches the player along a SpringPath in two stages. When a player-layer collider enters, the
 * player is hidden, parked at initTran and loses control, and the animator's StateI trigger fires.
 * SetLaunchLogic is then reached through LaunchAnimationReciver.SetStartLaunch: it plays sound,
 * shake and effect and tweens the player along the path. When the tween completes, gravity comes
 * back and control returns after a delay.
 */
using UnityEngine;

using DG.Tweening;
namespace BRARIRA.GuideLine
{
	public class LaunchProp : MonoBehaviour {
	
		public SpringPath springPath;
		
		public Transform initTran;
		
		public Animator anim;
	
		bool isActived;
		
		public GameObject launchEffect;
		
		void Awake () {
			// Falls back to a SpringPath on the parent, so the prop expects to sit under one.
			if (springPath == null)
			{
				springPath = transform.parent.GetComponent<SpringPath>();	
			}
		}
		
		void OnTriggerEnter(Collider other)
		{
			if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
			{
				// isActived is never cleared here, so each prop fires at most once.
				if (isActived){
					return;
				}
				if (!isActived){
					isActived = true;
				}
                Player _player = Player.self;
                // Kill(false) stops a running tween without completing it, so that tween's
                // OnComplete does not run and cannot undo the state set below.
                if(_player.moveTween!=null)
                    _player.moveTween.Kill(false);
                _player.SpeedUpAndBigPropEndBySpring();
				_player.gameObject.SetActive(false);
				_player.transform.position = initTran.position;
                CameraMove.self.SetPreLaunchInfo();
                _player.curIsDisControl = true;
				_player.collideGroundNum = 0;
				_player.curIsCollideGround = false;
				anim.SetTrigger("StateI");
			}
		}
		
		public void SetLaunchLogic(){
			Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.开炮]);
			UiMgr.self.SetShakeCamera(0.5f,new Vector3(20,20,0));
            UIObjectPool.instance.GetObjectByName(launchEffect,null,true,false,transform.parent.position,true);
			CameraMove.self.SetBeginLaunchInfo();
			CameraMove.self.lookTarget.gameObject.SetActive(true);
			Player _player = Player.self;
			// With gravity off and velocity zeroed, the rigidbody does not drift away from the
			// path tween.
			_player.myRigidbody.useGravity = false;
			_player.myRigidbody.velocity = Vector3.zero;
            
            _player.SetRollLoopState(springPath.rollLoopI);

			_player.SetActiveRainbowEffect(true);
            if(_player.moveTween!=null)
                _player.moveTween.Kill(false);
            // The tween is kept in moveTween so a later launch can kill it before starting its
            // own.
            _player.moveTween = springPath.SetPathMove(_player.myTF, 0)
                    .OnComplete(()=>
                    {
                        _player.moveTween = null;
                        _player.curIsDisControl = false;
                        _player.myRigidbody.useGravity = true;
                        _player.myTF.eulerAngles = Vector3.zero;
                        _player._canControl = false;
                        _player.SetActiveRainbowEffect(false);
                        // The coroutine runs on this prop, so it stops if this object is destroyed
                        // or deactivated first.
                        StartCoroutine(_player.SetDelayCanControlAfterSpring());
                    });
        }
    }
}
