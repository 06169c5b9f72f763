/*
 * Covers the donut exchanger opened from the level map. The first test starts with 460 donuts and
 * spends them on the three offers in turn. These are 50 for 1000 coins, 100 for 50 diamonds and
 * 300 for pet item 204, which leaves 410, 310 and then 10. It then reboots to check that the donut
 * and coin totals were saved. The second test checks that having too few donuts leaves the donuts
 * and items unchanged.
 */
using UnityEngine;
using Xunit;

public class J10_ExchangeTest : GameTest
{
	[Fact]
	public void J10_donuts_are_exchanged_for_coins_diamonds_and_a_pet_and_saved()
	{
		ToLevelSelect().ButtonExchangeCallBack();
		ExchangerPopupView ex = Top<ExchangerPopupView>();
		Data.self.donutCount = 460;
		int coins = Item(ItemID.Coin).Count, diamonds = Item(ItemID.Diamond).Count;

		ex.SetExchanger(1);
		Assert.Equal(410, Data.self.donutCount);
		Assert.Equal(coins + 1000, Item(ItemID.Coin).Count);
		Top<AchievesPopupView>().OkButtonCallback();
		ex.SetExchanger(2);
		Assert.Equal(310, Data.self.donutCount);
		Assert.Equal(diamonds + 50, Item(ItemID.Diamond).Count);
		Top<AchievesPopupView>().OkButtonCallback();
		ex.SetExchanger(3);
		Assert.Equal(10, Data.self.donutCount);
		Assert.Equal(1, Item((ItemID)204).Count);
		Assert.True(Data.self.isBuyPet);
		Top<AchievesPopupView>().OkButtonCallback();
		Assert.False(ex.buyPetBtn.activeSelf);

		Boot();
		Assert.Equal(10, Data.self.donutCount);
		Assert.Equal(coins + 1000, Item(ItemID.Coin).Count);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J10_too_few_donuts_take_nothing_and_show_tips()
	{
		ToLevelSelect().ButtonExchangeCallBack();
		ExchangerPopupView ex = Top<ExchangerPopupView>();
		Data.self.donutCount = 299;
		int coins = Item(ItemID.Coin).Count;
		ex.SetExchanger(3);
		Top<ExchangerTipsPopup>();
		Assert.Equal(299, Data.self.donutCount);
		Assert.Equal(0, Item((ItemID)204).Count);
		// 49 is one short of the 50 that the coin offer takes.
		Data.self.donutCount = 49;
		ex.SetExchanger(1);
		Assert.Equal(49, Data.self.donutCount);
		Assert.Equal(coins, Item(ItemID.Coin).Count);
	}
}
