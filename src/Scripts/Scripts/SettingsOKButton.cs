/*
 * Closes the settings by showing toActivate and hiding toDeactivate. It then applies every setting
 * through gameSettingsUtil.applyAllSettings and plays the click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SettingsOKButton : MonoBehaviour, IPointerDownHandler
{
    public AudioClip click;
    public GameSettingsUtil gameSettingsUtil;
    public GameObject toActivate;
    public GameObject toDeactivate;


    public void OnPointerDown(PointerEventData eventData)
    {
        toActivate.SetActive(true);
        toDeactivate.SetActive(false);

        gameSettingsUtil.applyAllSettings();

        AudioSource.PlayClipAtPoint(click, new Vector3(0, 0, 0), 0.5f);
    }
}
