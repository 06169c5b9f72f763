using UnityEngine;
using Xunit;

public class J14_PickupsTest : LevelTest
{
	/// <summary>Lays a prop on the role's path and runs into it.</summary>
	Prop Touch(Prop.PropEnum kind, float run = 0.5f, System.Action<Prop> dress = null)
	{
		GameObject g = Off("Prop", null, "Trigger");
		g.transform.position = Ahead(1.5f);
		g.AddComponent<SphereCollider>().isTrigger = true;
		Prop prop = g.AddComponent<Prop>();
		prop.propEnum = kind;
		prop._speedUpTime = 1;
		prop._speed = 9;
		prop.effectObj = new GameObject("Effect");
		dress?.Invoke(prop);
		g.SetActive(true);
		Engine.Run(run);
		return prop;
	}

	/// <summary>A trigger box on the trigger layer, on the role's path.</summary>
	GameObject Pad(string name, float z, float y = 1)
	{
		GameObject g = Lay(name, Ahead(z, y), layer: "Trigger");
		g.AddComponent<BoxCollider>().isTrigger = true;
		return g;
	}

	void Land()
	{
		Assert.True(RunUntil(() => p.curIsCollideGround && p.curStateType == Player.StateType.Move, 4));
	}

	[Fact]
	public void J14_coins_and_props_apply_their_effects_and_a_hole_hurts_and_revives()
	{
		int saved = (int)Data.self.saveCoin;
		Object.Instantiate(Resources.Load<GameObject>("Prefabs/SilverCoin"), Ahead(2), Quaternion.identity);
		Object.Instantiate(Resources.Load<GameObject>("Prefabs/GoldCoin"), Ahead(3), Quaternion.identity);
		Engine.Run(1);
		Assert.Equal(4, Data.self.curCoin);
		Assert.Equal(saved + 4, (int)Data.self.saveCoin);

		Prop shield = Touch(Prop.PropEnum.Shield);
		Assert.True(shield == null);
		Assert.True(p.curShieldBuffTime > 0 && p.shieldBuffEffectTF.gameObject.activeSelf);
		Touch(Prop.PropEnum.Magnet);
		Assert.True(p.magnetBuffEffectTF.gameObject.activeSelf);
		p.curHp = 1;
		Touch(Prop.PropEnum.Hp);
		Assert.Equal(System.Math.Min(p.maxHp, 1 + (int)(p.maxHp * 0.35f)), p.curHp);
		Touch(Prop.PropEnum.ChangeSpeed);
		Assert.Equal(9, p.curMoveSpeed);
		int score = Data.self.curChapterScore;
		Touch(Prop.PropEnum.Balloon);
		Assert.Equal(score + 50, Data.self.curChapterScore);

		Touch(Prop.PropEnum.AccelerateArea, 0.2f);
		Assert.Equal(Player.StateType.Sprint, p.curStateType);
		Assert.Equal(15, p.curMoveSpeed);
		Engine.Run(1);
		Assert.Equal(Player.StateType.Move, p.curStateType);
		Assert.Equal(p.moveSpeed, p.curMoveSpeed);

		// A hole: one hp pip lost, and a second later the role stands at the first revive point ahead.
		Engine.Run(2);
		int hp = PlayerDataMgr.instance.hpShowNum;
		GameObject hole = Lay("Hole", Ahead(1.5f), layer: "Trigger");
		hole.AddComponent<BoxCollider>().isTrigger = true;
		Hole h = hole.AddComponent<Hole>();
		h.attackWithLevels = new int[5];
		h.reviveEffectObj = new GameObject("Effect");
		h.points = new[] { Lay("Back", Ahead(-20, 0)).transform, Lay("Revive", Ahead(30, 0.1f)).transform };
		Vector3 revive = h.points[1].position;
		Engine.Run(0.5f);
		Assert.Equal(hp - 1, PlayerDataMgr.instance.hpShowNum);
		Assert.True(p.curIsDisControl);
		Assert.True(RunUntil(() => !p.curIsDisControl, 1));
		Assert.Equal(revive.z, p.transform.position.z, 0.3f);
		Assert.Empty(Engine.errors);
	}
	[Fact]
	public void J14_other_prop_kinds_turn_coins_gold_bomb_add_donuts_fling_the_role_and_make_it_big()
	{
		Touch(Prop.PropEnum.ChangeCoin, 0.2f);
		int coins = Data.self.curCoin, donuts = Data.self.donutCount;
		Object.Instantiate(Resources.Load<GameObject>("Prefabs/SilverCoin"), Ahead(4), Quaternion.identity);
		Engine.Run(1);
		Assert.Equal(coins + 3, Data.self.curCoin);
		Touch(Prop.PropEnum.tiantianquan);
		Assert.Equal(donuts + 1, Data.self.donutCount);

		// A bomb kills the enemies and breaks the danger props within its radius, nothing farther.
		SceneEnemy near = Enemy(Ahead(4, 3), 9), far = Enemy(Ahead(14, 4), 9);
		GameObject danger = Pad("Danger", 3, 4);
		danger.tag = "DangerProp";
		danger.AddComponent<SceneProp>().dead = new SceneProp.Dead();
		Touch(Prop.PropEnum.Bomb, 0.5f, b => b.effectRadius = 5);
		Assert.True(danger == null);
		Assert.True(RunUntil(() => near == null, 2));
		Assert.True(far != null);

		// Jump props: a platform throws the role up at its speed, a flower opens and a cloud colours for 50 points each.
		Land();
		Prop pad = Touch(Prop.PropEnum.JumpOncePlatform, 0);
		Assert.True(RunUntil(() => pad == null && p.curStateType == Player.StateType.Jump, 1));
		Assert.Equal(17, p.myRigidbody.velocity.y, 1f);
		Land();
		int score = Data.self.curChapterScore;
		Prop flower = Touch(Prop.PropEnum.JumpOnceFlower, 0.5f, f =>
		{
			PropOpenFlower o = f.gameObject.AddComponent<PropOpenFlower>();
			o._openFlower = Off("Open", f.gameObject);
			o._closeFlower = Off("Closed", f.gameObject);
			f.destroyedAfterTrigger = false;
		});
		PropOpenFlower open = flower.GetComponent<PropOpenFlower>();
		Assert.True(open._openFlower.activeSelf && !open._closeFlower.activeSelf);
		Land();
		PropCloud cloud = Touch(Prop.PropEnum.Cloud, 0.5f, c =>
		{
			PropCloud o = c.gameObject.AddComponent<PropCloud>();
			o._normalCloud = Off("Plain", c.gameObject);
			o._colorCloud = Off("Colour", c.gameObject);
			c.destroyedAfterTrigger = false;
		}).GetComponent<PropCloud>();
		Assert.True(cloud._colorCloud.activeSelf);
		Assert.Equal(score + 100, Data.self.curChapterScore);
		Land();
		pad = Touch(Prop.PropEnum.Tortoise, 0);
		Assert.True(RunUntil(() => pad == null, 1));
		Assert.Equal(Player.StateType.Roll, p.curStateType);
		Assert.Equal(p.jumpSpeed, p.myRigidbody.velocity.y, 1f);

		// The growth potion: big and fast after the 1.5 s change, back to size and speed after its time.
		Land();
		float speed = p.moveSpeed;
		Touch(Prop.PropEnum.SpeedUp_Big_Area, 1.8f, b => b._scaleMultiple = 2);
		Assert.True(p.inLargeState);
		Assert.Equal(2, p.transform.localScale.x, 0.05f);
		Assert.Equal(15, p.curMoveSpeed);
		Assert.True(RunUntil(() => !p.inLargeState, 2));
		Engine.Run(1.6f);
		Assert.Equal(1, p.transform.localScale.x, 0.05f);
		Assert.Equal(speed, p.curMoveSpeed);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J14_portals_stars_tortoises_and_rebound_props()
	{
		// The start portal moves the role to its point; the end portal brings it back where it left.
		PropProtal go = Pad("Portal", 1.5f).AddComponent<PropProtal>();
		float at = go.transform.position.z;
		Transform there = go._transferPoint = Lay("There", Ahead(80, 0.1f)).transform;
		Assert.True(RunUntil(() => go == null, 1));
		Assert.Equal(there.position.z, p.transform.position.z, 0.3f);
		Vector3 left = p._preTransferPosition;
		Assert.InRange(left.z, at - 1.5f, at);
		// The camera glides there on its own while the role waits; then it follows again and control returns.
		CameraMove cam = CameraMove.self;
		Engine.Run(1.2f);
		Assert.True(p.curIsDisControl && !cam.enabled);
		Assert.Equal(there.position.z + cam.wide, cam.transform.position.z, 0.1f);
		Assert.True(RunUntil(() => !p.curIsDisControl, 1));
		Assert.True(cam.enabled && cam.lookTarget == p.transform);
		Land();
		PropProtal back = Pad("Portal", 1.5f).AddComponent<PropProtal>();
		back._protalType = PropProtal.ProtalType.PROTAL_END;
		Assert.True(RunUntil(() => back == null, 1));
		Assert.Equal(left.z, p.transform.position.z, 0.3f);
		Assert.True(RunUntil(() => !p.curIsDisControl, 2.5f));

		// A caught star scores 50 and counts, then flies off; a missed one cries and clears the star count.
		Land();
		int score = Data.self.curChapterScore, stars = Data.self.receiveStarNum;
		PropSmileStar caught = Star(1.5f), missed = Star(-3);
		p._curStarCount = 3;
		Engine.Run(0.5f);
		Assert.Equal(score + 50, Data.self.curChapterScore);
		Assert.Equal(stars + 1, Data.self.receiveStarNum);
		Assert.True(missed._cryStar.activeSelf && !missed._smileStar.activeSelf);
		Assert.Equal(0, p._curStarCount);
		Assert.True(RunUntil(() => caught == null, 1.5f));

		// A tortoise walks while in view, stops when jumped on, flings the role up and scores 100.
		Land();
		GameObject tg = Pad("Tortoise", 5, 0);
		tg.AddComponent<MeshRenderer>();
		PropTortoise t = tg.AddComponent<PropTortoise>();
		t._curAnimator = tg.AddComponent<Animator>();
		t._effectObj = Off("Effect", tg);
		t._moveSpeed = 1;
		float z0 = tg.transform.position.z;
		score = Data.self.curChapterScore;
		Assert.True(RunUntil(() => t._effectObj.activeSelf, 2));
		Assert.True(RunUntil(() => p.curStateType == Player.StateType.Jump, 0.2f));
		Assert.True(t._curAnimator.GetBool("Trigger"));
		Assert.Equal(score + 100, Data.self.curChapterScore);
		float z = tg.transform.position.z;
		Engine.Run(0.3f);
		Assert.True(z > z0 && z == tg.transform.position.z);

		// A rebound prop throws the first role back twice and breaks on the third run into it with a sprint.
		Land();
		GameObject rg = Pad("Rebound", 2, 0);
		rg.AddComponent<Animator>();
		ReboundProp r = rg.AddComponent<ReboundProp>();
		r.bloodObjs = new GameObject[0];
		Assert.True(RunUntil(() => p.curMoveSpeed < 0, 1));
		Assert.True(RunUntil(() => !rg.activeSelf, 8));
		Assert.Equal(Player.StateType.Sprint, p.curStateType);
		Assert.Empty(Engine.errors);
	}

	PropSmileStar Star(float z)
	{
		PropSmileStar s = Pad("Star", z).AddComponent<PropSmileStar>();
		s._smileStar = new GameObject("Smile");
		s._cryStar = Off("Cry");
		s._catchEffect = Off("Catch");
		s._effectTrail = Off("Trail");
		return s;
	}
}
