/*
 * Breakable wall that loses hp to player contact and to non-pet bullets. It hides one bloodObjs
 * marker per lost point and disappears with a pooled effect at zero. How player contact hurts it
 * depends on the sprint or large state and on the selected player id.
 */
using UnityEngine;

public class ReboundProp : MonoBehaviour
{
	public GameObject disappearEffect;

	private int hp = 5;

	public int initHp = 5;

	private int hitCount;

	public GameObject[] bloodObjs;

	public Animator anim;

	private void Start()
	{
		hp = initHp;
		if (anim == null)
		{
			anim = GetComponentInChildren<Animator>();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			// Sprinting or large players break it at once, because initHp damage drives hp to zero
			// or below from any remaining value.
			if (Player.self.curStateType == Player.StateType.Sprint || Player.self.inLargeState)
			{
				SetReceiveDamage(initHp);
			}
			else if (PlayerDataMgr.instance.curTempPlayerId == 0 || PlayerDataMgr.instance.curTempPlayerId == 1)
			{
				// Player ids 0 and 1 bounce off with a growing hitCount, and the third contact
				// breaks it.
				hitCount++;
				Player.self.SetReboundAction(hitCount);
				if (hitCount >= 3)
				{
					SetReceiveDamage(initHp);
				}
				else
				{
					anim.SetTrigger("StateI");
				}
			}
			else
			{
				Player.self.SetReboundSpecialLogic();
				SetReceiveDamage(initHp);
			}
		}
		else if (other.gameObject.layer == LayerMask.NameToLayer("Bullet") && other.gameObject.GetComponent<Shoot>()._shootType != ShootType.PET_BULLET)
		{
			Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.撞墙]);
			SetReceiveDamage(1);
		}
	}

	private void SetDisappear()
	{
		Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.墙碎]);
		base.gameObject.SetActive(false);
		if (disappearEffect != null)
		{
			UIObjectPool.instance.GetObjectByName(disappearEffect, null, true, false, base.transform.position, true);
		}
	}

	/// <summary>
	/// bloodObjs is indexed by the remaining hp. With initHp 5 and five markers, a bullet leaves hp
	/// 4 and hides bloodObjs[4]. A full hit from 5 leaves 0, hides bloodObjs[0] and disappears.
	/// Negative hp skips the hide.
	/// </summary>
	private void SetReceiveDamage(int num)
	{
		hp -= num;
		if (hp >= 0 && hp < bloodObjs.Length)
		{
			anim.SetTrigger("StateI");
			bloodObjs[hp].SetActive(false);
		}
		if (hp <= 0)
		{
			SetDisappear();
		}
	}
}
