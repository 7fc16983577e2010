/*
 * Drives the workshop features end to end through the game's own menus. Helpers write map and
 * prefab files into per-item folders under the persistent data path and register them with
 * SteamUGC as items of another player. Each test then opens a scene, clicks through its pop-ups
 * and asserts on what is listed, placed or uploaded. Upload tests go the other way: the player's
 * own files, saved at the data path root, are chosen, described and submitted, and a success comes
 * back as a subscribed item with its tag. resetSteam runs around every test, so an account flag
 * one test turns off cannot reach the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The Steam Workshop: maps and prefabs of the subscribed items listed and used (community maps, workshop prefabs), and the
// player's own maps and prefabs uploaded. Steam's part (an item subscribed, the account's state) is played through the
// workshop stand-in (SteamUGC), which keeps its items under the test's own data folder.
public class WorkshopTests : GameTest, IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so resetting here gives every test the accepting
    /// account state whatever ran before it.
    /// </summary>
    public WorkshopTests()
    {
        resetSteam();
    }

    /// <summary>
    /// The account state is reset before the inherited teardown runs, so a flag a test changed,
    /// such as steamEnabled off or a tiny quota, does not carry over.
    /// </summary>
    void IDisposable.Dispose()
    {
        resetSteam();
        Dispose();
    }

    static void resetSteam()
    {
        // Each flag that AnUploadSteamRefusesShowsWhy turns off is set back to the state in which
        // an upload goes through; a quota of long.MaxValue is never exceeded by any file written
        // here.
        SteamUGC.loggedOn = true;
        SteamUGC.serviceAvailable = true;
        SteamUGC.workshopLegalAgreementAccepted = true;
        SteamUGC.storageQuota = long.MaxValue;
        SteamMaster.steamEnabled = true;
        // Engine.Reset ends the objects without their OnDestroy: Steam is off until a scene's SteamManager is enabled.
        typeof(SteamManager).GetProperty("Initialized").SetValue(null, false);
    }

    // ---- Steam's part and the files others made

    static string folder(string name)
    {
        // Each item gets its own content folder under Authors. CreateDirectory does nothing when
        // the folder exists, so a repeated name reuses it.
        string path = Path.Combine(Application.persistentDataPath, "Authors", name);
        Directory.CreateDirectory(path);
        return path;
    }

    static string picture(string path)
    {
        // The picture is a blank 64x40 JPG; only its presence matters, since the listings and the
        // upload check that a texture or preview file exists. The path is returned so calls can
        // nest.
        File.WriteAllBytes(path, new Texture2D(64, 40).EncodeToJPG());
        return path;
    }

    // Another player's item, subscribed: its files and preview handed to the workshop.
    static void subscribe(ItemTag tag, string title, string contentFolder)
    {
        ulong item;
        bool legal;
        // The legal flag CreateItem hands back is not used here; the agreement state is driven
        // through workshopLegalAgreementAccepted instead.
        SteamUGC.CreateItem(out item, out legal);
        // The description is empty and the item carries one tag. The preview is written beside the
        // content folder rather than in it: for "Arena", Authors/Arena/../Arena.jpg is
        // Authors/Arena.jpg. Items submitted this way are then listed by GetSubscribedItems, as
        // the upload tests rely on.
        SteamUGC.SubmitItemUpdate(item, title, "", contentFolder, picture(Path.Combine(contentFolder, "..", title + ".jpg")), new[] { tag.getName() });
    }

    // A map as SandBoxMapPersister writes it, with a tree on it.
    static string mapFile(string dir, string name)
    {
        SandBoxMap map = new SandBoxMap(name);
        // The map holds a single landscape record at (3, 0, 4); the tests that load it expect
        // exactly one landscape child at that position.
        map.landscapeItems.Add(new SandBoxMap.MapUnitRecord(2000, new Vector3(3f, 0f, 4f), Quaternion.identity, new Dictionary<int, int>(), 0));
        string path = Path.Combine(dir, SandBoxMapPersister.MAP_PREFIX + name);
        SandBoxMapPersister.saveMap(map, path);
        return path;
    }

    static void subscribeMap(string name)
    {
        // The folder, the map file and the item title all share the map's name, so the listings
        // show that name.
        string dir = folder(name);
        mapFile(dir, name);
        subscribe(ItemTag.MAP, name, dir);
    }

    static void write(string path, object prefab)
    {
        // CreateNew throws when the file already exists, so each prefab name can be written once
        // per folder.
        using (FileStream file = File.Open(path, FileMode.CreateNew))
        {
            new BinaryFormatter().Serialize(file, prefab);
        }
        // The prefab's picture is saved next to it under the manager's image suffix. This gives
        // the prefab two files, which is why the prefab upload test counts two in the upload
        // folder.
        picture(path + BuildingPrefabManager.IMAGE_SUFFIX);
    }

    // A building prefab of one wooden block, as BuildingPrefabManager saves it (with its picture).
    static string buildingPrefabFile(string dir, string name)
    {
        // The block and the Vector3 handed to BuildingPrefab are the same point, (5, 0, 5).
        // Placing the prefab at (10, 0, 10) is expected to land the block within half a unit of
        // the click.
        SandBoxMap.MapUnitRecord block = new SandBoxMap.MapUnitRecord(SandboxScene.WOOD_BLOCK, new Vector3(5f, 0f, 5f), Quaternion.identity, new Dictionary<int, int>(), 0);
        string path = Path.Combine(dir, BuildingPrefabManager.PREFAB_PREFIX + name + "_2024-1-1-1-1");
        write(path, new BuildingPrefab(name, new List<SandBoxMap.MapUnitRecord> { block }, new Vector3(5f, 0f, 5f), 0.5f, 0.5f, 0.5f));
        return path;
    }

    // A weaponised animal prefab of a piranha, as WeaponisedAnimalPrefabManager saves it (with its picture).
    static string wepAnimPrefabFile(string dir, string name)
    {
        // The piranha record sits at the origin, so a placed fish ends up where its icon is
        // placed.
        SandBoxMap.MapUnitRecord fish = new SandBoxMap.MapUnitRecord(UnitPrefabs.PIRANHA, Vector3.zero, Quaternion.identity, new Dictionary<int, int>(), 1);
        string path = Path.Combine(dir, WeaponisedAnimalPrefabManager.PREFAB_PREFIX + name + "_2024-1-1-1-1");
        write(path, new WeaponisedAnimalPrefab(name, fish));
        return path;
    }

    // ---- community maps

    [Fact]
    public void ACommunityMapIsListedInTheMainMenuAndPlayedAsACustomBattle()
    {
        subscribeMap("Arena");
        MainMenuScene menu = OpenMainMenu();
        watchExceptions();

        click(menu.communityBattlesButton);
        Assert.True(menu.communityMaps.isActiveAndEnabled);
        // With one subscription, only the first plate is filled and the second stays hidden.
        Assert.Equal("Arena", menu.communityMapNames[0].text);
        Assert.NotNull(menu.communityMapImages[0].texture);
        Assert.False(menu.communityMapPlates[1].activeSelf);
        Assert.Equal("1/1", menu.communityMapsPageInfo.text);
        Assert.False(menu.noSubscriptionsMessage.activeSelf);

        click(menu.communityMapPlayButtons[0]);
        // Half a second lets the scene switch finish before the active scene is checked.
        // menuToShowOnReturn makes a return to the main menu reopen the community battles list.
        Engine.RunSeconds(0.5f);
        Assert.Equal("Sandbox", SceneManager.GetActiveScene().name);
        Assert.Equal(OnReturnToMainMenuScript.MENU_TO_SHOW.COMMUNITY_BATTLES, OnReturnToMainMenuScript.menuToShowOnReturn);
        Engine.RunSeconds(1f);
        // The sandbox was reached through the menu rather than open(), so the scene reference is
        // taken afresh.
        scene = SandboxScene.current;
        Assert.True(SandBoxCustomBattleInit.IS_CUSTOM_BATTLE());
        Assert.Equal("Arena", scene.mainScript.getSandBoxMap().mapName);
        // The single landscape child is the tree written by mapFile.
        Assert.Equal(1, scene.landscapeItems.childCount);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ACommunityMapOpensInTheSandboxAsAnEditableMap()
    {
        subscribeMap("Arena");
        open();

        click(scene.mainMenuButton);
        click(scene.communityMapsButton);
        Assert.Equal("Arena", scene.communityMapNames[0].text);
        click(scene.communityMapOpenButtons[0]);
        // One frame is enough for the chosen map to be loaded into the editor.
        Engine.Step();

        Assert.False(scene.communityMapsPopUp.activeSelf);
        Assert.False(scene.mainMenuPart.activeSelf);
        // A map opened this way is editable rather than a custom battle.
        Assert.False(SandBoxCustomBattleInit.IS_CUSTOM_BATTLE());
        Assert.Equal("Arena", scene.mainScript.getSandBoxMap().mapName);
        Assert.Equal(1, scene.landscapeItems.childCount);
        Assert.Equal(new Vector3(3f, 0f, 4f), scene.landscapeItems.GetChild(0).position);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void CommunityMapsShowNineAPageAndAMessageWhenNoneIsSubscribed()
    {
        // Ten maps on pages of nine fill every plate on page one and leave one for page two (10 −
        // 9 = 1).
        for (int i = 1; i <= 10; i++) subscribeMap("Map" + i);
        open();

        click(scene.mainMenuButton);
        click(scene.communityMapsButton);
        Assert.False(scene.noSubscriptionsMessage.activeSelf);
        Assert.Equal("1/2", scene.communityMapsPageInfo.text);
        Assert.All(scene.communityMapPlates, plate => Assert.True(plate.activeSelf));
        click(scene.communityMapsNextPage);
        Assert.Equal("2/2", scene.communityMapsPageInfo.text);
        Assert.Equal(1, scene.communityMapPlates.Count(plate => plate.activeSelf));
        // Paging past the last page stays on it rather than wrapping.
        click(scene.communityMapsNextPage);
        Assert.Equal("2/2", scene.communityMapsPageInfo.text);
        click(scene.communityMapsPreviousPage);
        Assert.Equal("1/2", scene.communityMapsPageInfo.text);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void SubscribedMapsAreNotBroughtInWhileSteamIsOff()
    {
        subscribeMap("Arena");
        // Steam is turned off before the sandbox opens, so the subscribed map is never fetched.
        SteamMaster.steamEnabled = false;
        scene = OpenSandbox();

        click(scene.mainMenuButton);
        click(scene.communityMapsButton);
        Assert.True(scene.noSubscriptionsMessage.activeSelf);
        // The message pop-up is closed before the plates behind it are checked.
        closePopUp(scene.noSubscriptionsMessage);
        Assert.All(scene.communityMapPlates, plate => Assert.False(plate.activeSelf));
        // With no maps the page info still reads 1/1, not 1/0.
        Assert.Equal("1/1", scene.communityMapsPageInfo.text);
        // The downloader's maps folder stays empty, which shows that nothing was copied while
        // Steam was off.
        Assert.Empty(Directory.GetFiles(WorkshopDownloader.workshopMapsFolder()));
    }

    // ---- workshop prefabs

    [Fact]
    public void WorkshopPrefabsAreListedAndPlaced()
    {
        string blocks = folder("Hut");
        buildingPrefabFile(blocks, "Hut");
        subscribe(ItemTag.BUILDING_PREFAB, "Hut", blocks);
        string animal = folder("Biter");
        wepAnimPrefabFile(animal, "Biter");
        subscribe(ItemTag.WEAPONISED_ANIMAL_PREFAB, "Biter", animal);
        open();

        Assert.Equal("Hut", scene.workshopPrefabNames[0].text);
        // The icon holds the subscribed file's name, which keeps the manager's prefix and the
        // prefab's name.
        Assert.StartsWith("BUILD_PREF_Hut_", scene.workshopPrefabIcons[0].fileName);
        Assert.NotNull(scene.workshopPrefabImages[0].texture);
        Assert.False(scene.workshopPrefabIcons[1].gameObject.activeSelf);
        Assert.Equal("1/1", scene.workshopPrefabsPageInfo.text);
        Assert.Equal("Biter", scene.workshopWepAnimPrefabNames[0].text);
        Assert.False(scene.workshopWepAnimPrefabIcons[1].gameObject.activeSelf);
        Assert.Equal("1/1", scene.workshopWepAnimPrefabsPageInfo.text);

        click(scene.workshopPrefabIcons[0]);
        clickAt(new Vector3(10f, 0f, 10f));
        Assert.Equal(1, scene.buildingBlockItems.childCount);
        Vector3 block = scene.buildingBlockItems.GetChild(0).position;
        Assert.InRange(block.x, 9.5f, 10.5f);
        Assert.InRange(block.z, 9.5f, 10.5f);

        // The fish is placed on team 2 and is expected to come out on team 2.
        place(scene.workshopWepAnimPrefabIcons[0], 2, new Vector3(-10f, 0f, -10f));
        IAnimal fish = scene.animals.GetComponentInChildren<IAnimal>();
        Assert.Equal(UnitPrefabs.PIRANHA, fish.getPrefabIndex());
        Assert.Equal(2, fish.getTeam());
        Assert.InRange(fish.transform.position.x, -10.5f, -9.5f);
        Assert.Empty(exceptions);
    }

    // ---- upload

    // The sandbox open, with the player's own map "Arena" saved before, and the upload pop-up opened on its maps page.
    void openUploadPopUp()
    {
        // The map is saved at the data path root, not under Authors, so it counts as the player's
        // own map rather than a subscription.
        mapFile(Application.persistentDataPath, "Arena");
        open();
        click(scene.mainMenuButton);
        click(scene.steamWorkshopButton);
    }

    // The map chosen, a description typed, the picture taken and the map submitted.
    static void uploadMap(SandboxScene scene, string description)
    {
        // The order matters. Proceed is refused until a description is set, and the picture pop-up
        // must be open before the submit button does anything.
        click(scene.uploadMapButtons[0]);
        scene.uploadMapDescription.text = description;
        click(scene.newMapDetailsProceedButton);
        click(scene.submitMapButton);
        // A fifth of a second lets the submission finish and its result be shown.
        Engine.RunSeconds(0.2f);
    }

    [Fact]
    public void AMapIsUploadedWithItsDescriptionAndPictureAndComesBackAsACommunityMap()
    {
        openUploadPopUp();
        Assert.True(scene.uploadMaps.isActiveAndEnabled);
        Assert.True(scene.steamWorkshopPopUpContent.activeSelf);
        // The upload pop-up opens on its maps tab.
        Assert.Equal("ButtonSelected", scene.steamWorkshopPopUp.mapsButtonAnimator.currentState);

        click(scene.uploadMapButtons[0]);
        Assert.True(scene.newMapDetailsPopUp.activeSelf);
        Assert.Equal("Arena", scene.uploadMapName.text);
        // Choosing a map puts one file named after it in the upload folder.
        string[] upload = Directory.GetFiles(WorkshopUploader.fileUploadFolder()).Select(Path.GetFileName).ToArray();
        Assert.Single(upload);
        Assert.StartsWith("SandBoxMap_Arena_", upload[0]);

        // A description is required before the picture.
        click(scene.newMapDetailsProceedButton);
        // Without a description, proceed keeps the details pop-up open and never reaches the
        // picture step.
        Assert.True(scene.newMapDetailsPopUp.activeSelf);
        Assert.False(scene.mapIconSavePopUp.activeSelf);
        scene.uploadMapDescription.text = "A round arena";
        click(scene.newMapDetailsProceedButton);
        Assert.False(scene.newMapDetailsPopUp.activeSelf);
        Assert.False(scene.steamWorkshopPopUpContent.activeSelf);
        Assert.True(scene.mapIconSavePopUp.activeSelf);

        click(scene.submitMapButton);
        Engine.RunSeconds(0.2f);
        // A map's preview is only written when the map is submitted.
        Assert.True(File.Exists(WorkshopUploader.previewImageLocation()));
        Assert.True(scene.submittingToWorkshopPopUp.activeSelf);
        Assert.StartsWith("Upload successful!", scene.uploadResultText.text);
        Assert.True(scene.uploadOkButton.gameObject.activeSelf);
        Assert.False(scene.uploadProgressPopUp.uploadingText.activeSelf);
        // The uploaded item counts as subscribed and carries the "Map" tag.
        ulong item = Assert.Single(SteamUGC.GetSubscribedItems());
        Assert.Equal(new[] { "Map" }, SteamUGC.GetItemTags(item));
        Assert.NotNull(SteamUGC.GetItemPreviewFile(item));

        click(scene.uploadOkButton);
        Assert.False(scene.submittingToWorkshopPopUp.activeSelf);
        Assert.True(scene.steamWorkshopPopUpContent.activeSelf);

        // The item is subscribed: it is listed among the community maps.
        click(scene.communityMapsButton);
        Assert.Equal("Arena", scene.communityMapNames[0].text);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void APrefabIsUploadedWithItsTagOnceItHasADescription(bool weaponisedAnimal)
    {
        if (weaponisedAnimal) wepAnimPrefabFile(Application.persistentDataPath, "Biter");
        else buildingPrefabFile(Application.persistentDataPath, "Hut");
        open();
        click(scene.mainMenuButton);
        click(scene.steamWorkshopButton);
        click(weaponisedAnimal ? scene.uploadWepAnimPrefabsTab : scene.uploadPrefabsTab);
        GameObject details = weaponisedAnimal ? scene.newWepAnimPrefabDetailsPopUp : scene.newPrefabDetailsPopUp;

        click(weaponisedAnimal ? scene.uploadWepAnimPrefabButtons[0] : scene.uploadPrefabButtons[0]);
        Assert.True(details.activeSelf);
        Assert.Equal(weaponisedAnimal ? "Biter" : "Hut", (weaponisedAnimal ? scene.uploadWepAnimPrefabName : scene.uploadPrefabName).text);
        Assert.Equal(2, Directory.GetFiles(WorkshopUploader.fileUploadFolder()).Length);
        // Unlike a map, a prefab already has its preview in place once it is chosen.
        Assert.True(File.Exists(WorkshopUploader.previewImageLocation()));

        click(weaponisedAnimal ? scene.submitWepAnimPrefabButton : scene.submitPrefabButton);
        Engine.RunSeconds(0.2f);
        // Submitting with an empty description keeps the details open and sends nothing.
        Assert.True(details.activeSelf);
        Assert.Empty(SteamUGC.GetSubscribedItems());

        (weaponisedAnimal ? scene.uploadWepAnimPrefabDescription : scene.uploadPrefabDescription).text = "Mine";
        click(weaponisedAnimal ? scene.submitWepAnimPrefabButton : scene.submitPrefabButton);
        Engine.RunSeconds(0.2f);
        Assert.False(details.activeSelf);
        Assert.StartsWith("Upload successful!", scene.uploadResultText.text);
        ulong item = Assert.Single(SteamUGC.GetSubscribedItems());
        Assert.Equal(new[] { weaponisedAnimal ? "Weaponised Animal Prefab" : "Building Prefab" }, SteamUGC.GetItemTags(item));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AnUploadSteamNeverAnswersFailsAfterTwoMinutes()
    {
        openUploadPopUp();
        // The progress pop-up is shown without anything being submitted, so no answer ever
        // arrives.
        scene.submittingToWorkshopPopUp.SetActive(true);
        Assert.True(scene.uploadProgressPopUp.uploadingText.activeSelf);
        Assert.False(scene.uploadOkButton.gameObject.activeSelf);
        // Half-second frames make 119 seconds take 238 frames. The failure must not be shown by
        // 119 s and must be shown by 121 s, which pins the timeout between the two.
        Engine.frameDeltaTime = 0.5f;
        Engine.RunSeconds(119f);
        Assert.False(scene.uploadResultText.gameObject.activeSelf);
        Engine.RunSeconds(2f);
        // A timeout gives no reason, so nothing follows the prefix.
        Assert.Equal("Upload failed: ", scene.uploadResultText.text);
        Assert.True(scene.uploadOkButton.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("steamOff", "Steam not initialised")]
    [InlineData("notLoggedOn", "You have not logged in to Steam!")]
    [InlineData("unavailable", "Workshop service temporarily unavailable.")]
    [InlineData("quota", "Storage quota exceeded, delete some files first!")]
    [InlineData("legal", "You need to accept the workshop terms of service first before uploading!")]
    public void AnUploadSteamRefusesShowsWhy(string state, string message)
    {
        openUploadPopUp();
        // Each case turns off exactly one condition, and only after the pop-up is open. Disabling
        // the scene's SteamManager is what takes Steam down here.
        if (state == "steamOff") scene.steamManager.enabled = false;
        if (state == "notLoggedOn") SteamUGC.loggedOn = false;
        if (state == "unavailable") SteamUGC.serviceAvailable = false;
        // A quota of 10 is too small for the map's upload.
        if (state == "quota") SteamUGC.storageQuota = 10;
        if (state == "legal") SteamUGC.workshopLegalAgreementAccepted = false;

        uploadMap(scene, "A round arena");
        Assert.Equal(message, scene.uploadResultText.text);
        Assert.True(scene.uploadOkButton.gameObject.activeSelf);
        // The terms of service button shows only when the agreement has not been accepted.
        Assert.Equal(state == "legal", scene.termsOfServiceButton.gameObject.activeSelf);
        Assert.Empty(SteamUGC.GetSubscribedItems());
        if (state == "legal")
        {
            click(scene.termsOfServiceButton);
            // The button is expected to open the workshop legal agreement page, which is read back
            // through Application.lastOpenedURL.
            Assert.Equal("https://steamcommunity.com/sharedfiles/workshoplegalagreement", Application.lastOpenedURL);
        }
        Assert.Empty(exceptions);
    }
}
