/*
 * Deactivates the assigned object as soon as the pointer moves over this one, without needing a
 * click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CloseOnHighlight : MonoBehaviour, IPointerEnterHandler {

    public GameObject toDeactivate;
    
    public void OnPointerEnter(PointerEventData eventData) {
        toDeactivate.SetActive(false);
    }
}
