/*
 * On click, saves the current map, or opens the save-as prompt when the map still has one fixed
 * name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SaveMapButton : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	public ButtonPingAtCam buttonPingAtCam;

	public GameObject mainMenuPart;

	public GameObject saveMapAsPopUp;

	public GameObject mapSavedPopUp;

	public SandboxMainScript mainScript;

	public void OnPointerDown(PointerEventData eventData)
	{
		buttonPingAtCam.playClickSound();
		mainMenuPart.SetActive(value: false);
		mainScript.saveMap();
		// Only a map whose name differs from this fixed string is written directly; otherwise the
		// prompt collects a name.
		if (mainScript.getSandBoxMap().mapName != "EmptyMap177799")
		{
			SandBoxMapPersister.saveMap(mainScript.getSandBoxMap());
			mapSavedPopUp.SetActive(value: true);
		}
		else
		{
			saveMapAsPopUp.SetActive(value: true);
		}
	}
}
