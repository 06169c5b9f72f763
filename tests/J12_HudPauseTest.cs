/*
 * Plays level 2 with the HUD. Hitting an obstacle drops the hp pips from 3 to 2, and a balloon
 * scores 50. It then uses the pause popup: a time scale of 0 freezes the role, continuing restores
 * it, restarting builds a new role and resets the chapter score, and a confirmed exit returns to
 * the role screen with no role.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J12_HudPauseTest : GameTest
{
	[Fact]
	public void J12_hud_follows_hp_and_score_and_pause_stops_continues_restarts_and_exits()
	{
		Data.self.savePassChapterI = 0;
		Player p = EnterLevel(2);
		MainMenuView hud = Top<MainMenuView>();
		// A local function that counts the active pip objects fresh on each call, so it follows
		// later changes to the HUD.
		int Pips() => hud._hps.Count(h => h.activeSelf);
		Assert.Equal(3, Pips());

		GameObject g = Lay("Balloon", p.transform.position + new Vector3(0, 0.5f, 3));
		g.AddComponent<BoxCollider>().isTrigger = true;
		Prop balloon = g.AddComponent<Prop>();
		balloon.propEnum = Prop.PropEnum.Balloon;
		balloon.effectObj = new GameObject("BalloonEffect");
		Obstacle(6);
		Engine.Run(1.5f);
		Assert.Equal("50", hud._textStar.text);
		Assert.Equal(2, Pips());
		hud.PlayerJump();
		Engine.Run(0.2f);
		Assert.Equal(Player.StateType.Jump, p.curStateType);

		hud.PauseGame();
		Top<PauseGamePopupView>();
		Assert.Equal(0, Time.timeScale);
		float z = p.transform.position.z;
		Engine.Run(1);
		Assert.Equal(z, p.transform.position.z);
		Top<PauseGamePopupView>().ContinueGame();
		Assert.Equal(1, Time.timeScale);
		Engine.Run(0.5f);
		// Half a second after continuing, the role must be more than 2 further forward, which
		// shows that movement resumed.
		Assert.True(p.transform.position.z > z + 2);
		Engine.Run(1);
		hud.PlayerAttactk();
		Assert.Equal(Player.StateType.RunAttack, p.curStateType);

		hud.PauseGame();
		Top<PauseGamePopupView>().ReStartGame();
		Assert.True(RunUntil(() => Player.self != null && Player.self != p && GameHost.TopView() is MainMenuView));
		Assert.Equal(1, Data.self.curChapterI);
		Assert.Equal(0, Data.self.curChapterScore);
		Assert.Equal(1, Time.timeScale);

		Top<MainMenuView>().PauseGame();
		Top<PauseGamePopupView>().ExitGame();
		Top<PauseSecondPopupView>().SetDone();
		Reach<RoleSelectView>();
		Assert.True(Player.self == null);
		Assert.Empty(Engine.errors);
	}
}
