/*
 * Does the same show and hide swap as TransitionButton, with both objects optional. The click
 * sound comes from ButtonPingAtCam.playClickSound instead, which must be assigned because it is
 * always called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TransitionButton2 : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public GameObject toActivate;
    public GameObject toDeactivate;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (toActivate != null)
        {
            toActivate.SetActive(true);
        }
        if (toDeactivate != null)
        {
            toDeactivate.SetActive(false);
        }
        buttonPingAtCam.playClickSound();
    }
}
