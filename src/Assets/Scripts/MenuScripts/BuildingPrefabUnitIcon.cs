/*
 * Selects a building prefab from the menu. It moves the shared selected-icon highlight to this
 * icon, loads the prefab file from the folder that matches its source, and has the unit placer
 * place it with the highlight object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BuildingPrefabUnitIcon : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public UnitPlacer unitPlacer;
    public BuildingPrefabUnpacker buildingPrefabUnpacker;
    public GameObject buildingPrefabHighlight;
    public bool workshopPrefab;
    public bool userCreatedPrefab;
    public string fileName;


    public void OnPointerDown(PointerEventData eventData)
    {
        // The selected animator is shared through UnitIcon, so selecting here also clears the
        // highlight on any unit icon that was selected before.
        if (UnitIcon.selectedUnitIconAnimator != null)
        {
            UnitIcon.selectedUnitIconAnimator.Play("ButtonInit");
        }
        UnitIcon.selectedUnitIconAnimator = GetComponent<Animator>();
        UnitIcon.selectedUnitIconAnimator.Play("ButtonSelected");
        // The workshop flag wins over the user-created flag. User-created files are read from the
        // persistent data folder that BuildingPrefabManager saves into, and all other prefabs come
        // from BuildingPrefabs in streaming assets.
        if (workshopPrefab)
        {
            buildingPrefabUnpacker.initUnpacker(WorkshopDownloader.workshopPrefabsFolder() + "/" + fileName);
        }
        else if(userCreatedPrefab)
        {
            buildingPrefabUnpacker.initUnpacker(Application.persistentDataPath + "/" + fileName);
        }
        else
        {
            buildingPrefabUnpacker.initUnpacker(Application.streamingAssetsPath + "/BuildingPrefabs/" + fileName);
        }
        // The highlight is what the placer shows, and PrefabsManager.BUILDING_PREFAB_INDEX marks
        // the placement as a building prefab rather than a single unit.
        unitPlacer.setUnitPrefabs(buildingPrefabHighlight, PrefabsManager.BUILDING_PREFAB_INDEX);
        buttonPingAtCam.playClickSound();
    }
}
