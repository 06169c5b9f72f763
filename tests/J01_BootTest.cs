/*
 * Boots the game and checks that player and pet data have loaded, that the start screen lies under
 * the sign-in popup, and that a flipped music toggle survives a reboot.
 */
using UnityEngine;
using Xunit;

public class J01_BootTest : GameTest
{
	[Fact]
	public void J01_boot_loads_data_shows_start_screen_and_saves_sound_toggles()
	{
		Assert.Equal(4, PlayerDataMgr.instance.allPlayerProperties.Count);
		Assert.NotEmpty(PetDataMgr.instance.allPetProperties);
		RunUntil(() => GameHost.TopView() is SignPopupView);
		GameHost.Command("key Escape");
		StartGameView start = Top<StartGameView>();

		bool music = Data.self.saveIsMusic;
		start.MusicButtonCallback();
		Assert.Equal(!music, Data.self.saveIsMusic);
		Boot();
		Assert.Equal(!music, Data.self.saveIsMusic);
		Assert.Empty(Engine.errors);
	}
}
