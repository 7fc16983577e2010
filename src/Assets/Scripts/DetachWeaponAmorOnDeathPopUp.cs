/*
 * Keeps a toggle in step with the main script's detach-weapons-and-armor-on-death flag: read on
 * enable, written back by setFlag.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetachWeaponAmorOnDeathPopUp : MonoBehaviour {
	public SandboxMainScript mainScript;
	public ButtonPingAtCam buttonPingAtCam;
	public Toggle toggle;

	void OnEnable() {
		toggle.isOn = mainScript.getDetachWeaponsArmorOnDeathFlag ();
	}

	public void setFlag() {
		mainScript.setDetachWeaponsArmorOnDeathFlag (toggle.isOn);
	}
}
