/*
 * Drives the sandbox scene through its menu buttons to check that a named map is written to a file
 * under the persistent data path, appears in the load list, loads back identical, and is deleted
 * only after a confirmation. The tests mix UI clicks with direct calls to SandboxMainScript and
 * SandBoxMapPersister, so a file written one way is read back the other way. describe flattens a
 * map into one string, so a save-then-load round trip is checked with a single equality. Most
 * tests end by asserting that no exception was logged during the run.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Saving the sandbox map to a file, listing and loading it back, deleting it, and starting a new one.
public class SandboxMapFilesTests : GameTest
{
    // A tree placed where the player clicks on the ground.
    void placeTree(Vector3 where)
    {
        // Clicking the tree icon arms placement for the next ground click, and each placed tree
        // becomes one child under landscapeItems, which later asserts count.
        click(scene.treeIcon);
        clickAt(where);
    }

    /// <summary>
    /// Map files sit directly in the persistent data path with a fixed prefix before the name, so
    /// the name m1 gives SandBoxMap_m1; existence checks on this path show whether save and delete
    /// really touched disk.
    /// </summary>
    string mapFile(string name) { return Path.Combine(Application.persistentDataPath, "SandBoxMap_" + name); }

    static string describe(SandBoxMap map)
    {
        // The four record lists are joined in a fixed order, and each record contributes its
        // prefab index, position, rotation, team and props; props are sorted by key so dictionary
        // order cannot make two equal maps compare unequal.
        IEnumerable<string> records = map.animals.Concat(map.buildingParts).Concat(map.landscapeItems).Concat(map.weaponItems)
            .Select(r => r.unitPrefabIndex + "@" + r.getPosition() + r.getQuaternion() + "t" + r.getTeam()
                + string.Join(",", r.props.OrderBy(p => p.Key)));
        // The map name and map-level props are included too, so the round trip also covers
        // settings such as the budget limit.
        return map.mapName + "|" + string.Join(",", map.props.OrderBy(p => p.Key)) + "|" + string.Join(";", records);
    }

    [Fact]
    public void SavedMapIsListedLoadedBackAsItWasAndDeleted()
    {
        open();
        placeTree(new Vector3(0f, 0f, 0f));
        placeTree(new Vector3(-5f, 0f, 6f));
        // The budget is set straight on the main script so the load step can check that it comes
        // back as the limits box text.
        scene.mainScript.setPlayerBudgetLimit(500);

        click(scene.mainMenuButton);
        // A map that was never named opens the save-as pop-up instead of writing at once.
        click(scene.saveMapButton);
        Assert.True(scene.saveMapAsPopUp.activeSelf);
        scene.mapNameInput.text = "m1";
        click(scene.saveMapAsButton);
        Assert.True(File.Exists(mapFile("m1")));
        Assert.True(scene.mapSavedPopUp.activeSelf);
        // Snapshot taken right after saving, so the loaded map can be compared with exactly what
        // went to disk.
        string saved = describe(scene.mainScript.getSandBoxMap());

        closePopUp(scene.mapSavedPopUp);
        click(scene.mainMenuButton);
        // A new map clears the placed items and takes a fixed default name, so the later load is
        // shown to really restore the trees.
        click(scene.newMapButton);
        Assert.Equal(0, scene.landscapeItems.childCount);
        Assert.Equal("EmptyMap177799", scene.mainScript.getSandBoxMap().mapName);

        click(scene.mainMenuButton);
        click(scene.loadMapButton);
        // With one file on disk only the first plate is filled and the pager reads page 1 of 1.
        Assert.Equal("m1", scene.mapNames[0].text);
        Assert.False(scene.mapPlates[1].activeSelf);
        Assert.Equal("1/1", scene.pageInfo.text);
        click(scene.mapLoadSelects[0]);
        Assert.False(scene.loadMapPopUp.activeSelf);
        Assert.Equal(2, scene.landscapeItems.childCount);
        Assert.Equal(saved, describe(scene.mainScript.getSandBoxMap()));
        Assert.Equal("500", scene.limitsBox.costLimitText.text);

        click(scene.mainMenuButton);
        click(scene.loadMapButton);
        // The first delete click only opens a confirmation; closing it cancels, leaving both the
        // file and its plate.
        click(scene.mapDeleteSelects[0]);
        closePopUp(scene.deleteConfirmPopUp);
        Assert.True(File.Exists(mapFile("m1")));
        Assert.Equal("m1", scene.mapNames[0].text);
        click(scene.mapDeleteSelects[0]);
        Assert.True(scene.deleteConfirmPopUp.activeSelf);
        // Only the confirm button removes the file, after which the list refreshes and the first
        // plate is hidden.
        click(scene.mapDeleteConfirm);
        Assert.False(File.Exists(mapFile("m1")));
        Assert.False(scene.mapPlates[0].activeSelf);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void SavingUnderATakenNameAsksFirstThenOverwrites()
    {
        open();
        placeTree(new Vector3(0f, 0f, 0f));
        placeTree(new Vector3(-5f, 0f, 6f));
        // The main script names the map m1 and the persister writes it, so a two-tree file exists
        // before the UI tries the same name.
        scene.mainScript.saveMap("m1");
        SandBoxMapPersister.saveMap(scene.mainScript.getSandBoxMap());

        // The new map holds one tree and has no name yet, so Save As is the path taken.
        scene.mainScript.createNewMap();
        placeTree(new Vector3(3f, 0f, -2f));
        click(scene.mainMenuButton);
        click(scene.saveAsButton);
        scene.mapNameInput.text = "m1";
        click(scene.saveMapAsButton);
        // A taken name stops the save and asks first; until confirmed the file still holds the
        // two-tree map.
        Assert.True(scene.mapNameAlreadyExistsPopUp.activeSelf);
        Assert.False(scene.mapSavedPopUp.activeSelf);
        Assert.Equal(2, SandBoxMapPersister.loadMaps()["m1"].landscapeItems.Count);

        // Confirming overwrites, so the file now holds the single tree of the new map.
        click(scene.saveMapConfirm);
        Assert.False(scene.mapNameAlreadyExistsPopUp.activeSelf);
        Assert.True(scene.mapSavedPopUp.activeSelf);
        Assert.Single(SandBoxMapPersister.loadMaps()["m1"].landscapeItems);

        // The map now has a name: Save writes it at once.
        placeTree(new Vector3(-8f, 0f, 0f));
        closePopUp(scene.mapSavedPopUp);
        click(scene.mainMenuButton);
        click(scene.saveMapButton);
        Assert.True(scene.mapSavedPopUp.activeSelf);
        Assert.False(scene.saveMapAsPopUp.activeSelf);
        // Two items: the tree written by the overwrite plus the one placed after it, saved with no
        // name prompt.
        Assert.Equal(2, SandBoxMapPersister.loadMaps()["m1"].landscapeItems.Count);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData("m1", true)]
    [InlineData("m10", false)]
    public void AMapNameIsTakenOnlyByAMapOfExactlyThatName(string name, bool taken)
    {
        // Only m1 exists; m10 shares its prefix but must not count as taken, so the check compares
        // whole names.
        SandBoxMapPersister.saveMap(new SandBoxMap("m1"));
        Assert.Equal(taken, SandBoxMapPersister.doesMapNameAlreadyExist(name));
    }

    [Fact]
    public void TheLoadListShowsNineMapsAPageSortedByName()
    {
        // Ten maps, map01 to map10; zero padding makes name order match number order.
        for (int i = 1; i <= 10; i++)
        {
            SandBoxMapPersister.saveMap(new SandBoxMap("map" + i.ToString("00")));
        }
        open();
        click(scene.mainMenuButton);
        click(scene.loadMapButton);
        // Nine plates fit a page, so ten maps need two pages and map10 is alone on page 2.
        Assert.Equal("1/2", scene.pageInfo.text);
        Assert.Equal("map01", scene.mapNames[0].text);
        Assert.Equal("map09", scene.mapNames[8].text);

        click(scene.nextPageButton);
        Assert.Equal("2/2", scene.pageInfo.text);
        Assert.Equal("map10", scene.mapNames[0].text);
        Assert.False(scene.mapPlates[1].activeSelf);
        // Next on the last page stays there rather than wrapping.
        click(scene.nextPageButton);
        Assert.Equal("2/2", scene.pageInfo.text);

        click(scene.mapLoadSelects[0]);
        Assert.Equal("map10", scene.mainScript.getSandBoxMap().mapName);

        click(scene.mainMenuButton);
        click(scene.loadMapButton);
        // Reopening the list starts again at page 1, and Previous on the first page stays put.
        Assert.Equal("1/2", scene.pageInfo.text);
        click(scene.previousPageButton);
        Assert.Equal("1/2", scene.pageInfo.text);
        Assert.Empty(exceptions);
    }
}
