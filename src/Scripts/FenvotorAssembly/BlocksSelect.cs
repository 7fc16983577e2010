/*
 * A tapped selector shows its own block group, hides the one shown before, sets the menu image and
 * closes the build menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BlocksSelect : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	public ButtonPingAtCam buttonPingAtCam;
	public GameObject blocksGroup;
	public GameObject buildBlocksMenu;
	public RawImage blocksImage;
	public Texture2D texture;

	/// <summary>
	/// Shared by all selectors, so at most one group tracked here is visible at a time.
	/// </summary>
	private static GameObject currentBlocksGroup;

	public void OnPointerDown(PointerEventData eventData)
	{
		buttonPingAtCam.playClickSound();
		if (currentBlocksGroup != null)
		{
			currentBlocksGroup.SetActive(false);
		}
		currentBlocksGroup = blocksGroup;
		blocksGroup.SetActive(true);
		blocksImage.texture = texture;
		buildBlocksMenu.SetActive(false);
	}

	public static void init(GameObject group)
	{
		currentBlocksGroup = group;
	}
}
