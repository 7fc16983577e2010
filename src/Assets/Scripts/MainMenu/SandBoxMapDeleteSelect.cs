/*
 * Per-entry delete button: passes its index to the map manager's deleteSelectedMap and opens the
 * confirmation pop-up, whose confirm button calls confirmDeleteSelectedMap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SandBoxMapDeleteSelect : MonoBehaviour, IPointerDownHandler {

    public ButtonPingAtCam buttonPingAtCam;
    public LoadSandBoxMapManager loadSandBoxMapManager;
    public GameObject confirmPopUp;
    public int index;

    public void OnPointerDown(PointerEventData eventData)
    {
        this.loadSandBoxMapManager.deleteSelectedMap(this.index);
        this.confirmPopUp.SetActive(true);
        this.buttonPingAtCam.playClickSound();
    }
}
