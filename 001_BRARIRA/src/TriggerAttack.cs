/*
 * Deals contact damage to the player: attackBase plus addAttackWithLevel per enemy level; e.g. 5,
 * 2 and level 3 give 11. isStarted skips the first OnEnable, which runs before Start, and later
 * enables recompute the value.
 */
using UnityEngine;

public class TriggerAttack : MonoBehaviour {
	
	public int attackBase;
	public int addAttackWithLevel;
	private int curAttack;
	private bool isStarted;
	
	void OnEnable(){
		if(isStarted == true){
			SetInit();
		}
	}
	
	void Start(){
		isStarted = true;
		SetInit();
	}
	
	void SetInit(){
		curAttack = attackBase + addAttackWithLevel * Data.self.curEnemyLevelI;
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == Data.self.playerLayer){
			other.GetComponent<Player>().SetReceiveAttack(curAttack, Vector3.zero);
		}
	}
}
