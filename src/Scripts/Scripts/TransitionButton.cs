/*
 * On press, shows toActivate, hides toDeactivate and plays the click at half volume. Each of the
 * three is optional and skipped when not assigned, so one button type can open, close or just
 * click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TransitionButton : MonoBehaviour, IPointerDownHandler
{
    public AudioClip click;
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
        if (click != null)
        {
            AudioSource.PlayClipAtPoint(click, new Vector3(0, 0, 0), 0.5f);
        }
    }
}
