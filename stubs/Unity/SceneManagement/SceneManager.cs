// Stand-in for UnityEngine.SceneManagement.SceneManager: the swap to a scene the player registered
// happens at the end of the frame (Engine).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestScene(sceneName); }
    }
}
