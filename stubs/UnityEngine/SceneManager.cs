// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are not files here; the host
// registers a builder per scene name (Engine.RegisterScene) and loading runs it.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName, false); }

		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName, mode == LoadSceneMode.Additive); }

		public static bool UnloadScene(string sceneName) { return Engine.UnloadScene(sceneName); }
	}
}
