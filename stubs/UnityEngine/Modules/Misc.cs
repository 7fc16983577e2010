// Stand-in for the Unity engine (wind zones, 3D text, immediate-mode GUI, serialization attributes): not the engine.
namespace UnityEngine
{
    public class WindZone : Component
    {
        public float windMain = 1f;
        public float windTurbulence = 1f;
        public float windPulseMagnitude = 0.5f;
        public float windPulseFrequency = 0.01f;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    // Nothing is drawn: GUI holds its colour, and DrawTexture draws nothing.
    public static class GUI
    {
        public static Color color = new Color(1f, 1f, 1f, 1f);
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
