/*
 * Handles a press on a colour-group button: plays a click, hides the previously shown group, shows
 * this one, sets the preview image and closes the colour menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RoboticPartsColourSelect : MonoBehaviour, IPointerDownHandler
{
	public ButtonPingAtCam buttonPingAtCam;
	public GameObject group;
	public GameObject groupColourMenu;
	public RawImage groupImage;
	public Texture2D texture;
	/// <summary>
	/// Static, so every button shares it and only the last chosen group stays visible; init seeds
	/// it.
	/// </summary>
	static GameObject currentGroup = null;

	public void OnPointerDown(PointerEventData eventData)
	{
		buttonPingAtCam.playClickSound ();
		if (currentGroup != null) {
			currentGroup.SetActive (false);
		}
		currentGroup = group;
		group.SetActive (true);
		groupImage.texture = texture;
		groupColourMenu.SetActive (false);
	}

	public static void init(GameObject group)
	{
		currentGroup = group;
	}
}
