/*
 * Starts the sandbox battle as soon as the pointer presses this object, then plays the click
 * sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StartBattleButton : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public StartSandBoxBattle startSandBoxBattleScript;

    public void OnPointerDown (PointerEventData eventData) {
        startSandBoxBattleScript.startBattle();
        buttonPingAtCam.playClickSound();
    }
}
