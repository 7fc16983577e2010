/*
 * Confines the cursor to the window at start and sets its visibility in updateCursorState, which
 * other scripts call after popups change.
 */
using UnityEngine;

public class CursorScript : MonoBehaviour
{
	public GameObject victoryPopUp;
	public GameObject defeatPopUp;
	public GameObject endBattlePopUp;
	public GameObject victoryCustomPopUp;
	public FPSControl fpsControl;

	void Start ()
	{
		// Confine the cursor to the game window.
		Cursor.lockState = CursorLockMode.Confined;		
	}

	/// <summary>
	/// Checks run in order and the first match wins. Outside a battle, or with any end popup open,
	/// the cursor shows; fpsControl states 1 or 2 hide it; otherwise it is hidden unless the camera
	/// is locked.
	/// </summary>
	public void updateCursorState() {
		if (!SandboxMainScript.BATTLE_IN_PROGRESS) {
			Cursor.visible = true;
		} else if (victoryPopUp.activeSelf || defeatPopUp.activeSelf || endBattlePopUp.activeSelf || victoryCustomPopUp.activeSelf) {
			Cursor.visible = true;
		} else if (fpsControl.getState() == 1 || fpsControl.getState () == 2) {
			Cursor.visible = false;
		} else if (!CameraRotate.isCameraLocked) {
			Cursor.visible = false;
		} else {
			Cursor.visible = true;
		}
	}

	public void forceTurnOnCursor() {
		Cursor.visible = true;
	}
}
