/*
 * Clears the prefab name field each time the naming panel opens, and moves on to the next panel
 * only once a name has been typed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BuildingPrefabNamingProceed : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public InputField nameField;
    public GameObject toActivate;
    public GameObject toDeactivate;

    private void OnEnable()
    {
        nameField.text = "";
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The click sound plays even when the empty name keeps the panel open.
        buttonPingAtCam.playClickSound();
        if(nameField.text.Length > 0)
        {
            toActivate.SetActive(true);
            toDeactivate.SetActive(false);
        }
    }
}
