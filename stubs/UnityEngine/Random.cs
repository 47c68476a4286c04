// Stand-in for Unity's UnityEngine.Random: a seeded generator, so runs are repeatable.
namespace UnityEngine
{
	public static class Random
	{
		/// <summary>
		/// Unity seeds from time instead.
		/// </summary>
		static System.Random generator = new System.Random(0);

		/// <summary>A float in [0, 1).</summary>
		public static float value { get { return (float)generator.NextDouble(); } }

		/// <summary>An int in [min, max), or min when max &lt;= min.</summary>
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

		/// <summary>A float in [min, max).</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
