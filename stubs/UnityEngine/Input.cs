// Stand-in for the Unity engine's Input: holds the pointer, keys and typed text that the host's input script or a
// test feeds it; the per-frame "down"/"up" states clear after each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319, Mouse0 = 323 }

	public static class Input
	{
		private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		private static bool s_Mouse, s_MouseDown, s_MouseUp;

		/// <summary>The pointer in screen pixels, origin bottom-left as in the engine.</summary>
		public static Vector3 mousePosition;
		public static string inputString { get; private set; } = string.Empty;

		public static bool GetMouseButton(int _Button) { return _Button == 0 && s_Mouse; }
		public static bool GetMouseButtonDown(int _Button) { return _Button == 0 && s_MouseDown; }
		public static bool GetMouseButtonUp(int _Button) { return _Button == 0 && s_MouseUp; }
		public static bool GetKeyDown(KeyCode _Key) { return s_Down.Contains(_Key); }

		#region Feeding (host and tests)
		public static void PointerDown(Vector2 _Position) { mousePosition = _Position; s_Mouse = true; s_MouseDown = true; }
		public static void PointerMove(Vector2 _Position) { mousePosition = _Position; }
		public static void PointerUp(Vector2 _Position) { mousePosition = _Position; s_Mouse = false; s_MouseUp = true; }
		public static void PressKey(KeyCode _Key) { s_Down.Add(_Key); }
		public static void TypeText(string _Text) { inputString += _Text; }
		#endregion

		internal static void EndFrame() { s_Down.Clear(); s_MouseDown = false; s_MouseUp = false; inputString = string.Empty; }
		internal static void Clear() { EndFrame(); s_Mouse = false; mousePosition = Vector3.zero; }
	}
}
