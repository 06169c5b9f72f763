/*
 * Builds enemies, bullets, skills, spawners and pets from bare GameObjects inside level 1. It
 * checks their effects on the combo count, chapter score, hp pips and coin count. Each test first
 * calls SetIdleState on the role and places objects relative to it through Ahead. It then runs
 * engine time in set steps and asserts on the shared Data and PlayerDataMgr state. Objects with
 * scripts are mostly built inactive through Off and switched on only after every field is set.
 * Spawned copies are counted by the template's name prefix.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J15_CombatTest : LevelTest
{
	/// <summary>A bullet of the given kind at the position, moving with the velocity.</summary>
	static Shoot Bullet(ShootType kind, Vector3 position, Vector3 velocity, bool trigger = true)
	{
		// The body has no gravity, so the given velocity carries the bullet in a straight line. A
		// zero velocity leaves it where it was placed, which is how hits are landed on an enemy at
		// its own position.
		GameObject g = Lay("Bullet", position, layer: "Bullet");
		g.AddComponent<Rigidbody>().useGravity = false;
		g.GetComponent<Rigidbody>().velocity = velocity;
		g.AddComponent<SphereCollider>().radius = 0.2f;
		// Passing trigger false gives a solid collider, as the enemy bullet in the first test
		// uses.
		g.GetComponent<SphereCollider>().isTrigger = trigger;
		Shoot s = g.AddComponent<Shoot>();
		s._shootType = kind;
		return s;
	}

	/// <summary>
	/// An Obstacle on the enemy layer with an empty collision clip list and a plain effect object,
	/// which the pet checks expect to break for 50 points.
	/// </summary>
	static Obstacle Rock(Vector3 position)
	{
		GameObject rock = Lay("Obstacle", position, layer: "Enemy");
		rock.AddComponent<SphereCollider>().isTrigger = true;
		Obstacle o = rock.AddComponent<Obstacle>();
		o._curAnimator = rock.AddComponent<Animator>();
		o._deadEffectObj = new GameObject("Effect");
		o._collideAcs = new AudioClip[0];
		return o;
	}

	/// <summary>
	/// Matches by name prefix and skips the template itself, so copies named like M0(...) are
	/// counted. Any other object whose name starts the same way would be counted too.
	/// </summary>
	static int Count(GameObject template)
	{
		return Object.FindObjectsOfType<Transform>().Count(t => t.gameObject != template && t.name.StartsWith(template.name));
	}

	/// <summary>
	/// Inactive coins are left out of the count.
	/// </summary>
	static int Coins()
	{
		return Object.FindObjectsOfType<Coin>().Count(c => c.gameObject.activeInHierarchy);
	}

	/// <summary>A flying bullet as its prefab holds it: a small trigger box and a body without gravity.</summary>
	static Bullet0 Flying(Vector3 position, float speed)
	{
		GameObject g = Lay("Bullet0", position, layer: "Bullet");
		g.AddComponent<Rigidbody>().useGravity = false;
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(0.1f, 0.1f, 0.1f);
		Bullet0 b = g.AddComponent<Bullet0>();
		b.speed = speed;
		return b;
	}

	/// <summary>How far the height of the object swings over the given seconds.</summary>
	static float Sway(Transform t, float seconds)
	{
		// Low and high start at the current height. The loop steps 1/60 s frames for the span, so
		// 0.5 s gives about 30 frames, and returns the range of heights seen.
		float low = t.position.y, high = low;
		for (float s = 0; s < seconds; s += 1f / 60)
		{
			Engine.Frame(1f / 60);
			low = System.Math.Min(low, t.position.y);
			high = System.Math.Max(high, t.position.y);
		}
		return high - low;
	}

	[Fact]
	public void J15_bullets_kill_an_enemy_that_drops_coins_enemy_bullets_hurt_and_the_pet_shoots_obstacles()
	{
		p.SetIdleState();
		// An enemy with 2 hp that drops 3 coins. The test expects each player bullet to take 1 hp,
		// so the first bullet leaves the enemy alive and raises the combo, and the second kills
		// it.
		SceneEnemy enemy = Enemy(Ahead(6, 0), 2, 3);
		Engine.Run(0.1f);
		int combo = Data.self.curComboNum, coins = Coins();
		Bullet(ShootType.PLAYER_BULLET, enemy.transform.position, Vector3.zero);
		Engine.Run(1.5f);
		Assert.True(enemy != null);
		Assert.Equal(combo + 1, Data.self.curComboNum);
		Bullet(ShootType.PLAYER_BULLET, enemy.transform.position, Vector3.zero);
		Engine.Run(1.5f);
		Assert.True(enemy == null);
		// For a coinNum of 3, the newly active coins must number between 3 and 6.
		Assert.InRange(Coins() - coins, 3, 6);

		int hp = PlayerDataMgr.instance.hpShowNum;
		// A solid enemy bullet starting 3 ahead and moving back at 10 a second reaches the role
		// within the 0.5 s run.
		Bullet(ShootType.ENEMY_BULLET, Ahead(3), new Vector3(0, 0, -10), false);
		Engine.Run(0.5f);
		Assert.Equal(hp - 1, PlayerDataMgr.instance.hpShowNum);
		// Enemy contact hurts as a hit does, once the 2 s after the last hit are over.
		Engine.Run(2);
		// An enemy placed on the role's own position checks contact damage, which leaves hp two
		// pips below the start.
		SceneEnemy touching = Enemy(p.transform.position, 2);
		Engine.Run(0.2f);
		Assert.Equal(hp - 2, PlayerDataMgr.instance.hpShowNum);
		Object.Destroy(touching.gameObject);

		// The pet shoots what is in its range on the enemy layer: an obstacle breaks for 50 points.
		Object.Instantiate(Resources.Load<GameObject>("Prefabs/Pet0"));
		// Up to 5 s is allowed for the loaded pet's shots to break the rock.
		Obstacle o = Rock(Ahead(5, 3));
		int score = Data.self.curChapterScore;
		Assert.True(RunUntil(() => o == null, 5));
		Assert.Equal(score + 50, Data.self.curChapterScore);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J15_enemy_new_turns_into_an_animal_for_score_and_the_goblin_keeps_ahead_throwing_coins()
	{
		p.SetIdleState();
		// Built inactive so that every field is set before the enemy's scripts wake on
		// SetActive(true).
		GameObject g = Off("EnemyNew", null, "Enemy");
		g.transform.position = Ahead(8);
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(2, 2, 2);
		Enemy_new e = g.AddComponent<Enemy_new>();
		e._normalObj = Off("Normal", g);
		e._normalObj.SetActive(true);
		e._animator = e._normalObj.AddComponent<Animator>();
		// Each entry is name:condition:length, and length defaults to 1, so Start and Hurt last
		// 0.5 s and Idle and Dead last 1 s.
		e._animator.states = States("Start:state=1:0.5 Idle:state=2 Dead:state=3 Hurt:state=4:0.5");
		GameObject animals = Off("Animals", g);
		animals.AddComponent<Rigidbody>().useGravity = false;
		e._heartObj = Off("Heart", animals);
		e._changeObj = new[] { Off("A0", animals), Off("A1", animals), Off("A2", animals) };
		e._effectSmok = Off("Smoke", g);
		e._hp = 2;
		g.SetActive(true);
		// Waits for the Start clip to give way to Idle before the first shot.
		Assert.True(RunUntil(() => e._animator.state == "Idle", 2));

		// Two magic hits: the first hurts, the second kills and the enemy turns into one of the animals.
		Bullet(ShootType.MAGIC_BULLET, g.transform.position, Vector3.zero);
		Engine.Run(0.1f);
		Assert.Equal("Hurt", e._animator.state);
		Assert.True(RunUntil(() => e._animator.state == "Idle", 2));
		Bullet(ShootType.MAGIC_BULLET, g.transform.position, Vector3.zero);
		Engine.Run(1);
		Assert.False(e._normalObj.activeSelf);
		// The index of the single animal shown. Its number is index + 1, so animal 0 scores 100
		// and animal 2 scores 300.
		int animal = System.Array.FindIndex(e._changeObj, a => a.activeSelf);
		Assert.True(animals.activeSelf && animal >= 0 && e._changeObj.Count(a => a.activeSelf) == 1);

		// Running into it collects the animal for 100 x its number; it then flies to the camera and goes.
		int score = Data.self.curChapterScore;
		// Puts the role back into motion so that it runs into the animal.
		p.ResetToMoveState();
		Assert.True(RunUntil(() => e._heartObj.activeSelf, 2));
		Assert.Equal(score + 100 * (animal + 1), Data.self.curChapterScore);
		Assert.True(RunUntil(() => animals == null, 4));

		// The goblin wakes within 11, keeps 10 ahead of the role, throws every 2 s; its coins add to the role's.
		GameObject root = Off("GoblinRoot");
		root.transform.position = Ahead(10.5f, 0);
		GameObject gob = Off("Goblin", root);
		gob.SetActive(true);
		Goblin goblin = gob.AddComponent<Goblin>();
		goblin._curAnimator = gob.AddComponent<Animator>();
		goblin._curAnimator.states = States("Run:State=2 Throw:State=3:0.5");
		GameObject gun = Off("Gun", gob);
		gun.SetActive(true);
		gun.transform.localPosition = new Vector3(0, 1, 0);
		// Turned 180 degrees about y, so the gun's forward points back along -z toward the role.
		gun.transform.localEulerAngles = new Vector3(0, 180, 0);
		goblin._coinWeapon = gun.AddComponent<Weapon>();
		goblin._coinWeapon._shootPrebab = SolidBullet("GoblinCoin");
		goblin._coinWeapon._shootType = ShootType.GOBLIN_COIN;
		goblin._coinWeapon._shootRate = 0;
		root.SetActive(true);
		int coins = Data.self.curCoin, throws = 0;
		string last = "";
		// Steps 1/30 s frames for 5.2 s and counts each entry into Throw. ThrowCoin is sent at
		// each of those entries, so coins thrown equal throws counted.
		for (float t = 0; t < 5.2f; t += 1f / 30)
		{
			Engine.Frame(1f / 30);
			string now = goblin._curAnimator.state;
			if (now == "Throw" && last != "Throw")
			{
				throws++;
				gob.SendMessage("ThrowCoin");
			}
			last = now;
		}
		// 5.2 s covers two 2 s throw periods but not a third, so two coins reach curCoin.
		Assert.Equal(2, throws);
		Assert.Equal(p.transform.position.z + 10, root.transform.position.z, 0.5f);
		Assert.Equal(coins + 2, Data.self.curCoin);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J15_skills_hit_in_range_by_their_attack_spawn_on_schedule_and_heal_and_pet_new_shoots_what_is_in_range()
	{
		p.SetIdleState();
		SceneEnemy near = Enemy(Ahead(2, 0), 4, 1), far = Enemy(Ahead(6, 0), 1);
		Engine.Run(0.1f);
		int combo = Data.self.curComboNum;
		GameObject s = Off("RangeSkill", p.gameObject);
		RangeAttackSkill r = s.AddComponent<RangeAttackSkill>();
		// An attack of 2 against near's 4 hp means two strikes, one per 1 s cooldown, before near
		// dies. Far, 6 ahead, lies beyond the radius of 3 and must survive.
		r.attackBase = 2;
		r.weaponAttackMultiple = 0;
		r.attackRadius = 3;
		r.attackCd = 1;
		s.SetActive(true);
		Engine.Run(0.2f);
		Assert.Equal(combo + 1, Data.self.curComboNum);
		Engine.Run(1);
		Assert.Equal(combo + 2, Data.self.curComboNum);
		Assert.True(RunUntil(() => near == null, 3));
		Assert.True(far != null);
		// Switched off so that the range skill stops striking during the later parts.
		s.SetActive(false);

		// Spawn skill: the first spawn at once, the delayed one 0.5 s later; the role is lifted without gravity, then let go.
		GameObject mark = Off("Mark");
		GameObject k = Off("SpawnSkill", p.gameObject);
		SpawnSkill sk = k.AddComponent<SpawnSkill>();
		// Both spawns use the same template, so Count(mark) reads 1 at once and 2 after the 0.5 s
		// delay.
		sk.spawns = new[] { new SpawnSkill.Spawn { Objs = new[] { mark } }, new SpawnSkill.Spawn { Objs = new[] { mark }, delayTime = 0.5f, addPointLocalV3 = new Vector3(0, 0, 2) } };
		// The first move lifts the role 2 over 0.2 s and waits 0.6 s before the second move. At
		// 0.4 s the role must therefore sit 2 higher with gravity off.
		sk.moves = new[] { new SpawnSkill.Move { addLocalV3 = new Vector3(0, 2, 0), duration = 0.2f, nextInterval = 0.6f }, new SpawnSkill.Move { duration = 0.2f } };
		sk.rotates = new SpawnSkill.Rotate[0];
		sk.blackCameras = new SpawnSkill.BlackCamera[0];
		sk.FireTime = 1;
		float y = p.transform.position.y;
		k.SetActive(true);
		Assert.Equal(1, Count(mark));
		Engine.Run(0.4f);
		Assert.Equal(y + 2, p.transform.position.y, 0.1f);
		Assert.False(p.myRigidbody.useGravity);
		Engine.Run(0.2f);
		Assert.Equal(2, Count(mark));
		// The skill object must switch itself off within 2 s, and the role's gravity must then be
		// back on.
		Assert.True(RunUntil(() => !k.activeSelf, 2));
		Assert.True(p.myRigidbody.useGravity);

		// The chosen pet's assistant skill heals a share of max hp by the pet's level, once.
		PetDataMgr.instance.curPetId = 0;
		p.curHp = 1;
		GameObject h = Off("Heal", p.gameObject);
		AssistantSkill heal = h.AddComponent<AssistantSkill>();
		heal.selfType = AssistantSkill.SelfType.Pet;
		heal.baseNum = 0.2f;
		heal.addNumWithLevel = 0.1f;
		h.SetActive(true);
		// For example, if maxHp were 10 and the pet level 2, the share would be 0.2 + 0.1 * 2 =
		// 0.4, so hp becomes min(10, (int)(1 + 4)) = 5.
		Assert.Equal(System.Math.Min(p.maxHp, (int)(1 + p.maxHp * (0.2f + 0.1f * (int)Data.self.savePetLevels[(int)Data.self.savePetI]))), p.curHp);
		Assert.False(h.activeSelf);

		// Pet_new: nothing in range, no attack; a rock in range is shot (on its clip's ShootBullet event) and breaks.
		RunUntil(() => p.curIsCollideGround, 3);
		GameObject pg = Off("PetNew", null, "Pet");
		Pet_new pet = pg.AddComponent<Pet_new>();
		pet._curAnimator = pg.AddComponent<Animator>();
		// Attack lasts 0.3 s, Show and UI_Show last 0.5 s, and the four states key on State values
		// 1 to 4.
		pet._curAnimator.states = States("Idle:State=1 Show:State=2:0.5 UI_Show:State=3:0.5 Attack:State=4:0.3");
		pet._attackRange = 8;
		pet._followPositionOffset = new Vector3(0, 1.5f, -1.5f);
		GameObject gun = Off("Gun", pg);
		gun.SetActive(true);
		pet._gun = gun.AddComponent<Weapon>();
		pet._gun._shootPrebab = Resources.Load<GameObject>("Prefabs/PetBullet").transform;
		pet._gun._shootType = ShootType.PET_BULLET;
		pg.SetActive(true);
		// The rock starts 12 ahead, beyond the attack range of 8, so a whole second must pass
		// without an attack. It is then moved to 5 ahead, inside the range.
		Obstacle o = Rock(Ahead(12, 3));
		Engine.Run(1);
		Assert.NotEqual(Pet_new.PET_STATE_TYPE.ATTACK, pet._curState);
		o.transform.position = Ahead(5, 2);
		int score = Data.self.curChapterScore;
		// While polling, ShootBullet is sent whenever the pet is in its attack state. The rock
		// must break within 5 s for 50 points.
		Assert.True(RunUntil(() =>
		{
			if (pet._curState == Pet_new.PET_STATE_TYPE.ATTACK)
			{
				pg.SendMessage("ShootBullet");
			}
			return o == null;
		}, 5));
		Assert.Equal(score + 50, Data.self.curChapterScore);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J15_bullet_spawners_fire_their_steps_and_waves_then_hide_and_split_bullets_split_in_view()
	{
		p.SetIdleState();
		GameObject m0 = Off("M0"), m1 = Off("M1"), m2 = Off("M2");
		GameObject a = Off("SpawnBullet");
		a.transform.position = Ahead(5);
		SpawnBullet sb = a.AddComponent<SpawnBullet>();
		// Two copies per round, 0.3 s apart: the counts read 2, 4 and 6 at 0.4, 0.7 and 1.1 s.
		// That makes three rounds for loopNum 2, after which Hide mode switches the spawner off.
		sb.steps = new[] { new SpawnBullet.Step { randomSpawnObjs = new[] { m0 }, loopNum = 2, delayTime = 0.3f, spawnNum = 2 } };
		sb.autoDestroyMode = AutoDestroyMode.Hide;
		GameObject b = Off("SpawnBullet1");
		SpawnBullet1 s1 = b.AddComponent<SpawnBullet1>();
		// Three copies per wave, with waves 0.5 s apart: 3 by 0.4 s and 6 by 0.7 s. The spawner is
		// off after its two waves.
		s1._Spawns = new[] { new SpawnBullet1.Spawn { WaveNum = 2, WaveInterval = 0.5f, SpawnNum = 3 } };
		s1.SpawnObjs = new[] { m1 };
		GameObject c = Off("SpawnBullet2");
		SpawnBullet2 s2 = c.AddComponent<SpawnBullet2>();
		// A single wave of two copies at scale 2. This spawner is already off by the first check
		// at 0.4 s.
		s2._Spawns = new[] { new SpawnBullet2.Spawn { WaveNum = 1, SpawnNum = 2, LocalScaleV3 = new Vector3(2, 2, 2) } };
		s2.SpawnObjs = new[] { m2 };
		a.SetActive(true);
		b.SetActive(true);
		c.SetActive(true);
		Engine.Run(0.4f);
		Assert.Equal(2, Count(m0));
		Assert.Equal(3, Count(m1));
		Assert.Equal(2, Count(m2));
		Assert.All(Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("M2(")), t => Assert.Equal(2, t.localScale.x));
		Assert.False(c.activeSelf);
		Engine.Run(0.3f);
		Assert.Equal(4, Count(m0));
		Assert.Equal(6, Count(m1));
		Assert.True(a.activeSelf && b.activeSelf);
		Engine.Run(0.4f);
		Assert.Equal(6, Count(m0));
		Assert.False(a.activeSelf || b.activeSelf);

		// A split bullet in view splits after its time; out of view it is whole again.
		GameObject sp = Off("SplitBullet");
		sp.transform.position = Ahead(6);
		// A renderer is added because splitting depends on the bullet being in view.
		sp.AddComponent<MeshRenderer>();
		SplitBullet split = sp.AddComponent<SplitBullet>();
		split._normalBullet = Off("Whole", sp);
		split._normalBullet.SetActive(true);
		// No split effect: the script's checks let it be left out.
		split._splitBullets = new[] { Off("Part0", sp), Off("Part1", sp) };
		split._startSplitTime = 0.5f;
		sp.SetActive(true);
		// 0.4 s falls before the 0.5 s split time, and the next 0.2 s passes it.
		Engine.Run(0.4f);
		Assert.True(split._normalBullet.activeSelf);
		Engine.Run(0.2f);
		Assert.False(split._normalBullet.activeSelf);
		Assert.True(split._splitBullets.All(g => g.activeSelf));
		// Moved 50 behind and 50 below the role, out of view, which must restore the whole bullet.
		sp.transform.position = Ahead(-50, -50);
		Engine.Run(0.1f);
		Assert.True(split._normalBullet.activeSelf);
		Assert.False(split._splitBullets.Any(g => g.activeSelf));

		// In view again, but out before its time: it stays whole off screen.
		sp.transform.position = Ahead(6);
		// 0.3 s in view and then 0.5 s out adds up to 0.8 s, past the 0.5 s split time. The bullet
		// must still stay whole, so time spent off screen does not count toward the split.
		Engine.Run(0.3f);
		sp.transform.position = Ahead(-50, -50);
		Engine.Run(0.5f);
		Assert.True(split._normalBullet.activeSelf);
		Assert.False(split._splitBullets.Any(g => g.activeSelf));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J15_a_fast_bullet_stops_at_a_wall_a_sweeping_one_hits_only_the_first_enemy_and_a_turned_spawner_aims_in_its_own_axes()
	{
		p.SetIdleState();
		// At 60 a second the bullet goes 1 a frame: the wall 2.5 ahead is seen and stops it.
		Wall(Ahead(5.5f), new Vector3(2, 2, 0.2f));
		Bullet0 b = Flying(Ahead(3), 60);
		b.sceneAffectMode = Bullet0.SceneAffectMode.Destroy;
		Engine.Run(0.2f);
		Assert.False(b.gameObject.activeSelf);

		// A sweeping bullet that does not pierce: two enemies in this frame's travel, one is hit.
		Enemy(Ahead(4, 0), 1);
		Enemy(Ahead(4.5f, 0), 1);
		// A short run lets the two new enemies settle before the bullet is made.
		Engine.Run(0.1f);
		int combo = Data.self.curComboNum;
		Bullet0 sweep = Flying(Ahead(3, 0.5f), 60);
		sweep.attackMode = Bullet0.AttackMode.Collider;
		sweep.attackRadius = 0.3f;
		sweep.attackBase = 1;
		Engine.Run(0.2f);
		// Exactly one combo step shows that the second enemy was not hit.
		Assert.Equal(combo + 1, Data.self.curComboNum);

		// A step turned in Self space on a spawner turned 90 degrees: 30 degrees down about its own x.
		GameObject aim = Off("Aim");
		GameObject s = Off("SpawnBullet");
		s.transform.position = Ahead(5);
		// Turning 90 degrees about y points the spawner's forward along world x. A Self-space
		// pitch of 30 degrees about its own x then tilts the shot down, so forward.y = -sin 30 =
		// -0.5.
		s.transform.eulerAngles = new Vector3(0, 90, 0);
		s.AddComponent<SpawnBullet>().steps = new[] { new SpawnBullet.Step { randomSpawnObjs = new[] { aim }, spawnNum = 1, rotationSpace = Space.Self, rotationV3 = new Vector3(30, 0, 0) } };
		s.SetActive(true);
		Engine.Run(0.1f);
		// Single also requires that exactly one Aim copy exists for a spawnNum of 1.
		Transform shot = Object.FindObjectsOfType<Transform>().Single(t => t.name.StartsWith("Aim("));
		Assert.Equal(-0.5f, shot.forward.y, 2);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J15_a_skill_with_one_yoyo_move_lets_the_role_fall_again_and_stops_moving_it_when_it_ends()
	{
		p.SetIdleState();
		// Starts grounded so that the final height can be compared with the start.
		Assert.True(RunUntil(() => p.curIsCollideGround, 3));
		float y = p.transform.position.y;
		GameObject k = Off("SpawnSkill", p.gameObject);
		SpawnSkill sk = k.AddComponent<SpawnSkill>();
		sk.spawns = new SpawnSkill.Spawn[0];
		// A single move of 1 up over 0.2 s, marked yoyo, inside a FireTime of 0.5.
		sk.moves = new[] { new SpawnSkill.Move { addLocalV3 = new Vector3(0, 1, 0), duration = 0.2f, isLoopYoyo = true, nextInterval = 0.5f } };
		sk.rotates = new SpawnSkill.Rotate[0];
		sk.blackCameras = new SpawnSkill.BlackCamera[0];
		sk.FireTime = 0.5f;
		k.SetActive(true);
		Engine.Run(0.3f);
		Assert.False(p.myRigidbody.useGravity);
		Assert.True(RunUntil(() => !k.activeSelf, 2));
		Assert.True(p.myRigidbody.useGravity);
		// After the skill ends, the role must settle back to within 1 of the start height. It must
		// then hold still: a swing under 0.05 over half a second shows the yoyo no longer moves
		// it.
		Engine.Run(1);
		Assert.Equal(y, p.transform.position.y, 1);
		Assert.True(Sway(p.transform, 0.5f) < 0.05f);
		Assert.Empty(Engine.errors);
	}
}
