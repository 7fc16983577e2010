/*
 * Forwards a press to the load-map manager as next or previous page, chosen by the nextPage flag;
 * the click sound plays even when already at the first or last page.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class LoadSandBoxMapPageChange : MonoBehaviour, IPointerDownHandler {
    public ButtonPingAtCam buttonPingAtCam;
    public LoadSandBoxMapManager loadSandBoxMapManager;
    public bool                 nextPage;

    public void OnPointerDown(PointerEventData eventData) {
        if (nextPage) {
            loadSandBoxMapManager.loadNextPage();
        } else {
            loadSandBoxMapManager.loadPreviousPage();
        }
        buttonPingAtCam.playClickSound();
    }
}
