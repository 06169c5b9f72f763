// Stand-in for the game engine (UnityEngine): Component, Behaviour, MonoBehaviour (messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;
		internal bool awoken;
		/// <summary>OnEnable was delivered and OnDisable not yet.</summary>
		internal bool live;

		public GameObject gameObject => gameObjectField;
		public Transform transform => gameObjectField?.transform;
		public override string name { get => gameObjectField?.name; set => gameObjectField.name = value; }
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		/// <summary>
		/// This stub only compares strings, so a tag that is not defined gives false, unlike Unity,
		/// which reports an error for a tag missing from the tag list.
		/// </summary>
		public bool CompareTag(string t) => gameObjectField.tag == t;

		/// <summary>Per-frame work of built-in components; called for active, enabled components.</summary>
		internal virtual void EngineUpdate(float dt) { }
		internal virtual bool isEnabled => true;

		public T GetComponent<T>() => gameObjectField.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObjectField.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		public bool enabled
		{
			get => enabledField;
			set { if (enabledField == value) return; enabledField = value; Engine.Sync(this); }
		}
		internal override bool isEnabled => enabledField;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static MethodInfo[] FindMessage(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var ms)) return ms;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			return methods[(type, name)] = list.ToArray();
		}

		/// <summary>Calls a message method if the script has one; exceptions are logged and recorded in Engine.errors.</summary>
		internal bool Message(string name, object[] args = null, bool anyArity = false)
		{
			int n = args?.Length ?? 0;
			foreach (var m in FindMessage(GetType(), name))
			{
				int pc = m.GetParameters().Length;
				if (pc != n && !(anyArity && pc <= 1 && n <= 1)) continue;
				object r = Engine.Call(() => m.Invoke(this, pc == 0 ? null : args ?? new object[pc]));
				// In this stub, any message that returns an IEnumerator runs as a coroutine, Awake
				// and Update included, unlike Unity, which does this only for messages such as
				// Start and reports a script error when Awake or Update is written as a coroutine.
				if (r is IEnumerator e && this) StartCoroutine(e);
				return true;
			}
			return false;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObjectField.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			coroutines.Add(c);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var ms = FindMessage(GetType(), methodName);
			if (ms.Length == 0) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)Engine.Call(() => ms[0].Invoke(this, ms[0].GetParameters().Length == 0 ? null : new[] { value }));
			var c = StartCoroutine(e);
			if (c != null) c.methodName = methodName;
			return c;
		}
		public void StopCoroutine(string methodName) { foreach (var c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }

		/// <summary>Calls the method after time seconds of game time (repeating if rate >= 0).</summary>
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, rate = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}
}
