// Stand-in for the game engine (UnityEngine): Input, whose keys, mouse and touches the host sets for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Space = 32, Escape = 27, F = 102, H = 104, J = 106, K = 107, P = 112 }

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressQueue = new HashSet<KeyCode>(), releaseQueue = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly bool[] mouse = new bool[3], mouseNext = new bool[3], mouseUp = new bool[3];
		static Touch[] touches = new Touch[0];

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButton(int b) => mouse[b];
		public static bool GetMouseButtonUp(int b) => mouseUp[b];

		// Host API: what is set here takes effect at the next frame.
		/// <summary>The key goes down next frame and stays held until ReleaseKey.</summary>
		public static void PressKey(KeyCode key) => pressQueue.Add(key);
		public static void ReleaseKey(KeyCode key) => releaseQueue.Add(key);
		/// <summary>Sets the mouse position and (optionally) whether button 0 is held from next frame.</summary>
		public static void SetMouse(Vector2 position, bool? button0 = null)
		{
			mousePosition = position;
			if (button0.HasValue) mouseNext[0] = button0.Value;
		}
		/// <summary>Touches present from the next frame on (none: no touch).</summary>
		public static void SetTouches(params Vector2[] positions)
		{
			nextTouches = new Touch[positions.Length];
			for (int i = 0; i < positions.Length; i++) nextTouches[i] = new Touch { position = positions[i] };
		}
		static Touch[] nextTouches;

		internal static void BeginFrame()
		{
			down.Clear();
			foreach (var k in pressQueue) if (held.Add(k)) down.Add(k);
			foreach (var k in releaseQueue) held.Remove(k);
			pressQueue.Clear(); releaseQueue.Clear();
			for (int i = 0; i < 3; i++) { mouseUp[i] = !mouseNext[i] && mouse[i]; mouse[i] = mouseNext[i]; }
			if (nextTouches != null) { touches = nextTouches; nextTouches = null; }
		}

		public static void ResetAll()
		{
			held.Clear(); pressQueue.Clear(); releaseQueue.Clear(); down.Clear();
			for (int i = 0; i < 3; i++) mouse[i] = mouseNext[i] = mouseUp[i] = false;
			touches = new Touch[0]; nextTouches = null; mousePosition = Vector3.zero; multiTouchEnabled = true;
		}
	}
}
