using UnityEngine;
using UnityEngine.EventSystems;

public class UnitIconSkin : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public UnitPlacer unitPlacer;
    public GameObject unitHighlightPrefab;
    public int unitPrefabIndex;
    public GameObject skinMenu;

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        //if this skin has a lock, do not set the unit, but show a message about the lock requisition. Do nothing further.
        AnimalLock lockComp = transform.Find("Lock")?.GetComponent<AnimalLock>();
        if (lockComp != null && lockComp.gameObject.activeInHierarchy)
        {
            lockComp.LockGuide.SetActive(true);
            return;
        }

        //close the skins menu
        skinMenu.SetActive(false);

        unitPlacer.setUnitPrefabs(unitHighlightPrefab, unitPrefabIndex);

        buttonPingAtCam.playClickSound();
    }
}
