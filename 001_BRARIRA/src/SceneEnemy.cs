/*
 * An Enemy whose hp, attack and coin count come from levels at Data.self.curEnemyLevelI, read once
 * in Start. Each hit pushes the body, adds to the player's combo and spawns hurt effects. At zero
 * hp it enters Dead; once the Dead clip ends it drops coins, plays deadEffect, then destroys
 * itself. Touching the player deals curAttack unless the enemy is dead or of type STAR.
 */
using UnityEngine;
using BRARIRA.EditorTool;

public class SceneEnemy : Enemy {
	
	[System.Serializable]
	public class LevelClass{
		public int maxHp;
		public int attack;
		public int coinNum;
	}
	public LevelClass[] levels;
	
	private int curHp;
	private int curAttack;
	private Rigidbody myRigidbody;
	private CapsuleCollider myCC;

	public enum StateType{
		Idle = 0,
		Dead = 1,
	}
	private StateType curStateType;
	
	public Effect deadEffect;
	private bool isWaitDead;
	
	public GameObject[] hurtEffectObjs;//受伤时候的effect 例如漫画里copy出来的
	public enum EnemyType {NORMAL = 0, FLY = 1, STAR=2} //FLY：飞行   STAR:免疫物理攻击  类型
	[SerializeField]
	public EnemyType _curEnemyTYpe = EnemyType.NORMAL;// 敌人类型
	
	void Awake(){
		myTF = transform;
		myAnimator = GetComponentInChildren<Animator>();
		myRigidbody = GetComponent<Rigidbody>();
		myCC = GetComponent<CapsuleCollider>();
	}
	
	void Start(){
		curLevelI = Data.self.curEnemyLevelI;
		// levels needs an entry at the current enemy level, or this indexing throws.
		curHp = levels[curLevelI].maxHp;
		curAttack = levels[curLevelI].attack;
		isWaitDead = false;
		// The collider center is scaled by local x only. Update adds it to the position each frame
		// as bodyCenterV3, where hurt effects spawn.
		capsuleColliderCenterV3 = myCC.center * myTF.localScale.x;
	}
	
	private Vector3 capsuleColliderCenterV3;
	void Update(){
		if(Data.self == null){
			return;
		}
		
		bodyCenterV3 = myTF.position + capsuleColliderCenterV3;

		SetCheckState();

		SetShadow();
	}
	
	void OnTriggerEnter(Collider other){
		// A STAR enemy deals no contact damage here.
		if(curStateType == StateType.Dead || _curEnemyTYpe == EnemyType.STAR){
			return;
		}

		if(other.gameObject.layer == Data.self.playerLayer){
			other.GetComponent<Player>().SetReceiveAttack(curAttack, Vector3.zero);
		}
	}

	void SetCheckState(){
		curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
		switch(curStateType){
		case StateType.Idle:
			break;
		case StateType.Dead:
			// isWaitDead lets this run once. The callback destroys the object only after
			// deadEffect's last spawn.
			if(isWaitDead && curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Dead")){
				isWaitDead = false;
				SetSpawnRandomCoin(levels[curLevelI].coinNum);
				StartCoroutine(StartSpawnEffect(deadEffect, delegate() {
					Destroy(gameObject);
				}));
			}
			break;
		}
	}

	void SetState(StateType stateType){
		myAnimator.SetInteger("StateI", (int)stateType);
		curStateType = stateType;
	}

	public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit=false){
		if(curStateType == StateType.Dead){
			return;
		}

		// Hp may go below zero; any value at or below 0 leads to Dead. Every accepted hit, the
		// killing one included, adds to the combo.
		curHp -= attack;
		myRigidbody.AddForce(force, ForceMode.Impulse);

		Player.self.SetAddCombo();

		for(int i=0; i<hurtEffectObjs.Length; i++){
			Data.self.objectPool.SetSpawn(hurtEffectObjs[i], bodyCenterV3, Quaternion.identity);
		}

		if(curHp <= 0){
			isWaitDead = true;
			SetState(StateType.Dead);
		}
	}
	/// <summary>
	/// action调用   令         玩家进入巨石范围后播放巨石敌人开始动画
	/// </summary>
	public void PlayStartAnimation(){
		SetState(StateType.Dead);
	}
}
