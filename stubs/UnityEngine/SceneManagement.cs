// Stand-in for UnityEngine.SceneManagement (the engine is not rebuilt here).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene { }

    public enum LoadSceneMode { Single, Additive }

    public class SceneManager
    {
        internal static UnityAction<Scene, LoadSceneMode> sceneLoadedHandlers;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded
        {
            add { sceneLoadedHandlers += value; }
            remove { sceneLoadedHandlers -= value; }
        }

        // Done at once (scenes have no content here): Single first unloads every root not kept by DontDestroyOnLoad.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) Engine.LoadScene();
            else sceneLoadedHandlers?.Invoke(new Scene(), mode);
            return new AsyncOperation { isDone = true, progress = 1 };
        }
    }
}
