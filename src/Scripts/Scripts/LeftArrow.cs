/*
 * Passes a press on this UI element to the left-arrow handler of the IArrowProcessor component on
 * arrowProcessorObject, then plays the click sound at the world origin at half volume.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LeftArrow : MonoBehaviour, IPointerDownHandler
{
    public AudioClip click;

    public GameObject arrowProcessorObject;

    private IArrowProcessor arrowProcessor;

    void Start()
    {
        arrowProcessor = arrowProcessorObject.GetComponent<IArrowProcessor>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        arrowProcessor.processLeftArrowClick();
        AudioSource.PlayClipAtPoint(click, new Vector3(0, 0, 0), 0.5f);
    }
}
