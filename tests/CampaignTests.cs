using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Prepared content: the player's own maps played as custom battles from the main menu, the campaigns (a map played from
// the shipped map file, its victory key, the next map unlocked) and the achievements of finished campaigns.
public class CampaignTests : GameTest
{
    // The main menu as the game opens it, with the shipped StreamingAssets and Steam's state as a fresh run has it.
    MainMenuScene openMainMenu(bool steamRunning = true)
    {
        // The shipped map files are read from the StreamingAssets copy beside the test binaries,
        // found through this variable.
        Environment.SetEnvironmentVariable("STREAMING_ASSETS_PATH", Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
        // Steam's set-up state is static and outlives a test, so it is cleared to let this menu
        // decide it afresh from steamEnabled.
        typeof(SteamManager).GetProperty("Initialized").SetValue(null, false);
        // Achievements are reset too, so none set by an earlier test counts here.
        Steamworks.SteamUserStats.ResetAllStats(true);
        SteamMaster.steamEnabled = steamRunning;
        MainMenuScene menu = OpenMainMenu();
        watchExceptions();
        return menu;
    }

    // The sandbox's menu, its exit button and the confirm pop-up's exit: back to the main menu.
    static void leave(SandboxScene scene)
    {
        click(scene.mainMenuButton);
        click(scene.exitMapButton);
        click(scene.sandBoxExitButton);
        // Gives the change back to the main menu time to finish before MainMenuScene.current is
        // read.
        Engine.RunSeconds(1f);
    }

    static bool locked(InitiateSandBoxCampaignBattle map)
    {
        // A locked map must both look greyed out and stop taking clicks. If the two disagree, the
        // test fails.
        bool greyed = map.GetComponent<Animator>().currentState == "ButtonDeactivated";
        Assert.Equal(greyed, !map.GetComponent<Image>().raycastTarget);
        return greyed;
    }

    // Opens the campaign menu that holds the map button writing this key.
    static void openCampaignOf(MainMenuScene menu, string victoryKey)
    {
        // A map button sits directly under its campaign menu, which is how the menu to open is
        // found from a key.
        GameObject campaign = menu.campaignMaps[victoryKey].transform.parent.gameObject;
        click(menu.campaignsButton);
        click(menu.campaignOpeners[campaign]);
        Assert.True(campaign.activeSelf);
    }

    [Fact]
    public void AMapSavedInTheSandboxIsPlayedAsACustomBattleWhereOnlyTeam1CanBeEdited()
    {
        // Cleared first, so the check after the click shows that the click set USER_BATTLES and
        // that it is not a value left by an earlier test.
        OnReturnToMainMenuScript.menuToShowOnReturn = OnReturnToMainMenuScript.MENU_TO_SHOW.NONE;
        SandboxScene sandbox = open();
        place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 2, new Vector3(0f, 0f, 12f));
        click(sandbox.mainMenuButton);
        click(sandbox.saveMapButton);
        sandbox.mapNameInput.text = "MyBattle";
        click(sandbox.saveMapAsButton);
        leave(sandbox);

        MainMenuScene menu = MainMenuScene.current;
        click(menu.userBattlesButton);
        Assert.True(menu.customBattlesMenu.activeSelf);
        // One saved map: it fills the first slot, the second slot hides, and the pages read 1/1.
        Assert.Equal("MyBattle", menu.userBattleNames[0].text);
        Assert.False(menu.userBattleButtons[1].gameObject.activeSelf);
        Assert.Equal("1/1", menu.userBattlesPageInfo.text);

        click(menu.userBattleButtons[0]);
        Assert.Equal(OnReturnToMainMenuScript.MENU_TO_SHOW.USER_BATTLES, OnReturnToMainMenuScript.menuToShowOnReturn);
        // 0.3 s covers the quarter-second fade-out before the Sandbox scene loads. The 0.6 s after
        // it lets the scene set the battle up.
        Engine.RunSeconds(0.3f);
        Assert.Equal("Sandbox", SceneManager.GetActiveScene().name);
        // The sandbox opened above was left, so scene must now point at the one the battle loaded.
        scene = SandboxScene.current;
        Engine.RunSeconds(0.6f);

        Assert.True(SandBoxCustomBattleInit.IS_CUSTOM_BATTLE());
        Assert.Equal("MyBattle", scene.mainScript.getSandBoxMap().mapName);
        // Both sides come back from the saved file, one unit per team.
        Assert.Equal(new[] { 1, 2 }, IAnimal.getAnimalRegister().Select(a => a.getTeam()).OrderBy(t => t));
        // With the team button hidden, the player can place units for team 1 only.
        Assert.False(scene.customBattleParts["teamButton"].activeSelf);
        Assert.True(scene.customBattleParts["clearPlayerUnitsButton"].activeSelf);
        Assert.False(scene.customBattleParts["tutorialTextPopUp"].activeSelf);
        Assert.Equal("PhadeIn0_25", scene.phaderAnimator.currentState);

        // The delete ray passes over the enemy's unit and takes the player's own.
        IAnimal enemy = IAnimal.getAnimalRegister().Single(a => a.getTeam() == 2);
        IAnimal own = IAnimal.getAnimalRegister().Single(a => a.getTeam() == 1);
        clickAt(pickPoint(enemy), 1);
        clickAt(pickPoint(own), 1);
        Assert.Equal(new[] { enemy }, IAnimal.getAnimalRegister());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ACampaignMapIsPlayedFromTheShippedFileAndItsVictoryUnlocksTheNextMap()
    {
        MainMenuScene menu = openMainMenu();
        openCampaignOf(menu, "TutorialMap1");
        Assert.False(locked(menu.campaignMaps["TutorialMap1"]));
        Assert.True(locked(menu.campaignMaps["TutorialMap2"]));

        click(menu.campaignMaps["TutorialMap1"]);
        Assert.Equal("PhadeOut0_25", menu.phader.currentState);
        Engine.RunSeconds(0.3f);
        Assert.Equal("Sandbox", SceneManager.GetActiveScene().name);
        scene = SandboxScene.current;
        Engine.RunSeconds(0.6f);

        // The map from StreamingAssets: one enemy, a budget of 50 for the player; the tutorial text shows.
        Assert.True(SandBoxCustomBattleInit.IS_CUSTOM_BATTLE());
        IAnimal enemy = IAnimal.getAnimalRegister().Single();
        Assert.Equal(2, enemy.getTeam());
        Assert.Equal(50, scene.mainScript.getPlayerBudgetLimit());
        GameObject tutorial = scene.customBattleParts["tutorialTextPopUp"];
        Assert.True(tutorial.activeSelf);
        // The campaign text marks line breaks with |||, which are shown as newlines.
        Assert.Equal(MainMenuScene.CampaignWords.TUTORIAL[0].Replace("|||", "\n"),
            tutorial.transform.Find("Content/MaxBackImage/Text").GetComponent<Text>().text);

        closePopUp(tutorial);

        // The player (team 1, whose team button the battle hides) places a piranha and starts the battle; the enemy dies
        // (the physics engine's part: the bites that reach it, as one blow) and the victory is written under the map's key.
        chooseUnit(UnitPrefabs.PIRANHA);
        clickAt(new Vector3(0f, 0f, 6f));
        IAnimal own = IAnimal.getAnimalRegister().Single(a => a.getTeam() == 1);
        click(scene.startBattleButton);
        Assert.True(SandboxMainScript.BATTLE_IN_PROGRESS);
        Engine.RunSeconds(0.5f);
        // One blow of 10000 stands for all the bites. Own's hash is passed as the hitter id, the
        // second argument.
        enemy.getDamageProcessor().processDamage(10000f, own.GetHashCode(), own);
        Engine.RunSeconds(3f);
        Assert.True(scene.victoryPopUpCustomBattle.activeSelf);
        // Victories write CUSTOM_BATTLE_VICTORY_KEY_VALUE, the 7 that the unlock rows below use.
        Assert.Equal(SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE, PlayerPrefs.GetInt("TutorialMap1"));

        // Back in the main menu, the tutorial campaign reopens with map 2 unlocked and map 3 still locked.
        click(scene.customVictoryExitButton);
        Engine.RunSeconds(1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        menu = MainMenuScene.current;
        // The return opens the tutorial campaign menu by itself, with no click.
        Assert.True(menu.tutorialCampaign.activeSelf);
        Assert.False(locked(menu.campaignMaps["TutorialMap2"]));
        Assert.True(locked(menu.campaignMaps["TutorialMap3"]));
        Assert.Empty(exceptions);
    }

    // Each campaign unlocks a map when the map before it (in the campaign's own order) was won, by the value victories
    // write (7); the sandbox battles too.
    [Theory]
    [InlineData("TutorialMap1", 7, "TutorialMap2", true, "TutorialMap3")]
    [InlineData("TutorialMap1", 1, "TutorialMap2", false, "TutorialMap3")]
    [InlineData("HumanSalvation5", 7, "HumanSalvation6", true, "HumanSalvation5")]
    [InlineData("RISE_OF_THE_APES11", 7, "RISE_OF_THE_APES12", true, "RISE_OF_THE_APES11")]
    [InlineData("COMMANDO_BO3", 7, "COMMANDO_BO4", true, "COMMANDO_BO3")]
    [InlineData("DEAD_RISING1", 7, "DEAD_RISING2", true, "DEAD_RISING3")]
    [InlineData("FANTASTIC_BEASTS_8", 7, "FANTASTIC_BEASTS_9", true, "FANTASTIC_BEASTS_10")]
    [InlineData("FPS_MAPS_10", 7, "FPS_MAPS_14", true, "FPS_MAPS_19")]
    [InlineData("SBB_BATTLE1_KEY", 7, "SBB_BATTLE2_KEY", true, "SBB_BATTLE3_KEY")]
    [InlineData("SBB_BATTLE1_KEY", 1, "SBB_BATTLE2_KEY", false, "SBB_BATTLE3_KEY")]
    public void AWonMapUnlocksTheNextOneOfItsCampaign(string won, int value, string next, bool nextOpen, string stillLocked)
    {
        // Only 7 unlocks: the rows with 1 keep the next map locked.
        PlayerPrefs.SetInt(won, value);
        MainMenuScene menu = openMainMenu();

        openCampaignOf(menu, next);

        Assert.Equal(!nextOpen, locked(menu.campaignMaps[next]));
        // A stillLocked equal to the won key (HumanSalvation5) shows that a won map stays locked
        // itself until the map before it is won. FPS_MAPS_10 to FPS_MAPS_14 shows that the order
        // is not by number.
        Assert.True(locked(menu.campaignMaps[stillLocked]));
        Assert.Empty(exceptions);
    }

    // A campaign menu sets its achievement through SteamMaster once its last map is won (Fantastic Beasts: both ends).
    [Theory]
    [InlineData("TutorialMap10", "TUTORIAL_COMPLETED", true)]
    [InlineData("HumanSalvation13", "HUMAN_SALVATION", true)]
    [InlineData("RISE_OF_THE_APES12", "RISE_OF_THE_APES", true)]
    [InlineData("COMMANDO_BO4", "ADVENTURES_OF_COMMANDO_BO", true)]
    [InlineData("DEAD_RISING9", "DEAD_RISING_1", true)]
    [InlineData("FANTASTIC_BEASTS_7,FANTASTIC_BEASTS_17", "FANTASTIC_BEASTS", true)]
    [InlineData("FANTASTIC_BEASTS_17", "FANTASTIC_BEASTS", false)]
    public void AFinishedCampaignSetsItsAchievement(string wonKeys, string achievement, bool achieved)
    {
        foreach (string key in wonKeys.Split(','))
        {
            PlayerPrefs.SetInt(key, SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE);
        }
        MainMenuScene menu = openMainMenu();
        // With steamEnabled, opening the main menu initializes Steam. The achievement stays unset
        // until the campaign menu opens.
        Assert.True(SteamManager.Initialized);
        Assert.False(SteamMaster.getAchievementStatus(achievement));

        // The last key names the map whose campaign menu is opened, and that opening is when the
        // achievement gets set.
        openCampaignOf(menu, wonKeys.Split(',').Last());

        Assert.Equal(achieved, SteamMaster.getAchievementStatus(achievement));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void WithoutSteamNoAchievementIsSet()
    {
        PlayerPrefs.SetInt("TutorialMap10", SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE);
        try
        {
            MainMenuScene menu = openMainMenu(false);

            openCampaignOf(menu, "TutorialMap10");

            Assert.False(SteamManager.Initialized);
            bool achieved;
            Steamworks.SteamUserStats.GetAchievement("TUTORIAL_COMPLETED", out achieved);
            Assert.False(achieved);
            Assert.Empty(exceptions);
        }
        finally
        {
            // steamEnabled is static. It is restored even on failure, so later tests run with
            // Steam on.
            SteamMaster.steamEnabled = true;
        }
    }
}
