// Stand-in for Unity's UnityEngine.SystemInfo: what the host machine reports about itself.
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		/// <summary>
		/// Unity reports the machine's own model here.
		/// </summary>
		public static string deviceModel { get { return "PC (" + RuntimeInformation.OSArchitecture + ")"; } }
	}
}
