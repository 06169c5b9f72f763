using System;
using UnityEngine;
using Xunit;

/// <summary>Enters level 1 as the level select does and lays the scene's objects near the role.</summary>
public abstract class LevelTest : GameTest
{
	protected Player p;

	protected LevelTest()
	{
		// A player past the first (story) level, where the role can't be hurt.
		Data.self.savePassChapterI = 0;
		ChapterMgr.self.SetLoadMainChapter(0);
		RunUntil(() => Player.self != null && Player.self.curStateType == Player.StateType.GameStart);
		p = Player.self;
		RunUntil(() => p.curStateType == Player.StateType.Move && !p.curIsDisControl);
	}

	protected static GameObject Lay(string name, string layer, Vector3 position, params Type[] components)
	{
		GameObject g = new GameObject(name);
		g.layer = LayerMask.NameToLayer(layer);
		g.transform.position = position;
		foreach (Type t in components)
		{
			g.AddComponent(t);
		}
		return g;
	}

	/// <summary>A solid box on the scene layer (wall or platform).</summary>
	protected static GameObject Wall(Vector3 position, Vector3 size)
	{
		GameObject g = Lay("Wall", "Scene", position);
		g.AddComponent<BoxCollider>().size = size;
		return g;
	}

	/// <summary>A scene enemy as the level holds it: capsule, body, animator with its Dead clip.</summary>
	protected static SceneEnemy Enemy(Vector3 position, int hp, int coins = 0)
	{
		GameObject g = Lay("Enemy", "Enemy", position, typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator));
		g.GetComponent<Rigidbody>().useGravity = false;
		g.GetComponent<CapsuleCollider>().isTrigger = true;
		g.GetComponent<Animator>().states = new[] { new Animator.State { name = "Dead", when = "StateI=1" } };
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

		hud.PlayerAttactk();
		Assert.Equal(Player.StateType.RunAttack, p.curStateType);
		Assert.True(RunUntil(() => p.curStateType == Player.StateType.Move, 1));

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
}
