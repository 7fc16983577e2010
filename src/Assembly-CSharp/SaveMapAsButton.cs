/*
 * Saves the map under the typed name from the save-as prompt, unless the name is empty or already
 * taken.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SaveMapAsButton : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	public ButtonPingAtCam buttonPingAtCam;

	public SandboxMainScript mainScript;

	public GameObject saveMapAsPopUp;

	public GameObject mapSavedPopUp;

	public GameObject mapNameAlreadyExistsPopUp;

	public InputField input;

	public void OnEnable()
	{
		input.text = "";
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		buttonPingAtCam.playClickSound();
		// An empty name does nothing and the prompt stays open.
		if (input.text.Length > 0)
		{
			// A taken name only opens the warning pop-up; nothing is saved.
			if (SandBoxMapPersister.doesMapNameAlreadyExist(input.text))
			{
				mapNameAlreadyExistsPopUp.SetActive(value: true);
				return;
			}
			mainScript.saveMap(input.text);
			SandBoxMapPersister.saveMap(mainScript.getSandBoxMap());
			saveMapAsPopUp.SetActive(value: false);
			mapSavedPopUp.SetActive(value: true);
		}
	}
}
