/*
 * Plays the click clip at half volume at the camera transform's position.
 */
using UnityEngine;

public class ButtonPingAtCam : MonoBehaviour {
	public AudioClip click;
	public Transform cameraPosition;

	public void playClickSound() {
		AudioSource.PlayClipAtPoint (click, cameraPosition.position, 0.5f);
	}
}
