using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the game as the start program does, with PlayerPrefs in a fresh folder; the game
/// server stand-in runs once for the whole run, and the game's server URLs are pointed at it.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly Process server = StartServer();

	// A static constructor makes the server start before the first test, not lazily when read.
	static GameTest()
	{
	}

	protected readonly string prefsFolder = Path.Combine(Path.GetTempPath(), "brarira-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", prefsFolder);
		Boot();
	}

	/// <summary>Starts the program again over the same saved data.</summary>
	protected void Boot()
	{
		Engine.Reset();
		LBilling.testPays = false;
		GMGSDK.GMGSDK.testAdAvailable = false;
		GameHost.Boot();
		Engine.Run(0.5f);
	}

	public void Dispose()
	{
		Engine.Reset();
	}

	static Process StartServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string dll = Path.Combine(AppContext.BaseDirectory, "GameServer.dll");
		Process p = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port) { RedirectStandardOutput = true, UseShellExecute = false });
		p.OutputDataReceived += (s, e) => { };
		p.BeginOutputReadLine();
		AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { p.Kill(); } catch (Exception) { } };
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		for (int i = 0; i < 200; i++)
		{
			try
			{
				new TcpClient("127.0.0.1", port).Dispose();
				break;
			}
			catch (SocketException)
			{
				System.Threading.Thread.Sleep(100);
			}
		}
		return p;
	}

	protected static T Top<T>() where T : BaseView
	{
		return Assert.IsType<T>(GameHost.TopView());
	}

	protected static LItem Item(ItemID id)
	{
		return LSDK.LItemManager.Instance.GetItem((int)id);
	}

	/// <summary>Closes what opened over the start screen (sign-in, tips) and opens the role screen, as a player does.</summary>
	protected static RoleSelectView RoleSelect()
	{
		Engine.Run(1);
		// the promotion dialog (30% per visit in the editor) has been shown its times already
		Data.self.curPushSdkControlBtnShowCnt = Data.self.PushSdkControlBtnShowCnt;
		Reach<StartGameView>().StartGame();
		Engine.Run(0.5f);
		return Top<RoleSelectView>();
	}

	/// <summary>From the start screen (or the role screen a run returned to) through role and pet select to the level map.</summary>
	protected static LevelSelectView ToLevelSelect()
	{
		(UnityEngine.Object.FindObjectOfType<RoleSelectView>() == null ? RoleSelect() : Reach<RoleSelectView>()).GoToPetSelectView();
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

	/// <summary>Starts a level from the map (the host lays the bare level); returns once the role runs, or a level's intro holds it.</summary>
	protected static Player EnterLevel(int level)
	{
		ToLevelSelect().GoToLevel(level);
		Assert.True(RunUntil(() => Player.self != null && Player.self.curIsDisControl));
		Assert.True(RunUntil(() => GameStartMgr._instance != null || !Player.self.curIsDisControl));
		return Player.self;
	}

	/// <summary>Waits for view T, then closes with Escape what popped up over it (sign-in, tips, gift offers).</summary>
	protected static T Reach<T>(float seconds = 10) where T : BaseView
	{
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null && !(GameHost.TopView() is LoadingView), seconds));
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

	/// <summary>Runs the role to the level's end; the WinPoint's trigger starts the win.</summary>
	protected static void Win()
	{
		// Just short of the level's end: the role runs into the WinPoint the level holds.
		Player.self.transform.position = new Vector3(0, 0, GameHost.WinPointZ - 3);
		Assert.True(RunUntil(() => Player.self.curStateType == Player.StateType.Win, 3));
		Assert.True(RunUntil(() => GameHost.TopView() is WinPopupView, 8));
	}

	/// <summary>An object at the position, under the parent and on the layer if given, as the scene would hold it.</summary>
	protected static GameObject Lay(string name, Vector3 position, Transform parent = null, string layer = "Default")
	{
		GameObject g = new GameObject(name);
		g.layer = LayerMask.NameToLayer(layer);
		g.transform.SetParent(parent);
		g.transform.position = position;
		return g;
	}

	/// <summary>An obstacle on the road dz ahead of the role.</summary>
	protected static Obstacle Obstacle(float dz)
	{
		GameObject g = Lay("Obstacle", Player.self.transform.position + new Vector3(0, 0.5f, dz));
		g.AddComponent<BoxCollider>().isTrigger = true;
		Obstacle o = g.AddComponent<Obstacle>();
		o._curAnimator = g.AddComponent<Animator>();
		return o;
	}

	/// <summary>Runs frames until the condition holds, for at most 20 s of real time: for answers from the server.</summary>
	protected static bool WaitForServer(Func<bool> condition)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition() && clock.Elapsed.TotalSeconds < 20)
		{
			Engine.Frame(1f / 60);
			System.Threading.Thread.Sleep(10);
		}
		return condition();
	}

	/// <summary>Runs frames until the condition holds, for at most the given game seconds.</summary>
	protected static bool RunUntil(Func<bool> condition, float seconds = 10)
	{
		for (float t = 0; t < seconds && !condition(); t += 1f / 30)
		{
			Engine.Frame(1f / 30);
		}
		return condition();
	}
}
