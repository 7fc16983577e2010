/*
 * Builds the sandbox map editor entirely in code. Create makes a new SandboxScene, stores it in
 * the static current, runs build and then the partial builders, and finishes with wake. Every root
 * comes from root(), which leaves it inactive and appends it to roots. The scene parts built here
 * hang under world, canvas or player, so their components don't run while references are still
 * being assigned. build orders its steps so that each one uses only fields set before it, then
 * wireMainScript hands the main script, and the parts that call back into it, their references;
 * wake moves the MainScript root to the end of roots and activates the roots in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using static Scenes;

// The "Sandbox" scene's objects: the map editor around SandboxMainScript, each part in its plainest form.
// The scene is built with its root objects inactive; Create() wakes them in order once every part is in place (as a
// scene's objects all exist before the first Awake), so parts may hang their objects under `canvas` or `world`.
public partial class SandboxScene
{
    /// <summary>
    /// Create sets this before any building starts, and each later Create call replaces it with a
    /// fresh scene.
    /// </summary>
    public static SandboxScene current;

    // Layers the scene's raycasts use: the ground and the blocks units stand on, the units' picking colliders (their
    // IAnimalInfo, see UnitPrefabs) and flesh, the items the delete ray picks (landscape parts, weapons), and the blocks'
    // snappers (the gizmo's arrows and attached weapons have theirs in SandboxScene.Rules.cs).
    public const int GROUND_LAYER = UnitPrefabs.GROUND_LAYER;
    public const int BLOCK_LAYER = UnitPrefabs.BLOCK_LAYER;
    /// <summary>
    /// Same value as BLOCK_LAYER, so a mask built from either name sets the same bit.
    /// </summary>
    public const int UNIT_LAYER = BLOCK_LAYER; // the blocks' bodies, which the delete and move rays pick
    public const int ANIMAL_LAYER = UnitPrefabs.ANIMAL_LAYER;
    public const int FLESH_LAYER = UnitPrefabs.FLESH_LAYER;
    /// <summary>
    /// The registered tree's trunk collider sits on this layer, and unitDeleteLayer includes it; 1
    /// &lt;&lt; 13 gives that mask the bit 8192.
    /// </summary>
    public const int ITEM_LAYER = 13;
    /// <summary>
    /// Part of buildingBlockPlacementLayer, next to the ground and block bits, so a block-placement
    /// ray also stops on snappers.
    /// </summary>
    public const int SNAPPER_LAYER = 20;

    // Roots, woken in this order.
    public List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Parent of the environment, the unit containers, the move and attack crosses, the prefab
    /// unpackers and the gizmo arrows; build creates it before buildEnvironment, which hangs its
    /// children here.
    /// </summary>
    public GameObject world;
    /// <summary>
    /// Parent of the UI; created after buildPlayer because buildCommonUI points the click sound's
    /// camera position at player.transform.
    /// </summary>
    public GameObject canvas;

    // Settings (the sandbox has its own, as the settings screen is reachable here from its button).
    public GameSettings gameSettings;
    /// <summary>
    /// Taken from gameSettings in build and passed on to SettingsScreen.Create.
    /// </summary>
    public GameSettingsUtil gameSettingsUtil;
    /// <summary>
    /// Made with nothing to activate, then pointed at the settings part once SettingsScreen.Create,
    /// which takes this button's object, has returned.
    /// </summary>
    public ActivateButton settingsButton;
    public SettingsScreen settings;

    // Managers and the map's environment.
    public PrefabsManager prefabsManager;
    public LandscapeMapManager landscapeManager;
    public GameObject landscape;
    /// <summary>
    /// A 400 by 1 by 400 box on GROUND_LAYER centred at y = -0.5, so its top face lies at y = 0 and
    /// it spans -200 to 200 on x and z.
    /// </summary>
    public BoxCollider ground;
    public LightingManager lightingManager;
    /// <summary>
    /// Index 0 to 3 hold Day, Dusk, Night and None, each a child of world with a Light;
    /// LightingManager receives this same array.
    /// </summary>
    public GameObject[] lightSetups;
    public WindZone windZone;

    // Containers of the placed units.
    public Transform animals;
    public Transform landscapeItems;
    public Transform buildingBlockItems;
    public Transform weaponItems;
    public Transform spawnedItems;

    // The player's camera rig.
    public GameObject player;
    /// <summary>
    /// The camera, character controller, cursor, panning, rotation, battle music switch and
    /// post-processing all sit on the player object itself; its children hold the music sources and
    /// the unit selector.
    /// </summary>
    public Camera playerCamera;
    public CharacterController charCont;
    public CameraPanning cameraPanning;
    public CameraRotate cameraRotate;
    public CursorScript cursorScript;

    // Music.
    public AudioSourceControl battleMusicScript;
    public AudioSourceControl natureMusicScript;

    // Shared UI bits.
    public ButtonPingAtCam buttonPingAtCam;
    /// <summary>
    /// The exit button and the custom battle init both receive this animator.
    /// </summary>
    public Animator phaderAnimator;
    /// <summary>
    /// Starts inactive under canvas and is passed to the exit button.
    /// </summary>
    public GameObject blockerForAllButton;
    public GameObject loadingScreen;

    // Menu parts UnitPlacer checks before placing.
    public GameObject mainMenuPart;
    /// <summary>
    /// All four parts start inactive under canvas; UnitPlacer receives each of them.
    /// </summary>
    public GameObject mapPart;
    public GameObject unitGroupSelectPart;
    public GameObject teamPart;

    // Teams: a selector part with one button per team (1..7), the stats text, and a clear button per team.
    public ActivateButton teamButton;
    public Text teamButtonText;
    public TeamSelectButton team1SelectButton;
    /// <summary>
    /// Seven entries, team t at index t - 1; team1SelectButton is entry 0.
    /// </summary>
    public TeamSelectButton[] teamSelectButtons;
    public TeamClear[] teamClearButtons;
    public Text teamStats;
    public Animator teamStatsAnimator;
    public ActivateButton unitGroupButton;
    public Text unitGroupText;
    public TextLanguageSetSteam unitGroupTitle;

    // Units palette: the lockable icons (UnitsLockManager's unit0.., icon i is lock 100 + i), and the highlight each
    // icon hands to UnitPlacer.
    public UnitsLockManager unitsLockManager;
    /// <summary>
    /// One icon per UnitPrefabs.PALETTE entry, in palette order; unitIcon and unitGroupOf search
    /// this list.
    /// </summary>
    public List<UnitIcon> unitIcons;
    // The unit groups part's entries: pointing at one shows its group of icons (UnitPrefabs.GROUPS).
    public List<UnitGroupSelect> unitGroupSelects;
    /// <summary>
    /// Registered as a resource and handed to every icon and to the pteranodon skin icon.
    /// </summary>
    public GameObject unitHighlightPrefab;
    // The pteranodon's icon opens a skins menu: its skin, locked until bought with maze coins (AnimalLock).
    public GameObject skinMenu;
    public UnitIconSkin unitIconSkin;
    public AnimalLock skinLock;
    public GameObject lockGuide;

    // Placing units.
    public static readonly string[] SPAWNER_ANIMALS = { "Commando Bo", "Saber Toothed Spider", "Piranha", "Saltwater Crocodile",
        "Minotaur", "Berserker Gorilla", "Water Buffalo", "Wyvern", "Pteranodon", "Buzzhook" };
    // The AI modes a unit or a spawner's units are placed with (AnimalPropsOverride.setAIMode's 0, 1, 2).
    public static readonly string[] AI_MODES = { "Normal", "Do not chase", "Strict patrol" };
    /// <summary>
    /// buildPlacing gives it the property boxes, containers, menu parts, unpackers, gizmo and every
    /// placement and delete mask; wireMainScript adds the main script.
    /// </summary>
    public UnitPlacer unitPlacer;
    public UnitPropertiesPopUp unitPropertiesPopUp;
    public SpawnerPropertiesBox spawnerProperties;
    public WeaponsPropsBox weaponProperties;
    public UnitCreatorPropsBox unitCreatorProperties;
    public Dropdown staticSettingDown;
    public BuildingBlocksStaticSetting staticSetting;
    public UnitScalePopUp unitScalePopUp;
    /// <summary>
    /// Both unpackers start disabled under world's PrefabUnpackers object, with the prefabs manager
    /// and the containers they fill.
    /// </summary>
    public BuildingPrefabUnpacker buildingPrefabUnpacker;
    public WeaponisedAnimalPrefabUnpacker weaponisedAnimalPrefabUnpacker;
    /// <summary>
    /// Starts inactive under world; its three arrow children are given to GizmoArrows.
    /// </summary>
    public GameObject gizmoArrows;
    public AudioSource placeSound;

    // Battle-time unit picking (enabled at battle start).
    public UnitSelector unitSelector;
    /// <summary>
    /// Both crosses start inactive under world and are handed to unitSelector.
    /// </summary>
    public GameObject moveCross;
    public GameObject attackCross;

    // Map rules the main script applies on every restore.
    public PlayerArmyLimitsBox limitsBox;
    /// <summary>
    /// Its pop-up starts inactive under mapPart and drives the scene's windZone.
    /// </summary>
    public WindEffectPopUp windEffectScript;
    public GameObject windPopUp;
    public CameraSettingsPopUp cameraSettingsPopUp;
    public GameObject cameraSettingsPopUpObject;
    public GameObject cameraPosRotSetPopUp;
    public Toggle lockCameraField;
    public Button setStartViewButton;
    public ActivateButton cameraSettingsButton;

    // History and map files: the main menu part (its button, new, save, save as, load, exit) and their pop-ups.
    public ActivateButton mainMenuButton;
    public TransitionButton2 saveAsButton;
    public TransitionButton2 loadMapButton;
    public ActivateButton exitMapButton;
    public UndoButton undoButton;
    public RedoButton redoButton;
    public NewMapButton newMapButton;
    public SaveMapButton saveMapButton;
    public GameObject saveMapAsPopUp;
    public SaveMapAsButton saveMapAsButton;
    public InputField mapNameInput;
    public GameObject mapSavedPopUp;
    public GameObject mapNameAlreadyExistsPopUp;
    public SaveMapConfirm saveMapConfirm;
    public GameObject loadMapPopUp;
    public LoadSandBoxMapManager loadSandBoxMapManager;
    /// <summary>
    /// Nine plates, Map1 to Map9 at index 0 to 8; plate i is also set into LoadSandBoxMapManager's
    /// map(i + 1) and map(i + 1)Name fields.
    /// </summary>
    public GameObject[] mapPlates;
    public Text[] mapNames;
    public Text pageInfo;
    public SandBoxMapLoadSelect[] mapLoadSelects;
    public SandBoxMapDeleteSelect[] mapDeleteSelects;
    public LoadSandBoxMapPageChange nextPageButton;
    public LoadSandBoxMapPageChange previousPageButton;
    public GameObject deleteConfirmPopUp;
    public SandBoxMapDeleteConfirm mapDeleteConfirm;
    public SandBoxExitButton sandBoxExitButton;
    public GameObject exitConfirmPopUp;

    // Custom battles (a map played from the main menu).
    public SandBoxCustomBattleInit sandBoxBattleInit;
    /// <summary>
    /// Keys must match public field names of SandBoxCustomBattleInit, because buildCustomBattle
    /// sets each entry by reflection; a key without such a field makes GetField return null and
    /// SetValue throw NullReferenceException.
    /// </summary>
    public Dictionary<string, GameObject> customBattleParts = new Dictionary<string, GameObject>();

    // The scene's core: last, so every part it touches in its Start has started.
    public SandboxMainScript mainScript;

    /// <summary>
    /// build comes first, and the partial builders run after it, so every field build sets is
    /// already in place for them. wake runs last, so no component in a root runs Awake before all
    /// builders have finished. Each call replaces current with a new scene.
    /// </summary>
    public static SandboxScene Create()
    {
        current = new SandboxScene();
        current.build();
        current.buildRulePopups();
        current.buildBattleParts();
        current.buildPrefabParts();
        current.buildWorkshopParts();
        current.buildMazeParts();
        current.wake();
        return current;
    }

    /// <summary>
    /// The steps depend on one another. World must exist before buildEnvironment, player before
    /// buildCommonUI and the menu music, buttonPingAtCam before any opener, the menu parts before
    /// buildTeams and buildPlacing, and the history and team buttons before buildCustomBattle. The
    /// main script comes last so wireMainScript can reach every part.
    /// </summary>
    void build()
    {
        // Prefabs are registered before any scene object is made; registerLandscapePrefab adds the
        // tree the same way.
        UnitPrefabs.Register();
        registerLandscapePrefab();

        gameSettings = Scenes.CreateGameSettings();
        gameSettingsUtil = gameSettings.gameSettingsUtil;
        Scenes.CreateTranslation();

        // A root of its own, added to roots before World, so the prefabs manager wakes first.
        prefabsManager = root("PrefabsManagerScript").AddComponent<PrefabsManager>();

        world = root("World");
        buildEnvironment();
        animals = child("Animals", world.transform).transform;
        landscapeItems = child("LandscapeItems", world.transform).transform;
        buildingBlockItems = child("BuildingBlockItems", world.transform).transform;
        weaponItems = child("WeaponItems", world.transform).transform;
        spawnedItems = child("SpawnedItems", world.transform).transform;

        buildPlayer();

        canvas = root("Canvas");
        buildCommonUI();
        settingsButton = opener("SettingsButton", canvas.transform, null);
        // The menu music source is a child of player, which buildPlayer has already made.
        AudioSource menuMusic = child("MenuMusic", player.transform).AddComponent<AudioSource>();
        settings = SettingsScreen.Create(canvas.transform, buttonPingAtCam.click, gameSettingsUtil, menuMusic, null, settingsButton.gameObject);
        settingsButton.toActivate = settings.settingsPart.gameObject;
        // buildTeams needs teamPart from buildCommonUI, and buildRules needs mapPart and windZone.
        buildTeams();
        buildPlacing();
        buildRules();
        buildMapFiles();
        // buildCustomBattle reads mainMenuButton, settingsButton, undoButton, redoButton,
        // teamButton and weaponItems, which the steps above have already set.
        buildCustomBattle();

        // The MainScript root is appended here, after the Canvas root; wake still moves it to the
        // end, since later builders may call root() too.
        GameObject main = root("MainScript");
        mainScript = main.AddComponent<SandboxMainScript>();
        main.AddComponent<Animator>();
        wireMainScript();
    }

    // Wakes the scene's roots in order (Awake/OnEnable now, Start at the first frame).
    void wake()
    {
        // Remove then Add puts the main object last whatever its position was, so it wakes after
        // every other root, including any a partial builder added after build.
        GameObject main = mainScript.gameObject;
        roots.Remove(main);
        roots.Add(main);
        foreach (GameObject r in roots)
        {
            // Activating a root runs Awake and OnEnable for components that become active with it;
            // children created inactive stay off until something shows them.
            r.SetActive(true);
        }
    }

    // A landscape item (TREE): the unit and a part the placer's delete ray picks.
    public static void registerLandscapePrefab()
    {
        // Static and not under any root, so the tree exists on its own as the registered prefab.
        GameObject tree = new GameObject("American_Elm_DesktopGreen");
        Resources.Register("Landscape/American_Elm_DesktopGreen", tree);
        // TREE comes from Scenes and marks this prefab's index for LandscapeUnit.
        tree.AddComponent<LandscapeUnit>().prefabIndex = TREE;
        GameObject trunk = child("Trunk", tree.transform);
        trunk.layer = ITEM_LAYER;
        BoxCollider trunkCollider = trunk.AddComponent<BoxCollider>();
        // A 1 by 6 by 1 box centred at y = 3, so the trunk spans y = 0 to 6 above the tree's
        // origin.
        trunkCollider.size = new Vector3(1f, 6f, 1f);
        trunkCollider.center = new Vector3(0f, 3f, 0f);
        // The link back to the tree lets a delete ray that hits the trunk on ITEM_LAYER reach the
        // whole landscape unit.
        trunk.AddComponent<LandscapePart>().landscapeUnit = tree;
    }

    partial void buildRulePopups();
    partial void buildBattleParts();
    partial void buildPrefabParts();
    partial void buildWorkshopParts();
    partial void buildMazeParts();

    void buildEnvironment()
    {
        // One Environment object carries both managers; the main script is wired into each later
        // in wireMainScript.
        GameObject managers = child("Environment", world.transform);
        landscapeManager = managers.AddComponent<LandscapeMapManager>();
        lightingManager = managers.AddComponent<LightingManager>();

        landscape = child("Landscape1", world.transform);
        GameObject groundObject = child("Ground", landscape.transform);
        groundObject.layer = GROUND_LAYER;
        ground = groundObject.AddComponent<BoxCollider>();
        ground.size = new Vector3(400f, 1f, 400f);
        ground.center = new Vector3(0f, -0.5f, 0f);
        // The landscape manager knows one landscape, Landscape1, which holds the ground.
        landscapeManager.landscapes = new GameObject[] { landscape };

        string[] lights = { "Day", "Dusk", "Night", "None" };
        lightSetups = new GameObject[lights.Length];
        for (int i = 0; i < lights.Length; i++)
        {
            // Object names come from the array, e.g. index 2 gives LightNight.
            lightSetups[i] = child("Light" + lights[i], world.transform);
            lightSetups[i].AddComponent<Light>();
        }
        lightingManager.lightSetups = lightSetups;
        // No skyboxes: the lighting manager gets an empty array, not null.
        lightingManager.skyboxes = new Material[0];

        windZone = child("WindZone", world.transform).AddComponent<WindZone>();
    }

    void buildPlayer()
    {
        player = root("Player");
        // The MainCamera tag lets Unity's Camera.main find this camera.
        player.tag = "MainCamera";
        playerCamera = player.AddComponent<Camera>();
        charCont = player.AddComponent<CharacterController>();
        cursorScript = player.AddComponent<CursorScript>();
        cameraPanning = player.AddComponent<CameraPanning>();
        // Panning moves through the character controller and consults the cursor script, both
        // added just above.
        cameraPanning.charCont = charCont;
        cameraPanning.cursorScript = cursorScript;
        cameraRotate = player.AddComponent<CameraRotate>();

        AudioSource battleMusic = child("BattleMusic", player.transform).AddComponent<AudioSource>();
        // Sources start silent and the AudioSourceControl scripts raise or lower them over
        // phadeLength seconds.
        battleMusic.volume = 0f;
        battleMusicScript = battleMusic.gameObject.AddComponent<AudioSourceControl>();
        battleMusicScript.musicType = BACKGROUND_MUSIC_TYPE.BATTLE_MUSIC;
        battleMusicScript.phadeLength = 2f;
        AudioSource natureMusic = child("NatureMusic", player.transform).AddComponent<AudioSource>();
        natureMusic.volume = 0f;
        natureMusicScript = natureMusic.gameObject.AddComponent<AudioSourceControl>();
        natureMusicScript.musicType = BACKGROUND_MUSIC_TYPE.AMBIENCE_MUSIC;
        natureMusicScript.phadeLength = 2f;

        // Battle music while units of a battle have an enemy near; the camera's bloom and anti-aliasing.
        SandBoxBattleMusic battleMusicSwitch = player.AddComponent<SandBoxBattleMusic>();
        battleMusicSwitch.battleMusicScript = battleMusicScript;
        battleMusicSwitch.natureMusicScript = natureMusicScript;
        // SandBoxBattleMusic gets both music scripts and an interval of 1.
        battleMusicSwitch.interval = 1f;
        player.AddComponent<PostProcessVolume>();
        // PostProcessingSettings is given the PostProcessLayer added in the same statement.
        player.AddComponent<PostProcessingSettings>().ppLayer = player.AddComponent<PostProcessLayer>();

        unitSelector = child("UnitSelector", player.transform).AddComponent<UnitSelector>();
        unitSelector.cam = playerCamera;
        // Masks are one bit per layer, e.g. layer 8 would give 1 << 8 = 256; the selector picks
        // units by their info colliders and points on the ground.
        unitSelector.animalInfoLayer = 1 << ANIMAL_LAYER;
        unitSelector.groundLayer = 1 << GROUND_LAYER;
        moveCross = inactive("MoveCross", world.transform);
        attackCross = inactive("AttackCross", world.transform);
        unitSelector.moveCross = moveCross;
        unitSelector.attackCross = attackCross;
    }

    void buildCommonUI()
    {
        // Every button built later shares this component's click and camera position.
        buttonPingAtCam = canvas.AddComponent<ButtonPingAtCam>();
        buttonPingAtCam.click = new AudioClip();
        buttonPingAtCam.cameraPosition = player.transform;
        phaderAnimator = child("Phader", canvas.transform).AddComponent<Animator>();
        // The blocker and loading screen start hidden; the exit button receives the blocker.
        blockerForAllButton = inactive("BlockerForAllButton", canvas.transform);
        loadingScreen = inactive("LoadingScreen", canvas.transform);

        // Each menu part starts inactive and is shown by its opener or transition button.
        mainMenuPart = inactive("MainMenuPart", canvas.transform);
        mapPart = inactive("MapPart", canvas.transform);
        unitGroupSelectPart = inactive("UnitGroupSelectPart", canvas.transform);
        teamPart = inactive("TeamPart", canvas.transform);
        // The button text starts empty; the main script receives unitGroupText.
        unitGroupButton = opener("UnitGroupButton", canvas.transform, unitGroupSelectPart);
        unitGroupText = text("Text", unitGroupButton.transform, "");
        // The unit groups' title in the player's language: row 2 of the translation table ("SELECT UNITS HERE").
        unitGroupTitle = text("Title", unitGroupSelectPart.transform, "").gameObject.AddComponent<TextLanguageSetSteam>();
        unitGroupTitle.Index = 2;
    }

    void buildTeams()
    {
        teamButton = opener("TeamButton", canvas.transform, teamPart);
        teamButtonText = text("Text", teamButton.transform, "TEAM 1");
        teamStats = text("TeamStats", canvas.transform, "");
        teamStatsAnimator = teamStats.gameObject.AddComponent<Animator>();

        // Arrays hold seven teams; the loop counts from 1 so names and texts read Team1..Team7
        // while storing at team - 1, e.g. team 3 goes to index 2 as Team3Button with text "TEAM
        // 3".
        teamSelectButtons = new TeamSelectButton[7];
        teamClearButtons = new TeamClear[7];
        for (int team = 1; team <= 7; team++)
        {
            TeamSelectButton select = child("Team" + team + "Button", teamPart.transform).AddComponent<TeamSelectButton>();
            select.buttonPingAtCam = buttonPingAtCam;
            select.team = team;
            select.teamSelectPart = teamPart;
            // Every select button shares the one teamButtonText, so picking a team can rename the
            // main team button.
            select.teamButtonText = teamButtonText;
            select.teamText = text("Text", select.transform, "TEAM " + team);
            teamSelectButtons[team - 1] = select;

            TeamClear clear = child("Team" + team + "Clear", teamPart.transform).AddComponent<TeamClear>();
            clear.buttonPingAtCam = buttonPingAtCam;
            clear.team = team;
            teamClearButtons[team - 1] = clear;
        }
        // The first team's button goes to the main script in wireMainScript.
        team1SelectButton = teamSelectButtons[0];
    }

    void buildPlacing()
    {
        // The highlight under the mouse while placing: a prefab the icons hand to UnitPlacer (registered only to be one).
        unitHighlightPrefab = new GameObject("UnitHighlight");
        // Registered as a resource and then handed to icons directly.
        Resources.Register("Scene/UnitHighlight", unitHighlightPrefab);
        BoxCollider highlightTrigger = unitHighlightPrefab.AddComponent<BoxCollider>();
        // A trigger collider does not block physics, so the highlight can overlap other objects
        // without pushing them.
        highlightTrigger.isTrigger = true;
        UnitPlacementMarker marker = unitHighlightPrefab.AddComponent<UnitPlacementMarker>();
        // The marker gets a Blue and a Red child.
        marker.blueHighlight = child("Blue", unitHighlightPrefab.transform);
        marker.redHighlight = child("Red", unitHighlightPrefab.transform);

        GameObject placingArea = child("UnitPlacer", canvas.transform);
        unitPlacer = placingArea.AddComponent<UnitPlacer>();
        placeSound = placingArea.AddComponent<AudioSource>();
        unitPlacer.placeSound = placeSound;

        GameObject unitProps = child("UnitPropertiesBox", canvas.transform);
        unitPropertiesPopUp = unitProps.AddComponent<UnitPropertiesPopUp>();
        // The dropdown's index follows AI_MODES, so 0 is Normal, 1 Do not chase and 2 Strict
        // patrol.
        unitPropertiesPopUp.aiModeInput = dropdown("AIMode", unitProps.transform, AI_MODES);
        // Each field runs the popup's own validator when an edit ends, through field().
        unitPropertiesPopUp.detectionDistanceInput = field("DetectionDistance", unitProps.transform, unitPropertiesPopUp.validateDetectionDistance);
        unitPropertiesPopUp.hpMultiplierInput = field("HPMultiplier", unitProps.transform, unitPropertiesPopUp.validateHPMultiplier);
        unitPropertiesPopUp.attackMultiplierInput = field("AttackMultiplier", unitProps.transform, unitPropertiesPopUp.validateDamageMultiplier);

        GameObject spawnerProps = child("SpawnerPropertiesBox", canvas.transform);
        spawnerProperties = spawnerProps.AddComponent<SpawnerPropertiesBox>();
        // The spawner's animals: those of the scene's units that its list names.
        SpawnerPropertiesBox box = spawnerProperties;
        box.animalInput = dropdown("Animal", spawnerProps.transform, SPAWNER_ANIMALS);
        // Starting texts: total 10, at most 5 at once, team cap 20, no initial delay, 5 between
        // spawns; the other three fields start empty.
        box.totalCount = field("TotalCount", spawnerProps.transform, box.validateTotalCount, "10");
        box.maxSimultaneously = field("MaxSimultaneously", spawnerProps.transform, box.validateMaxSimultaneously, "5");
        box.maxTeamCount = field("MaxTeamCount", spawnerProps.transform, box.validateMaxTeamCount, "20");
        box.initialDelay = field("InitialDelay", spawnerProps.transform, box.validateInitialDelay, "0");
        box.delay = field("Delay", spawnerProps.transform, box.validateDelay, "5");
        // Toggles built with ui<Toggle> carry no listener; the box reads their state.
        box.removeCorpses = ui<Toggle>("RemoveCorpses", spawnerProps.transform);
        box.canBeDeactivated = ui<Toggle>("CanBeDeactivated", spawnerProps.transform);
        box.aiModeInput = dropdown("AIMode", spawnerProps.transform, AI_MODES);
        box.detectionDistanceInput = field("DetectionDistance", spawnerProps.transform, box.validateDetectionDistance);
        box.hpMultiplierInput = field("HPMultiplier", spawnerProps.transform, box.validateHPMultiplier);
        box.attackMultiplierInput = field("AttackMultiplier", spawnerProps.transform, box.validateDamageMultiplier);

        GameObject weaponProps = child("WeaponsPropsBox", canvas.transform);
        weaponProperties = weaponProps.AddComponent<WeaponsPropsBox>();
        weaponProperties.bulletCountInput = field("BulletCount", weaponProps.transform, weaponProperties.validateBulletCount);

        GameObject creatorProps = child("UnitCreatorPropsBox", canvas.transform);
        unitCreatorProperties = creatorProps.AddComponent<UnitCreatorPropsBox>();
        unitCreatorProperties.damageMultiplier = field("DamageMultiplier", creatorProps.transform, unitCreatorProperties.validateDamageMultiplier);

        // Option 0 is Dynamic and 1 is Static; the dropdown itself goes to UnitPlacer as well.
        staticSettingDown = dropdown("BuildingBlocksStaticSetting", canvas.transform, "Dynamic", "Static");
        staticSetting = staticSettingDown.gameObject.AddComponent<BuildingBlocksStaticSetting>();
        staticSetting.staticSettingDown = staticSettingDown;
        staticSetting.descriptionText = text("Description", staticSettingDown.transform, "");
        // The listener drops the chosen index and calls OnChange, which reads the dropdown it was
        // given.
        staticSettingDown.onValueChanged.AddListener(value => staticSetting.OnChange());

        // Starts inactive; it holds a reference to UnitPlacer, and UnitPlacer holds one back to
        // it.
        GameObject scalePopUp = inactive("UnitScalePopUp", canvas.transform);
        unitScalePopUp = scalePopUp.AddComponent<UnitScalePopUp>();
        unitScalePopUp.descriptionText = text("Description", scalePopUp.transform, "");
        unitScalePopUp.animalScalingWarningText = text("Warning", scalePopUp.transform, "");
        unitScalePopUp.unitPlacer = unitPlacer;

        GameObject unpackers = child("PrefabUnpackers", world.transform);
        buildingPrefabUnpacker = child("BuildingPrefabUnpacker", unpackers.transform).AddComponent<BuildingPrefabUnpacker>();
        // Disabled so Unity calls none of their Update methods until enabled; each gets the
        // prefabs manager and the container it fills.
        buildingPrefabUnpacker.enabled = false;
        buildingPrefabUnpacker.prefabsManager = prefabsManager;
        buildingPrefabUnpacker.buildingBlockItems = buildingBlockItems;
        buildingPrefabUnpacker.spawnedItems = spawnedItems;
        weaponisedAnimalPrefabUnpacker = child("WeaponisedAnimalPrefabUnpacker", unpackers.transform).AddComponent<WeaponisedAnimalPrefabUnpacker>();
        weaponisedAnimalPrefabUnpacker.enabled = false;
        weaponisedAnimalPrefabUnpacker.prefabsManager = prefabsManager;
        weaponisedAnimalPrefabUnpacker.animals = animals;

        gizmoArrows = inactive("GizmoArrows", world.transform);
        GizmoArrows arrows = gizmoArrows.AddComponent<GizmoArrows>();
        arrows.arrowX = child("ArrowX", gizmoArrows.transform).transform;
        arrows.arrowY = child("ArrowY", gizmoArrows.transform).transform;
        arrows.arrowZ = child("ArrowZ", gizmoArrows.transform).transform;
        // GIZMO_LAYER, like ATTACHED_WEAPON_LAYER below, comes from outside this method; both
        // reach the placer's masks.
        arrows.arrowsLayer = 1 << GIZMO_LAYER;

        unitPlacer.spawnerProperties = spawnerProperties;
        unitPlacer.unitProperties = unitPropertiesPopUp;
        unitPlacer.weaponProperties = weaponProperties;
        unitPlacer.unitCreatorProperties = unitCreatorProperties;
        unitPlacer.staticSettingDown = staticSettingDown;
        unitPlacer.prefabsManager = prefabsManager;
        unitPlacer.unitScalePopUp = unitScalePopUp;
        unitPlacer.animals = animals;
        unitPlacer.landscapeItems = landscapeItems;
        unitPlacer.buildingBlockItems = buildingBlockItems;
        unitPlacer.weaponItems = weaponItems;
        unitPlacer.spawnedItems = spawnedItems;
        unitPlacer.mainMenuPart = mainMenuPart;
        unitPlacer.mapPart = mapPart;
        unitPlacer.unitGroupSelectPart = unitGroupSelectPart;
        unitPlacer.teamPart = teamPart;
        unitPlacer.buildingPrefabUnpacker = buildingPrefabUnpacker;
        unitPlacer.weaponisedAnimalPrefabUnpacker = weaponisedAnimalPrefabUnpacker;
        // Animals land on ground or blocks; with BLOCK_LAYER b the mask is (1 << GROUND_LAYER)
        // plus 2 to the power b, as the two bits never overlap.
        unitPlacer.animalPlacementLayer = (1 << GROUND_LAYER) | (1 << BLOCK_LAYER);
        // Blocks also land on snappers, so one block can snap to another.
        unitPlacer.buildingBlockPlacementLayer = (1 << GROUND_LAYER) | (1 << BLOCK_LAYER) | (1 << SNAPPER_LAYER);
        // Landscape units such as trees land only on the ground.
        unitPlacer.landscapeUnitPlacementLayer = 1 << GROUND_LAYER;
        unitPlacer.weaponPlacementLayer = (1 << GROUND_LAYER) | (1 << BLOCK_LAYER);
        // Attachable weapons are placed on flesh, and a separate mask removes them from the
        // attached-weapon layer.
        unitPlacer.attachableWeaponPlacementLayer = 1 << FLESH_LAYER;
        unitPlacer.attachableWeaponDeleteLayer = 1 << ATTACHED_WEAPON_LAYER;
        // The delete ray can hit unit info colliders, block bodies and items; a tree's trunk on
        // ITEM_LAYER (13) adds the bit 8192.
        unitPlacer.unitDeleteLayer = (1 << ANIMAL_LAYER) | (1 << BLOCK_LAYER) | (1 << ITEM_LAYER);
        // Moving picks blocks or the gizmo's arrows.
        unitPlacer.moveableObjectsLayer = (1 << BLOCK_LAYER) | (1 << GIZMO_LAYER);
        unitPlacer.gizmoArrows = gizmoArrows;
        unitPlacer.teamStats = teamStats;

        // The units palette: an icon for each unit the scene has a prefab of, in its family's group, shown once the group
        // is picked in the unit groups part; the lock manager's slot i is the icon i (lock 100 + i), and its slots past
        // the icons are empty.
        GameObject palette = child("UnitIcons", canvas.transform);
        unitsLockManager = palette.AddComponent<UnitsLockManager>();
        unitIcons = new List<UnitIcon>();
        unitGroupSelects = new List<UnitGroupSelect>();
        // Maps each palette unit index to its family's group object, so slot i can be placed under
        // the right group below.
        Dictionary<int, Transform> groupOf = new Dictionary<int, Transform>();
        foreach ((string family, int[] units) in UnitPrefabs.GROUPS)
        {
            GameObject group = inactive(family, palette.transform);
            // If two families list the same unit, the later group overwrites the earlier entry.
            foreach (int unit in units) groupOf[unit] = group.transform;
            // The group's entry in the unit groups part holds the inactive group object and the
            // shared unitGroupText.
            UnitGroupSelect select = child(family, unitGroupSelectPart.transform).AddComponent<UnitGroupSelect>();
            select.buttonPingAtCam = buttonPingAtCam;
            select.unitGroup = group;
            select.unitGroupSelectionPart = unitGroupSelectPart;
            select.unitGroupButtonText = unitGroupText;
            select.unitGroupText = text("Text", select.transform, family);
            unitGroupSelects.Add(select);
        }
        // Slots run from 0 to 154; a slot past the palette is a bare child of the palette with no
        // icon.
        for (int i = 0; i < 155; i++)
        {
            // groupOf must hold every palette unit, otherwise the indexer throws
            // KeyNotFoundException.
            GameObject slot = child("UnitSlot" + i, i < UnitPrefabs.PALETTE.Length ? groupOf[UnitPrefabs.PALETTE[i]] : palette.transform);
            if (i < UnitPrefabs.PALETTE.Length)
            {
                // Each icon gets its own Animator, which its slot uses.
                slot.AddComponent<Animator>();
                UnitIcon icon = slot.AddComponent<UnitIcon>();
                icon.buttonPingAtCam = buttonPingAtCam;
                icon.unitPlacer = unitPlacer;
                icon.unitHighlightPrefab = unitHighlightPrefab;
                icon.unitPrefabIndex = UnitPrefabs.PALETTE[i];
                unitIcons.Add(icon);
            }
            // UnitsLockManager needs a public field unit0 to unit154; a missing one makes GetField
            // return null and SetValue throw.
            typeof(UnitsLockManager).GetField("unit" + i).SetValue(unitsLockManager, slot);
        }

        // The skin menu starts inactive inside the palette, and the lock guide inactive on the
        // canvas.
        skinMenu = inactive("PteranodonSkins", palette.transform);
        lockGuide = inactive("LockGuide", canvas.transform);
        unitIconSkin = child("Skin", skinMenu.transform).AddComponent<UnitIconSkin>();
        unitIconSkin.buttonPingAtCam = buttonPingAtCam;
        unitIconSkin.unitPlacer = unitPlacer;
        unitIconSkin.unitHighlightPrefab = unitHighlightPrefab;
        // The skin icon places the pteranodon like a normal icon does, using the same placer and
        // highlight.
        unitIconSkin.unitPrefabIndex = UnitPrefabs.PTERANODON;
        unitIconSkin.skinMenu = skinMenu;
        // The lock sits under the skin icon and knows both it and the guide.
        skinLock = child("Lock", unitIconSkin.transform).AddComponent<AnimalLock>();
        skinLock.UnitIconSkin = unitIconSkin;
        skinLock.LockGuide = lockGuide;
        // Gives the lock guide an OK button that hides it.
        closer(lockGuide);
        // Must follow the icon loop; if the palette has no pteranodon, unitIcon returns null and
        // this line throws NullReferenceException.
        unitIcon(UnitPrefabs.PTERANODON).skinMenuToOpen = skinMenu;
    }

    void buildRules()
    {
        GameObject limits = child("PlayerArmyLimitsBox", canvas.transform);
        limitsBox = limits.AddComponent<PlayerArmyLimitsBox>();
        // The inner Box starts inactive and holds the cost and count texts.
        limitsBox.limitsBox = inactive("Box", limits.transform);
        limitsBox.costLimitText = text("CostLimit", limitsBox.limitsBox.transform, "");
        limitsBox.countLimitText = text("CountLimit", limitsBox.limitsBox.transform, "");

        // The wind pop-up lives inside mapPart, so it can only show while mapPart is shown.
        windPopUp = inactive("WindEffectPopUp", mapPart.transform);
        windEffectScript = windPopUp.AddComponent<WindEffectPopUp>();
        windEffectScript.buttonPingAtCam = buttonPingAtCam;
        windEffectScript.windZone = windZone;
        windEffectScript.strengthInput = ui<InputField>("Strength", windPopUp.transform);
        // The four inputs come from ui<InputField> with no validator attached here.
        windEffectScript.turbublenceInput = ui<InputField>("Turbulence", windPopUp.transform);
        windEffectScript.pulseInput = ui<InputField>("Pulse", windPopUp.transform);
        windEffectScript.pulseFrequencyInput = ui<InputField>("PulseFrequency", windPopUp.transform);
        windEffectScript.popUp = windPopUp;

        cameraSettingsPopUpObject = inactive("CameraSettingsPopUp", mapPart.transform);
        cameraSettingsPopUp = cameraSettingsPopUpObject.AddComponent<CameraSettingsPopUp>();
        cameraSettingsPopUp.buttonPingAtCam = buttonPingAtCam;
        cameraPosRotSetPopUp = inactive("CameraPosRotSetPopUp", canvas.transform);
        cameraSettingsPopUp.cameraPosRotSetPopUp = cameraPosRotSetPopUp;
        lockCameraField = ui<Toggle>("LockCamera", cameraSettingsPopUpObject.transform);
        // The toggle's new value is dropped; setCameraPanningEnabledFlag reads lockCameraField,
        // which is set on the next line.
        lockCameraField.onValueChanged.AddListener(on => cameraSettingsPopUp.setCameraPanningEnabledFlag());
        cameraSettingsPopUp.lockCameraField = lockCameraField;
        setStartViewButton = ui<Button>("SetStartViewButton", cameraSettingsPopUpObject.transform);
        // The button saves the current camera position and rotation as the default through the
        // pop-up.
        setStartViewButton.onClick.AddListener(cameraSettingsPopUp.setDefaultCamPosRot);
        // The position and rotation pop-up closes with its OK button.
        closer(cameraPosRotSetPopUp);
        // Toggles the camera settings pop-up from inside mapPart.
        cameraSettingsButton = opener("CameraSettingsButton", mapPart.transform, cameraSettingsPopUpObject);
    }

    void buildMapFiles()
    {
        // Undo and redo stay on the canvas and are also handed to the custom battle init.
        undoButton = child("UndoButton", canvas.transform).AddComponent<UndoButton>();
        undoButton.buttonPingAtCam = buttonPingAtCam;
        redoButton = child("RedoButton", canvas.transform).AddComponent<RedoButton>();
        redoButton.buttonPingAtCam = buttonPingAtCam;

        mainMenuButton = opener("MainMenuButton", canvas.transform, mainMenuPart);
        newMapButton = child("NewMapButton", mainMenuPart.transform).AddComponent<NewMapButton>();
        newMapButton.buttonPingAtCam = buttonPingAtCam;
        // New map hides the main menu part when used.
        newMapButton.menuToDisable = mainMenuPart;

        saveMapAsPopUp = inactive("SaveMapAsPopUp", canvas.transform);
        mapSavedPopUp = inactive("MapSavedPopUp", canvas.transform);
        mapNameAlreadyExistsPopUp = inactive("MapNameAlreadyExistsPopUp", canvas.transform);
        mapNameInput = ui<InputField>("MapName", saveMapAsPopUp.transform);
        // Save As swaps the main menu for the save-as pop-up; the Back button below swaps them
        // back.
        saveAsButton = transition("SaveAsButton", mainMenuPart.transform, saveMapAsPopUp, mainMenuPart);
        closer(mapSavedPopUp);
        transition("BackButton", saveMapAsPopUp.transform, mainMenuPart, saveMapAsPopUp);
        // The name-exists pop-up's No button closes it; its overwrite button is the SaveMapConfirm
        // below.
        closer(mapNameAlreadyExistsPopUp, "NoButton");

        saveMapButton = child("SaveMapButton", mainMenuPart.transform).AddComponent<SaveMapButton>();
        saveMapButton.buttonPingAtCam = buttonPingAtCam;
        saveMapButton.mainMenuPart = mainMenuPart;
        saveMapButton.saveMapAsPopUp = saveMapAsPopUp;
        saveMapButton.mapSavedPopUp = mapSavedPopUp;

        // Save and overwrite both read the same mapNameInput and share the saved and name-exists
        // pop-ups.
        saveMapAsButton = child("SaveButton", saveMapAsPopUp.transform).AddComponent<SaveMapAsButton>();
        saveMapAsButton.buttonPingAtCam = buttonPingAtCam;
        saveMapAsButton.saveMapAsPopUp = saveMapAsPopUp;
        saveMapAsButton.mapSavedPopUp = mapSavedPopUp;
        saveMapAsButton.mapNameAlreadyExistsPopUp = mapNameAlreadyExistsPopUp;
        saveMapAsButton.input = mapNameInput;

        saveMapConfirm = child("OverwriteButton", mapNameAlreadyExistsPopUp.transform).AddComponent<SaveMapConfirm>();
        saveMapConfirm.buttonPingAtCam = buttonPingAtCam;
        saveMapConfirm.saveMapAsPopUp = saveMapAsPopUp;
        saveMapConfirm.mapSavedPopUp = mapSavedPopUp;
        saveMapConfirm.mapNameAlreadyExistsPopUp = mapNameAlreadyExistsPopUp;
        saveMapConfirm.input = mapNameInput;

        loadMapPopUp = inactive("LoadMapPopUp", canvas.transform);
        loadSandBoxMapManager = loadMapPopUp.AddComponent<LoadSandBoxMapManager>();
        loadSandBoxMapManager.loadMapPopUp = loadMapPopUp;
        // Load swaps the main menu for the load pop-up, and Back reverses that.
        loadMapButton = transition("LoadMapButton", mainMenuPart.transform, loadMapPopUp, mainMenuPart);
        transition("BackButton", loadMapPopUp.transform, mainMenuPart, loadMapPopUp);
        deleteConfirmPopUp = inactive("DeleteMapConfirmPopUp", loadMapPopUp.transform);
        // The delete confirm pop-up, nested in the load pop-up, closes with No; Confirm deletes
        // through the load manager.
        closer(deleteConfirmPopUp, "NoButton");
        mapDeleteConfirm = child("ConfirmButton", deleteConfirmPopUp.transform).AddComponent<SandBoxMapDeleteConfirm>();
        mapDeleteConfirm.buttonPingAtCam = buttonPingAtCam;
        mapDeleteConfirm.loadSandBoxMapManager = loadSandBoxMapManager;
        mapDeleteConfirm.confirmPopUp = deleteConfirmPopUp;
        mapPlates = new GameObject[9];
        mapNames = new Text[9];
        mapLoadSelects = new SandBoxMapLoadSelect[9];
        mapDeleteSelects = new SandBoxMapDeleteSelect[9];
        // Index i runs from 0 to 8 while names count from 1, e.g. i = 4 builds Map5 with index 4
        // and sets the fields map5 and map5Name.
        for (int i = 0; i < 9; i++)
        {
            mapPlates[i] = child("Map" + (i + 1), loadMapPopUp.transform);
            mapNames[i] = text("Name", mapPlates[i].transform, "");
            mapLoadSelects[i] = mapPlates[i].AddComponent<SandBoxMapLoadSelect>();
            mapLoadSelects[i].buttonPingAtCam = buttonPingAtCam;
            mapLoadSelects[i].loadSandBoxMapManager = loadSandBoxMapManager;
            mapLoadSelects[i].index = i;
            mapDeleteSelects[i] = child("Delete", mapPlates[i].transform).AddComponent<SandBoxMapDeleteSelect>();
            mapDeleteSelects[i].buttonPingAtCam = buttonPingAtCam;
            mapDeleteSelects[i].loadSandBoxMapManager = loadSandBoxMapManager;
            mapDeleteSelects[i].confirmPopUp = deleteConfirmPopUp;
            mapDeleteSelects[i].index = i;
            // LoadSandBoxMapManager needs public fields map1..map9 and map1Name..map9Name, or
            // GetField returns null and SetValue throws.
            typeof(LoadSandBoxMapManager).GetField("map" + (i + 1)).SetValue(loadSandBoxMapManager, mapPlates[i]);
            typeof(LoadSandBoxMapManager).GetField("map" + (i + 1) + "Name").SetValue(loadSandBoxMapManager, mapNames[i]);
        }
        pageInfo = text("PageInfo", loadMapPopUp.transform, "");
        loadSandBoxMapManager.pageInfo = pageInfo;
        nextPageButton = child("NextPage", loadMapPopUp.transform).AddComponent<LoadSandBoxMapPageChange>();
        nextPageButton.buttonPingAtCam = buttonPingAtCam;
        nextPageButton.loadSandBoxMapManager = loadSandBoxMapManager;
        // One component type serves both page buttons; nextPage picks the direction.
        nextPageButton.nextPage = true;
        previousPageButton = child("PreviousPage", loadMapPopUp.transform).AddComponent<LoadSandBoxMapPageChange>();
        previousPageButton.buttonPingAtCam = buttonPingAtCam;
        previousPageButton.loadSandBoxMapManager = loadSandBoxMapManager;
        previousPageButton.nextPage = false;

        exitConfirmPopUp = inactive("ExitConfirmPopUp", mainMenuPart.transform);
        // Two objects are named ExitButton: this one shows the confirm pop-up, and the one inside
        // the pop-up leaves the map.
        exitMapButton = opener("ExitButton", mainMenuPart.transform, exitConfirmPopUp);
        sandBoxExitButton = child("ExitButton", exitConfirmPopUp.transform).AddComponent<SandBoxExitButton>();
        sandBoxExitButton.buttonPingAtCam = buttonPingAtCam;
        sandBoxExitButton.confirmPopUp = exitConfirmPopUp;
        sandBoxExitButton.mainMenuPart = mainMenuPart;
        // The exit button gets the blocker and fader, both shared with other parts.
        sandBoxExitButton.blockerForAllButton = blockerForAllButton;
        sandBoxExitButton.phaderAnimator = phaderAnimator;
    }

    void buildCustomBattle()
    {
        GameObject initObject = child("SandBoxCustomBattleInit", canvas.transform);
        sandBoxBattleInit = initObject.AddComponent<SandBoxCustomBattleInit>();
        sandBoxBattleInit.player = player;
        sandBoxBattleInit.phaderAnimator = phaderAnimator;
        // The init also gets the player and the fader.
        sandBoxBattleInit.battleStartMusic = new AudioClip();
        string[] shown = { "roboticPartsExtraMenu", "playerWepAnimPrefabs", "workshopWepAnimPrefabs", "animalsExtraMenu",
            "attachableWeaponsExtraMenu", "unitCreatorExtraMenu",
            "weaponsGroups", "buildingsGroups", "landscapeGroups", "groupsBackground", "groupsCloserOnLostFocus",
            "bigAnimalsGroups", "ancientAnimals", "alienAnimals", "undoButton", "redoButton", "infoButton", "infoPart" };
        string[] hidden = { "clearPlayerUnitsButton", "groupsBackgroundCustomBattle", "groupsCloserOnLostFocusCustomBattle",
            "tutorialTextPopUp" };
        // Names in shown become active children of canvas, and names in hidden become inactive
        // ones.
        foreach (string name in shown)
        {
            customBattleParts[name] = child(name, canvas.transform);
        }
        foreach (string name in hidden)
        {
            customBattleParts[name] = inactive(name, canvas.transform);
        }
        // These entries replace the loop's same-named undoButton and redoButton objects in the
        // dictionary, so the init gets the real history buttons.
        customBattleParts["mainMenuButton"] = mainMenuButton.gameObject;
        customBattleParts["settingsButton"] = settingsButton.gameObject;
        customBattleParts["undoButton"] = undoButton.gameObject;
        customBattleParts["redoButton"] = redoButton.gameObject;
        customBattleParts["teamButton"] = teamButton.gameObject;
        // The tutorial pop-up gets an OK button, then a Content, MaxBackImage and Text chain for
        // its message.
        closer(customBattleParts["tutorialTextPopUp"]);
        Transform tutorialText = child("Content", customBattleParts["tutorialTextPopUp"].transform).transform;
        tutorialText = child("MaxBackImage", tutorialText).transform;
        text("Text", tutorialText, "");
        // A team 1 clear button added to a hidden part, with weaponItems set here; its mainScript
        // comes in wireMainScript.
        TeamClear clearPlayerUnits = customBattleParts["clearPlayerUnitsButton"].AddComponent<TeamClear>();
        clearPlayerUnits.buttonPingAtCam = buttonPingAtCam;
        clearPlayerUnits.team = 1;
        clearPlayerUnits.weapons = weaponItems;
        // Each key is also the name of the init field that receives its object.
        foreach (KeyValuePair<string, GameObject> part in customBattleParts)
        {
            typeof(SandBoxCustomBattleInit).GetField(part.Key).SetValue(sandBoxBattleInit, part.Value);
        }
    }

    void wireMainScript()
    {
        // Runs after every part exists, so each reference below is already set.
        mainScript.battleMusicScript = battleMusicScript;
        mainScript.natureMusicScript = natureMusicScript;
        mainScript.unitSelector = unitSelector;
        mainScript.animals = animals;
        mainScript.landscapeItems = landscapeItems;
        mainScript.buildingBlockItems = buildingBlockItems;
        mainScript.weaponItems = weaponItems;
        mainScript.spawnedItems = spawnedItems;
        mainScript.teamStatsAnimator = teamStatsAnimator;
        mainScript.prefabsManager = prefabsManager;
        mainScript.team1SelectButton = team1SelectButton;
        mainScript.landscapeManager = landscapeManager;
        mainScript.lightingManager = lightingManager;
        mainScript.unitsLockManager = unitsLockManager;
        mainScript.limitsBox = limitsBox;
        mainScript.windEffectScript = windEffectScript;
        mainScript.teamStats = teamStats;
        mainScript.unitGroupText = unitGroupText;
        mainScript.sandBoxBattleInit = sandBoxBattleInit;
        mainScript.player = player;

        // These parts point back at the main script, which also holds some of them.
        landscapeManager.mainScript = mainScript;
        lightingManager.mainScript = mainScript;
        unitsLockManager.mainScript = mainScript;
        windEffectScript.mainScript = mainScript;
        cameraSettingsPopUp.mainScript = mainScript;
        unitPlacer.mainScript = mainScript;
        buildingPrefabUnpacker.mainScript = mainScript;
        weaponisedAnimalPrefabUnpacker.mainScript = mainScript;
        sandBoxBattleInit.mainScript = mainScript;
        foreach (TeamSelectButton select in teamSelectButtons) select.mainScript = mainScript;
        foreach (TeamClear clear in teamClearButtons)
        {
            clear.mainScript = mainScript;
            clear.weapons = weaponItems;
        }
        // Finds the TeamClear that buildCustomBattle added to this part.
        customBattleParts["clearPlayerUnitsButton"].GetComponent<TeamClear>().mainScript = mainScript;
        undoButton.mainScript = mainScript;
        redoButton.mainScript = mainScript;
        newMapButton.mainScript = mainScript;
        saveMapButton.mainScript = mainScript;
        saveMapAsButton.mainScript = mainScript;
        saveMapConfirm.mainScript = mainScript;
        loadSandBoxMapManager.mainScript = mainScript;
    }

    public UnitIcon unitIcon(int prefabIndex)
    {
        // Returns the first icon with that prefab index, or null if none has it, as List.Find
        // does.
        return unitIcons.Find(icon => icon.unitPrefabIndex == prefabIndex);
    }

    public UnitGroupSelect unitGroupOf(int prefabIndex)
    {
        // Matches on the icon's parent, since buildPlacing parents each icon under its group
        // object. It calls unitIcon once per entry and throws NullReferenceException if that unit
        // has no icon.
        return unitGroupSelects.Find(select => select.unitGroup.transform == unitIcon(prefabIndex).transform.parent);
    }

    // ---- plain builders

    // A root object, inactive until wake().
    public GameObject root(string name)
    {
        // Inactive from the start; its place in roots is its wake order.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    // A button that shows a part, or hides it when shown.
    public ActivateButton opener(string name, Transform parent, GameObject toActivate)
    {
        // Every opener shares the scene's click.
        ActivateButton button = child(name, parent).AddComponent<ActivateButton>();
        button.buttonPingAtCam = buttonPingAtCam;
        button.toActivate = toActivate;
        return button;
    }

    // A button that shows one part and hides another (either may be null).
    public TransitionButton2 transition(string name, Transform parent, GameObject toActivate, GameObject toDeactivate)
    {
        // Either part may be null; closer passes null to show nothing.
        TransitionButton2 button = child(name, parent).AddComponent<TransitionButton2>();
        button.buttonPingAtCam = buttonPingAtCam;
        button.toActivate = toActivate;
        button.toDeactivate = toDeactivate;
        return button;
    }

    // A pop-up's OK button (or the No, Cancel or Back that leaves it without acting), which closes it.
    public TransitionButton2 closer(GameObject popUp, string name = "OKButton")
    {
        // Default name OKButton; the pop-up is hidden and nothing is shown.
        return transition(name, popUp.transform, null, popUp);
    }

    // A field whose end of edit runs its validator (as the scene wires it).
    public static InputField field(string name, Transform parent, UnityAction validate, string value = "")
    {
        // Static, so it has no link to any scene's fields.
        InputField f = ui<InputField>(name, parent);
        // The starting text is set before the listener is added.
        f.text = value;
        // The edited string is dropped, so the validator takes no argument.
        f.onEndEdit.AddListener(text => validate());
        return f;
    }}
