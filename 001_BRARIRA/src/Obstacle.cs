/*
 * Drives one obstacle. Its animation, effect and sound wake once the player comes within
 * _distance. On player contact it dies if the player is sprinting, in its big skill or large;
 * otherwise it hurts the player once.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	
	public enum Obstacle_type {
		NORMAL = 0,
		CACTUS = 1,
		PUFFER = 2,
	}
	
	public Obstacle_type _obstacleType;
	
	public Animator _curAnimator;
	
	public GameObject _effect;
	
	public AudioClip _showAc;
	
	public AudioClip[] _collideAcs;
	
	bool _hasTrigger;
	
	public GameObject _deadEffectObj;

	public float _distance = 8f;
	
	// Use this for initialization
	void Start () {
		// Puffer obstacles shrink to 0.8 and get a 0.5 sphere radius, so they need a
		// SphereCollider.
		if (_obstacleType == Obstacle_type.PUFFER){
			transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			GetComponent<SphereCollider>().radius = 0.5f;
		}
		if (_effect){
			_effect.SetActive(false);
		}
		if(_deadEffectObj){
			GameObjectPoolController.AddEntry(_deadEffectObj.name,_deadEffectObj,5,10);
		}
	}
	
	// Update is called once per frame
	void Update () {
		CheckPositionWithPlayer();
	}
	
	void CheckPositionWithPlayer(){
		if (!_hasTrigger){
			if (Player.self){
				if ( Vector3.Distance(transform.position, Player.self.transform.position) < _distance){
					_curAnimator.SetBool("Trigger",true);
					if (_effect){
						_effect.SetActive(true);
					}
					// _hasTrigger makes the wake-up a one-time event per obstacle.
					_hasTrigger = true;
					if (_showAc){
						Data.self.SetPlayEffectAC(_showAc);
					}
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider otherCollider){
		if (otherCollider.gameObject.layer == Data.self.playerLayer){
			if (Player.self.curStateType == Player.StateType.Sprint || Player.self._isInBigSkill ||
			    Player.self.inLargeState)
			{
				Dead();
			}else{
				Player.self.SetHurt();
				
				// Disabling both colliders stops the same obstacle from hurting the player again.
				SphereCollider sphereCollider = GetComponent<SphereCollider>();
				if (sphereCollider){
					sphereCollider.enabled = false;
				}
				BoxCollider boxCollider = GetComponent<BoxCollider>();
				if (boxCollider){
					boxCollider.enabled = false;
				}
			}
		}
	}
	
	void ShowEffect(){
		GameObject ob =	GameObjectPoolTools.Instance.ShowGameObject(_deadEffectObj,
			                                                   transform.position);
		
		GameObjectPoolTools.Instance.DelayDestroy(1.5f, ob);
	}
	
	public void Dead(){
		ShowEffect();
		
		//销毁小怪
		Destroy(gameObject);
		// Destroy only takes effect at the end of the frame, so this score award and the sound
		// still run.
		Data.self.spawnScoreAddEffectByNum(50);
		
		// Integer Random.Range excludes its upper bound, so idx stays inside the clip array.
		if (_collideAcs.Length > 0){
			int idx = Random.Range(0, _collideAcs.Length);
			Data.self.SetPlayEffectAC(_collideAcs[idx]);
		}
	}
}
