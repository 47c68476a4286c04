// Stand-in for Unity's UnityEngine.Screen and SleepTimeout: the window size set by SetResolution and the sleep setting.
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>Pixels of the (virtual) window; a portrait phone screen until SetResolution changes it.</summary>
		public static int width { get; private set; } = 750;
		public static int height { get; private set; } = 1334;
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
