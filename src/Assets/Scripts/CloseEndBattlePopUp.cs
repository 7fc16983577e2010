/*
 * Hides the end-battle popup and resumes time before refreshing the cursor, so CursorScript sees
 * that popup already inactive.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CloseEndBattlePopUp : MonoBehaviour, IPointerDownHandler {
	public ButtonPingAtCam buttonPingAtCam;
	public GameObject endBattlePopUp;
	public TimeSpeedControl timeSpeedControl;
	public CursorScript cursorScript;

	public void OnPointerDown(PointerEventData eventData) {
		endBattlePopUp.SetActive (false);
		timeSpeedControl.unpauseTime ();
		cursorScript.updateCursorState ();
		buttonPingAtCam.playClickSound ();

	}
}
