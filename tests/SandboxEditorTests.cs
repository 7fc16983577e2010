/*
 * Tests for the sandbox editor itself: entering from the main menu, the camera and its settings
 * saved in the map, placing units for several teams under team 1's budget and count limits, a
 * locked skin, deleting, clearing, undo and redo, and leaving back to the menu. Most tests start
 * with open, act through clicks, key stubs and the main script, then read the team stats text, the
 * animal register and the scene hierarchy. The teams helper turns the register into a sorted team
 * list, so the checks don't depend on register order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The sandbox editor's jobs: opening it, the camera, placing units of several teams, deleting, clearing, undo/redo, leaving.
public class SandboxEditorTests : GameTest
{
    /// <summary>
    /// Sorting makes the list compare equal whatever order the units are registered in, e.g. a
    /// spider and two piranhas give {1, 2, 2}.
    /// </summary>
    static List<int> teams() { return IAnimal.getAnimalRegister().Select(a => a.getTeam()).OrderBy(t => t).ToList(); }

    [Fact]
    public void OpeningTheSandboxFromTheMainMenuStartsAnEmptyMapWithTeam1Selected()
    {
        MainMenuScene menu = OpenMainMenu();
        // Exceptions are watched only from here, since this test starts from the main menu and not
        // through open.
        watchExceptions();

        click(menu.sandboxButton);
        Engine.RunSeconds(0.5f);

        Assert.Equal("Sandbox", SceneManager.GetActiveScene().name);
        scene = SandboxScene.current;
        // A fresh sandbox is expected to start from the map named EmptyMap177799, with nothing
        // spent ($0/0).
        Assert.Equal("EmptyMap177799", scene.mainScript.getSandBoxMap().mapName);
        Assert.Equal(1, scene.mainScript.getSelectedTeam());
        Assert.Equal("TEAM 1", scene.teamButtonText.text);
        Assert.Equal("$0/0", scene.teamStats.text);
        Assert.Equal("SELECT UNITS HERE", scene.unitGroupText.text);
        Assert.Equal(new Vector3(-40f, 24.5f, 1.7f), scene.player.transform.position);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheCameraPansAndTurnsAndTheMapKeepsItsStartViewAndPanningLock()
    {
        open();
        click(scene.mapMenuButton);
        click(scene.cameraSettingsButton);
        Assert.False(scene.lockCameraField.isOn);
        Transform player = scene.player.transform;
        Vector3 start = player.position;

        // Forward ("w" by default) pans along the ground while the camera is locked; Space pans four times as fast.
        Input.SetKey("w", true);
        Engine.RunSeconds(1f);
        Input.SetKey("w", false);
        Engine.RunSeconds(1f);
        // slow is the distance covered in one second of holding plus one second of glide after
        // release.
        float slow = player.position.x - start.x;
        Assert.True(slow > 1f);
        Assert.Equal(start.y, player.position.y, 3);
        Input.SetKey("space", true);
        Input.SetKey("w", true);
        Engine.RunSeconds(1f);
        Input.SetKey("w", false);
        Engine.RunSeconds(1f);
        Input.SetKey("space", false);
        // The second run, made with Space held, must add four times slow; the check subtracts the
        // first run's slow from the total and compares to one decimal.
        Assert.Equal(4 * slow, player.position.x - start.x - slow, 1);

        // Tab frees the camera: the mouse turns it.
        Input.SetKey("tab", true);
        Engine.Step();
        Input.SetKey("tab", false);
        Assert.False(CameraRotate.isCameraLocked);
        Input.SetAxis("Mouse X", 2f);
        Engine.Step();
        Input.SetAxis("Mouse X", 0f);
        // A single frame with Mouse X at 2 is expected to leave the yaw at 96 degrees.
        Assert.Equal(96f, player.eulerAngles.y, 1);

        // The camera settings store the start view and the panning lock in the map.
        Vector3 view = player.position;
        scene.setStartViewButton.onClick.Invoke();
        Assert.True(scene.cameraPosRotSetPopUp.activeSelf);
        // The map keeps the start view as integers in thousandths: props[11] is the rounded x
        // times 1000, and props[15] the yaw, 96 degrees giving about 96000 within ±10.
        Assert.Equal(Mathf.RoundToInt(view.x * 1000), scene.mainScript.getSandBoxMap().props[11]);
        Assert.InRange(scene.mainScript.getSandBoxMap().props[15], 95990, 96010);
        scene.lockCameraField.isOn = true;
        // With the lock on, the test expects props[17] to be 0, and holding forward then leaves
        // the camera in place.
        Assert.Equal(0, scene.mainScript.getSandBoxMap().props[17]);
        Input.SetKey("w", true);
        Engine.RunSeconds(0.5f);
        Input.SetKey("w", false);
        Assert.Equal(view, player.position);

        // Loading the map brings the player back to its start view, panning still locked.
        player.position = Vector3.zero;
        CameraPanning.cameraPanningEnabled = true;
        scene.mainScript.restoreSavedMap(scene.mainScript.getSandBoxMap().getDeepCopy(), true);
        Assert.Equal(view.x, player.position.x, 2);
        Assert.Equal(view.z, player.position.z, 2);
        Assert.Equal(96f, player.eulerAngles.y, 1);
        Assert.False(CameraPanning.cameraPanningEnabled);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void UnitsArePlacedForTheSelectedTeamWithinTheTeam1Budget()
    {
        open();
        place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        // A team-1 piranha costs $12; the stats show spending and unit count for the selected team
        // only.
        Assert.Equal("$12/1", scene.teamStats.text);

        // Team 2 picks the spider, in its group, which takes the place of the piranha's.
        selectTeam(2);
        Assert.Equal("TEAM 2", scene.teamButtonText.text);
        click(showIcon(UnitPrefabs.SABRE_TOOTHED_SPIDER));
        Assert.Equal("Snakes", scene.unitGroupText.text);
        Assert.False(scene.unitGroupOf(UnitPrefabs.PIRANHA).unitGroup.activeSelf);
        clickAt(new Vector3(-5f, 0f, 6f));
        clickAt(new Vector3(5f, 0f, 6f));
        // Two team-2 spiders give $70, so each costs 35.
        Assert.Equal("$70/2", scene.teamStats.text);
        Assert.Equal(new List<int> { 1, 2, 2 }, teams());
        Assert.All(IAnimal.getAnimalRegister(), a => Assert.Same(scene.animals, a.transform.parent));

        // Team 1 may spend 30: a second piranha (12 + 12) fits, a third does not; other teams have no budget.
        scene.mainScript.setPlayerBudgetLimit(30);
        place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 4f));
        // This third team-1 piranha would bring the total to 36, over the limit of 30, so it is
        // refused and the stats stay at $24/2.
        place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, -4f));
        Assert.Equal("$24/2", scene.teamStats.text);
        place(UnitPrefabs.PIRANHA, 3, new Vector3(-8f, 0f, 0f));
        // Choosing team 3 switches the stats to team 3, which has only its one new piranha.
        Assert.Equal("$12/1", scene.teamStats.text);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ALockedSkinShowsItsGuideInsteadOfBeingPlaced()
    {
        open();
        click(showIcon(UnitPrefabs.PIRANHA));
        click(showIcon(UnitPrefabs.PTERANODON));
        Engine.Step();

        // The piranha stays the placer's prefab after the skin icon is clicked, so the locked
        // choice never became the unit to place.
        click(scene.unitIconSkin);

        Assert.True(scene.lockGuide.activeSelf);
        Assert.True(scene.skinMenu.activeSelf);
        Assert.Equal(UnitPrefabs.PIRANHA, scene.unitPlacer.getPrefabIndex());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void UnitsAreDeletedTeamsClearedAndChangesUndoneAndRedone()
    {
        open();
        place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 2, new Vector3(-6f, 0f, 6f));
        place(UnitPrefabs.PIRANHA, 2, new Vector3(6f, 0f, -6f));
        Assert.Equal(new List<int> { 1, 2, 2 }, teams());

        // Undo takes back the unit placed last, redo places it again.
        click(scene.undoButton);
        Engine.Step();
        Assert.Equal(new List<int> { 1, 2 }, teams());
        click(scene.redoButton);
        Engine.Step();
        Assert.Equal(new List<int> { 1, 2, 2 }, teams());

        // Holding the right button over a unit deletes it.
        IAnimal piranha2 = IAnimal.getAnimalRegister().First(a => a.getTeam() == 2 && a.getPrefabIndex() == UnitPrefabs.PIRANHA);
        // A right click on the unit's pick point deletes it; the child count proves the object
        // also left the units' parent.
        clickAt(pickPoint(piranha2), 1);
        Assert.Equal(new List<int> { 1, 2 }, teams());
        Assert.Equal(2, scene.animals.childCount);

        click(scene.teamButton);
        click(scene.teamClearButtons[1]);
        // 0.1 seconds run before the teams are counted after clearing team 2.
        Engine.RunSeconds(0.1f);
        Assert.Equal(new List<int> { 1 }, teams());
        Assert.Equal(1, scene.animals.childCount);

        // Undoing the clear brings back team 2's remaining unit, the spider.
        click(scene.undoButton);
        Engine.Step();
        Assert.Equal(new List<int> { 1, 2 }, teams());
        Assert.Equal(2, scene.animals.childCount);
        Assert.Contains(IAnimal.getAnimalRegister(), a => a.getPrefabIndex() == UnitPrefabs.SABRE_TOOTHED_SPIDER);
        click(scene.redoButton);
        // The clear was the last change, so after two redos only team 1 is left.
        click(scene.redoButton);
        Engine.Step();
        Assert.Equal(new List<int> { 1 }, teams());
        Assert.Equal(1, scene.animals.childCount);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void LeavingTheSandboxReopensTheMenuThePlayerCameFrom()
    {
        open();
        // The return target is set before leaving; after the main menu loads it opens the custom
        // battles menu and the target is reset to NONE.
        OnReturnToMainMenuScript.menuToShowOnReturn = OnReturnToMainMenuScript.MENU_TO_SHOW.USER_BATTLES;

        click(scene.mainMenuButton);
        click(scene.exitMapButton);
        click(scene.sandBoxExitButton);
        // A blocker covers all buttons while the scene change runs, which takes the second of
        // frames run after it.
        Assert.True(scene.blockerForAllButton.activeSelf);
        Engine.RunSeconds(1f);

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(MainMenuScene.current.customBattlesMenu.activeSelf);
        Assert.Equal(OnReturnToMainMenuScript.MENU_TO_SHOW.NONE, OnReturnToMainMenuScript.menuToShowOnReturn);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(1, 24, 100, true)]   // 12 + 12 spends the whole budget
    [InlineData(1, 23, 100, false)]  // one over the budget
    [InlineData(1, 1000, 1, false)]  // the count limit is reached
    [InlineData(2, 0, 0, true)]      // the limits bind team 1 only
    public void Team1LimitsRefuseAUnitPastTheBudgetOrTheCount(int team, int budget, int countLimit, bool placed)
    {
        open();
        place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        scene.mainScript.setPlayerBudgetLimit(budget);
        scene.mainScript.setPlayerUnitCountLimit(countLimit);

        // Cases: team 1 with budget 24 fits 12 + 12; 23 does not; a count limit of 1 is already
        // used by the first piranha; team 2 ignores both limits, even at zero.
        place(UnitPrefabs.PIRANHA, team, new Vector3(0f, 0f, 5f));

        Assert.Equal(placed ? 2 : 1, IAnimal.getAnimalRegister().Count);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheHistoryKeepsTheLast100ChangesAndUndoRedoStopAtItsEnds()
    {
        open();
        // On a fresh map, undo and redo have nothing to move to, so the map name and the default
        // win time of 1000000 stay.
        click(scene.undoButton);
        click(scene.redoButton);
        Assert.Equal("EmptyMap177799", scene.mainScript.getSandBoxMap().mapName);
        Assert.Equal(1000000, scene.mainScript.getWinAfterTime());

        for (int change = 1; change <= 105; change++)
        {
            scene.mainScript.setWinAfterTime(change);
            scene.mainScript.saveMapAndHistory();
            Engine.Step();
        }
        // After 105 saves only the last 100 states remain, values 6 to 105; 99 undos from 105
        // reach 6 and a 100th stays there.
        for (int i = 0; i < 99; i++) scene.mainScript.undoChange();
        Assert.Equal(6, scene.mainScript.getWinAfterTime());
        scene.mainScript.undoChange();
        Assert.Equal(6, scene.mainScript.getWinAfterTime());
        for (int i = 0; i < 99; i++) scene.mainScript.redoChange();
        // 99 redos from 6 return to 105, and one more finds nothing further.
        Assert.Equal(105, scene.mainScript.getWinAfterTime());
        scene.mainScript.redoChange();
        Assert.Equal(105, scene.mainScript.getWinAfterTime());

        // A change after an undo drops the changes that were undone.
        scene.mainScript.undoChange();
        // Saving 500 after undoing to 104 replaces the undone 105, so the redo finds nothing and
        // undo returns to 104.
        scene.mainScript.setWinAfterTime(500);
        scene.mainScript.saveMapAndHistory();
        Engine.Step();
        scene.mainScript.redoChange();
        Assert.Equal(500, scene.mainScript.getWinAfterTime());
        scene.mainScript.undoChange();
        Assert.Equal(104, scene.mainScript.getWinAfterTime());
        Assert.Empty(exceptions);
    }
}
