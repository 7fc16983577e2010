/*
 * Builds the sandbox's placeable building and weapon prefabs, their palette icons, two extra
 * landscapes with placement blockers and sky materials, and the map menu's rule pop-ups, then
 * links them to the scene's shared managers. buildRulePopups is the only entry, and its steps
 * depend on each other's fields. Landscapes must exist before the time-of-day pop-up, which hands
 * itself to the underwater map. They must also exist before the landscape pop-up, which builds one
 * tile per landscape, and before the army limits pop-up, which lists the blockers' names.
 * wireRulePopUps runs last because it reaches every pop-up and every landscape. A prefab and the
 * icon that places it are tied only by the shared integer constant.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using static Scenes;

// The "Sandbox" scene's building palettes and the map's rules and environment, in their plainest form:
// - the palettes of building blocks (a wooden block, a capture flag, a spawner), weapons (a mine, an ammo box) and
//   unit-creator parts (a piercer), as UnitIcons handing a prefab index to UnitPlacer, with those prefabs registered
//   under PrefabsManager's paths; the move gizmo's arrows;
// - under the map menu (mapPart), the pop-ups of the map's rules, each opened by an ActivateButton: time of day,
//   landscape (with its sky boxes), pathfinding, dropping weapons/armour on death, victory rule and timers, player army
//   limits and placement area, unit locks; more landscapes for LandscapeMapManager (the third one underwater), the
//   placement blockers under them, the sky boxes for LightingManager.
// Controls call what the scene wires to them: a Toggle's or Dropdown's onValueChanged, a Button's onClick.
public partial class SandboxScene
{
    // The move gizmo's arrows, an attached weapon's delete collider, what no ray picks.
    public const int GIZMO_LAYER = 17;
    public const int ATTACHED_WEAPON_LAYER = 21;
    public const int IGNORE_RAYCAST_LAYER = 2;

    /// <summary>
    /// A block's or weapon's constant goes both into its registered prefab's script and into its
    /// palette icon, so an icon places what it shows only while both use the same constant.
    /// </summary>
    public const int WOOD_BLOCK = 1000;
    public const int CAPTURE_FLAG = 1058;
    public const int SPAWNER = 1126;
    public const int MINE = 3000;
    public const int HANDGUN_AMMO_BOX = 3005;
    public const int PIERCER = 4000;
    public const int TREE = 2000;

    // The sounds of the world (a spawner turned off, the units' sounds): 30 sources taken in turn.
    public AudioManager audioManager;

    // Palettes.
    public UnitIcon woodBlockIcon;
    public UnitIcon captureFlagIcon;
    public UnitIcon spawnerIcon;
    public UnitIcon mineIcon;
    public UnitIcon ammoBoxIcon;
    public UnitIcon piercerIcon;
    public UnitIcon treeIcon;
    public GizmoArrows gizmo;

    // The map menu's pop-ups and their openers.
    public ActivateButton mapMenuButton;
    public GameObject timeOfDayPopUpObject;
    public TimeOfDayPopUp timeOfDayPopUp;
    public TimeOfDaySelect[] timeOfDaySelects; // day, dusk, night
    public ActivateButton timeOfDayButton;

    public GameObject changeLandscapePopUp;
    public ChangeLandscapePopPup changeLandscapePopPup;
    public ChangeLandscapePopPupTypeChoose[] landscapeTypeChoose; // empty, filled, sky
    public Button[] landscapeTiles; // tile n shows landscape n + 1
    public Button emptyPageRight, emptyPageLeft, filledPageRight, filledPageLeft;
    public SkyBoxSelect[] skyBoxSelects; // lighting 5 and 6
    public ActivateButton landscapeButton;
    public GameObject[] landscapes;
    public UnitPlacementBlocker[] placementBlockers; // under the first landscape, for area lock 1 and 2
    public UnderwaterMap underwaterMap;
    public PostProcessVolume postProcessVolume;
    public Material[] skyboxes;

    public ActivateButton windButton;

    public GameObject pathFindingPopUpObject;
    public PathFindingPopUp pathFindingPopUp;
    public ActivateButton pathFindingButton;

    public GameObject detachPopUpObject;
    public DetachWeaponAmorOnDeathPopUp detachPopUp;
    public ActivateButton detachButton;

    public GameObject victoryPopUpObject;
    public VictoryConditionPopUp victoryPopUp;
    public VictoryConditionSelect deathMatchSelect;
    public VictoryConditionSelect captureTheFlagSelect;
    public ActivateButton victoryButton;

    public GameObject armyLimitsPopUpObject;
    public PlayerArmyLimitsPopup armyLimitsPopup;
    public ActivateButton armyLimitsButton;

    public GameObject unitLockPopUpObject;
    public UnitLockToggle[] unitLockToggles; // toggle i locks icon i (map prop 100 + i)
    public UnitLockToggleAll unitLockToggleAll;
    public ActivateButton unitLockButton;

    partial void buildRulePopups()
    {
        registerBuildingPrefabs();
        buildAudioManager();
        buildBuildingPalettes();
        buildGizmo();
        // Must run before the three pop-up builders below, since they read underwaterMap,
        // landscapes and placementBlockers, which stay null until this step sets them.
        buildLandscapes();
        buildTimeOfDayPopUp();
        buildLandscapePopUp();
        buildMapRulePopUps();
        buildUnitLockPopUp();
        // Last, because it sets mainScript on pop-ups made by every earlier step and on blockers
        // found under all three landscapes.
        wireRulePopUps();
    }

    // ---- prefabs (registered first, so nothing of a prefab runs)

    void registerBuildingPrefabs()
    {
        GameObject wood = block("Building Blocks/Wood1", "Wood1", WOOD_BLOCK);

        // The flag's trigger is 2 units a side and centred 1 up, so it spans y 0 to 2 from the
        // flag's pivot, wider than the half-unit body beneath it.
        GameObject flag = block("Building Blocks/CaptureFlag", "CaptureFlag", CAPTURE_FLAG);
        GameObject flagTrigger = child("FlagTrigger", flag.transform);
        BoxCollider flagCollider = flagTrigger.AddComponent<BoxCollider>();
        flagCollider.isTrigger = true;
        flagCollider.size = new Vector3(2f, 2f, 2f);
        flagCollider.center = new Vector3(0f, 1f, 0f);
        flagTrigger.AddComponent<CaptureTheFlag>();

        GameObject spawnerObject = block("Building Blocks/Spawner", "Spawner", SPAWNER);
        Spawner spawner = spawnerObject.AddComponent<Spawner>();
        spawner.lightAnimator = child("Light", spawnerObject.transform).AddComponent<Animator>();
        spawner.turnOffSound = new AudioClip();
        // The spawn point sits 2 units along the spawner's local z axis, clear of the 0.5-unit
        // body.
        GameObject spawnPosition = child("SpawnPosition", spawnerObject.transform, new Vector3(0f, 0f, 2f));
        spawner.spawnPosition = spawnPosition.transform;
        // Its trigger is 3 by 2 by 3 and centred 1 up, so it covers y 0 to 2 and 1.5 units to each
        // side of the pivot. It is handed the spawner it acts on at the end.
        GameObject deactivator = child("Deactivator", spawnerObject.transform);
        BoxCollider deactivatorCollider = deactivator.AddComponent<BoxCollider>();
        deactivatorCollider.isTrigger = true;
        deactivatorCollider.size = new Vector3(3f, 2f, 3f);
        deactivatorCollider.center = new Vector3(0f, 1f, 0f);
        deactivator.AddComponent<SpawnerDeactivator>().spawner = spawner;

        // weapon() sets no index, so the mine and the ammo box get their prefabIndex on their own
        // scripts here.
        GameObject mineObject = weapon("Weapons/Mine1", "Mine1");
        Mine mine = mineObject.AddComponent<Mine>();
        mine.prefabIndex = MINE;
        mine.price = 20f;
        mine.mineExplosion = inactive("MineExplosion", mineObject.transform);

        GameObject ammoObject = weapon("Weapons/HandgunAmmoBox", "HandgunAmmoBox");
        AmmoBox ammoBox = ammoObject.AddComponent<AmmoBox>();
        ammoBox.prefabIndex = HANDGUN_AMMO_BOX;
        ammoBox.weapon = FPSWeaponEnum.HAND_GUN;

        // The piercer is assembled by hand instead of through block() or weapon(). It has no body
        // collider and no Rigidbody, only a small delete collider on ATTACHED_WEAPON_LAYER.
        GameObject piercerObject = new GameObject("Piercer");
        Resources.Register("Unit Creator/Piercer", piercerObject);
        GameObject piercerBlade = inactive("PiercerBlade", piercerObject.transform);
        PiercerScript piercerScript = piercerBlade.AddComponent<PiercerScript>();
        BloodSplash bloodSplash = UnitPrefabs.bloodSplash(piercerObject.transform, null);
        GameObject deleteCollider = child("DeleteCollider", piercerObject.transform);
        deleteCollider.layer = ATTACHED_WEAPON_LAYER;
        // The box is 0.2 by 0.2 by 0.6, longest along local z.
        deleteCollider.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.6f);
        Piercer piercer = piercerObject.AddComponent<Piercer>();
        piercer.animator = piercerObject.AddComponent<Animator>();
        piercer.piercer = piercerScript;
        piercer.bloodSplash = bloodSplash;
        // Assigned only after the Piercer exists, so a ray that hits the delete collider can reach
        // the Piercer through AttachedWeaponRef.
        deleteCollider.AddComponent<AttachedWeaponRef>().weapon = piercer;
    }

    // A building block half a unit wide and high (UnitPlacer snaps blocks half a unit wide): a body the delete and move
    // rays pick (BuildingBlockRef), and snappers on its top and bottom that the next block snaps to (shown while
    // building).
    static GameObject block(string path, string name, int prefabIndex)
    {
        GameObject go = new GameObject(name);
        Resources.Register(path, go);
        GameObject body = child("Body", go.transform);
        body.layer = BLOCK_LAYER;
        // A 0.5 cube centred 0.25 up spans y 0 to 0.5, so the block rests on its pivot, and its
        // top matches buildingBlock.height below.
        BoxCollider bodyCollider = body.AddComponent<BoxCollider>();
        bodyCollider.size = new Vector3(0.5f, 0.5f, 0.5f);
        bodyCollider.center = new Vector3(0f, 0.25f, 0f);
        body.AddComponent<BuildingBlockRef>().buildingBlock = go;
        GameObject snappers = inactive("Snappers", go.transform);
        // y 0.5 gives the Top snapper and y 0 gives the Bottom one.
        foreach (float y in new[] { 0.5f, 0f })
        {
            // The snapper's pivot sits at the block's corner (-0.25, y, -0.25), and its collider
            // centre is offset by (0.25, ±0.01, 0.25), so the thin 0.5 by 0.02 slab is centred
            // over the block. Top spans y 0.5 to 0.52, just above the top face. Bottom spans y
            // -0.02 to 0, just below the base.
            GameObject snapper = child(y > 0f ? "Top" : "Bottom", snappers.transform, new Vector3(-0.25f, y, -0.25f));
            snapper.layer = SNAPPER_LAYER;
            BoxCollider snapperCollider = snapper.AddComponent<BoxCollider>();
            snapperCollider.size = new Vector3(0.5f, 0.02f, 0.5f);
            snapperCollider.center = new Vector3(0.25f, y > 0f ? 0.01f : -0.01f, 0.25f);
            snapper.AddComponent<Snapper>();
        }

        go.AddComponent<Rigidbody>();
        BuildingBlock buildingBlock = go.AddComponent<BuildingBlock>();
        buildingBlock.prefabIndex = prefabIndex;
        // Equals the body collider's 0.5 height, so resizing a block means changing the collider,
        // the snapper positions and this value together.
        buildingBlock.height = 0.5f;
        buildingBlock.snappers = snappers;
        // The obstacle is added to the root and kept on the script, which stores it for its own
        // use.
        buildingBlock.navMeshObstacle = go.AddComponent<NavMeshObstacle>();
        return go;
    }

    // A weapon placed on the ground: a body the delete ray picks (WeaponRef).
    static GameObject weapon(string path, string name)
    {
        GameObject go = new GameObject(name);
        Resources.Register(path, go);
        GameObject body = child("Body", go.transform);
        body.layer = ITEM_LAYER;
        BoxCollider bodyCollider = body.AddComponent<BoxCollider>();
        // 0.5 by 0.3 by 0.5 and centred 0.15 up, so it spans y 0 to 0.3 and rests on the pivot
        // like a block.
        bodyCollider.size = new Vector3(0.5f, 0.3f, 0.5f);
        bodyCollider.center = new Vector3(0f, 0.15f, 0f);
        // WeaponRef points at the root, so a hit on the body leads to the whole weapon object, not
        // just the collider.
        body.AddComponent<WeaponRef>().weapon = go;
        go.AddComponent<Rigidbody>();
        return go;
    }

    void buildAudioManager()
    {
        GameObject sounds = child("AudioManager", world.transform);
        audioManager = sounds.AddComponent<AudioManager>();
        // Sources are numbered 1 to 30, each on its own child, to match the manager's numbered
        // fields.
        for (int i = 1; i <= 30; i++)
        {
            AudioSource source = child("AudioSource" + i, sounds.transform).AddComponent<AudioSource>();
            // AudioManager must declare public fields audioSource1 to audioSource30.
            // GetField(string) finds only public fields by exact name, so a renamed or missing
            // field makes it return null and SetValue then throws.
            typeof(AudioManager).GetField("audioSource" + i).SetValue(audioManager, source);
        }
    }

    // ---- palettes and the gizmo

    void buildBuildingPalettes()
    {
        // Each palette group hangs off the canvas. An icon's name only labels its GameObject,
        // while the constant decides what UnitPlacer places.
        GameObject blocks = child("BuildingBlockIcons", canvas.transform);
        woodBlockIcon = paletteIcon("Wood1", blocks.transform, WOOD_BLOCK);
        captureFlagIcon = paletteIcon("CaptureFlag", blocks.transform, CAPTURE_FLAG);
        spawnerIcon = paletteIcon("Spawner", blocks.transform, SPAWNER);
        GameObject weapons = child("WeaponIcons", canvas.transform);
        mineIcon = paletteIcon("Mine1", weapons.transform, MINE);
        ammoBoxIcon = paletteIcon("HandgunAmmoBox", weapons.transform, HANDGUN_AMMO_BOX);
        GameObject creator = child("UnitCreatorIcons", canvas.transform);
        piercerIcon = paletteIcon("Piercer", creator.transform, PIERCER);
        GameObject landscapeItemIcons = child("LandscapeIcons", canvas.transform);
        treeIcon = paletteIcon("American_Elm_DesktopGreen", landscapeItemIcons.transform, TREE);
    }

    UnitIcon paletteIcon(string name, Transform parent, int prefabIndex)
    {
        // Every icon shares the scene's click sound, placer and highlight prefab; only the name,
        // parent and index differ. The Animator goes on the same object as the UnitIcon.
        GameObject iconObject = child(name + "Icon", parent);
        iconObject.AddComponent<Animator>();
        UnitIcon icon = iconObject.AddComponent<UnitIcon>();
        icon.buttonPingAtCam = buttonPingAtCam;
        icon.unitPlacer = unitPlacer;
        icon.unitHighlightPrefab = unitHighlightPrefab;
        icon.unitPrefabIndex = prefabIndex;
        return icon;
    }

    // The gizmo's arrows stick out of the moved block along its axes; Ctrl+click picks blocks or the arrows.
    void buildGizmo()
    {
        gizmo = gizmoArrows.GetComponent<GizmoArrows>();
        // X sits at (1, 0.25, 0) with length 1.2, so it covers x 0.4 to 1.6 at the half-height of
        // a block. Z does the same along z. Y sits at (0, 1.1, 0), so it covers y 0.5 to 1.7,
        // starting at the block's top face.
        gizmoArrow(gizmo.arrowX, new Vector3(1f, 0.25f, 0f), new Vector3(1.2f, 0.1f, 0.1f));
        gizmoArrow(gizmo.arrowY, new Vector3(0f, 1.1f, 0f), new Vector3(0.1f, 1.2f, 0.1f));
        gizmoArrow(gizmo.arrowZ, new Vector3(0f, 0.25f, 1f), new Vector3(0.1f, 0.1f, 1.2f));
    }

    static void gizmoArrow(Transform arrow, Vector3 localPosition, Vector3 size)
    {
        // Uses a layer of its own, apart from BLOCK_LAYER, so a ray can tell an arrow from a block
        // body.
        arrow.gameObject.layer = GIZMO_LAYER;
        arrow.localPosition = localPosition;
        arrow.gameObject.AddComponent<BoxCollider>().size = size;
    }

    // ---- environment: landscapes 2 and 3 (underwater) beside the first, placement blockers, sky boxes

    void buildLandscapes()
    {
        // Two blockers are placed under the first landscape and kept in placementBlockers for the
        // army limits dropdown. Index i becomes area i and the name PlacementBlocker(i + 1).
        placementBlockers = new UnitPlacementBlocker[2];
        for (int i = 0; i < placementBlockers.Length; i++)
        {
            placementBlockers[i] = placementBlocker("PlacementBlocker" + (i + 1), landscape.transform, i);
        }
        GameObject landscape2 = inactive("Landscape2", world.transform);
        groundOf(landscape2);
        // Landscape2 gets its own area-0 blocker, which is not stored in placementBlockers.
        // wireRulePopUps still reaches it by searching the landscape's children.
        placementBlocker("PlacementBlocker1", landscape2.transform, 0);
        GameObject landscape3 = inactive("Landscape3", world.transform);
        groundOf(landscape3);
        // The volume sits under the world rather than under Landscape3, and the underwater script
        // is handed it.
        postProcessVolume = child("PostProcessVolume", world.transform).AddComponent<PostProcessVolume>();
        underwaterMap = child("Underwater", landscape3.transform).AddComponent<UnderwaterMap>();
        underwaterMap.volume = postProcessVolume;
        // The array's length sets how many landscape tiles buildLandscapePopUp creates, so it must
        // be filled before that step.
        landscapes = new GameObject[] { landscape, landscape2, landscape3 };
        landscapeManager.landscapes = landscapes;

        // Six materials are named "Skybox" plus each entry, kept in this order at indices 0 to 5
        // and handed to the lighting manager.
        string[] skies = { "Day", "Dusk", "Night", "None", "Sky5", "Sky6" };
        skyboxes = new Material[skies.Length];
        for (int i = 0; i < skies.Length; i++)
        {
            skyboxes[i] = new Material();
            skyboxes[i].name = "Skybox" + skies[i];
        }
        lightingManager.skyboxes = skyboxes;
    }

    static void groundOf(GameObject landscapeObject)
    {
        GameObject groundObject = child("Ground", landscapeObject.transform);
        groundObject.layer = GROUND_LAYER;
        BoxCollider groundCollider = groundObject.AddComponent<BoxCollider>();
        // 400 by 1 by 400 and centred 0.5 down, so its top face is at y 0 and it spans -200 to 200
        // on x and z.
        groundCollider.size = new Vector3(400f, 1f, 400f);
        groundCollider.center = new Vector3(0f, -0.5f, 0f);
    }

    // The area of the map where the player may not place: a box over the enemy's side (its collider obstructs the
    // placement marker while team 1 places).
    UnitPlacementBlocker placementBlocker(string name, Transform parent, int area)
    {
        GameObject go = inactive(name, parent);
        go.layer = IGNORE_RAYCAST_LAYER;
        // Area 0 goes to (50, 0, 0), and with the 100-unit size it covers x 0 to 100 and z -50 to
        // 50. Any other area goes to (0, 0, 50), covering x -50 to 50 and z 0 to 100. Both span y
        // -25 to 25.
        go.transform.localPosition = new Vector3(area == 0 ? 50f : 0f, 0f, area == 0 ? 0f : 50f);
        UnitPlacementBlocker blocker = go.AddComponent<UnitPlacementBlocker>();
        blocker.boxCollider = go.AddComponent<BoxCollider>();
        blocker.boxCollider.isTrigger = true;
        blocker.boxCollider.size = new Vector3(100f, 50f, 100f);
        return blocker;
    }

    // ---- the map menu's pop-ups

    void buildTimeOfDayPopUp()
    {
        // The only opener placed under the canvas. Every other opener built here sits inside
        // mapPart, so they show only once this button has opened it.
        mapMenuButton = opener("MapMenuButton", canvas.transform, mapPart);

        timeOfDayPopUpObject = inactive("TimeOfDayPopUp", mapPart.transform);
        timeOfDayPopUp = timeOfDayPopUpObject.AddComponent<TimeOfDayPopUp>();
        timeOfDayPopUp.lightingManager = lightingManager;
        // The order sets both the numbers and the animators: Day gets timeOfDay 1 and
        // dayTimeAnimator, Dusk gets 2, Night gets 3.
        string[] times = { "Day", "Dusk", "Night" };
        timeOfDaySelects = new TimeOfDaySelect[times.Length];
        for (int i = 0; i < times.Length; i++)
        {
            GameObject button = child(times[i] + "Button", timeOfDayPopUpObject.transform);
            Animator animator = button.AddComponent<Animator>();
            TimeOfDaySelect select = button.AddComponent<TimeOfDaySelect>();
            select.buttonPingAtCam = buttonPingAtCam;
            select.timeOfDayPopUp = timeOfDayPopUp;
            select.timeOfDay = i + 1;
            timeOfDaySelects[i] = select;
            if (i == 0) timeOfDayPopUp.dayTimeAnimator = animator;
            else if (i == 1) timeOfDayPopUp.duskTimeAnimator = animator;
            else timeOfDayPopUp.nightTimeAnimator = animator;
        }
        // underwaterMap comes from buildLandscapes, which is why that step must run first.
        underwaterMap.timeOfDayPopUp = timeOfDayPopUp;
        timeOfDayButton = opener("TimeOfDayButton", mapPart.transform, timeOfDayPopUpObject);
    }

    void buildLandscapePopUp()
    {
        changeLandscapePopUp = inactive("ChangeLandscapePopUp", mapPart.transform);
        changeLandscapePopPup = changeLandscapePopUp.AddComponent<ChangeLandscapePopPup>();
        ChangeLandscapePopPup p = changeLandscapePopPup;

        // Tabs get choice 0, 1 and 2, and each tab's Animator goes to the matching empty, filled
        // or sky field.
        string[] tabs = { "Empty", "Filled", "Sky" };
        landscapeTypeChoose = new ChangeLandscapePopPupTypeChoose[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            GameObject tab = child(tabs[i] + "Tab", changeLandscapePopUp.transform);
            Animator animator = tab.AddComponent<Animator>();
            ChangeLandscapePopPupTypeChoose choose = tab.AddComponent<ChangeLandscapePopPupTypeChoose>();
            choose.buttonPingAtCam = buttonPingAtCam;
            choose.popUp = p;
            choose.choice = i;
            landscapeTypeChoose[i] = choose;
            if (i == 0) p.emptyLandscapesButton = animator;
            else if (i == 1) p.filledLandscapesButton = animator;
            else p.skyLandscapesButton = animator;
        }

        // Page1 starts shown and pages 2 to 4 start hidden. pageControls wires its arrows to the
        // pop-up's turn methods and returns the label, which is set to 1/4 to match the first of
        // four pages.
        p.emptyLandscapes = child("EmptyLandscapes", changeLandscapePopUp.transform);
        p.page1 = child("Page1", p.emptyLandscapes.transform);
        p.page2 = inactive("Page2", p.emptyLandscapes.transform);
        p.page3 = inactive("Page3", p.emptyLandscapes.transform);
        p.page4 = inactive("Page4", p.emptyLandscapes.transform);
        p.pageInfo = pageControls(p.emptyLandscapes.transform, p.turnRightPage, p.turnLeftPage, out emptyPageRight, out emptyPageLeft);
        p.pageInfo.text = "1/4";

        // The whole filled list starts hidden while the empty list is shown, so the pop-up opens
        // on the empty landscapes.
        p.filledLandscapes = inactive("FilledLandscapes", changeLandscapePopUp.transform);
        p.filledPage1 = child("Page1", p.filledLandscapes.transform);
        p.filledPage2 = inactive("Page2", p.filledLandscapes.transform);
        p.filledPage3 = inactive("Page3", p.filledLandscapes.transform);
        p.filledPage4 = inactive("Page4", p.filledLandscapes.transform);
        p.filledPageInfo = pageControls(p.filledLandscapes.transform, p.turnRightFilledPage, p.turnLeftFilledPage,
            out filledPageRight, out filledPageLeft);
        p.filledPageInfo.text = "1/4";

        // A landscape tile: its click shows that landscape with its placement blocker, closes the pop-up and keeps the
        // change in the history.
        landscapeTiles = new Button[landscapes.Length];
        for (int i = 0; i < landscapeTiles.Length; i++)
        {
            // A per-iteration copy. The listeners below capture map, not i, so tile 0 calls
            // setMap(1) and tile 2 calls setMap(3); capturing the shared loop variable i would
            // give every tile its final value.
            int map = i + 1;
            // All tiles are parented to the first empty-landscapes page.
            Button tile = ui<Button>("Landscape" + map, p.page1.transform);
            // Listeners are added in click order: sound, map switch, blocker, closing the pop-up,
            // then the save. The save therefore follows the switch.
            tile.onClick.AddListener(() => buttonPingAtCam.playClickSound());
            tile.onClick.AddListener(() => landscapeManager.setMap(map));
            tile.onClick.AddListener(() => landscapeManager.showPlacementBlocker());
            tile.onClick.AddListener(() => changeLandscapePopUp.SetActive(false));
            tile.onClick.AddListener(() => mainScript.saveMapAndHistory());
            landscapeTiles[i] = tile;
        }

        p.skyPanel = inactive("SkyPanel", changeLandscapePopUp.transform);
        skyBoxSelects = new SkyBoxSelect[2];
        for (int i = 0; i < skyBoxSelects.Length; i++)
        {
            // i + 5 names the children Sky5 and Sky6 and gives them LightingIndex 5 and 6.
            SkyBoxSelect sky = child("Sky" + (i + 5), p.skyPanel.transform).AddComponent<SkyBoxSelect>();
            sky.buttonPingAtCam = buttonPingAtCam;
            sky.landScapeChangePopUp = changeLandscapePopUp;
            sky.LightingManager = lightingManager;
            sky.LightingIndex = i + 5;
            skyBoxSelects[i] = sky;
        }
        landscapeButton = opener("LandscapeButton", mapPart.transform, changeLandscapePopUp);
        windButton = opener("WindButton", mapPart.transform, windPopUp);
    }

    void buildMapRulePopUps()
    {
        pathFindingPopUpObject = inactive("PathFindingPopUp", mapPart.transform);
        pathFindingPopUp = pathFindingPopUpObject.AddComponent<PathFindingPopUp>();
        // Starts with an empty description, which the pop-up's script fills.
        pathFindingPopUp.descriptionText = text("Description", pathFindingPopUpObject.transform, "");
        // The options become indices 0 (Straight line) and 1 (Around obstacles).
        pathFindingPopUp.pathFindingDropDown = dropdown("PathFinding", pathFindingPopUpObject.transform, "Straight line",
            "Around obstacles");
        // The chosen index is ignored here; OnChange is only told that the value changed.
        pathFindingPopUp.pathFindingDropDown.onValueChanged.AddListener(value => pathFindingPopUp.OnChange());
        pathFindingButton = opener("PathFindingButton", mapPart.transform, pathFindingPopUpObject);

        detachPopUpObject = inactive("DetachWeaponArmorOnDeathPopUp", mapPart.transform);
        detachPopUp = detachPopUpObject.AddComponent<DetachWeaponAmorOnDeathPopUp>();
        detachPopUp.buttonPingAtCam = buttonPingAtCam;
        detachPopUp.toggle = ui<Toggle>("Detach", detachPopUpObject.transform);
        // As with the dropdown, the new state is not passed on; setFlag is only called.
        detachPopUp.toggle.onValueChanged.AddListener(on => detachPopUp.setFlag());
        detachButton = opener("DetachButton", mapPart.transform, detachPopUpObject);

        victoryPopUpObject = inactive("VictoryConditionPopUp", mapPart.transform);
        victoryPopUp = victoryPopUpObject.AddComponent<VictoryConditionPopUp>();
        deathMatchSelect = victorySelect("DeathMatch", 1);
        captureTheFlagSelect = victorySelect("CaptureTheFlag", 2);
        // Both Animators were added by victorySelect, so GetComponent finds them on the same
        // buttons.
        victoryPopUp.deathMatchAnimator = deathMatchSelect.GetComponent<Animator>();
        victoryPopUp.captureTheFlagAnimator = captureTheFlagSelect.GetComponent<Animator>();
        victoryPopUp.timeToVictoryToggle = ui<Toggle>("TimeToVictoryToggle", victoryPopUpObject.transform);
        victoryPopUp.timeToVictoryToggle.onValueChanged.AddListener(on => victoryPopUp.toggleTimeToVictory());
        // field wires each input to its change method on the victory pop-up, in the same way the
        // toggles above get theirs.
        victoryPopUp.timeToVictoryField = field("TimeToVictory", victoryPopUpObject.transform, victoryPopUp.changeTimeToVictory);
        victoryPopUp.timeToDefeatToggle = ui<Toggle>("TimeToDefeatToggle", victoryPopUpObject.transform);
        victoryPopUp.timeToDefeatToggle.onValueChanged.AddListener(on => victoryPopUp.toggleTimeToDefeat());
        victoryPopUp.timeToDefeatField = field("TimeToDefeat", victoryPopUpObject.transform, victoryPopUp.changeTimeToDefeat);
        victoryButton = opener("VictoryConditionButton", mapPart.transform, victoryPopUpObject);

        armyLimitsPopUpObject = inactive("PlayerArmyLimitsPopUp", mapPart.transform);
        // The script lives on the OK button, not on the pop-up root, so its popUp field is set
        // below to the whole pop-up object.
        armyLimitsPopup = child("OKButton", armyLimitsPopUpObject.transform).AddComponent<PlayerArmyLimitsPopup>();
        armyLimitsPopup.buttonPingAtCam = buttonPingAtCam;
        armyLimitsPopup.costLimitInput = ui<InputField>("CostLimit", armyLimitsPopUpObject.transform);
        armyLimitsPopup.countLimitInput = ui<InputField>("CountLimit", armyLimitsPopUpObject.transform);
        // Option 0 means no lock, and options 1 and 2 carry the names of placementBlockers 0 and
        // 1, which therefore must exist before this line.
        armyLimitsPopup.areaBlockInput = dropdown("AreaBlock", armyLimitsPopUpObject.transform, "No area lock",
            placementBlockers[0].name, placementBlockers[1].name);
        armyLimitsPopup.limitsBox = limitsBox;
        armyLimitsPopup.landscapeManager = landscapeManager;
        armyLimitsPopup.popUp = armyLimitsPopUpObject;
        armyLimitsButton = opener("PlayerArmyLimitsButton", mapPart.transform, armyLimitsPopUpObject);
    }

    VictoryConditionSelect victorySelect(string name, int winCondition)
    {
        // Reads victoryPopUpObject and victoryPopUp, so it may be called only after both are set.
        GameObject button = child(name + "Button", victoryPopUpObject.transform);
        button.AddComponent<Animator>();
        VictoryConditionSelect select = button.AddComponent<VictoryConditionSelect>();
        select.buttonPingAtCam = buttonPingAtCam;
        select.victoryConditionPopScript = victoryPopUp;
        select.winCondition = winCondition;
        return select;
    }

    // A toggle per lockable unit icon (on = the players may place it) and one for all of them, side by side.
    void buildUnitLockPopUp()
    {
        unitLockPopUpObject = inactive("UnitLockPopUp", mapPart.transform);
        GameObject list = child("Toggles", unitLockPopUpObject.transform);
        // One toggle per entry in unitIcons, counted when this runs, so icons added later get no
        // toggle.
        unitLockToggles = new UnitLockToggle[unitIcons.Count];
        for (int i = 0; i < unitLockToggles.Length; i++)
        {
            GameObject go = child("UnitLock" + (i + 1), list.transform);
            UnitLockToggle lockToggle = go.AddComponent<UnitLockToggle>();
            lockToggle.unitsLockManager = unitsLockManager;
            // Toggle i gets index 100 + i; for example, the third toggle gets 102.
            lockToggle.index = 100 + i;
            lockToggle.toggle = go.AddComponent<Toggle>();
            // lockToggle is declared inside the loop body, so each listener keeps its own toggle.
            lockToggle.toggle.onValueChanged.AddListener(on => lockToggle.valueChanged());
            unitLockToggles[i] = lockToggle;
        }
        GameObject all = child("UnitLockAll", list.transform);
        unitLockToggleAll = all.AddComponent<UnitLockToggleAll>();
        unitLockToggleAll.toggle = all.AddComponent<Toggle>();
        // Set before the listener is added, so switching it on here does not call valueChanged.
        unitLockToggleAll.toggle.isOn = true;
        unitLockToggleAll.toggle.onValueChanged.AddListener(on => unitLockToggleAll.valueChanged());
        unitLockButton = opener("UnitLockButton", mapPart.transform, unitLockPopUpObject);
    }

    // The pop-ups reach the scene's main script.
    void wireRulePopUps()
    {
        timeOfDayPopUp.mainScript = mainScript;
        foreach (SkyBoxSelect sky in skyBoxSelects) sky.mainScript = mainScript;
        pathFindingPopUp.mainScript = mainScript;
        detachPopUp.mainScript = mainScript;
        victoryPopUp.mainScript = mainScript;
        armyLimitsPopup.mainScript = mainScript;
        foreach (GameObject l in landscapes)
        {
            // The true argument makes the search include inactive children, so blockers under
            // hidden landscapes, including Landscape2's own blocker, get the main script too.
            foreach (UnitPlacementBlocker blocker in l.GetComponentsInChildren<UnitPlacementBlocker>(true)) blocker.mainScript = mainScript;
        }
    }
}
