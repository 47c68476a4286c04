// Stand-in for Unity's UnityEngine.SceneManagement: scenes built from the table that the start registered.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		/// <summary>Loads the scene at the end of the frame; Single first unloads the others.</summary>
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineLoop.QueueSceneLoad(sceneName, mode == LoadSceneMode.Additive, false); }
	}
}
