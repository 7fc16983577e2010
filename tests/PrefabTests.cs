/*
 * Builds the player's prefabs through the sandbox editor's pop-ups, checks the files written to
 * persistentDataPath, then places the prefabs again on a new map and deletes them. filesOf lists
 * the folder's file names by prefix in sorted order. In that order a prefab's data file comes
 * before its picture file, which is why the tests expect IMAGE_SUFFIX on the second entry.
 * saveBuildingPrefab repeats the naming and saving steps so that one test can fill more than one
 * list page of 8. The theories cover an empty name, an empty map and the number of animals. The
 * paging tests check that deleting the only entry on page 2 leaves a single, full page.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The player's own prefabs: a group of building blocks, and one armed animal, saved to files with their pictures,
// listed 8 a page, placed again and deleted.
public class PrefabTests : GameTest
{
    static string[] filesOf(string prefix)
    {
        // File names are stripped of their folder before matching, so prefixes compare on names
        // alone. Sorting makes "BUILD_PREF_Tower_…" come before its picture file, which carries
        // the same start plus IMAGE_SUFFIX.
        return Directory.GetFiles(Application.persistentDataPath).Select(Path.GetFileName).Where(f => f.StartsWith(prefix)).OrderBy(f => f).ToArray();
    }

    // The building prefab's name pop-up, a name typed, then the picture pop-up's save button.
    void saveBuildingPrefab(string name)
    {
        // No checks are made here. The map must already hold a block, or the no-blocks pop-up
        // opens instead of the name pop-up.
        click(scene.createBuildingPrefabButton);
        scene.buildingPrefabNameField.text = name;
        click(scene.buildingPrefabNamingProceed);
        // The save button's handler is invoked directly, and the 0.2 s run gives the save time to
        // finish before the next step.
        scene.buildingPrefabSaveButton.onClick.Invoke();
        Engine.RunSeconds(0.2f);
    }

    [Fact]
    public void ABuildingPrefabIsSavedWithItsPictureListedPlacedAgainAndDeleted()
    {
        open();
        click(scene.woodBlockIcon);
        clickAt(Vector3.zero);
        // The second block is placed half a unit up, on top of the first, so the map holds two
        // blocks.
        clickAt(new Vector3(0f, 0.5f, 0f));
        Assert.Equal(2, scene.buildingBlockItems.childCount);

        click(scene.createBuildingPrefabButton);
        Assert.True(scene.buildingPrefabNamePopUp.activeSelf);
        scene.buildingPrefabNameField.text = "Tower";
        click(scene.buildingPrefabNamingProceed);
        Assert.False(scene.buildingPrefabNamePopUp.activeSelf);
        Assert.True(scene.buildingPrefabIconSavePopUp.activeSelf);
        scene.buildingPrefabSaveButton.onClick.Invoke();
        Engine.RunSeconds(0.2f);

        Assert.False(scene.buildingPrefabIconSavePopUp.activeSelf);
        Assert.True(scene.buildingPrefabSavedPopUp.activeSelf);
        closePopUp(scene.buildingPrefabSavedPopUp);
        string[] files = filesOf("BUILD_PREF_Tower_");
        // One prefab yields exactly two files: the data file and its picture.
        Assert.Equal(2, files.Length);
        Assert.EndsWith(BuildingPrefabManager.IMAGE_SUFFIX, files[1]);
        Assert.True(scene.buildingPrefabIcons[0].gameObject.activeSelf);
        Assert.False(scene.buildingPrefabIcons[1].gameObject.activeSelf);
        Assert.Equal("Tower", scene.buildingPrefabNames[0].text);
        // The icon keeps the data file's name, not the picture's; deleting through the icon uses
        // this name.
        Assert.Equal(files[0], scene.buildingPrefabIcons[0].fileName);
        // The saved picture is loaded back as a texture 1248 pixels wide.
        Assert.Equal(1248, scene.buildingPrefabImages[0].texture.width);
        Assert.Equal("1/1", scene.buildingPrefabsPageInfo.text);

        // On a new map, the icon hands the prefab to the placer; a click unpacks both blocks on the ground, the upper one
        // still on top.
        click(scene.mainMenuButton);
        click(scene.newMapButton);
        // One step after choosing a new map leaves no building blocks.
        Engine.Step();
        Assert.Equal(0, scene.buildingBlockItems.childCount);
        click(scene.buildingPrefabIcons[0]);
        // The click places the stack within half a unit of (10, 0, 10). The blocks keep their 0.5
        // vertical gap and their shared x.
        clickAt(new Vector3(10f, 0f, 10f));
        BuildingBlock[] blocks = scene.buildingBlockItems.GetComponentsInChildren<BuildingBlock>().OrderBy(b => b.transform.position.y).ToArray();
        Assert.Equal(2, blocks.Length);
        Assert.Equal(0f, blocks[0].transform.position.y, 3);
        Assert.Equal(0.5f, blocks[1].transform.position.y - blocks[0].transform.position.y, 3);
        Assert.Equal(blocks[0].transform.position.x, blocks[1].transform.position.x, 3);
        Assert.InRange(blocks[0].transform.position.x, 9.5f, 10.5f);
        Assert.InRange(blocks[0].transform.position.z, 9.5f, 10.5f);
        // The unpacker switches off after a single placement.
        Assert.False(scene.buildingPrefabUnpacker.enabled);
        Engine.Step();
        // The map's building parts list shows both blocks only after one more frame.
        Assert.Equal(2, scene.mainScript.getSandBoxMap().buildingParts.Count);

        // Delete: the icon's delete button asks, the confirm button deletes the file and its picture.
        click(scene.buildingPrefabDeleteButtons[0]);
        Assert.True(scene.buildingPrefabDeleteConfirmPopUp.activeSelf);
        click(scene.buildingPrefabDeleteConfirm);
        Assert.False(scene.buildingPrefabDeleteConfirmPopUp.activeSelf);
        // Both the data file and the picture are removed, leaving no file with the prefix.
        Assert.Empty(filesOf("BUILD_PREF_"));
        Assert.False(scene.buildingPrefabIcons[0].gameObject.activeSelf);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AnArmedAnimalIsSavedAsAPrefabAndPlacedForTheSelectedTeamWithItsWeapon()
    {
        open();
        place(UnitPrefabs.PIRANHA, 1, Vector3.zero);
        IAnimal piranha = IAnimal.getAnimalRegister().Single();
        // The multiplier is entered before the weapon is attached; it is read back as 2 from the
        // reloaded weapon below.
        scene.unitCreatorProperties.damageMultiplier.text = "2";
        attach(scene.piercerIcon, piranha);
        Assert.Single(piranha.rigidBodyControlScript.getAttachedWeapons());

        click(scene.createWepAnimPrefabButton);
        Assert.True(scene.wepAnimPrefabNamePopUp.activeSelf);
        scene.wepAnimPrefabNameField.text = "Spiky";
        click(scene.wepAnimPrefabNamingProceed);
        Assert.True(scene.wepAnimPrefabImageSnapPopUp.activeSelf);
        scene.wepAnimPrefabSaveButton.onClick.Invoke();
        Engine.RunSeconds(0.2f);

        Assert.True(scene.wepAnimPrefabSavedPopUp.activeSelf);
        closePopUp(scene.wepAnimPrefabSavedPopUp);
        // The name prefix ends in "_", so it matches this prefab's data file and its picture file.
        string[] files = filesOf(WeaponisedAnimalPrefabManager.PREFAB_PREFIX + "Spiky_");
        Assert.Equal(2, files.Length);
        Assert.EndsWith(WeaponisedAnimalPrefabManager.IMAGE_SUFFIX, files[1]);
        Assert.Equal("Spiky", scene.wepAnimPrefabNames[0].text);
        Assert.Equal("1/1", scene.wepAnimPrefabsPageInfo.text);

        // On a new map, team 2 places the prefab: a piranha of team 2 with the piercer and its damage multiplier.
        click(scene.mainMenuButton);
        click(scene.newMapButton);
        Engine.Step();
        // The team passed here, not the team saved with the animal, decides the copy's team.
        place(scene.wepAnimPrefabIcons[0], 2, new Vector3(10f, 0f, 10f));
        IAnimal copy = IAnimal.getAnimalRegister().Single();
        // The register holds a single, new animal, so the original went away with the old map.
        Assert.NotSame(piranha, copy);
        Assert.Equal(UnitPrefabs.PIRANHA, copy.getPrefabIndex());
        Assert.Equal(2, copy.getTeam());
        Assert.Equal(10f, copy.transform.position.x, 3);
        // The attached weapons are stored as the keys of a collection and cast to IAttachedWeapon;
        // exactly one is expected.
        IAttachedWeapon part = copy.rigidBodyControlScript.getAttachedWeapons().Keys.Cast<IAttachedWeapon>().Single();
        Assert.IsType<Piercer>(part);
        Assert.Equal(2f, part.getDamageMultiplier());
        Assert.True(part.transform.IsChildOf(copy.transform));
        Assert.False(scene.weaponisedAnimalPrefabUnpacker.enabled);

        click(scene.wepAnimPrefabDeleteButtons[0]);
        Assert.True(scene.wepAnimPrefabDeleteConfirmPopUp.activeSelf);
        click(scene.wepAnimPrefabDeleteConfirm);
        Assert.Empty(filesOf(WeaponisedAnimalPrefabManager.PREFAB_PREFIX));
        Assert.False(scene.wepAnimPrefabIcons[0].gameObject.activeSelf);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData("", false)]
    [InlineData("Tower", true)]
    public void ABuildingPrefabNeedsANameAndTheNamePopUpStartsEmpty(string name, bool proceeds)
    {
        open();
        click(scene.createBuildingPrefabButton);
        // With no blocks on the map, a pop-up replaces the name pop-up.
        Assert.True(scene.noBuildingBlocksPopUp.activeSelf);
        Assert.False(scene.buildingPrefabNamePopUp.activeSelf);
        closePopUp(scene.noBuildingBlocksPopUp);

        click(scene.woodBlockIcon);
        clickAt(Vector3.zero);
        // Text left in the field is cleared each time the name pop-up opens.
        scene.buildingPrefabNameField.text = "left over";
        click(scene.createBuildingPrefabButton);
        Assert.Equal("", scene.buildingPrefabNameField.text);
        scene.buildingPrefabNameField.text = name;
        click(scene.buildingPrefabNamingProceed);

        // An empty name keeps the name pop-up open and the picture pop-up closed. A name moves on
        // to the picture pop-up.
        Assert.Equal(!proceeds, scene.buildingPrefabNamePopUp.activeSelf);
        Assert.Equal(proceeds, scene.buildingPrefabIconSavePopUp.activeSelf);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void AWeaponisedAnimalPrefabNeedsExactlyOneAnimalOnTheMap(int animals, bool named)
    {
        open();
        for (int i = 0; i < animals; i++)
        {
            // The animals are placed 3 units apart along x.
            place(UnitPrefabs.PIRANHA, 1, new Vector3(3f * i, 0f, 0f));
        }

        click(scene.createWepAnimPrefabButton);

        Assert.Equal(named, scene.wepAnimPrefabNamePopUp.activeSelf);
        // Two animals open a warning pop-up and no name pop-up.
        Assert.Equal(!named, scene.makeSureOneAnimalPopUp.activeSelf);
        if (!named) closePopUp(scene.makeSureOneAnimalPopUp);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ThePrefabListShows8APageAndSkipsAFileItCannotRead()
    {
        open();
        Screen.SetResolution(200, 100, false);
        click(scene.woodBlockIcon);
        clickAt(Vector3.zero);
        // One block is enough for all nine saves. At 8 per page, nine prefabs make 2 pages.
        for (int i = 1; i <= 9; i++)
        {
            saveBuildingPrefab("P" + i);
        }
        // The broken file has the building prefix but is not a prefab.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "BUILD_PREF_broken_1"), "not a prefab");
        List<string> logged = new List<string>();
        Debug.logged += (kind, message) => logged.Add(message);

        // Calling init again reads the folder anew. The broken file is logged by name and skipped,
        // and the nine good prefabs load.
        scene.playerPrefabsManager.init();

        Assert.Contains(logged, m => m.StartsWith("Problem loading file") && m.EndsWith("BUILD_PREF_broken_1"));
        Assert.Equal("1/2", scene.buildingPrefabsPageInfo.text);
        // The first page shows every icon, that is, 8 prefabs.
        Assert.All(scene.buildingPrefabIcons, icon => Assert.True(icon.gameObject.activeSelf));
        scene.buildingPrefabsNextPage.onClick.Invoke();
        Assert.Equal("2/2", scene.buildingPrefabsPageInfo.text);
        Assert.True(scene.buildingPrefabIcons[0].gameObject.activeSelf);
        Assert.False(scene.buildingPrefabIcons[1].gameObject.activeSelf);
        // Next on the last page stays on 2/2.
        scene.buildingPrefabsNextPage.onClick.Invoke();
        Assert.Equal("2/2", scene.buildingPrefabsPageInfo.text);

        // Deleting the one prefab of page 2 deletes the ninth file.
        string ninth = scene.buildingPrefabIcons[0].fileName;
        click(scene.buildingPrefabDeleteButtons[0]);
        click(scene.buildingPrefabDeleteConfirm);
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, ninth)));
        // The eight remaining data files are counted without their pictures.
        Assert.Equal(8, filesOf("BUILD_PREF_P").Count(f => !f.EndsWith(BuildingPrefabManager.IMAGE_SUFFIX)));
        // With eight prefabs left, the list drops to one full page.
        Assert.Equal("1/1", scene.buildingPrefabsPageInfo.text);
        Assert.All(scene.buildingPrefabIcons, icon => Assert.True(icon.gameObject.activeSelf));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void DeletingTheOnlyArmedAnimalPrefabOfTheLastPageShowsThePageBefore()
    {
        open();
        // One piranha serves all nine saves, each of which goes through the name pop-up.
        place(UnitPrefabs.PIRANHA, 1, Vector3.zero);
        for (int i = 1; i <= 9; i++)
        {
            click(scene.createWepAnimPrefabButton);
            scene.wepAnimPrefabNameField.text = "A" + i;
            click(scene.wepAnimPrefabNamingProceed);
            scene.wepAnimPrefabSaveButton.onClick.Invoke();
            Engine.RunSeconds(0.2f);
        }
        scene.wepAnimPrefabsNextPage.onClick.Invoke();
        Assert.Equal("2/2", scene.wepAnimPrefabsPageInfo.text);

        click(scene.wepAnimPrefabDeleteButtons[0]);
        click(scene.wepAnimPrefabDeleteConfirm);

        // Emptying page 2 brings the list back to page 1, with all 8 icons shown.
        Assert.Equal("1/1", scene.wepAnimPrefabsPageInfo.text);
        Assert.All(scene.wepAnimPrefabIcons, icon => Assert.True(icon.gameObject.activeSelf));
        Assert.Empty(exceptions);
    }
}
