// Stand-in for Unity's UnityEngine.Time: driven by the frame loop's fixed step, so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>The frame's start in game time plus the real time spent in the frame so far, so that a loop that works until a time limit ends; it never goes back.</summary>
		public static float realtimeSinceStartup
		{
			get
			{
				lastRealtime = System.Math.Max(lastRealtime, unscaledTime + (float)frameClock.Elapsed.TotalSeconds);
				return lastRealtime;
			}
		}
		static readonly System.Diagnostics.Stopwatch frameClock = System.Diagnostics.Stopwatch.StartNew();
		static float lastRealtime;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float step)
		{
			frameCount++;
			frameClock.Restart();
			unscaledDeltaTime = step;
			unscaledTime += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
			lastRealtime = 0f;
			frameClock.Restart();
		}
	}
}
