/*
 * Pointer-down handler for one win-condition button: passes its configured winCondition number to
 * the pop-up, which stores and highlights it, then plays a click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VictoryConditionSelect : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public VictoryConditionPopUp victoryConditionPopScript;
    public int winCondition;

    public void OnPointerDown(PointerEventData eventData)
    {
        this.victoryConditionPopScript.setVictoryCondition(this.winCondition);
        this.buttonPingAtCam.playClickSound();
    }
}
