/*
 * Builds the objects and components for the player's building prefabs and weaponised animal
 * prefabs when the scene is set up, and links them by field assignment and onClick listeners.
 * buildPrefabParts first makes the two highlight objects and then builds each side in turn. Each
 * side makes its pop-ups inactive under the canvas, then adds the create button, the naming step,
 * the list manager, the saving manager, the shared delete confirmation, eight icons with their
 * delete buttons, and the page arrows. Both sides share namingProceed, and their icon lists share
 * prefabIcons, which fills the list manager's numbered fields by reflection.
 */
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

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
    /// <summary>
    /// Eight entries filled by prefabIcons: entry i is the icon on child Prefab(i+1), and it goes
    /// with buildingPrefabNames[i], buildingPrefabImages[i] and buildingPrefabDeleteButtons[i].
    /// </summary>
    public BuildingPrefabUnitIcon[] buildingPrefabIcons;
    public Text[] buildingPrefabNames;
    public RawImage[] buildingPrefabImages;
    public Text buildingPrefabsPageInfo;
    /// <summary>
    /// pageControls wires these to playerPrefabsManager.loadNextPage and loadPreviousPage.
    /// </summary>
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
    /// <summary>
    /// This is also a BuildingPrefabNamingProceed, because namingProceed adds the same component to
    /// both name pop-ups.
    /// </summary>
    public BuildingPrefabNamingProceed wepAnimPrefabNamingProceed;
    public GameObject wepAnimPrefabImageSnapPopUp;
    public Button wepAnimPrefabSaveButton;
    public GameObject wepAnimPrefabSavedPopUp;
    public WeaponisedAnimalPrefabManager wepAnimPrefabManager;
    public WepAnimPrefabsUIManager wepAnimPrefabsUIManager;
    /// <summary>
    /// Sized and indexed like buildingPrefabIcons, with its names, images and delete buttons
    /// matched on the same index.
    /// </summary>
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
        // Must run before the two build methods: the icon lists copy buildingPrefabHighlightPrefab
        // and wepAnimPrefabHighlightPrefab into each icon, which would otherwise get null.
        registerPrefabHighlights();
        buildBuildingPrefabs(customBattleParts["buildingsGroups"].transform);
        // The animal create button is placed under the first transform and the animal prefab list
        // under the second.
        buildWepAnimPrefabs(customBattleParts["unitCreatorExtraMenu"].transform,
            customBattleParts["playerWepAnimPrefabs"].transform);
    }

    // The highlights UnitPlacer copies while a prefab is being placed (prefabs: nothing of theirs runs).
    void registerPrefabHighlights()
    {
        buildingPrefabHighlightPrefab = new GameObject("BuildingPrefabHighlight");
        Resources.Register("Scene/BuildingPrefabHighlight", buildingPrefabHighlightPrefab);
        BoxCollider box = buildingPrefabHighlightPrefab.AddComponent<BoxCollider>();
        // As a trigger, the box reports overlaps through Unity's trigger events without pushing
        // other colliders.
        box.isTrigger = true;
        UnitPlacementMarker marker = buildingPrefabHighlightPrefab.AddComponent<UnitPlacementMarker>();
        marker.blueHighlight = child("Blue", buildingPrefabHighlightPrefab.transform);
        marker.redHighlight = child("Red", buildingPrefabHighlightPrefab.transform);
        // BuildingPrefabHighlight gets the same Blue and Red children as the marker, so both
        // components act on one pair of objects.
        BuildingPrefabHighlight highlight = buildingPrefabHighlightPrefab.AddComponent<BuildingPrefabHighlight>();
        highlight.boxCollider = box;
        highlight.blue = marker.blueHighlight.transform;
        highlight.red = marker.redHighlight.transform;

        wepAnimPrefabHighlightPrefab = new GameObject("WepAnimPrefabHighlight");
        Resources.Register("Scene/WepAnimPrefabHighlight", wepAnimPrefabHighlightPrefab);
        // The animal highlight has only the trigger box and the marker, with no component like
        // BuildingPrefabHighlight.
        wepAnimPrefabHighlightPrefab.AddComponent<BoxCollider>().isTrigger = true;
        UnitPlacementMarker animalMarker = wepAnimPrefabHighlightPrefab.AddComponent<UnitPlacementMarker>();
        animalMarker.blueHighlight = child("Blue", wepAnimPrefabHighlightPrefab.transform);
        animalMarker.redHighlight = child("Red", wepAnimPrefabHighlightPrefab.transform);
    }

    void buildBuildingPrefabs(Transform group)
    {
        // Each pop-up starts inactive under the canvas and is shown later by the components given
        // it below.
        noBuildingBlocksPopUp = inactive("NoBuildingBlocksPopUp", canvas.transform);
        buildingPrefabNamePopUp = inactive("BuildingPrefabNamePopUp", canvas.transform);
        buildingPrefabNameField = ui<InputField>("Name", buildingPrefabNamePopUp.transform);
        buildingPrefabIconSavePopUp = inactive("BuildingPrefabIconSavePopUp", canvas.transform);
        buildingPrefabSavedPopUp = inactive("BuildingPrefabSavedPopUp", canvas.transform);
        closer(noBuildingBlocksPopUp);
        closer(buildingPrefabSavedPopUp);
        // Only the name pop-up and the delete confirm pop-up pass closer the name of a button.
        closer(buildingPrefabNamePopUp, "CancelButton");

        // The create button gets buildingBlockItems along with both pop-ups it may open.
        createBuildingPrefabButton = child("CreateBuildingPrefabButton", group).AddComponent<CreateBuildingPrefabButton>();
        createBuildingPrefabButton.buttonPingAtCam = buttonPingAtCam;
        createBuildingPrefabButton.buildingBlockItems = buildingBlockItems;
        createBuildingPrefabButton.noBuildingBlocksPopUp = noBuildingBlocksPopUp;
        createBuildingPrefabButton.prefabNamePopUp = buildingPrefabNamePopUp;

        // The name typed here stays in buildingPrefabNameField, which buildingPrefabManager later
        // reads as its nameField.
        buildingPrefabNamingProceed = namingProceed(buildingPrefabNamePopUp, buildingPrefabNameField, buildingPrefabIconSavePopUp);

        // The list and its manager are made before buildingPrefabManager, because that manager and
        // the delete confirm both keep a reference to playerPrefabsManager.
        GameObject list = child("PlayerPrefabs", group);
        playerPrefabsManager = list.AddComponent<PlayerPrefabsManager>();
        playerPrefabsManager.buttonPingAtCam = buttonPingAtCam;

        // This manager is placed under the canvas, not the buildings group, and unlike the animal
        // manager it is also given mainScript.
        buildingPrefabManager = child("BuildingPrefabManager", canvas.transform).AddComponent<BuildingPrefabManager>();
        buildingPrefabManager.buttonPingAtCam = buttonPingAtCam;
        buildingPrefabManager.mainscript = mainScript;
        buildingPrefabManager.playerPrefabsManager = playerPrefabsManager;
        buildingPrefabManager.nameField = buildingPrefabNameField;
        buildingPrefabManager.prefabIconSavePopUp = buildingPrefabIconSavePopUp;
        buildingPrefabManager.prefabSavedPopUp = buildingPrefabSavedPopUp;
        buildingPrefabSaveButton = ui<Button>("SaveButton", buildingPrefabIconSavePopUp.transform);
        // The save button is found inside the picture pop-up, so saving starts from the pop-up
        // that the Proceed button opens.
        buildingPrefabSaveButton.onClick.AddListener(buildingPrefabManager.createBuildingPrefab);

        buildingPrefabDeleteConfirmPopUp = inactive("PrefabDeleteConfirmPopUp", canvas.transform);
        // One confirm pop-up is shared by all eight delete buttons, and each of them holds it as
        // deleteConfirmPopUp.
        buildingPrefabDeleteConfirm = child("ConfirmButton", buildingPrefabDeleteConfirmPopUp.transform).AddComponent<PlayerPrefabDeleteConfirm>();
        buildingPrefabDeleteConfirm.buttonPingAtCam = buttonPingAtCam;
        buildingPrefabDeleteConfirm.playerPrefabsManager = playerPrefabsManager;
        buildingPrefabDeleteConfirm.deleteConfirmPopUp = buildingPrefabDeleteConfirmPopUp;
        closer(buildingPrefabDeleteConfirmPopUp, "NoButton");

        // Passing false marks these icons as the player's own: workshopPrefab is false and
        // userCreatedPrefab is true.
        buildingPrefabIcons = buildingPrefabIconList(list.transform, playerPrefabsManager, false,
            out buildingPrefabNames, out buildingPrefabImages);
        buildingPrefabDeleteButtons = new PlayerPrefabDeleteButton[8];
        // The bound of 8 matches the arrays prefabIcons returns. index is zero-based while the
        // icon objects are numbered from 1, so the delete button under Prefab3 has index 2.
        for (int i = 0; i < 8; i++)
        {
            PlayerPrefabDeleteButton delete = child("Delete", buildingPrefabIcons[i].transform).AddComponent<PlayerPrefabDeleteButton>();
            delete.buttonPingAtCam = buttonPingAtCam;
            delete.index = i;
            delete.deleteConfirmPopUp = buildingPrefabDeleteConfirmPopUp;
            buildingPrefabDeleteButtons[i] = delete;
        }
        // pageControls returns the page Text it made, which is then handed to the manager as
        // pageInfo, and the two arrow buttons come back through out parameters.
        buildingPrefabsPageInfo = pageControls(list.transform, playerPrefabsManager.loadNextPage, playerPrefabsManager.loadPreviousPage,
            out buildingPrefabsNextPage, out buildingPrefabsPreviousPage);
        playerPrefabsManager.pageInfo = buildingPrefabsPageInfo;
    }

    void buildWepAnimPrefabs(Transform creatorMenu, Transform prefabsPart)
    {
        makeSureOneAnimalPopUp = inactive("MakeSureOneAnimalPopUp", canvas.transform);
        wepAnimPrefabNamePopUp = inactive("WepAnimPrefabNamePopUp", canvas.transform);
        wepAnimPrefabNameField = ui<InputField>("Name", wepAnimPrefabNamePopUp.transform);
        wepAnimPrefabImageSnapPopUp = inactive("WepAnimPrefabImageSnapPopUp", canvas.transform);
        wepAnimPrefabSavedPopUp = inactive("WepAnimPrefabSavedPopUp", canvas.transform);
        closer(makeSureOneAnimalPopUp);
        closer(wepAnimPrefabSavedPopUp);
        closer(wepAnimPrefabNamePopUp, "CancelButton");

        // The create button sits in the unit creator menu, apart from the list that lives under
        // the prefab part.
        createWepAnimPrefabButton = child("CreateWepAnimPrefabButton", creatorMenu).AddComponent<CreateWeaponisedAnimPrefabButton>();
        createWepAnimPrefabButton.buttonPingAtCam = buttonPingAtCam;
        createWepAnimPrefabButton.prefabNamingPopUp = wepAnimPrefabNamePopUp;
        createWepAnimPrefabButton.makeSureOneAnimalPopUp = makeSureOneAnimalPopUp;

        // Proceed hides the name pop-up and shows the picture pop-up whose save button is wired
        // below.
        wepAnimPrefabNamingProceed = namingProceed(wepAnimPrefabNamePopUp, wepAnimPrefabNameField, wepAnimPrefabImageSnapPopUp);

        GameObject list = child("PlayerWepAnimPrefabs", prefabsPart);
        wepAnimPrefabsUIManager = list.AddComponent<WepAnimPrefabsUIManager>();
        wepAnimPrefabsUIManager.buttonPingAtCam = buttonPingAtCam;
        // False marks this as the player's list, which matches the false passed to
        // wepAnimPrefabIconList below.
        wepAnimPrefabsUIManager.isWorkshopUIManager = false;

        // Unlike buildingPrefabManager this one gets no mainScript; it reads the name from
        // wepAnimPrefabNameField and holds wepAnimPrefabsUIManager.
        wepAnimPrefabManager = child("WeaponisedAnimalPrefabManager", canvas.transform).AddComponent<WeaponisedAnimalPrefabManager>();
        wepAnimPrefabManager.buttonPingAtCam = buttonPingAtCam;
        wepAnimPrefabManager.wepAnimPrefabsUIManager = wepAnimPrefabsUIManager;
        wepAnimPrefabManager.nameField = wepAnimPrefabNameField;
        wepAnimPrefabManager.prefabImageSnapPopUp = wepAnimPrefabImageSnapPopUp;
        wepAnimPrefabManager.prefabSavedPopUp = wepAnimPrefabSavedPopUp;
        wepAnimPrefabSaveButton = ui<Button>("SaveButton", wepAnimPrefabImageSnapPopUp.transform);
        // Saving starts from the picture pop-up reached through wepAnimPrefabNamingProceed.
        wepAnimPrefabSaveButton.onClick.AddListener(wepAnimPrefabManager.createWepAnimPrefab);

        wepAnimPrefabDeleteConfirmPopUp = inactive("WepAnimPrefabDeleteConfirmPopUp", canvas.transform);
        // The confirm holds the UI manager and its own pop-up, and all eight delete buttons below
        // share that pop-up.
        wepAnimPrefabDeleteConfirm = child("ConfirmButton", wepAnimPrefabDeleteConfirmPopUp.transform).AddComponent<WepAnimPrefabDeleteConfirm>();
        wepAnimPrefabDeleteConfirm.buttonPingAtCam = buttonPingAtCam;
        wepAnimPrefabDeleteConfirm.wepAnimPrefabsUIManager = wepAnimPrefabsUIManager;
        wepAnimPrefabDeleteConfirm.deleteConfirmPopUp = wepAnimPrefabDeleteConfirmPopUp;
        closer(wepAnimPrefabDeleteConfirmPopUp, "NoButton");

        // Animal icons use the field prefix prefabIcon, so wepAnimPrefabsUIManager is filled
        // through prefabIcon1 to prefabIcon8.
        wepAnimPrefabIcons = wepAnimPrefabIconList(list.transform, wepAnimPrefabsUIManager, false,
            out wepAnimPrefabNames, out wepAnimPrefabImages);
        wepAnimPrefabDeleteButtons = new WepAnimPrefabDeleteButton[8];
        // As on the building side, delete button i sits under icon Prefab(i+1) with a zero-based
        // index.
        for (int i = 0; i < 8; i++)
        {
            WepAnimPrefabDeleteButton delete = child("Delete", wepAnimPrefabIcons[i].transform).AddComponent<WepAnimPrefabDeleteButton>();
            delete.buttonPingAtCam = buttonPingAtCam;
            delete.index = i;
            delete.deleteConfirmPopUp = wepAnimPrefabDeleteConfirmPopUp;
            wepAnimPrefabDeleteButtons[i] = delete;
        }
        wepAnimPrefabsPageInfo = pageControls(list.transform, wepAnimPrefabsUIManager.loadNextPage, wepAnimPrefabsUIManager.loadPreviousPage,
            out wepAnimPrefabsNextPage, out wepAnimPrefabsPreviousPage);
        // Set after pageControls returns, since the Text only exists once that call has built it.
        wepAnimPrefabsUIManager.pageInfo = wepAnimPrefabsPageInfo;
    }

    // The name pop-up's button: on to the picture pop-up once a name is typed.
    BuildingPrefabNamingProceed namingProceed(GameObject namePopUp, InputField nameField, GameObject picturePopUp)
    {
        // The component goes on the name pop-up's ProceedButton child. toDeactivate and toActivate
        // are the two pop-ups it swaps, and the caller keeps the returned component in its own
        // field.
        BuildingPrefabNamingProceed proceed = child("ProceedButton", namePopUp.transform).AddComponent<BuildingPrefabNamingProceed>();
        proceed.buttonPingAtCam = buttonPingAtCam;
        proceed.nameField = nameField;
        proceed.toActivate = picturePopUp;
        proceed.toDeactivate = namePopUp;
        return proceed;
    }

    // ---- the prefab lists (the player's here, the workshop's in SandboxScene.Workshop.cs): 8 icons each

    // A list's building prefab icons: each hands its prefab to the scene's BuildingPrefabUnpacker and its highlight to
    // UnitPlacer; a workshop prefab's or a player's own.
    BuildingPrefabUnitIcon[] buildingPrefabIconList(Transform list, MonoBehaviour manager, bool workshop,
        out Text[] names, out RawImage[] images)
    {
        // Building icons use the field prefix prefab, so the manager is filled through prefab1 to
        // prefab8.
        BuildingPrefabUnitIcon[] icons = prefabIcons<BuildingPrefabUnitIcon>(list, manager, "prefab", out names, out images);
        foreach (BuildingPrefabUnitIcon icon in icons)
        {
            icon.buttonPingAtCam = buttonPingAtCam;
            icon.unitPlacer = unitPlacer;
            icon.buildingPrefabUnpacker = buildingPrefabUnpacker;
            icon.buildingPrefabHighlight = buildingPrefabHighlightPrefab;
            // The two flags are always set as opposites, so each icon is marked as either a
            // workshop prefab or a user-created one.
            icon.workshopPrefab = workshop;
            icon.userCreatedPrefab = !workshop;
        }
        return icons;
    }

    // A list's weaponised animal prefab icons: each hands its prefab to the scene's WeaponisedAnimalPrefabUnpacker and its
    // highlight to UnitPlacer.
    WeaponisedAnimalPrefabIcon[] wepAnimPrefabIconList(Transform list, WepAnimPrefabsUIManager manager, bool workshop,
        out Text[] names, out RawImage[] images)
    {
        // The manager is typed WepAnimPrefabsUIManager here but passed on as a MonoBehaviour, so
        // its fields are reached only by reflection.
        WeaponisedAnimalPrefabIcon[] icons = prefabIcons<WeaponisedAnimalPrefabIcon>(list, manager, "prefabIcon", out names, out images);
        foreach (WeaponisedAnimalPrefabIcon icon in icons)
        {
            icon.buttonPingAtCam = buttonPingAtCam;
            icon.unitPlacer = unitPlacer;
            icon.prefabUnpacker = weaponisedAnimalPrefabUnpacker;
            icon.wepAnimPrefabHighlight = wepAnimPrefabHighlightPrefab;
            icon.isWorkshopPrefab = workshop;
        }
        return icons;
    }

    // The icons themselves: each with its animator, its name and its picture, handed to the list's manager (its fields
    // <iconField>1..8, prefabName1..8 and prefabImage1..8).
    T[] prefabIcons<T>(Transform list, MonoBehaviour manager, string iconField, out Text[] names, out RawImage[] images)
        where T : Component
    {
        // The three arrays are sized 8, which is the count the delete button loops and the
        // numbered manager fields depend on.
        T[] icons = new T[8];
        names = new Text[8];
        images = new RawImage[8];
        for (int i = 0; i < 8; i++)
        {
            // For i = 0 this makes child Prefab1 and fills the fields named with iconField plus 1,
            // prefabName1 and prefabImage1.
            GameObject iconObject = child("Prefab" + (i + 1), list);
            iconObject.AddComponent<Animator>();
            icons[i] = iconObject.AddComponent<T>();
            names[i] = text("Name", iconObject.transform, "");
            images[i] = ui<RawImage>("Image", iconObject.transform);
            // GetField with only a name finds public fields. If the manager lacks one, it returns
            // null and SetValue throws NullReferenceException; a field whose type cannot hold the
            // value makes SetValue throw ArgumentException.
            manager.GetType().GetField(iconField + (i + 1)).SetValue(manager, icons[i]);
            manager.GetType().GetField("prefabName" + (i + 1)).SetValue(manager, names[i]);
            manager.GetType().GetField("prefabImage" + (i + 1)).SetValue(manager, images[i]);
        }
        return icons;
    }
}
