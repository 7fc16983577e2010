using UnityEngine;
using UnityEngine.EventSystems;

public class UnitIcon : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public UnitPlacer unitPlacer;
    public GameObject unitHighlightPrefab;
    public int unitPrefabIndex;
    public GameObject skinMenuToOpen;

    /// <summary>
    /// This field is static, so across all UnitIcon instances only one icon shows as selected.
    /// </summary>
    public static Animator selectedUnitIconAnimator;

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        //reset the last played anim
        if (selectedUnitIconAnimator != null)
        {
            selectedUnitIconAnimator.Play("ButtonInit");
        }

        //move the focus animation to the current clicked icon
        selectedUnitIconAnimator = GetComponent<Animator>();
        selectedUnitIconAnimator.Play("ButtonSelected");

        //if there are skins for this animal, open the skins window to select which skin to place
        //else, place the animal as is
        if (skinMenuToOpen != null)
        {
            // With a skin menu, placement waits for a UnitIconSkin press, which calls
            // setUnitPrefabs.
            skinMenuToOpen.SetActive(true);
        }
        else
        {
            unitPlacer.setUnitPrefabs(unitHighlightPrefab, unitPrefabIndex);
        }

        buttonPingAtCam.playClickSound();
    }
}
