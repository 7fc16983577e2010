/*
 * Edits the sandbox with the mouse while no battle is running. Holding ctrl lets a click pick a
 * movable building block and attach gizmo arrows to it. Without ctrl, the wheel rotates or scales
 * the placement highlight, the left button places the selected prefab and the right button deletes
 * whatever is under the cursor. setUnitPrefabs must run first to create the highlight; until then
 * creating does nothing. The prefab index range chooses how a placement behaves: below 1000
 * animal, 1000–1999 building block, 3000–3999 weapon, 4000–4999 attached weapon. Building and
 * weaponised-animal prefabs have their own special indices. Rotation, scale, the held-button flag
 * and the cooldowns carry over between frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems; 

public class UnitPlacer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public AudioSource placeSound;
    public SpawnerPropertiesBox spawnerProperties;
    public UnitPropertiesPopUp unitProperties;

    public WeaponsPropsBox weaponProperties;
    public UnitCreatorPropsBox unitCreatorProperties;
    public Dropdown staticSettingDown;

    public SandboxMainScript mainScript;
    public PrefabsManager prefabsManager;
    public UnitScalePopUp unitScalePopUp;
    public Transform animals;
    public Transform landscapeItems;
    public Transform buildingBlockItems;
    public Transform weaponItems;
    public Transform spawnedItems;
    public AnimalDebugging AnimalDebugging;

    public GameObject mainMenuPart;
    public GameObject mapPart;
    public GameObject unitGroupSelectPart;
    public GameObject teamPart;

    public BuildingPrefabUnpacker buildingPrefabUnpacker;
    public WeaponisedAnimalPrefabUnpacker weaponisedAnimalPrefabUnpacker;

    public LayerMask animalPlacementLayer;
    public LayerMask buildingBlockPlacementLayer;
    public LayerMask landscapeUnitPlacementLayer;
    public LayerMask weaponPlacementLayer;
    public LayerMask attachableWeaponPlacementLayer;
    public LayerMask attachableWeaponDeleteLayer;
    public LayerMask unitDeleteLayer;
    public LayerMask moveableObjectsLayer;

    public GameObject gizmoArrows;

    public Text teamStats;

    /// <summary>
    /// Yaw in degrees, starting at 180. Each new highlight is created with it, so the rotation
    /// survives a change of prefab. It is never wrapped.
    /// </summary>
    float placementRotation = 180;
    /// <summary>
    /// Multiplier clamped to 0.2–5 by alt plus wheel. It resets to 1 when an animal index is
    /// selected and is kept for other kinds.
    /// </summary>
    float unitScale = 1f;
    
    int unitPrefabIndex;
    GameObject unitHighlight = null;
    UnitPlacementMarker unitHighlightScript;
    bool inPlacingArea = false;
    /// <summary>
    /// True from a left press inside the placeable area until release or until the cursor leaves
    /// it; while true, placement repeats whenever the cooldown allows.
    /// </summary>
    bool leftMouseDownInPlacableArea = true;
    /// <summary>
    /// Level time after which a held button may place again. A fresh press zeroes it, so each click
    /// places at once.
    /// </summary>
    float timeTillCanPlaceAgain = 0f;
    /// <summary>
    /// The prefab's original x scale. All three axes are set from it times unitScale.
    /// </summary>
    float initHighlightScale;
    /// <summary>
    /// Shared raycast result, overwritten by each raycast in this class.
    /// </summary>
    RaycastHit hit;

    /// <summary>
    /// While the right button is held, deletion repeats every 0.2 seconds; a fresh press zeroes
    /// this.
    /// </summary>
    float timeTillCanDeleteAgain = 0f;

    void Update()
    {
        if (!SandboxMainScript.BATTLE_IN_PROGRESS)
        {
            // Clearing the hold flag means a press made while ctrl was down does not begin placing
            // once ctrl is released.
            if (Input.GetKey("left ctrl") || Input.GetKey("right ctrl"))
            {
                hideUnitHighlight();
                leftMouseDownInPlacableArea = false;
                movingBuildingBlocks();
            }
            else
            {
                // The gizmo only stays visible while ctrl is held.
                gizmoArrows.SetActive(false);
                creating();
                deleting();
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        inPlacingArea = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        inPlacingArea = false;
    }

    /// <summary>
    /// Replaces any existing highlight with a new one at the origin, facing the current rotation.
    /// It then fills in the marker data that matches the index range. For indices 2000–2999 no cost
    /// or height is set, so the marker keeps its defaults.
    /// </summary>
    public void setUnitPrefabs(GameObject unitHighlightPrefab, int unitPrefabIndex)
    {
        this.unitPrefabIndex = unitPrefabIndex;
        if(unitPrefabIndex >= 0 && unitPrefabIndex < 1000)
        {
            unitScale = 1f;
        }
        if(unitHighlight != null)
        {
            Destroy(unitHighlight);
        }
        unitHighlight = Instantiate(unitHighlightPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, placementRotation, 0));
        // The original scale is read before unitScale is applied, so repeated rescaling never
        // compounds.
        initHighlightScale = unitHighlight.transform.localScale.x;
        unitHighlight.transform.localScale = new Vector3(initHighlightScale, initHighlightScale, initHighlightScale) * unitScale;
        unitHighlightScript = unitHighlight.GetComponent<UnitPlacementMarker>();
        unitHighlightScript.setSandBoxMainScript(mainScript);

        if (unitPrefabIndex >= 0 && unitPrefabIndex < 1000)
        {
            // The price comes from the prefab's IAnimal. Marking the highlight as an animal makes
            // the unit-count limit apply to it.
            unitHighlightScript.setUnitCost(prefabsManager.getPrefab(unitPrefabIndex).GetComponent<IAnimal>().getPrice());
            unitHighlightScript.setHighlightForAnimal();
        }
        else if (unitPrefabIndex >= 1000 && unitPrefabIndex < 2000)
        {
            // A block's height is used later when snapping onto other blocks.
            unitHighlightScript.setBlockHeight(prefabsManager.getPrefab(unitPrefabIndex).GetComponent<BuildingBlock>().height);
        }
        else if (unitPrefabIndex >= 3000 && unitPrefabIndex < 4000)
        {
            unitHighlightScript.setUnitCost(prefabsManager.getPrefab(unitPrefabIndex).GetComponent<IWeapon>().getPrice());
        }else if(unitPrefabIndex >= 4000 && unitPrefabIndex < 5000)
        {
            unitHighlightScript.setUnitCost(prefabsManager.getPrefab(unitPrefabIndex).GetComponent<IAttachedWeapon>().getPrice());
        }else if(unitPrefabIndex == PrefabsManager.BUILDING_PREFAB_INDEX)
        {
            // The building highlight is sized from the unpacker's current building prefab.
            unitHighlight.GetComponent<BuildingPrefabHighlight>().setDimensations(
                buildingPrefabUnpacker.getBuildingPrefab().getXLength(),
                buildingPrefabUnpacker.getBuildingPrefab().getYLength(),
                buildingPrefabUnpacker.getBuildingPrefab().getZLength()
                );
        }
    }
    
    public void hideUnitHighlight()
    {
        // The highlight is only deactivated, so creating can show it again without
        // re-instantiating it.
        if(unitHighlight != null)
        {
            unitHighlight.SetActive(false);
        }
    }

    void movingBuildingBlocks()
    {
        // Works only inside the placing area and while none of the four panels is open; creating
        // checks the same condition.
        if (inPlacingArea && !mainMenuPart.activeSelf && !mapPart.activeSelf && !unitGroupSelectPart.activeSelf && !teamPart.activeSelf)
        {
            
            if (Input.GetMouseButtonDown(0))
            {
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000, moveableObjectsLayer))
                { 
                    if (hit.collider.gameObject.layer != 17)
                    {
                        // The hit collider leads to its block through BuildingBlockRef. The gizmo
                        // copies that block's position and rotation and is then handed the block's
                        // transform to move.
                        GameObject objectToMove = hit.collider.gameObject.GetComponent<BuildingBlockRef>().getBuildingBlock();
                        gizmoArrows.SetActive(true);
                        gizmoArrows.transform.position = objectToMove.transform.position;
                        gizmoArrows.transform.eulerAngles = objectToMove.transform.eulerAngles;
                        gizmoArrows.GetComponent<GizmoArrows>().setObjectToMove(objectToMove.transform);
                    }
                }
            }
        }
    }

    void creating()
    {
        if (unitHighlight != null)
        {
            // A scroll smaller than half a notch is ignored. Mathf.Round turns a delta of 1.2 into
            // a single notch.
            if (Mathf.Abs(Input.mouseScrollDelta.y) > 0.5f)
            {
                // Scaling is not allowed in a custom battle, where alt plus wheel rotates instead.
                if (Input.GetKey("left alt") && !SandBoxCustomBattleInit.IS_CUSTOM_BATTLE())
                {
                    // One notch up adds 0.1, or 0.01 with z held. For example, 1.0 becomes 1.1,
                    // and 4.95 becomes 5.05 before the clamp.
                    unitScale += 0.1f * Mathf.Round(Input.mouseScrollDelta.y) * scaleFactor();
                    if (unitScale < 0.2f)
                    {
                        unitScale = 0.2f;
                    }
                    if (unitScale > 5f)
                    {
                        unitScale = 5f;
                    }
                    unitHighlight.transform.localScale = new Vector3(initHighlightScale, initHighlightScale, initHighlightScale) * unitScale;
                    unitScalePopUp.show(unitScale);
                }
                else
                {
                    // One notch turns 30 degrees, or 0.6 degrees with z held.
                    placementRotation += 30 * Mathf.Round(Input.mouseScrollDelta.y) * rotateFactor();
                    unitHighlight.transform.eulerAngles = new Vector3(0, placementRotation, 0);
                }
            }

            if (inPlacingArea && !mainMenuPart.activeSelf && !mapPart.activeSelf && !unitGroupSelectPart.activeSelf && !teamPart.activeSelf)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // The mask depends on the prefab kind, so the highlight only lands on surfaces
                // that kind may use.
                int placementLayer = getPlacementLayer(unitPrefabIndex);
                if (Physics.Raycast(ray, out hit, 1000, placementLayer))
                {
                    unitHighlight.SetActive(true);
                    Vector3 pos;
                    Quaternion rot;
                    if (unitPrefabIndex >= 4000 && unitPrefabIndex <= 4999) //attached wepons are placed differently, can be placed on a wall facing the wall, rotation not animals position
                    {
                        unitHighlight.transform.position = hit.point;
                        unitHighlight.transform.up = hit.normal;
                        unitHighlight.transform.Rotate(Vector3.up, placementRotation);
                        pos = hit.point;
                        rot = unitHighlight.transform.rotation;
                    }
                    else if (hit.collider.gameObject.layer == 20)
                    {
                        // On layer 20 the Snapper aligns the spot to the grid. The offset and
                        // height are scaled: with scale 2 and a block height of 1, it receives 1
                        // and 2.
                        pos = hit.collider.GetComponent<Snapper>().getSnapPosition(hit.point, 0.5f * unitScale, unitHighlightScript.getBlockHeight() * unitScale);
                        rot = Quaternion.Euler(0, placementRotation, 0);
                        unitHighlight.transform.position = pos;
                    }
                    else
                    {
                        pos = hit.point;
                        rot = Quaternion.Euler(0, placementRotation, 0);
                        unitHighlight.transform.position = hit.point;
                    }
                    // A press starts holding and clears the cooldown. While the button stays down,
                    // the next branch keeps the flag until release.
                    if (Input.GetMouseButtonDown(0))
                    {
                        leftMouseDownInPlacableArea = true;
                        timeTillCanPlaceAgain = 0;
                    }
                    else if(leftMouseDownInPlacableArea)
                    {
                        // Checking for "not held" also catches a release made in a frame when this
                        // branch did not run.
                        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
                        {
                            leftMouseDownInPlacableArea = false;
                        }
                    }

                    // Red highlights never place. Holding the button places again each time the
                    // cooldown passes.
                    if (leftMouseDownInPlacableArea && !unitHighlightScript.isObstructedOrOverBudgetOrOverCountLimit() && Time.timeSinceLevelLoad > timeTillCanPlaceAgain)
                    {
                        // The building unpacker is moved to the spot, given the scale and enabled.
                        // The 0.25 s cooldown spaces out repeats while the button is held.
                        if (unitPrefabIndex == PrefabsManager.BUILDING_PREFAB_INDEX)
                        {
                            buildingPrefabUnpacker.transform.position = pos;
                            buildingPrefabUnpacker.transform.rotation = rot;
                            buildingPrefabUnpacker.scale = unitScale;
                            buildingPrefabUnpacker.enabled = true;
                            timeTillCanPlaceAgain = Time.timeSinceLevelLoad + 0.25f;
                            mainScript.saveMapAndHistory();
                            placeSound.Play();
                        }
                        else if (unitPrefabIndex == PrefabsManager.WEAPONISED_ANIMAL_PREFAB_INDEX)
                        {
                            if (Input.GetMouseButtonDown(0)) //single me, do not hold
                            {
                                weaponisedAnimalPrefabUnpacker.transform.position = pos;
                                weaponisedAnimalPrefabUnpacker.transform.rotation = rot;
                                weaponisedAnimalPrefabUnpacker.enabled = true;
                                mainScript.updateTeamStats(0.02f);
                                mainScript.saveMapAndHistory();
                                placeSound.Play();
                            }
                        }
                        else if (unitPrefabIndex >= 4000 && unitPrefabIndex <= 4999)
                        {
                            if (Input.GetMouseButtonDown(0)) //single me, do not hold
                            {
                                // Both lookups walk up from the hit transform to the first
                                // ancestor that carries the component. The animal and the
                                // rigidbody may therefore sit on different objects.
                                IAnimal a = getAnimalToAttachTheWeaponTo(hit.transform);
                                // In a custom battle, weapons attach only to team 1 animals.
                                if (a != null && (!SandBoxCustomBattleInit.IS_CUSTOM_BATTLE() || a.getTeam() == 1))
                                {
                                    Rigidbody body = getRigidBodyToAttachTheWeaponTo(hit.transform);
                                    a.rigidBodyControlScript.attachWeapon(unitPrefabIndex, unitScale, unitCreatorProperties.getDamageMultiplier(), pos, rot, body);
                                    mainScript.updateTeamStats(0.02f);
                                    mainScript.saveMapAndHistory();
                                    placeSound.Play();
                                }
                            }
                        }
                        else
                        {
                            // Components are checked in the order animal, block, weapon,
                            // landscape, and the first match decides the parent and setup.
                            GameObject unit = prefabsManager.createUnit(unitPrefabIndex, pos, rot, unitScale);
                            IAnimal animalScript = unit.GetComponent<IAnimal>();
                            BuildingBlock blockScript = unit.GetComponent<BuildingBlock>();
                            IWeapon weaponScript = unit.GetComponent<IWeapon>();
                            LandscapeUnit landscapeUnit = unit.GetComponent<LandscapeUnit>();

                            if (animalScript != null)
                            {
                                unit.transform.parent = animals;
                                // The animal joins the team selected in the editor, and turnOffAI
                                // is called on it while it is being placed.
                                animalScript.setTeam(mainScript.getSelectedTeam());
                                animalScript.turnOffAI();
                                animalScript.pathFindingScript.setMainScript(mainScript);
                                animalScript.rigidBodyControlScript.setPrefabManager(prefabsManager);
                                animalScript.rigidBodyControlScript.init();

                                AnimalPropsOverride stats = unit.GetComponent<AnimalPropsOverride>();
                                // forceInit runs before the overrides are set from the properties
                                // pop-up.
                                stats.forceInit();
                                stats.setAIMode(unitProperties.getAIMode());
                                stats.setMaxDetectionRange(unitProperties.getDetectionDistance());
                                stats.setHPMultiplier(unitProperties.getHPMultiplier());
                                stats.setDamageMultiplier(unitProperties.getDamageMultiplier());
                                stats.setScale(unitScale);
                                AnimalDebugging.SetAnimal(animalScript);
                                mainScript.updateTeamStats(0.02f);
                                // Animals repeat every 0.1 s while held; blocks, weapons and
                                // landscape repeat every 0.25 s.
                                timeTillCanPlaceAgain = Time.timeSinceLevelLoad + 0.1f;
                            }
                            else if (blockScript != null)
                            {
                                unit.transform.parent = buildingBlockItems;
                                blockScript.disableBlock();
                                blockScript.Scale = unitScale;
                                // A dropdown value of 1 makes new blocks static.
                                if (staticSettingDown.value == 1)
                                {
                                    blockScript.setStatic();
                                }
                                // A block that is also a spawner gets its team, targets and limits
                                // from the spawner properties box.
                                Spawner spawnerScript = unit.GetComponent<Spawner>();
                                if (spawnerScript != null)
                                {
                                    spawnerScript.spawnedItems = spawnedItems;
                                    spawnerScript.prefabsManager = prefabsManager;
                                    spawnerScript.mainScript = mainScript;
                                    spawnerScript.team = mainScript.getSelectedTeam();
                                    spawnerScript.unitPrefabIndex = spawnerProperties.getAnimalPrefabIndex();
                                    spawnerScript.maxUnitsToBeSpawned = spawnerProperties.getTotalCount();
                                    spawnerScript.maxUnitsOfThisTypeAtAGivenTime = spawnerProperties.getMaxSimultaneously();
                                    spawnerScript.maxUnitsOfAnyTypeAtAGivenTime = spawnerProperties.getMaxTeamCount();
                                    spawnerScript.initialSpawnDelay = spawnerProperties.getInitialDelay();
                                    spawnerScript.spawnPeriod = spawnerProperties.getDelay();
                                    spawnerScript.removeCorpses = spawnerProperties.getRemoveCorpses();
                                    spawnerScript.canBeDeactivated = spawnerProperties.getCanBeDeactivated();
                                    spawnerScript.AIMode = spawnerProperties.getAIMode();
                                    spawnerScript.maxDetectionRange = spawnerProperties.getDetectionDistance();
                                    spawnerScript.HPMultiplier = spawnerProperties.getHPMultiplier();
                                    spawnerScript.damageMultiplier = spawnerProperties.getDamageMultiplier();
                                }
                                timeTillCanPlaceAgain = Time.timeSinceLevelLoad + 0.25f;
                            }
                            else if (weaponScript != null)
                            {
                                unit.transform.parent = weaponItems;
                                weaponScript.setTeam(mainScript.getSelectedTeam());
                                weaponScript.disableWeapon();
                                weaponScript.Scale = unitScale;

                                // Ammo and weapon boxes both take their bullet count from the
                                // weapon properties box.
                                AmmoBox ammoBox = unit.GetComponent<AmmoBox>();
                                if(ammoBox != null)
                                {
                                    ammoBox.bulletCount = weaponProperties.getBulletCount();
                                }
                                WeaponBox weaponBox = unit.GetComponent<WeaponBox>();
                                if (weaponBox != null)
                                {
                                    weaponBox.bulletCount = weaponProperties.getBulletCount();
                                }

                                mainScript.updateTeamStats(0.02f);
                                timeTillCanPlaceAgain = Time.timeSinceLevelLoad + 0.25f;
                            }
                            else if (landscapeUnit != null)
                            {
                                unit.transform.parent = landscapeItems;
                                landscapeUnit.Scale = unitScale;
                                timeTillCanPlaceAgain = Time.timeSinceLevelLoad + 0.25f;
                            }
                            // Every created unit is saved to map history and plays the sound,
                            // whichever kind it was.
                            mainScript.saveMapAndHistory();
                            placeSound.Play();
                        }
                    }
                }
                else
                {

                    // When the ray misses, the highlight is hidden and holding stops, so a drag
                    // that leaves valid ground needs a new press.
                    unitHighlight.SetActive(false);
                    leftMouseDownInPlacableArea = false;
                }
            }
            else
            {
                unitHighlight.SetActive(false);
                leftMouseDownInPlacableArea = false;
            }
        }
    }

    void deleting()
    {
        if (Input.GetMouseButtonDown(1))
        {
            timeTillCanDeleteAgain = 0;
        }
        // The cooldown is set on any hit, even when no deletion follows.
        if (Input.GetMouseButton(1) && inPlacingArea && Time.timeSinceLevelLoad > timeTillCanDeleteAgain)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            
            // Attached weapons are tested first, so one that covers its animal is deleted before
            // the animal.
            if (Physics.Raycast(ray, out hit, 1000, attachableWeaponDeleteLayer))
            {
                timeTillCanDeleteAgain = Time.timeSinceLevelLoad + 0.2f;
                AttachedWeaponRef hitRef = hit.collider.gameObject.GetComponent<AttachedWeaponRef>();
                // In a custom battle, only team 1 weapons and animals can be deleted, and blocks
                // and landscape cannot be deleted at all.
                if (hitRef != null && (!SandBoxCustomBattleInit.IS_CUSTOM_BATTLE() || hitRef.getWeapon().getAnimalScript().getTeam() == 1))
                {
                    Destroy(hitRef.getWeapon().gameObject);
                    mainScript.updateTeamStats(0.02f);
                    mainScript.saveMapAndHistory();
                    placeSound.Play();
                }
            }
            else if (Physics.Raycast(ray, out hit, 1000, unitDeleteLayer))
            {
                timeTillCanDeleteAgain = Time.timeSinceLevelLoad + 0.2f;
                IAnimalInfo animalRef = hit.collider.gameObject.GetComponent<IAnimalInfo>();
                BuildingBlockRef blockScript = hit.collider.gameObject.GetComponent<BuildingBlockRef>();
                WeaponRef weaponScript = hit.collider.gameObject.GetComponent<WeaponRef>();
                LandscapePart landscapePart = hit.collider.gameObject.GetComponent<LandscapePart>();

                if (animalRef != null && (!SandBoxCustomBattleInit.IS_CUSTOM_BATTLE() || animalRef.getTeam() == 1))
                {
                    // The animal leaves the register before it is destroyed.
                    IAnimal.getAnimalRegister().Remove(animalRef.getAnimalScript());
                    Destroy(animalRef.getAnimalScript().gameObject);
                    mainScript.updateTeamStats(0.02f);
                    mainScript.saveMapAndHistory();
                    placeSound.Play();
                }
                else if (blockScript != null && !SandBoxCustomBattleInit.IS_CUSTOM_BATTLE())
                {
                    Destroy(blockScript.getBuildingBlock());
                    mainScript.saveMapAndHistory();
                    placeSound.Play();
                }
                else if (weaponScript != null && (!SandBoxCustomBattleInit.IS_CUSTOM_BATTLE() || weaponScript.getWeapon().GetComponent<IWeapon>().getTeam() == 1))
                {
                    Destroy(weaponScript.getWeapon());
                    mainScript.updateTeamStats(0.02f);
                    mainScript.saveMapAndHistory();
                    placeSound.Play();
                }
                else if (landscapePart != null && !SandBoxCustomBattleInit.IS_CUSTOM_BATTLE())
                {
                    Destroy(landscapePart.getLandscapeUnit());
                    mainScript.saveMapAndHistory();
                    placeSound.Play();
                }
            }
        }
    }

    int getPlacementLayer(int prefabIndex)
    {
        // The special building and weaponised-animal indices are checked first, so they use the
        // animal mask whatever their value. Negative indices also fall here. Any other index of
        // 4000 or above gets the attached-weapon mask.
        if(prefabIndex < 1000 || prefabIndex == PrefabsManager.BUILDING_PREFAB_INDEX || prefabIndex == PrefabsManager.WEAPONISED_ANIMAL_PREFAB_INDEX)
        {
            return animalPlacementLayer;
        }
        if(prefabIndex < 2000)
        {
            return buildingBlockPlacementLayer;
        }
        if(prefabIndex < 3000)
        {
            return landscapeUnitPlacementLayer;
        }
        if(prefabIndex < 4000)
        {
            return weaponPlacementLayer;
        }
        return attachableWeaponPlacementLayer;
    }

    IAnimal getAnimalToAttachTheWeaponTo(Transform obiekt)
    {
        // Recurses up the parents and returns null once the root is reached without an IAnimal.
        IAnimal animalScript = obiekt.GetComponent<IAnimal>();
        if (animalScript == null && obiekt.parent != null)
        {
            animalScript = getAnimalToAttachTheWeaponTo(obiekt.parent);
        }
        return animalScript;
    }

    Rigidbody getRigidBodyToAttachTheWeaponTo(Transform obiekt)
    {
        Rigidbody body = obiekt.GetComponent<Rigidbody>();
        if (body == null && obiekt.parent != null)
        {
            body = getRigidBodyToAttachTheWeaponTo(obiekt.parent);
        }
        return body;
    }

    float scaleFactor()
    {
        // Holding z switches to fine scaling; rotateFactor below does the same for rotation.
        if (Input.GetKey("z"))
        {
            return 0.1f;
        }
        return 1f;
    }

    float rotateFactor()
    {
        if(Input.GetKey("z"))
        {
            return 0.02f;
        }
        return 1f;
    }

    public int getPrefabIndex()
    {
        // UnitScalePopUp reads this to decide whether to show its animal warning.
        return unitPrefabIndex;
    }
}
