// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase and KeyCode: no device, so nothing is touched or typed, and the mouse is pressed only when a test sets it.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly Dictionary<int, int> buttonDownFrame = new Dictionary<int, int>();
		static readonly Dictionary<int, int> buttonUpFrame = new Dictionary<int, int>();
		static readonly HashSet<int> buttonsHeld = new HashSet<int>();

		public static bool multiTouchEnabled { get; set; } = true;

		/// <summary>Where the mouse is, in screen pixels from the bottom left.</summary>
		public static Vector3 mousePosition { get; private set; }

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetMouseButton(int button) { return buttonsHeld.Contains(button); }

		public static bool GetMouseButtonDown(int button) { return buttonDownFrame.TryGetValue(button, out int f) && f == Time.frameCount; }

		public static bool GetMouseButtonUp(int button) { return buttonUpFrame.TryGetValue(button, out int f) && f == Time.frameCount; }

		/// <summary>No keyboard: no key goes up.</summary>
		public static bool GetKeyUp(KeyCode key) { return false; }

		/// <summary>Stand-in only: moves the mouse and presses or releases a button; Down/Up report it during the next frame.</summary>
		public static void SetMouse(Vector3 position, int button, bool pressed)
		{
			mousePosition = position;
			if (pressed == buttonsHeld.Contains(button)) return;
			if (pressed) { buttonsHeld.Add(button); buttonDownFrame[button] = Time.frameCount + 1; }
			else { buttonsHeld.Remove(button); buttonUpFrame[button] = Time.frameCount + 1; }
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None = 0, Return = 13, Escape = 27 }
}
