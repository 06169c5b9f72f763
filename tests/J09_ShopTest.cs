/*
 * Exercises paid purchases from the shop, the role gift, the gift packs and the in-level HUD. Each
 * test first buys while billing refuses, and asserts that no item is granted. It then sets
 * LBilling.testPays and buys again, asserting that the items arrive and that an AchievesPopupView
 * lists them through GameHost.Describe. The last test waits for the server config, lets the role
 * die on obstacles, and buys the role gift from the HUD. It checks that the role revives and the
 * same HUD stays on top.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J09_ShopTest : GameTest
{
	/// <summary>
	/// Scans every Text under the UI root for an exact match, so a toast is found only while it is
	/// still in the hierarchy.
	/// </summary>
	static bool Toast(string text)
	{
		return UIDataMgr.Instance.GetComponentsInChildren<Text>().Any(t => t.text == text);
	}

	LevelSelectView OpenLevelSelect()
	{
		RoleSelect().GoToPetSelectView();
		Top<PetSelectView>().GoToLevelSceneView();
		return Top<LevelSelectView>();
	}

	[Fact]
	public void J09_shop_and_role_gift_grant_nothing_unpaid_and_list_the_items_once_paid()
	{
		RoleSelectView role = RoleSelect();
		role.ShowShop();
		Top<ShopPopupView>().SetBuyThing(0);
		Assert.Equal(0, Item(ItemID.Coin).Count);
		// The first shop entry, refused by billing, must give no coins and must show the failure
		// toast.
		Assert.True(Toast("购买失败！"));
		Top<ShopPopupView>().Close();
		role.ShowRoleGift();
		Top<RoleGiftPoputView>().Buy();
		Assert.Equal(0, Item(ItemID.Player4).Count);
		Top<RoleGiftPoputView>();

		LBilling.testPays = true;
		Top<RoleGiftPoputView>().Buy();
		Assert.Equal(3, Item(ItemID.Player2).Count + Item(ItemID.Player3).Count + Item(ItemID.Player4).Count);
		string gains = GameHost.Describe();
		Assert.StartsWith("[AchievesPopupView]", gains);
		Assert.Contains("Player2 x1", gains);
		Assert.Contains("Player4 x1", gains);
		Top<AchievesPopupView>().OkButtonCallback();
		Assert.False(role.btnRoleGift.activeSelf);

		role.ShowShop();
		Top<ShopPopupView>().SetBuyThing(4);
		// Once billing pays, shop entry 4 is expected to grant 800 diamonds.
		Assert.Equal(800, Item(ItemID.Diamond).Count);
		Assert.Contains("Diamond x800", GameHost.Describe());
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void Gift_packs_show_their_pay_config_price_and_grant_only_when_billing_pays()
	{
		LevelSelectView level = OpenLevelSelect();
		level.OnClickToBuyMonth();
		Assert.Equal("10元/月", Top<BuyMonthGiftPopupView>().buyPriceText.text);
		Top<BuyMonthGiftPopupView>().OnDetials();
		Top<MonthGiftDetialView>().Close();
		Top<BuyMonthGiftPopupView>().Buy();
		// Billing still refuses here, so the month gift must stay unbought.
		Assert.False(LMonthGiftManager.GetIsMonthGiftHasBuy());
		Top<BuyMonthGiftPopupView>().Close();

		level.SetToNewComerPackage();
		Assert.Contains("10元每月", Top<NewComerpopupView>().tips.text);
		Top<NewComerpopupView>().Close();
		level.SetToPennyPackage();
		Top<PennyPopupView>().SetBuyPennyGift();
		level.SetToPetPackage();
		Top<PetGiftPopupView>().Buy();
		// With billing refusing, none of the gift packs adds diamonds, coins or Pet1.
		Assert.Equal(0, Item(ItemID.Diamond).Count + Item(ItemID.Coin).Count + Item(ItemID.Pet1).Count);
		ContextManager.Instance.Push(new TrialRolePopupContext());
		Top<TrialRolePopupView>().SetBuyRole();
		Top<BuyTipsPopupView>().Buy();
		Assert.Equal(0, Item(ItemID.Player4).Count);
		Top<TrialRolePopupView>().Close();

		LBilling.testPays = true;
		Top<PetGiftPopupView>().Buy();
		Assert.Equal(5, new[] { ItemID.Pet1, ItemID.Pet2, ItemID.Pet3, ItemID.Pet4, ItemID.Pet5 }.Sum(id => Item(id).Count));
		Assert.Contains("Pet5 x1", GameHost.Describe());
		Top<AchievesPopupView>().OkButtonCallback();
		Top<PennyPopupView>().SetBuyPennyGift();
		Assert.Equal(1000, Item(ItemID.Coin).Count);
		Top<AchievesPopupView>().OkButtonCallback();
		Top<NewComerpopupView>().SetBuyNewComerGift();
		Assert.Equal(15, Item(ItemID.Diamond).Count);
		Top<AchievesPopupView>().OkButtonCallback();
		level.OnClickToBuyMonth();
		Top<BuyMonthGiftPopupView>().Buy();
		Assert.True(LMonthGiftManager.GetIsMonthGiftHasBuy());
	}

	[Fact]
	public void Role_gift_bought_from_the_hud_while_the_role_dies_revives_it_and_keeps_the_hud()
	{
		// The gift box flag comes from the server, so the test waits for it to arrive before
		// starting the run.
		Assert.True(WaitForServer(() => ShowGiftBox.instance.showGiftsbox == "0"));
		// as the server's "showRoleGiftFighting": "0" sets it
		UiMgr.self.showRoleGiftFighting = true;
		Data.self.savePassChapterI = 0;
		EnterLevel(1);
		MainMenuView hud = Top<MainMenuView>();
		Assert.True(hud.btnRoleGift.activeSelf);
		// Obstacles made with arguments 3, 18 and 33 bring the role down, and RunUntil allows up
		// to 15 for it to reach Dead.
		for (int i = 0; i < 3; i++)
		{
			Obstacle(3 + 15 * i);
		}
		Assert.True(RunUntil(() => Player.self.curStateType == Player.StateType.Dead, 15));

		hud.SetBtnRoleGift();
		LBilling.testPays = true;
		Top<RoleGiftPoputView>().Buy();
		Top<AchievesPopupView>().OkButtonCallback();
		// Buying from the HUD must not replace it: the same view instance stays on top.
		Assert.Same(hud, Top<MainMenuView>());
		Assert.False(hud.btnRoleGift.activeSelf);
		// One second of engine time lets the revive take effect before the state is read.
		Engine.Run(1);
		Assert.NotEqual(Player.StateType.Dead, Player.self.curStateType);
		Assert.Empty(Engine.errors);
	}
}
