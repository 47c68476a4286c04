// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIUtility, GUIStyle, GUISkin, GUILayoutOption, Event): OnGUI runs each frame; there is no screen, so nothing is shown and no button is pressed.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		internal GUIStyle(string name) { this.name = name; }
		public string name { get; set; } = "";
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle box { get; set; } = new GUIStyle("box");
	}

	/// <summary>A layout setting such as ExpandWidth(false).</summary>
	public sealed class GUILayoutOption
	{
		internal readonly string type;
		internal readonly object value;
		internal GUILayoutOption(string type, object value) { this.type = type; this.value = value; }
	}

	/// <summary>The GUI event being handled: with no device, never a key.</summary>
	public sealed class Event
	{
		static readonly Event none = new Event();
		public static Event current { get { return none; } }
		public KeyCode keyCode { get; set; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static readonly Stack<string> groups = new Stack<string>();
		static readonly HashSet<string> controlNames = new HashSet<string>();
		static int groupsFrame = -1;
		static string focused = "";

		public static GUISkin skin { get; set; } = new GUISkin();

		/// <summary>Begins a group; each frame's GUI starts with none open.</summary>
		internal static void Open(string kind)
		{
			if (groupsFrame != Time.frameCount)
			{
				groups.Clear();
				groupsFrame = Time.frameCount;
			}
			groups.Push(kind);
		}

		/// <summary>Ends the innermost Begin*; it must be of the same kind, as Unity's GUI checks.</summary>
		internal static void Close(string kind)
		{
			if (groups.Count == 0 || groups.Peek() != kind) Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced (End" + kind + " without Begin" + kind + ")");
			else groups.Pop();
		}

		/// <summary>No mouse is on the screen: never pressed.</summary>
		public static bool Button(Rect position, string text) { return false; }

		public static void Label(Rect position, string text) { }

		public static void Box(Rect position, string text) { }

		/// <summary>Returns the text as given: nothing types into it.</summary>
		public static string TextArea(Rect position, string text) { return text; }

		/// <summary>Runs the window's function and returns where the window is.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Open("Window");
			func(id);
			Close("Window");
			return clientRect;
		}

		/// <summary>Lets the mouse drag the window; with no mouse the window stays where it is.</summary>
		public static void DragWindow() { }

		/// <summary>Names the next control, so that FocusControl can give it the focus.</summary>
		public static void SetNextControlName(string name) { controlNames.Add(name); }

		/// <summary>Focuses the named control ("" or an unknown name: none).</summary>
		public static void FocusControl(string name) { focused = name != null && controlNames.Contains(name) ? name : ""; }

		public static string GetNameOfFocusedControl() { return focused; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand); }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(new Rect(), text); }

		public static void Label(string text, params GUILayoutOption[] options) { }

		public static string TextField(string text, params GUILayoutOption[] options) { return TextField(text, -1, options); }

		/// <summary>Returns the text as given, cut to maxLength: nothing types into it.</summary>
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
		{
			text = text ?? "";
			return maxLength >= 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}

		public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.TextArea(new Rect(), text); }

		/// <summary>No button of it is pressed: the selection stays.</summary>
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return selected; }

		/// <summary>Leaves room between controls; with no screen there is nothing to place.</summary>
		public static void Space(float pixels) { }

		/// <summary>Takes the room left in the group; with no screen there is none.</summary>
		public static void FlexibleSpace() { }

		public static void BeginHorizontal(params GUILayoutOption[] options) { GUI.Open("Horizontal"); }
		public static void EndHorizontal() { GUI.Close("Horizontal"); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUI.Open("Vertical"); }
		public static void EndVertical() { GUI.Close("Vertical"); }
		public static void BeginArea(Rect screenRect) { GUI.Open("Area"); }
		public static void EndArea() { GUI.Close("Area"); }

		/// <summary>Opens a scroll view; the position stays where it is (nothing scrolls).</summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style)
		{
			GUI.Open("ScrollView");
			return scrollPosition;
		}

		public static void EndScrollView() { GUI.Close("ScrollView"); }
	}

	public static class GUIUtility
	{
		internal static Vector2 scale = Vector2.one, pivot;

		/// <summary>The system clipboard: there is none here, so it keeps the text put in it.</summary>
		public static string systemCopyBuffer { get; set; } = "";

		/// <summary>Scales the GUI drawn from here around the pivot.</summary>
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			GUIUtility.scale = scale;
			pivot = pivotPoint;
		}
	}
}
