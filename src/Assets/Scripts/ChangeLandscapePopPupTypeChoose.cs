/*
 * On pointer down, plays the click and switches the landscape popup tab by choice: 0 empty, 1
 * filled, 2 sky; other values only click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeLandscapePopPupTypeChoose : MonoBehaviour, IPointerDownHandler {
	public ButtonPingAtCam buttonPingAtCam;
	public ChangeLandscapePopPup popUp;

	public int choice;

	public void OnPointerDown(PointerEventData eventData) {
		buttonPingAtCam.playClickSound ();
		if (choice == 0) {
			popUp.showEmptyLandscapes ();
		} else if (choice == 1) {
			popUp.showFilledLandscapes ();
		} else if (choice == 2) {
			popUp.showSkyLandscapes ();
		}
	}
}
