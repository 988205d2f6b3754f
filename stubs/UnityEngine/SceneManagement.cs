// A plain stand-in for the Unity engine's API: scene loading, written from the game's calls; it is
// not the engine. The host builds the scene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame the scene's objects go and the named scene is built.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.PendingScene = sceneName;
        }
    }
}
