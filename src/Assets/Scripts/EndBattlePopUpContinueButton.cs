/*
 * Hides the assigned popup before refreshing the cursor, so CursorScript sees it inactive, then
 * clicks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EndBattlePopUpContinueButton : MonoBehaviour, IPointerDownHandler {
	public ButtonPingAtCam buttonPingAtCam;
	public CursorScript cursorScript;
	public GameObject toDeactivate;

	public void OnPointerDown(PointerEventData eventData) {
		toDeactivate.SetActive (false);
		cursorScript.updateCursorState ();
		buttonPingAtCam.playClickSound ();
	}
}
