/*
 * Walks the role screen: browsing previews roles without selecting them, buying and upgrading
 * spend coins and diamonds, and leaving while an unowned role is shown asks first. A second test
 * checks that short currency leads to a charge that only goes through when billing is set to pay.
 */
using UnityEngine;
using Xunit;

public class J05_RoleSelectTest : GameTest
{
	static int Coins => Item(ItemID.Coin).Count;

	[Fact]
	public void J05_browse_buy_upgrade_to_max_and_ask_before_an_unowned_role()
	{
		RoleSelectView view = RoleSelect();
		view.ShowNextObj();
		// ShowNextObj changes only the previewed role (curTempPlayerId); the chosen role changes
		// later, once the purchase succeeds.
		Assert.Equal(1, PlayerDataMgr.instance.curTempPlayerId);
		Assert.Equal("120", view._playerAttribute._textPower.text);
		Assert.Equal("8000", view.unlocakPriceText.text);
		view.ShowNextObj();
		Assert.Equal("140", view._playerAttribute._textPower.text);
		Assert.Equal("150", view.unlocakPriceText.text);
		view.ShowPreviousObj();

		// Coins start at 0 here: 9500 less the 8000 price leaves the 1500 checked below.
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Coin, 9500);
		view.ButtonBuyCallBack();
		Assert.Equal(1, Item(ItemID.Player2).Count);
		Assert.Equal(1500, Coins);
		Assert.Contains("Player2 x1", GameHost.Describe());
		Top<AchievesPopupView>().OkButtonCallback();
		Assert.Equal(1, PlayerDataMgr.instance.curPlayerId);

		// The first upgrade costs exactly the 1500 coins left, which brings the count to 0.
		view.Upgrade();
		Assert.Equal(2, Item(ItemID.Player2).Level);
		Assert.Equal(0, Coins);
		Assert.Equal("3000", view.upgradePriceText.text);
		Assert.Equal("150", view._playerAttribute._textPower.text);

		LSDK.LItemManager.Instance.AddItem((int)ItemID.Diamond, 80);
		view.OneKeyUpgrade();
		Assert.Equal(PlayerDataMgr.maxGrade, Item(ItemID.Player2).Level);
		Assert.Equal(0, Item(ItemID.Diamond).Count);
		Assert.True(view._imgFullLevel.activeSelf);
		Assert.False(view._btnUpgrade.activeSelf);
		Assert.False(view._btnOneKeyUpgrade.activeSelf);

		// After the unowned third role is previewed, leaving asks first, and SetDoneFunc takes the
		// preview back to the owned role 1, so the next GoToPetSelectView goes through.
		view.ShowNextObj();
		view.GoToPetSelectView();
		Assert.Contains("Player3", Top<WhetherContinuePopupView>().tip.text);
		Top<WhetherContinuePopupView>().SetDoneFunc();
		Assert.Equal(1, PlayerDataMgr.instance.curTempPlayerId);
		view.GoToPetSelectView();
		Engine.Run(0.2f);
		Top<PetSelectView>();
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void Too_little_currency_offers_a_charge_that_billing_refuses_unless_paid()
	{
		RoleSelectView view = RoleSelect();
		view.ShowNextObj();
		view.ButtonBuyCallBack();
		Assert.Contains("6</size>元", Top<BuyTipsPopupView>()._textTips.text);
		Top<BuyTipsPopupView>().Buy();
		Assert.Equal(0, Item(ItemID.Player2).Count);
		Assert.Equal(0, Coins);
		Top<RoleSelectView>();

		view.ShowObjByIndex(0);
		Assert.Equal(0, PlayerDataMgr.instance.curPlayerId);
		view.Upgrade();
		Assert.Contains("1000", Top<SpecialSecondPopupView>().tipText.text);
		Top<SpecialSecondPopupView>().SetDone();
		Top<BuyTipsPopupView>().Buy();
		Assert.Equal(1, Item(ItemID.Player1).Level);

		// With billing set to pay, the same refused charge now raises the level while coins stay
		// at 0, so the upgrade was paid by the charge.
		LBilling.testPays = true;
		view.Upgrade();
		Top<SpecialSecondPopupView>().SetDone();
		Top<BuyTipsPopupView>().Buy();
		Assert.Equal(2, Item(ItemID.Player1).Level);
		Assert.Equal(0, Coins);
	}
}
