using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs on a fresh engine with data folders of its own.
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir;

    protected GameTest()
    {
        dataDir = Path.Combine(Path.GetTempPath(), "absim-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(dataDir, "persistent"));
        Environment.SetEnvironmentVariable("STREAMING_ASSETS_PATH", Path.Combine(dataDir, "streaming"));
        Debug.printToConsole = false;
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }

    // The game's statics a sandbox job leans on, back to a fresh process's values.
    public static void ResetSandboxStatics()
    {
        var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
        typeof(GameSettings).GetField("initiated", flags).SetValue(null, false);
        GameSettings.audioMaxVolumes.Clear();
        IAnimal.animalRegister = new System.Collections.Generic.List<IAnimal>();
        SandboxMainScript.BATTLE_IN_PROGRESS = false;
        typeof(SandBoxCustomBattleInit).GetField("INIT_CUSTOM_SANDBOX_BATTLE", flags).SetValue(null, false);
        typeof(SandBoxCustomBattleInit).GetField("IS_CUSTOM_SANDBOX_BATTLE", flags).SetValue(null, false);
        typeof(GameTmpDataManager).GetField("instance", flags).SetValue(null, null);
        CameraPanning.motionRelativeToCamAxis = true;
        CameraPanning.cameraPanningEnabled = true;
        CameraRotate.isCameraLocked = false;
        UnitIcon.selectedUnitIconAnimator = null;
    }

    // Opens the "Sandbox" scene as the game loads it and runs its first frames (the team-1 selection comes after 0.1 s).
    public static SandboxScene OpenSandbox()
    {
        ResetSandboxStatics();
        Scenes.Install();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Sandbox");
        Engine.RunSeconds(0.2f);
        return SandboxScene.current;
    }

    // The game's statics the main menu leans on (with those above), back to a fresh process's values.
    public static void ResetMenuStatics()
    {
        ResetSandboxStatics();
        SaveManager.UserSaveFile = null;
        MainMenu.alreadyStartedTheGame = false;
        OnReturnToMainMenuScript.menuToShowOnReturn = OnReturnToMainMenuScript.MENU_TO_SHOW.NONE;
    }

    // Opens the "MainMenu" scene as the game loads it and runs its first frames (startMainMenu, the buttons coming in).
    public static MainMenuScene OpenMainMenu()
    {
        ResetMenuStatics();
        Scenes.Install();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Engine.RunSeconds(0.5f);
        return MainMenuScene.current;
    }

    // The game's statics a battle leans on (spawners, hot keys, the victory checker's countdown and flag, the units'
    // staggered timers, the paused audio), back to a fresh process's values.
    public static void ResetBattleStatics()
    {
        var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
        Spawner.spawners.Clear();
        HotKeysScript.showAnimalHP = false;
        HotKeysScript.showAnimalProps = false;
        HotKeysScript.showTeamColours = true;
        SandboxVictoryChecker.CountdownFeature = false;
        SandboxVictoryChecker.CountDownTime = 120f;
        SandboxVictoryChecker.capturedTheFlag = false;
        StartSandBoxBattle.battleStartTime = 0f;
        AudioListener.pause = false;
        typeof(EnemySearcher).GetField("detectionSeparation", flags).SetValue(null, 0f);
        typeof(IAnimal).GetField("nextTimeToCheckForGroundTimeSeparator", flags).SetValue(null, 0f);
    }
}
