using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J21_UiEffectsTest : GameTest
{
	/// <summary>Lays UI written as a prefab file (single quotes for JSON quotes), as the scene would hold it.</summary>
	GameObject LayPrefab(string name, string json)
	{
		string dir = Path.Combine(prefsFolder, "res");
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, name + ".prefab"), json.Replace('\'', '"'));
		Environment.SetEnvironmentVariable("UNITY_RESOURCES", dir);
		GameObject prefab = Resources.Load<GameObject>(name);
		Environment.SetEnvironmentVariable("UNITY_RESOURCES", null);
		GameObject g = UnityEngine.Object.Instantiate(prefab);
		g.transform.SetParent(UIDataMgr.Instance.transform, false);
		return g;
	}

	static string Node(string name, string components, string more = "")
	{
		return "{'name': '" + name + "', " + more + "'components': [{'type': 'RectTransform'}, " + components + "]}";
	}

	[Fact]
	public void J21_effects_move_fade_and_hide_over_time()
	{
		GameObject root = LayPrefab("J21Effects", "{'name': 'Effects', 'components': [{'type': 'RectTransform'}], 'children': [" + string.Join(",",
			Node("Move", "{'type': 'DoMove', 'fields': {'addLocalMoveV3': [0, 100, 0], 'time': 1}}"),
			Node("Rect", "{'type': 'DoMoveRect', 'fields': {'GoalV3': [50, 0, 0], 'Time': 1, 'isUnscaled': true}}"),
			Node("Appear", "{'type': 'DoMoveRectAppear', 'fields': {'GoalV3': [0, -50, 0], 'Time': 0.5, 'delay': 0.5}}"),
			Node("Rotate", "{'type': 'DoRotate', 'fields': {'RotateV3': [0, 0, 180], 'time': 1}}"),
			Node("Scale", "{'type': 'DoScale', 'fields': {'ScaleV3': [2, 2, 2], 'Time': 1, 'isUnscaled': true}}"),
			Node("Color", "{'type': 'Image'}, {'type': 'DoImageColor', 'fields': {'toColor': [1, 0, 0, 1], 'time': 1}}"),
			Node("Fade", "{'type': 'Image'}, {'type': 'DelayFade', 'fields': {'endColor': 0, 'delayTime': 0.5}}"),
			Node("Hide", "{'type': 'DelayHide', 'fields': {'delayTime': 0.5}}"),
			Node("Destroy", "{'type': 'DelayDestroy', 'fields': {'delayTime': 0.5}}"),
			Node("Auto", "{'type': 'AutoDestroy', 'fields': {'duration': 0.5}}"),
			Node("Spin", "{'type': 'NewAutoRotate', 'fields': {'m_speed': 90, 'm_axis': ['Z']}}"),
			Node("Fps", "{'type': 'example'}"),
			Node("Spark", "{'type': 'ParticleSystem', 'fields': {'duration': 0.5, 'loop': false}}, {'type': 'ParticleAutoDestroy', 'fields': {'TargetObj': '#Spark', 'isOnlyHide': true}}"),
			Node("Steps", "{'type': 'MoveParent', 'fields': {'moveSteps': [{'Obj': '#Steps/A', 'isHideWithDelayTime': true, 'hideDelayTime': 0.5}, {'Obj': '#Steps/B'}]}}",
				"'children': [{'name': 'A', 'active': false}, {'name': 'B', 'active': false}], "),
			Node("Panel", "{'type': 'PanelMove', 'fields': {'travelTF': ['#Panel/P'], 'initV3': [[0, -300, 0]], 'endV3': [[0, 0, 0]], 'moveSpeed': 0.5}}",
				"'children': [{'name': 'P', 'position': [0, -300, 0], 'components': [{'type': 'RectTransform'}]}], "),
			Node("Jump", "{'type': 'JumpBtnMove', 'fields': {'JumpRTF': '#Jump', 'InitPos': [0, -200, 0], 'EndPos': [0, 0, 0], 'moveSpeed': 0.5}}")) + "]}");
		Func<string, Transform> at = path => root.transform.Find(path);
		root.GetComponentInChildren<JumpBtnMove>().ShowThisTF();

		Engine.Run(0.4f);
		Assert.Equal(Vector3.zero, ((RectTransform)at("Appear")).anchoredPosition3D);
		Assert.True(at("Steps/A").gameObject.activeSelf);
		Assert.False(at("Steps/B").gameObject.activeSelf);
		Engine.Run(0.7f);
		Assert.Equal(new Vector3(0, 100, 0), at("Move").localPosition);
		Assert.Equal(new Vector3(50, 0, 0), ((RectTransform)at("Rect")).anchoredPosition3D);
		Assert.Equal(new Vector3(0, -50, 0), ((RectTransform)at("Appear")).anchoredPosition3D);
		Assert.Equal(180f, at("Rotate").localEulerAngles.z, 1);
		Assert.Equal(new Vector3(2, 2, 2), at("Scale").localScale);
		Assert.Equal(Color.red, at("Color").GetComponent<Image>().color);
		Assert.Equal(0f, at("Fade").GetComponent<Image>().color.a, 2);
		Assert.False(at("Hide").gameObject.activeSelf);
		Assert.Null(at("Destroy"));
		Assert.False(at("Auto").gameObject.activeSelf);
		Assert.False(at("Spark").gameObject.activeSelf);
		Assert.InRange(at("Spin").localEulerAngles.z, 95f, 105f);
		Assert.False(at("Steps/A").gameObject.activeSelf);
		Assert.True(at("Steps/B").gameObject.activeSelf);
		Assert.Equal(Vector3.zero, ((RectTransform)at("Panel/P")).anchoredPosition3D);
		Assert.Equal(Vector3.zero, ((RectTransform)at("Jump")).anchoredPosition3D);
		Assert.Equal(60f, (float)typeof(example).GetField("fps", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(at("Fps").GetComponent<example>()), 0);

		// Unscaled tweens keep going while the game is paused; scaled ones wait.
		at("Rect").gameObject.SetActive(false);
		at("Move").gameObject.SetActive(false);
		Time.timeScale = 0;
		at("Rect").gameObject.SetActive(true);
		at("Move").gameObject.SetActive(true);
		root.GetComponentInChildren<PanelMove>().hideThisTF();
		Engine.Run(1f);
		Assert.Equal(50f, ((RectTransform)at("Rect")).anchoredPosition3D.x, 1);
		Assert.Equal(Vector3.zero, at("Move").localPosition);
		Assert.True(at("Panel").gameObject.activeSelf);
		Time.timeScale = 1;
		Engine.Run(0.6f);
		Assert.False(at("Panel").gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J21_widgets_show_count_and_close_what_their_scripts_say()
	{
		GameObject root = LayPrefab("J21Widgets", "{'name': 'Widgets', 'components': [{'type': 'RectTransform'}], 'children': [" + string.Join(",",
			Node("Mask", "{'type': 'Btnmask', 'fields': {'lightMask': ['#Mask/L0', '#Mask/L1'], 'intervalTime': 0.1, 'lightFlashTime': 2}}",
				"'children': [{'name': 'L0', 'active': false, 'components': [{'type': 'Image'}]}, {'name': 'L1', 'active': false, 'components': [{'type': 'Image'}]}], "),
			Node("Number", "{'type': 'UINumber', 'fields': {'Ymove': 50, 'showTime': 0.5, 'deadTime': 0.5}}"),
			Node("Success", "{'type': 'UpgradeSuccess', 'fields': {'successEffect': '#Success/E', 'left': '#Success/L', 'right': '#Success/R'}}",
				"'children': [" + Node("E", "", "'active': false, ").Replace(", ]", "]") + "," + Node("L", "", "'active': false, ").Replace(", ]", "]") + "," + Node("R", "", "'active': false, ").Replace(", ]", "]") + "], "),
			Node("Coins", "{'type': 'Text'}, {'type': 'ItemListener', 'fields': {'m_labelNumber': '#Coins', 'm_itmeID': 'Coin'}}"),
			Node("Gain", "{'type': 'GainThingItem'}"),
			Node("Like", "{'type': 'UIShowLike', 'fields': {'likesGroup': 6}}"),
			Node("Plot", "{'type': 'PlotDialogueMgr', 'fields': {'dialoguesSprite': ['Plot/A', 'Plot/B']}}"),
			Node("Tip", "{'type': 'TipMessage'}", "'active': false, ")) + "]}");
		Func<string, Transform> at = path => root.transform.Find(path);
		UpgradeSuccess success = root.GetComponentInChildren<UpgradeSuccess>();

		MessageController.SetShowMessage("hello", Color.red);
		Text message = Array.Find(UIDataMgr.Instance.GetComponentsInChildren<Text>(), t => t.text == "hello");
		Assert.Equal(Color.red, message.color);
		Engine.Run(0.15f);
		Assert.True(at("Mask/L0").gameObject.activeSelf);
		Assert.False(success.left.gameObject.activeSelf);
		Engine.Run(0.4f);
		Assert.False(at("Mask/L0").gameObject.activeSelf);
		Assert.False(at("Mask/L1").gameObject.activeSelf);
		Assert.Equal(50f, at("Number").localPosition.y, 1);
		Assert.True(success.successEffect.gameObject.activeSelf);
		Assert.True(success.left.gameObject.activeSelf);
		Engine.Run(1f);
		Assert.False(at("Number").gameObject.activeSelf);
		Assert.InRange(message.transform.localPosition.y, 50f, 100f);
		Assert.InRange(message.color.a, 0.01f, 0.99f);
		// The sweep waits lightFlashTime (2 s from the masks going off at 0.4 s) before it comes again.
		Assert.False(RunUntil(() => at("Mask/L0").gameObject.activeSelf, 0.8f));
		Assert.True(RunUntil(() => at("Mask/L0").gameObject.activeSelf, 0.5f));
		Assert.False(success.gameObject.activeSelf);
		Assert.True(RunUntil(() => !message, 1));

		Text coins = at("Coins").GetComponent<Text>();
		Assert.Equal(Item(ItemID.Coin).Count.ToString(), coins.text);
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Coin, 25);
		Assert.Equal(Item(ItemID.Coin).Count.ToString(), coins.text);
		GainThingItem gain = root.GetComponentInChildren<GainThingItem>();
		gain.SetInfo((int)ItemID.Coin, 25);
		Assert.Equal(Item(ItemID.Coin).name + "\nx25", gain.thingInfo.text);
		UIShowLike like = root.GetComponentInChildren<UIShowLike>();
		like.ShowLikeByLevel(9);
		Assert.True(like.likeBg.gameObject.activeSelf);
		Assert.Equal(new[] { false, false, false, false, false, true }, Array.ConvertAll(like.likesGroup, i => i.gameObject.activeSelf));
		PlotDialogueMgr plot = root.GetComponentInChildren<PlotDialogueMgr>();
		plot.showDilogue(1);
		Assert.Same(plot.dialoguesSprite[1], plot.curDialogueImg.sprite);

		TipMessage tip = root.GetComponentInChildren<TipMessage>(true);
		bool bought = false, refused = false;
		tip.showTips("buy?", () => bought = true, () => refused = true);
		Assert.True(tip.gameObject.activeSelf);
		Assert.Equal("buy?", tip.messageText.text);
		tip.OnSure();
		Assert.True(bought);
		Assert.False(tip.gameObject.activeSelf);
		tip.showTips("buy?", () => bought = false, () => refused = true);
		UiMgr.self.PanelAction[UiMgr.self.PanelAction.Count - 1]();
		Assert.True(refused && bought);
		Assert.False(tip.gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J21_select_screen_widgets_follow_the_pointer_and_time()
	{
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Pet1, 1);
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Coin, 100000);
		PetDataMgr.instance.curPetId = 0;
		Func<int, string, string> slot = (i, pet) => "{'name': 'S" + i + "', 'components': [{'type': 'RoleMsg', 'fields': {'_index': " + i + ", '_isPet': " + pet + "}}]}";
		string[] lights = { "T0", "T1", "M0", "M1" };
		GameObject root = LayPrefab("J21Select", "{'name': 'Select', 'components': [{'type': 'RectTransform'}], 'children': [" + string.Join(",",
			"{'name': 'Picker', 'components': [{'type': 'BoxCollider', 'fields': {'size': [15, 3, 1]}}, {'type': 'clickmove', 'fields': {'_center': '#Picker/Center', '_camera': '#Picker/Cam', "
				+ "'_roles': ['#Picker/Roles/S0', '#Picker/Roles/S1', '#Picker/Roles/S2'], '_pets': ['#Picker/Pets/S0', '#Picker/Pets/S1']}}], 'children': [{'name': 'Center'}, "
				+ "{'name': 'Cam', 'tag': 'MainCamera', 'position': [0, 0, -10], 'components': [{'type': 'Camera'}]}, {'name': 'Roles', 'children': [" + slot(0, "false") + "," + slot(1, "false") + "," + slot(2, "false") + "]}, {'name': 'Pets', 'children': [" + slot(0, "true") + "," + slot(1, "true") + "]}]}",
			Node("Drag", "{'type': 'DragAndDrop'}"),
			Node("Start", "{'type': 'StartBtnMove', 'fields': {'lightTrans': ['#Start/T0', '#Start/T1'], 'lightMask': ['#Start/M0', '#Start/M1'], 'ColorTime': 1}}",
				"'position': [-300, 0, 0], 'children': [" + string.Join(",", Array.ConvertAll(lights, n => "{'name': '" + n + "', 'active': false, 'components': [{'type': 'Image'}]}")) + "], "),
			Node("Tip", "{'type': 'Text'}, {'type': 'TipPanel', 'fields': {'tipText': '#Tip'}}", "'active': false, "),
			Node("Up", "{'type': 'PetUpgradePanel'}")) + "]}");
		Func<string, Transform> at = path => root.transform.Find(path);

		// The start button slides in, then lights its images one at a time, then its masks.
		Engine.Run(0.5f);
		Assert.InRange(at("Start").localPosition.x, -299f, -1f);
		Engine.Run(0.55f);
		Assert.Equal(0f, at("Start").localPosition.x);
		Assert.Equal(new[] { true, false, false, false }, Array.ConvertAll(lights, n => at("Start/" + n).gameObject.activeSelf));
		Engine.Run(0.5f);
		Assert.Equal(new[] { false, true, false, true }, Array.ConvertAll(lights, n => at("Start/" + n).gameObject.activeSelf));

		// Dragged right past its left end, the role row brings the last role round to the front; let go, it snaps that role to the centre and chooses it.
		Camera cam = at("Picker/Cam").GetComponent<Camera>();
		Input.SetMouse(cam.WorldToScreenPoint(Vector3.zero), true);
		Engine.Frame(1f / 60);
		Input.SetMouse(cam.WorldToScreenPoint(new Vector3(3, 0, 0)));
		Engine.Run(0.2f);
		Assert.Equal(3f, at("Picker/Roles").position.x, 2);
		Assert.Equal(-1.7f, at("Picker/Roles/S2").position.x, 2);
		Input.SetMouse(Input.mousePosition, false);
		Engine.Run(1.5f);
		Assert.Equal(2, PlayerDataMgr.instance.curPlayerId);
		Assert.InRange(at("Picker/Roles/S2").position.x, -0.1f, 0.1f);
		Assert.Equal(4.7f, at("Picker/Roles/S0").position.x - at("Picker/Roles/S2").position.x, 2);

		// A dragged item follows the pointer through the UI camera, shrunk, and goes back when let go.
		DragAndDrop drag = at("Drag").GetComponent<DragAndDrop>();
		Vector3 home = drag.transform.position;
		drag.OnPointerDown(null);
		Input.SetMouse(new Vector2(960, 540));
		drag.OnDrag(null);
		Assert.Equal(new Vector3(0.8f, 0.8f, 0.8f), drag.transform.localScale);
		Assert.Equal(UiMgr.self.UICamera.transform.position.x + 5 * 16 / 9f * 0.5f, drag.transform.position.x, 2);
		drag.OnPointerUp(null);
		Assert.Equal(home, drag.transform.position);
		Assert.Equal(Vector3.one, drag.transform.localScale);

		// A pet upgrade shows the power panel: it rolls the power's digits on unscaled time and closes itself.
		Time.timeScale = 0;
		bool next = false;
		UiMgr.self.autoToNextPanel = () => next = true;
		PetUpgradePanel.instance.SetAdvancePet();
		UpPanel up = UiMgr.self.upSuccessPanel;
		Assert.True(up.gameObject.activeSelf);
		int power = UiMgr.self.GetCurTrueTotalPower();
		Engine.Run(1.5f);
		Assert.True(up.left.gameObject.activeSelf);
		for (int i = 1; i < 4; i++)
		{
			Assert.Equal(power / (int)Math.Pow(10, 3 - i) % 10 * 30f, up.powerNumIma[i].anchoredPosition3D.y, 1);
		}
		Engine.Run(0.5f);
		Assert.False(up.gameObject.activeSelf);
		Assert.True(next);
		Assert.Equal(power, UiMgr.self.playerOldPower[PlayerDataMgr.instance.curPlayerId]);
		Time.timeScale = 1;

		// A tip shows its text and Escape closes it, leaving the panel below open.
		TipPanel tip = root.GetComponentInChildren<TipPanel>(true);
		tip.SetTip("no coins");
		Assert.Equal("no coins", tip.tipText.text);
		GameHost.Command("key Escape");
		Assert.False(tip.gameObject.activeSelf);
		Assert.True(at("Up").gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J21_level_lights_bob_turn_and_show_near_the_role()
	{
		RunUntil(() => GameHost.TopView() is SignPopupView);
		GameHost.Command("key Escape");
		ChapterMgr.self.SetLoadMainChapter(0);
		RunUntil(() => GameHost.TopView() is MainMenuView);
		Engine.Run(0.5f);
		Player p = Player.self;
		GameObject light = new GameObject("BallLight");
		light.SetActive(false);
		light.transform.position = p.transform.position + new Vector3(0, 1, 15);
		float y0 = light.transform.position.y;
		DoScale scale = light.AddComponent<DoScale>();
		scale.ScaleV3 = new Vector3(2, 2, 2);
		scale.Time = 0.5f;
		scale.enabled = false;
		ShowBallLight show = light.AddComponent<ShowBallLight>();
		show.doScale = scale;
		show.CanDestroy = true;
		FloatMove bob = light.AddComponent<FloatMove>();
		GameObject ray = new GameObject("LightRay");
		ray.transform.eulerAngles = new Vector3(30, 0, 45);
		ray.AddComponent<LightRotate>();
		light.SetActive(true);
		Engine.Run(0.5f);
		Assert.Equal(Vector3.one, light.transform.localScale);
		Assert.Equal(0f, ray.transform.eulerAngles.x + ray.transform.eulerAngles.z, 1);

		// The ball bobs on its sine around where it was laid; it swells once the role is within 10, and goes once it is 10 past.
		p.SetGameStartRapidly();
		Assert.True(RunUntil(() => p.transform.position.z > light.transform.position.z - 9.5f, 5));
		Engine.Run(0.6f);
		Assert.Equal(new Vector3(2, 2, 2), light.transform.localScale);
		Assert.InRange(bob.radius, 0.15f, 0.5f);
		Assert.Equal(y0 + Mathf.Sin(bob.radian) * bob.radius, light.transform.position.y, 3);
		Assert.True(RunUntil(() => !light, 5));
		Assert.InRange(p.transform.position.z, 25f, 27f);
		Assert.Empty(Engine.errors);
	}
}
