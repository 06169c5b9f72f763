using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enters level 1 from the level map and lays the scene's objects near the role.</summary>
public abstract class LevelTest : GameTest
{
	protected Player p;

	protected LevelTest()
	{
		// A player past the first (story) level, where the role can't be hurt.
		Data.self.savePassChapterI = 0;
		p = EnterLevel(1);
	}

	/// <summary>An inactive object (its scripts wake when it is switched on), under the parent if given.</summary>
	protected static GameObject Off(string name, GameObject parent = null, string layer = "Default")
	{
		GameObject g = new GameObject(name);
		g.layer = LayerMask.NameToLayer(layer);
		g.SetActive(false);
		if (parent != null)
		{
			g.transform.SetParent(parent.transform, false);
		}
		return g;
	}

	protected static Animator.State[] States(string names)
	{
		return names.Split(' ').Select(n => n.Split(':')).Select(n => new Animator.State { name = n[0], when = n[1], length = n.Length > 2 ? float.Parse(n[2], System.Globalization.CultureInfo.InvariantCulture) : 1 }).ToArray();
	}

	/// <summary>A solid bullet prefab for a weapon (kept inactive out of the way).</summary>
	protected static Transform SolidBullet(string name)
	{
		GameObject b = Off(name, null, "Bullet");
		b.transform.position = new Vector3(0, -50, 0);
		b.AddComponent<Rigidbody>().useGravity = false;
		b.AddComponent<SphereCollider>().radius = 0.3f;
		b.AddComponent<Shoot>();
		b.AddComponent<Move>();
		return b.transform;
	}

	/// <summary>A solid box on the scene layer (wall or platform).</summary>
	protected static GameObject Wall(Vector3 position, Vector3 size)
	{
		GameObject g = Lay("Wall", position, layer: "Scene");
		g.AddComponent<BoxCollider>().size = size;
		return g;
	}

	/// <summary>A scene enemy as the level holds it: capsule, body, animator with its Dead clip.</summary>
	protected static SceneEnemy Enemy(Vector3 position, int hp, int coins = 0)
	{
		GameObject g = Lay("Enemy", position, layer: "Enemy");
		g.AddComponent<Rigidbody>().useGravity = false;
		g.AddComponent<CapsuleCollider>().isTrigger = true;
		g.AddComponent<Animator>().states = new[] { new Animator.State { name = "Dead", when = "StateI=1" } };
		SceneEnemy e = g.AddComponent<SceneEnemy>();
		e.levels = new SceneEnemy.LevelClass[5];
		for (int i = 0; i < 5; i++)
		{
			e.levels[i] = new SceneEnemy.LevelClass { maxHp = hp, attack = 1, coinNum = coins };
		}
		e.deadEffect = new Enemy.Effect();
		e.hurtEffectObjs = new GameObject[0];
		return e;
	}

	protected Vector3 Ahead(float z, float y = 1)
	{
		return p.transform.position + new Vector3(0, y, z);
	}
}

public class J13_RunControlsTest : LevelTest
{
	[Fact]
	public void J13_role_runs_at_level_speed_jumps_twice_lands_holds_wall_and_attacks()
	{
		MainMenuView hud = Top<MainMenuView>();
		float z0 = p.transform.position.z;
		Engine.Run(1);
		Assert.Equal(ChapterMgr.self.mainChapters[0]._speed, p.transform.position.z - z0, 0.3f);
		Assert.True(p.curIsCollideGround);

		hud.PlayerJump();
		Engine.Run(0.3f);
		Assert.False(p.curIsCollideGround);
		Assert.Equal(Player.StateType.Jump, p.curStateType);
		hud.PlayerJump();
		Assert.Equal(Player.StateType.Roll, p.curStateType);
		Assert.Equal(p.jumpSpeed, p.myRigidbody.velocity.y);
		Engine.Run(0.1f);
		hud.PlayerJump();
		Assert.True(p.myRigidbody.velocity.y < p.jumpSpeed);
		Assert.True(RunUntil(() => p.curIsCollideGround, 4));
		Engine.Run(0.6f);
		Assert.Equal(Player.StateType.Move, p.curStateType);
		Assert.Equal(0, p.transform.position.y, 0.05f);

		// The run attack on the ground hits the enemy in reach ahead.
		SceneEnemy ahead = Enemy(Ahead(2, 0), 5);
		Engine.Frame(1f / 60);
		int hits = Data.self.curComboNum;
		hud.PlayerAttactk();
		Assert.Equal(Player.StateType.RunAttack, p.curStateType);
		Assert.True(RunUntil(() => p.curStateType == Player.StateType.Move, 1));
		Assert.Equal(hits + 1, Data.self.curComboNum);
		UnityEngine.Object.Destroy(ahead.gameObject);

		// On a rope the attack hits the enemies within reach in front, once each.
		p.SetOnRopeState(true);
		p.myRigidbody.useGravity = false;
		SceneEnemy near = Enemy(Ahead(1.2f, 0), 5), far = Enemy(Ahead(4, 0), 5), behind = Enemy(Ahead(-1.2f, 0), 5);
		Engine.Run(0.1f);
		int combo = Data.self.curComboNum;
		hud.PlayerAttactk();
		Assert.Equal(Player.StateType.AttackOnRope, p.curStateType);
		Assert.True(RunUntil(() => p.curStateType == Player.StateType.OnRope, 1));
		Assert.Equal(combo + 1, Data.self.curComboNum);
		p.SetOnRopeState(false);
		p.myRigidbody.useGravity = true;
		RunUntil(() => p.curIsCollideGround && p.curStateType == Player.StateType.Move);

		hud.PlayerJump();
		Engine.Run(0.8f);
		Wall(Ahead(0.95f, 5), new Vector3(4, 10, 1));
		Assert.True(RunUntil(() => p.curStateType == Player.StateType.HoldWall, 2));
		Engine.Run(0.2f);
		Assert.Equal(p.holdWallSpeed, p.myRigidbody.velocity.y, 0.5f);
		hud.PlayerJump();
		Assert.False(p.isLookRight);
		Assert.Equal(Player.StateType.Roll, p.curStateType);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J13_bumped_role_ignores_controls_a_wall_kick_from_the_ground_spends_the_air_jump_and_slides_follow_the_pointer()
	{
		MainMenuView hud = Top<MainMenuView>();
		p.SetBumpState();
		hud.PlayerJump();
		hud.PlayerAttactk();
		Assert.Equal(Player.StateType.Bump, p.curStateType);
		Assert.True(RunUntil(() => p.curStateType == Player.StateType.Move && p.curIsCollideGround, 4));

		// Running into a wall and jumping from the ground turns the role round and leaves no air jump.
		Wall(Ahead(1.5f, 1), new Vector3(4, 2, 1));
		Assert.True(RunUntil(() => p.curIsCollideWall, 1));
		hud.PlayerJump();
		Assert.False(p.isLookRight);
		Assert.Equal(Player.StateType.Roll, p.curStateType);
		Engine.Run(0.4f);
		float vy = p.myRigidbody.velocity.y;
		hud.PlayerJump();
		Assert.True(p.myRigidbody.velocity.y <= vy);

		// Slide input: a short drag right is measured frame to frame; releasing the pointer shows the tap effect.
		new GameObject("SelectCamera").AddComponent<CameraController>();
		SlideEventTrigger slide = new GameObject("Slide").AddComponent<SlideEventTrigger>();
		Input.SetMouse(new Vector2(300, 300), true);
		Engine.Frame(1f / 60);
		slide.SetBeginDrag();
		foreach (float x in new[] { 340f, 360f })
		{
			Input.SetMouse(new Vector2(x, 300));
			Engine.Frame(1f / 60);
			slide.SetDraging();
		}
		Assert.Equal(20, SlideEventTrigger.offset);
		int taps = UnityEngine.Object.FindObjectsOfType<PoolSpawnSign>().Length;
		Input.SetMouse(new Vector2(360, 300), false);
		Engine.Run(0.05f);
		Assert.Equal(taps + 1, UnityEngine.Object.FindObjectsOfType<PoolSpawnSign>().Length);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J13_fly_mode_without_a_normal_wing_wears_the_first_wing_in_game_time_and_drops_it_after()
	{
		// What the role and the boot data hold for fly mode: shadow, impact wave, wing holder, the first normal wing per role.
		p.shadowTF = Lay("Shadow", p.transform.position, p.transform).transform;
		p._flyMode = new Player.FlyMode { impactWaveTF = Off("ImpactWave", p.gameObject).transform };
		p.wingsParentTF = Lay("Wings", Ahead(0), p.transform).transform;
		GameObject wing = Lay("Wing", new Vector3(0, -50, 0));
		GameObject sparks = Lay("Sparks", new Vector3(0, -50, 0), wing.transform);
		sparks.AddComponent<ParticleSystem>();
		sparks.AddComponent<ParticleIgnoreTimeScale>();
		Data.self.normalWings = new[] { new Data.NormalWing { _stages = new[] { new Data.NormalWing.Stage { wingWithPlayers = Enumerable.Repeat(wing.transform, 8).ToArray() } } } };

		p.SetFlyModeState(true);
		Engine.Frame(1f / 60);
		Assert.Equal(Player.StateType.FlyMode, p.curStateType);
		Assert.Equal(1, p.wingsParentTF.childCount);
		Assert.Null(p.wingsParentTF.GetChild(0).GetComponentInChildren<ParticleIgnoreTimeScale>());
		Assert.True(p._flyMode.impactWaveTF.gameObject.activeSelf && !p.shadowTF.gameObject.activeSelf);

		p.SetFlyModeState(false);
		Engine.Frame(1f / 60);
		Assert.Equal(Player.StateType.Move, p.curStateType);
		Assert.Equal(0, p.wingsParentTF.childCount);
		Assert.NotNull(wing.GetComponentInChildren<ParticleIgnoreTimeScale>());
		Assert.Empty(Engine.errors);
	}
}
