/*
 * Per-entry load button: plays a click and asks the map manager to load the map at this entry's
 * index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SandBoxMapLoadSelect : MonoBehaviour, IPointerDownHandler {

    public ButtonPingAtCam buttonPingAtCam;
    public LoadSandBoxMapManager loadSandBoxMapManager;
    public int index;

    public void OnPointerDown(PointerEventData eventData)
    {
        this.buttonPingAtCam.playClickSound();
        this.loadSandBoxMapManager.loadSelectedMap(this.index);
    }
}
