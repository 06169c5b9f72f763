/*
 * Drives the pet screen the way a player would. It browses to pet id 4, buys it with granted coins
 * and diamonds, and upgrades it to the top grade. It then reboots and enters level 1 to check that
 * the chosen pet spawns in the run. A second test checks that a purchase without enough currency
 * only opens the shortfall prompt and a billing offer, which grants nothing. Both tests reach the
 * pet view through the role screen, and Give adds items directly to the item manager.
 */
using UnityEngine;
using Xunit;

public class J07_PetTest : GameTest
{
	PetSelectView OpenPetSelect()
	{
		RoleSelect().GoToPetSelectView();
		return Top<PetSelectView>();
	}

	static void Give(ItemID id, int count)
	{
		LSDK.LItemManager.Instance.AddItem((int)id, count);
	}

	[Fact]
	public void J07_browse_buy_upgrade_choose_a_pet_and_it_joins_the_run()
	{
		PetSelectView view = OpenPetSelect();
		Assert.Equal("50", view._petAttribute._textPower.text);
		Assert.Equal("3000", view.unlocakPriceText.text);
		for (int i = 0; i < 5; i++)
		{
			view.ShowNextObj();
		}
		Assert.Equal(4, PetDataMgr.instance.curTempPetId);
		Assert.Equal("90", view._petAttribute._textPower.text);
		Assert.Equal("300", view.unlocakPriceText.text);

		// The grants are sized so that buying and upgrading spend them to zero, as the later coin
		// and diamond checks expect.
		Give(ItemID.Diamond, 390);
		Give(ItemID.Coin, 1600);
		view.ButtonBuyCallBack();
		Assert.Equal(1, Item(ItemID.Pet5).Count);
		Assert.Contains("Pet5 x1", GameHost.Describe());
		Top<AchievesPopupView>().OkButtonCallback();
		Assert.Equal(4, PetDataMgr.instance.curPetId);
		view.Upgrade();
		Assert.Equal(2, Item(ItemID.Pet5).Level);
		Assert.Equal(0, Item(ItemID.Coin).Count);
		view.OneKeyUpgrade();
		Assert.Equal(PetDataMgr.maxGrade, Item(ItemID.Pet5).Level);
		Assert.Equal(0, Item(ItemID.Diamond).Count);
		Assert.True(view._imgFullLevel.activeSelf);
		Assert.False(view._btnUpgrade.activeSelf);

		// Pushing the upgrade context brings up the pet gallery, which must show entry 4, the pet
		// just bought.
		ContextManager.Instance.Push(new PetUpgradeContext());
		Assert.True(Top<PetUpgradeView>()._pets[4].activeSelf);
		Top<PetUpgradeView>().Close();

		Boot();
		Assert.Equal(4, PetDataMgr.instance.curPetId);
		OpenPetSelect().GoToLevelSceneView();
		Top<LevelSelectView>().GoToLevel(1);
		Assert.True(RunUntil(() => Pet.self != null));
		Assert.Equal(4, Pet.self.id);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void Too_little_currency_for_a_pet_is_not_paid_and_offers_a_charge_that_billing_refuses()
	{
		PetSelectView view = OpenPetSelect();
		view.ShowNextObj();
		view.ButtonBuyCallBack();
		Assert.Contains("6000", Top<SpecialSecondPopupView>().tipText.text);
		Top<SpecialSecondPopupView>().SetDone();
		Top<BuyTipsPopupView>().Buy();
		Assert.Equal(0, Item(ItemID.Pet2).Count);
		Top<PetSelectView>();
	}
}
