/*
 * Each button holds a time-of-day code and passes it to TimeOfDayPopUp on press, which changes the
 * lighting and the highlight, then plays a click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TimeOfDaySelect : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public TimeOfDayPopUp timeOfDayPopUp;
    public int timeOfDay;

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        timeOfDayPopUp.setTimeOfDay(timeOfDay);
        buttonPingAtCam.playClickSound();
    }
}
