/*
 * On press, asks the main script to undo the last change and then plays the click sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UndoButton : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public SandboxMainScript mainScript;

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        mainScript.undoChange();

        buttonPingAtCam.playClickSound();
    }
}
