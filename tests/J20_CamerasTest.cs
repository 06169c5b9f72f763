/*
 * Tests the level's camera pieces: the main follow camera and its triggers, the NPC intro,
 * scripted cameras and targets, the near zoom and the role select scene's camera and model
 * sliders. MainCamera gives the level's CameraMove a hidden skill camera and reads its offset to
 * the role. LayTrigger places a CameraTrigger with a given offset and follow flag. Most tests
 * enter level 1, lay their pieces inactive, fill their fields, activate them and then check
 * positions and flags after fixed runs of engine time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class J20_CamerasTest : GameTest
{
	Player p;

	/// <summary>The level's main camera, with the skill camera the scene gives it; offset = its distances to the role.</summary>
	static CameraMove MainCamera(out Vector3 offset)
	{
		CameraMove move = CameraMove.self;
		move.skillCamera = Lay("SkillCamera", Vector3.zero, move.transform);
		move.skillCamera.AddComponent<Camera>();
		move.skillCamera.SetActive(false);
		// The offset is taken as (deepth, heigh, wide) in that order and compared later as role
		// position plus offset.
		offset = new Vector3(move.deepth, move.heigh, move.wide);
		return move;
	}

	static void LayTrigger(Vector3 pos, Vector3 offset, bool follow)
	{
		GameObject g = Lay("CameraTrigger", pos);
		// Built inactive and switched on last, so the trigger starts with its offset, speed 3 and
		// follow flag already set.
		g.SetActive(false);
		g.AddComponent<BoxCollider>().isTrigger = true;
		CameraTrigger t = g.AddComponent<CameraTrigger>();
		t._cameraOffect = offset;
		t._speed = 3;
		t._isFllow = follow;
		g.SetActive(true);
	}

	[Fact]
	public void J20_main_camera_follows_the_role_and_triggers_change_its_offset()
	{
		p = EnterLevel(1);
		CameraMove cam = MainCamera(out Vector3 offset);
		p.SetGameStartRapidly();
		// The trigger at z 12 adds 4 to x; once the role passes z 22 the camera's x must be the
		// role's x + offset.x + 4, to one decimal, while z tracks the role to three decimals.
		LayTrigger(new Vector3(0, 1, 12), new Vector3(4, 1, 0), true);
		Engine.Run(1f);
		Assert.InRange(Vector3.Distance(p.transform.position + offset, cam.transform.position), 0, 0.1f);
		Assert.True(RunUntil(() => p.transform.position.z > 22, 5));
		Assert.Equal(p.transform.position.x + offset.x + 4, cam.transform.position.x, 1);
		Assert.Equal(p.transform.position.z + offset.z, cam.transform.position.z, 3);

		// A trigger that stops the follow: the camera eases to where it was plus the offset and stays.
		Vector3 before = cam.transform.position;
		// A non-follow trigger 1 ahead adds 2 to y; over 3 s the camera keeps its x, rises by 2
		// and moves less than 1 in z while the role runs on by more than 15.
		LayTrigger(p.transform.position + new Vector3(0, 1, 1), new Vector3(0, 2, 0), false);
		Engine.Run(3f);
		Assert.Equal(before.x, cam.transform.position.x, 1);
		Assert.Equal(before.y + 2, cam.transform.position.y, 1);
		Assert.InRange(cam.transform.position.z - before.z, 0, 1);
		Assert.True(p.transform.position.z > before.z + 15);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J20_npc_intro_lines_up_the_npcs_then_hands_the_camera_to_the_run()
	{
		List<NPCPlayer> npcs = new List<NPCPlayer>();
		GameObject npcCam = null;
		// The handler is declared first so the lambda can unsubscribe itself; it lays the intro
		// once, in the scene that EnterLevel loads.
		System.Action<Scene, LoadSceneMode> lay = null;
		lay = (scene, mode) =>
		{
			SceneManager.sceneLoaded -= lay;
			GameObject intro = Lay("GameStartMgr", Vector3.zero);
			intro.SetActive(false);
			GameStartMgr mgr = intro.AddComponent<GameStartMgr>();
			for (int i = 0; i < 3; i++)
			{
				// NPCs stand at x -2, 0 and 2, all at z 2.
				NPCPlayer npc = Lay("NPC" + i, new Vector3(2 * i - 2, 0, 2), intro.transform).AddComponent<NPCPlayer>();
				npc._curAnimator = npc.gameObject.AddComponent<Animator>();
				npcs.Add(npc);
			}
			mgr._npcPlayers = new List<NPCPlayer>(npcs);
			mgr._owl = Lay("Owl", new Vector3(0, 3, 4), intro.transform).AddComponent<Owl>();
			mgr._owl._animator = mgr._owl.gameObject.AddComponent<Animator>();
			npcCam = Lay("NpcCamera", new Vector3(-5, 2, -5), intro.transform);
			npcCam.AddComponent<Animator>();
			mgr._NpcCamera = npcCam;
			intro.SetActive(true);
		};
		SceneManager.sceneLoaded += lay;
		// The chosen role (kind 1) is not among the NPCs; the one after it moves up.
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Player2, 1);
		PlayerDataMgr.instance.curPlayerId = 1;
		p = EnterLevel(1);
		Assert.False(npcs[1].gameObject.activeSelf);
		Assert.Equal(new Vector3(-2, 0, 2), npcs[0].transform.position);
		Assert.Equal(new Vector3(0, 0, 2), npcs[2].transform.position);
		Assert.True(p.curIsDisControl);
		// The role stays out of control while the NPCs walk off and until GameStartMgr is gone; by
		// then the NPC camera's x and y match the main camera's.
		Assert.True(RunUntil(() => npcs[2].transform.position.z > 5, 6));
		Assert.True(p.curIsDisControl);
		Assert.True(RunUntil(() => GameStartMgr._instance == null, 4));
		Assert.Equal(CameraMove.self.transform.position.x, npcCam.transform.position.x, 1);
		Assert.Equal(CameraMove.self.transform.position.y, npcCam.transform.position.y, 1);
		Assert.False(p.curIsDisControl);
		Assert.Equal(Player.StateType.Move, p.curStateType);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J20_scripted_cameras_run_their_steps()
	{
		p = EnterLevel(1);
		CameraMove main = MainCamera(out _);

		GameObject black = Lay("Black", Vector3.zero);
		black.SetActive(false);
		ChangeBlackCamera steps = black.AddComponent<ChangeBlackCamera>();
		// The black camera shows at 0.5 s and hides after 1 s more, with Hide as its end; so at
		// 0.7 s the skill camera is on, and at 1.9 s it and the black object are off.
		steps.steps = new[] { new ChangeBlackCamera.Step { delayTime = 0.5f, isShow = true }, new ChangeBlackCamera.Step { delayTime = 1, isShow = false } };
		steps.destroyType = ChangeBlackCamera.DestroyType.Hide;
		black.SetActive(true);

		GameObject box = Lay("Box", new Vector3(5, 0, 5));
		GameObject script = Lay("Script", Vector3.zero);
		script.SetActive(false);
		ChangeTarget target = script.AddComponent<ChangeTarget>();
		target.TargetTF = box.transform;
		// Moves: +2 in y over 0.5 s, wait 1 s, then +4 in z over 0.5 s; turns: 90 in yaw, then
		// back to the starting rotation; so at 0.7 s the box is at (5, 2, 5) facing 90, and at 1.9
		// s at (5, 2, 9) facing 0.
		target._Moves = new[] { new ChangeTarget.Move { AddLocalV3 = new Vector3(0, 2, 0), Duration = 0.5f, NextInterval = 1 }, new ChangeTarget.Move { AddLocalV3 = new Vector3(0, 0, 4), Duration = 0.5f } };
		target._Rotates = new[] { new ChangeTarget.Rotate { LocalRotateV3 = new Vector3(0, 90, 0), NextInterval = 1 }, new ChangeTarget.Rotate { IsToInitRotate = true } };
		target._Active = new ChangeTarget.Active[0];
		script.SetActive(true);

		Engine.Run(0.7f);
		Assert.True(main.skillCamera.activeSelf);
		Assert.Equal(new Vector3(5, 2, 5), box.transform.position);
		Assert.Equal(90f, box.transform.eulerAngles.y, 1);
		Engine.Run(1.2f);
		Assert.False(main.skillCamera.activeSelf);
		Assert.False(black.activeSelf);
		Assert.Equal(new Vector3(5, 2, 9), box.transform.position);
		Assert.Equal(0f, box.transform.eulerAngles.y, 1);

		// The endless mode's follow camera eases to a new offset.
		CameraMgr mgr = Object.Instantiate(Resources.Load<GameObject>("Prefabs/CameraMgr")).GetComponent<CameraMgr>();
		mgr.SetFollowTarget(p.transform);
		mgr.SetLookPosition(p.transform.position);
		Assert.Equal(p.transform.position + new Vector3(8, 3, 0), mgr.transform.position);
		mgr.SetAttachV3(new Vector3(8, 3, 4), 1);

		// The paused intro camera holds the game still until its animation has played.
		GameObject intro = Lay("PlayerCamera", Vector3.zero);
		intro.SetActive(false);
		Animator anim = intro.AddComponent<Animator>();
		// Unscaled time lets the 2 s Show clip play while timeScale is 0; at 1 s the game is still
		// paused, and by 2.1 s time runs again and the camera has switched off.
		anim.updateMode = AnimatorUpdateMode.UnscaledTime;
		anim.states = new[] { new Animator.State { name = "Show", length = 2 } };
		anim.state = "Show";
		intro.AddComponent<PlayerCamera>().FollowTargetTF = p.transform;
		intro.SetActive(true);
		Engine.Run(1f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(p.transform.position, intro.transform.position);
		Engine.Run(1.1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(intro.activeSelf);

		// The win camera glides in, then closes on the role at the chosen role's offset.
		GameObject win = Lay("WinCamera", Vector3.zero);
		win.SetActive(false);
		WinCamera wc = win.AddComponent<WinCamera>();
		// The win camera reaches (0, 5, 0) in 1 s; 0.5 s later its x is near the role's x from
		// then plus 9, the chosen role's offset.
		wc._movePosition1 = new Vector3(0, 5, 0);
		wc._time1 = 1;
		win.SetActive(true);
		Engine.Run(1.01f);
		Assert.Equal(new Vector3(0, 5, 0), win.transform.position);
		Vector3 at = p.transform.position;
		Engine.Run(0.5f);
		Assert.Equal((at + new Vector3(9, 1.8f, 12)).x, win.transform.position.x, 1);
		Assert.Equal(new Vector3(8, 3, 4), mgr.attachV3);
		Assert.InRange(mgr.transform.position.z - p.transform.position.z, 2.5f, 4.05f);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J20_select_scene_cameras_move_between_near_and_far_and_slide_the_models()
	{
		GameObject scene = Lay("SelectScene", Vector3.zero);
		scene.SetActive(false);
		// Lays a named child under the select scene with the given position and euler angles.
		Transform T(string name, Vector3 pos, Vector3 euler = default)
		{
			Transform t = Lay(name, pos, scene.transform).transform;
			t.eulerAngles = euler;
			return t;
		}
		GameObject[] roles = { T("Role0", Vector3.zero).gameObject, T("Role1", Vector3.zero).gameObject };
		GameObject[] pets = { T("Pet0", new Vector3(0, 0, 2)).gameObject, T("Pet1", new Vector3(0, 0, 2)).gameObject };
		foreach (GameObject r in roles)
		{
			Lay("GraySkin", Vector3.zero, r.transform);
		}
		SelectRoleCamera sel = scene.AddComponent<SelectRoleCamera>();
		CameraController ctrl = scene.AddComponent<CameraController>();
		// Both camera components share the same models and transforms, so either one can move the
		// shared camera.
		sel.playerModels = ctrl.playerModels = roles;
		ctrl.petModels = pets;
		sel.cameraTF = ctrl.cameraTF = T("Main Camera", new Vector3(0, 5, -12), new Vector3(20, 0, 0));
		sel.cameraTF.gameObject.tag = "MainCamera";
		sel.cameraTF.gameObject.AddComponent<Camera>();
		sel.nearTF = ctrl.nearTF = T("Near", new Vector3(0, 2, -4), new Vector3(10, 0, 0));
		sel.farTF = ctrl.farTF = T("Far", new Vector3(0, 5, -12), new Vector3(20, 0, 0));
		sel.initPos = T("Init", new Vector3(0, 0, 10));
		sel.farBgPos = T("FarBg", new Vector3(0, 0, 20));
		sel.bgTF = T("Bg", new Vector3(0, 0, 10));
		ctrl.leftTran = T("Left", new Vector3(-5, 0, 2));
		ctrl.rightTran = T("Right", new Vector3(5, 0, 2));
		ctrl.targetTran = T("Target", new Vector3(0, 0, 2));
		sel.moveTime = ctrl.moveTime = 1;
		// The NPC camera, once its follow is switched on (its animation does that), eases after the main camera.
		NPCCameraMgr npc = T("NpcCamera", new Vector3(10, 5, -12)).gameObject.AddComponent<NPCCameraMgr>();
		npc._fllowNPC = true;
		scene.SetActive(true);
		Engine.Run(1f);
		Assert.InRange(Vector3.Distance(npc.transform.position, sel.cameraTF.position), 0.5f, 2f);

		// NEAR brings the camera to the near transform with a pitch of 10 in the 1 s moveTime,
		// moves the background to farBgPos and turns role 1 to a yaw of 341.
		sel.setCameraMoveChange(SelectCameraMoveType.NEAR);
		Engine.Run(1.05f);
		Assert.Equal(sel.nearTF.position, sel.cameraTF.position);
		Assert.Equal(10f, sel.cameraTF.eulerAngles.x, 1);
		Assert.Equal(sel.farBgPos.position, sel.bgTF.position);
		Assert.Equal(341f, roles[1].transform.eulerAngles.y, 1);
		ctrl.setCameraMoveChange(CameraMoveType.FAR);
		Engine.Run(1.05f);
		Assert.Equal(sel.farTF.position, sel.cameraTF.position);
		Assert.Equal(20f, sel.cameraTF.eulerAngles.x, 1);

		// Paused, the previous pet (wrapping to the last) slides in from the left as the shown one leaves right.
		PetDataMgr.instance.curPetId = 0;
		// With time stopped, the pet slide still finishes; from pet 0, Left wraps to pet 1, the
		// last of two, and pet 0 ends hidden at the right.
		Time.timeScale = 0;
		ctrl.SetPetBtnLeft();
		Engine.Run(1.05f);
		Assert.Equal(1, PetDataMgr.instance.curPetId);
		Assert.False(pets[0].activeSelf);
		Assert.Equal(ctrl.rightTran.position, pets[0].transform.position);
		Assert.Equal(ctrl.targetTran.position, pets[1].transform.position);
		Time.timeScale = 1;
		ctrl.SetPlayerBtnLeft();
		// After Left the chosen role is 1; its gray skin is hidden while role 0 keeps its gray
		// skin.
		ctrl.showCurPlayerHighLight();
		Assert.Equal(1, PlayerDataMgr.instance.curPlayerId);
		Assert.True(roles[0].transform.Find("GraySkin").gameObject.activeSelf);
		Assert.False(roles[1].transform.Find("GraySkin").gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J20_near_zoom_closes_in_on_the_trigger_offset_and_returns_to_it()
	{
		p = EnterLevel(1);
		CameraMove cam = MainCamera(out Vector3 offset);
		// nearScale 0.5 halves only the x offset while zoomed: 0.5 s after cameraNear the camera's
		// x is the role's x + offset.x × 0.5 + 4, and 3 s later it is back at the full offset with
		// time at normal speed.
		cam.nearScale = 0.5f;
		p.SetGameStartRapidly();
		LayTrigger(p.transform.position + new Vector3(0, 1, 1), new Vector3(4, 0, 0), true);
		Engine.Run(3f);
		Assert.Equal(p.transform.position.x + offset.x + 4, cam.transform.position.x, 1);
		cam.cameraNear();
		Engine.Run(0.5f);
		Assert.Equal(p.transform.position.x + offset.x * 0.5f + 4, cam.transform.position.x, 1);
		Engine.Run(3f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(p.transform.position.x + offset.x + 4, cam.transform.position.x, 1);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J20_scripted_target_replays_its_moves_and_turns_when_enabled_again()
	{
		GameObject box = Lay("Box", Vector3.zero);
		GameObject script = Lay("Script", Vector3.zero);
		script.SetActive(false);
		ChangeTarget target = script.AddComponent<ChangeTarget>();
		target.TargetTF = box.transform;
		// After 1.5 s the single move has lifted the box to y 2 and the turns have ended back at
		// 0; switching the script off and on replays them, so 0.7 s later the box is at y 4, the
		// move adding from where it stood, facing 90 again.
		target._Moves = new[] { new ChangeTarget.Move { AddLocalV3 = new Vector3(0, 2, 0), Duration = 0.5f } };
		target._Rotates = new[] { new ChangeTarget.Rotate { LocalRotateV3 = new Vector3(0, 90, 0), NextInterval = 1 }, new ChangeTarget.Rotate { IsToInitRotate = true } };
		target._Active = new ChangeTarget.Active[0];
		script.SetActive(true);
		Engine.Run(1.5f);
		Assert.Equal(new Vector3(0, 2, 0), box.transform.position);
		Assert.Equal(0f, box.transform.eulerAngles.y, 1);

		script.SetActive(false);
		script.SetActive(true);
		Engine.Run(0.7f);
		Assert.Equal(new Vector3(0, 4, 0), box.transform.position);
		Assert.Equal(90f, box.transform.eulerAngles.y, 1);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J20_pet_left_then_right_at_once_brings_back_the_first_pet()
	{
		GameObject scene = Lay("SelectScene", Vector3.zero);
		CameraController ctrl = scene.AddComponent<CameraController>();
		GameObject[] pets = { Lay("Pet0", new Vector3(0, 0, 2), scene.transform), Lay("Pet1", new Vector3(0, 0, 2), scene.transform) };
		ctrl.petModels = pets;
		ctrl.leftTran = Lay("Left", new Vector3(-5, 0, 2), scene.transform).transform;
		ctrl.rightTran = Lay("Right", new Vector3(5, 0, 2), scene.transform).transform;
		ctrl.targetTran = Lay("Target", new Vector3(0, 0, 2), scene.transform).transform;
		PetDataMgr.instance.curPetId = 0;
		// Shows pet 0 as the starting pet before the buttons are pressed.
		ctrl.checkCurrentPet();

		ctrl.SetPetBtnLeft();
		Engine.Run(0.4f);
		// Right comes 0.4 s into Left's slide; after 1.5 s pet 0 is back at the target, and pet 1
		// is hidden at the left.
		ctrl.SetPetBtnRight();
		Engine.Run(1.5f);
		Assert.Equal(0, PetDataMgr.instance.curPetId);
		Assert.True(pets[0].activeSelf);
		Assert.Equal(ctrl.targetTran.position, pets[0].transform.position);
		Assert.False(pets[1].activeSelf);
		Assert.Equal(ctrl.leftTran.position, pets[1].transform.position);
		Assert.Empty(Engine.errors);
	}
}
