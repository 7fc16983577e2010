/*
 * On pointer down, plays the click and opens the prefab naming popup when buildingBlockItems has
 * any child; with no placed blocks it opens the no-blocks popup.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CreateBuildingPrefabButton : MonoBehaviour, IPointerDownHandler {
	public ButtonPingAtCam buttonPingAtCam;
	public Transform buildingBlockItems;
	public GameObject noBuildingBlocksPopUp;
	public GameObject prefabNamePopUp;

	public void OnPointerDown (PointerEventData eventData)
	{
		buttonPingAtCam.playClickSound ();
		if (buildingBlockItems.childCount == 0) {
			noBuildingBlocksPopUp.SetActive (true);
		} else {
			prefabNamePopUp.SetActive (true);
		}
	}
}
