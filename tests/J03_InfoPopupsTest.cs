/*
 * Checks the start screen's information popups: each opens over the start screen, which stays
 * active beneath it, shows its content, and closes back to that same start screen. A second test
 * boots a player past the guide to check the game tip.
 */
using System;
using UnityEngine;
using Xunit;

public class J03_InfoPopupsTest : GameTest
{
	StartGameView start;

	public J03_InfoPopupsTest()
	{
		// The sign-in popup opens by itself at boot, and Escape closes it, so each test starts
		// with the start screen on top.
		RunUntil(() => GameHost.TopView() is SignPopupView);
		GameHost.Command("key Escape");
		start = Top<StartGameView>();
	}

	/// <summary>Opens the popup and checks it is on top, with the start screen still under it.</summary>
	T Open<T>(Action open) where T : BaseView
	{
		open();
		Engine.Frame(1f / 60);
		T view = Top<T>();
		// The popup is stacked over the start screen instead of replacing it, so the start
		// screen's object must still be active.
		Assert.True(start.gameObject.activeInHierarchy);
		return view;
	}

	void ClosesBackToStart(Action close)
	{
		close();
		Engine.Frame(1f / 60);
		// Assert.Same proves the start screen object was kept under the popup and not rebuilt when
		// the popup closed.
		Assert.Same(start, Top<StartGameView>());
	}

	[Fact]
	public void J03_info_popups_open_over_the_start_screen_show_their_content_and_close()
	{
		HelpPopupView help = Open<HelpPopupView>(start.SetToHelpView);
		Assert.Equal(LPayment.Instance.paySDK.GetHelp(), help.helpText.text);
		ClosesBackToStart(help.Close);
		Open<HelpPopupView>(start.SetToHelpView);
		ClosesBackToStart(() => GameHost.Command("key Escape"));

		AboutPopupView about = Open<AboutPopupView>(start.SetToAboutView);
		Assert.Equal(LPayment.Instance.paySDK.GetAbout(), about.AboutText.text);
		ClosesBackToStart(about.Close);
		Open<AboutPopupView>(start.SetToAboutView);
		ClosesBackToStart(() => GameHost.Command("key Escape"));

		// No start-screen button is used for this popup; its context is pushed straight onto the
		// context manager.
		FestivalPopupView festival = Open<FestivalPopupView>(() => ContextManager.Instance.Push(new FestivalPopupContext()));
		Assert.True(festival.part2obj.activeSelf && festival.btnExit.activeSelf);
		ClosesBackToStart(festival.Close);

		// The gain panel lists each thing given and sizes itself for the count.
		AchievesPopupView gain = Open<AchievesPopupView>(() =>
		{
			UiMgr.self.SetGainThingItem((int)ItemID.Diamond, 15, 1);
			UiMgr.self.SetGainThingItem((int)ItemID.Coin, 1000, 2);
		});
		Assert.Equal("Diamond\nx15", gain.thingsItem[0].thingInfo.text);
		Assert.Equal("Coin\nx1000", gain.thingsItem[1].thingInfo.text);
		Assert.False(gain.thingsItem[2].gameObject.activeSelf);
		// Two things were given, so the panel takes the viewDelta entry at index 1, the size for a
		// count of two.
		Assert.Equal(gain.viewDelta[1], gain.viewTran.sizeDelta);
		ClosesBackToStart(gain.OkButtonCallback);
		gain = Open<AchievesPopupView>(() => UiMgr.self.SetGainThingItem((int)ItemID.Coin, 5, 1));
		Assert.Equal("Coin\nx5", gain.thingsItem[0].thingInfo.text);
		Assert.False(gain.thingsItem[1].gameObject.activeSelf);
		ClosesBackToStart(() => GameHost.Command("key Escape"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void Game_tip_opens_at_start_for_a_player_past_the_guide_shows_its_exit_after_two_seconds_and_leads_to_sign_in()
	{
		// A saved guide stage of 1 makes the player count as past the guide, so the game tip, not
		// the sign-in popup, is on top after the boot.
		LPlayerUtils.Save("guideStage", 1);
		Boot();
		GameTipPopupView tip = Top<GameTipPopupView>();
		Assert.True(tip.part1Obj.activeSelf);
		Assert.False(tip.btnExit.activeSelf);
		Engine.Run(2);
		Assert.True(tip.part2obj.activeSelf && tip.btnExit.activeSelf);
		Assert.False(tip.part1Obj.activeSelf);
		tip.Close();
		Engine.Frame(1f / 60);
		Top<StartGameView>();
		// The sign-in popup follows 0.2 s after the tip closes, while the tip's close animation runs.
		Assert.True(RunUntil(() => GameHost.TopView() is SignPopupView, 1));
		Assert.Empty(Engine.errors);
	}
}
