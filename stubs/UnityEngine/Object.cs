// Stand-in for the game engine (UnityEngine): Object with registry, Instantiate, Destroy, null semantics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		/// <summary>Every live object, in creation order.</summary>
		internal static readonly List<Object> all = new List<Object>();
		internal bool destroyed, destroyPending;
		readonly int id;
		string _name = "";

		public Object() { id = ++nextId; all.Add(this); }

		public virtual string name { get => _name; set => _name = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override int GetHashCode() => id;
		public override bool Equals(object o) => o is Object b ? this == b : o == null && !Alive(this);

		internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			return la && lb ? ReferenceEquals(a, b) : la == lb;
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);

		/// <summary>Destroys at the end of the frame (or after t seconds of game time).</summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (!Alive(obj)) return;
			if (t > 0) { Engine.After(t, () => Destroy(obj)); return; }
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			if (obj.destroyPending) return;
			obj.destroyPending = true;
			Engine.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		static bool Findable(Object o) => Alive(o) && (o is GameObject g ? g.activeInHierarchy : o is Component c ? c.gameObject.activeInHierarchy : true);
		public static T FindObjectOfType<T>() where T : Object => all.OfType<T>().FirstOrDefault(Findable);
		public static T[] FindObjectsOfType<T>() where T : Object => all.OfType<T>().Where(Findable).ToArray();

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, t => { t.position = position; t.rotation = rotation; });
		}

		/// <summary>Clones a GameObject tree (or an asset); references inside the tree point at the clones.</summary>
		static Object Clone(Object original, Action<Transform> place)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject || original is Component)
			{
				GameObject src = original as GameObject ?? ((Component)original).gameObject;
				var map = new Dictionary<Object, Object>();
				GameObject root = CloneTree(src, map);
				root.name = src.name + "(Clone)";
				CopyState(map);
				place?.Invoke(root.transform);
				Engine.Activate(root);
				return map[original];
			}
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, null, true);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		/// <summary>Creates the GameObjects and components (no messages, no field values yet).</summary>
		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform);
			go.activeSelfField = src.activeSelfField;
			go.tag = src.tag; go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform || !Alive(c)) continue;
				map[c] = go.AddComponentSilently(c.GetType());
			}
			foreach (Transform child in src.transform)
				CloneTree(child.gameObject, map).transform.SetParentSilently(go.transform, false);
			return go;
		}

		static void CopyState(Dictionary<Object, Object> map)
		{
			foreach (var kv in map)
			{
				if (kv.Key is Transform st)
				{
					((Transform)kv.Value).CopyFrom(st);
				}
				else if (kv.Key is Component c)
				{
					if (c is Behaviour b) ((Behaviour)kv.Value).enabledField = b.enabledField;
					CopyFields(c, kv.Value, map, c.GetType().Assembly == typeof(Object).Assembly);
				}
			}
		}

		static readonly Dictionary<(Type, bool), FieldInfo[]> fieldCache = new Dictionary<(Type, bool), FieldInfo[]>();
		/// <summary>Fields the engine keeps for a type: serialized ones for scripts, all own state for built-in types.</summary>
		internal static FieldInfo[] Fields(Type type, bool all)
		{
			if (fieldCache.TryGetValue((type, all), out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (all || IsSerialized(f)) list.Add(f);
			return fieldCache[(type, all)] = list.ToArray();
		}
		internal static bool IsSerialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType);

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool all)
		{
			foreach (var f in Fields(src.GetType(), all))
			{
				object v = f.GetValue(src);
				if (CopyValue(v, f.FieldType, map, out object nv)) f.SetValue(dst, nv);
			}
		}

		/// <summary>Copies a serialized value; false when the field keeps the clone's own value.</summary>
		static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, out object result)
		{
			result = v;
			// A null value is copied as null for every field type here; Unity's serializer instead
			// gives the clone an empty array or list for a null array or List field, and a fresh
			// default instance for a null field of a serializable plain class type.
			if (v == null || v is string || type.IsPrimitive || type.IsEnum) return true;
			if (v is Object o) { if (map != null && map.TryGetValue(o, out var m)) result = m; return true; }
			if (v is Array arr)
			{
				var et = arr.GetType().GetElementType();
				var na = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++) if (CopyValue(arr.GetValue(i), et, map, out var e)) na.SetValue(e, i);
				result = na; return true;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = vt.GetGenericArguments()[0];
				var nl = (IList)Activator.CreateInstance(vt);
				foreach (var x in (IList)v) nl.Add(CopyValue(x, et, map, out var e) ? e : null);
				result = nl; return true;
			}
			if (vt.IsValueType) return true;
			if (vt.IsDefined(typeof(SerializableAttribute), false) && vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				var n = Activator.CreateInstance(vt, true);
				CopyFields(v, n, map, false);
				result = n; return true;
			}
			return false;
		}
	}
}
