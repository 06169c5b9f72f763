using System;
using UnityEngine;
using Xunit;

public class J23_SaveLoadTest : GameTest
{
	[Fact]
	public void J23_items_roles_pets_progress_settings_and_sign_in_survive_a_restart()
	{
		RunUntil(() => GameHost.TopView() is SignPopupView);
		Top<SignPopupView>().Get();
		Engine.Frame(1f / 60);
		GameHost.Command("key Escape");
		Top<StartGameView>().EffectButtonCallback();
		int coins = Item(ItemID.Coin).Count;

		// A role and a pet bought and upgraded through the SDK, then chosen.
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Player2, 1);
		LSDK.LItemManager.Instance.UpgradeItem((int)ItemID.Player2, 2);
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Pet2, 1);
		LSDK.LItemManager.Instance.UpgradeItem((int)ItemID.Pet2, 1);
		PlayerDataMgr.instance.curPlayerId = 1;
		PetDataMgr.instance.curPetId = 1;

		Data.self.savePassChapterI = 4;
		Data.self.donutCount = 60;
		Data.self.saveMissions[2] = 3;
		Data.self.savePlayers[1].hasAakening = 1;
		Data.MaxHP[1] = 2;
		Data.self.SetSaveData();

		// A new process starts with fresh static data.
		Array.Clear(Data.MaxHP);
		Boot();
		Engine.Run(1);
		StartGameView start = Top<StartGameView>();
		Assert.Equal(coins, Item(ItemID.Coin).Count);
		Assert.Equal(1, Item(ItemID.Player2).Count);
		Assert.Equal(3, PlayerDataMgr.instance.GetPlayerCurLevel(1));
		Assert.Equal(1, Item(ItemID.Pet2).Count);
		Assert.Equal(2, PetDataMgr.instance.GetCurLevel(1));
		Assert.Equal(1, PlayerDataMgr.instance.curPlayerId);
		Assert.Equal(1, Data.self.savePetI);
		Assert.Equal(4, Data.self.savePassChapterI);
		Assert.Equal(60, Data.self.donutCount);
		Assert.Equal(3, Data.self.saveMissions[2]);
		Assert.Equal(1, Data.self.savePlayers[1].hasAakening);
		Assert.Equal(2, Data.MaxHP[1]);
		Assert.False(Data.self.savaIsEffect);
		Assert.False(start._effectButton._swapped);
		Assert.True(Data.self.saveIsMusic);
		Assert.Equal(1, Data.self._awardDays);
		Assert.True(Data.self.IsGetAward());
		Assert.Empty(Engine.errors);
	}
}
