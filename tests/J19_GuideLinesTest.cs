/*
 * Checks the path props that take over the role's movement: spring, launch pad, rope and coin
 * spawn path. LayPath builds each path with its point children while inactive, the test adds the
 * prop's parts, and activating the object starts it. Each test enters level 1, lays the path at
 * the role's start, runs the engine and checks control, gravity and position ranges along the
 * path.
 */
using System.Linq;
using BRARIRA.GuideLine;
using UnityEngine;
using Xunit;

public class J19_GuideLinesTest : GameTest
{
	Player p;

	/// <summary>An inactive path object with point children at the given places (activate after setting fields).</summary>
	static T LayPath<T>(float speed, params Vector3[] points) where T : Path
	{
		GameObject g = new GameObject(typeof(T).Name);
		g.SetActive(false);
		T path = g.AddComponent<T>();
		path.speed = speed;
		// Makes one transform per point, named P0, P1 and so on; they are parented before their
		// world position is set, so each point lands exactly at its given place.
		path.pathPointTFs = points.Select((v, i) => new GameObject("P" + i).transform).ToArray();
		for (int i = 0; i < points.Length; i++)
		{
			path.pathPointTFs[i].SetParent(g.transform);
			path.pathPointTFs[i].position = points[i];
		}
		return path;
	}

	[Fact]
	public void J19_spring_flings_the_role_along_its_path_once()
	{
		p = EnterLevel(1);
		// The points run at z 0.1, 10 and 20 with a 4 high middle, at speed 10; the 1 radius
		// trigger on the first point is reached at once.
		SpringPath path = LayPath<SpringPath>(10, new Vector3(0, 0, 0.1f), new Vector3(0, 4, 10), new Vector3(0, 1, 20));
		GameObject point = path.pathPointTFs[0].gameObject;
		Spring spring = point.AddComponent<Spring>();
		spring.colliderEffectObj = new GameObject("SpringFx");
		SphereCollider trigger = point.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = 1;
		path.gameObject.SetActive(true);

		Engine.Run(1f);
		Assert.True(p.curIsDisControl);
		Assert.False(p.myRigidbody.useGravity);
		Assert.Equal(Player.StateType.RollLoop, p.curStateType);
		// The spring's trigger is switched off after use, so the role is flung only once.
		Assert.False(trigger.enabled);
		// After 1 s at speed 10 the role is mid-flight, near the 4 high middle point.
		Assert.InRange(p.transform.position.y, 2f, 4.2f);
		Assert.True(RunUntil(() => !p.curIsDisControl, 3));
		// At release the role is at the last point (z 20, y 1), gravity is back and pathTF is
		// cleared.
		Assert.InRange(p.transform.position.z, 19.5f, 20.5f);
		Assert.InRange(p.transform.position.y, 0.5f, 1.5f);
		Assert.True(p.myRigidbody.useGravity);
		Assert.Null(p.pathTF);
		Assert.True(RunUntil(() => p._canControl, 1));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J19_launch_pad_hides_the_role_then_flings_it()
	{
		p = EnterLevel(1);
		SpringPath path = LayPath<SpringPath>(10, new Vector3(0, 1, 5), new Vector3(0, 6, 15), new Vector3(0, 1, 25));
		GameObject pad = new GameObject("Pad");
		pad.SetActive(false);
		pad.transform.SetParent(path.transform);
		// The pad sits just ahead of the role; initTran is the first point (0, 1, 5), where the
		// role is placed hidden while the launch camera runs.
		pad.transform.position = new Vector3(0, 1, 0.1f);
		LaunchProp launch = pad.AddComponent<LaunchProp>();
		launch.initTran = path.pathPointTFs[0];
		launch.anim = pad.AddComponent<Animator>();
		launch.launchEffect = new GameObject("LaunchFx");
		pad.AddComponent<BoxCollider>().isTrigger = true;
		LaunchAnimationReciver reciver = pad.AddComponent<LaunchAnimationReciver>();
		reciver.launchProp = launch;
		pad.SetActive(true);
		path.gameObject.SetActive(true);
		Engine.Run(0.2f);
		Assert.False(p.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 1, 5), p.transform.position);
		Assert.True(CameraMove.self.isLaunching);

		// SetStartLaunch is called directly, standing in for the pad's animation event, and starts
		// the fling.
		reciver.SetStartLaunch();
		Engine.Run(1.5f);
		Assert.True(p.gameObject.activeSelf);
		Assert.True(p.curIsDisControl);
		// After 1.5 s the role is near the 6 high middle point.
		Assert.InRange(p.transform.position.y, 4.5f, 6.1f);
		Assert.True(RunUntil(() => !p.curIsDisControl, 3));
		Assert.InRange(p.transform.position.z, 24.5f, 25.5f);
		Assert.True(p.myRigidbody.useGravity);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J19_rope_carries_the_role_and_coin_path_spawns_coins()
	{
		p = EnterLevel(1);
		// At speed 5 from z -2 to 10, the role is expected to hang as a grandchild of the rope and
		// to be detached at the end.
		RopePath rope = LayPath<RopePath>(5, new Vector3(0, 1.5f, -2), new Vector3(0, 1.5f, 3), new Vector3(0, 3, 10));
		rope.gameObject.SetActive(true);
		Engine.Run(0.5f);
		Assert.True(p.curIsOnRope);
		Assert.Equal(rope.transform, p.transform.parent.parent);
		Assert.True(RunUntil(() => !p.curIsOnRope, 4));
		Assert.Null(p.transform.parent);
		Assert.InRange(p.transform.position.z, 10f, 10.8f);

		// The coin path runs along x 2 from z 0 to 10 at speed 10, about 1 s; with a 0.2 s
		// cooldown this gives roughly five coins, so 5 to 8 are allowed, covering both ends before
		// the path object switches itself off.
		CoinSpawnPath coins = LayPath<CoinSpawnPath>(10, new Vector3(2, 1, 0), new Vector3(2, 1, 10));
		coins.CoinObj = Resources.Load<GameObject>("Prefabs/GoldCoin");
		coins.CoinSpawnCd = 0.2f;
		coins.gameObject.SetActive(true);
		Engine.Run(1.5f);
		Coin[] spawned = Object.FindObjectsOfType<Coin>();
		Assert.InRange(spawned.Length, 5, 8);
		Assert.All(spawned, c => Assert.Equal(2f, c.transform.position.x, 2));
		Assert.Contains(spawned, c => c.transform.position.z > 9);
		Assert.Contains(spawned, c => c.transform.position.z < 1);
		Assert.False(coins.gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}
}
