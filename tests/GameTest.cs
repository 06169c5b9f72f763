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

	/// <summary>Closes the sign-in popup and enters level 1 as the chapter manager loads it; gives the role.</summary>
	protected static Player EnterFirstLevel()
	{
		RunUntil(() => GameHost.TopView() is SignPopupView);
		GameHost.Command("key Escape");
		ChapterMgr.self.SetLoadMainChapter(0);
		RunUntil(() => GameHost.TopView() is MainMenuView);
		Engine.Run(0.5f);
		return Player.self;
	}

	protected static GameObject Lay(string name, Vector3 pos, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent);
		g.transform.position = pos;
		return g;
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
