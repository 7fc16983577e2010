using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs on a fresh engine with data folders of its own.
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir;

    // The exceptions the game's scripts log once watchExceptions() is called; a test asserts there are none.
    protected readonly List<string> exceptions = new List<string>();

    // The sandbox the helpers below act on: the one open() opened, or the one a test took from SandboxScene.current.
    protected SandboxScene scene;

    /// <summary>
    /// Statics and environment variables are process-wide, so tests must run one after another,
    /// each with its own folders. The battle statics are reset here; the sandbox and menu statics
    /// only when a scene is opened.
    /// </summary>
    protected GameTest()
    {
        // A fresh GUID ("N" gives 32 hex digits, no hyphens) per test, so one test's save file and
        // maps never reach another.
        dataDir = Path.Combine(Path.GetTempPath(), "absim-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(dataDir, "persistent"));
        Environment.SetEnvironmentVariable("STREAMING_ASSETS_PATH", Path.Combine(dataDir, "streaming"));
        Debug.printToConsole = false;
        Engine.Reset();
        ResetBattleStatics();
    }

    public void Dispose()
    {
        Engine.Reset();
        // An IOException, such as a file still open, leaves the folder behind rather than failing
        // the test.
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }

    // The game's statics a sandbox job leans on, back to a fresh process's values.
    public static void ResetSandboxStatics()
    {
        // Public and NonPublic, since some of these fields are private. If a field is renamed,
        // GetField returns null and the SetValue below throws NullReferenceException.
        var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
        typeof(GameSettings).GetField("initiated", flags).SetValue(null, false);
        GameSettings.audioMaxVolumes.Clear();
        IAnimal.animalRegister = new System.Collections.Generic.List<IAnimal>();
        SaveManager.UserSaveFile = null; // read again from this test's data folder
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
        // The statics are reset before the scene loads, so its scripts start from a fresh
        // process's values.
        ResetSandboxStatics();
        Scenes.Install();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Sandbox");
        // 0.2 s covers the team-1 selection at 0.1 s.
        Engine.RunSeconds(0.2f);
        return SandboxScene.current;
    }

    // The game's statics the main menu leans on (with those above), back to a fresh process's values.
    public static void ResetMenuStatics()
    {
        ResetSandboxStatics();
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

    protected void watchExceptions()
    {
        watchExceptions(exceptions);
    }

    // Adds to the list every exception the game's scripts log from now on.
    public static void watchExceptions(List<string> into)
    {
        // Each call adds another handler, and none is removed here, so watching the same list
        // twice records each exception twice. Only the kind "Exception" counts, matched exactly.
        Debug.logged += (kind, message) => { if (kind == "Exception") into.Add(message); };
    }

    // Opens the sandbox as this test's scene, its exceptions watched from then on.
    protected SandboxScene open()
    {
        scene = OpenSandbox();
        watchExceptions();
        return scene;
    }

    // ---- the player's hands

    // A click on a menu button (buttons are IPointerDownHandlers), then a frame for what it starts (unless step is false).
    protected static void click(IPointerDownHandler button, bool step = true)
    {
        // A hidden button fails the test, because the player could not have clicked it.
        Assert.True(((Component)button).gameObject.activeInHierarchy, "hidden: " + ((Component)button).name);
        button.OnPointerDown(new PointerEventData());
        if (step) Engine.Step();
    }

    // A click on a UI Button (its onClick), then a frame.
    protected static void click(UnityEngine.UI.Button button)
    {
        Assert.True(button.gameObject.activeInHierarchy, "hidden: " + button.name);
        button.onClick.Invoke();
        Engine.Step();
    }

    // Text typed into a field, then the edit ended (the player leaves the field).
    protected static void type(UnityEngine.UI.InputField field, string text)
    {
        field.text = text;
        // The end-edit listeners get the text as it stands after the assignment.
        field.onEndEdit.Invoke(field.text);
    }

    // A dropdown's option picked by its text.
    protected static void pick(UnityEngine.UI.Dropdown dropdown, string option)
    {
        // An option text not in the list gives FindIndex -1, and -1 is what the setter receives.
        dropdown.value = dropdown.options.FindIndex(o => o.text == option);
    }

    // A pop-up's OK button (or its No), which closes it.
    protected static void closePopUp(GameObject popUp)
    {
        // The first TransitionButton2 in hierarchy order is the one clicked. The assert checks the
        // pop-up is closed after that click's frame.
        click(popUp.GetComponentInChildren<TransitionButton2>());
        Assert.False(popUp.activeSelf);
    }

    // A key pressed for a frame, then a frame with it let go.
    protected static void press(string key)
    {
        // Held for exactly one frame, so a key-down check fires once; the second frame gives the
        // release.
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
    }

    // A mouse button (0 left, 1 right) pressed for a frame over a point of the world, as the player's camera sees it.
    protected void mouseClick(Vector3 where, int button = 0)
    {
        Input.mousePosition = scene.playerCamera.WorldToScreenPoint(where);
        Input.SetMouseButton(button, true);
        Engine.Step();
        // Released without a frame of its own; callers run the frames that follow.
        Input.SetMouseButton(button, false);
    }

    // The player clicks (or right-clicks) a point of the world through the sandbox's placing area.
    protected void clickAt(Vector3 where, int button = 0)
    {
        // The placing area is entered first, as by the player's pointer, before the click reaches
        // it.
        scene.unitPlacer.OnPointerEnter(new PointerEventData());
        mouseClick(where, button);
        // 0.3 s for what the click places to appear.
        Engine.RunSeconds(0.3f);
    }

    protected void selectTeam(int team)
    {
        click(scene.teamButton);
        // Teams count from 1 and the buttons from 0, so team 1 is button 0.
        click(scene.teamSelectButtons[team - 1]);
    }

    // A unit's icon, shown as the player reaches it: the unit group button, then its group pointed at and clicked.
    protected UnitIcon showIcon(int prefabIndex)
    {
        click(scene.unitGroupButton);
        UnitGroupSelect group = scene.unitGroupOf(prefabIndex);
        group.OnPointerEnter(new PointerEventData());
        click(group);
        return scene.unitIcon(prefabIndex);
    }

    // A unit's icon, and its skin where the icon opens a skins menu.
    protected void chooseUnit(int prefabIndex)
    {
        UnitIcon icon = showIcon(prefabIndex);
        click(icon);
        if (icon.skinMenuToOpen != null) click(scene.unitIconSkin);
    }

    // Places what an icon makes as the player does: the team, the icon, a click on the ground through the placing area.
    protected void place(IPointerDownHandler icon, int team, Vector3 where)
    {
        selectTeam(team);
        click(icon);
        clickAt(where);
    }

    // Places a unit the same way; the unit placed.
    protected IAnimal place(int prefabIndex, int team, Vector3 where)
    {
        selectTeam(team);
        chooseUnit(prefabIndex);
        clickAt(where);
        // This relies on the placed unit being the last one registered. Last() throws if nothing
        // is registered.
        return IAnimal.getAnimalRegister().Last();
    }

    protected void startBattle()
    {
        click(scene.startBattleButton);
        Engine.RunSeconds(0.3f); // the landscape after 0.1 s, the units' AI after another 0.1 s
    }

    // ---- the physics engine's part

    // A trigger touches another collider: the OnTriggerEnter of the trigger's scripts.
    public static void touch(Component trigger, Collider other)
    {
        foreach (MonoBehaviour script in trigger.GetComponents<MonoBehaviour>())
        {
            // Private handlers are found too. A script without OnTriggerEnter is skipped.
            // GetMethod throws AmbiguousMatchException if a script overloads the name.
            System.Reflection.MethodInfo enter = script.GetType().GetMethod("OnTriggerEnter",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            if (enter != null) enter.Invoke(script, new object[] { other });
        }
    }

    // The collider of a unit's first body part that takes damage.
    public static Collider flesh(IAnimal animal)
    {
        // If the unit has no DamageTaker, GetComponentInChildren returns null and this throws.
        return animal.GetComponentInChildren<DamageTaker>().GetComponent<Collider>();
    }

    // Where the mouse picks a unit.
    protected static Vector3 pickPoint(IAnimal animal) { return animal.animalInfo.transform.position; }

    // The unit creator: a part's icon, then a click on the animal's flesh (its first collider on the flesh layer).
    protected void attach(IPointerDownHandler partIcon, IAnimal animal)
    {
        click(partIcon);
        // First() throws when no collider of the unit is on the flesh layer.
        clickAt(animal.GetComponentsInChildren<Collider>().First(c => c.gameObject.layer == SandboxScene.FLESH_LAYER).bounds.center);
    }
}
