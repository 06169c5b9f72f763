/*
 * Drives two boss encounters through a running level and checks what each one visibly does. Gun
 * and SuperPig build a flying boss under an inactive holder, and a BossTrigger placed ahead of the
 * role is expected to spawn it. The first test then follows the intro camera, counts the boss's
 * attacks, hits it with a player bullet, sends it off with a disappear trigger and waits for the
 * win popup. The second test builds Boss1 with two guns, a three-piece boss road and its triggers.
 * It counts shots through Shot's static counter, so Shot.n is reset right before each measured
 * window.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class J16_BossTest : LevelTest
{
	/// <summary>
	/// Builds a weapon child under parent that fires the pet bullet prefab from Resources; the
	/// boss's bullet gun and its coin gun both come from here and differ only in shoot type.
	/// </summary>
	static Weapon Gun(Transform parent, ShootType kind)
	{
		GameObject g = new GameObject("Gun");
		g.transform.SetParent(parent, false);
		Weapon w = g.AddComponent<Weapon>();
		w._shootPrebab = Resources.Load<GameObject>("Prefabs/PetBullet").transform;
		w._shootType = kind;
		return w;
	}

	/// <summary>The flying boss as the level holds it, kept under an inactive holder until its trigger spawns it.</summary>
	static GameObject SuperPig()
	{
		GameObject holder = new GameObject("Bosses");
		// Because the holder is inactive, the boss under it is inactive in the hierarchy, so none
		// of its components run until the trigger brings it out.
		holder.SetActive(false);
		GameObject g = Lay("SuperPig", Vector3.zero, layer: "Boss");
		g.transform.SetParent(holder.transform, false);
		// A kinematic rigidbody with a trigger sphere lets the boss receive trigger contacts, such
		// as the bullet's, without physics pushing it around.
		g.AddComponent<Rigidbody>().isKinematic = true;
		g.AddComponent<SphereCollider>().isTrigger = true;
		Animator a = g.AddComponent<Animator>();
		// The states are picked by the State values 1 to 3; Attack has a finite length of 0.5 s,
		// so each fresh entry into it can be told apart and counted.
		a.states = new[]
		{
			new Animator.State { name = "Idle", when = "State=1" },
			new Animator.State { name = "Show", when = "State=2" },
			new Animator.State { name = "Attack", when = "State=3", length = 0.5f },
		};
		Boss_SuperPig b = g.AddComponent<Boss_SuperPig>();
		b._curAnimator = a;
		b._weapon = Gun(g.transform, ShootType.ENEMY_BULLET);
		b._coinWeapon = Gun(g.transform, ShootType.GOBLIN_COIN);
		b._hurtEffect = new GameObject("Hurt");
		b._hurtEffect.transform.SetParent(g.transform, false);
		b.bossCameraTargetTran = new GameObject("CameraTarget").transform;
		b.bossCameraTargetTran.SetParent(g.transform, false);
		return g;
	}

	[Fact]
	public void J16_boss_intro_runs_boss_attacks_every_3s_is_hit_leaves_and_the_level_is_won()
	{
		// The trigger sits 1.5 ahead, so the running role reaches it within the 1 s that RunUntil
		// allows for the boss instance to appear.
		GameObject trigger = Lay("BossTrigger", Ahead(1.5f), layer: "Trigger");
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		trigger.AddComponent<BossTrigger>()._bossObj = SuperPig();
		Assert.True(RunUntil(() => Boss_SuperPig._instance != null, 1));
		Boss_SuperPig boss = Boss_SuperPig._instance;
		Engine.Run(0.5f);
		Assert.Equal(Player.StateType.Idle, p.curStateType);
		Assert.True(Data.self.isInBossSpecialCamera);
		// Over 2 more seconds the role's z may drift by at most 0.01, which shows the role is held
		// in place while the intro camera is on.
		float z = p.transform.position.z;
		Engine.Run(2);
		Assert.Equal(z, p.transform.position.z, 0.01f);

		// After the intro shot the role runs again, the boss keeps 10 ahead and attacks every 3 s.
		Assert.True(RunUntil(() => !Data.self.isInBossSpecialCamera, 4));
		Assert.Equal(Player.StateType.Move, p.curStateType);
		Animator a = boss._curAnimator;
		int attacks = 0;
		string last = a.state;
		// Steps 1/30 s frames for 6.5 s and counts only transitions into Attack by comparing each
		// frame's state with the previous one; with a 3 s period the test expects exactly two
		// attacks in this window.
		for (float t = 0; t < 6.5f; t += 1f / 30)
		{
			Engine.Frame(1f / 30);
			if (a.state == "Attack" && last != "Attack")
			{
				attacks++;
			}
			last = a.state;
		}
		Assert.Equal(2, attacks);
		// The boss's z is taken without its _offect.z before comparing it with the role's z plus
		// 10, within 0.5.
		Assert.Equal(p.transform.position.z + 10, boss.transform.position.z - boss._offect.z, 0.5f);

		// A gravity-free trigger bullet of the player's type is laid right on the boss; 0.2 s
		// later the hurt effect must be active.
		GameObject bullet = Lay("Bullet", boss.transform.position, layer: "Bullet");
		bullet.AddComponent<Rigidbody>().useGravity = false;
		bullet.AddComponent<SphereCollider>().isTrigger = true;
		bullet.AddComponent<Shoot>()._shootType = ShootType.PLAYER_BULLET;
		Engine.Run(0.2f);
		Assert.True(boss._hurtEffect.activeSelf);

		GameObject end = Lay("BossEnd", boss.transform.position, layer: "Trigger");
		end.AddComponent<BoxCollider>().isTrigger = true;
		// The end trigger is widened to 10 by 10 at the boss's position; boss == null relies on
		// Unity's equality, which turns true once the object is destroyed.
		end.GetComponent<BoxCollider>().size = new Vector3(10, 10, 1);
		end.AddComponent<BossStartDisappearTrigger>();
		Assert.True(RunUntil(() => boss == null, 3));
		Assert.Null(Boss_SuperPig._instance);

		// Moving WinPoint 2 ahead of the role lets the win come within the 6 s window.
		GameObject.Find("WinPoint").transform.position = Ahead(2);
		Assert.True(RunUntil(() => GameHost.TopView() is WinPopupView, 6));
		Assert.Empty(Engine.errors);
	}

	/// <summary>Counts the boss's shots (bullets leaving the pool).</summary>
	public class Shot : MonoBehaviour
	{
		/// <summary>
		/// Static, so every bullet instance adds to one shared count; OnEnable counts each
		/// activation, including reuse of a pooled bullet.
		/// </summary>
		public static int n;

		void OnEnable()
		{
			n++;
		}
	}

	static GameObject RoadTrigger(BossRoad road, BossRoadTrigger.BossRoadTirggerType type, Vector3 position)
	{
		GameObject g = Lay("BossRoadTrigger", position, layer: "Trigger");
		g.AddComponent<BoxCollider>().isTrigger = true;
		// A 20 wide, 4 high and 0.5 deep box is crossed by the running role in any lane.
		g.GetComponent<BoxCollider>().size = new Vector3(20, 4, 0.5f);
		BossRoadTrigger t = g.AddComponent<BossRoadTrigger>();
		t._roadType = type;
		t._bossRoad = road;
		return g;
	}

	[Fact]
	public void J16_boss_road_brings_boss1_whose_intro_runs_and_weapons_fire_on_their_period_until_the_win()
	{
		// Boss1 as its prefab holds it: animator, a low and a high gun with a solid bullet, the intro camera.
		GameObject holder = Off("Bosses");
		GameObject b = Off("Boss1", holder, "Boss");
		b.SetActive(true);
		Boss1 boss = b.AddComponent<Boss1>();
		boss._animator = b.AddComponent<Animator>();
		boss._animator.states = States("Idle:State=0 Start:State=1 Walk:State=2");
		Transform bullet = SolidBullet("BossBullet");
		bullet.gameObject.AddComponent<Shot>();
		boss._weapons = new Weapon[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject gun = Off("Gun" + i, b);
			gun.SetActive(true);
			// Guns sit at local heights 1 and 5 (1 + 4 * i), a low gun and a high gun.
			gun.transform.localPosition = new Vector3(0, 1 + 4 * i, 0);
			boss._weapons[i] = gun.AddComponent<Weapon>();
			boss._weapons[i]._shootPrebab = bullet;
			boss._weapons[i]._shootType = ShootType.ENEMY_BULLET;
			boss._weapons[i]._shootRate = 0;
		}
		GameObject cam = Off("ShowCam", b);
		cam.SetActive(true);
		cam.AddComponent<Camera>();
		cam.AddComponent<BossShowCam>();

		// The boss road: the first begin trigger arms it, the next moves the first piece past the last; the show trigger brings the boss.
		BossRoad road = new GameObject("BossRoad").AddComponent<BossRoad>();
		road._boss = boss;
		road._roads = new List<Transform>();
		for (int i = 0; i < 3; i++)
		{
			// Pieces lie 20 apart at 0, 20 and 40 ahead, one below the role.
			road._roads.Add(Lay("Piece", Ahead(20 * i, -1), layer: "Scene").transform);
		}
		Transform first = road._roads[0];
		float z0 = first.position.z;
		RoadTrigger(road, BossRoadTrigger.BossRoadTirggerType.BEGIN_BOSS_ROAD, Ahead(2));
		RoadTrigger(road, BossRoadTrigger.BossRoadTirggerType.BEGIN_BOSS_ROAD, Ahead(4));
		GameObject show = RoadTrigger(road, BossRoadTrigger.BossRoadTirggerType.SHOW_BOSS, Ahead(6));
		Boss1 shown = null;
		Assert.True(RunUntil(() => (shown = road.GetComponentInChildren<Boss1>()) != null, 2));
		Assert.True(show == null);
		// The first piece moves up by 60 (3 pieces × 20), which puts it just past the piece at 40,
		// and it becomes the last entry of _roads.
		Assert.Equal(z0 + 60, first.position.z, 0.01f);
		Assert.Same(first, road._roads[2]);
		Engine.Frame(1f / 60);
		Assert.Equal(p.transform.position.z + 10, shown.transform.position.z, 0.5f);
		Animator a = shown._animator;
		Assert.Equal("Walk", a.state);
		Assert.True(RunUntil(() => a.state == "Start", 1.1f));
		Assert.True(RunUntil(() => shown._curState == Boss1.StateType.STATE_IDLE, 1.1f));

		// The intro shot's clip events: the role stops, then runs on; the boss keeps 10 ahead and fires every 3 s.
		GameObject showCam = shown.GetComponentInChildren<BossShowCam>().gameObject;
		// SendMessage calls the named methods the way the intro clip's events would.
		showCam.SendMessage("BossShowBegin");
		float z = p.transform.position.z;
		Engine.Run(1);
		Assert.Equal(z, p.transform.position.z, 0.05f);
		int hp = PlayerDataMgr.instance.hpShowNum;
		Shot.n = 0;
		showCam.SendMessage("BossShowCamEnd");
		Assert.False(showCam.activeSelf);
		Assert.Equal(Player.StateType.Move, p.curStateType);
		Engine.Run(1);
		Assert.Equal(1, Shot.n);
		Assert.Equal(p.transform.position.z + 10, shown.transform.position.z, 0.5f);
		Assert.Equal(hp - 1, PlayerDataMgr.instance.hpShowNum);
		Engine.Run(1.9f);
		Assert.Equal(1, Shot.n);
		// The window is 1 s after the camera end, then 2.9 s with still one shot, then 3.8 s with
		// two, so the second shot comes between 2.9 and 3.8 s, in line with a 3 s period; each
		// shot costs one shown hp.
		Engine.Run(0.9f);
		Assert.Equal(2, Shot.n);
		Assert.Equal(hp - 2, PlayerDataMgr.instance.hpShowNum);

		// The boss never falls (Boss1 has no hp); the level is won at its end point (the high gun's shot at 6 s misses).
		GameObject.Find("WinPoint").transform.position = Ahead(2);
		Assert.True(RunUntil(() => GameHost.TopView() is WinPopupView, 8));
		Assert.Empty(Engine.errors);
	}
}
