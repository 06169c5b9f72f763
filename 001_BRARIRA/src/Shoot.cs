/*
 * Handles a pooled projectile's hits according to its _shootType. Player, pet and magic bullets
 * strike enemies, obstacles or bosses, enemy bullets hurt the player, and goblin coins add a coin.
 * A hit usually sends the object back to its pool through its Poolable component instead of
 * destroying it, and leaving the screen does the same. Becoming visible re-enables the script.
 * Weapon sets _shootType on each instance it fires.
 */
using UnityEngine;
using System.Collections;

public class Shoot : MonoBehaviour {
	
	public ShootType _shootType;
	
	public GameObject _deadEffect;
	public AudioClip _deadAc;
	public int demage = 1;

	// Use this for initialization
	void Start () {
		// Registering the death effect with the pool lets Dead and MagicAttackEnemy draw it from
		// there.
		if(_deadEffect){
			GameObjectPoolController.AddEntry(_deadEffect.name,_deadEffect,5,10);
		}
	}
	
	void OnBecameVisible(){
		enabled = true;
	}
	
	void OnBecameInvisible(){
		Poolable poolableComponent = transform.GetComponent<Poolable>();
		// Recycles bullets that leave the screen without hitting anything.
		if (poolableComponent) GameObjectPoolController.Enqueue(poolableComponent);
		this.enabled = false;
	}
	
	IEnumerator DelayDestroy(){
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
	}
	
	void OnTriggerEnter(Collider otherCollider){
		switch(_shootType){
			case ShootType.PLAYER_BULLET:
				if (otherCollider.gameObject.layer == Data.self.enemyLayer){
					AttackEnemy(otherCollider.gameObject);
				}
				if (otherCollider.gameObject.layer == Data.self.bossLayer){
					AttackBoss(otherCollider.gameObject);
				}
			break;
			case ShootType.ENEMY_BULLET:
				if (otherCollider.gameObject.layer == Data.self.playerLayer){
					AttackPlayer(otherCollider.gameObject);
				}
			break;
			case ShootType.PET_BULLET:
				if (otherCollider.gameObject.layer == Data.self.enemyLayer){
					AttackObstcale(otherCollider.gameObject);
				}
			break;
			case ShootType.MAGIC_BULLET:
				if (otherCollider.gameObject.layer == Data.self.bossLayer){
					AttackBoss(otherCollider.gameObject);
				}else{
					// Any non-boss layer lands here, and MagicAttackEnemy checks for the enemy
					// layer itself.
					MagicAttackEnemy(otherCollider.gameObject);
				}
			break;
		}
	}
	void OnCollisionEnter(Collision other) {
		
		switch(_shootType){
		// Goblin coins pay one coin and are recycled when they touch the player.
		case ShootType.GOBLIN_COIN:
			if (other.gameObject.layer == Data.self.playerLayer){
				Poolable poolableComponent = transform.GetComponent<Poolable>();
				if (poolableComponent) GameObjectPoolController.Enqueue(poolableComponent);
				Player.self.SetAddCoin(1);
			}
		break;
		case ShootType.ENEMY_BULLET :
			if (other.gameObject.layer == Data.self.playerLayer){
				// Enemy bullets hurt the player only through this collision path; the trigger path
				// in AttackPlayer just recycles the bullet.
				Dead();
				Player.self.SetHurt();
			}
		break;
		}
		
	}
	
	void AttackEnemy(GameObject enemy){
		if (Data.self.curGameMode == GameMode.SPRINT){
			// Expects the enemy to carry a Biont, and a hit counts only in SPRINT mode.
			Biont b = enemy.GetComponent<Biont>();
			b.SetReceiveAttack(1,new Vector3(1,1,1));
			
			Poolable poolableComponent = transform.GetComponent<Poolable>();
			if (poolableComponent) GameObjectPoolController.Enqueue(poolableComponent);
		}
	}
	
	void Dead(){
		Poolable poolableComponent = transform.GetComponent<Poolable>();
		if (poolableComponent) GameObjectPoolController.Enqueue(poolableComponent);
		if (_deadEffect){
			GameObject ob =	GameObjectPoolTools.Instance.ShowGameObject(_deadEffect,
			                                                   transform.position);
			
			GameObjectPoolTools.Instance.DelayDestroy(1.5f, ob);
		}
		if (_deadAc){
			Data.self.SetPlayEffectAC(_deadAc);
		}
	}
	
	void AttackBoss(GameObject boss){
		Dead();
	}
	
	void MagicAttackEnemy(GameObject enemy){
		if (Data.self.curGameMode == GameMode.SPRINT){
			if (enemy.layer == Data.self.enemyLayer){
				Enemy_new enemy_new = enemy.GetComponent<Enemy_new>();
				// If an Enemy_new refuses the magic hit, the bullet keeps flying. An enemy without
				// Enemy_new still uses up the bullet.
				if(enemy_new != null && !enemy_new.MagicAttackByPlayer()){
					return;
				}
			
				Poolable poolableComponent = transform.GetComponent<Poolable>();
				if (poolableComponent) GameObjectPoolController.Enqueue(poolableComponent);
				
				if (_deadEffect){
					// The effect appears 1.2 units along x from the bullet.
					GameObject ob =	GameObjectPoolTools.Instance.ShowGameObject(_deadEffect,
					                                                   transform.position + new Vector3(1.2f,0,0));
					
					GameObjectPoolTools.Instance.DelayDestroy(1.5f, ob);
				}
			}
		}
	}
	
	void AttackPlayer(GameObject palyer){
		if (Data.self.curGameMode == GameMode.SPRINT){
			Poolable poolableComponent = transform.GetComponent<Poolable>();
			if (poolableComponent) GameObjectPoolController.Enqueue(poolableComponent);
		}
	}
	
	void AttackObstcale(GameObject obj){
		if (Data.self.curGameMode == GameMode.SPRINT){
			
			Poolable poolableComponent = transform.GetComponent<Poolable>();
			if (poolableComponent) GameObjectPoolController.Enqueue(poolableComponent);
			
			// Pet bullets kill the obstacle outright through Obstacle.Dead, which also awards its
			// score.
			Obstacle o = obj.GetComponent<Obstacle>();
			if (o){
				o.Dead();
			}
		}
	}
}
