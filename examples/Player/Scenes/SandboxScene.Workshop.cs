/*
 * Builds the sandbox's Steam and Workshop parts in code: a SteamManager held by SteamMaster, the
 * community maps pop-up, the workshop building and weaponised animal lists inside the custom
 * battle parts, and the upload pop-up with its three pages. buildWorkshopParts is the entry.
 * Within buildUploadPopUp, the content object must exist before the tabs that parent to it, and
 * the progress pop-up and uploader must exist before the pages that are handed them. Page scripts
 * receive their plates through reflection on numbered public fields, so the plate counts here must
 * match those fields.
 */
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

// The "Sandbox" scene's Steam Workshop parts, in their plainest form:
// - Steam: SteamMaster switches the Steam stand-in (SteamManager) on, as in the main menu;
// - community maps (a pop-up opened from the sandbox's main menu part): CommunityMapsManager lists the maps of the
//   subscribed workshop items on 9 plates; a plate's button opens its map as an editable sandbox;
// - workshop prefabs: WorkshopPrefabsManager (building prefabs, under the buildings group) and a WepAnimPrefabsUIManager
//   with isWorkshopUIManager (weaponised animals, under the workshop prefabs part a custom battle hides), 8 icons each
//   (BuildingPrefabUnitIcon with workshopPrefab / WeaponisedAnimalPrefabIcon with isWorkshopPrefab) handing the prefab to
//   the scene's unpackers;
// - the upload pop-up (opened from the sandbox's main menu part): SteamWorkshopPopUp with its three tabs and pages (the player's maps, building prefabs and
//   weaponised animals, each plate a Button selecting it), the details pop-ups (name and the required description), the
//   map's picture pop-up, and the progress pop-up (SteamUploadProgressPopUp) that WorkshopUploader gives the outcome to.
// The pages stay outside the pop-up's content, which the map page hides while the picture is taken.
public partial class SandboxScene
{
    public SteamMaster steamMaster;
    public SteamManager steamManager;

    // Community maps.
    public ActivateButton communityMapsButton;
    public GameObject communityMapsPopUp;
    public CommunityMapsManager communityMaps;
    public GameObject[] communityMapPlates;
    public Text[] communityMapNames;
    public RawImage[] communityMapImages;
    public Button[] communityMapOpenButtons;
    public Text communityMapsPageInfo;
    public GameObject noSubscriptionsMessage;
    public Button communityMapsNextPage, communityMapsPreviousPage;

    // Workshop prefabs.
    public WorkshopPrefabsManager workshopPrefabsManager;
    public BuildingPrefabUnitIcon[] workshopPrefabIcons;
    public Text[] workshopPrefabNames;
    public RawImage[] workshopPrefabImages;
    public Text workshopPrefabsPageInfo;
    public Button workshopPrefabsNextPage, workshopPrefabsPreviousPage;
    public WepAnimPrefabsUIManager workshopWepAnimPrefabsUIManager;
    public WeaponisedAnimalPrefabIcon[] workshopWepAnimPrefabIcons;
    public Text[] workshopWepAnimPrefabNames;
    public RawImage[] workshopWepAnimPrefabImages;
    public Text workshopWepAnimPrefabsPageInfo;
    public Button workshopWepAnimPrefabsNextPage, workshopWepAnimPrefabsPreviousPage;

    // Upload.
    public GameObject steamWorkshopPopUpObject;
    public SteamWorkshopPopUp steamWorkshopPopUp;
    public GameObject steamWorkshopPopUpContent;
    public Button uploadMapsTab, uploadPrefabsTab, uploadWepAnimPrefabsTab, workshopLegalButton;
    public ActivateButton steamWorkshopButton;
    public SteamWorkshopPopUpMaps uploadMaps;
    public Button[] uploadMapButtons;
    public GameObject newMapDetailsPopUp;
    public InputField uploadMapName, uploadMapDescription;
    public Button newMapDetailsProceedButton;
    public GameObject mapIconSavePopUp;
    public Button submitMapButton;
    public SteamWorkshopPopUpPrefabs uploadPrefabs;
    public Button[] uploadPrefabButtons;
    public GameObject newPrefabDetailsPopUp;
    public InputField uploadPrefabName, uploadPrefabDescription;
    public Button submitPrefabButton;
    public SteamWorkshopPopUpWepAnimPrefabs uploadWepAnimPrefabs;
    public Button[] uploadWepAnimPrefabButtons;
    public GameObject newWepAnimPrefabDetailsPopUp;
    public InputField uploadWepAnimPrefabName, uploadWepAnimPrefabDescription;
    public Button submitWepAnimPrefabButton;
    public GameObject submittingToWorkshopPopUp;
    public SteamUploadProgressPopUp uploadProgressPopUp;
    public Text uploadResultText;
    public Button uploadOkButton, termsOfServiceButton;
    public WorkshopUploader workshopUploader;

    partial void buildWorkshopParts()
    {
        GameObject steam = root("SteamMaster");
        // Added to the same root as SteamMaster, and switched off at once.
        steamManager = steam.AddComponent<SteamManager>();
        // Disabled right after AddComponent, so its Start and Update wait until something enables
        // it. SteamMaster is handed the reference for that.
        steamManager.enabled = false;
        steamMaster = steam.AddComponent<SteamMaster>();
        steamMaster.steamManagerScript = steamManager;

        buildCommunityMaps();
        // Needs the custom battle parts to be built first, since both parents are looked up by
        // key.
        buildWorkshopPrefabs(customBattleParts["buildingsGroups"].transform, customBattleParts["workshopWepAnimPrefabs"].transform);
        buildUploadPopUp();
    }

    void buildCommunityMaps()
    {
        communityMapsPopUp = inactive("CommunityMapsPopUp", canvas.transform);
        communityMaps = communityMapsPopUp.AddComponent<CommunityMapsManager>();
        communityMaps.buttonPingAtCam = buttonPingAtCam;
        // The pop-up's parent is the main menu part, and the button that opens it is placed in
        // that same part.
        communityMaps.parentPopUp = mainMenuPart;
        communityMaps.communityMapsPopUp = communityMapsPopUp;
        communityMaps.mainScript = mainScript;
        communityMaps.blockerForAllButton = blockerForAllButton;
        communityMaps.loadingScreen = loadingScreen;
        communityMaps.phaderAnimator = phaderAnimator;
        communityMapsButton = child("CommunityMapsButton", mainMenuPart.transform).AddComponent<ActivateButton>();
        communityMapsButton.buttonPingAtCam = buttonPingAtCam;
        communityMapsButton.toActivate = communityMapsPopUp;

        // Each plate's open button calls loadMapAsEditableSandbox on this manager, so a plate
        // opens its map for editing.
        communityMapOpenButtons = communityPlates(communityMapsPopUp.transform, communityMaps, communityMaps.loadMapAsEditableSandbox,
            out communityMapPlates, out communityMapNames, out communityMapImages);
        // The page arrows call the manager's next and previous page loaders, and the returned
        // label is handed to the manager as pageInfo.
        communityMapsPageInfo = pageControls(communityMapsPopUp.transform, communityMaps.loadNextPage, communityMaps.loadPreviousPage,
            out communityMapsNextPage, out communityMapsPreviousPage);
        communityMaps.pageInfo = communityMapsPageInfo;
        noSubscriptionsMessage = inactive("NoSubscriptionsMessage", communityMapsPopUp.transform);
        communityMaps.noSubsMessage = noSubscriptionsMessage;
        // The message gets a closer of its own, so it can be dismissed without closing the pop-up.
        closer(noSubscriptionsMessage);
    }

    void buildWorkshopPrefabs(Transform buildingsGroup, Transform wepAnimPrefabsPart)
    {
        // The building list sits inside the buildings group, and the animal list below sits inside
        // the workshop animal part.
        GameObject list = child("WorkshopPrefabs", buildingsGroup);
        workshopPrefabsManager = list.AddComponent<WorkshopPrefabsManager>();
        workshopPrefabsManager.buttonPingAtCam = buttonPingAtCam;
        // Passes true, as the animal list does. The names and pictures come back through out
        // arrays kept on the scene.
        workshopPrefabIcons = buildingPrefabIconList(list.transform, workshopPrefabsManager, true,
            out workshopPrefabNames, out workshopPrefabImages);
        workshopPrefabsPageInfo = pageControls(list.transform, workshopPrefabsManager.loadNextPage, workshopPrefabsManager.loadPreviousPage,
            out workshopPrefabsNextPage, out workshopPrefabsPreviousPage);
        workshopPrefabsManager.pageInfo = workshopPrefabsPageInfo;

        GameObject animals = child("WorkshopWepAnimPrefabs", wepAnimPrefabsPart);
        workshopWepAnimPrefabsUIManager = animals.AddComponent<WepAnimPrefabsUIManager>();
        workshopWepAnimPrefabsUIManager.buttonPingAtCam = buttonPingAtCam;
        // Marks this manager as the workshop one, apart from any other WepAnimPrefabsUIManager.
        workshopWepAnimPrefabsUIManager.isWorkshopUIManager = true;
        workshopWepAnimPrefabIcons = wepAnimPrefabIconList(animals.transform, workshopWepAnimPrefabsUIManager, true,
            out workshopWepAnimPrefabNames, out workshopWepAnimPrefabImages);
        workshopWepAnimPrefabsPageInfo = pageControls(animals.transform, workshopWepAnimPrefabsUIManager.loadNextPage,
            workshopWepAnimPrefabsUIManager.loadPreviousPage, out workshopWepAnimPrefabsNextPage, out workshopWepAnimPrefabsPreviousPage);
        workshopWepAnimPrefabsUIManager.pageInfo = workshopWepAnimPrefabsPageInfo;
    }

    void buildUploadPopUp()
    {
        steamWorkshopPopUpObject = inactive("SteamWorkshopPopUp", canvas.transform);
        Transform popUp = steamWorkshopPopUpObject.transform;
        steamWorkshopPopUp = steamWorkshopPopUpObject.AddComponent<SteamWorkshopPopUp>();
        steamWorkshopPopUp.buttonPingAtCam = buttonPingAtCam;
        steamWorkshopButton = child("SteamWorkshopButton", mainMenuPart.transform).AddComponent<ActivateButton>();
        steamWorkshopButton.buttonPingAtCam = buttonPingAtCam;
        steamWorkshopButton.toActivate = steamWorkshopPopUpObject;

        // Created before the tabs, because tab() parents every tab to this object.
        steamWorkshopPopUpContent = child("Content", popUp);
        // The out argument writes the tab's new Animator straight into the pop-up's matching
        // animator field.
        uploadMapsTab = tab("MapsTab", out steamWorkshopPopUp.mapsButtonAnimator);
        uploadMapsTab.onClick.AddListener(steamWorkshopPopUp.switchToMaps);
        uploadPrefabsTab = tab("BuildingPrefabsTab", out steamWorkshopPopUp.buildingPrefabsButtonAnimator);
        uploadPrefabsTab.onClick.AddListener(steamWorkshopPopUp.switchToPrefabs);
        uploadWepAnimPrefabsTab = tab("WepAnimPrefabsTab", out steamWorkshopPopUp.wepAnimPrefabsButtonAnimator);
        uploadWepAnimPrefabsTab.onClick.AddListener(steamWorkshopPopUp.switchToWepAnimPrefabs);
        workshopLegalButton = ui<Button>("LegalAgreement", steamWorkshopPopUpContent.transform);
        // The legal button and the terms button in the progress pop-up share redirectToLegal.
        workshopLegalButton.onClick.AddListener(steamWorkshopPopUp.redirectToLegal);

        // The progress pop-up, which the uploader tells the outcome.
        submittingToWorkshopPopUp = inactive("SubmittingToWorkshopPopUp", popUp);
        uploadProgressPopUp = submittingToWorkshopPopUp.AddComponent<SteamUploadProgressPopUp>();
        uploadProgressPopUp.buttonPingAtCam = buttonPingAtCam;
        // The progress pop-up is handed the content object that sits beside it under the pop-up
        // root.
        uploadProgressPopUp.steamWorkshopPopUpContent = steamWorkshopPopUpContent;
        uploadProgressPopUp.popUp = submittingToWorkshopPopUp;
        uploadProgressPopUp.animationIcon = child("AnimationIcon", submittingToWorkshopPopUp.transform);
        uploadProgressPopUp.uploadingText = child("UploadingText", submittingToWorkshopPopUp.transform);
        uploadOkButton = ui<Button>("OkButton", submittingToWorkshopPopUp.transform);
        uploadOkButton.onClick.AddListener(uploadProgressPopUp.okButtonClick);
        // The OK button and the terms button are handed over as GameObjects, not as Buttons.
        uploadProgressPopUp.okButton = uploadOkButton.gameObject;
        termsOfServiceButton = ui<Button>("TermsOfServiceButton", submittingToWorkshopPopUp.transform);
        termsOfServiceButton.onClick.AddListener(steamWorkshopPopUp.redirectToLegal);
        uploadProgressPopUp.termsOfServiceButton = termsOfServiceButton.gameObject;
        uploadResultText = text("ResultText", submittingToWorkshopPopUp.transform, "");
        uploadProgressPopUp.resultText = uploadResultText;

        // Made after the progress pop-up so that it can be linked at once. The uploader reports
        // the outcome to that pop-up.
        workshopUploader = child("WorkshopUploader", popUp).AddComponent<WorkshopUploader>();
        workshopUploader.uploadProgressPopUp = uploadProgressPopUp;

        // The pages come last because each one reads workshopUploader and
        // submittingToWorkshopPopUp, which are set above.
        buildUploadMaps(popUp);
        buildUploadPrefabs(popUp);
        buildUploadWepAnimPrefabs(popUp);
    }

    Button tab(string name, out Animator animator)
    {
        // Parents to steamWorkshopPopUpContent, so it may be called only after that field is set.
        Button button = ui<Button>(name, steamWorkshopPopUpContent.transform);
        animator = button.gameObject.AddComponent<Animator>();
        return button;
    }

    void buildUploadMaps(Transform popUp)
    {
        // The page is a child of the pop-up root, not of the content, and starts hidden until a
        // tab switches to it.
        GameObject page = inactive("Maps", popUp);
        steamWorkshopPopUp.maps = page;
        uploadMaps = page.AddComponent<SteamWorkshopPopUpMaps>();
        uploadMaps.buttonPingAtCam = buttonPingAtCam;
        uploadMaps.mainScript = mainScript;
        uploadMaps.workshopUploader = workshopUploader;
        uploadMaps.steamWorkshopPopUpContent = steamWorkshopPopUpContent;
        uploadMaps.submittingToWorkshopPopUp = submittingToWorkshopPopUp;
        uploadMapButtons = new Button[9];
        // Nine plates, to match SteamWorkshopPopUpMaps' fields map1 to map9. Map plates carry only
        // a name text, with no picture.
        for (int i = 0; i < 9; i++)
        {
            // A per-iteration copy for the listener. Plate 2 calls selectMapToBeUploaded(2) and
            // fills fields map3 and map3Name.
            int plate = i;
            GameObject mapPlate = child("Map" + (i + 1), page.transform);
            uploadMapButtons[i] = mapPlate.AddComponent<Button>();
            uploadMapButtons[i].onClick.AddListener(() => uploadMaps.selectMapToBeUploaded(plate));
            // GetField finds only public fields, so a missing or renamed field makes it return
            // null and SetValue then throws.
            typeof(SteamWorkshopPopUpMaps).GetField("map" + (i + 1)).SetValue(uploadMaps, mapPlate);
            typeof(SteamWorkshopPopUpMaps).GetField("map" + (i + 1) + "Name").SetValue(uploadMaps, text("Name", mapPlate.transform, ""));
        }
        // The page arrows are discarded; only the label is kept.
        uploadMaps.pageInfo = pageControls(page.transform, uploadMaps.loadNextPage, uploadMaps.loadPreviousPage, out _, out _);

        newMapDetailsPopUp = detailsPopUp("NewMapDetailsPopUp", page.transform, out uploadMapName, out uploadMapDescription);
        uploadMaps.mapName = uploadMapName;
        uploadMaps.mapDescription = uploadMapDescription;
        uploadMaps.newMapDetailsPopUp = newMapDetailsPopUp;
        // A map goes through two steps: the details pop-up has this proceed button, and the submit
        // button sits on the picture pop-up. The prefab pages put submit on the details pop-up
        // itself.
        newMapDetailsProceedButton = ui<Button>("ProceedButton", newMapDetailsPopUp.transform);
        newMapDetailsProceedButton.onClick.AddListener(uploadMaps.newMapDetailsProceed);

        mapIconSavePopUp = inactive("MapIconSavePopUp", page.transform);
        uploadMaps.mapIconSavePopUp = mapIconSavePopUp;
        submitMapButton = ui<Button>("SubmitButton", mapIconSavePopUp.transform);
        submitMapButton.onClick.AddListener(uploadMaps.submitMapToWorkshop);
    }

    void buildUploadPrefabs(Transform popUp)
    {
        GameObject page = inactive("BuildingPrefabs", popUp);
        steamWorkshopPopUp.buildingPrefabs = page;
        uploadPrefabs = page.AddComponent<SteamWorkshopPopUpPrefabs>();
        uploadPrefabs.buttonPingAtCam = buttonPingAtCam;
        uploadPrefabs.workshopUploader = workshopUploader;
        uploadPrefabs.submittingToWorkshopPopUp = submittingToWorkshopPopUp;
        // Plates go through the shared builder with field prefix "prefab", so the script must hold
        // prefab1 to prefab12.
        uploadPrefabButtons = uploadPrefabPlates(page.transform, uploadPrefabs, "prefab", uploadPrefabs.selectPrefabToBeUploaded);
        uploadPrefabs.pageInfo = pageControls(page.transform, uploadPrefabs.loadNextPage, uploadPrefabs.loadPreviousPage, out _, out _);

        newPrefabDetailsPopUp = detailsPopUp("NewPrefabDetailsPopUp", page.transform, out uploadPrefabName, out uploadPrefabDescription);
        uploadPrefabs.prefabName = uploadPrefabName;
        uploadPrefabs.prefabDescription = uploadPrefabDescription;
        uploadPrefabs.newPrefabDetailsPopUp = newPrefabDetailsPopUp;
        submitPrefabButton = ui<Button>("SubmitButton", newPrefabDetailsPopUp.transform);
        submitPrefabButton.onClick.AddListener(uploadPrefabs.submitPrefabToWorkshop);
    }

    void buildUploadWepAnimPrefabs(Transform popUp)
    {
        GameObject page = inactive("WepAnimPrefabs", popUp);
        steamWorkshopPopUp.wepAnimPrefabs = page;
        uploadWepAnimPrefabs = page.AddComponent<SteamWorkshopPopUpWepAnimPrefabs>();
        uploadWepAnimPrefabs.buttonPingAtCam = buttonPingAtCam;
        uploadWepAnimPrefabs.workshopUploader = workshopUploader;
        uploadWepAnimPrefabs.submittingToWorkshopPopUp = submittingToWorkshopPopUp;
        // Same builder with prefix "prefabIcon", so this script must hold prefabIcon1 to
        // prefabIcon12.
        uploadWepAnimPrefabButtons = uploadPrefabPlates(page.transform, uploadWepAnimPrefabs, "prefabIcon",
            uploadWepAnimPrefabs.selectPrefabToBeUploaded);
        uploadWepAnimPrefabs.pageInfo = pageControls(page.transform, uploadWepAnimPrefabs.loadNextPage,
            uploadWepAnimPrefabs.loadPreviousPage, out _, out _);

        newWepAnimPrefabDetailsPopUp = detailsPopUp("NewWepAnimPrefabDetailsPopUp", page.transform,
            out uploadWepAnimPrefabName, out uploadWepAnimPrefabDescription);
        uploadWepAnimPrefabs.prefabName = uploadWepAnimPrefabName;
        uploadWepAnimPrefabs.prefabDescription = uploadWepAnimPrefabDescription;
        uploadWepAnimPrefabs.newPrefabDetailsPopUp = newWepAnimPrefabDetailsPopUp;
        submitWepAnimPrefabButton = ui<Button>("SubmitButton", newWepAnimPrefabDetailsPopUp.transform);
        submitWepAnimPrefabButton.onClick.AddListener(uploadWepAnimPrefabs.submitPrefabToWorkshop);
    }

    // A prefab page's 12 plates, each a Button selecting it, with its name and picture, handed to the page's script (its
    // fields <plateField>1..12, prefabName1..12 and prefabImage1..12).
    Button[] uploadPrefabPlates(Transform page, MonoBehaviour script, string plateField, System.Action<int> select)
    {
        // Twelve plates per page; the script must declare all twelve of each numbered field.
        Button[] buttons = new Button[12];
        for (int i = 0; i < 12; i++)
        {
            // A per-iteration copy, so plate 0 calls select(0) and fills fields <plateField>1,
            // prefabName1 and prefabImage1.
            int plate = i;
            GameObject prefabPlate = child("Prefab" + (i + 1), page);
            buttons[i] = prefabPlate.AddComponent<Button>();
            buttons[i].onClick.AddListener(() => select(plate));
            // GetType() gives the runtime type, so one builder serves either page script. GetField
            // finds only public fields and returns null for a missing one, which makes SetValue
            // throw.
            script.GetType().GetField(plateField + (i + 1)).SetValue(script, prefabPlate);
            script.GetType().GetField("prefabName" + (i + 1)).SetValue(script, text("Name", prefabPlate.transform, ""));
            script.GetType().GetField("prefabImage" + (i + 1)).SetValue(script, ui<RawImage>("Image", prefabPlate.transform));
        }
        return buttons;
    }

    // The details an upload asks for: a name and the required description, with a Back to the page's list.
    GameObject detailsPopUp(string name, Transform page, out InputField nameField, out InputField description)
    {
        GameObject popUp = inactive(name, page);
        // closer adds the Back button that leaves the details and returns to the page's list.
        closer(popUp, "BackButton");
        // Both fields are returned through out parameters so the caller can hand them to its page
        // script.
        nameField = ui<InputField>("Name", popUp.transform);
        description = ui<InputField>("Description", popUp.transform);
        return popUp;
    }
}
