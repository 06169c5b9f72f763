using System.Linq;
using UnityEngine;
using Xunit;

public class J15_CombatTest : LevelTest
{
	/// <summary>A bullet of the given kind at the position, moving with the velocity.</summary>
	static Shoot Bullet(ShootType kind, Vector3 position, Vector3 velocity, bool trigger = true)
	{
		GameObject g = Lay("Bullet", "Bullet", position, typeof(Rigidbody), typeof(SphereCollider));
		g.GetComponent<Rigidbody>().useGravity = false;
		g.GetComponent<Rigidbody>().velocity = velocity;
		g.GetComponent<SphereCollider>().radius = 0.2f;
		g.GetComponent<SphereCollider>().isTrigger = trigger;
		Shoot s = g.AddComponent<Shoot>();
		s._shootType = kind;
		return s;
	}

	static int Coins()
	{
		return Object.FindObjectsOfType<Coin>().Count(c => c.gameObject.activeInHierarchy);
	}

	[Fact]
	public void J15_bullets_kill_an_enemy_that_drops_coins_enemy_bullets_hurt_and_the_pet_shoots_obstacles()
	{
		p.SetIdleState();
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
		Assert.InRange(Coins() - coins, 3, 6);

		int hp = PlayerDataMgr.instance.hpShowNum;
		Bullet(ShootType.ENEMY_BULLET, Ahead(3), new Vector3(0, 0, -10), false);
		Engine.Run(0.5f);
		Assert.Equal(hp - 1, PlayerDataMgr.instance.hpShowNum);

		// The pet shoots what is in its range on the enemy layer: an obstacle breaks for 50 points.
		Object.Instantiate(Resources.Load<GameObject>("Prefabs/Pet0"));
		GameObject rock = Lay("Obstacle", "Enemy", Ahead(5, 3), typeof(SphereCollider), typeof(Animator));
		rock.GetComponent<SphereCollider>().isTrigger = true;
		Obstacle o = rock.AddComponent<Obstacle>();
		o._curAnimator = rock.GetComponent<Animator>();
		o._deadEffectObj = new GameObject("Effect");
		o._collideAcs = new AudioClip[0];
		int score = Data.self.curChapterScore;
		Assert.True(RunUntil(() => o == null, 5));
		Assert.Equal(score + 50, Data.self.curChapterScore);
		Assert.Empty(Engine.errors);
	}
}
