/*
 * Exercises the sandbox map menu's rule pop-ups (time of day, landscape and sky, wind,
 * pathfinding, weapon dropping, victory timers, army limits and unit locks) and checks each choice
 * both in the scene and in the map's props dictionary, keyed by small integers. The props getter
 * fetches the map afresh on each access, so asserts see whatever map was last created or loaded.
 * Some tests save a map through SandBoxMapPersister before open() so it can be loaded from the
 * menu and its stored props compared with what the pop-ups then show. The input-field tests reach
 * fields by reflection and check how typed text is clamped or replaced.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

// The map's environment and rules, set from the map menu's pop-ups and kept in the map's props.
public class SandboxRulesTests : GameTest
{
    // The lighting the map's rules set, as a fresh process has it.
    public SandboxRulesTests()
    {
        // RenderSettings is global and outlives a scene, so fog and skybox are reset here so that
        // one test's lighting does not carry into the next.
        RenderSettings.fog = false;
        RenderSettings.skybox = null;
    }

    /// <summary>
    /// Not cached, because loading or creating a map replaces the map object.
    /// </summary>
    Dictionary<int, int> props { get { return scene.mainScript.getSandBoxMap().props; } }

    // The map menu, then one of its pop-ups.
    void openPopUp(ActivateButton opener)
    {
        // The map menu's part may already be shown, so its button is clicked only when the part is
        // hidden.
        if (!scene.mapPart.activeSelf) click(scene.mapMenuButton);
        click(opener);
    }

    [Fact]
    public void TimeOfDayAndSkyBoxLightTheMapAndAreStoredInIt()
    {
        open();
        openPopUp(scene.timeOfDayButton);
        // Day is the highlighted choice when the pop-up first opens.
        Assert.Equal("ButtonSelected", scene.timeOfDayPopUp.dayTimeAnimator.currentState);

        click(scene.timeOfDaySelects[1]);

        // Prop 1 stores the choice one-based: selects[1] is stored as 2, while light setups and
        // skyboxes are picked with the zero-based index 1.
        Assert.Equal(2, props[1]);
        Assert.Equal(new[] { false, true, false, false }, scene.lightSetups.Select(l => l.activeSelf));
        Assert.Same(scene.skyboxes[1], RenderSettings.skybox);
        Assert.Equal("ButtonSelected", scene.timeOfDayPopUp.duskTimeAnimator.currentState);
        Assert.Equal("ButtonInit", scene.timeOfDayPopUp.dayTimeAnimator.currentState);

        // A sky box from the landscape pop-up's sky tab is a lighting of its own, kept in the history.
        click(scene.landscapeButton);
        // The third landscape type tab is the sky panel.
        click(scene.landscapeTypeChoose[2]);
        Assert.True(scene.changeLandscapePopPup.skyPanel.activeSelf);
        click(scene.skyBoxSelects[1]);
        Engine.Step();

        // The sky-tab choice is stored as lighting 6 and shows skyboxes[5] with no light setup
        // active.
        Assert.Equal(6, props[1]);
        Assert.Same(scene.skyboxes[5], RenderSettings.skybox);
        Assert.All(scene.lightSetups, l => Assert.False(l.activeSelf));
        Assert.False(scene.changeLandscapePopUp.activeSelf);
        // Undo returns to lighting 1 and the first skybox, not to the dusk choice made before the
        // sky box.
        click(scene.undoButton);
        Assert.Equal(1, props[1]);
        Assert.Same(scene.skyboxes[0], RenderSettings.skybox);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ALandscapeTileShowsItsLandscapeAndTheUnderwaterOneItsLook()
    {
        open();
        openPopUp(scene.landscapeButton);
        ChangeLandscapePopPup popUp = scene.changeLandscapePopPup;
        // The pop-up opens on the empty-landscape tab; the filled tab is paged, and one step right
        // reports page 2 of 4.
        Assert.True(popUp.emptyLandscapes.activeSelf);
        click(scene.landscapeTypeChoose[1]);
        Assert.True(popUp.filledLandscapes.activeSelf);
        scene.filledPageRight.onClick.Invoke();
        Assert.Equal("2/4", popUp.filledPageInfo.text);
        Assert.True(popUp.filledPage2.activeSelf);
        click(scene.landscapeTypeChoose[0]);

        // The third tile is stored one-based as 3 in prop 2, shows only landscapes[2], closes the
        // pop-up and also forces lighting 4 with fog and colour grading on.
        click(scene.landscapeTiles[2]);

        Assert.Equal(3, props[2]);
        Assert.Equal(new[] { false, false, true }, scene.landscapes.Select(l => l.activeSelf));
        Assert.False(scene.changeLandscapePopUp.activeSelf);
        Assert.Equal(4, props[1]);
        Assert.True(RenderSettings.fog);
        scene.postProcessVolume.profile.TryGetSettings(out ColorGrading grading);
        Assert.True(grading.enabled.value);

        click(scene.landscapeButton);
        // Back to the first tile: the default landscape returns, lighting resets to 1, and fog and
        // grading go off; grading is the settings object fetched above, so its flag reflects the
        // change.
        click(scene.landscapeTiles[0]);

        Assert.Equal(1, props[2]);
        Assert.True(scene.landscape.activeSelf);
        Assert.Equal(1, props[1]);
        Assert.False(RenderSettings.fog);
        Assert.False(grading.enabled.value);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AMapLoadedOverTheUnderwaterLandscapeKeepsItsLighting()
    {
        // A saved map with lighting 2, loaded while the underwater tile has forced lighting 4,
        // must keep its own stored lighting.
        SandBoxMap map = new SandBoxMap("m1");
        map.setProp(1, 2);
        SandBoxMapPersister.saveMap(map);
        open();
        openPopUp(scene.landscapeButton);
        click(scene.landscapeTiles[2]);

        click(scene.mainMenuButton);
        click(scene.loadMapButton);
        click(scene.mapLoadSelects[0]);

        Assert.Equal(2, props[1]);
        Assert.Equal(new[] { false, true, false, false }, scene.lightSetups.Select(l => l.activeSelf));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void WindIsStoredInTheMapAndBlowsTheWindZone()
    {
        open();
        openPopUp(scene.windButton);
        // Strength starts at 0, so the wind zone begins inactive.
        Assert.Equal("0", scene.windEffectScript.strengthInput.text);
        scene.windEffectScript.strengthInput.text = "0.5";
        scene.windEffectScript.turbublenceInput.text = "0.25";
        scene.windEffectScript.pulseInput.text = "1";
        scene.windEffectScript.pulseFrequencyInput.text = "0.1";

        click(scene.windEffectScript);

        // Each wind value is stored in props 7 to 10 as an integer, one more than a hundred times
        // the typed number: 0.5 gives 51, 0.25 gives 26, 1 gives 101 and 0.1 gives 11.
        Assert.Equal(new[] { 51, 26, 101, 11 }, new[] { props[7], props[8], props[9], props[10] });
        Assert.True(scene.windZone.gameObject.activeSelf);
        // The wind zone takes the typed floats directly and is active while strength is non-zero.
        Assert.Equal(0.5f, scene.windZone.windMain);
        Assert.Equal(0.25f, scene.windZone.windTurbulence);
        Assert.False(scene.windPopUp.activeSelf);

        click(scene.windButton);
        // Strength 0 deactivates the wind zone.
        scene.windEffectScript.strengthInput.text = "0";
        click(scene.windEffectScript);
        Assert.False(scene.windZone.gameObject.activeSelf);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void PathfindingAndDroppingWeaponsOnDeathAreStoredInTheMap()
    {
        open();
        openPopUp(scene.pathFindingButton);
        Assert.Equal(0, scene.pathFindingPopUp.pathFindingDropDown.value);
        Assert.Equal("Animals will move in a straight line towards the target.", scene.pathFindingPopUp.descriptionText.text);

        // Setting the dropdown value fires its change handler, which stores the index plus one,
        // here 2, in prop 6 and swaps the description.
        scene.pathFindingPopUp.pathFindingDropDown.value = 1;

        Assert.Equal(2, props[6]);
        Assert.Equal("Animals will avoid static and dynamic objects.", scene.pathFindingPopUp.descriptionText.text);

        // Weapon dropping starts on; turning its toggle off stores 2 in prop 20 and the main
        // script's flag follows.
        click(scene.detachButton);
        Assert.True(scene.detachPopUp.toggle.isOn);
        scene.detachPopUp.toggle.isOn = false;
        Assert.Equal(2, props[20]);
        Assert.False(scene.mainScript.getDetachWeaponsArmorOnDeathFlag());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheVictoryRuleAndOneOfItsTimersAreStoredInTheMap()
    {
        open();
        openPopUp(scene.victoryButton);
        VictoryConditionPopUp popUp = scene.victoryPopUp;
        // The victory timer field is hidden until its toggle is on and shows 1000000 meanwhile.
        Assert.False(popUp.timeToVictoryField.gameObject.activeSelf);
        Assert.Equal("1000000", popUp.timeToVictoryField.text);

        // Capture the flag is stored as 2 in prop 0 and takes the highlight from death match.
        click(scene.captureTheFlagSelect);
        Assert.Equal(2, props[0]);
        Assert.Equal("ButtonSelected", popUp.captureTheFlagAnimator.currentState);
        Assert.Equal("ButtonInit", popUp.deathMatchAnimator.currentState);

        // Turning the victory timer on stores 1000 in prop 18 and shows the field; typing 300 then
        // reaches the main script.
        popUp.timeToVictoryToggle.isOn = true;
        Assert.Equal(1000, props[18]);
        Assert.True(popUp.timeToVictoryField.gameObject.activeSelf);
        type(popUp.timeToVictoryField, "300");
        Assert.Equal(300, scene.mainScript.getWinAfterTime());

        // The defeat timer turns the victory timer off: a map has one of them.
        popUp.timeToDefeatToggle.isOn = true;
        Assert.False(popUp.timeToVictoryToggle.isOn);
        Assert.Equal(1000000, props[18]);
        Assert.Equal(1000, props[19]);
        // A defeat time of 0 is raised to 1 in the field and in the main script.
        type(popUp.timeToDefeatField, "0");
        Assert.Equal("1", popUp.timeToDefeatField.text);
        Assert.Equal(1, scene.mainScript.getLoseAfterTime());
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(18)]
    [InlineData(19)]
    public void OpeningTheVictoryPopUpKeepsTheTimerOfTheMapLoaded(int timer)
    {
        SandBoxMap map = new SandBoxMap("m1");
        // Each case saves a map with only one timer set to 300, prop 18 for victory or 19 for
        // defeat.
        map.setProp(timer, 300);
        SandBoxMapPersister.saveMap(map);
        open();
        click(scene.mainMenuButton);
        click(scene.loadMapButton);
        click(scene.mapLoadSelects[0]);

        // Opening the pop-up after a load must show the stored 300 and leave the prop as loaded,
        // not reset it to a default.
        openPopUp(scene.victoryButton);

        Assert.Equal("300", (timer == 18 ? scene.victoryPopUp.timeToVictoryField : scene.victoryPopUp.timeToDefeatField).text);
        Assert.Equal(300, props[timer]);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ArmyLimitsAreStoredShownAndTheirPlacementBlockerStandsWhileTeam1Places()
    {
        open();
        openPopUp(scene.armyLimitsButton);
        PlayerArmyLimitsPopup popUp = scene.armyLimitsPopup;
        // The cost limit starts at 100000000 and the limits box stays hidden.
        Assert.Equal("100000000", popUp.costLimitInput.text);
        Assert.False(scene.limitsBox.limitsBox.activeSelf);
        popUp.costLimitInput.text = "500";
        popUp.countLimitInput.text = "3";
        // Area choice 1 is stored as-is in prop 3 and raises placementBlockers[0]; count and cost
        // go to props 4 and 5.
        popUp.areaBlockInput.value = 1;

        click(popUp);

        Assert.Equal(new[] { 1, 3, 500 }, new[] { props[3], props[4], props[5] });
        Assert.True(scene.limitsBox.limitsBox.activeSelf);
        Assert.Equal("500", scene.limitsBox.costLimitText.text);
        Assert.Equal("3", scene.limitsBox.countLimitText.text);
        Assert.False(scene.armyLimitsPopUpObject.activeSelf);
        Assert.True(scene.placementBlockers[0].gameObject.activeSelf);
        Assert.False(scene.placementBlockers[1].gameObject.activeSelf);
        // After a short run the blocker's collider is enabled while team 1 is the placing team.
        Engine.RunSeconds(0.2f);
        Assert.True(scene.placementBlockers[0].boxCollider.enabled);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void ThePlacementBlockerStandsOnlyForTeam1(int team, bool blocking)
    {
        open();
        // Area lock 2 raises the second blocker; its object stands for either team, but only team
        // 1 gets an enabled collider.
        scene.mainScript.setMapAreaLock(2);
        scene.landscapeManager.showPlacementBlocker();

        selectTeam(team);
        Engine.RunSeconds(0.2f);

        Assert.True(scene.placementBlockers[1].gameObject.activeSelf);
        Assert.Equal(blocking, scene.placementBlockers[1].boxCollider.enabled);
    }

    [Theory]
    [InlineData(9999999, 100000000, true)]
    [InlineData(100000000, 9999999, true)]
    [InlineData(10000000, 10000000, false)]
    public void TheLimitsBoxShowsWhenALimitIsUnder10Million(int cost, int count, bool shown)
    {
        open();
        // A limit below 10000000 on either side shows the box; both at exactly 10000000 keep it
        // hidden.
        scene.limitsBox.updateLimits(cost, count);
        Assert.Equal(shown, scene.limitsBox.limitsBox.activeSelf);
    }

    [Fact]
    public void LockedUnitIconsLeaveThePaletteAndStayLockedInTheMap()
    {
        open();
        openPopUp(scene.unitLockButton);
        // Icons and lock toggles share indexes, so the piranha icon's index picks its toggle and
        // its prop, 100 plus that index.
        int piranha = scene.unitIcons.IndexOf(scene.unitIcon(UnitPrefabs.PIRANHA));
        Assert.True(scene.unitLockToggles[piranha].toggle.isOn);

        scene.unitLockToggles[piranha].toggle.isOn = false;

        Assert.False(scene.unitIcons[piranha].gameObject.activeSelf);
        Assert.Equal(2, props[100 + piranha]);
        // Restoring a deep copy of the current map re-applies its locks: the piranha stays hidden
        // while the first icon is shown.
        scene.mainScript.restoreSavedMap(scene.mainScript.getSandBoxMap().getDeepCopy(), false);
        Assert.False(scene.unitIcons[piranha].gameObject.activeSelf);
        Assert.True(scene.unitIcons[0].gameObject.activeSelf);

        // The toggle of them all sets every toggle, and through them every icon.
        scene.unitLockToggleAll.toggle.isOn = false;
        Assert.All(scene.unitIcons, icon => Assert.False(icon.gameObject.activeSelf));
        // Every icon's prop from 100 onward holds 2 once all are locked.
        Assert.True(Enumerable.Range(100, scene.unitIcons.Count).All(i => props[i] == 2));
        scene.unitLockToggleAll.toggle.isOn = true;
        Assert.All(scene.unitIcons, icon => Assert.True(icon.gameObject.activeSelf));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void UnitLocksLiveInTheMapsProps100To499()
    {
        open();
        SandboxMainScript main = scene.mainScript;

        // 2 is locked, 1 unlocked.
        main.lockUnit(99);
        main.lockUnit(500);
        Assert.False(props.ContainsKey(99) || props.ContainsKey(500));
        main.lockUnit(120);
        Assert.True(main.isUnitLocked(120));
        // Unlocking keeps the key, now holding 1, rather than removing it.
        main.unlockUnit(120);
        Assert.Equal(1, props[120]);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData("totalCount", "", "0")]
    [InlineData("maxTeamCount", "-4", "0")]
    [InlineData("initialDelay", "-1", "0")]
    [InlineData("delay", "0.05", "0.2")]
    [InlineData("hpMultiplierInput", "0", "0.01")]
    [InlineData("attackMultiplierInput", "", "0.01")]
    [InlineData("delay", "", "0.2")]
    [InlineData("maxSimultaneously", "-", "0")]
    [InlineData("detectionDistanceInput", "250", "250")]
    public void TheSpawnerBoxCorrectsWhatIsTyped(string field, string typed, string kept)
    {
        open();
        // The field is looked up by name through reflection, so each InlineData name must match a
        // public field of SpawnerPropertiesBox.
        UnityEngine.UI.InputField input = (UnityEngine.UI.InputField)typeof(SpawnerPropertiesBox).GetField(field).GetValue(scene.spawnerProperties);

        // Empty, lone minus and negative text floor counts and the initial delay at 0, delay at
        // 0.2 and multipliers at 0.01, while a value in range such as 250 is kept.
        type(input, typed);

        Assert.Equal(kept, input.text);
    }

    [Theory]
    [InlineData("", "1")]
    [InlineData("-2", "0")]
    [InlineData("1.5", "1.5")]
    [InlineData("-", "1")]
    public void TheUnitCreatorBoxKeepsTheDamageMultiplierAtZeroOrMore(string typed, string kept)
    {
        open();
        // Empty text and a lone minus fall back to 1, while a negative number is raised to 0.
        type(scene.unitCreatorProperties.damageMultiplier, typed);
        Assert.Equal(kept, scene.unitCreatorProperties.damageMultiplier.text);
    }

    [Theory]
    [InlineData("hpMultiplierInput", "", "0.01")]
    [InlineData("attackMultiplierInput", ".", "0.01")]
    public void TheUnitPropertiesPopUpKeepsTheMultipliersAtTheirMinimum(string field, string typed, string kept)
    {
        open();
        // Same reflection lookup on UnitPropertiesPopUp; empty text or a lone dot becomes the 0.01
        // minimum.
        UnityEngine.UI.InputField input = (UnityEngine.UI.InputField)typeof(UnitPropertiesPopUp).GetField(field).GetValue(scene.unitPropertiesPopUp);

        type(input, typed);

        Assert.Equal(kept, input.text);
    }

    [Fact]
    public void APartlyTypedWindNumberIsLeftOutAndThePopUpCloses()
    {
        open();
        openPopUp(scene.windButton);
        // A lone minus cannot be read as a number, so strength stays 0 while the valid turbulence
        // is still applied and the pop-up still closes.
        scene.windEffectScript.strengthInput.text = "-";
        scene.windEffectScript.turbublenceInput.text = "0.25";

        click(scene.windEffectScript);

        Assert.Equal(new[] { 0f, 0.25f }, new[] { scene.mainScript.getWindStrength(), scene.mainScript.getWindTurbulence() });
        Assert.False(scene.windPopUp.activeSelf);
        Assert.Empty(exceptions);
    }
}
