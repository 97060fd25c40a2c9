// Stand-in of the Unity engine: Input fed by the host (keys, mouse button 0, mouse position, acceleration) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape, B, M, N, S
	}

	public static class Input
	{
		static HashSet<KeyCode> _pressed = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();
		static bool _pressDown, _pressUp, _mouseDown, _mouseUp;

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		/// The host's key press: GetKeyDown(k) is true during the next frame.
		public static void PressKey(KeyCode k) { _pressed.Add(k); }

		/// The host's mouse button 0 going down (true) or up (false) in the next frame.
		public static void PressMouse(bool down)
		{
			if (down) _pressDown = true; else _pressUp = true;
		}

		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _mouseUp; }

		internal static void BeginFrame()
		{
			_down.UnionWith(_pressed);
			_pressed.Clear();
			_mouseDown = _pressDown;
			_mouseUp = _pressUp;
			_pressDown = _pressUp = false;
		}

		internal static void EndFrame()
		{
			_down.Clear();
			_mouseDown = _mouseUp = false;
		}

		internal static void Reset()
		{
			EndFrame();
			_pressed.Clear();
			_pressDown = _pressUp = false;
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
		}
	}
}
