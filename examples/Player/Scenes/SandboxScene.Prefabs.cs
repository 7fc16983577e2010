using UnityEngine;
using UnityEngine.UI;

// The "Sandbox" scene's player-made prefabs, in their plainest form:
// - building prefabs (under the buildings group, which a custom battle hides): CreateBuildingPrefabButton opens the name
//   pop-up (or the "no blocks" pop-up), BuildingPrefabNamingProceed goes on to the picture pop-up once a name is typed,
//   whose button saves the prefab (BuildingPrefabManager); PlayerPrefabsManager lists the saved prefabs on 8 icons
//   (BuildingPrefabUnitIcon, handing the prefab to the scene's BuildingPrefabUnpacker and its highlight to UnitPlacer),
//   each with a delete button and the confirm pop-up;
// - weaponised animal prefabs (the animal prefabs under the player's prefab part, the create button under the unit
//   creator menu, both hidden by a custom battle): CreateWeaponisedAnimPrefabButton (exactly one animal on the map),
//   the name pop-up, the picture pop-up saving it (WeaponisedAnimalPrefabManager), WepAnimPrefabsUIManager with its 8
//   icons (WeaponisedAnimalPrefabIcon → WeaponisedAnimalPrefabUnpacker) and their delete buttons.
// Buttons that the scene wires to a method (the pictures' save buttons, the page arrows) are Buttons with onClick.
public partial class SandboxScene
{
    // Building prefabs.
    public GameObject buildingPrefabHighlightPrefab;
    public CreateBuildingPrefabButton createBuildingPrefabButton;
    public GameObject noBuildingBlocksPopUp;
    public GameObject buildingPrefabNamePopUp;
    public InputField buildingPrefabNameField;
    public BuildingPrefabNamingProceed buildingPrefabNamingProceed;
    public GameObject buildingPrefabIconSavePopUp;
    public Button buildingPrefabSaveButton;
    public GameObject buildingPrefabSavedPopUp;
    public BuildingPrefabManager buildingPrefabManager;
    public PlayerPrefabsManager playerPrefabsManager;
    public BuildingPrefabUnitIcon[] buildingPrefabIcons;
    public Text[] buildingPrefabNames;
    public RawImage[] buildingPrefabImages;
    public Text buildingPrefabsPageInfo;
    public Button buildingPrefabsNextPage, buildingPrefabsPreviousPage;
    public PlayerPrefabDeleteButton[] buildingPrefabDeleteButtons;
    public GameObject buildingPrefabDeleteConfirmPopUp;
    public PlayerPrefabDeleteConfirm buildingPrefabDeleteConfirm;

    // Weaponised animal prefabs.
    public GameObject wepAnimPrefabHighlightPrefab;
    public CreateWeaponisedAnimPrefabButton createWepAnimPrefabButton;
    public GameObject makeSureOneAnimalPopUp;
    public GameObject wepAnimPrefabNamePopUp;
    public InputField wepAnimPrefabNameField;
    public BuildingPrefabNamingProceed wepAnimPrefabNamingProceed;
    public GameObject wepAnimPrefabImageSnapPopUp;
    public Button wepAnimPrefabSaveButton;
    public GameObject wepAnimPrefabSavedPopUp;
    public WeaponisedAnimalPrefabManager wepAnimPrefabManager;
    public WepAnimPrefabsUIManager wepAnimPrefabsUIManager;
    public WeaponisedAnimalPrefabIcon[] wepAnimPrefabIcons;
    public Text[] wepAnimPrefabNames;
    public RawImage[] wepAnimPrefabImages;
    public Text wepAnimPrefabsPageInfo;
    public Button wepAnimPrefabsNextPage, wepAnimPrefabsPreviousPage;
    public WepAnimPrefabDeleteButton[] wepAnimPrefabDeleteButtons;
    public GameObject wepAnimPrefabDeleteConfirmPopUp;
    public WepAnimPrefabDeleteConfirm wepAnimPrefabDeleteConfirm;

    partial void buildPrefabParts()
    {
        registerPrefabHighlights();
        buildBuildingPrefabs(customBattleParts["buildingsGroups"].transform);
        buildWepAnimPrefabs(customBattleParts["unitCreatorExtraMenu"].transform,
            customBattleParts["playerWepAnimPrefabs"].transform);
    }

    // The highlights UnitPlacer copies while a prefab is being placed (prefabs: nothing of theirs runs).
    void registerPrefabHighlights()
    {
        buildingPrefabHighlightPrefab = new GameObject("BuildingPrefabHighlight");
        Resources.Register("Scene/BuildingPrefabHighlight", buildingPrefabHighlightPrefab);
        BoxCollider box = buildingPrefabHighlightPrefab.AddComponent<BoxCollider>();
        box.isTrigger = true;
        UnitPlacementMarker marker = buildingPrefabHighlightPrefab.AddComponent<UnitPlacementMarker>();
        marker.blueHighlight = child("Blue", buildingPrefabHighlightPrefab.transform);
        marker.redHighlight = child("Red", buildingPrefabHighlightPrefab.transform);
        BuildingPrefabHighlight highlight = buildingPrefabHighlightPrefab.AddComponent<BuildingPrefabHighlight>();
        highlight.boxCollider = box;
        highlight.blue = marker.blueHighlight.transform;
        highlight.red = marker.redHighlight.transform;

        wepAnimPrefabHighlightPrefab = new GameObject("WepAnimPrefabHighlight");
        Resources.Register("Scene/WepAnimPrefabHighlight", wepAnimPrefabHighlightPrefab);
        wepAnimPrefabHighlightPrefab.AddComponent<BoxCollider>().isTrigger = true;
        UnitPlacementMarker animalMarker = wepAnimPrefabHighlightPrefab.AddComponent<UnitPlacementMarker>();
        animalMarker.blueHighlight = child("Blue", wepAnimPrefabHighlightPrefab.transform);
        animalMarker.redHighlight = child("Red", wepAnimPrefabHighlightPrefab.transform);
    }

    void buildBuildingPrefabs(Transform group)
    {
        noBuildingBlocksPopUp = inactive("NoBuildingBlocksPopUp", canvas.transform);
        buildingPrefabNamePopUp = inactive("BuildingPrefabNamePopUp", canvas.transform);
        buildingPrefabNameField = ui<InputField>("Name", buildingPrefabNamePopUp.transform);
        buildingPrefabIconSavePopUp = inactive("BuildingPrefabIconSavePopUp", canvas.transform);
        buildingPrefabSavedPopUp = inactive("BuildingPrefabSavedPopUp", canvas.transform);

        createBuildingPrefabButton = child("CreateBuildingPrefabButton", group).AddComponent<CreateBuildingPrefabButton>();
        createBuildingPrefabButton.buttonPingAtCam = buttonPingAtCam;
        createBuildingPrefabButton.buildingBlockItems = buildingBlockItems;
        createBuildingPrefabButton.noBuildingBlocksPopUp = noBuildingBlocksPopUp;
        createBuildingPrefabButton.prefabNamePopUp = buildingPrefabNamePopUp;

        buildingPrefabNamingProceed = child("ProceedButton", buildingPrefabNamePopUp.transform).AddComponent<BuildingPrefabNamingProceed>();
        buildingPrefabNamingProceed.buttonPingAtCam = buttonPingAtCam;
        buildingPrefabNamingProceed.nameField = buildingPrefabNameField;
        buildingPrefabNamingProceed.toActivate = buildingPrefabIconSavePopUp;
        buildingPrefabNamingProceed.toDeactivate = buildingPrefabNamePopUp;

        GameObject list = child("PlayerPrefabs", group);
        playerPrefabsManager = list.AddComponent<PlayerPrefabsManager>();
        playerPrefabsManager.buttonPingAtCam = buttonPingAtCam;

        buildingPrefabManager = child("BuildingPrefabManager", canvas.transform).AddComponent<BuildingPrefabManager>();
        buildingPrefabManager.buttonPingAtCam = buttonPingAtCam;
        buildingPrefabManager.mainscript = mainScript;
        buildingPrefabManager.playerPrefabsManager = playerPrefabsManager;
        buildingPrefabManager.nameField = buildingPrefabNameField;
        buildingPrefabManager.prefabIconSavePopUp = buildingPrefabIconSavePopUp;
        buildingPrefabManager.prefabSavedPopUp = buildingPrefabSavedPopUp;
        buildingPrefabSaveButton = ui<Button>("SaveButton", buildingPrefabIconSavePopUp.transform);
        buildingPrefabSaveButton.onClick.AddListener(buildingPrefabManager.createBuildingPrefab);

        buildingPrefabDeleteConfirmPopUp = inactive("PrefabDeleteConfirmPopUp", canvas.transform);
        buildingPrefabDeleteConfirm = child("ConfirmButton", buildingPrefabDeleteConfirmPopUp.transform).AddComponent<PlayerPrefabDeleteConfirm>();
        buildingPrefabDeleteConfirm.buttonPingAtCam = buttonPingAtCam;
        buildingPrefabDeleteConfirm.playerPrefabsManager = playerPrefabsManager;
        buildingPrefabDeleteConfirm.deleteConfirmPopUp = buildingPrefabDeleteConfirmPopUp;

        buildingPrefabIcons = new BuildingPrefabUnitIcon[8];
        buildingPrefabNames = new Text[8];
        buildingPrefabImages = new RawImage[8];
        buildingPrefabDeleteButtons = new PlayerPrefabDeleteButton[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject iconObject = child("Prefab" + (i + 1), list.transform);
            iconObject.AddComponent<Animator>();
            BuildingPrefabUnitIcon icon = iconObject.AddComponent<BuildingPrefabUnitIcon>();
            icon.buttonPingAtCam = buttonPingAtCam;
            icon.unitPlacer = unitPlacer;
            icon.buildingPrefabUnpacker = buildingPrefabUnpacker;
            icon.buildingPrefabHighlight = buildingPrefabHighlightPrefab;
            icon.userCreatedPrefab = true;
            buildingPrefabIcons[i] = icon;
            buildingPrefabNames[i] = text("Name", iconObject.transform, "");
            buildingPrefabImages[i] = ui<RawImage>("Image", iconObject.transform);
            PlayerPrefabDeleteButton delete = child("Delete", iconObject.transform).AddComponent<PlayerPrefabDeleteButton>();
            delete.buttonPingAtCam = buttonPingAtCam;
            delete.index = i;
            delete.deleteConfirmPopUp = buildingPrefabDeleteConfirmPopUp;
            buildingPrefabDeleteButtons[i] = delete;
            typeof(PlayerPrefabsManager).GetField("prefab" + (i + 1)).SetValue(playerPrefabsManager, icon);
            typeof(PlayerPrefabsManager).GetField("prefabName" + (i + 1)).SetValue(playerPrefabsManager, buildingPrefabNames[i]);
            typeof(PlayerPrefabsManager).GetField("prefabImage" + (i + 1)).SetValue(playerPrefabsManager, buildingPrefabImages[i]);
        }
        buildingPrefabsPageInfo = text("PageInfo", list.transform, "");
        playerPrefabsManager.pageInfo = buildingPrefabsPageInfo;
        buildingPrefabsNextPage = ui<Button>("NextPage", list.transform);
        buildingPrefabsNextPage.onClick.AddListener(playerPrefabsManager.loadNextPage);
        buildingPrefabsPreviousPage = ui<Button>("PreviousPage", list.transform);
        buildingPrefabsPreviousPage.onClick.AddListener(playerPrefabsManager.loadPreviousPage);
    }

    void buildWepAnimPrefabs(Transform creatorMenu, Transform prefabsPart)
    {
        makeSureOneAnimalPopUp = inactive("MakeSureOneAnimalPopUp", canvas.transform);
        wepAnimPrefabNamePopUp = inactive("WepAnimPrefabNamePopUp", canvas.transform);
        wepAnimPrefabNameField = ui<InputField>("Name", wepAnimPrefabNamePopUp.transform);
        wepAnimPrefabImageSnapPopUp = inactive("WepAnimPrefabImageSnapPopUp", canvas.transform);
        wepAnimPrefabSavedPopUp = inactive("WepAnimPrefabSavedPopUp", canvas.transform);

        createWepAnimPrefabButton = child("CreateWepAnimPrefabButton", creatorMenu).AddComponent<CreateWeaponisedAnimPrefabButton>();
        createWepAnimPrefabButton.buttonPingAtCam = buttonPingAtCam;
        createWepAnimPrefabButton.prefabNamingPopUp = wepAnimPrefabNamePopUp;
        createWepAnimPrefabButton.makeSureOneAnimalPopUp = makeSureOneAnimalPopUp;

        wepAnimPrefabNamingProceed = child("ProceedButton", wepAnimPrefabNamePopUp.transform).AddComponent<BuildingPrefabNamingProceed>();
        wepAnimPrefabNamingProceed.buttonPingAtCam = buttonPingAtCam;
        wepAnimPrefabNamingProceed.nameField = wepAnimPrefabNameField;
        wepAnimPrefabNamingProceed.toActivate = wepAnimPrefabImageSnapPopUp;
        wepAnimPrefabNamingProceed.toDeactivate = wepAnimPrefabNamePopUp;

        GameObject list = child("PlayerWepAnimPrefabs", prefabsPart);
        wepAnimPrefabsUIManager = list.AddComponent<WepAnimPrefabsUIManager>();
        wepAnimPrefabsUIManager.buttonPingAtCam = buttonPingAtCam;
        wepAnimPrefabsUIManager.isWorkshopUIManager = false;

        wepAnimPrefabManager = child("WeaponisedAnimalPrefabManager", canvas.transform).AddComponent<WeaponisedAnimalPrefabManager>();
        wepAnimPrefabManager.buttonPingAtCam = buttonPingAtCam;
        wepAnimPrefabManager.wepAnimPrefabsUIManager = wepAnimPrefabsUIManager;
        wepAnimPrefabManager.nameField = wepAnimPrefabNameField;
        wepAnimPrefabManager.prefabImageSnapPopUp = wepAnimPrefabImageSnapPopUp;
        wepAnimPrefabManager.prefabSavedPopUp = wepAnimPrefabSavedPopUp;
        wepAnimPrefabSaveButton = ui<Button>("SaveButton", wepAnimPrefabImageSnapPopUp.transform);
        wepAnimPrefabSaveButton.onClick.AddListener(wepAnimPrefabManager.createWepAnimPrefab);

        wepAnimPrefabDeleteConfirmPopUp = inactive("WepAnimPrefabDeleteConfirmPopUp", canvas.transform);
        wepAnimPrefabDeleteConfirm = child("ConfirmButton", wepAnimPrefabDeleteConfirmPopUp.transform).AddComponent<WepAnimPrefabDeleteConfirm>();
        wepAnimPrefabDeleteConfirm.buttonPingAtCam = buttonPingAtCam;
        wepAnimPrefabDeleteConfirm.wepAnimPrefabsUIManager = wepAnimPrefabsUIManager;
        wepAnimPrefabDeleteConfirm.deleteConfirmPopUp = wepAnimPrefabDeleteConfirmPopUp;

        wepAnimPrefabIcons = new WeaponisedAnimalPrefabIcon[8];
        wepAnimPrefabNames = new Text[8];
        wepAnimPrefabImages = new RawImage[8];
        wepAnimPrefabDeleteButtons = new WepAnimPrefabDeleteButton[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject iconObject = child("Prefab" + (i + 1), list.transform);
            iconObject.AddComponent<Animator>();
            WeaponisedAnimalPrefabIcon icon = iconObject.AddComponent<WeaponisedAnimalPrefabIcon>();
            icon.buttonPingAtCam = buttonPingAtCam;
            icon.unitPlacer = unitPlacer;
            icon.prefabUnpacker = weaponisedAnimalPrefabUnpacker;
            icon.wepAnimPrefabHighlight = wepAnimPrefabHighlightPrefab;
            icon.isWorkshopPrefab = false;
            wepAnimPrefabIcons[i] = icon;
            wepAnimPrefabNames[i] = text("Name", iconObject.transform, "");
            wepAnimPrefabImages[i] = ui<RawImage>("Image", iconObject.transform);
            WepAnimPrefabDeleteButton delete = child("Delete", iconObject.transform).AddComponent<WepAnimPrefabDeleteButton>();
            delete.buttonPingAtCam = buttonPingAtCam;
            delete.index = i;
            delete.deleteConfirmPopUp = wepAnimPrefabDeleteConfirmPopUp;
            wepAnimPrefabDeleteButtons[i] = delete;
            typeof(WepAnimPrefabsUIManager).GetField("prefabIcon" + (i + 1)).SetValue(wepAnimPrefabsUIManager, icon);
            typeof(WepAnimPrefabsUIManager).GetField("prefabName" + (i + 1)).SetValue(wepAnimPrefabsUIManager, wepAnimPrefabNames[i]);
            typeof(WepAnimPrefabsUIManager).GetField("prefabImage" + (i + 1)).SetValue(wepAnimPrefabsUIManager, wepAnimPrefabImages[i]);
        }
        wepAnimPrefabsPageInfo = text("PageInfo", list.transform, "");
        wepAnimPrefabsUIManager.pageInfo = wepAnimPrefabsPageInfo;
        wepAnimPrefabsNextPage = ui<Button>("NextPage", list.transform);
        wepAnimPrefabsNextPage.onClick.AddListener(wepAnimPrefabsUIManager.loadNextPage);
        wepAnimPrefabsPreviousPage = ui<Button>("PreviousPage", list.transform);
        wepAnimPrefabsPreviousPage.onClick.AddListener(wepAnimPrefabsUIManager.loadPreviousPage);
    }
}
