// Stand-in for the Unity engine (quality and render settings, lights): not the engine. They hold what is set on them.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int antiAliasing;
        public static ShadowQuality shadows = ShadowQuality.All;
    }

    public enum ShadowQuality { Disable, All }

    public static class RenderSettings
    {
        public static bool fog;
        public static Material skybox;
    }

    public class Light : Behaviour
    {
        public float range = 10f;
    }
}
