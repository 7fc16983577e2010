/*
 * On pointer down, ends the sandbox battle through EndSandboxBattle, then plays the click sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EndBattleButton : MonoBehaviour, IPointerDownHandler {
	public ButtonPingAtCam buttonPingAtCam;

	public EndSandboxBattle endSandboxBattle;

	public void OnPointerDown (PointerEventData eventData) {
		endSandboxBattle.endBattle ();
		buttonPingAtCam.playClickSound ();
	}
}
