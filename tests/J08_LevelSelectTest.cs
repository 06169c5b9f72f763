using UnityEngine;
using Xunit;

public class J08_LevelSelectTest : GameTest
{
	/// <summary>From the start screen (or the role screen a run returned to) through role and pet select to the level map, as the player goes.</summary>
	public static LevelSelectView ToLevelSelect()
	{
		Engine.Run(1);
		if (Object.FindObjectOfType<RoleSelectView>() == null)
		{
			Reach<StartGameView>().StartGame();
		}
		Reach<RoleSelectView>().GoToPetSelectView();
		PetSelectView pets = Top<PetSelectView>();
		pets.GoToLevelSceneView();
		if (GameHost.TopView() is WhetherContinuePopupView ask)
		{
			// Past the first level an unowned pet asks once; going on without it is allowed.
			ask.SetDoneFunc();
			pets.GoToLevelSceneView();
		}
		return Top<LevelSelectView>();
	}

	/// <summary>Starts a level from the map; the host lays the bare level.</summary>
	public static Player EnterLevel(int level)
	{
		ToLevelSelect().GoToLevel(level);
		Assert.True(RunUntil(() => Player.self != null && Player.self.curStateType == Player.StateType.GameStart));
		Assert.True(RunUntil(() => Player.self.curStateType == Player.StateType.Move && !Player.self.curIsDisControl));
		return Player.self;
	}

	/// <summary>Waits for view T, then closes with Escape what popped up over it (sign-in, tips, gift offers).</summary>
	public static T Reach<T>(float seconds = 10) where T : BaseView
	{
		Assert.True(RunUntil(() => Object.FindObjectOfType<T>() != null && !(GameHost.TopView() is LoadingView), seconds));
		for (int i = 0; i < 6 && !(GameHost.TopView() is T); i++)
		{
			if (GameHost.TopView() is GameTipPopupView tip)
			{
				tip.Close();
			}
			else
			{
				GameHost.Command("key Escape");
			}
			Engine.Run(0.3f);
		}
		return Top<T>();
	}

	public static T Lay<T>(string name, Vector3 position, string layer = "Default") where T : Component
	{
		GameObject g = new GameObject(name);
		g.layer = LayerMask.NameToLayer(layer);
		g.transform.position = position;
		return g.AddComponent<T>();
	}

	/// <summary>An obstacle on the road dz ahead of the role.</summary>
	public static Obstacle Obstacle(float dz)
	{
		BoxCollider box = Lay<BoxCollider>("Obstacle", Player.self.transform.position + new Vector3(0, 0.5f, dz));
		box.isTrigger = true;
		Obstacle o = box.gameObject.AddComponent<Obstacle>();
		o._curAnimator = box.gameObject.AddComponent<Animator>();
		return o;
	}

	/// <summary>Runs the role to the level's end; the WinPoint's trigger starts the win.</summary>
	public static void Win()
	{
		// Just short of the level's end: the role runs into the WinPoint the level holds.
		Player.self.transform.position = new Vector3(0, 0, GameHost.WinPointZ - 3);
		Assert.True(RunUntil(() => Player.self.curStateType == Player.StateType.Win, 3));
		Assert.True(RunUntil(() => GameHost.TopView() is WinPopupView, 8));
	}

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

		map.GoToLevel(1);
		Assert.True(RunUntil(() => GameHost.TopView() is LoadingView, 1));
		Assert.True(RunUntil(() => GameHost.TopView() is MainMenuView && Player.self != null));
		Assert.Equal(0, Data.self.curChapterI);
		Assert.Equal(GameObject.Find("StartPoint").transform.position, Player.self.transform.position);
		Assert.Equal(0, PetDataMgr.instance.curPetId);
		Assert.NotNull(Pet.self);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J08_progress_opens_two_levels_past_the_last_passed_and_survives_restart()
	{
		Data.self.savePassChapterI = 4;
		Boot();
		LevelSelectView map = ToLevelSelect();
		for (int level = 1; level <= 30; level++)
		{
			Assert.Equal(level <= 6, Open(map, level));
		}
		Assert.Equal("Level6", map._currentLevel.parent.name);
	}
}
