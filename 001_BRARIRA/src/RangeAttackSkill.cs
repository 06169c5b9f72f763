/*
 * Deals area damage around the parent Biont every attackCd seconds. It hits enemies when owned by
 * the player and players when owned by an enemy. Damage is fixed on each enable from the level
 * and, for the player, from weapon attack.
 */
using UnityEngine;

public class RangeAttackSkill : MonoBehaviour {
	public enum SelfType:int
	{
		Player,
		Enemy
	}
	public SelfType selfType;
	private Biont parentBiont;
	private LayerMask attackTargetLayerMask;
	
	public AudioClip hitAC;
	
	public int attackBase;
	public int attackAddWithLevel;
	private int attack;
	public float attackRadius;
	public float attackCd;
	private float curAttackCdTime;
	
	public float weaponAttackMultiple = 1f;
	
	void Awake()
	{
		parentBiont = GetComponentInParent<Biont>();
		if(selfType == SelfType.Player)
		{
			attackTargetLayerMask = Data.self.enemyLayerMask;
		}
		else if(selfType == SelfType.Enemy)
		{
			attackTargetLayerMask = Data.self.playerLayerMask;
		}
	}
	
	void OnEnable()
	{
		if(selfType == SelfType.Player)
		{
			// Example: base 10, 2 per level, level 5, weapon attack 7 and multiple 1.5 give 10 +
			// 10 + (int)10.5 = 30.
			attack = attackBase + attackAddWithLevel * Data.self.savePlayers[Player.self.id].level + (int)(Player.self.curWeaponAttack * weaponAttackMultiple);
		}
		else if(selfType == SelfType.Enemy)
		{
			attack = attackBase + attackAddWithLevel * Data.self.curEnemyLevelI;
		}
	}
	
	void Update()
	{
		// The cooldown is an absolute TimeMgr timestamp that starts at zero, so the first Update
		// attacks at once.
		if(curAttackCdTime <= TimeMgr.time)
		{
			curAttackCdTime = attackCd + TimeMgr.time;
			
			Collider[] colliders = Physics.OverlapSphere(parentBiont.myTF.position, attackRadius, attackTargetLayerMask);
			for(int i = 0; i < colliders.Length; i++)
			{
				colliders[i].GetComponent<Biont>().SetReceiveAttack(Tool.GetAddRandom(attack), Vector3.zero);
				// Sound and shake repeat for every collider hit in the same tick.
				if(hitAC != null)
					Data.self.SetPlayEffectAC(hitAC);
				if(CameraMove.self != null)
				{
					CameraMove.self.shakeScreen();
				}
				else if(CameraMgr.self != null)
				{
					CameraMgr.self.SetShake();
				}
			}
		}
	}
}
