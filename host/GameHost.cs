// The start: plays the engine's part for the game. It boots the first scene's objects from the
// boot prefab, lays a bare level when a level's scene loads (the scenes aren't written), and turns
// typed commands into the player's input.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameHost
{
	/// <summary>Builds the first scene: the boot prefab's persistent objects.</summary>
	public static void Boot()
	{
		Engine.scenes = new[] { "Start", "Clear" }.Concat(Enumerable.Range(1, 30).Select(i => "Level" + i)).ToArray();
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneLoaded += OnSceneLoaded;
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Boot"));
		Engine.Frame(1f / 60);
	}

	static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name.StartsWith("Level"))
		{
			LayLevel();
		}
	}

	/// <summary>
	/// A bare level: a StartPoint, a road along the run direction (+z) that is solid and carries the
	/// scene-layer trigger the role lands on, the main camera, and a WinPoint at the road's end.
	/// </summary>
	public static void LayLevel()
	{
		new GameObject("StartPoint").transform.position = new Vector3(0, 0.1f, 0);
		GameObject road = new GameObject("Road");
		road.layer = LayerMask.NameToLayer("Scene");
		road.transform.position = new Vector3(0, -0.5f, 400);
		road.AddComponent<BoxCollider>().size = new Vector3(20, 1, 820);
		BoxCollider top = road.AddComponent<BoxCollider>();
		top.isTrigger = true;
		top.size = new Vector3(20, 1.1f, 820);
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(8, 3, 0);
		camera.AddComponent<Camera>();
		CameraMove follow = camera.AddComponent<CameraMove>();
		follow.deepth = 8;
		follow.heigh = 3;
		GameObject win = new GameObject("WinPoint");
		win.transform.position = new Vector3(0, 1, WinPointZ);
		win.AddComponent<BoxCollider>().isTrigger = true;
		win.GetComponent<BoxCollider>().size = new Vector3(20, 4, 1);
		win.AddComponent<WinPoint>();
	}

	public const float WinPointZ = 300;

	/// <summary>The view on top of the context stack.</summary>
	public static BaseView TopView()
	{
		return ContextManager.Instance.TopView();
	}

	/// <summary>Runs one typed command: key NAME, click METHOD [ARG], type NAME TEXT, wait SECONDS.</summary>
	public static void Command(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		switch (words[0])
		{
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Engine.Frame(1f / 60);
				Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				break;
			case "click":
				Click(TopView(), words[1], words.Skip(2).ToArray());
				break;
			case "type":
				TopView().transform.Find(words[1]).GetComponent<Text>().text = string.Join(" ", words.Skip(2));
				break;
			case "wait":
				Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				return;
		}
		Engine.Frame(1f / 60);
	}

	/// <summary>
	/// Calls a public method of the view, as its button would, converting the typed arguments; an
	/// argument for a component is the name (or path) of the view's child that holds it.
	/// </summary>
	public static void Click(BaseView view, string method, params string[] args)
	{
		MethodInfo info = view.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
		if (info == null)
		{
			Console.WriteLine(view.GetType().Name + " has no public " + method + " with " + args.Length + " arguments");
			return;
		}
		object[] values = info.GetParameters().Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i]) : typeof(Component).IsAssignableFrom(p.ParameterType) ? view.transform.Find(args[i]).gameObject.GetComponent(p.ParameterType) : Convert.ChangeType(args[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		info.Invoke(view, values);
	}

	/// <summary>The top view's name and the texts it shows.</summary>
	public static string Describe()
	{
		BaseView view = TopView();
		if (view == null)
		{
			return "[no view]";
		}
		StringBuilder text = new StringBuilder("[" + view.GetType().Name + "]");
		foreach (Text t in view.GetComponentsInChildren<Text>())
		{
			if (!string.IsNullOrEmpty(t.text))
			{
				text.Append(" | " + t.text.Replace("\n", " "));
			}
		}
		return text.ToString();
	}
}
