/*
 * Deletes the prefab chosen by the last pressed delete button once confirmed, then closes the
 * pop-up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WepAnimPrefabDeleteConfirm : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public WepAnimPrefabsUIManager wepAnimPrefabsUIManager;
    public GameObject deleteConfirmPopUp;
    /// <summary>
    /// Static and shared by all instances. WepAnimPrefabDeleteButton sets it before the pop-up
    /// opens.
    /// </summary>
    public static int index;

    public void OnPointerDown(PointerEventData eventData)
    {
        this.buttonPingAtCam.playClickSound();
        this.wepAnimPrefabsUIManager.deletePrefab(index);
        this.deleteConfirmPopUp.SetActive(false);
    }
}
