// Stand-in for the Unity engine (UnityEngine.SceneManagement): not the engine.
// There are no scene files: loading a scene ends the objects of the current one (not those kept by
// DontDestroyOnLoad), makes the named scene active and raises sceneLoaded, whose handlers (the start program,
// a test) create that scene's objects.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static string activeScene = "";

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { Scene s = new Scene(); s.name = activeScene; return s; }

        // Called during a frame, the switch happens at the end of that frame; called outside a frame, at once.
        public static void LoadScene(string sceneName) { Engine.RequestSceneLoad(sceneName, null); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestSceneLoad(sceneName, op);
            return op;
        }

        internal static void ClearHandlers() { sceneLoaded = null; }

        internal static void RaiseSceneLoaded(string sceneName)
        {
            Scene s = new Scene();
            s.name = sceneName;
            sceneLoaded?.Invoke(s, LoadSceneMode.Single);
        }
    }
}
