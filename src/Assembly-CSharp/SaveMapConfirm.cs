/*
 * Saves under the typed name with no empty or existing-name check, then closes the warning and
 * save-as pop-ups and shows the saved pop-up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SaveMapConfirm : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	public ButtonPingAtCam buttonPingAtCam;

	public SandboxMainScript mainScript;

	public GameObject saveMapAsPopUp;

	public GameObject mapSavedPopUp;

	public GameObject mapNameAlreadyExistsPopUp;

	public InputField input;

	public void OnPointerDown(PointerEventData eventData)
	{
		buttonPingAtCam.playClickSound();
		mainScript.saveMap(input.text);
		SandBoxMapPersister.saveMap(mainScript.getSandBoxMap());
		mapNameAlreadyExistsPopUp.SetActive(value: false);
		saveMapAsPopUp.SetActive(value: false);
		mapSavedPopUp.SetActive(value: true);
	}
}
