/*
 * Wins level 1, opens the gift box and presses OK once. The button must turn non-interactable. The
 * random gains must fall within 200 to 399 coins and 2 to 4 diamonds, and the coins must be kept
 * on the way back to the role screen.
 */
using UnityEngine;
using Xunit;

public class J11_GiftBoxTest : GameTest
{
	[Fact]
	public void J11_gift_box_after_a_win_opens_once_and_adds_its_random_rewards()
	{
		EnterLevel(1);
		Win();
		int coins = Item(ItemID.Coin).Count, diamonds = Item(ItemID.Diamond).Count;
		GameHost.Command("click GoBox");
		AnimatedButton ok = Top<GiftBoxView>().transform.Find("BtnOk").GetComponent<AnimatedButton>();

		GameHost.Command("click OkButtonCallback BtnOk");
		Assert.False(ok.interactable);
		Assert.True(RunUntil(() => GameHost.TopView() is AchievesPopupView, 2));
		Engine.Run(2);
		int gotCoins = Item(ItemID.Coin).Count - coins, gotDiamonds = Item(ItemID.Diamond).Count - diamonds;
		Assert.InRange(gotCoins, 200, 399);
		Assert.InRange(gotDiamonds, 2, 4);

		GameHost.Command("click OkButtonCallback");
		Reach<RoleSelectView>();
		Assert.Equal(coins + gotCoins, Item(ItemID.Coin).Count);
		Assert.Empty(Engine.errors);
	}
}
