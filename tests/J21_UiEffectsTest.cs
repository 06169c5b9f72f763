/*
 * Builds small UI and scene hierarchies under UIDataMgr's root and attaches the game's effect and
 * widget components with short timings. It then advances the clock with Engine.Run and asserts on
 * positions, visibility, colours and texts at chosen moments. Each fact builds its root inactive,
 * sets up every child, and only then activates the root, so Unity's Awake and OnEnable run after
 * the fields are set. The Ui helper and the at lookup share that root. Time scale is set to zero
 * in places to tell unscaled work from scaled work, and set back to one afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class J21_UiEffectsTest : GameTest
{
	/// <summary>A UI object under the parent, inactive if asked, with the component T (its own RectTransform for that).</summary>
	static T Ui<T>(string name, Transform parent, bool active = true) where T : Component
	{
		GameObject g = new GameObject(name);
		// The RectTransform is added first, so the plain Transform is replaced and
		// GetComponent<RectTransform> finds it on the last line.
		g.AddComponent<RectTransform>();
		// With active false, T is added to an inactive object, so its Awake and OnEnable wait
		// until it and its parents are active.
		g.SetActive(active);
		// worldPositionStays false keeps the local position at zero under the parent.
		g.transform.SetParent(parent, false);
		// Reuses an existing T when GetComponent finds one, as in the RectTransform case;
		// otherwise it adds T.
		return g.GetComponent<T>() ?? g.AddComponent<T>();
	}

	[Fact]
	public void J21_effects_move_fade_and_hide_over_time()
	{
		// The root stays inactive until every child below is configured, so all effects start on
		// the same clock.
		Transform r = Ui<RectTransform>("Effects", UIDataMgr.Instance.transform, false);
		Ui<DoMove>("Move", r).addLocalMoveV3 = new Vector3(0, 100, 0);
		DoMoveRect rect = Ui<DoMoveRect>("Rect", r);
		rect.GoalV3 = new Vector3(50, 0, 0);
		rect.isUnscaled = true;
		DoMoveRectAppear appear = Ui<DoMoveRectAppear>("Appear", r);
		appear.GoalV3 = new Vector3(0, -50, 0);
		// The chained assignment sets both Time and delay to 0.5 s. The object is expected still
		// at the origin at 0.4 s and at its goal by 1.1 s, since 0.5 + 0.5 is less than 1.1.
		appear.Time = appear.delay = 0.5f;
		Ui<DoRotate>("Rotate", r).RotateV3 = new Vector3(0, 0, 180);
		DoScale scale = Ui<DoScale>("Scale", r);
		scale.ScaleV3 = new Vector3(2, 2, 2);
		scale.isUnscaled = true;
		// The colour effect sits on the same object as the Image, and the test reads that Image's
		// colour.
		Ui<Image>("Color", r).gameObject.AddComponent<DoImageColor>().toColor = Color.red;
		Ui<Image>("Fade", r).gameObject.AddComponent<DelayFade>().delayTime = 0.5f;
		Ui<DelayHide>("Hide", r).delayTime = 0.5f;
		Ui<DelayDestroy>("Destroy", r).delayTime = 0.5f;
		Ui<AutoDestroy>("Auto", r).duration = 0.5f;
		NewAutoRotate spin = Ui<NewAutoRotate>("Spin", r);
		spin.m_speed = 90;
		spin.m_axis = new[] { Axis.Z };
		// Only created here; its private fps field is read by reflection after the run.
		Ui<example>("Fps", r);
		ParticleAutoDestroy spark = Ui<ParticleAutoDestroy>("Spark", r);
		spark.isOnlyHide = true;
		// This assumes the spark object already has a ParticleSystem. Its 0.5 s non-looping run is
		// expected to leave the object inactive rather than destroyed, as isOnlyHide asks.
		spark.GetComponent<ParticleSystem>().duration = 0.5f;
		spark.GetComponent<ParticleSystem>().loop = false;
		MoveParent steps = Ui<MoveParent>("Steps", r);
		// Step A starts hidden, is expected visible at 0.4 s, and is hidden again by 1.1 s after
		// its 0.5 s hideDelayTime. Step B is hidden at 0.4 s and shown by 1.1 s.
		steps.moveSteps = new[]
		{
			new MoveParent.MoveStep { Obj = Ui<RectTransform>("A", steps.transform, false).gameObject, isHideWithDelayTime = true, hideDelayTime = 0.5f },
			new MoveParent.MoveStep { Obj = Ui<RectTransform>("B", steps.transform, false).gameObject },
		};
		MoveParent late = Ui<MoveParent>("Late", r);
		// C has a 0.5 s showDelayTime, so it is still hidden at 0.4 s and shown by 1.1 s.
		late.moveSteps = new[] { new MoveParent.MoveStep { Obj = Ui<RectTransform>("C", late.transform, false).gameObject, isShowWithDelayTime = true, showDelayTime = 0.5f } };
		PanelMove panel = Ui<PanelMove>("Panel", r);
		panel.travelTF = new[] { Ui<RectTransform>("P", panel.transform) };
		// The assignment inside the initializer moves P to y -300 and stores that same vector as
		// its start, so initV3 and the real position agree.
		panel.initV3 = new[] { panel.travelTF[0].localPosition = new Vector3(0, -300, 0) };
		panel.endV3 = new[] { Vector3.zero };
		panel.moveSpeed = 0.5f;
		JumpBtnMove jump = Ui<JumpBtnMove>("Jump", r);
		// The cast holds because Ui gave the object a RectTransform before adding JumpBtnMove.
		jump.JumpRTF = (RectTransform)jump.transform;
		jump.moveSpeed = 0.5f;
		// All timings asserted below count from this activation.
		r.gameObject.SetActive(true);
		// Finds descendants by slash-separated path under the root. Destroyed objects are no
		// longer found, and the Destroy check relies on that.
		Func<string, Transform> at = path => r.Find(path);
		jump.ShowThisTF();

		// 0.4 s comes before every 0.5 s delay, so each delayed effect is still in its first
		// phase.
		Engine.Run(0.4f);
		Assert.Equal(Vector3.zero, ((RectTransform)at("Appear")).anchoredPosition3D);
		Assert.True(at("Steps/A").gameObject.activeSelf);
		Assert.False(at("Steps/B").gameObject.activeSelf);
		Assert.False(at("Late/C").gameObject.activeSelf);
		// This brings the total to 1.1 s, past every delay and past Appear's delay plus duration
		// of 1.0 s.
		Engine.Run(0.7f);
		Assert.Equal(new Vector3(0, 100, 0), at("Move").localPosition);
		Assert.Equal(new Vector3(50, 0, 0), ((RectTransform)at("Rect")).anchoredPosition3D);
		Assert.Equal(new Vector3(0, -50, 0), ((RectTransform)at("Appear")).anchoredPosition3D);
		// Precision 1 allows for Euler-angle round-off after a 180 degree turn.
		Assert.Equal(180f, at("Rotate").localEulerAngles.z, 1);
		Assert.Equal(new Vector3(2, 2, 2), at("Scale").localScale);
		Assert.Equal(Color.red, at("Color").GetComponent<Image>().color);
		Assert.Equal(0f, at("Fade").GetComponent<Image>().color.a, 2);
		Assert.False(at("Hide").gameObject.activeSelf);
		Assert.Null(at("Destroy"));
		Assert.False(at("Auto").gameObject.activeSelf);
		Assert.False(at("Spark").gameObject.activeSelf);
		// At 90 degrees a second for about 1.1 s the spin reaches roughly 99 degrees; the 95 to
		// 105 window allows for frame steps.
		Assert.InRange(at("Spin").localEulerAngles.z, 95f, 105f);
		Assert.False(at("Steps/A").gameObject.activeSelf);
		Assert.True(at("Steps/B").gameObject.activeSelf);
		Assert.True(at("Late/C").gameObject.activeSelf);
		Assert.Equal(Vector3.zero, ((RectTransform)at("Panel/P")).anchoredPosition3D);
		Assert.Equal(Vector3.zero, ((RectTransform)at("Jump")).anchoredPosition3D);
		// Reads the private instance field fps and compares it with 60 to zero decimal places.
		Assert.Equal(60f, (float)typeof(example).GetField("fps", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(at("Fps").GetComponent<example>()), 0);

		// Unscaled tweens keep going while the game is paused; scaled ones wait.
		at("Rect").gameObject.SetActive(false);
		// After this off-and-on cycle, Move is expected back at the origin, so re-enabling puts it
		// at its start.
		at("Move").gameObject.SetActive(false);
		// Set between disabling and re-enabling, so the restarted effects begin under a frozen
		// clock.
		Time.timeScale = 0;
		at("Rect").gameObject.SetActive(true);
		at("Move").gameObject.SetActive(true);
		// Called while paused. The panel stays active through a second of frozen time and goes
		// inactive only within 0.6 s after the scale returns to 1.
		panel.hideThisTF();
		Engine.Run(1f);
		// The unscaled Rect effect reads x 50 after a frozen second, while the scaled Move effect
		// has not left zero.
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
		Transform r = Ui<RectTransform>("Widgets", UIDataMgr.Instance.transform, false);
		Btnmask mask = Ui<Btnmask>("Mask", r);
		// Two hidden light images: the first is expected on at 0.15 s, and both are off by 0.55 s.
		mask.lightMask = new[] { Ui<Image>("L0", mask.transform, false), Ui<Image>("L1", mask.transform, false) };
		UINumber number = Ui<UINumber>("Number", r);
		number.Ymove = 50;
		// Both times are 0.5 s. The number is expected 50 up at 0.55 s and inactive at 1.55 s.
		number.showTime = number.deadTime = 0.5f;
		UpgradeSuccess success = Ui<UpgradeSuccess>("Success", r);
		success.successEffect = Ui<RectTransform>("E", success.transform, false);
		success.left = Ui<RectTransform>("L", success.transform, false);
		success.right = Ui<RectTransform>("R", success.transform, false);
		Text coins = Ui<Text>("Coins", r);
		ItemListener listener = coins.gameObject.AddComponent<ItemListener>();
		// The listener writes into the Text it sits on. The label is compared with the coin count
		// before and after 25 coins are added.
		listener.m_labelNumber = coins;
		listener.m_itmeID = ItemID.Coin;
		GainThingItem gain = Ui<GainThingItem>("Gain", r);
		gain.thingImg = gain.gameObject.AddComponent<Image>();
		gain.thingInfo = gain.gameObject.AddComponent<Text>();
		UIShowLike like = Ui<UIShowLike>("Like", r);
		// Six like images start active; ShowLikeByLevel(9) is later expected to leave only the
		// sixth active and turn the hidden background on.
		like.likesGroup = Array.ConvertAll(new int[6], i => Ui<Image>("L" + i, like.transform));
		like.likeBg = Ui<Image>("Bg", like.transform, false);
		PlotDialogueMgr plot = Ui<PlotDialogueMgr>("Plot", r);
		// Two sprites, so that showDilogue(1) can be checked by reference against the second.
		plot.dialoguesSprite = new[] { new Sprite(), new Sprite() };
		plot.curDialogueImg = plot.gameObject.AddComponent<Image>();
		// The tip starts inactive. showTips must activate it, and OnSure or the panel action must
		// deactivate it.
		TipMessage tip = Ui<TipMessage>("Tip", r, false);
		tip.messageText = tip.gameObject.AddComponent<Text>();
		tip.SureBtnText = tip.gameObject.AddComponent<Text>();
		tip.buyByDiamondBtn = Ui<Button>("Diamond", tip.transform);
		r.gameObject.SetActive(true);
		Func<string, Transform> at = path => r.Find(path);

		MessageController.SetShowMessage("hello", Color.red);
		// Finds the new message among the Texts under the root by its text, and keeps the
		// reference for the later rise, fade and destroy checks.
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
		// At 1.55 s the message has risen 50 to 100 units and is partly faded.
		Assert.InRange(message.transform.localPosition.y, 50f, 100f);
		Assert.InRange(message.color.a, 0.01f, 0.99f);
		// The sweep waits lightFlashTime (2 s from the masks going off at 0.4 s) before it comes again.
		Assert.False(RunUntil(() => at("Mask/L0").gameObject.activeSelf, 0.8f));
		Assert.True(RunUntil(() => at("Mask/L0").gameObject.activeSelf, 0.5f));
		Assert.False(success.gameObject.activeSelf);
		// A destroyed Unity object compares equal to null, so !message turns true once the Text is
		// destroyed.
		Assert.True(RunUntil(() => !message, 1));

		Assert.Equal(Item(ItemID.Coin).Count.ToString(), coins.text);
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Coin, 25);
		// No frame is run between AddItem and this check, so the label updates at once.
		Assert.Equal(Item(ItemID.Coin).Count.ToString(), coins.text);
		gain.SetInfo((int)ItemID.Coin, 25);
		// The expected text is the item name, a newline, then x and the amount.
		Assert.Equal(Item(ItemID.Coin).name + "\nx25", gain.thingInfo.text);
		like.ShowLikeByLevel(9);
		Assert.True(like.likeBg.gameObject.activeSelf);
		Assert.Equal(new[] { false, false, false, false, false, true }, Array.ConvertAll(like.likesGroup, i => i.gameObject.activeSelf));
		plot.showDilogue(1);
		Assert.Same(plot.dialoguesSprite[1], plot.curDialogueImg.sprite);

		bool bought = false, refused = false;
		// The first callback sets bought and the second sets refused. OnSure is expected to run
		// the first and hide the tip.
		tip.showTips("buy?", () => bought = true, () => refused = true);
		Assert.True(tip.gameObject.activeSelf);
		Assert.Equal("buy?", tip.messageText.text);
		tip.OnSure();
		Assert.True(bought);
		Assert.False(tip.gameObject.activeSelf);
		// This sure callback would reset bought to false, so bought still being true shows that
		// only the refuse path ran.
		tip.showTips("buy?", () => bought = false, () => refused = true);
		// Invokes the last PanelAction entry directly; the assertions treat it as the tip's
		// cancel.
		UiMgr.self.PanelAction[UiMgr.self.PanelAction.Count - 1]();
		Assert.True(refused && bought);
		Assert.False(tip.gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J21_select_screen_widgets_follow_the_pointer_and_time()
	{
		// Gives one Pet1 and 100000 coins and sets the current pet to 0 before any panel is built.
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Pet1, 1);
		LSDK.LItemManager.Instance.AddItem((int)ItemID.Coin, 100000);
		PetDataMgr.instance.curPetId = 0;
		Transform r = Ui<RectTransform>("Select", UIDataMgr.Instance.transform, false);
		GameObject picker = Lay("Picker", Vector3.zero, r);
		// The 15 by 3 box collider is expected disabled while the confirm dialog is open.
		picker.AddComponent<BoxCollider>().size = new Vector3(15, 3, 1);
		clickmove pick = picker.AddComponent<clickmove>();
		pick._center = Lay("Center", Vector3.zero, picker.transform);
		Camera cam = pick._camera = Lay("Cam", new Vector3(0, 0, -10), picker.transform).AddComponent<Camera>();
		// The MainCamera tag makes this camera Camera.main.
		cam.gameObject.tag = "MainCamera";
		Transform roles = Lay("Roles", Vector3.zero, picker.transform).transform, pets = Lay("Pets", Vector3.zero, picker.transform).transform;
		// Five slots: for i from 0 to 2 they go under Roles as S0 to S2 with index i. For i of 3
		// and 4 they go under Pets as S0 and S1 with index i % 3 and the pet flag set; for
		// example, i = 3 gives S0, index 0, pet.
		for (int i = 0; i < 5; i++)
		{
			RoleMsg slot = Lay("S" + i % 3, Vector3.zero, i < 3 ? roles : pets).AddComponent<RoleMsg>();
			slot._index = i % 3;
			slot._isPet = i > 2;
			(i < 3 ? pick._roles : pick._pets).Add(slot.transform);
		}
		DragAndDrop drag = Ui<DragAndDrop>("Drag", r);
		StartBtnMove start = Ui<StartBtnMove>("Start", r);
		start.transform.localPosition = new Vector3(-300, 0, 0);
		string[] lights = { "T0", "T1", "M0", "M1" };
		// Four hidden images: lit[..2] is T0 and T1 for lightTrans, and lit[2..] is M0 and M1 for
		// lightMask.
		Image[] lit = Array.ConvertAll(lights, n => Ui<Image>(n, start.transform, false));
		start.lightTrans = lit[..2];
		start.lightMask = lit[2..];
		start.LightImage = start.gameObject.AddComponent<Image>();
		start.ColorTime = 1;
		TipPanel tip = Ui<TipPanel>("Tip", r, false);
		tip.tipText = tip.gameObject.AddComponent<Text>();
		PetUpgradePanel upgrade = Ui<PetUpgradePanel>("Up", r);
		// Every label field points at one shared Text, and every image field at one shared Image.
		upgrade.petNameText = upgrade.petLevelText = upgrade.petPowerText = upgrade.curHpText = upgrade.nextHpText = upgrade.curAttackText = upgrade.nextAttackText
			= upgrade.advancePriceText = upgrade.superAdvancePriceText = upgrade.gameObject.AddComponent<Text>();
		upgrade.advancePriceImg = upgrade.superAdvancePriceImg = upgrade.gameObject.AddComponent<Image>();
		upgrade.btnAdvance = upgrade.btnSuperAdvance = upgrade.fullLevelObj = Ui<RectTransform>("Buttons", upgrade.transform).gameObject;
		upgrade.petModels = new GameObject[0];
		r.gameObject.SetActive(true);
		Func<string, Transform> at = path => r.Find(path);

		// The start button slides in, then lights its images one at a time, then its masks.
		Engine.Run(0.5f);
		// At 0.5 s the button is between its start x of -300 and 0. At 1.05 s it sits at 0 with
		// only T0 lit, and at 1.55 s T1 and M1 are on.
		Assert.InRange(at("Start").localPosition.x, -299f, -1f);
		Engine.Run(0.55f);
		Assert.Equal(0f, at("Start").localPosition.x);
		Assert.Equal(new[] { true, false, false, false }, Array.ConvertAll(lights, n => at("Start/" + n).gameObject.activeSelf));
		Engine.Run(0.5f);
		Assert.Equal(new[] { false, true, false, true }, Array.ConvertAll(lights, n => at("Start/" + n).gameObject.activeSelf));

		// Dragged right past its left end, the role row brings the last role round to the front; let go, it snaps that role to the centre and chooses it.
		Input.SetMouse(cam.WorldToScreenPoint(Vector3.zero), true);
		Engine.Frame(1f / 60);
		Input.SetMouse(cam.WorldToScreenPoint(new Vector3(3, 0, 0)));
		Engine.Run(0.2f);
		Assert.Equal(3f, at("Picker/Roles").position.x, 2);
		// The row moves 3 units with S0 at 3, and S2 appears at 3 - 4.7 = -1.7, one spacing to the
		// left of S0.
		Assert.Equal(-1.7f, at("Picker/Roles/S2").position.x, 2);
		// Releases at the current pointer position.
		Input.SetMouse(Input.mousePosition, false);
		Engine.Run(1.5f);
		// After 1.5 s, role index 2 is chosen and S2 sits within 0.1 of the centre, with S0 still
		// 4.7 to its right.
		Assert.Equal(2, PlayerDataMgr.instance.curPlayerId);
		Assert.InRange(at("Picker/Roles/S2").position.x, -0.1f, 0.1f);
		Assert.Equal(4.7f, at("Picker/Roles/S0").position.x - at("Picker/Roles/S2").position.x, 2);

		// A dragged item follows the pointer through the UI camera, shrunk, and goes back when let go.
		Vector3 home = drag.transform.position;
		// The handlers get null event data; the pointer is placed with Input.SetMouse before
		// OnDrag.
		drag.OnPointerDown(null);
		Input.SetMouse(new Vector2(960, 540));
		drag.OnDrag(null);
		Assert.Equal(new Vector3(0.8f, 0.8f, 0.8f), drag.transform.localScale);
		// The expected x is the UI camera's x plus 5 × 16 / 9 × 0.5, about 4.44 units.
		Assert.Equal(UiMgr.self.UICamera.transform.position.x + 5 * 16 / 9f * 0.5f, drag.transform.position.x, 2);
		drag.OnPointerUp(null);
		Assert.Equal(home, drag.transform.position);
		Assert.Equal(Vector3.one, drag.transform.localScale);

		// A pet upgrade shows the power panel: it rolls the power's digits on unscaled time and closes itself.
		Time.timeScale = 0;
		bool next = false;
		// Records whether closing the power panel hands over to the next panel.
		UiMgr.self.autoToNextPanel = () => next = true;
		PetUpgradePanel.instance.SetAdvancePet();
		UpPanel up = UiMgr.self.upSuccessPanel;
		Assert.True(up.gameObject.activeSelf);
		// Read after the upgrade, so this is the new total.
		int power = UiMgr.self.GetCurTrueTotalPower();
		Engine.Run(1.5f);
		Assert.True(up.left.gameObject.activeSelf);
		for (int i = 1; i < 4; i++)
		{
			// For i from 1 to 3, the digit is power / 10^(3 - i) % 10, and each digit step is 30
			// units of y. For example, power 1234 at i = 1 gives 1234 / 100 % 10 = 2, so y is 60.
			Assert.Equal(power / (int)Math.Pow(10, 3 - i) % 10 * 30f, up.powerNumIma[i].anchoredPosition3D.y, 1);
		}
		Engine.Run(0.5f);
		Assert.False(up.gameObject.activeSelf);
		Assert.True(next);
		// The shown power is stored under the current role's id.
		Assert.Equal(power, UiMgr.self.playerOldPower[PlayerDataMgr.instance.curPlayerId]);
		Time.timeScale = 1;

		// A tip shows its text and Escape closes it, leaving the panel below open.
		tip.SetTip("no coins");
		Assert.Equal("no coins", tip.tipText.text);
		// Escape arrives through GameHost's command path, like a key press.
		GameHost.Command("key Escape");
		Assert.False(tip.gameObject.activeSelf);
		Assert.True(at("Up").gameObject.activeSelf);

		// The confirm dialog, answered once, opens again for the next question and holds the picker's touch until answered.
		SecondConfirmPanel confirm = Ui<SecondConfirmPanel>("Confirm", r);
		confirm.tipText = confirm.gameObject.AddComponent<Text>();
		bool? answer = null;
		Action<bool> answerWith = ok => answer = ok;
		BundleInfo ask = new BundleInfo { tipInfo = "sure?" };
		ask.SetAddParam(answerWith);
		// Cancelling a dialog that was never opened leaves it inactive.
		confirm.SetCancel();
		Assert.False(confirm.gameObject.activeSelf);
		// The static call opens the dialog with the bundle's text and its answer callback.
		SecondConfirmPanel.SetOpenSelf(ask);
		Assert.True(confirm.gameObject.activeSelf);
		Assert.Equal("sure?", confirm.tipText.text);
		// While the dialog is open the picker's collider is off. SetConfirm answers true and turns
		// the collider back on.
		Assert.False(picker.GetComponent<BoxCollider>().enabled);
		confirm.SetConfirm();
		Assert.True(answer);
		Assert.False(confirm.gameObject.activeSelf);
		Assert.True(picker.GetComponent<BoxCollider>().enabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J21_level_lights_bob_turn_and_show_near_the_role()
	{
		// Level 1 is entered and its player returned.
		Player p = EnterLevel(1);
		GameObject light = new GameObject("BallLight");
		light.SetActive(false);
		// The ball sits 15 ahead of the role and 1 above it, and y0 keeps the base height for the
		// bob check.
		light.transform.position = p.transform.position + new Vector3(0, 1, 15);
		float y0 = light.transform.position.y;
		DoScale scale = light.AddComponent<DoScale>();
		scale.ScaleV3 = new Vector3(2, 2, 2);
		scale.Time = 0.5f;
		// The scale component starts disabled and ShowBallLight holds it, so the ball stays at
		// scale 1 until the role comes near.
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
		// Within half a second the ray's x and z angles, set to 30 and 45, read 0.
		Assert.Equal(0f, ray.transform.eulerAngles.x + ray.transform.eulerAngles.z, 1);

		// The ball bobs on its sine around where it was laid; it swells once the role is within 10, and goes once it is 10 past.
		p.SetGameStartRapidly();
		// Runs until the role is within 9.5 of the ball, inside the 10 that triggers the swell.
		Assert.True(RunUntil(() => p.transform.position.z > light.transform.position.z - 9.5f, 5));
		Engine.Run(0.6f);
		Assert.Equal(new Vector3(2, 2, 2), light.transform.localScale);
		Assert.InRange(bob.radius, 0.15f, 0.5f);
		// The height equals y0 + sin(radian) × radius to three places, so the bob is measured from
		// where the ball was laid.
		Assert.Equal(y0 + Mathf.Sin(bob.radian) * bob.radius, light.transform.position.y, 3);
		Assert.True(RunUntil(() => !light, 5));
		// The role is expected at z 25 to 27 when the ball goes.
		Assert.InRange(p.transform.position.z, 25f, 27f);
		Assert.Empty(Engine.errors);
	}
}
