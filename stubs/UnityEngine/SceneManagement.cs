// Stand-in for UnityEngine.SceneManagement.SceneManager (unloading scenes built by EngineHost).
namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Scene management; loading goes through Application.LoadLevel(Additive)Async.
	/// </summary>
	public static class SceneManager
	{
		/// <summary>Destroys the root objects of the loaded scene now; false when no such scene is loaded.</summary>
		public static bool UnloadScene(string sceneName)
		{
			return EngineHost.UnloadScene(sceneName);
		}
	}
}
