/*
 * Camera settings popup whose lock toggle mirrors the main script's panning flag, inverted, so
 * checked means panning is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSettingsPopUp : MonoBehaviour {
	public ButtonPingAtCam buttonPingAtCam;
	public SandboxMainScript mainScript;
	public GameObject cameraPosRotSetPopUp;
	public Toggle lockCameraField;

	void OnEnable() {
		lockCameraField.isOn = !mainScript.getCameraPanningEnabledFlag ();
	}

	public void setDefaultCamPosRot() {
		mainScript.setInitPlayerPositionRotation ();

		cameraPosRotSetPopUp.SetActive (true);
		buttonPingAtCam.playClickSound ();
	}

	public void setCameraPanningEnabledFlag() {
		// Writes both the static CameraPanning flag and the main script's stored flag, so the two
		// stay in agreement.
		CameraPanning.cameraPanningEnabled = !lockCameraField.isOn;
		mainScript.setCameraPanningEnabledFlag(!lockCameraField.isOn);
	}
}
