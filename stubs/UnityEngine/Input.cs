// Plain stand-in for Unity's Input: what the host set for this frame (mouse, keys, touches).
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Presses and releases come from comparing the state the host set with a copy taken at each
	/// frame's end; unlike Unity, no device is read.
	/// </summary>
	public static class Input {
		internal static Vector3 mousePos, lastMouse;
		internal static bool[] buttons = new bool[3], lastButtons = new bool[3];
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		internal static List<Touch> touchList = new List<Touch>();

		internal static void EndFrame() {
			lastButtons = (bool[])buttons.Clone();
			lastMouse = mousePos;
			lastKeys = new HashSet<KeyCode>(keys);
		}
		internal static void Clear() {
			buttons = new bool[3]; lastButtons = new bool[3];
			keys.Clear(); lastKeys.Clear(); touchList.Clear();
		}

		public static Vector3 mousePosition { get { return mousePos; } }
		public static bool GetMouseButton(int b) { return buttons[b]; }
		public static bool GetMouseButtonDown(int b) { return buttons[b] && !lastButtons[b]; }
		public static bool GetMouseButtonUp(int b) { return !buttons[b] && lastButtons[b]; }
		public static bool GetKey(KeyCode k) { return keys.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return keys.Contains(k) && !lastKeys.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !keys.Contains(k) && lastKeys.Contains(k); }
		public static bool anyKey { get { return keys.Count > 0 || buttons[0] || buttons[1] || touchList.Count > 0; } }
		// Mouse movement since the last frame, in tenths of a pixel as a rough sensitivity.
		public static float GetAxis(string axis) {
			// Any other axis name gives 0 here, whereas Unity throws an ArgumentException for an
			// axis that is not set up.
			return axis == "Mouse X" ? (mousePos.x - lastMouse.x) * 0.1f : axis == "Mouse Y" ? (mousePos.y - lastMouse.y) * 0.1f : 0;
		}
		public static bool anyKeyDown { get { return keys.Count > lastKeys.Count || GetMouseButtonDown(0) || GetMouseButtonDown(1); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int i) { return touchList[i]; }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static bool multiTouchEnabled = true;
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape, Home, Menu, Space, Return, Backspace, A, B, C, D, S, W, Mouse0, Mouse1 }
}
