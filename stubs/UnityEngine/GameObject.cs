// Stand-in for the game engine (UnityEngine): GameObject (components, activation, tags, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		/// <summary>Kept across level loads (DontDestroyOnLoad on the root).</summary>
		internal bool keep;
		/// <summary>Part of a loaded prefab: never active in the scene.</summary>
		internal bool asset;
		/// <summary>
		/// Any string can be stored as the tag here; Unity throws when the tag being set is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is stored as the layer here; Unity accepts only layers 0 to 31 and logs an error
		/// for any other value.
		/// </summary>
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool rect)
		{
			this.name = name;
			transform = (Transform)AddComponentSilently(rect ? typeof(RectTransform) : typeof(Transform));
		}

		public GameObject gameObject => this;
		public bool activeSelf => activeSelfField;
		public bool activeInHierarchy => activeSelfField && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// A tag that is not defined simply gives false here, unlike Unity, which reports an error
		/// for an undefined tag.
		/// </summary>
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			activeSelfField = value;
			Engine.Activate(this);
		}

		/// <summary>Attaches a component without sending messages (clone and prefab loading).</summary>
		internal Component AddComponentSilently(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(transform is RectTransform))
			{
				// As the engine does, a RectTransform takes the place of the plain Transform.
				var rect = new RectTransform { gameObjectField = this, parentField = transform.parentField };
				rect.CopyFrom(transform);
				rect.children.AddRange(transform.children);
				rect.children.ForEach(c => c.parentField = rect);
				if (rect.parentField != null) rect.parentField.children[rect.parentField.children.IndexOf(transform)] = rect;
				components[components.IndexOf(transform)] = rect;
				return transform = rect;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = AddComponentSilently(type);
			Engine.Sync(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

		IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform ch in transform.children.ToArray())
				foreach (var g in ch.gameObject.Tree(includeInactive)) yield return g;
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is Component c) return (T)(object)c;
			return default;
		}

		/// <summary>Finds an active object by name, or by a path "a/b" ("/a/b": a is a root).</summary>
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split('/', 2);
			foreach (var o in all)
			{
				if (!(o is GameObject g) || !Alive(g) || g.name != parts[0] || !g.activeInHierarchy || rooted && g.transform.parent != null) continue;
				Transform t = parts.Length == 1 ? g.transform : g.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>Calls the method on every script of this object (disabled ones too).</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && Alive(mb)) found |= mb.Message(methodName, value == null ? null : new[] { value }, true);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
