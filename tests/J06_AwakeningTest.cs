/*
 * Checks awakening from the role-upgrade screen. With enough diamonds it is bought once, saved
 * across a reboot, and makes a level start with the awakened model. With too few, the money offer
 * left unpaid changes nothing.
 */
using UnityEngine;
using Xunit;

public class J06_AwakeningTest : GameTest
{
	[Fact]
	public void J06_awakening_is_bought_once_saved_and_puts_the_awakened_model_in_the_run()
	{
		RoleSelect().ShowUpgrade();
		RoleUpgradeView view = Top<RoleUpgradeView>();
		Assert.Equal("200", view.awakenPriceText.text);
		// 250 diamonds against the shown price of 200 leave the 50 checked next.
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Diamond, 250);
		view.Awakening();
		Assert.Equal(50, Item(ItemID.Diamond).Count);
		Assert.Equal((int)LitJson.AwakenStatus.awaken, Data.self.savePlayers[0].hasAakening);
		Assert.False(view._btnAwakening.activeSelf);

		// The reboot reloads the saved data, so the hidden button and the shown badge must come
		// from the save.
		Boot();
		RoleSelect().ShowUpgrade();
		view = Top<RoleUpgradeView>();
		Assert.False(view._btnAwakening.activeSelf);
		Assert.True(view._imgAwaked.activeSelf);

		view.Close();
		Top<RoleSelectView>().GoToPetSelectView();
		Top<PetSelectView>().GoToLevelSceneView();
		Top<LevelSelectView>().GoToLevel(1);
		Assert.True(RunUntil(() => Player.self != null));
		Assert.StartsWith("Player0Awaken", Player.self.name);
	}

	[Fact]
	public void Awakening_with_too_few_diamonds_is_offered_for_money_and_unpaid_leaves_the_role_as_it_was()
	{
		RoleSelect().ShowUpgrade();
		RoleUpgradeView view = Top<RoleUpgradeView>();
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Diamond, 150);
		view.Awakening();
		Assert.Contains("Diamond", Top<BuyTipsPopupView>()._textTips.text);
		Top<BuyTipsPopupView>().Buy();
		// Boot sets LBilling.testPays to false, so the charge is refused.
		Assert.Equal((int)LitJson.AwakenStatus.noAwaken, Data.self.savePlayers[0].hasAakening);
		Assert.Equal(150, Item(ItemID.Diamond).Count);
		Assert.True(view._btnAwakening.activeSelf);
	}
}
