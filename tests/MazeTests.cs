/*
 * Drives the FPS maze through the real menus: openChallenge copies the shipped maze map into this
 * test's streaming-assets folder, opens the main menu, watches exceptions and clicks the
 * challenge, and enterMaze then clicks Battle and waits 2 s for the maze to be loaded and handed
 * to the player. The maze's private statics are reset by reflection both before and after each
 * test, around GameTest's own reset. Pickups and gates are triggered through the touch overload
 * that uses the collider of the player's WeaponCollector. savedFile deserializes the save file, so
 * a test can check what was banked, not only what the menu shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The FPS maze: played from the main menu's challenge, the maze generated with its coins, the GenericHuman under the
// player's control, the pickups, the end by score, countdown or death, and the maze coins banked and spent on a skin;
// and the debug panels on a placed animal. Where the player's capsule touches a pickup or a gate, the test plays the
// physics engine's part: the trigger's OnTriggerEnter with the capsule's WeaponCollector.
public class MazeTests : GameTest, IDisposable
{
    /// <summary>
    /// The base GameTest constructor runs first: fresh data folders, engine and battle statics; the
    /// maze's statics are reset after it.
    /// </summary>
    public MazeTests()
    {
        resetMaze();
    }

    /// <summary>
    /// IDisposable is implemented explicitly here, so disposing through the interface runs this:
    /// the maze reset, then GameTest's Dispose, which resets the engine and deletes the data
    /// folder.
    /// </summary>
    void IDisposable.Dispose()
    {
        resetMaze();
        Dispose();
    }

    // The maze's statics, as in a fresh process.
    static void resetMaze()
    {
        // Only non-public statics are searched, so score and mazeCoin must be private or internal
        // statics, or GetField returns null and SetValue throws.
        BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
        typeof(FPSMazeBattleManage).GetField("score", statics).SetValue(null, 0);
        typeof(FPSMazeBattleManage).GetField("mazeCoin", statics).SetValue(null, 0);
        FPSMazeBattleManage.Instance = null;
        SandboxVictoryChecker.CountDownTime = 120f;
        HotKeysScript.showAnimalHP = false;
        CoinBox.coins.Clear();
        TransferGate.gates.Clear();
        // Tests that raise the frame time to run long spans get the 60 fps step back here.
        Engine.frameDeltaTime = 1f / 60f;
    }

    // The physics engine's part: the player's capsule (its WeaponCollector) touches a trigger.
    static void touch(Component trigger, GenericFPS player)
    {
        touch(trigger, player.weaponCollector.GetComponent<Collider>());
    }

    static SaveFile savedFile()
    {
        // The file lives in the persistent folder, which GameTest points into this test's data
        // folder.
        using (FileStream file = File.OpenRead(Path.Combine(Application.persistentDataPath, "arbs_steam")))
        {
            return (SaveFile)new BinaryFormatter().Deserialize(file);
        }
    }

    // The main menu (with the shipped maze map where the game reads it), the challenge opened.
    MainMenuScene openChallenge()
    {
        string map = Path.Combine(Application.streamingAssetsPath, "Maps", "SandBoxMap_Maze");
        Directory.CreateDirectory(Path.GetDirectoryName(map));
        // File.Copy throws if the target exists, so this may run only once per test; each test
        // starts with a data folder of its own.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "Maps", "SandBoxMap_Maze"), map);
        MainMenuScene menu = OpenMainMenu();
        watchExceptions();
        click(menu.challengeButton);
        return menu;
    }

    // From the challenge's Battle button to the maze under the player's control.
    SandboxScene enterMaze()
    {
        click(openChallenge().mazeBattleButton);
        // Waiting 2 s covers the scene load, the map, the generation of the maze and the handover
        // of control, as the full test below traces it: 0.3 s, then 1.7 s.
        Engine.RunSeconds(2f);
        return SandboxScene.current;
    }

    static IEnumerable<CoinBox> coins(SandboxScene scene, bool mazeCoins)
    {
        // Passing true selects the maze coins that are banked; passing false selects the boxes
        // that add to the score.
        return scene.world.GetComponentsInChildren<CoinBox>().Where(c => (c.weapon == FPSWeaponEnum.MAZECOIN) == mazeCoins);
    }

    [Fact]
    public void TheMazeIsPlayedFromTheMainMenuAndItsMazeCoinsAreBanked()
    {
        MainMenuScene menu = openChallenge();
        Assert.True(menu.mazePopUp.isActiveAndEnabled);
        Assert.Equal("0", menu.mazeCoinsText.text);

        click(menu.mazeBattleButton);
        Engine.RunSeconds(0.3f);
        Assert.Equal("Sandbox", SceneManager.GetActiveScene().name);
        // The stored value is today's date and the count for today, and this is the first battle
        // of the day.
        Assert.Equal(DateTime.Now.ToShortDateString() + ",1", PlayerPrefs.GetString("Maze_BattleTimes"));
        Engine.RunSeconds(1.7f);

        // The maze map is loaded, the maze generated, the human found and put under the player's control, armed.
        scene = SandboxScene.current;
        Assert.Equal("Maze", scene.mainScript.getSandBoxMap().mapName);
        Assert.NotEmpty(scene.mazeGenerator.transform.Find("Maze").GetComponentsInChildren<BoxCollider>());
        GenericFPS player = scene.fpsMazeBattleManage.genericFPS;
        Assert.Equal("Detail(GenericHuman)", player.name);
        Assert.Contains(scene.fpsMazeBattleManage.human, IAnimal.animalRegister);
        Assert.Equal(1, scene.fpsMazeBattleManage.human.getTeam());
        Assert.Equal(1, scene.fpsControl.getState());
        Assert.True(player.checkIsFPS());
        Assert.True(SandboxMainScript.BATTLE_IN_PROGRESS);
        Assert.True(HotKeysScript.showAnimalHP);
        Assert.Equal("15", scene.bulletCount.text);
        Assert.True(scene.countDown.gameObject.activeSelf);
        Assert.False(scene.mainMenuAnimator.gameObject.activeSelf);
        Assert.False(scene.loadingScreen.activeSelf);

        // The maze coins of the map, picked up.
        CoinBox[] mazeCoins = coins(scene, true).ToArray();
        // Five maze coins, each worth 10, give the 50 checked below.
        Assert.Equal(5, mazeCoins.Length);
        foreach (CoinBox coin in mazeCoins) touch(coin, player);
        Engine.Step();
        Assert.Equal("50", scene.mazeCoinText.text);
        // Picked-up coins leave the scene.
        Assert.Empty(coins(scene, true));

        // Leaving: the back button's pop-up ends the battle, the coins go to the save file and the menu shows them.
        click(scene.backButton);
        click(scene.endBattleButton);
        Engine.RunSeconds(0.5f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        MainMenuScene back = MainMenuScene.current;
        Assert.True(back.challengePart.activeSelf);
        Assert.Equal("50", back.mazeCoinsText.text);
        // The coins are written to the save file on leaving, not only shown in the menu.
        Assert.Equal(50, savedFile().UserTotalMazeCoin);
        // The battle type is set back to None, so a later sandbox is not treated as a maze.
        Assert.Equal(GameTmpDataManager.SandboxBattleType.None, GameTmpDataManager.GetInstance().CurSandboxBattleType);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AfterTheMazeASandboxBattleHasNoCountdown()
    {
        scene = enterMaze();
        click(scene.backButton);
        click(scene.endBattleButton);
        Engine.RunSeconds(0.5f);
        click(MainMenuScene.current.challengeBackButton);
        Engine.RunSeconds(0.2f);
        click(MainMenuScene.current.sandboxButton);
        Engine.RunSeconds(1f);

        scene = SandboxScene.current;
        place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        place(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 30f));
        startBattle();
        Assert.False(scene.countDown.gameObject.activeSelf);
        // With 0.1 s frames, 250 s take 2500 frames; 250 s is past both the 120 s default
        // countdown and the maze's 240 s.
        Engine.frameDeltaTime = 0.1f;
        Engine.RunSeconds(250f);
        Assert.False(scene.victoryPopUpSandBox.activeSelf);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheMazeAndItsMapHoldThePointsAVictoryNeedsAndCollectingThemWins()
    {
        scene = enterMaze();
        Transform maze = scene.mazeGenerator.transform.Find("Maze");
        int[] counts = new[] { "Coin1Box", "Coin2Box", "Coin3Box", "Diamond1Box" }.Select(n => maze.Cast<Transform>().Count(t => t.name == "Detail(" + n + ")")).ToArray();
        Assert.Equal(new[] { 40, 31, 21, 11 }, counts);
        // 40×10 + 31×20 + 21×30 + 11×50 = 2200, which is TotalScore minus the 1000 held by the
        // weapon items, so TotalScore is 3200.
        Assert.Equal(FPSMazeBattleManage.TotalScore - 1000, counts[0] * 10 + counts[1] * 20 + counts[2] * 30 + counts[3] * 50);
        Assert.Equal(1000, scene.weaponItems.GetComponentsInChildren<CoinBox>().Where(c => c.weapon != FPSWeaponEnum.MAZECOIN).Sum(c => c.score));

        GenericFPS player = scene.fpsMazeBattleManage.genericFPS;
        CoinBox[] points = coins(scene, false).ToArray();
        touch(points[0], player);
        // A second touch on the same box must not score again.
        touch(points[0], player);
        Assert.Equal(points[0].score, scene.fpsMazeBattleManage.GetScore());
        foreach (CoinBox coin in points.Skip(1)) touch(coin, player);
        // Collecting every scoring box reaches 3200, the whole total.
        Assert.Equal(3200, scene.fpsMazeBattleManage.GetScore());

        Engine.RunSeconds(3f);
        Assert.True(scene.victoryPopUpMaze.activeSelf);
        Assert.Equal("3200", scene.victoryPopUpMaze.GetComponent<MazeResultDisplay>().Score.text);
        // No maze coins were picked up in this run.
        Assert.Equal("0", scene.victoryPopUpMaze.GetComponent<MazeResultDisplay>().MazeCoin.text);
        Assert.True(scene.victoryFinishButton.gameObject.activeSelf);
        // Only the Finish button is shown, not Next.
        Assert.False(scene.victoryNextButton.activeSelf);
        Assert.Equal(SandBoxCustomBattleInit.CUSTOM_BATTLE_VICTORY_KEY_VALUE, PlayerPrefs.GetInt("SandboxBattle"));

        click(scene.victoryFinishButton);
        Engine.RunSeconds(0.5f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheCountdownEndsTheMazeWithTheScoreReached()
    {
        scene = enterMaze();
        touch(coins(scene, false).First(c => c.score == 10), scene.fpsMazeBattleManage.genericFPS);
        Engine.RunSeconds(10f);
        // After 10 s the clock shows 3:50, so the maze's countdown is 240 s.
        Assert.Equal("00:03:50", scene.countdownText.text);
        Assert.False(scene.victoryPopUpMaze.activeSelf);

        Engine.frameDeltaTime = 0.1f;
        // 10 + 232 = 242 s, which is past 240; 0.1 s frames keep the frame count low.
        Engine.RunSeconds(232f);
        Assert.Equal("00:00:00", scene.countdownText.text);
        Assert.True(scene.victoryPopUpMaze.activeSelf);
        // The score is the single 10-point box touched at the start.
        Assert.Equal("10", scene.victoryPopUpMaze.GetComponent<MazeResultDisplay>().Score.text);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheMazeIsLostWhenThePlayersHumanDies()
    {
        scene = enterMaze();
        // One maze coin (10) is picked up before the human dies.
        touch(coins(scene, true).First(), scene.fpsMazeBattleManage.genericFPS);
        scene.fpsMazeBattleManage.human.kill();
        Engine.RunSeconds(3f);
        Assert.True(scene.defeatPopUpMaze.activeSelf);
        Assert.False(scene.victoryPopUpMaze.activeSelf);
        // Control is taken from the player once the human dies.
        Assert.NotEqual(1, scene.fpsControl.getState());
        Assert.Equal("10", scene.defeatPopUpMaze.GetComponent<MazeResultDisplay>().MazeCoin.text);

        // The coins picked up before are banked all the same.
        click(scene.mazeDefeatEndButton);
        Engine.RunSeconds(0.5f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // The coin picked up before dying is banked.
        Assert.Equal(10, savedFile().UserTotalMazeCoin);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void PickupsArmThePlayerAndTheGatesMoveHim()
    {
        scene = enterMaze();
        GenericFPS player = scene.fpsMazeBattleManage.genericFPS;
        FPSWeaponEnum fixedWeapon = FPSMazeBattleManage.FIXED_WEAPON;

        // A random ammo box shows the box of the maze's weapon; taking it adds its rounds and removes the box.
        RandomAmmoBox random = scene.world.GetComponentInChildren<RandomAmmoBox>();
        // Single() asserts that the random box shows exactly one ammo box.
        AmmoBox ammo = random.GetComponentsInChildren<AmmoBox>().Single();
        Assert.Equal(fixedWeapon, ammo.weapon);
        touch(ammo, player);
        Engine.Step();
        // The 15 starting rounds plus the box's rounds.
        Assert.Equal((15 + ammo.bulletCount).ToString(), scene.bulletCount.text);
        // The random box itself is destroyed, which Unity's == reports as null.
        Assert.True(random == null);

        // The shotgun box arms the player with the shotgun; the mouse fires it.
        WeaponBox shotgunBox = scene.weaponItems.GetComponentInChildren<WeaponBox>();
        // If the maze's fixed weapon is the shotgun, the rounds already held count toward it; for
        // example, with 15 + 10 + 8 from the shotgun box the count is 33. Otherwise only the
        // shotgun box's rounds show.
        int shells = shotgunBox.bulletCount + (fixedWeapon == FPSWeaponEnum.SHOT_GUN ? 15 + ammo.bulletCount : 0);
        touch(shotgunBox, player);
        Engine.Step();
        Assert.Equal(shells.ToString(), scene.bulletCount.text);
        Assert.True(scene.fpsWeapon.shotgun.activeSelf);
        // The button is held for one frame and released the next, so exactly one shell is fired.
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Engine.Step();
        Assert.Equal((shells - 1).ToString(), scene.bulletCount.text);
        Assert.Equal("ShotGunShoot", scene.fpsWeapon.handsAnimator.currentState);

        // A red gate sends the player to the other red gate.
        TransferGate[] gates = scene.buildingBlockItems.GetComponentsInChildren<TransferGate>();
        Assert.Equal(2, gates.Length);
        // With the two gates in place, no further red gate can be set.
        Assert.False(TransferGate.CanSetTransferGate(SandboxScene.TRANSFER_GATE_RED));
        // The gate's trigger is its TransferGateDetection child, not the gate itself.
        touch(gates[0].GetComponentInChildren<TransferGateDetection>(), player);
        Engine.RunSeconds(0.3f);
        Assert.Equal(gates[1].spawnPosition.position, player.FPSCapsule.transform.position);
        // After 0.3 s the player stands at the other gate's spawn point, and the transfer flag is
        // cleared again.
        Assert.False(player.getIsTransfer());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void MazeCoinsBuyTheLockedSkinWhichTheSandboxThenPlaces()
    {
        MainMenuScene menu = openChallenge();
        MazeAnimalDisplay entry = menu.mazeAnimalDisplayParent.GetComponentInChildren<MazeAnimalDisplay>();
        Assert.Equal(UnitPrefabs.PTERANODON, entry.AnimalID);
        // The pteranodon skin costs 100 maze coins, and a new save holds 0.
        Assert.Equal("100", entry.NeedCoinTxt.text);
        Assert.True(entry.ExchangeBtn.activeSelf);

        // Short of coins: the pop-up, nothing spent, nothing bought.
        click(entry.ExchangeBtn.GetComponent<Button>());
        Assert.True(menu.notEnoughCoinPopUp.activeSelf);
        Assert.False(SaveManager.Instance.IsItemAvailable(UnitPrefabs.PTERANODON));
        click(menu.notEnoughCoinPopUp.GetComponentInChildren<TransitionButton>());

        // 150 coins are added straight to the save, and the menu's label follows them.
        SaveManager.Instance.IncreaseMazeCoin(150);
        Assert.Equal("150", menu.mazeCoinsText.text);
        click(entry.ExchangeBtn.GetComponent<Button>());
        Assert.False(menu.notEnoughCoinPopUp.activeSelf);
        // 150 - 100 = 50 after the purchase.
        Assert.Equal("50", menu.mazeCoinsText.text);
        Assert.False(entry.ExchangeBtn.activeSelf);
        Assert.True(entry.OwnBtn.activeSelf);
        SaveFile saved = savedFile();
        Assert.Equal(50, saved.UserTotalMazeCoin);
        // The bought unit is recorded in the save's list of items that are not free.
        Assert.Equal(new[] { UnitPrefabs.PTERANODON }, saved.NotFreeItems);

        // In the sandbox the pteranodon's skin has no lock any more: it is chosen and placed.
        click(menu.challengeBackButton);
        Engine.RunSeconds(0.2f);
        click(menu.sandboxButton);
        Engine.RunSeconds(1f);
        scene = SandboxScene.current;
        // The unit's icon is reached and clicked as the player does; its skin now shows no lock.
        click(showIcon(UnitPrefabs.PTERANODON));
        Assert.False(scene.skinLock.gameObject.activeSelf);
        click(scene.unitIconSkin);
        Assert.False(scene.skinMenu.activeSelf);
        Assert.False(scene.lockGuide.activeSelf);
        // With the skin chosen, a click on the ground places the pteranodon.
        clickAt(new Vector3(5f, 0f, 5f));
        Assert.Equal(UnitPrefabs.PTERANODON, scene.animals.GetComponentInChildren<IAnimal>().getPrefabIndex());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void MazeBattlesAreCountedPerDay()
    {
        MainMenuScene menu = OpenMainMenu();
        // The stored value has the form date,count; a count from another day is read as 0 today.
        PlayerPrefs.SetString("Maze_BattleTimes", "01/01/2000,5");
        Assert.Equal(0, menu.fpsMazeBattleManage.GetBattleTimes());
        menu.fpsMazeBattleManage.SetBattleTimes();
        menu.fpsMazeBattleManage.SetBattleTimes();
        // Each SetBattleTimes call adds one to today's count, starting from 0 because the old date
        // was dropped.
        Assert.Equal(2, menu.fpsMazeBattleManage.GetBattleTimes());
        Assert.Equal(DateTime.Now.ToShortDateString() + ",2", PlayerPrefs.GetString("Maze_BattleTimes"));
    }

    [Fact]
    public void TheDebugPanelsShowAPlacedAnimal()
    {
        open();
        List<string> logged = new List<string>();
        // Every log entry is kept as "kind: message", so the quick test's lines can be matched
        // exactly.
        Debug.logged += (kind, message) => logged.Add(kind + ": " + message);
        IAnimal spider = place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 2, new Vector3(4f, 0f, 4f));

        click(scene.animalDebuggingButton);
        // The debug panel shows the placed spider's prefab index, AI mode and activity mode.
        Assert.Equal("Index: " + UnitPrefabs.SABRE_TOOTHED_SPIDER, scene.animalDebugging.PrefabIndexTxt.text);
        Assert.Equal("AIMode: " + spider.getCurrentAIMode(), scene.animalDebugging.AImodeTxt.text);
        Assert.Equal("ActivityMode: " + spider.getCurrentActivityMode(), scene.animalDebugging.ActivityModeTxt.text);

        // The quick test logs the unit's team, health and detection range.
        click(scene.quickTestButton);
        Assert.Contains("Log: Team: 2", logged);
        Assert.Contains("Log: Health: " + spider.getDamageProcessor().getHealth(), logged);
        Assert.Contains("Log: Detection Range: " + spider.enemySearcher.getDetectionRange(), logged);
        Assert.Empty(exceptions);
    }
}
