// Stand-in for UnityEngine.SceneManagement: scenes are the builds the start registered with EngineHost.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public partial struct Scene
	{
		internal int index;
		internal string sceneName;
		public string name { get { return sceneName; } }
		public int buildIndex { get { return index; } }
		public bool isLoaded { get { return sceneName != null; } }
		public bool IsValid() { return sceneName != null; }
	}

	public static partial class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static int sceneCount { get { return 1; } }
		public static int sceneCountInBuildSettings { get { return EngineHost.scenes.Count; } }

		public static Scene GetActiveScene() { return new Scene { index = EngineHost.activeScene, sceneName = EngineHost.SceneName(EngineHost.activeScene) }; }

		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { EngineHost.QueueSceneLoad(EngineHost.SceneIndex(sceneBuildIndex), null); }
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineHost.QueueSceneLoad(EngineHost.SceneIndex(sceneName), null); }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Async(EngineHost.SceneIndex(sceneBuildIndex)); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Async(EngineHost.SceneIndex(sceneName)); }

		static AsyncOperation Async(int index)
		{
			AsyncOperation op = new AsyncOperation();
			if (index < 0) return null;
			EngineHost.QueueSceneLoad(index, op);
			return op;
		}

		internal static void RaiseLoaded(Scene s) { sceneLoaded?.Invoke(s, LoadSceneMode.Single); }
		internal static void Reset() { sceneLoaded = null; }
	}
}
