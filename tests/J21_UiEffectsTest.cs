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
		Assert.True(RunUntil(() => at("Mask/L0").gameObject.activeSelf, 2));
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
}
