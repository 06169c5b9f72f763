// Stand-in for the game engine (UnityEngine): Animator with its parameters, current state and a small data-driven state table.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal, UnscaledTime }

	public struct AnimatorStateInfo
	{
		internal string name;
		/// <summary>Time in the state, in loops of its length (keeps growing past 1).</summary>
		public float normalizedTime { get; internal set; }
		public bool IsName(string name) => name == this.name || name == "Base Layer." + this.name;
	}

	/// <summary>
	/// There is no controller asset here: the states come from the serialized <see cref="states"/> table (prefab data).
	/// Each frame, the first state whose <c>when</c> holds (and is not the current one) is entered, as an Any State
	/// transition; otherwise a finished state (normalizedTime >= 1) goes on to its <c>next</c>. Play enters a
	/// state directly (Play). <c>when</c>: comma-separated terms "P=v", "P!=v", "P&gt;v", "P&lt;v", "P" (trigger set or bool/number
	/// non-zero), "!P"; triggers used by the entering term are consumed.
	/// </summary>
	public class Animator : Behaviour
	{
		[Serializable]
		public class State
		{
			public string name = "", when = "", next = "";
			/// <summary>Seconds for one loop (normalizedTime 0 to 1).</summary>
			public float length = 1;
		}

		public State[] states = new State[0];
		/// <summary>Current state name (the entry state when set in a prefab).</summary>
		public string state = "";
		public float speed = 1;
		public AnimatorUpdateMode updateMode;
		float time;
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		readonly HashSet<string> triggers = new HashSet<string>();

		State Find(string name) => Array.Find(states, s => s.name == name);
		float Length => Find(state)?.length is float l && l > 0 ? l : 1;

		public void SetTrigger(string name) => triggers.Add(name);
		public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
		public void SetInteger(string name, int value) => values[name] = value;
		public void SetFloat(string name, float value) => values[name] = value;
		public bool GetBool(string name) => GetFloat(name) != 0;
		public float GetFloat(string name) => values.TryGetValue(name, out float v) ? v : 0;

		/// <summary>Enters the state (normalizedTime given, or 0 unless it is already playing).</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (normalizedTime != float.NegativeInfinity) time = normalizedTime;
			else if (stateName != state) time = 0;
			state = stateName;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
			=> new AnimatorStateInfo { name = state, normalizedTime = time };

		internal override void EngineUpdate(float dt)
		{
			time += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : dt) * speed / Length;
			foreach (var s in states)
				if (s.name != state && !string.IsNullOrEmpty(s.when) && Holds(s.when)) { Play(s.name, -1, 0); return; }
			if (time >= 1 && Find(state) is State cur && !string.IsNullOrEmpty(cur.next)) Play(cur.next, -1, 0);
		}

		bool Holds(string when)
		{
			foreach (var term in when.Split(','))
				if (!Term(term.Trim())) return false;
			foreach (var term in when.Split(',')) triggers.Remove(term.Trim());
			return true;
		}

		bool Term(string t)
		{
			if (t.StartsWith("!") && !t.StartsWith("!=")) return !Term(t.Substring(1));
			foreach (var op in new[] { "!=", "=", ">", "<" })
			{
				int i = t.IndexOf(op, StringComparison.Ordinal);
				if (i <= 0) continue;
				float a = GetFloat(t.Substring(0, i).Trim());
				string r = t.Substring(i + op.Length).Trim();
				float b = r == "true" ? 1 : r == "false" ? 0 : float.Parse(r, CultureInfo.InvariantCulture);
				return op == "!=" ? a != b : op == "=" ? a == b : op == ">" ? a > b : a < b;
			}
			return triggers.Contains(t) || GetFloat(t) != 0;
		}
	}
}
