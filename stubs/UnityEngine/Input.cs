// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase and KeyCode: no device, so nothing is pressed or touched until a test sets it.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly Dictionary<int, int> buttonDownFrame = new Dictionary<int, int>();
		static readonly Dictionary<int, int> buttonUpFrame = new Dictionary<int, int>();
		static readonly HashSet<int> buttonsHeld = new HashSet<int>();
		static readonly Dictionary<KeyCode, int> keyUpFrame = new Dictionary<KeyCode, int>();

		public static bool multiTouchEnabled { get; set; } = true;

		/// <summary>Where the mouse is, in screen pixels from the bottom left.</summary>
		public static Vector3 mousePosition { get; private set; }

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetMouseButton(int button) { return buttonsHeld.Contains(button); }

		public static bool GetMouseButtonDown(int button) { return buttonDownFrame.TryGetValue(button, out int f) && f == Time.frameCount; }

		public static bool GetMouseButtonUp(int button) { return buttonUpFrame.TryGetValue(button, out int f) && f == Time.frameCount; }

		public static bool GetKeyUp(KeyCode key) { return keyUpFrame.TryGetValue(key, out int f) && f == Time.frameCount; }

		/// <summary>Stand-in only: the touches that the next frames see (none: no touch).</summary>
		public static void SetTouches(params Touch[] current)
		{
			touches.Clear();
			touches.AddRange(current);
		}

		/// <summary>Stand-in only: moves the mouse and presses or releases a button; Down/Up report it during the next frame.</summary>
		public static void SetMouse(Vector3 position, int button, bool pressed)
		{
			mousePosition = position;
			if (pressed == buttonsHeld.Contains(button)) return;
			if (pressed) { buttonsHeld.Add(button); buttonDownFrame[button] = Time.frameCount + 1; }
			else { buttonsHeld.Remove(button); buttonUpFrame[button] = Time.frameCount + 1; }
		}

		/// <summary>Stand-in only: a key released, which GetKeyUp reports during the next frame.</summary>
		public static void ReleaseKey(KeyCode key) { keyUpFrame[key] = Time.frameCount + 1; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None = 0, Return = 13, Escape = 27 }
}
