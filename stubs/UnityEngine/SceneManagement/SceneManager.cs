// Stand-in for Unity's UnityEngine.SceneManagement: scenes built from the table that the start registered.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly string sceneName;

		internal Scene(string name) { sceneName = name ?? ""; }

		public string name { get { return sceneName ?? ""; } }
		public int buildIndex { get { return EngineLoop.SceneIndex(name); } }
		public bool isLoaded { get { return EngineLoop.LoadedScenes.Contains(name); } }
		public bool IsValid() { return !string.IsNullOrEmpty(sceneName); }

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in EngineLoop.AllObjects)
				if (!go.isDestroyed && go.transform.parent == null && go.sceneName == name) roots.Add(go);
			return roots.ToArray();
		}
	}

	public static class SceneManager
	{
		public static int sceneCount { get { return EngineLoop.LoadedScenes.Count; } }

		public static int sceneCountInBuildSettings { get { return EngineLoop.RegisteredScenes.Count; } }

		public static Scene GetActiveScene() { return new Scene(EngineLoop.ActiveScene); }

		public static Scene GetSceneByName(string name) { return new Scene(EngineLoop.LoadedScenes.Contains(name) ? name : null); }

		/// <summary>Loads the scene at the end of the frame; Single first unloads the others.</summary>
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineLoop.QueueSceneLoad(sceneName, mode == LoadSceneMode.Additive, false); }

		public static void LoadScene(int sceneBuildIndex) { LoadScene(EngineLoop.SceneName(sceneBuildIndex)); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return EngineLoop.QueueSceneLoad(sceneName, mode == LoadSceneMode.Additive, false); }
	}
}
