// Stand-in for Unity: UnityEngine.SceneManagement. The host builds the scene.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>At the end of the frame the scene ends and the host builds the named one.</summary>
		public static void LoadScene(string sceneName) { Engine.load_scene(sceneName); }
	}
}
