/*
 * Runs the sandbox map editor scene. It keeps one SandBoxMap as the editable model, rebuilds scene
 * objects from it, and captures the scene back into it. restoreMap clears every parent container,
 * applies the map's integer props (landscape, lighting, limits, locks, wind), then creates
 * landscape items, building blocks, weapons and animals through prefabsManager. saveMap rebuilds
 * the map's unit lists from the animal register and the parents' children. Each save pushes a deep
 * copy into a pointer-indexed history that undo and redo walk, and which holds at most 100
 * snapshots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Main script for "Sandbox" mode
public class SandboxMainScript : MonoBehaviour
{
    public AudioSourceControl battleMusicScript;
    public AudioSourceControl natureMusicScript;

    public UnitSelector unitSelector;

    public Transform animals;
    public Transform landscapeItems;
    public Transform buildingBlockItems;
    public Transform weaponItems;
    public Transform spawnedItems;

    public Animator teamStatsAnimator;

    public PrefabsManager prefabsManager;

    public TeamSelectButton team1SelectButton;
    /// <summary>
    /// Static flag shared with other scripts; Start resets it to false each time the scene loads.
    /// </summary>
    public static bool BATTLE_IN_PROGRESS = false;
    public LandscapeMapManager landscapeManager;
    public LightingManager lightingManager;
    public UnitsLockManager unitsLockManager;
    public PlayerArmyLimitsBox limitsBox;
    public WindEffectPopUp windEffectScript;

    public Text teamStats;
    public Text unitGroupText;

    public SandBoxCustomBattleInit sandBoxBattleInit;

    public GameObject player;
    /// <summary>
    /// Filled by getInitPlayerPositionRotation from props 11 to 16 or from defaults, and read by
    /// movePlayerToInitPosition.
    /// </summary>
    private Vector3 playerInitPosition;
    private Vector3 playerInitRotation;
    /// <summary>
    /// Always team 1's totals, cached by updateTeamStats so getPlayerTeamValue and
    /// getPlayerTeamUnitCount need no rescan.
    /// </summary>
    private float playerTeamValue = 0f;
    private float playerTeamUnitCount = 0;
    /// <summary>
    /// The team whose totals the teamStats label shows; this can differ from team 1.
    /// </summary>
    private int selectedTeam = 0;

    /// <summary>
    /// Index of the snapshot the scene currently matches; -1 after clearHistory means no snapshot
    /// yet.
    /// </summary>
    private int sandBoxMapHistoryPointer = 0;
    /// <summary>
    /// Highest index redo may reach; each new save sets it to the pointer, which drops any redo
    /// branch.
    /// </summary>
    private int sandBoxMapHistoryPointerMax = 0;
    /// <summary>
    /// Keyed by pointer value; saveMapHistory evicts the key 100 below the newest, so at most 100
    /// entries stay.
    /// </summary>
    private Dictionary <int,SandBoxMap> sandBoxMapHistory;
    /// <summary>
    /// The live model that every prop getter and setter reads and writes; restoreSavedMap replaces
    /// it outright.
    /// </summary>
    private SandBoxMap sandBoxMap;

    // Start is called before the first frame update
    void Start()
    {
        // The order below matters: the map is built before the history is cleared, and the first
        // snapshot is taken from the freshly built scene.
        GameTmpDataManager.GetInstance().SandboxBattleTypeToMainScene = GameTmpDataManager.SandboxBattleType.None;
        CameraPanning.motionRelativeToCamAxis = false;

        CameraRotate.isCameraLocked = true;
        SoundOnEnableControlled.initTimes ();
        Util.initSoundTimes();
        unitSelector.enabled = false;

        battleMusicScript.turnAudioOff();
        natureMusicScript.turnAudioOn();

        BATTLE_IN_PROGRESS = false;

        // The label is chosen from the language setting once at startup.
        setUnitGroupInitText();

        createNewMap();
        clearHistory();
        // Records the starting map as history entry 0, so undo can return to it but never go below
        // it.
        saveMapAndHistory();

        sandBoxBattleInit.initSandBoxCustomBattle();
    }

    public void createNewMap()
    {
        // restoreMap(true) places the player at the stored start pose, or at the defaults when the
        // new map has no prop 11.
        sandBoxMap = new SandBoxMap("EmptyMap177799");
        restoreMap(true);
    }

    /// <summary>
    /// The map object is used as given, not copied. Undo and redo therefore pass a deep copy, so
    /// later edits cannot change the stored snapshot.
    /// </summary>
    public void restoreSavedMap(SandBoxMap savedMap, bool restorePlayerInitPosition )
    {
        sandBoxMap = savedMap;
        restoreMap(restorePlayerInitPosition);
    }

    /// <summary>
    /// Props are restored before units, so landscape, lighting and limits are in place when units
    /// are created. Team 1's stats are shown through its select button 0.1 seconds later.
    /// </summary>
    public void restoreMap(bool restorePlayerInitPosition)
    {
        clearCurrentMap();
        restoreProps();
        restoreUnits();
        if(restorePlayerInitPosition)
        {
            movePlayerToInitPosition(); 
        }
        StartCoroutine(displayTeam1Stats(0.1f));
    }

    private void restoreProps()
    {
        // Panning stays on unless prop 17 is present with a value other than 1.
        CameraPanning.cameraPanningEnabled = getCameraPanningEnabledFlag();
        int lighting = getLighting();
        landscapeManager.setMap(getLandscape());
        lightingManager.set(lighting);
        landscapeManager.showPlacementBlocker();
        // Must run before movePlayerToInitPosition in restoreMap, which reads the fields this
        // fills.
        getInitPlayerPositionRotation();
        limitsBox.updateLimits(getPlayerBudgetLimit(), getPlayerUnitCountLimit());
        unitsLockManager.applySandboxUnitLocks();
        windEffectScript.updateWindEffect();
    }

    private void restoreUnits()
    {
        // Each record category gets its own parent transform, because saveMap, clearCurrentMap and
        // the team counters find objects only by walking those parents.
        foreach (SandBoxMap.MapUnitRecord mapUnitRecord in sandBoxMap.landscapeItems)
        {
            GameObject obj1 = prefabsManager.createUnit(mapUnitRecord, MapUnitRecordUtil.getLandscapeUnitScale(mapUnitRecord));
            obj1.transform.parent = landscapeItems;
            LandscapeUnit unitScript = obj1.GetComponent<LandscapeUnit>();
            // The scale goes both to createUnit and to the component's Scale, because saveMap
            // reads it back from Scale.
            unitScript.Scale = MapUnitRecordUtil.getLandscapeUnitScale(mapUnitRecord);
        }
        foreach (SandBoxMap.MapUnitRecord mapUnitRecord in sandBoxMap.buildingParts)
        {
            GameObject obj2 = prefabsManager.createUnit(mapUnitRecord, MapUnitRecordUtil.getBuildingScale(mapUnitRecord));
            obj2.transform.parent = buildingBlockItems;
            BuildingBlock buildingBlock = obj2.GetComponent<BuildingBlock>();
            // Blocks are placed disabled while editing; the static flag is applied only when the
            // record sets it.
            buildingBlock.disableBlock();
            buildingBlock.Scale = MapUnitRecordUtil.getBuildingScale(mapUnitRecord);
            if( MapUnitRecordUtil.getIsStatic(mapUnitRecord) ){ buildingBlock.setStatic(); }

            // Only blocks carrying a Spawner get these settings. Spawned objects go under
            // spawnedItems, which clearCurrentMap empties but saveMap never records.
            Spawner spawner = obj2.GetComponent<Spawner>();
            if( spawner != null )
            {
                spawner.spawnedItems = spawnedItems;
                spawner.prefabsManager = prefabsManager;
                spawner.mainScript = this;

                spawner.team = MapUnitRecordUtil.getSpawnerTeam(mapUnitRecord);
                spawner.unitPrefabIndex = MapUnitRecordUtil.getSpawnerPrefabIndex(mapUnitRecord);
                spawner.maxUnitsToBeSpawned = MapUnitRecordUtil.getSpawnerTotalCount(mapUnitRecord);
                spawner.maxUnitsOfThisTypeAtAGivenTime = MapUnitRecordUtil.getMaxSimultaneous(mapUnitRecord);
                spawner.maxUnitsOfAnyTypeAtAGivenTime = MapUnitRecordUtil.getMaxTeamCount(mapUnitRecord);
                spawner.initialSpawnDelay = MapUnitRecordUtil.getInitialDelay(mapUnitRecord);
                spawner.spawnPeriod = MapUnitRecordUtil.getDelay(mapUnitRecord);
                spawner.removeCorpses = MapUnitRecordUtil.getRemoveCorpses(mapUnitRecord);
                spawner.canBeDeactivated = MapUnitRecordUtil.getCanBeDeactivated(mapUnitRecord);
                spawner.AIMode = MapUnitRecordUtil.getSpawnerAIOverride(mapUnitRecord);
                spawner.maxDetectionRange = MapUnitRecordUtil.getSpawnerMaxDetectionRange(mapUnitRecord);
                spawner.HPMultiplier =  MapUnitRecordUtil.getSpawnerHPMultiplier(mapUnitRecord);
                spawner.damageMultiplier = MapUnitRecordUtil.getSpawnerDamageMultiplier(mapUnitRecord);
            }
        }
        foreach (SandBoxMap.MapUnitRecord mapUnitRecord in sandBoxMap.weaponItems)
        {
            GameObject obj3 = prefabsManager.createUnit(mapUnitRecord, MapUnitRecordUtil.getWeaponScale(mapUnitRecord));
            obj3.transform.parent = weaponItems;
            // Every weapon item needs an IWeapon component. Its team comes from the record, so
            // getTeamValue and getTeamUnitCount can attribute it.
            IWeapon weaponScript = obj3.GetComponent<IWeapon>();
            weaponScript.setTeam(mapUnitRecord.getTeam());
            weaponScript.Scale = MapUnitRecordUtil.getWeaponScale(mapUnitRecord);
            weaponScript.disableWeapon();

            // AmmoBox and WeaponBox read the same bullet-count field of the record; a plain weapon
            // ignores it.
            AmmoBox ammoBoxScript = obj3.GetComponent<AmmoBox>();
            if( ammoBoxScript != null)
            {
                ammoBoxScript.bulletCount = MapUnitRecordUtil.getBulletCount(mapUnitRecord);
            }

            WeaponBox weaponBoxScript = obj3.GetComponent<WeaponBox>();
            if( weaponBoxScript != null)
            {
                weaponBoxScript.bulletCount = MapUnitRecordUtil.getBulletCount(mapUnitRecord);
            }
        }
        foreach (SandBoxMap.MapUnitRecord mapUnitRecord in sandBoxMap.animals)
        {
            GameObject obj4 = prefabsManager.createUnit(mapUnitRecord, MapUnitRecordUtil.getAnimScale(mapUnitRecord));
            obj4.transform.parent = animals;

            // The AnimalPropsOverride component is required; forceInit runs before the setters so
            // the overrides are applied on top of an initialised component.
            IAnimal animalScript = obj4.GetComponent<IAnimal>();
            AnimalPropsOverride animalPropsOverride = obj4.GetComponent<AnimalPropsOverride>();
            animalPropsOverride.forceInit();
            animalPropsOverride.setAIMode( MapUnitRecordUtil.getAIOverride(mapUnitRecord) );
            animalPropsOverride.setMaxDetectionRange( MapUnitRecordUtil.getMaxDetectionRange(mapUnitRecord) );
            animalPropsOverride.setHPMultiplier( MapUnitRecordUtil.getHPMultiplier(mapUnitRecord) );
            animalPropsOverride.setDamageMultiplier( MapUnitRecordUtil.getDamageMultiplier(mapUnitRecord) );
            animalPropsOverride.setScale( MapUnitRecordUtil.getAnimScale(mapUnitRecord) );

            animalScript.setTeam(mapUnitRecord.getTeam());
            // AI stays off while editing; attached weapons are re-attached only after
            // rigidBodyControlScript.init has run.
            animalScript.turnOffAI();
            animalScript.pathFindingScript.setMainScript(this);
            animalScript.rigidBodyControlScript.setPrefabManager(prefabsManager);
            animalScript.rigidBodyControlScript.init();
            
            List<AttachedWeaponInfo> attachedWeapons = MapUnitRecordUtil.getAttachedWeapons(mapUnitRecord);
            foreach (AttachedWeaponInfo attachedWeaponInfo in attachedWeapons)
            {
                animalScript.rigidBodyControlScript.attachWeapon(attachedWeaponInfo);
            }
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the old children are still present right
    /// after this returns. The animal register is replaced with an empty list straight away.
    /// </summary>
    public void clearCurrentMap()
    {
        foreach (Transform anim in animals.transform)
        {
            Destroy(anim.gameObject);
        }
        // Resetting the register keeps saveMap and the team counters from seeing animals that are
        // about to be destroyed.
        IAnimal.setAnimalRegister(new List<IAnimal>());
        foreach (Transform existingItem in landscapeItems.transform)
        {
            Destroy(existingItem.gameObject);
        }
        foreach (Transform existingItem in buildingBlockItems.transform)
        {
            Destroy(existingItem.gameObject);
        }
        foreach (Transform existingItem in weaponItems.transform)
        {
            Destroy(existingItem.gameObject);
        }
        foreach (Transform existingItem in spawnedItems.transform)
        {
            Destroy(existingItem.gameObject);
        }
    }

    /// <summary>
    /// Renames the current model, then captures the scene into it.
    /// </summary>
    public void saveMap(string mapName)
    {
        sandBoxMap.mapName = mapName;
        saveMap();
    }

    /// <summary>
    /// Only the four unit lists are rebuilt; props are left unchanged. Animals come from the
    /// register, while blocks, landscape and weapons come from their parent transforms.
    /// </summary>
    public void saveMap()
    {
        sandBoxMap.clearAllUnits();
        foreach (IAnimal animal in IAnimal.getAnimalRegister())
        {
            // Animals with prefab index 0 are not stored.
            if(animal.getPrefabIndex()==0)
            {
                continue;
            }
            // Only yaw is kept: a unit tilted to (10, 45, 5) is saved as (0, 45, 0).
            SandBoxMap.MapUnitRecord mapUnitRecord = new SandBoxMap.MapUnitRecord(animal.getPrefabIndex(), animal.transform.position,
            Quaternion.Euler(0,animal.transform.eulerAngles.y,0), new Dictionary<int, int>(), animal.getTeam() );
            AnimalPropsOverride animalProps = animal.GetComponent<AnimalPropsOverride>();
            MapUnitRecordUtil.setAIOverride(ref mapUnitRecord, animalProps.getAIOverride() );
            // The cast truncates, so a range of 12.7 is stored as 12, whereas the spawner range
            // below is rounded to 13.
            MapUnitRecordUtil.setMaxDetectionRange(ref mapUnitRecord, (int)animalProps.getMaxDetectionRange() );
            MapUnitRecordUtil.setHPMultiplier(ref mapUnitRecord, animalProps.getHPMultiplier() );
            MapUnitRecordUtil.setDamageMultiplier(ref mapUnitRecord, animalProps.getDamageMultiplier() );
            MapUnitRecordUtil.setAnimScale(ref mapUnitRecord, animalProps.getScale() );
            MapUnitRecordUtil.setAttachedWeapons(ref mapUnitRecord, animal.rigidBodyControlScript.getAttachedWeapons() );
            sandBoxMap.animals.Add(mapUnitRecord);
        }
        foreach (Transform existingItem in buildingBlockItems.transform)
        {
            BuildingBlock block = existingItem.GetComponent<BuildingBlock>();
            // Blocks and landscape items are saved with team 0; a spawner's own team goes into its
            // separate field.
            SandBoxMap.MapUnitRecord mapUnitRecord = new SandBoxMap.MapUnitRecord(block.prefabIndex, existingItem.position,
            Quaternion.Euler(0,existingItem.eulerAngles.y,0), new Dictionary<int, int>(), 0 );
            MapUnitRecordUtil.setIsStatic(ref mapUnitRecord, block.isStatic());
            MapUnitRecordUtil.setBuildingScale(ref mapUnitRecord, block.Scale );

            Spawner spawner = existingItem.GetComponent<Spawner>();
            if( spawner != null )
            {
                MapUnitRecordUtil.setSpawnerTeam(ref mapUnitRecord, spawner.team);
                MapUnitRecordUtil.setSpawnerPrefabIndex(ref mapUnitRecord, spawner.unitPrefabIndex);
                MapUnitRecordUtil.setSpawnerTotalCount(ref mapUnitRecord, spawner.maxUnitsToBeSpawned);
                MapUnitRecordUtil.setMaxSimultaneous(ref mapUnitRecord, spawner.maxUnitsOfThisTypeAtAGivenTime);
                MapUnitRecordUtil.setMaxTeamCount(ref mapUnitRecord, spawner.maxUnitsOfAnyTypeAtAGivenTime);
                MapUnitRecordUtil.setInitialDelay(ref mapUnitRecord, spawner.initialSpawnDelay);
                MapUnitRecordUtil.setDelay(ref mapUnitRecord, spawner.spawnPeriod);
                MapUnitRecordUtil.setRemoveCorpses(ref mapUnitRecord, spawner.removeCorpses);
                MapUnitRecordUtil.setCanBeDeactivated(ref mapUnitRecord, spawner.canBeDeactivated);
                MapUnitRecordUtil.setSpawnerAIOverride(ref mapUnitRecord, spawner.AIMode);
                MapUnitRecordUtil.setSpawnerMaxDetectionRange(ref mapUnitRecord, Mathf.RoundToInt(spawner.maxDetectionRange));
                MapUnitRecordUtil.setSpawnerHPMultiplier(ref mapUnitRecord, spawner.HPMultiplier);
                MapUnitRecordUtil.setSpawnerDamageMultiplier(ref mapUnitRecord, spawner.damageMultiplier);
            }
            sandBoxMap.buildingParts.Add(mapUnitRecord);
        }
        foreach (Transform existingItem in landscapeItems.transform)
        {
            LandscapeUnit unitScript = existingItem.GetComponent<LandscapeUnit>();
            SandBoxMap.MapUnitRecord mapUnitRecord = new SandBoxMap.MapUnitRecord(unitScript.prefabIndex, existingItem.position,
            Quaternion.Euler(0,existingItem.eulerAngles.y,0), new Dictionary<int, int>(), 0 );
            MapUnitRecordUtil.setLandscapeUnitScale(ref mapUnitRecord, unitScript.Scale );
            sandBoxMap.landscapeItems.Add(mapUnitRecord);  
        }
        foreach (Transform existingItem in weaponItems.transform)
        {
            IWeapon weaponScript = existingItem.GetComponent<IWeapon>();
            SandBoxMap.MapUnitRecord mapUnitRecord = new SandBoxMap.MapUnitRecord(weaponScript.prefabIndex, existingItem.position,
            Quaternion.Euler(0,existingItem.eulerAngles.y,0), new Dictionary<int, int>(), weaponScript.getTeam() );
            MapUnitRecordUtil.setWeaponScale(ref mapUnitRecord, weaponScript.Scale );

            AmmoBox ammoBoxScript = existingItem.GetComponent<AmmoBox>();
            if( ammoBoxScript != null)
            {
                MapUnitRecordUtil.setBulletCount(ref mapUnitRecord, ammoBoxScript.bulletCount );
            }

            WeaponBox weaponBoxScript = existingItem.GetComponent<WeaponBox>();
            if( weaponBoxScript != null)
            {
                // When both components are present, the WeaponBox count is the one kept.
                MapUnitRecordUtil.setBulletCount(ref mapUnitRecord, weaponBoxScript.bulletCount);
            }
            sandBoxMap.weaponItems.Add(mapUnitRecord);
        }
    }

    /// <summary>
    /// With snapshots 0 to 3 and the pointer at 3, undo restores a copy of 2. It stops at 0, or at
    /// the oldest entry that was not evicted, because the key below is then missing.
    /// </summary>
    public void undoChange()
    {
        if(sandBoxMapHistory.ContainsKey(sandBoxMapHistoryPointer-1)==false)
        {
            return;
        }
        sandBoxMapHistoryPointer--;
        // false keeps the player where it is instead of moving it to the start pose.
        restoreSavedMap(sandBoxMapHistory[sandBoxMapHistoryPointer].getDeepCopy(), false);
    }

    /// <summary>
    /// Redo works only after an undo; any later save sets Max back to the pointer, so the redo
    /// branch is lost.
    /// </summary>
    public void redoChange()
    {
        if(sandBoxMapHistoryPointer>=sandBoxMapHistoryPointerMax)
        {
            return;
        }
        sandBoxMapHistoryPointer++;
        restoreSavedMap(sandBoxMapHistory[sandBoxMapHistoryPointer].getDeepCopy(), false);
    }

    public void clearHistory()
    {
        // Starting at -1 makes the first saveMapHistory write index 0.
        sandBoxMapHistoryPointer = -1;
        sandBoxMapHistoryPointerMax = -1;
        sandBoxMapHistory = new Dictionary<int, SandBoxMap>();
    }

    public void saveMapAndHistory()
    {
        // Deferred to the end of the frame, so objects queued for Destroy and objects just created
        // are settled before the scene is captured.
        StartCoroutine(saveMapAndHistorySchedule());
    }

    IEnumerator saveMapAndHistorySchedule()
    {
        yield return new WaitForEndOfFrame();
        // saveMap must run first, because the snapshot copies whatever sandBoxMap holds at that
        // moment.
        saveMap();
        saveMapHistory();
    }

    private void saveMapHistory()
    {
        // An entry above the new pointer, left over from an undo, is either overwritten or becomes
        // unreachable because Max is set to the pointer.
        sandBoxMapHistoryPointer++;
        sandBoxMapHistoryPointerMax = sandBoxMapHistoryPointer;
        sandBoxMapHistory[sandBoxMapHistoryPointer] = sandBoxMap.getDeepCopy();
        // When the pointer reaches 150, entry 50 is removed, leaving keys 51 to 150.
        if(sandBoxMapHistory.ContainsKey(sandBoxMapHistoryPointer - 100))
        {
            sandBoxMapHistory.Remove(sandBoxMapHistoryPointer - 100);
        }
    }

    public void setDetachWeaponsArmorOnDeathFlag(bool value)
    {
        // Prop 20 holds 1 for true and 2 for false; any other value reads as false.
        if(value){ sandBoxMap.setProp(20, 1); }
        else { sandBoxMap.setProp(20, 2); }
    }
    public bool getDetachWeaponsArmorOnDeathFlag()
    {
        return (sandBoxMap.getProp(20) == 1);
    }

    public void setCameraPanningEnabledFlag(bool value)
    {
        if(value){ sandBoxMap.setProp(17, 1); }
        else{ sandBoxMap.setProp(17, 0); }
    }
    /// <summary>
    /// An absent prop 17 counts as enabled, so maps without the key keep panning.
    /// </summary>
    public bool getCameraPanningEnabledFlag()
    {
        return ((sandBoxMap.props.ContainsKey(17) == false) || (sandBoxMap.getProp(17) == 1));
    }

    /// <summary>
    /// Props hold only ints, so position and Euler angles are stored in thousandths: x = 12.3456
    /// becomes 12346 and reads back as 12.346.
    /// </summary>
    public void setInitPlayerPositionRotation()
    {
        sandBoxMap.setProp(11, Mathf.RoundToInt(player.transform.position.x*1000));
        sandBoxMap.setProp(12, Mathf.RoundToInt(player.transform.position.y*1000));
        sandBoxMap.setProp(13, Mathf.RoundToInt(player.transform.position.z*1000));
        sandBoxMap.setProp(14, Mathf.RoundToInt(player.transform.eulerAngles.x*1000));
        sandBoxMap.setProp(15, Mathf.RoundToInt(player.transform.eulerAngles.y*1000));
        sandBoxMap.setProp(16, Mathf.RoundToInt(player.transform.eulerAngles.z*1000));
    }

    public void getInitPlayerPositionRotation()
    {
        // Only the presence of prop 11 is checked; props 12 to 16 are assumed to be present along
        // with it.
        if( sandBoxMap.props.ContainsKey(11)==true )
        {
            playerInitPosition = new Vector3((float)sandBoxMap.getProp(11)/1000f, (float)sandBoxMap.getProp(12)/1000f, (float)sandBoxMap.getProp(13)/1000f);
            playerInitRotation = new Vector3((float)sandBoxMap.getProp(14)/1000f, (float)sandBoxMap.getProp(15)/1000f, (float)sandBoxMap.getProp(16)/1000f);
        }
        else
        {
            playerInitPosition = new Vector3(-40f, 24.5f, 1.7f);
            playerInitRotation = new Vector3(36f, 90f, 0f);
        }
    }

    public void setWinAfterTime(int time)
    {
        sandBoxMap.setProp(18, time);
    }
    /// <summary>
    /// Returns 1000000 when prop 18 is unset.
    /// </summary>
    public int getWinAfterTime()
    {
        if( sandBoxMap.props.ContainsKey(18))
        {
            return sandBoxMap.props[18];
        }
        return 1000000;
    }

    public void setLoseAfterTime(int time)
    {
        sandBoxMap.setProp(19, time);
    }
    /// <summary>
    /// Returns 1000000 when prop 19 is unset.
    /// </summary>
    public int getLoseAfterTime()
    {
        if( sandBoxMap.props.ContainsKey(19))
        {
            return sandBoxMap.props[19];
        }
        return 1000000;
    }

    public void setWinCondition(int value)
    {
        sandBoxMap.setProp(0, value);
    }

    public int getWinCondition()
    {
        return sandBoxMap.getProp(0);
    }

    public void setLighting(int value)
    {
        sandBoxMap.setProp(1, value);
    }

    public int getLighting()
    {
        return sandBoxMap.getProp(1);
    }

    public void setLandscape(int value)
    {
        sandBoxMap.setProp(2, value);
    }

    public int getLandscape()
    {
        return sandBoxMap.getProp(2);
    }

    /// <summary>
    /// Unit lock keys are limited to 100 to 499 so they cannot overwrite the fixed setting keys 0
    /// to 20; out-of-range indexes are ignored.
    /// </summary>
    public void lockUnit(int index)
    {
        if(index>=100 && index <500)
        {
            sandBoxMap.setProp(index, 2);
        }
    }

    public void unlockUnit(int index)
    {
        if(index>=100 && index <500)
        {
            sandBoxMap.setProp(index, 1);
        }
    }

    /// <summary>
    /// No range check here; the result is true only when the stored value is 2.
    /// </summary>
    public bool isUnitLocked(int index)
    {
        return (sandBoxMap.getProp(index) == 2);
    }

    public void setMapAreaLock(int value)
    {
        sandBoxMap.setProp(3, value);
    }

    public int getMapAreaLock()
    {
        return sandBoxMap.getProp(3);
    }

    public void setPlayerUnitCountLimit(int value)
    {
        sandBoxMap.setProp(4, value);
    }

    public int getPlayerUnitCountLimit()
    {
        return sandBoxMap.getProp(4);
    }

    public void setPlayerBudgetLimit(int value)
    {
        sandBoxMap.setProp(5, value);
    }

    public int getPlayerBudgetLimit()
    {
        return sandBoxMap.getProp(5);
    }


    public void setPathFinding(int value)
    {
        sandBoxMap.setProp(6, value);
    }

    public int getPathFinding()
    {
        return sandBoxMap.getProp(6);
    }

    /// <summary>
    /// Stored as round(value*100)+1, so 0.35 becomes 36 and the getter returns (36-1)/100 = 0.35;
    /// precision is limited to hundredths.
    /// </summary>
    public void setWindStrength(float value)
    {
        sandBoxMap.setProp(7, Mathf.RoundToInt(value*100)+1);
    }
    public float getWindStrength()
    {
        return ((float)sandBoxMap.getProp(7)-1)/100;
    }

    public void setWindTurbulence(float value)
    {
        sandBoxMap.setProp(8, Mathf.RoundToInt(value*100)+1);
    }
    public float getWindTurbulence()
    {
        return ((float)sandBoxMap.getProp(8)-1)/100;
    }

    public void setWindPulse(float value)
    {
        sandBoxMap.setProp(9, Mathf.RoundToInt(value*100)+1);
    }
    public float getWindPulse()
    {
        return ((float)sandBoxMap.getProp(9)-1)/100;
    }

    public void setWindPulseFrequency(float value)
    {
        sandBoxMap.setProp(10, Mathf.RoundToInt(value*100)+1);
    }
    public float getWindPulseFrequency()
    {
        return ((float)sandBoxMap.getProp(10)-1)/100;
    }

    /// <summary>
    /// Only language codes 1 to 10 set the text; any other code leaves the label unchanged.
    /// </summary>
    private void setUnitGroupInitText()
    {
        if(GameSettings.getLanguage() == 1)
        {
            unitGroupText.text = "SELECT UNITS HERE";
            return;
        }
        if(GameSettings.getLanguage() == 2)
        {
            unitGroupText.text = "WÄHLEN SIE HIER EINHEITEN";
            return;
        }
        if(GameSettings.getLanguage() == 3)
        {
            unitGroupText.text = "SELECCIONE UNIDADES AQUÍ";
            return;
        }
        if(GameSettings.getLanguage() == 4)
        {
            unitGroupText.text = "SELECIONE UNIDADES AQUI";
            return;
        }
        if(GameSettings.getLanguage() == 5)
        {
            unitGroupText.text = "CHOISISSEZ LES UNITÉS ICI";
            return;
        }
        if(GameSettings.getLanguage() == 6)
        {
            unitGroupText.text = "ВЫБЕРИТЕ ЕДИНИЦЫ ЗДЕСЬ";
            return;
        }
        if(GameSettings.getLanguage() == 7)
        {
            unitGroupText.text = "여기에서 단위 선택";
            return;
        }
        if(GameSettings.getLanguage() == 8)
        {
            unitGroupText.text = "ここでユニットを選択";
            return;
        }
        if(GameSettings.getLanguage() == 9)
        {
            unitGroupText.text = "在这里选择单位";
            return;
        }
        if(GameSettings.getLanguage() == 10)
        {
            unitGroupText.text = "SELEZIONA UNITÀ QUI";
            return;
        }
    }

    public void updateTeamStats(float delay)
    {
        // Runs the recount after the given delay in seconds.
        StartCoroutine(scheduleUpdateTeamStats(delay));
    }

    IEnumerator scheduleUpdateTeamStats(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        updateTeamStats();
    }

    /// <summary>
    /// The cached player totals always use team 1, while the label shows the selected team. The
    /// animator restarts its "Update" state from time 0.
    /// </summary>
    public void updateTeamStats()
    {
        playerTeamValue = getTeamValue(1);
        playerTeamUnitCount = getTeamUnitCount(1);
        teamStats.text = "$" + getTeamValue(selectedTeam) + "/" + getTeamUnitCount(selectedTeam);
        teamStatsAnimator.Play("Update", 0, 0.0f);
    }

    public float getPlayerTeamValue()
    {
        return playerTeamValue;
    }
    public float getPlayerTeamUnitCount()
    {
        return playerTeamUnitCount;
    }


    /// <summary>
    /// Sums the prices of the team's animals, their non-null attached weapons, and the loose weapon
    /// items on that team.
    /// </summary>
    public float getTeamValue(int team)
    {
        float value = 0;
        foreach (IAnimal animal in IAnimal.getAnimalRegister())
        {
            if(animal.getTeam()==team)
            {
                value+=animal.getPrice();
                foreach (IAttachedWeapon attachedWeapon in animal.rigidBodyControlScript.getAttachedWeapons().Keys)
                {
                    if(attachedWeapon!=null)
                    {
                        value+=attachedWeapon.getPrice();
                    }
                }
            }
        }
        foreach (Transform existingItem in weaponItems.transform)
        {
            IWeapon weaponScript = existingItem.GetComponent<IWeapon>();
            if(weaponScript.getTeam()==team)
            {
                value+=weaponScript.getPrice();
            }
        }
        return value;
    }
    /// <summary>
    /// Counts the team's animals and loose weapon items; weapons attached to animals add nothing to
    /// the count.
    /// </summary>
    public int getTeamUnitCount(int team)
    {
        int unitCount = 0;
        foreach (IAnimal animal in IAnimal.getAnimalRegister())
        {
            if(animal.getTeam()==team)
            {
                unitCount++;
            }
        }
        foreach (Transform existingItem in weaponItems.transform)
        {
            IWeapon weaponScript = existingItem.GetComponent<IWeapon>();
            if(weaponScript.getTeam()==team)
            {
                unitCount++;
            }
        }
        return unitCount;
    }

    public void setSelectedTeam(int selectedTeam)
    {
        this.selectedTeam = selectedTeam;
    }

    public int getSelectedTeam()
    {
        return this.selectedTeam;
    }

    public SandBoxMap getSandBoxMap()
    {
        return this.sandBoxMap;
    }

    public void movePlayerToInitPosition()
    {
        player.transform.position = playerInitPosition;
        player.transform.eulerAngles = playerInitRotation;
    }

    /// <summary>
    /// Waits the given number of seconds, then triggers team 1's select button.
    /// </summary>
    IEnumerator displayTeam1Stats(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        team1SelectButton.selectTeam();
    }

    /// <summary>
    /// Always false in a custom battle. Otherwise it scans the saved weapon records, not the scene,
    /// so it reflects the last saveMap. The prefab index range 3050 to 3055 is inclusive at both
    /// ends.
    /// </summary>
    public bool isFindCoin()
    {
        if(SandBoxCustomBattleInit.IS_CUSTOM_BATTLE()==true)
        {
            return false;
        }
        foreach (SandBoxMap.MapUnitRecord mapUnitRecord in sandBoxMap.weaponItems)
        {
            if( mapUnitRecord.unitPrefabIndex>=3050 && mapUnitRecord.unitPrefabIndex<=3055 )
            {
                return true;
            }
        }
        return false;
    }
}
