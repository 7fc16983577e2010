/*
 * Closes the confirmation popup and plays the click sound when pressed; nothing else changes.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class MapSelectProceed : MonoBehaviour, IPointerDownHandler {
    public ButtonPingAtCam buttonPingAtCam;
    public GameObject      confirmPopUp;

    public void OnPointerDown(PointerEventData eventData) {
        confirmPopUp.SetActive(false);
        buttonPingAtCam.playClickSound();
    }
}
