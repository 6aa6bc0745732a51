// A plain stand-in for the Unity engine: no rendering, physics, assets or editor.
// The UI text and the scene manager, with only the members the game calls.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Drops the loaded scene's objects and builds the named one; an unknown name throws.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            System.Action build = Host.scenes[sceneName];
            Host.scene.Clear();
            Host.routines.Clear();
            Host.pointer = null;
            Host.lastPointer = null;
            build();
        }
    }
}
