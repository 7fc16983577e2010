/*
 * Starts a prefab delete: records this button's index in the confirm pop-up's static field and
 * opens that pop-up, which does the deletion.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WepAnimPrefabDeleteButton : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public int index;
    public GameObject deleteConfirmPopUp;


    public void OnPointerDown(PointerEventData eventData)
    {
        this.buttonPingAtCam.playClickSound();
        WepAnimPrefabDeleteConfirm.index = this.index;
        this.deleteConfirmPopUp.SetActive(true);
    }
}
