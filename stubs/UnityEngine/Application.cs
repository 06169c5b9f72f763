// Stand-in for the game engine (UnityEngine): Application, level loading, Screen, SystemInfo, Debug, SceneManager.
using System;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>True: the host runs the code as the editor's play mode does.</summary>
		public static bool isEditor => true;
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>Env UNITY_PERSISTENT_DATA_PATH, else ~/.local/share/BRARIRA.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "BRARIRA");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static void OpenURL(string url) => Debug.Log("[Application.OpenURL] " + url);

		static (string name, AsyncOperation op)? pending;
		/// <summary>Loads a level at the start of the next frame.</summary>
		public static AsyncOperation LoadLevelAsync(int index) => Queue(index, null);
		public static AsyncOperation LoadLevelAsync(string name) => Queue(-1, name);
		static AsyncOperation Queue(int index, string name)
		{
			if (name == null) name = index >= 0 && index < Engine.scenes.Length ? Engine.scenes[index] : "Level" + index;
			var op = new AsyncOperation();
			pending = (name, op);
			return op;
		}

		/// <summary>Destroys what isn't kept, then raises SceneManager.sceneLoaded (called at a frame's start).</summary>
		internal static void DoPendingLoad()
		{
			if (pending == null) return;
			var (name, op) = pending.Value;
			pending = null;
			op.progress = 0.9f;
			foreach (var o in Object.all.ToArray())
				if (o is GameObject g && Object.Alive(g) && g.transform.parent == null && !g.keep) Engine.DestroyNow(g);
			Object.all.RemoveAll(o => o.destroyed);
			var scene = new Scene(name);
			try { SceneManager.sceneLoaded?.Invoke(scene, LoadSceneMode.Single); } catch (Exception e) { Engine.Report(e); }
			op.progress = 1; op.isDone = true;
		}
		internal static void ResetAll() => pending = null;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class SystemInfo
	{
		public static string deviceName => Environment.MachineName;
	}

	/// <summary>Logs to the console: messages to stdout, warnings and errors to stderr.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; }
		internal Scene(string name) { this.name = name; }
	}

	public static class SceneManager
	{
		/// <summary>Raised after a level load; the host lays the level's objects here.</summary>
		public static Action<Scene, LoadSceneMode> sceneLoaded;
	}
}
