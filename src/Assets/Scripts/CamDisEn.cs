/*
 * Switches camera rotation and panning off while this component is enabled and back on when it is
 * disabled.
 */
using UnityEngine;

public class CamDisEn : MonoBehaviour {

	public CameraRotate cameraRotate;
	public CameraPanning cameraPanning;

	private void OnEnable() {
		cameraRotate.enabled = false;
		cameraPanning.enabled = false;
	}

	private void OnDisable() {
		cameraRotate.enabled = true;
		cameraPanning.enabled = true;
	}
}
