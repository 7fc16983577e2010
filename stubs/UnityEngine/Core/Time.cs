// Stand-in for the Unity engine (Time, advanced by the frame loop in Engine): not the engine.
namespace UnityEngine
{
    public static class Time
    {
        internal static double frameTime, fixedTimeNow, levelLoadTime;
        internal static float frameDelta;
        internal static bool inFixedStep;
        internal static double now { get { return inFixedStep ? fixedTimeNow : frameTime; } }

        // Inside FixedUpdate, time is the fixed step's time and deltaTime is fixedDeltaTime, as in the engine.
        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad { get { return (float)(now - levelLoadTime); } }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            frameTime = fixedTimeNow = levelLoadTime = 0;
            frameDelta = 0f;
            inFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }
}
