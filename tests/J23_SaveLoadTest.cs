/*
 * Plays a short session through GameHost commands and view callbacks, then boots again over the
 * same saved data. After the reboot it checks that coins, the bought role and pet, the chosen ids,
 * level progress, missions, the music setting and sign-in all come back.
 */
using UnityEngine;
using Xunit;

public class J23_SaveLoadTest : GameTest
{
	[Fact]
	public void J23_items_roles_pets_progress_settings_and_sign_in_survive_a_restart()
	{
		// Played as a player: sign in, music off, a role bought and upgraded, a pet bought and chosen, level 1 won.
		RunUntil(() => GameHost.TopView() is SignPopupView);
		GameHost.Command("click Get");
		GameHost.Command("click OkButtonCallback");
		GameHost.Command("click MusicButtonCallback");
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Coin, 15000);
		RoleSelectView roles = RoleSelect();
		roles.ShowNextObj();
		roles.ButtonBuyCallBack();
		Top<AchievesPopupView>().OkButtonCallback();
		roles.Upgrade();
		roles.GoToPetSelectView();
		PetSelectView pets = Top<PetSelectView>();
		pets.ButtonBuyCallBack();
		Top<AchievesPopupView>().OkButtonCallback();
		pets.GoToLevelSceneView();
		Top<LevelSelectView>().GoToLevel(1);
		// Waits until the player exists and is in the Move state.
		RunUntil(() => Player.self != null && Player.self.curStateType == Player.StateType.Move);
		Win();
		Engine.Run(2);
		// The coin total after the win is what the reboot must restore.
		int coins = Item(ItemID.Coin).Count;

		// A new process starts over the same saved data.
		Boot();
		Engine.Run(1);
		Assert.Equal(coins, Item(ItemID.Coin).Count);
		Assert.Equal(1, Item(ItemID.Player2).Count);
		// One upgrade leaves role 1 at level 2.
		Assert.Equal(2, PlayerDataMgr.instance.GetPlayerCurLevel(1));
		Assert.Equal(1, Item(ItemID.Pet2).Count);
		Assert.Equal(1, PlayerDataMgr.instance.curPlayerId);
		Assert.Equal(1, Data.self.savePetI);
		Assert.Equal(0, Data.self.savePassChapterI);
		Assert.Equal(2, Data.self.saveMissions[0]);
		Assert.False(Data.self.saveIsMusic);
		// The music button reloads in its unswapped state, matching music off.
		Assert.False(Reach<StartGameView>()._musicButton._swapped);
		Assert.Equal(1, Data.self._awardDays);
		Assert.True(Data.self.IsGetAward());
		Assert.Empty(Engine.errors);
	}
}
