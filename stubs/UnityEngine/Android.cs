// Stand-in for the game engine (UnityEngine): the Android bridge; the Android host isn't here, so calls log and return defaults.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		void Note(string what, string method) => Debug.Log("[" + GetType().Name + " " + className + "] " + what + " " + method + " (no Android host)");
		public void CallStatic(string methodName, params object[] args) => Note("CallStatic", methodName);
		public T CallStatic<T>(string methodName, params object[] args) { Note("CallStatic", methodName); return default; }
		public T GetStatic<T>(string fieldName) { Note("GetStatic", fieldName); return default; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
