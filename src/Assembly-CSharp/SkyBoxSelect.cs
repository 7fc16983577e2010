/*
 * On click, closes the landscape pop-up, applies the lighting preset at LightingIndex, then
 * records map state and history and refreshes team stats.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SkyBoxSelect : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	public ButtonPingAtCam buttonPingAtCam;

	public GameObject landScapeChangePopUp;

	public SandboxMainScript mainScript;
	public LightingManager LightingManager;
    public int LightingIndex;

	public void OnPointerDown(PointerEventData eventData)
	{
		buttonPingAtCam.playClickSound();
		landScapeChangePopUp.SetActive(value: false);
		LightingManager.set(LightingIndex);
        mainScript.saveMapAndHistory();
		mainScript.updateTeamStats(0.02f);
	}
}
