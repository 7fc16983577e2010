// Stand-in for the Unity engine (RectTransform, the transform of UI objects): not the engine.
namespace UnityEngine
{
    public class RectTransform : Transform { }
}
