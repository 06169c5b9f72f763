using UnityEngine;
using Xunit;

public class J16_BossTest : LevelTest
{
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
		holder.SetActive(false);
		GameObject g = Lay("SuperPig", "Boss", Vector3.zero, typeof(Rigidbody), typeof(SphereCollider), typeof(Animator));
		g.transform.SetParent(holder.transform, false);
		g.GetComponent<Rigidbody>().isKinematic = true;
		g.GetComponent<SphereCollider>().isTrigger = true;
		Animator a = g.GetComponent<Animator>();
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
		GameObject trigger = Lay("BossTrigger", "Trigger", Ahead(1.5f), typeof(BoxCollider));
		trigger.GetComponent<BoxCollider>().isTrigger = true;
		trigger.AddComponent<BossTrigger>()._bossObj = SuperPig();
		Assert.True(RunUntil(() => Boss_SuperPig._instance != null, 1));
		Boss_SuperPig boss = Boss_SuperPig._instance;
		Engine.Run(0.5f);
		Assert.Equal(Player.StateType.Idle, p.curStateType);
		Assert.True(Data.self.isInBossSpecialCamera);
		float z = p.transform.position.z;
		Engine.Run(2);
		Assert.Equal(z, p.transform.position.z, 0.01f);

		// After the intro shot the role runs again, the boss keeps 10 ahead and attacks every 3 s.
		Assert.True(RunUntil(() => !Data.self.isInBossSpecialCamera, 4));
		Assert.Equal(Player.StateType.Move, p.curStateType);
		Animator a = boss._curAnimator;
		int attacks = 0;
		string last = a.state;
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
		Assert.Equal(p.transform.position.z + 10, boss.transform.position.z - boss._offect.z, 0.5f);

		GameObject bullet = Lay("Bullet", "Bullet", boss.transform.position, typeof(Rigidbody), typeof(SphereCollider));
		bullet.GetComponent<Rigidbody>().useGravity = false;
		bullet.GetComponent<SphereCollider>().isTrigger = true;
		bullet.AddComponent<Shoot>()._shootType = ShootType.PLAYER_BULLET;
		Engine.Run(0.2f);
		Assert.True(boss._hurtEffect.activeSelf);

		GameObject end = Lay("BossEnd", "Trigger", boss.transform.position, typeof(BoxCollider));
		end.GetComponent<BoxCollider>().isTrigger = true;
		end.GetComponent<BoxCollider>().size = new Vector3(10, 10, 1);
		end.AddComponent<BossStartDisappearTrigger>();
		Assert.True(RunUntil(() => boss == null, 3));
		Assert.Null(Boss_SuperPig._instance);

		p.SetWinState();
		Assert.True(RunUntil(() => GameHost.TopView() is WinPopupView, 6));
		Assert.Empty(Engine.errors);
	}
}
