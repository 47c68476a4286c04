// Stand-in for Unity's UnityEngine.Application: platform, data folders under the working directory, frame rate, Quit, OpenURL, old level calls.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>The platform the player runs on: this stand-in runs as a desktop player of the host system.</summary>
		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isPlaying { get { return true; } }

		/// <summary>Not a store build: no licence check is available or passed.</summary>
		public static bool genuine { get { return false; } }
		public static bool genuineCheckAvailable { get { return false; } }

		/// <summary>The folder "UnityData" under the working directory, made on first use: where the game keeps its files.</summary>
		public static string persistentDataPath { get { return Folder(""); } }

		/// <summary>The game's own data: the folder "Data" in persistentDataPath, made on first use.</summary>
		public static string dataPath { get { return Folder("Data"); } }

		static string Folder(string sub)
		{
			string path = Path.Combine(Environment.CurrentDirectory, "UnityData", sub);
			Directory.CreateDirectory(path);
			return path.TrimEnd(Path.DirectorySeparatorChar);
		}

		static int frameRate = -1;

		/// <summary>The frame rate the game asks for; the frame loop then steps 1/rate seconds a frame.</summary>
		public static int targetFrameRate
		{
			get { return frameRate; }
			set
			{
				frameRate = value;
				if (value > 0) EngineLoop.FrameStep = 1f / value;
			}
		}

		/// <summary>Stops the frame loop after the current frame.</summary>
		public static void Quit() { EngineLoop.QuitRequested = true; }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		/// <summary>The name of the scene that new objects go into (the last one loaded).</summary>
		public static string loadedLevelName { get { return EngineLoop.ActiveScene; } }

		/// <summary>Destroys the scene's objects at once; false when it is not loaded.</summary>
		public static bool UnloadLevel(string scenePath) { return EngineLoop.UnloadSceneNow(scenePath); }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
	}
}
