/*
 * Each press on this object opens the assigned menu if it is closed, or closes it if it is open.
 * Each press also plays the click sound through the linked ButtonPingAtCam.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FirstClickOnSecondOff : MonoBehaviour, IPointerDownHandler {

    public ButtonPingAtCam buttonPingAtCam;

    public GameObject menu;

    public void OnPointerDown(PointerEventData eventData) {
        if (menu.activeSelf) {
            menu.SetActive(false);
        }
        else {
            menu.SetActive(true);
        }

        buttonPingAtCam.playClickSound();
    }
}
