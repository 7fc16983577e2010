// Stand-in for the Unity engine (Application, Screen, Cursor): not the engine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // From PERSISTENT_DATA_PATH when set (read on every use), else "<current directory>/PersistentData"; created if missing.
        public static string persistentDataPath { get { return Folder("PERSISTENT_DATA_PATH", "PersistentData"); } }

        // From STREAMING_ASSETS_PATH when set (read on every use), else "<current directory>/StreamingAssets"; created if missing.
        public static string streamingAssetsPath { get { return Folder("STREAMING_ASSETS_PATH", "StreamingAssets"); } }

        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;

        // Set by Quit(); the frame loop (Engine.Run, the start program) stops when it is set.
        public static bool quitCalled;

        // The last address given to OpenURL.
        public static string lastOpenedURL;

        public static void Quit() { quitCalled = true; }
        public static void OpenURL(string url) { lastOpenedURL = url; }

        static string Folder(string variable, string fallback)
        {
            string dir = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), fallback);
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal static void Reset()
        {
            quitCalled = false;
            lastOpenedURL = null;
            targetFrameRate = -1;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset() { SetResolution(1920, 1080, true); }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }

        internal static void Reset() { visible = true; lockState = CursorLockMode.None; }
    }
}
