// Stand-in for the game engine (UnityEngine): the frame loop the host drives, Time, yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Host/test control of the engine: runs frames, resets the world, records script errors.</summary>
	public static class Engine
	{
		/// <summary>Exceptions thrown by scripts (logged and kept here so tests can assert none).</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		/// <summary>Build list of scene names, for loading a level by index.</summary>
		public static string[] scenes = new string[0];
		/// <summary>Set by Physics: steps the simulation by the fixed time step.</summary>
		internal static Action<float> physicsStep;

		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<(float at, Action action)> timers = new List<(float, Action)>();
		internal enum Phase { None, Fixed, Update, End }
		internal static Phase phase;
		internal static int fixedSteps;
		static float fixedAccum;

		internal static void After(float seconds, Action a) => timers.Add((Time.time + seconds, a));

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			errors.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}
		internal static object Call(Func<object> f)
		{
			try { return f(); }
			catch (Exception e) { Report(e); return null; }
		}

		/// <summary>Brings a component's messages in line with its state: Awake, OnEnable, OnDisable.</summary>
		internal static void Sync(Component c)
		{
			if (!Object.Alive(c)) return;
			var mb = c as MonoBehaviour;
			bool active = c.gameObjectField.activeInHierarchy;
			if (active && !c.awoken)
			{
				c.awoken = true;
				mb?.Message("Awake");
				if (!Object.Alive(c)) return;
				active = c.gameObjectField.activeInHierarchy;
			}
			bool want = active && c.isEnabled && !c.destroyPending;
			if (want && !c.live) { c.live = true; mb?.Message("OnEnable"); }
			else if (!want && c.live) { c.live = false; mb?.Message("OnDisable"); }
			if (!active && mb != null) mb.StopAllCoroutines();
		}

		/// <summary>Syncs every component of a subtree after its active state may have changed.</summary>
		internal static void Activate(GameObject g)
		{
			if (!Object.Alive(g)) return;
			foreach (var c in g.components.ToArray()) Sync(c);
			foreach (Transform ch in g.transform) Activate(ch.gameObject);
		}

		static MonoBehaviour[] Scripts() => Object.all.OfType<MonoBehaviour>().ToArray();
		static void Each(string message)
		{
			foreach (var mb in Scripts()) if (mb.live && mb.started && !mb.destroyed) mb.Message(message);
		}
		static void RunStarts()
		{
			foreach (var mb in Scripts())
				if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; mb.Message("Start"); }
		}

		/// <summary>Runs one frame of the given length (seconds of real time).</summary>
		public static void Frame(float deltaTime)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			// This stub does not cap a frame's length, so a long frame gives its full scaled
			// length, unlike Unity, which limits deltaTime to Time.maximumDeltaTime.
			Time.deltaTimeField = deltaTime * Time.timeScale;
			Time.unscaledTime += deltaTime;
			Time.time += Time.deltaTimeField;
			Input.BeginFrame();
			Application.DoPendingLoad();
			RunStarts();
			MouseEvents();

			fixedAccum += Time.deltaTimeField;
			phase = Phase.Fixed;
			while (Time.fixedDeltaTime > 0 && fixedAccum >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccum -= Time.fixedDeltaTime;
				fixedSteps++;
				Time.inFixed = true;
				Each("FixedUpdate");
				try { physicsStep?.Invoke(Time.fixedDeltaTime); } catch (Exception e) { Report(e); }
				Resume(Phase.Fixed);
				Time.inFixed = false;
			}

			phase = Phase.Update;
			RunStarts();
			Each("Update");
			foreach (var t in timers.Where(t => t.at <= Time.time).ToArray()) { timers.Remove(t); Call(() => { t.action(); return null; }); }
			foreach (var i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.at > Time.time) continue;
				if (!i.owner) { invokes.Remove(i); continue; }
				if (i.rate < 0) invokes.Remove(i); else i.at += Math.Max(i.rate, 1e-4f);
				if (!i.owner.Message(i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
			Resume(Phase.Update);
			foreach (var c in Object.all.OfType<Component>().ToArray())
				if (!(c is MonoBehaviour) && c.live && !c.destroyed)
					try { c.EngineUpdate(Time.deltaTimeField); } catch (Exception e) { Report(e); }
			Each("LateUpdate");
			try { Renderer.CheckVisibility(); } catch (Exception e) { Report(e); }

			phase = Phase.End;
			Resume(Phase.End);
			FlushDestroys();
			phase = Phase.None;
		}

		static GameObject mouseTarget;
		static bool mouseWasDown;
		/// <summary>OnMouseDown to the collider under the pointer (main camera) when button 0 goes down; OnMouseUp to it on release.</summary>
		static void MouseEvents()
		{
			bool down = Input.GetMouseButton(0);
			Camera cam = Camera.main;
			if (down && !mouseWasDown && cam != null)
			{
				Ray r = cam.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(r.origin, r.direction, out RaycastHit hit))
				{
					mouseTarget = hit.collider.gameObject;
					mouseTarget.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (!down && mouseWasDown && mouseTarget)
			{
				mouseTarget.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
				mouseTarget = null;
			}
			mouseWasDown = down;
		}

		/// <summary>Runs frames of the given step for the given span of time.</summary>
		public static void Run(float seconds, float step = 1 / 60f)
		{
			for (float t = 0; t < seconds - 1e-6f; t += step) Frame(Math.Min(step, seconds - t));
		}

		static void Resume(Phase p)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.gameObjectField.activeInHierarchy) c.Stop();
				else if (c.Ready(p)) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				var list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			Object.all.RemoveAll(o => o.destroyed);
		}

		/// <summary>Sends OnDisable and OnDestroy and removes the object (and a GameObject's subtree).</summary>
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			o.destroyPending = true;
			if (o is GameObject g)
			{
				foreach (Transform ch in g.transform) DestroyNow(ch.gameObject);
				foreach (var c in g.components.ToArray()) DestroyComponent(c);
				g.transform.parentField?.children.RemoveAll(t => ReferenceEquals(t, g.transform));
			}
			else if (o is Component c) { DestroyComponent(c); c.gameObjectField.components.RemoveAll(x => ReferenceEquals(x, c)); }
			o.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			c.destroyPending = true;
			Sync(c);
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				invokes.RemoveAll(i => i.owner == (object)mb);
				if (mb.awoken) mb.Message("OnDestroy");
			}
			c.destroyed = true;
		}

		/// <summary>Destroys every object and resets time, scenes, input and errors.</summary>
		public static void Reset()
		{
			foreach (var o in Object.all.ToArray()) if (!(o is Component)) DestroyNow(o);
			foreach (var o in Object.all.ToArray()) DestroyNow(o);
			Object.all.Clear();
			destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); timers.Clear();
			errors.Clear();
			fixedAccum = 0; fixedSteps = 0; phase = Phase.None; mouseTarget = null; mouseWasDown = false;
			Time.ResetAll();
			Input.ResetAll();
			Application.ResetAll();
			Resources.ResetAll();
			PlayerPrefs.Reload();
		}
	}

	public static class Time
	{
		internal static float deltaTimeField;
		internal static bool inFixed;
		/// <summary>Game time at this frame's start (scaled).</summary>
		public static float time { get; internal set; }
		/// <summary>
		/// Only deltaTime switches inside FixedUpdate in this stub, and Time.time keeps the frame's
		/// value there, unlike Unity, which returns Time.fixedTime from inside FixedUpdate.
		/// </summary>
		public static float deltaTime => inFixed ? fixedDeltaTime : deltaTimeField;
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
		/// <summary>Frames' real time so far (the host's clock, so runs are repeatable).</summary>
		public static float realtimeSinceStartup => unscaledTime;
		internal static void ResetAll() { time = unscaledTime = unscaledDeltaTime = deltaTimeField = 0; timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; inFixed = false; }
	}

	public sealed class WaitForEndOfFrame { }
	public sealed class WaitForFixedUpdate { }
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine, owned by its MonoBehaviour.</summary>
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object wait;
		float until;
		int frame, fixedStep;
		Engine.Phase phase;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal void Stop() { done = true; owner.coroutines.Remove(this); }

		internal bool Ready(Engine.Phase p)
		{
			switch (wait)
			{
				case WaitForFixedUpdate _: return p == Engine.Phase.Fixed && Engine.fixedSteps > fixedStep;
				case WaitForEndOfFrame _: return p == Engine.Phase.End && (Time.frameCount > frame || phase != Engine.Phase.End);
			}
			if (p != Engine.Phase.Update || Time.frameCount <= frame) return false;
			switch (wait)
			{
				case WaitForSeconds _: return Time.time >= until;
				case Coroutine c: return c.done;
				case AsyncOperation a: return a.isDone;
				case WWW w: return w.isDone;
				default: return true;
			}
		}

		/// <summary>Runs the routine up to its next yield.</summary>
		internal void Step()
		{
			while (!done)
			{
				if (stack.Count == 0) { Stop(); return; }
				var e = stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); }
				catch (Exception ex) { Engine.Report(ex); Stop(); return; }
				if (done) return;
				if (!moved) { stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				wait = y; frame = Time.frameCount; fixedStep = Engine.fixedSteps; phase = Engine.phase;
				if (y is WaitForSeconds w) until = Time.time + w.seconds;
				if (y is Coroutine c && c.done) continue;
				return;
			}
		}
	}

	/// <summary>A level load; done on a later frame.</summary>
	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	/// <summary>A real HTTP request (POST with a form); done when the answer is in.</summary>
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<HttpResponseMessage> task;
		string textField;
		public WWW(string url, WWWForm form) { task = http.PostAsync(url, new FormUrlEncodedContent(form.fields)); }
		public bool isDone => task.IsCompleted;
		/// <summary>The answer's body ("" until done or when the request failed).</summary>
		public string text => !isDone || task.IsFaulted || task.IsCanceled ? "" : textField ??= task.Result.Content.ReadAsStringAsync().Result;
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}
}
