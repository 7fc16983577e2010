/*
 * Hovering over an entry in the unit group list shows that group and puts its name on the group
 * button, and hides the group shown before. Pressing the entry closes the list and plays a click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UnitGroupSelect : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public GameObject unitGroup;
    public GameObject unitGroupSelectionPart;
    public Text unitGroupButtonText;
    public Text unitGroupText;

    /// <summary>
    /// Static, so one group is tracked across all instances, and hovering any entry hides the group
    /// the previous one showed.
    /// </summary>
    private static GameObject lastSelectedGroup;

    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        //remove the last placement button highlight to avoid ui clutter
        if (lastSelectedGroup != null)
        {
            lastSelectedGroup.SetActive(false);
        }

        lastSelectedGroup = unitGroup;
        unitGroup.SetActive(true);
        unitGroupButtonText.text = unitGroupText.text;
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        //disable the menu.
        unitGroupSelectionPart.SetActive(false);

        // The group shown by the last hover stays open after the list closes.
        buttonPingAtCam.playClickSound();
    }
}
