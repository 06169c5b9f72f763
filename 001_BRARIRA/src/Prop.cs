/*
 * Implements a pickup or trigger zone. When a collider on the player layer enters it, it applies
 * one effect chosen by propEnum, mostly through the Player and Data singletons. It then plays
 * effectAC if one is set and, by default, destroys itself. Start registers effectObj with a pool
 * controller under the object's name so the spawned effects can be reused.
 */
using UnityEngine;

public class Prop : MonoBehaviour
{
	public PropEnum propEnum;
	public float effectRadius;
	public GameObject effectObj;
	public AudioClip effectAC;
	/// <summary>
	/// True makes the prop fire once. False leaves it in place to fire again on each later entry.
	/// </summary>
	public bool destroyedAfterTrigger = true;
	public float _scaleMultiple = 1.0f;
	/// <summary>
	/// speedOfAcce and _speedUpTime are read by the AccelerateArea and SpeedUp_Big_Area cases.
	/// _jumpSpeed is read by the three jump cases. _speed is read only by ChangeSpeed.
	/// </summary>
	public float speedOfAcce = 15;
	public float _speedUpTime = 5;
	public float _jumpSpeed = 17;
	public float _speed = 6;

	void Start ()
	{
		if (effectObj) {
			GameObjectPoolController.AddEntry (effectObj.name, effectObj, 10, 15);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.layer == Data.self.playerLayer) {
			SetEffect ();

			// SetEffect has already run by this point, so the effect and its sound happen even
			// when the prop is removed.
			if (destroyedAfterTrigger) {
				Destroy (gameObject);
			}
		}
	}

	void ShowEffect()
	{
		GameObject obj = GameObjectPoolTools.Instance.ShowGameObject (effectObj, transform.position);
		// The pooled effect instance is handed back 1.5 seconds after it is shown.
		GameObjectPoolTools.Instance.DelayDestroy(1.5f, obj);
	}

	void SetEffect ()
	{
		switch (propEnum) {
		case PropEnum.Shield:
			Player.self.SetShieldBuff ();
			break;

		case PropEnum.Bomb:
			// Every enemy inside effectRadius gets effectObj spawned at its position and is killed
			// by passing int.MaxValue as damage, with no knockback.
			Collider[] enemyColliders = Physics.OverlapSphere (transform.position, effectRadius, Data.self.enemyLayerMask);
			for (int i = 0; i < enemyColliders.Length; i++) {
				Data.self.objectPool.SetSpawn (effectObj, enemyColliders [i].transform.position, Quaternion.identity);
				enemyColliders [i].GetComponent<Enemy> ().SetReceiveAttack (int.MaxValue, Vector3.zero);
			}

			Collider[] dangerColliers = Physics.OverlapSphere (transform.position, effectRadius, Data.self.triggerLayerMask);
			// This second sweep uses the trigger layer. Only colliders tagged DangerProp are
			// ended; any other trigger in range is left alone.
			for (int i = 0; i < dangerColliers.Length; i++) {
				if (dangerColliers [i].CompareTag ("DangerProp")) {
					Data.self.objectPool.SetSpawn (effectObj, dangerColliers [i].transform.position, Quaternion.identity);
					dangerColliers [i].GetComponent<SceneProp> ().SetDead ();
				}
			}
			break;

		case PropEnum.ChangeCoin:
			Player.self.SetConvertCoinBuff ();
			break;

		case PropEnum.Hp:
			Player.self.SetRecoverHp (0.35f);
			break;

		case PropEnum.Magnet:
			Player.self.SetMagnetBuff ();
			break;

		case PropEnum.Tortoise:
			Player.self.SetJumpOfTortoiseProp ();
			break;

		case PropEnum.AccelerateArea:
			// A player who is mid-roll has that roll stopped before the acceleration starts.
			if (Player.self.curStateType == Player.StateType.RollLoop) {
				Player.self.SetAheadStopSpring ();
			}
			Player.self.SetBeginAccelerate (speedOfAcce, _speedUpTime);
			// The dash voice line plays on about half of the pickups.
			if (Random.value < 0.5f)
				Data.self.SetPlayeSpeakAcOnece (MusicMgr.instance.fightClips [(int)FightClips.冲刺1]);
			break;

		case PropEnum.JumpOncePlatform:
			Player.self.SetPlayerJumpWithProp (_jumpSpeed);
			break;

		case PropEnum.JumpOnceFlower:
			Player.self.SetPlayerJumpWithProp (_jumpSpeed);
			PropOpenFlower propOpenFlower = GetComponent<PropOpenFlower> ();
			// The jump above happens either way, but the flower, effect and score need the
			// PropOpenFlower component.
			if (propOpenFlower) {
				propOpenFlower.ShowFlower ();
				ShowEffect ();
				Data.self.spawnScoreAddEffectByNum (50);
			}
			break;
		case PropEnum.Balloon:
			ShowEffect ();
			Data.self.spawnScoreAddEffectByNum (50);
			break;
		case PropEnum.tiantianquan:
			// The count is saved immediately rather than at the end of the run.
			Data.self.donutCount++;
			Data.self.SetSaveData ();
			ShowEffect ();

			break;
		case PropEnum.Cloud:
			Player.self.SetPlayerJumpWithProp (_jumpSpeed);
			PropCloud pc = GetComponent<PropCloud> ();
			if (pc) {
				pc.ShowColorCloud ();
				Data.self.spawnScoreAddEffectByNum (50);
			}
			break;
		case PropEnum.SpeedUp_Big_Area:
			Player.self.SetActiveRainbowEffect (false);
			Player.self.SpeedUpAndBig (speedOfAcce, _scaleMultiple, _speedUpTime);
			break;
		case PropEnum.Portal:
			// Portal has no effect of its own here beyond the shared sound below and the
			// destruction.
			break;

		case PropEnum.ChangeSpeed:
			Player.self.ChangeSpeed (_speed);
			break;
		}
		// This runs after every case.
		if (effectAC != null) {
			Data.self.SetPlayEffectAC (effectAC);
		}
	}

	public enum PropEnum
	{
		Shield,
		Bomb,
		ChangeCoin,
		Hp,
		Magnet,
		Tortoise,
		AccelerateArea,
		JumpOncePlatform,
		JumpOnceFlower,
		Balloon,
		Cloud,
		SpeedUp_Big_Area,
		Portal,
		ChangeSpeed,
		tiantianquan
	}
}
