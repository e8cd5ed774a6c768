// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loads. A load runs at the
// start of the next frame: the root objects not kept by DontDestroyOnLoad are destroyed, then
// sceneLoaded is raised, where the host builds what the scene holds.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; private set; }

        public Scene(string _name)
        {
            name = _name;
        }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        public static UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static AsyncOperation LoadSceneAsync(string _name)
        {
            World.s_PendingScene = _name;
            World.s_SceneOperation = new AsyncOperation();
            return World.s_SceneOperation;
        }
    }
}
