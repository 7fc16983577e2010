/*
 * On pointer press, asks the sandbox main script to redo a change, then plays the click sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RedoButton : MonoBehaviour, IPointerDownHandler {

    public ButtonPingAtCam buttonPingAtCam;
    public SandboxMainScript mainScript;

    public void OnPointerDown(PointerEventData eventData)
    {
        this.mainScript.redoChange();
        this.buttonPingAtCam.playClickSound();
    }
}
