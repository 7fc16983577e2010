/*
 * Plays a click, stores this button's index in the static field read by the delete confirm button,
 * then opens the confirmation popup.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class PlayerPrefabDeleteButton : MonoBehaviour, IPointerDownHandler {
    public ButtonPingAtCam buttonPingAtCam;
    public int             index;
    public GameObject      deleteConfirmPopUp;

    public void OnPointerDown(PointerEventData eventData)  {
        buttonPingAtCam.playClickSound();
        PlayerPrefabDeleteConfirm.index = index;
        deleteConfirmPopUp.SetActive(true);
    }

}
