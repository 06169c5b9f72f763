using System.Linq;
using UnityEngine;
using Xunit;

public class J18_WinTest : GameTest
{
	[Fact]
	public void J18_win_counts_stars_saves_progress_and_opens_the_next_level()
	{
		J08_LevelSelectTest.EnterLevel(1);
		J08_LevelSelectTest.Win();
		WinPopupView win = Top<WinPopupView>();
		Engine.Run(2);
		// One star for the clear, one for full hp; 0 points is under the 1000 of the score star.
		Assert.Equal(2, win._imgStars.Count(s => s.activeSelf));
		Assert.Equal(2, Data.self.saveMissions[0]);
		Assert.Equal(0, Data.self.savePassChapterI);

		Boot();
		Assert.Equal(0, Data.self.savePassChapterI);
		Assert.Equal(2, Data.self.saveMissions[0]);
		LevelSelectView map = J08_LevelSelectTest.ToLevelSelect();
		Assert.True(map._levesParent.Find("Level2/Button").GetComponent<AnimatedButton>().interactable);
		Assert.False(map._levesParent.Find("Level3/Button").GetComponent<AnimatedButton>().interactable);
		Assert.Empty(Engine.errors);
	}
}
