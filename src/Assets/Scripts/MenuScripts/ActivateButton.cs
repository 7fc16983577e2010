/*
 * Toggles a target object on or off on each pointer press, then plays the shared click sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActivateButton : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public GameObject toActivate;

    public void OnPointerDown(PointerEventData eventData)
    {
        if(toActivate.activeSelf)
        {
            toActivate.SetActive(false);
        }
        else
        {
            toActivate.SetActive(true);
        }
        buttonPingAtCam.playClickSound();
    }
}
