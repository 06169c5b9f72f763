/*
 * Exercises the death and revive flow of level 1. Die lays obstacles and waits for the relive
 * popup; the first test pays 50 diamonds to revive and then gives up on a second death, and the
 * second covers too few diamonds and the video path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J17_ReviveTest : GameTest
{
	/// <summary>Runs the role into three obstacles, 15 apart, until the relive popup shows.</summary>
	public static RelivePopupView Die()
	{
		for (int i = 0; i < 3; i++)
		{
			// Obstacles at 3, 18 and 33 ahead; Reach then allows up to 15 s.
			Obstacle(3 + 15 * i);
		}
		RelivePopupView relive = Reach<RelivePopupView>(15);
		Assert.Equal(Player.StateType.Dead, Player.self.curStateType);
		return relive;
	}

	[Fact]
	public void J17_dead_role_revives_for_50_diamonds_and_giving_up_returns_to_role_select()
	{
		Data.self.savePassChapterI = 0;
		EnterLevel(1);
		// 60 diamonds covers the 50 price, so the revive is paid from stock.
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Diamond, 60);
		int diamonds = Item(ItemID.Diamond).Count;
		Die().Relive();
		Assert.Equal(diamonds - 50, Item(ItemID.Diamond).Count);
		Assert.Equal(3, PlayerDataMgr.instance.hpShowNum);
		Assert.Equal(3, Top<MainMenuView>()._hps.Count(h => h.activeSelf));
		float z = Player.self.transform.position.z;
		Engine.Run(2.5f);
		Assert.NotEqual(Player.StateType.Dead, Player.self.curStateType);
		// More than 10 units of travel in 2.5 s shows the role is running again, not just
		// standing.
		Assert.True(Player.self.transform.position.z > z + 10);

		Die().Close();
		Reach<RoleSelectView>();
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J17_too_few_diamonds_go_to_unpaid_billing_and_video_needs_an_ad()
	{
		Data.self.savePassChapterI = 0;
		EnterLevel(1);
		int diamonds = Item(ItemID.Diamond).Count;
		Assert.True(diamonds < 50);
		RelivePopupView relive = Die();
		relive.Relive();
		Top<SpecialSecondPopupView>().SetDone();
		Engine.Run(0.5f);
		Assert.Equal(diamonds, Item(ItemID.Diamond).Count);
		Assert.Equal(Player.StateType.Dead, Player.self.curStateType);
		Assert.True(relive.gameObject.activeInHierarchy);

		// Escape is pressed until the relive popup is on top again, closing whatever opened over
		// it.
		while (GameHost.TopView() != relive)
		{
			GameHost.Command("key Escape");
		}
		relive.SetVideoGetAward();
		Assert.Equal("50钻石", relive.videoBtn.GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(Player.StateType.Dead, Player.self.curStateType);
		while (GameHost.TopView() != relive)
		{
			GameHost.Command("key Escape");
		}

		// With an ad reported as available, the video revive brings the role back and spends no
		// diamonds.
		GMGSDK.GMGSDK.testAdAvailable = true;
		relive.SetVideoGetAward();
		Assert.True(RunUntil(() => GameHost.TopView() is MainMenuView, 3));
		Assert.NotEqual(Player.StateType.Dead, Player.self.curStateType);
		Assert.Equal(diamonds, Item(ItemID.Diamond).Count);
	}
}
