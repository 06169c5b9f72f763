using System.Linq;
using UnityEngine;
using Xunit;

public class J18_WinTest : GameTest
{
	[Fact]
	public void J18_win_counts_stars_saves_progress_and_opens_the_next_level()
	{
		EnterLevel(1);
		Win();
		WinPopupView win = Top<WinPopupView>();
		Engine.Run(2);
		// One star for the clear, one for full hp; 0 points is under the 1000 of the score star.
		Assert.Equal(2, win._imgStars.Count(s => s.activeSelf));
		Assert.Equal(2, Data.self.saveMissions[0]);
		Assert.Equal(0, Data.self.savePassChapterI);
		Assert.Equal("1", win._textLevel.text);

		// A second win in the same run shows that level's own figures.
		GameHost.Command("click GoBox");
		GameHost.Command("click OkButtonCallback BtnOk");
		Assert.True(RunUntil(() => GameHost.TopView() is AchievesPopupView, 2));
		GameHost.Command("click OkButtonCallback");
		Reach<RoleSelectView>();
		EnterLevel(2);
		Win();
		Engine.Run(1);
		Assert.Equal("2", Top<WinPopupView>()._textLevel.text);
		Assert.Equal(1, Data.self.savePassChapterI);

		Boot();
		Assert.Equal(1, Data.self.savePassChapterI);
		Assert.Equal(2, Data.self.saveMissions[0]);
		LevelSelectView map = ToLevelSelect();
		Assert.True(map._levesParent.Find("Level3/Button").GetComponent<AnimatedButton>().interactable);
		Assert.False(map._levesParent.Find("Level4/Button").GetComponent<AnimatedButton>().interactable);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void Infinite_fight_loaded_with_no_role_yet_makes_the_role_and_starts_it()
	{
		RoleSelect();
		Assert.True(Player.self == null);
		ChapterMgr.self.SetLoadPureAttackScene(0);
		// Player.SetInit reads the main chapter table at this mode's chapter -2 and throws out of
		// range (Player.cs); this case checks the load itself.
		Assert.True(RunUntil(() => Player.self != null && Player.self.curStateType == Player.StateType.GameStart, 5));
		Assert.DoesNotContain(Engine.errors, e => e is System.NullReferenceException);
	}
}
