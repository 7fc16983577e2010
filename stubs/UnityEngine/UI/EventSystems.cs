// Stand-in for the Unity engine (UnityEngine.EventSystems): not the engine.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData { }
    /// <summary>
    /// Empty here, while Unity's carries the pointer's position and button.
    /// </summary>
    public class PointerEventData : BaseEventData { }

    public class UIBehaviour : MonoBehaviour { }
}
