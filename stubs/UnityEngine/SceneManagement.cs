// Stand-in for Unity's scene management (UnityEngine.SceneManagement): plain. Scenes are not files here:
// the host registers a builder per name (Engine.RegisterScene).
namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		// At the end of the current frame (Engine.Step): every object not kept by DontDestroyOnLoad is
		// destroyed, then the scene's builder runs through Engine.Build (Awake after it; Start next frame).
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
	}
}
