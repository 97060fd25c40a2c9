// Stand-in of the Unity engine: Debug log to the console, OnGUI's GUI (buttons pressed by the host) and Gizmos (editor drawing, drawn nowhere).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
	}

	public static class GUI
	{
		internal static List<string> _presses = new List<string>();

		/// The host's press: the next GUI.Button with this text returns true.
		public static void Press(string text) { _presses.Add(text); }

		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return _presses.Remove(text); }
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
