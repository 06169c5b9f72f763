/*
 * Fires pooled projectiles in a pattern chosen by _curAtkType. Update turns a set _attacking flag,
 * from Attacking or the P key, into one attack and clears the flag. Each pattern ends in Shoot,
 * which dequeues a bullet, places and aims it, and stamps it with _shootType.
 */
using UnityEngine;
using System.Collections;

public class Weapon : MonoBehaviour {
	public AtkType _curAtkType;
	public Transform _shootPrebab;                  // Projectile prefab for shooting
	public float _shootRate = 0.25f;
	public float _shootSpeed = 1f;
	public float _shootCooldown;
	private bool _attacking;
	public int _shootCountOnece;
	public ShootType _shootType;
	private string PoolKey;
	
	public Vector3[] bullet_Shot_Offsets;
	
	public Vector3 bullet_Dispersive_OffsetsPos;
	public Vector3 bullet_DIspersive_OffsetsEuler;
	
	// Use this for initialization
	void Start () {
		if (_shootPrebab){
			PoolKey = _shootPrebab.name;
			// Pools are keyed by prefab name, so weapons that share a prefab share one pool and
			// only the first creates it.
			bool createdNewEntry = GameObjectPoolController.AddEntry(PoolKey, _shootPrebab.gameObject, 14, 15);
			if (createdNewEntry) {
				GameHelper.PrintLog(this, "Pre-populating pool");
			} else {
				GameHelper.PrintLog(this, "Pool already configured");
			}
		}
		
		_shootCooldown = 0;
	}
	
	void Update(){
		if (Input.GetKeyDown(KeyCode.P)){
			_attacking = true;
		}
		if (_attacking){
			_attacking = false;
			switch(_curAtkType){
			case AtkType.ATTACK_NORMAL:
				Attack1(false);
				break;
			case AtkType.ATTACK_ONE_WAVE:
				Attack2();
				break;
			case AtkType.ATTACK_BASKETBALL:
				Attack3();
				break;
			case AtkType.ATTACK_SHOT:
				Attack4();
				break;
			case AtkType.ATTACK_DISPERSIVE:
				SetAttackDispersive();
				break;
			}
		}
	}
	
	
	public void Attack1(bool isEnemy){
		// The cooldown counts down only while Attack1 keeps being called. With _shootRate 0.25 at
		// 60 calls a second, it fires about every 15 calls.
		if (_shootCooldown > 0){
			_shootCooldown -= Time.deltaTime;
		}
		
		if (CanAttack){
			Shoot();
		}
	}
	public void Attack2(){
		StartCoroutine(SetAttack2());
	}
	IEnumerator SetAttack2()
	{
		// After a 0.1 s wait the burst fires _shootCountOnece shots _shootRate apart. For example,
		// 3 shots at 0.25 put the third at 0.6 s.
		yield return new WaitForSeconds(0.1f);
		for(int i = 0; i < _shootCountOnece ; i++){
			Shoot();
			yield return new WaitForSeconds(_shootRate);
		}
	}
	public void Attack3(){
		Attack2();
	}
	public void Attack4(){
		// Uses offset slots 0 to 2, so bullet_Shot_Offsets needs at least three entries.
		for ( int i = 0 ; i < 3 ; ++ i){
			Shoot(i);
		}
	}
	public void SetAttackDispersive(){
		StartCoroutine(SetDelayAttackDispersive());
	}
	IEnumerator SetDelayAttackDispersive(){
		for ( int i = 0 ; i < _shootCountOnece ; ++ i){
			Shoot(0);
			yield return new WaitForSeconds(_shootRate);
		}
	}
	
	public void Shoot(int bulletindex = 0){
		_shootCooldown = _shootRate;
		Poolable shootInstance = GameObjectPoolController.Dequeue(PoolKey);
		if ( _curAtkType == AtkType.ATTACK_SHOT ){
			shootInstance.transform.position = transform.position + bullet_Shot_Offsets[bulletindex];
		}else if ( _curAtkType == AtkType.ATTACK_DISPERSIVE ){
			// Float Random.Range covers 0 to the y offset inclusive, so the bullet starts anywhere
			// in that band above the weapon.
			float offsetY = Random.Range(0, bullet_Dispersive_OffsetsPos.y );
			shootInstance.transform.position = new Vector3(transform.position.x, transform.position.y + offsetY, transform.position.z );
		}else{
			shootInstance.transform.position = transform.position;
		}
		
		shootInstance.gameObject.SetActive(true);
		
		Shoot shoot = shootInstance.gameObject.GetComponent<Shoot>();
		if (shoot != null){
			shoot._shootType = _shootType;
		}
		
		Move move = shootInstance.gameObject.GetComponent<Move>();
		if (move != null){
			if ( _curAtkType == AtkType.ATTACK_BASKETBALL ){
				
				move._direction = transform.forward;
				move.transform.rotation = transform.rotation;
				move.ShootOnce(Vector3.Normalize(transform.forward) * _shootSpeed);
			}else if ( _curAtkType == AtkType.ATTACK_SHOT ){
				
				move._direction = transform.forward;
				move.transform.rotation = transform.rotation;
				move.ShootOnce(Vector3.Normalize(transform.forward) * _shootSpeed);
			}else if ( _curAtkType == AtkType.ATTACK_DISPERSIVE ){
				float offsetEulerX = Random.Range(-bullet_DIspersive_OffsetsEuler.x, bullet_DIspersive_OffsetsEuler.x );
				// The weapon's rotation is replaced with a random pitch within plus or minus the x
				// angle, and the velocity follows that pitched forward.
				shootInstance.transform.eulerAngles = new Vector3(offsetEulerX, 0,0);
				move._direction = transform.forward;
			move.ShootOnce(Vector3.Normalize(shootInstance.transform.forward) * _shootSpeed);
			}else {
				move._direction = transform.forward;
				move.transform.rotation = transform.rotation;
				move._speedMultiple = _shootSpeed;
			 }
		}
	}
	
	public bool CanAttack{
		get{
			return _shootCooldown <= 0f;
		}
	}
	
	public void Attacking(bool attacking = true){
		_attacking = attacking;
		if (!_attacking){
			// Stopping resets the cooldown, so the next Attack1 fires at once.
			_shootCooldown = 0;
		}
	}
	
	//设置武器朝向
	public void SetWeaponLookTarget(GameObject target)
	{
		// Keeping its own x means the weapon turns only within the y-z plane toward the target.
		transform.LookAt(new Vector3(transform.position.x, target.transform.position.y, target.transform.position.z));
	}
}
