// Stand-in for the game engine (UnityEngine): Gizmos draw nothing; GUILayout.Label prints to the console.
using System;

namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class GUILayout
	{
		public static void Label(string text) => Console.WriteLine(text);
	}
}
