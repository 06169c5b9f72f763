using UnityEngine;
using Xunit;

public class J14_PickupsTest : LevelTest
{
	/// <summary>Lays a prop on the role's path and runs into it.</summary>
	Prop Touch(Prop.PropEnum kind, float run = 0.5f)
	{
		GameObject g = Lay("Prop", "Trigger", Ahead(1.5f), typeof(SphereCollider));
		g.GetComponent<SphereCollider>().isTrigger = true;
		Prop prop = g.AddComponent<Prop>();
		prop.propEnum = kind;
		prop._speedUpTime = 1;
		prop._speed = 9;
		prop.effectObj = new GameObject("Effect");
		Engine.Run(run);
		return prop;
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
		GameObject hole = Lay("Hole", "Trigger", Ahead(1.5f), typeof(BoxCollider));
		hole.GetComponent<BoxCollider>().isTrigger = true;
		Hole h = hole.AddComponent<Hole>();
		h.attackWithLevels = new int[5];
		h.reviveEffectObj = new GameObject("Effect");
		h.points = new[] { Lay("Back", "Default", Ahead(-20, 0)).transform, Lay("Revive", "Default", Ahead(30, 0.1f)).transform };
		Vector3 revive = h.points[1].position;
		Engine.Run(0.5f);
		Assert.Equal(hp - 1, PlayerDataMgr.instance.hpShowNum);
		Assert.True(p.curIsDisControl);
		Assert.True(RunUntil(() => !p.curIsDisControl, 1));
		Assert.Equal(revive.z, p.transform.position.z, 0.3f);
		Assert.Empty(Engine.errors);
	}
}
