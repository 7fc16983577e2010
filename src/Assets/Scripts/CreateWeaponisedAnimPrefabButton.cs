/*
 * On pointer down, opens the naming popup only when exactly one animal is registered; zero or
 * several open the popup asking for exactly one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CreateWeaponisedAnimPrefabButton : MonoBehaviour, IPointerDownHandler {
	public ButtonPingAtCam buttonPingAtCam;
	public GameObject prefabNamingPopUp;
	public GameObject makeSureOneAnimalPopUp;

	public void OnPointerDown (PointerEventData eventData)
	{
		buttonPingAtCam.playClickSound ();
		if (IAnimal.getAnimalRegister ().Count == 1) {
			prefabNamingPopUp.SetActive (true);
		} else {
			makeSureOneAnimalPopUp.SetActive (true);
		}
	}
}
