/*
 * Deletes the prefab whose index the last delete button press stored, then closes the confirmation
 * popup.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerPrefabDeleteConfirm : MonoBehaviour, IPointerDownHandler {
    public ButtonPingAtCam    buttonPingAtCam;
    public PlayerPrefabsManager playerPrefabsManager;
    public GameObject         deleteConfirmPopUp;
    /// <summary>
    /// Static, so one value is shared by all instances and written by PlayerPrefabDeleteButton.
    /// </summary>
    public static int             index;

    public void OnPointerDown(PointerEventData eventData)  {
        buttonPingAtCam.playClickSound();
        playerPrefabsManager.deletePrefab(index);
        deleteConfirmPopUp.SetActive(false);
    }

}
