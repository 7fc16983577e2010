/*
 * Starts a fresh map: hides the given menu, has the main script create a new map, then saves it
 * along with history.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class NewMapButton : MonoBehaviour, IPointerDownHandler {
    public ButtonPingAtCam buttonPingAtCam;
    public GameObject      menuToDisable;
    public SandboxMainScript mainScript;

    public void OnPointerDown(PointerEventData eventData) {
        buttonPingAtCam.playClickSound();
        menuToDisable.SetActive(false);
        mainScript.createNewMap();
        mainScript.saveMapAndHistory();
    }
}
