/*
 * Places scenery components in level 1 and checks them as the role runs. One check covers a
 * trigger that moves the passed chunk to the back of the list. Others cover texture scrolling on
 * scaled and unscaled time, position copying, and frozen rotation. The last maps the role's z onto
 * a UI progress bar.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class J22_SceneryTest : GameTest
{
	/// <summary>
	/// Set by each fact from EnterLevel.
	/// </summary>
	Player p;

	/// <summary>A UI point at x under the parent.</summary>
	static RectTransform Point(string name, float x, Transform parent)
	{
		Transform t = new GameObject(name).AddComponent<RectTransform>();
		t.SetParent(parent, false);
		// Only x is set, because the bar places points along x.
		t.localPosition = new Vector3(x, 0, 0);
		return (RectTransform)t;
	}

	[Fact]
	public void J22_chunks_recycle_ahead_and_backgrounds_scroll()
	{
		p = EnterLevel(1);
		// The trigger sits at z 20, and the run continues until the role passes z 21.
		GameObject inf = Lay("Infinite", new Vector3(0, 1, 20));
		inf.SetActive(false);
		InfiniteScene scene = inf.AddComponent<InfiniteScene>();
		List<Transform> chunks = new List<Transform> { Lay("C0", Vector3.zero).transform, Lay("C1", new Vector3(0, 0, 50)).transform, Lay("C2", new Vector3(0, 0, 100)).transform };
		scene.sceneTFs = new List<Transform>(chunks);
		inf.AddComponent<BoxCollider>().isTrigger = true;
		inf.SetActive(true);
		MeshRenderer bg = Lay("Bg", Vector3.zero).AddComponent<MeshRenderer>();
		bg.gameObject.AddComponent<BackGroundMove>();
		MeshRenderer far = Lay("FarBg", Vector3.zero).AddComponent<MeshRenderer>();
		far.gameObject.AddComponent<ChangeMaterialOffest>().speed = new Vector2(0.1f, 0);
		far.gameObject.AddComponent<BgMoveWithPlayer>();
		Transform shadow = Lay("Shadow", Vector3.zero).transform;
		shadow.gameObject.AddComponent<SyncPositionAndRotation>().targetTF = p.transform;
		Transform turned = Lay("Turned", Vector3.zero).transform;
		turned.eulerAngles = new Vector3(0, 90, 0);
		Transform upright = Lay("Upright", Vector3.zero, turned).transform;
		upright.gameObject.AddComponent<FreezeRotation>();

		float t0 = Time.time;
		p.SetGameStartRapidly();
		Assert.True(RunUntil(() => p.transform.position.z > 21, 5));
		Engine.Frame(1f / 60);
		// One frame later the first chunk has moved to the end of the list and to z 150, which is
		// 50 past the last chunk.
		Assert.Equal(new[] { chunks[1], chunks[2], chunks[0] }, scene.sceneTFs);
		Assert.Equal(150f, chunks[0].position.z, 3);
		Assert.Equal(p.transform.position, shadow.position);
		Assert.Equal(Quaternion.identity, upright.rotation);
		float bgX = bg.material.mainTextureOffset.x;
		float farX = far.material.mainTextureOffset.x;
		// The near background scrolls 0.02 a second of game time; the range allows up to 0.05 s of
		// lag.
		Assert.InRange(bgX, 0.02f * (Time.time - t0 - 0.05f), 0.02f * (Time.time - t0));
		Assert.True(farX > 0.2f);

		Time.timeScale = 0;
		Engine.Run(1f);
		// While paused, the near background stays put and the far one moves at most 0.02.
		Assert.Equal(bgX, bg.material.mainTextureOffset.x, 5);
		Assert.InRange(far.material.mainTextureOffset.x, farX, farX + 0.02f);
		Time.timeScale = 1;
		Engine.Run(1f);
		// One second at scale 1 adds 0.08 to 0.13 to the far offset, close to its speed of 0.1.
		Assert.InRange(far.material.mainTextureOffset.x, farX + 0.08f, farX + 0.13f);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void J22_progress_bar_marks_attack_points_and_follows_the_role()
	{
		p = EnterLevel(1);
		Transform modes = Lay("AttackModes", Vector3.zero).transform;
		Lay("ModePoint", new Vector3(0, 0, 30), Lay("Mode0", Vector3.zero, modes).transform);
		Lay("ModePoint", new Vector3(0, 0, 90), Lay("Mode1", Vector3.zero, modes).transform);
		float end = GameObject.Find("WinPoint").transform.position.z;
		GameObject bar = new GameObject("Progress");
		bar.AddComponent<RectTransform>();
		bar.SetActive(false);
		PlayerRunProgress run = bar.AddComponent<PlayerRunProgress>();
		run.UIStartPoint = Point("Start", -200, bar.transform);
		run.UIEndPoint = Point("End", 200, bar.transform);
		run.AttackRoom = Point("Marker", 0, bar.transform).gameObject;
		run.AttackRoom.SetActive(false);
		Transform markers = run.AttackRoomParent = Point("Markers", 0, bar.transform);
		run.PlayerSelf = Point("Icon", 0, markers);
		bar.SetActive(true);
		// Two mode markers plus the icon make three children.
		Assert.Equal(3, markers.childCount);
		// The bar is 400 wide from -200 to 200, so a point at z maps to -200 + z / end × 400.
		Assert.Equal(-200f + 30 / end * 400, markers.GetChild(0).localPosition.x, 3);
		Assert.Equal(-200f + 90 / end * 400, markers.GetChild(1).localPosition.x, 3);
		Assert.Equal("Icon", markers.GetChild(2).name);

		p.SetGameStartRapidly();
		Engine.Run(2f);
		float z = p.transform.position.z;
		Assert.True(z > 10);
		// The icon follows the same mapping for the role's current z.
		Assert.Equal(-200f + z / end * 400, markers.Find("Icon").localPosition.x, 0);
		Assert.Empty(Engine.errors);
	}
}
