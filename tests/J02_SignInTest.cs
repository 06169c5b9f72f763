using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class J02_SignInTest : GameTest
{
	static int Shown(GameObject[] frames)
	{
		return frames.Count(f => f.activeSelf);
	}

	[Fact]
	public void J02_get_adds_todays_award_once_and_frames_show_the_days()
	{
		Assert.True(RunUntil(() => GameHost.TopView() is SignPopupView));
		SignPopupView sign = Top<SignPopupView>();
		Assert.Equal(0, Shown(sign._imgGetFrames));
		Assert.True(sign._btnGet.activeSelf);
		int coins = Item(ItemID.Coin).Count;

		sign.Get();
		Engine.Frame(1f / 60);
		Assert.Equal(coins + 500, Item(ItemID.Coin).Count);
		AchievesPopupView gain = Top<AchievesPopupView>();
		Assert.Equal("Coin\nx500", gain.thingsItem[0].thingInfo.text);
		gain.OkButtonCallback();
		Engine.Frame(1f / 60);

		// The same day: the popup shows one day taken and offers no button to take another.
		Top<StartGameView>().Sign();
		Engine.Frame(1f / 60);
		sign = Top<SignPopupView>();
		Assert.Equal(1, Shown(sign._imgGetFrames));
		Assert.False(sign._btnGet.activeSelf);
		Assert.True(sign._imgGeted.activeSelf);
		Assert.Equal(coins + 500, Item(ItemID.Coin).Count);
		Assert.Empty(Engine.errors);
	}

	static void ClaimedOn(DateTime day)
	{
		LPlayerUtils.Save("awardDate", day.ToString("yyyy-MM-dd"));
	}

	[Fact]
	public void Sign_in_once_a_day_the_next_award_comes_on_the_next_calendar_day()
	{
		RunUntil(() => GameHost.TopView() is SignPopupView);
		Top<SignPopupView>().Get();

		// A restart the same day: the popup does not open by itself and the day count stays.
		Boot();
		Engine.Run(1);
		Assert.IsType<StartGameView>(GameHost.TopView());
		Assert.Equal(1, Data.self._awardDays);

		// The next day: the popup opens by itself and gives the second day's 10 diamonds.
		ClaimedOn(DateTime.Now.AddDays(-1));
		Boot();
		Assert.True(RunUntil(() => GameHost.TopView() is SignPopupView));
		SignPopupView sign = Top<SignPopupView>();
		Assert.Equal(1, Shown(sign._imgGetFrames));
		Assert.True(sign._btnGet.activeSelf);
		int diamonds = Item(ItemID.Diamond).Count;
		sign.Get();
		Assert.Equal(diamonds + 10, Item(ItemID.Diamond).Count);
		Assert.Equal(2, Data.self._awardDays);
		Assert.Equal(2, Shown(sign._imgGetFrames));

		// After the seventh day the week starts again with the first day's award.
		LPlayerUtils.Save("awardDays", 7);
		ClaimedOn(DateTime.Now.AddDays(-1));
		Boot();
		Assert.True(RunUntil(() => GameHost.TopView() is SignPopupView));
		int coins = Item(ItemID.Coin).Count;
		Top<SignPopupView>().Get();
		Assert.Equal(coins + 500, Item(ItemID.Coin).Count);
		Assert.Equal(1, Data.self._awardDays);
		Assert.Empty(Engine.errors);
	}
}
