/*
 * Builds the battle side of the sandbox scene at run time, creating each GameObject and component
 * and then setting the references between them. Each block can only point at objects made above
 * it, so the steps run in this order: the CommandoBo prefab, then the control parts, then the
 * refusal pop-ups, timers and countdown, then the end pop-ups and the victory checker, then the
 * start and end scripts, then the pop-ups' buttons and the maze manager. mainScript is handed out
 * last. Every button helper goes through battleButton, which sets buttonPingAtCam by reflection.
 */
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

// The "Sandbox" scene's battle parts, in their plainest form:
// - starting a battle: StartBattleButton → StartSandBoxBattle, with its refusal pop-ups (no player army, no enemies, no
//   capture flag), the main menu's animator it moves out, and the victory and defeat timers;
// - watching it: SandboxVictoryChecker (inactive until the battle starts) with its end pop-ups (sandbox, custom battle,
//   FPS maze), the timers' texts and the countdown; the end pop-ups keep watching (EndBattlePopUpContinueButton) or end
//   the battle (EndBattleButton); a custom battle's pop-ups lead back to the main menu (SandBoxExitButton);
// - ending it: the back button (an ActivateButton) opens the end-battle pop-up, which resumes (CloseEndBattlePopUp) or
//   ends (EndBattleButton → EndSandboxBattle, which restores the map as it was before the battle);
// - controlling it: TimeSpeedControl (the world's 30 sound sources, the battle music and a general source),
//   HotKeysScript (pause, HP bars, unit properties, team colours), FPSControl with its HUD and the dock the camera rides,
//   RidingSystem, and the scene's CursorScript wired to the pop-ups it checks;
// - the sandbox's FPSMazeBattleManage (isSandbox), which StartSandBoxBattle asks for the maze score even in ordinary
//   battles (the maze's own parts are wired in SandboxScene.Maze.cs);
// - a unit the player can take control of in third and first person: the CommandoBo prefab (index 35, "Animals/
//   CommandoBo") with its CommandoBoFPS, in its plainest form (three bodies of the ragdoll, the gun in its hand with its
//   tracer, grenade and hit effects).
public partial class SandboxScene
{
    // Start.
    public Animator mainMenuAnimator;
    public StartSandBoxBattle startSandBoxBattle;
    public StartBattleButton startBattleButton;
    public GameObject playerNeedsAnArmyPopUp;
    public GameObject needAtLeastTwoArmiesPopUp;
    public GameObject needACaptureFlagPopUp;
    public GameObject victoryTimer;
    public GameObject defeatTimer;
    public Text victoryTime;
    public Text defeatTime;
    public SandboxBattleCountdown countDown;
    public Text countdownText;

    // Watch: the victory checker and its end pop-ups.
    public GameObject victoryCheckerObject;
    /// <summary>
    /// The checker's component. The start and end scripts are given its GameObject
    /// (victoryCheckerObject), not this component.
    /// </summary>
    public SandboxVictoryChecker victoryChecker;
    public GameObject victoryPopUpSandBox;
    public GameObject defeatPopUpSandBox;
    public GameObject victoryPopUpCustomBattle;
    public GameObject defeatPopUpCustomBattle;
    public GameObject victoryPopUpMaze;
    public GameObject defeatPopUpMaze;
    public EndBattleButton victoryEndBattleButton;
    public EndBattleButton defeatEndBattleButton;
    public EndBattlePopUpContinueButton victoryContinueButton;
    public EndBattlePopUpContinueButton defeatContinueButton;
    public EndBattlePopUpContinueButton customVictoryContinueButton;
    public EndBattlePopUpContinueButton customDefeatContinueButton;
    public SandBoxExitButton customVictoryExitButton;
    public SandBoxExitButton customDefeatExitButton;

    // End.
    public ActivateButton backButton;
    public GameObject endBattlePopUp;
    public EndBattleButton endBattleButton;
    public CloseEndBattlePopUp closeEndBattlePopUp;
    public EndSandboxBattle endSandboxBattle;

    // Control.
    public TimeSpeedControl timeSpeedControl;
    public AudioSource generalAudioSource;
    public HotKeysScript hotKeysScript;
    public FPSControl fpsControl;
    public Transform fpsDock;
    public GameObject cannotControlAnimPopUp;
    public GameObject aimer;
    public GameObject fpsDashboard;
    public GameObject handsContainer;
    public Text fpsHealthBar;
    public Text bulletCount;
    public GameObject bulletPanel;
    public Text scoreText;
    public GameObject scoreBG;
    public GameObject scoreProgress;
    public Text mazeCoinText;
    public RidingSystem ridingSystem;

    // The sandbox's maze manager (isSandbox).
    public FPSMazeBattleManage fpsMazeBattleManage;

    public const int COMMANDO_BO = 35;
    /// <summary>
    /// The path under which registerCommandoBo registers the commando's root object.
    /// </summary>
    public const string COMMANDO_BO_PATH = "Animals/CommandoBo";

    /// <summary>
    /// Each assignment reads fields set above it, so moving a block below its users leaves those
    /// users holding null. For example, the cursor script and the victory checker read fpsControl,
    /// which buildFPSControl sets before them, and every endButton call reads endSandboxBattle,
    /// which must exist before the pop-ups' buttons are made.
    /// </summary>
    partial void buildBattleParts()
    {
        // registerCommandoBo is static and uses none of the scene's fields, so it can run before
        // any battle object exists.
        registerCommandoBo();
        // The battle scripts live under the world and their UI under the canvas: battle holds the
        // scripts, and hud holds the in-battle texts and the back button.
        GameObject battle = child("Battle", world.transform);
        GameObject hud = child("BattleHUD", canvas.transform);

        // The start and end scripts both receive this Animator, and the start button is made its
        // child, so the button sits inside the menu it moves.
        mainMenuAnimator = child("MainMenuButtons", canvas.transform).AddComponent<Animator>();

        // Control first: the start and end scripts and the pop-ups' buttons refer to these.
        timeSpeedControl = child("TimeSpeedControl", battle.transform).AddComponent<TimeSpeedControl>();
        // Copies the audio manager's audioSource1 through audioSource30 into TimeSpeedControl's
        // fields of the same names by reflection. i runs from 1 to 30 inclusive, so i = 7 copies
        // AudioManager.audioSource7 into TimeSpeedControl.audioSource7. GetField returns null for
        // a name a type lacks, and the chained call then throws, so both types need all 30 public
        // fields.
        for (int i = 1; i <= 30; i++)
        {
            typeof(TimeSpeedControl).GetField("audioSource" + i)
                .SetValue(timeSpeedControl, typeof(AudioManager).GetField("audioSource" + i).GetValue(audioManager));
        }
        // The battle music's own AudioSource. GetComponent gives null if battleMusicScript's
        // object has none.
        timeSpeedControl.backgroundAudioSource = battleMusicScript.GetComponent<AudioSource>();
        generalAudioSource = child("GeneralAudio", player.transform).AddComponent<AudioSource>();
        timeSpeedControl.generalAudioSource = generalAudioSource;

        // HotKeysScript is handed the same TimeSpeedControl built above, which is why it comes
        // after it.
        hotKeysScript = child("HotKeys", battle.transform).AddComponent<HotKeysScript>();
        hotKeysScript.timeSpeedControl = timeSpeedControl;

        // fpsControl has to exist before the cursor script, the victory checker and the end script
        // are wired below, since all three take it.
        buildFPSControl(battle, hud);

        // RidingSystem is given only the unit selector and the player.
        ridingSystem = child("RidingSystem", battle.transform).AddComponent<RidingSystem>();
        ridingSystem.unitSelector = unitSelector;
        ridingSystem.player = player;

        // Start.
        playerNeedsAnArmyPopUp = inactive("PlayerNeedsAnArmyPopUp", canvas.transform);
        needAtLeastTwoArmiesPopUp = inactive("NeedAtLeastTwoArmiesPopUp", canvas.transform);
        needACaptureFlagPopUp = inactive("NeedACaptureFlagPopUp", canvas.transform);
        // The three refusal pop-ups sit inactive on the canvas and each goes through closer, the
        // helper also used for the cannot-control pop-up. StartSandBoxBattle receives all three.
        foreach (GameObject refusal in new[] { playerNeedsAnArmyPopUp, needAtLeastTwoArmiesPopUp, needACaptureFlagPopUp }) closer(refusal);
        // Each timer is an inactive HUD object with a Time text child. The same objects and texts
        // go to the victory checker, the start script and the end script, so all three act on one
        // shared instance.
        victoryTimer = inactive("VictoryTimer", hud.transform);
        victoryTime = text("Time", victoryTimer.transform, "");
        defeatTimer = inactive("DefeatTimer", hud.transform);
        defeatTime = text("Time", defeatTimer.transform, "");
        // The countdown component and its text share one inactive HUD object, and its txtCountdown
        // field is set by name through setSerialized.
        GameObject countdownObject = inactive("Countdown", hud.transform);
        countDown = countdownObject.AddComponent<SandboxBattleCountdown>();
        countdownText = text("Text", countdownObject.transform, "");
        setSerialized(countDown, "txtCountdown", countdownText);

        // The end pop-ups.
        victoryPopUpSandBox = inactive("VictoryPopUp", canvas.transform);
        // There are three pairs of end pop-ups, one per kind of battle (sandbox, custom battle,
        // maze), and the victory checker receives all six.
        defeatPopUpSandBox = inactive("DefeatPopUp", canvas.transform);
        victoryPopUpCustomBattle = inactive("VictoryPopUpCustomBattle", canvas.transform);
        defeatPopUpCustomBattle = inactive("DefeatPopUpCustomBattle", canvas.transform);
        victoryPopUpMaze = inactive("VictoryPopUpMaze", canvas.transform);
        defeatPopUpMaze = inactive("DefeatPopUpMaze", canvas.transform);
        // Only the maze pair gets a MazeResultDisplay with Score and MazeCoin texts. The other
        // four pop-ups carry no score text.
        foreach (GameObject mazePopUp in new[] { victoryPopUpMaze, defeatPopUpMaze })
        {
            MazeResultDisplay result = mazePopUp.AddComponent<MazeResultDisplay>();
            result.Score = text("Score", mazePopUp.transform, "");
            result.MazeCoin = text("MazeCoin", mazePopUp.transform, "");
        }
        // The back button activates endBattlePopUp, so the pop-up is made before the button.
        endBattlePopUp = inactive("EndBattlePopUp", canvas.transform);
        backButton = child("BackButton", hud.transform).AddComponent<ActivateButton>();
        backButton.buttonPingAtCam = buttonPingAtCam;
        backButton.toActivate = endBattlePopUp;

        // The cursor script is given the sandbox pair, the end-battle pop-up and the custom
        // victory pop-up, but not the custom defeat pop-up or the maze pair. It also takes
        // fpsControl, built earlier.
        cursorScript.victoryPopUp = victoryPopUpSandBox;
        cursorScript.defeatPopUp = defeatPopUpSandBox;
        cursorScript.endBattlePopUp = endBattlePopUp;
        cursorScript.victoryCustomPopUp = victoryPopUpCustomBattle;
        cursorScript.fpsControl = fpsControl;

        // Kept inactive, so the checker does nothing until a battle starts. Its timers, texts and
        // countdown are the same objects the start script receives.
        victoryCheckerObject = inactive("VictoryChecker", battle.transform);
        victoryChecker = victoryCheckerObject.AddComponent<SandboxVictoryChecker>();
        victoryChecker.cursorScript = cursorScript;
        victoryChecker.victoryPopUpSandBox = victoryPopUpSandBox;
        victoryChecker.defeatPopUpSandBox = defeatPopUpSandBox;
        victoryChecker.victoryPopUpCustomBattle = victoryPopUpCustomBattle;
        victoryChecker.defeatPopUpCustomBattle = defeatPopUpCustomBattle;
        victoryChecker.victoryPopUpMaze = victoryPopUpMaze;
        victoryChecker.defeatPopUpMaze = defeatPopUpMaze;
        victoryChecker.victoryTime = victoryTime;
        victoryChecker.defeatTime = defeatTime;
        victoryChecker.victoryTimer = victoryTimer;
        victoryChecker.defeatTimer = defeatTimer;
        victoryChecker.countDown = countDown;
        victoryChecker.fPSControl = fpsControl;

        // Start and end.
        startSandBoxBattle = child("StartSandBoxBattle", battle.transform).AddComponent<StartSandBoxBattle>();
        // StartSandBoxBattle receives every refusal pop-up, the countdown, both timers and the
        // checker's GameObject rather than its component.
        startSandBoxBattle.mainMenuAnimator = mainMenuAnimator;
        startSandBoxBattle.buildingBlockItems = buildingBlockItems.gameObject;
        startSandBoxBattle.weaponItems = weaponItems.gameObject;
        startSandBoxBattle.victoryChecker = victoryCheckerObject;
        startSandBoxBattle.unitPlacer = unitPlacer;
        startSandBoxBattle.unitSelector = unitSelector;
        startSandBoxBattle.landscapeManager = landscapeManager;
        startSandBoxBattle.cursorScript = cursorScript;
        startSandBoxBattle.needAtLeastTwoArmiesPopUp = needAtLeastTwoArmiesPopUp;
        startSandBoxBattle.playerNeedsAnArmyPopUp = playerNeedsAnArmyPopUp;
        startSandBoxBattle.needACaptureFlagPopUp = needACaptureFlagPopUp;
        startSandBoxBattle.countDown = countDown;
        startSandBoxBattle.victoryTimer = victoryTimer;
        startSandBoxBattle.defeatTimer = defeatTimer;
        startSandBoxBattle.HotKeysScript = hotKeysScript;
        // Parented under the main menu object, so the button belongs to the menu the animator
        // moves. It is given startSandBoxBattle.
        startBattleButton = child("StartBattleButton", mainMenuAnimator.transform).AddComponent<StartBattleButton>();
        startBattleButton.buttonPingAtCam = buttonPingAtCam;
        startBattleButton.startSandBoxBattleScript = startSandBoxBattle;

        // The end script gets only the sandbox victory and defeat pop-ups and the end-battle
        // pop-up, plus the same timers, hot keys and time control the start script uses.
        // loadingScreen is set by field name.
        endSandboxBattle = child("EndSandboxBattle", battle.transform).AddComponent<EndSandboxBattle>();
        endSandboxBattle.mainMenuAnimator = mainMenuAnimator;
        endSandboxBattle.defeatPopUp = defeatPopUpSandBox;
        endSandboxBattle.victoryPopUp = victoryPopUpSandBox;
        endSandboxBattle.endBattlePopUp = endBattlePopUp;
        endSandboxBattle.victoryChecker = victoryCheckerObject;
        endSandboxBattle.fpsControl = fpsControl;
        endSandboxBattle.unitSelector = unitSelector;
        endSandboxBattle.timeSpeedControl = timeSpeedControl;
        endSandboxBattle.landscapesManager = landscapeManager;
        endSandboxBattle.victoryTimer = victoryTimer;
        endSandboxBattle.defeatTimer = defeatTimer;
        endSandboxBattle.HotKeysScript = hotKeysScript;
        setSerialized(endSandboxBattle, "loadingScreen", loadingScreen);

        // The end pop-ups' buttons.
        endBattleButton = endButton("EndBattleButton", endBattlePopUp);
        // The end-battle pop-up gets two buttons: one that ends the battle, and a resume button
        // that takes the pop-up, the time control and the cursor script.
        closeEndBattlePopUp = battleButton<CloseEndBattlePopUp>("ResumeButton", endBattlePopUp);
        closeEndBattlePopUp.endBattlePopUp = endBattlePopUp;
        closeEndBattlePopUp.timeSpeedControl = timeSpeedControl;
        closeEndBattlePopUp.cursorScript = cursorScript;

        // The sandbox pop-ups get an end button and a continue button. The custom-battle pop-ups
        // get a continue button and a main-menu button but no end button. Each button is a child
        // of its own pop-up.
        victoryEndBattleButton = endButton("EndBattleButton", victoryPopUpSandBox);
        defeatEndBattleButton = endButton("EndBattleButton", defeatPopUpSandBox);
        victoryContinueButton = continueButton(victoryPopUpSandBox);
        defeatContinueButton = continueButton(defeatPopUpSandBox);
        customVictoryContinueButton = continueButton(victoryPopUpCustomBattle);
        customDefeatContinueButton = continueButton(defeatPopUpCustomBattle);
        customVictoryExitButton = exitButton(victoryPopUpCustomBattle);
        customDefeatExitButton = exitButton(defeatPopUpCustomBattle);

        // The maze manager of the sandbox scene.
        GameObject maze = child("FPSMazeBattleManage", battle.transform);
        // hiddenObjs starts as an empty array. buildMazeParts later sets hiddenObjs, mazeGenerator
        // and the victory buttons on this same component, and it reads victoryPopUpMaze,
        // mainMenuAnimator and handsContainer from this method, so it can only run after this
        // method.
        fpsMazeBattleManage = maze.AddComponent<FPSMazeBattleManage>();
        setSerialized(fpsMazeBattleManage, "isSandbox", true);
        setSerialized(fpsMazeBattleManage, "loadingScreen", loadingScreen);
        setSerialized(fpsMazeBattleManage, "hiddenObjs", new GameObject[0]);
        setSerialized(fpsMazeBattleManage, "backButton", backButton);
        setSerialized(fpsMazeBattleManage, "fPScontroller", fpsControl);
        setSerialized(fpsMazeBattleManage, "startSandBoxBattle", startSandBoxBattle);
        setSerialized(fpsMazeBattleManage, "prefabsManager", prefabsManager);

        // Runs last because all five receivers must exist by then. mainScript itself is a scene
        // field this method doesn't create.
        wireBattleMainScript();
    }

    // FPSControl: the dock the camera rides on a unit's body, the aimer, the dashboard (health, bullets, the maze's score
    // and coins), the hands, and the pop-up for a unit that can't be controlled.
    void buildFPSControl(GameObject battle, GameObject hud)
    {
        // fpsControl is created first, then each part it drives, then all of them are handed to
        // it. The HUD parts go under hud, the dock under the world, and the hands container under
        // the player.
        fpsControl = child("FPSControl", battle.transform).AddComponent<FPSControl>();
        fpsDock = child("FPSDock", world.transform).transform;
        // This pop-up goes through the same closer helper as the refusal pop-ups.
        cannotControlAnimPopUp = inactive("CannotControlAnimPopUp", canvas.transform);
        closer(cannotControlAnimPopUp);
        // The aimer, the dashboard and the hands container start inactive. The bullet panel, the
        // score background and the coin holder are active children of the dashboard, so they show
        // whenever the dashboard does.
        aimer = inactive("Aimer", hud.transform);
        fpsDashboard = inactive("FPSDashboard", hud.transform);
        fpsHealthBar = text("Health", fpsDashboard.transform, "");
        bulletPanel = child("BulletPanel", fpsDashboard.transform);
        bulletCount = text("BulletCount", bulletPanel.transform, "");
        scoreBG = child("ScoreBG", fpsDashboard.transform);
        scoreText = text("Score", scoreBG.transform, "");
        scoreProgress = child("ScoreProgress", scoreBG.transform);
        GameObject mazeCoins = child("MazeCoins", fpsDashboard.transform);
        mazeCoinText = text("MazeCoin", mazeCoins.transform, "");
        handsContainer = inactive("HandsContainer", player.transform);

        fpsControl.gameComponents = player.transform.parent; // the camera rig is a root of the scene
        fpsControl.timeSpeedControl = timeSpeedControl;
        fpsControl.unitSelector = unitSelector;
        fpsControl.cameraPanning = cameraPanning;
        fpsControl.cameraRotate = cameraRotate;
        fpsControl.cursorScript = cursorScript;
        fpsControl.player = player;
        fpsControl.FPSDock = fpsDock;
        fpsControl.cannotControlAnimPopUp = cannotControlAnimPopUp;
        fpsControl.aimer = aimer;
        fpsControl.FPSDashboard = fpsDashboard;
        fpsControl.handsContainer = handsContainer;
        fpsControl.healthBar = fpsHealthBar;
        fpsControl.bulletCount = bulletCount;
        fpsControl.BulletPanel = bulletPanel;
        fpsControl.ScoreText = scoreText;
        fpsControl.ScoreBG = scoreBG;
        fpsControl.ScoreProgress = scoreProgress;
        fpsControl.MazeCoinText = mazeCoinText;
        // A back-reference: the time control, built before this method, also points at fpsControl,
        // so each can reach the other.
        timeSpeedControl.fpsControl = fpsControl;
    }

    /// <summary>
    /// mainScript reaches four receivers through their fields and the maze manager by field name
    /// through setSerialized.
    /// </summary>
    void wireBattleMainScript()
    {
        startSandBoxBattle.mainScript = mainScript;
        endSandboxBattle.mainScript = mainScript;
        victoryChecker.mainScript = mainScript;
        fpsControl.mainScript = mainScript;
        setSerialized(fpsMazeBattleManage, "mainScript", mainScript);
    }

    /// <summary>
    /// Adds T on a new child of the pop-up and sets its buttonPingAtCam by reflection, so any
    /// button type works here. typeof(T).GetField finds only public fields and returns null if T
    /// has none of that name, and SetValue on null then throws. Every T used here therefore needs a
    /// public buttonPingAtCam.
    /// </summary>
    T battleButton<T>(string name, GameObject popUp) where T : Component
    {
        T button = child(name, popUp.transform).AddComponent<T>();
        typeof(T).GetField("buttonPingAtCam").SetValue(button, buttonPingAtCam);
        return button;
    }

    // Ends the battle (EndSandboxBattle).
    EndBattleButton endButton(string name, GameObject popUp)
    {
        // Every end button, in any pop-up, shares the one endSandboxBattle, so that object must be
        // built before any endButton call.
        EndBattleButton button = battleButton<EndBattleButton>(name, popUp);
        button.endSandboxBattle = endSandboxBattle;
        return button;
    }

    // "Keep watching": closes its pop-up.
    EndBattlePopUpContinueButton continueButton(GameObject popUp)
    {
        // Always named ContinueButton. It is handed its own pop-up as toDeactivate, plus the
        // cursor script.
        EndBattlePopUpContinueButton button = battleButton<EndBattlePopUpContinueButton>("ContinueButton", popUp);
        button.cursorScript = cursorScript;
        button.toDeactivate = popUp;
        return button;
    }

    // A custom battle's end: back to the main menu.
    SandBoxExitButton exitButton(GameObject popUp)
    {
        // The pop-up the button sits on is also its confirmPopUp. The main menu part, the blocker
        // and the fader animator are scene fields.
        SandBoxExitButton button = battleButton<SandBoxExitButton>("MainMenuButton", popUp);
        button.confirmPopUp = popUp;
        button.mainMenuPart = mainMenuPart;
        button.blockerForAllButton = blockerForAllButton;
        button.phaderAnimator = phaderAnimator;
        return button;
    }

    // ---- the CommandoBo prefab (registered first, so nothing of a prefab runs); its parts and wiring are a unit's
    // (UnitPrefabs), laid out for a man's height

    public static void registerCommandoBo()
    {
        // The bodies are nested. LowerSpine sits at local (0,1,0), UpperSpine 0.4 above it and
        // Head 0.4 above that, giving heights of 1, 1.4 and 1.8. ArmR sits at (0.3,0.1,0.2) from
        // UpperSpine, which is (0.3,1.5,0.2) from the root.
        GameObject root = new GameObject("CommandoBo");
        Resources.Register(COMMANDO_BO_PATH, root);
        Transform r = root.transform;

        Rigidbody lowerSpine = commandoBody("LowerSpine", r, new Vector3(0f, 1f, 0f), 20f, new Vector3(0.35f, 0.3f, 0.25f));
        Rigidbody upperSpine = commandoBody("UpperSpine", lowerSpine.transform, new Vector3(0f, 0.4f, 0f), 25f, new Vector3(0.45f, 0.45f, 0.3f));
        Rigidbody head = commandoBody("Head", upperSpine.transform, new Vector3(0f, 0.4f, 0f), 5f, new Vector3(0.25f, 0.3f, 0.25f));
        Rigidbody rightArm = commandoBody("ArmR", upperSpine.transform, new Vector3(0.3f, 0.1f, 0.2f), 3f, new Vector3(0.1f, 0.1f, 0.5f));
        // Only the upper spine and head joints are kept, and JointAngleCopyHumans gets those two.
        // The arm's joint is made but not stored.
        ConfigurableJoint upperSpineJoint = UnitPrefabs.joint(upperSpine, lowerSpine);
        ConfigurableJoint headJoint = UnitPrefabs.joint(head, upperSpine);
        UnitPrefabs.joint(rightArm, upperSpine);

        // The animated model the joints copy, and the aiming references.
        GameObject model = child("Model", r);
        Animator legsAnimator = child("Legs", model.transform).AddComponent<Animator>();
        Animator armsAnimator = child("Arms", model.transform).AddComponent<Animator>();
        Animator headAnimator = child("HeadModel", model.transform).AddComponent<Animator>();
        // The reference points line up with the bodies. SpineRef at 1.4 is UpperSpine's height,
        // and HeadRef 0.4 above it is the head's 1.8. PalmR at (0.3,0.1,0.4) from SpineRef lands
        // at (0.3,1.5,0.4), the same spot as PalmRAngleTarget under the root.
        Transform spineRef = child("SpineRef", model.transform, new Vector3(0f, 1.4f, 0f)).transform;
        Transform headRef = child("HeadRef", spineRef, new Vector3(0f, 0.4f, 0f)).transform;
        Transform palmR = child("PalmR", spineRef, new Vector3(0.3f, 0.1f, 0.4f)).transform;
        Transform spineRefAngleTarget = child("SpineRefAngleTarget", r, new Vector3(0f, 1.4f, 0f)).transform;
        Transform palmRAngleTarget = child("PalmRAngleTarget", r, new Vector3(0.3f, 1.5f, 0.4f)).transform;
        Transform dirToTarget = child("DirToTarget", r, new Vector3(0f, 1.4f, 0f)).transform;
        // The helmet and mask renderers sit on the head and the vest on the upper spine.
        // CommandoBoFPS gets all three.
        MeshRenderer helmet = child("Helmet", head.transform).AddComponent<MeshRenderer>();
        MeshRenderer mask = child("Mask", head.transform).AddComponent<MeshRenderer>();
        MeshRenderer vest = child("Vest", upperSpine.transform).AddComponent<MeshRenderer>();

        // The strength control reads this same JointAngleCopyHumans, and the damage processor
        // receives both.
        JointAngleCopyHumans angleCopy = root.AddComponent<JointAngleCopyHumans>();
        angleCopy.upperSpineRef = spineRef;
        angleCopy.headRef = headRef;
        angleCopy.upperSpine = upperSpineJoint;
        angleCopy.head = headJoint;
        CommandoBoJointStrengthControl jointStrength = root.AddComponent<CommandoBoJointStrengthControl>();
        jointStrength.joints = angleCopy;

        // What every unit has (the commando has no skin of its own, and its blood pool lies at its lower spine).
        GameObject taker1 = UnitPrefabs.damageTaker("DamageTaker", upperSpine.transform, new Vector3(0.45f, 0.45f, 0.3f), root);
        // There is one damage taker per collider body, each sized like that body's box. For
        // example, the upper spine's is 0.45 x 0.45 x 0.3.
        GameObject taker2 = UnitPrefabs.damageTaker("DamageTaker", lowerSpine.transform, new Vector3(0.35f, 0.3f, 0.25f), root);
        GameObject taker3 = UnitPrefabs.damageTaker("DamageTaker", head.transform, new Vector3(0.25f, 0.3f, 0.25f), root);
        UnitPrefabs.UnitParts parts = UnitPrefabs.commonParts(root, lowerSpine.transform, new UnitPrefabs.PartsLayout
        {
            infoSize = new Vector3(0.6f, 1.8f, 0.6f), infoCenter = new Vector3(0f, -0.1f, 0f),
            agentSpeed = 5f, minDistance = 2f,
            statsHeight = 2.2f, warningLabel = "Warning", teamColoursHeight = 2f,
            skin = false, bloodPoolPosition = false,
        });

        // HumanInfo has six position slots but the commando has three takers, so slots 4 to 6
        // repeat slots 1 to 3 in the same order.
        HumanInfo info = parts.infoObject.AddComponent<HumanInfo>();
        info.animalScriptObject = root;
        info.position1 = taker1;
        info.position2 = taker2;
        info.position3 = taker3;
        info.position4 = taker1;
        info.position5 = taker2;
        info.position6 = taker3;

        // The gun in the right hand.
        GameObject gunObject = child("MachineGun", rightArm.transform, new Vector3(0f, 0f, 0.3f));
        // The gun sits 0.3 forward of the arm, and its shot point is 0.4 further forward.
        MachineGun gun = gunObject.AddComponent<MachineGun>();
        gun.animal = r;
        gun.humanInfo = info;
        gun.rightArm = rightArm;
        gun.palmRAngleTarget = palmRAngleTarget;
        gun.shotPointRef = child("ShotPoint", gunObject.transform, new Vector3(0f, 0f, 0.4f)).transform;
        gun.gunFlash = gunObject.AddComponent<ParticleSystem>();
        gun.damage = 20f;
        gun.maxForce = 100f;
        gun.maxForceToMassRatio = 1f;
        // The mask holds one bit per layer index, so a layer n adds 1 << n. Only flesh, ground and
        // block layers are set, and CommandoBoFPS reuses this mask.
        gun.hitLayer = (1 << FLESH_LAYER) | (1 << GROUND_LAYER) | (1 << BLOCK_LAYER);
        gun.gunShotSound = new AudioClip();
        gun.grenadeLaunchSound = new AudioClip();
        gun.detachedMass = 2f;
        gun.weaponScript = gunObject.AddComponent<MiscWeapon>();
        gun.weaponScript.enabled = false; // until the gun is dropped
        gun.bullet = inactive("Bullet", gunObject.transform); // the tracer each shot shows and stretches
        gun.bloodExplosionPrefab = UnitPrefabs.bloodSplashEffect("Effects/BloodExplosion");
        gun.bulletGroundSplashPrefab = effectPrefab("Effects/BulletGroundSplash");
        gun.bulletHardSurfaceSplashPrefab = effectPrefab("Effects/BulletHardSurfaceSplash");

        // The sleeping-gas grenade on the gun, thrown first at a close enemy: its gas, out after 3 s, puts the units within
        // reach of its sleep collider to sleep.
        GameObject grenadeObject = child("Grenade", gunObject.transform, new Vector3(0f, -0.1f, 0.2f));
        // The grenade sits 0.1 below and 0.2 ahead of the gun's origin, and gun.grenade points at
        // its object.
        Grenade grenade = grenadeObject.AddComponent<Grenade>();
        grenade.animal = r;
        grenade.weaponScript = grenadeObject.AddComponent<MiscWeapon>();
        grenade.weaponScript.enabled = false; // until it is thrown
        grenade.gas = child("Gas", grenadeObject.transform).AddComponent<ParticleSystem>();
        GameObject sleepCollider = child("SleepCollider", grenadeObject.transform);
        // The sleep area is a trigger sphere of radius 6 around the grenade's origin.
        // SleepGasScript on the same object is given the grenade.
        SphereCollider reach = sleepCollider.AddComponent<SphereCollider>();
        reach.isTrigger = true;
        reach.radius = 6f;
        grenade.sleepColliderAnimator = sleepCollider.AddComponent<Animator>();
        sleepCollider.AddComponent<SleepGasScript>().grenadeScript = grenade;
        grenade.gasHissingSound = new AudioClip();
        gun.grenade = grenadeObject;
        // CommandoBoDamageOverride is given only the gun.
        root.AddComponent<CommandoBoDamageOverride>().machineGun = gun;

        // Explosion force is applied through the upper spine on the commando.
        PrimatesRigidBodyControl bodies = root.AddComponent<PrimatesRigidBodyControl>();
        bodies.lowerSpineRigidBody = lowerSpine;
        bodies.upperSpineRigidBody = upperSpine;
        bodies.headRigidBody = head;
        bodies.upperArmRRigidBody = rightArm;
        bodies.rigidBodyForExplosionForce = upperSpine;
        // The legs and the rest of the arms, whose masses the dead commando's ragdoll changes.
        foreach (string limb in new[] { "tibiaR", "fibulaR", "footR", "tibiaL", "fibulaL", "footL", "lowerArmR", "upperArmL", "lowerArmL" })
        {
            // lowerArmR hangs from ArmR, and it is tested first because it also contains Arm. The
            // other names containing Arm (upperArmL, lowerArmL) hang from the upper spine. The
            // tibia, fibula and foot bones hang from the lower spine.
            Rigidbody from = limb == "lowerArmR" ? rightArm : limb.Contains("Arm") ? upperSpine : lowerSpine;
            Rigidbody bone = UnitPrefabs.body(limb, from.transform, Vector3.zero, 3f);
            UnitPrefabs.joint(bone, from);
            // The field name is built from the limb: tibiaR gives tibiaRRigidBody. Each string
            // must match a public field of PrimatesRigidBodyControl exactly, case included, or
            // GetField returns null and SetValue throws.
            typeof(PrimatesRigidBodyControl).GetField(limb + "RigidBody").SetValue(bodies, bone);
        }

        CommandoBo commando = root.AddComponent<CommandoBo>();
        CommandoBoDamageProcessor processor = root.AddComponent<CommandoBoDamageProcessor>();
        // wireProcessor does the wiring shared with the GenericHuman. The lines after it add the
        // commando's own parts.
        UnitPrefabs.wireProcessor(processor, root, parts, BloodType.RED_BLOOD);
        processor.rigidBodyControl = bodies;
        processor.machineGun = gun;
        processor.legsAnimator = legsAnimator;
        processor.armsAnimator = armsAnimator;
        processor.headAnimator = headAnimator;
        processor.damageTaker1 = taker1;
        processor.damageTaker2 = taker2;
        processor.damageTaker3 = taker3;
        processor.jointAngleCopy = angleCopy;
        processor.jointStrengthControl = jointStrength;

        // wireAnimal gets no AI mode here, unlike the GenericHuman's call.
        UnitPrefabs.wireAnimal(commando, parts, info, bodies, processor);
        commando.headAnimator = headAnimator;
        commando.legsAnimator = legsAnimator;
        commando.armsAnimator = armsAnimator;
        commando.headRigidBody = head;
        commando.lowerSpineRigidBody = lowerSpine;
        commando.upperSpineRigidBody = upperSpine;
        commando.jointStrengthControl = jointStrength;
        commando.machineGun = gun;
        commando.dirToTarget = dirToTarget;
        commando.spineRefAngleTarget = spineRefAngleTarget;
        commando.spineRef = spineRef;
        commando.palmRAngleTarget = palmRAngleTarget;
        commando.palmR = palmR;

        // CommandoBoFPS drives the same bodies, the gun and the three gear renderers, and its
        // animPropsOverride is the props part commonParts built.
        CommandoBoFPS fps = root.AddComponent<CommandoBoFPS>();
        fps.animPropsOverride = parts.props;
        fps.lowerSpine = lowerSpine;
        fps.upperSpine = upperSpine.transform;
        fps.commandoBoScript = commando;
        fps.helmetRenderer = helmet;
        fps.maskRenderer = mask;
        fps.vestRenderer = vest;
        fps.machineGun = gun;
        fps.hitLayer = gun.hitLayer;
    }

    // A body of the commando's ragdoll, with the collider it hits the ground with.
    static Rigidbody commandoBody(string name, Transform parent, Vector3 localPosition, float mass, Vector3 size)
    {
        // The caller gives the mass and the box size; for example, the head is 5 with a 0.25 x 0.3
        // x 0.25 box.
        Rigidbody body = UnitPrefabs.body(name, parent, localPosition, mass);
        body.gameObject.AddComponent<BoxCollider>().size = size;
        return body;
    }
}
