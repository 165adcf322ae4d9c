// Stand-in for UnityEngine.Input: input state that the host sets; Down/Up hold for the frame after the change.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete, Insert, Home, End, PageUp, PageDown,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, KeypadEnter,
		Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(), nextDown = new HashSet<string>(), nextUp = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static List<Touch> touchList = new List<Touch>();
		public static Vector3 mousePosition { get; set; }

		static void Set(string id, bool value)
		{
			if (value && held.Add(id)) nextDown.Add(id);
			else if (!value && held.Remove(id)) nextUp.Add(id);
		}
		static string Key(KeyCode k) { return "k:" + k; }
		static string Key(string name)
		{
			string n = name.Replace(" ", "").ToLowerInvariant();
			if (n.Length == 1 && char.IsDigit(n[0])) n = "alpha" + n;
			else if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
			else if (n == "enter") n = "return";
			else if (n.StartsWith("mouse")) n = "mouse" + n.Substring(5);
			KeyCode k;
			return Enum.TryParse(n, true, out k) ? Key(k) : "k:" + n;
		}

		public static void SetKey(KeyCode key, bool pressed) { Set(Key(key), pressed); }
		public static void SetMouseButton(int button, bool pressed) { Set(Key(KeyCode.Mouse0 + button), pressed); }
		public static void SetButton(string buttonName, bool pressed) { Set("b:" + buttonName, pressed); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetTouches(params Touch[] current) { touchList = new List<Touch>(current); }

		public static bool GetKey(KeyCode key) { return held.Contains(Key(key)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(Key(key)); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(Key(key)); }
		public static bool GetKey(string name) { return held.Contains(Key(name)); }
		public static bool GetKeyDown(string name) { return down.Contains(Key(name)); }
		public static bool GetKeyUp(string name) { return up.Contains(Key(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// A button name that was never set gives false in this stub, unlike Unity, which throws an
		/// ArgumentException for a button that is not set up in the input settings.
		/// </summary>
		public static bool GetButton(string buttonName) { return held.Contains("b:" + buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains("b:" + buttonName); }
		public static bool GetButtonUp(string buttonName) { return up.Contains("b:" + buttonName); }
		/// <summary>
		/// An axis name that was never set gives 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		/// <summary>
		/// This stub returns exactly the value the host set, the same as GetAxis; in Unity, GetAxis
		/// smooths keyboard and joystick input over time and only GetAxisRaw gives the unsmoothed
		/// value.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		internal static void BeginFrame()
		{
			var d = down; down = nextDown; nextDown = d; nextDown.Clear();
			var u = up; up = nextUp; nextUp = u; nextUp.Clear();
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear(); axes.Clear(); touchList.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
