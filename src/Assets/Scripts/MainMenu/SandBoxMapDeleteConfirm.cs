/*
 * Confirm button of the delete pop-up: plays a click, tells the map manager to delete the map
 * chosen earlier, then hides the pop-up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SandBoxMapDeleteConfirm : MonoBehaviour, IPointerDownHandler {

    public ButtonPingAtCam buttonPingAtCam;
    public LoadSandBoxMapManager loadSandBoxMapManager;
    public GameObject confirmPopUp;

    public void OnPointerDown(PointerEventData eventData)
    {
        this.buttonPingAtCam.playClickSound();
        this.loadSandBoxMapManager.confirmDeleteSelectedMap();
        this.confirmPopUp.SetActive(false);
    }
}
