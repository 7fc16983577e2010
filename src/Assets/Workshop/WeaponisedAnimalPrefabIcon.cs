/*
 * Selects a saved weaponised animal prefab when its icon is pressed. It highlights this icon, has
 * the unpacker load the prefab file, and tells the unit placer to place the weaponised animal
 * prefab type.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WeaponisedAnimalPrefabIcon : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public UnitPlacer unitPlacer;
    public WeaponisedAnimalPrefabUnpacker prefabUnpacker;
    public GameObject wepAnimPrefabHighlight;
    public bool isWorkshopPrefab;
    public string fileName;
    /// <summary>
    /// Static, so it is shared by every icon. Pressing one icon resets the previously pressed one,
    /// which leaves a single icon highlighted.
    /// </summary>
    private static Animator selectedUnitIconAnimator;


    public void OnPointerDown(PointerEventData eventData)
    {
        if (selectedUnitIconAnimator != null) 
        {
            selectedUnitIconAnimator.Play("ButtonInit");
        }

        selectedUnitIconAnimator = GetComponent<Animator>();
        selectedUnitIconAnimator.Play("ButtonSelected");

        // Workshop prefabs come from the workshop download folder, and the player's own from
        // persistentDataPath, where the prefab manager saves them.
        if (this.isWorkshopPrefab)
        {
            this.prefabUnpacker.initUnpacker(WorkshopDownloader.workshopWeaponisedAnimalPrefabsFolder() + "/" + this.fileName);
        }
        else
        {
            this.prefabUnpacker.initUnpacker(Application.persistentDataPath + "/" + this.fileName);
        }

        this.unitPlacer.setUnitPrefabs(this.wepAnimPrefabHighlight, PrefabsManager.WEAPONISED_ANIMAL_PREFAB_INDEX);
        this.buttonPingAtCam.playClickSound();
    }
}
