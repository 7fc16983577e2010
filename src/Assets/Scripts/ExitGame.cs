/*
 * Quits the application when the pointer is pressed on this object; in the Unity editor this call
 * has no effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExitGame : MonoBehaviour, IPointerDownHandler {

    public void OnPointerDown(PointerEventData eventData) {
        Application.Quit();
    }
}
