/*
 * Checks the level map and entering a level. With item 201 granted, only level 1's button is
 * interactable. Entering level 1 passes through the loading view to the HUD, with the role at
 * StartPoint and a pet present.
 */
using UnityEngine;
using Xunit;

public class J08_LevelSelectTest : GameTest
{
	static bool Open(LevelSelectView map, int level)
	{
		return map._levesParent.Find("Level" + level + "/Button").GetComponent<AnimatedButton>().interactable;
	}

	[Fact]
	public void J08_only_reached_levels_open_and_a_chosen_level_loads_with_hud_role_and_pet_at_start()
	{
		LSDK.LItemManager.Instance.AddItem(201, 1);
		LevelSelectView map = ToLevelSelect();
		Assert.True(Open(map, 1));
		Assert.False(Open(map, 2));
		Assert.Equal("Level1", map._currentLevel.parent.name);

		map.GoToLevel(1);
		Assert.True(RunUntil(() => GameHost.TopView() is LoadingView, 1));
		Assert.True(RunUntil(() => GameHost.TopView() is MainMenuView && Player.self != null));
		Assert.Equal(0, Data.self.curChapterI);
		Assert.Equal(GameObject.Find("StartPoint").transform.position, Player.self.transform.position);
		Assert.Equal(0, PetDataMgr.instance.curPetId);
		Assert.NotNull(Pet.self);
		Assert.Empty(Engine.errors);
	}
}
