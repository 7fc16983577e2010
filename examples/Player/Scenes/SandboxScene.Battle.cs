using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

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
//   CommandoBo") with its CommandoBoFPS, in its plainest form (three bodies of the ragdoll, the gun in its hand).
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
    public const string COMMANDO_BO_PATH = "Animals/CommandoBo";

    partial void buildBattleParts()
    {
        registerCommandoBo();
        GameObject battle = child("Battle", world.transform);
        GameObject hud = child("BattleHUD", canvas.transform);

        mainMenuAnimator = child("MainMenuButtons", canvas.transform).AddComponent<Animator>();

        // Control first: the start and end scripts and the pop-ups' buttons refer to these.
        timeSpeedControl = child("TimeSpeedControl", battle.transform).AddComponent<TimeSpeedControl>();
        for (int i = 1; i <= 30; i++)
        {
            typeof(TimeSpeedControl).GetField("audioSource" + i)
                .SetValue(timeSpeedControl, typeof(AudioManager).GetField("audioSource" + i).GetValue(audioManager));
        }
        timeSpeedControl.backgroundAudioSource = battleMusicScript.GetComponent<AudioSource>();
        generalAudioSource = child("GeneralAudio", player.transform).AddComponent<AudioSource>();
        timeSpeedControl.generalAudioSource = generalAudioSource;

        hotKeysScript = child("HotKeys", battle.transform).AddComponent<HotKeysScript>();
        hotKeysScript.timeSpeedControl = timeSpeedControl;

        buildFPSControl(battle, hud);

        ridingSystem = child("RidingSystem", battle.transform).AddComponent<RidingSystem>();
        ridingSystem.unitSelector = unitSelector;
        ridingSystem.player = player;

        // Start.
        playerNeedsAnArmyPopUp = inactive("PlayerNeedsAnArmyPopUp", canvas.transform);
        needAtLeastTwoArmiesPopUp = inactive("NeedAtLeastTwoArmiesPopUp", canvas.transform);
        needACaptureFlagPopUp = inactive("NeedACaptureFlagPopUp", canvas.transform);
        victoryTimer = inactive("VictoryTimer", hud.transform);
        victoryTime = text("Time", victoryTimer.transform, "");
        defeatTimer = inactive("DefeatTimer", hud.transform);
        defeatTime = text("Time", defeatTimer.transform, "");
        GameObject countdownObject = inactive("Countdown", hud.transform);
        countDown = countdownObject.AddComponent<SandboxBattleCountdown>();
        countdownText = text("Text", countdownObject.transform, "");
        setBattleSerialized(countDown, "txtCountdown", countdownText);

        // The end pop-ups.
        victoryPopUpSandBox = inactive("VictoryPopUp", canvas.transform);
        defeatPopUpSandBox = inactive("DefeatPopUp", canvas.transform);
        victoryPopUpCustomBattle = inactive("VictoryPopUpCustomBattle", canvas.transform);
        defeatPopUpCustomBattle = inactive("DefeatPopUpCustomBattle", canvas.transform);
        victoryPopUpMaze = inactive("VictoryPopUpMaze", canvas.transform);
        defeatPopUpMaze = inactive("DefeatPopUpMaze", canvas.transform);
        foreach (GameObject mazePopUp in new[] { victoryPopUpMaze, defeatPopUpMaze })
        {
            MazeResultDisplay result = mazePopUp.AddComponent<MazeResultDisplay>();
            result.Score = text("Score", mazePopUp.transform, "");
            result.MazeCoin = text("MazeCoin", mazePopUp.transform, "");
        }
        endBattlePopUp = inactive("EndBattlePopUp", canvas.transform);
        backButton = child("BackButton", hud.transform).AddComponent<ActivateButton>();
        backButton.buttonPingAtCam = buttonPingAtCam;
        backButton.toActivate = endBattlePopUp;

        cursorScript.victoryPopUp = victoryPopUpSandBox;
        cursorScript.defeatPopUp = defeatPopUpSandBox;
        cursorScript.endBattlePopUp = endBattlePopUp;
        cursorScript.victoryCustomPopUp = victoryPopUpCustomBattle;
        cursorScript.fpsControl = fpsControl;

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
        startBattleButton = child("StartBattleButton", mainMenuAnimator.transform).AddComponent<StartBattleButton>();
        startBattleButton.buttonPingAtCam = buttonPingAtCam;
        startBattleButton.startSandBoxBattleScript = startSandBoxBattle;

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
        setBattleSerialized(endSandboxBattle, "loadingScreen", loadingScreen);

        // The end pop-ups' buttons.
        endBattleButton = battleButton<EndBattleButton>("EndBattleButton", endBattlePopUp);
        endBattleButton.endSandboxBattle = endSandboxBattle;
        closeEndBattlePopUp = battleButton<CloseEndBattlePopUp>("ResumeButton", endBattlePopUp);
        closeEndBattlePopUp.endBattlePopUp = endBattlePopUp;
        closeEndBattlePopUp.timeSpeedControl = timeSpeedControl;
        closeEndBattlePopUp.cursorScript = cursorScript;

        victoryEndBattleButton = battleButton<EndBattleButton>("EndBattleButton", victoryPopUpSandBox);
        victoryEndBattleButton.endSandboxBattle = endSandboxBattle;
        defeatEndBattleButton = battleButton<EndBattleButton>("EndBattleButton", defeatPopUpSandBox);
        defeatEndBattleButton.endSandboxBattle = endSandboxBattle;
        victoryContinueButton = continueButton(victoryPopUpSandBox);
        defeatContinueButton = continueButton(defeatPopUpSandBox);
        customVictoryContinueButton = continueButton(victoryPopUpCustomBattle);
        customDefeatContinueButton = continueButton(defeatPopUpCustomBattle);
        customVictoryExitButton = exitButton(victoryPopUpCustomBattle);
        customDefeatExitButton = exitButton(defeatPopUpCustomBattle);

        // The maze manager of the sandbox scene.
        GameObject maze = child("FPSMazeBattleManage", battle.transform);
        fpsMazeBattleManage = maze.AddComponent<FPSMazeBattleManage>();
        setBattleSerialized(fpsMazeBattleManage, "isSandbox", true);
        setBattleSerialized(fpsMazeBattleManage, "loadingScreen", loadingScreen);
        setBattleSerialized(fpsMazeBattleManage, "hiddenObjs", new GameObject[0]);
        setBattleSerialized(fpsMazeBattleManage, "backButton", backButton);
        setBattleSerialized(fpsMazeBattleManage, "fPScontroller", fpsControl);
        setBattleSerialized(fpsMazeBattleManage, "startSandBoxBattle", startSandBoxBattle);
        setBattleSerialized(fpsMazeBattleManage, "prefabsManager", prefabsManager);

        wireBattleMainScript();
    }

    // FPSControl: the dock the camera rides on a unit's body, the aimer, the dashboard (health, bullets, the maze's score
    // and coins), the hands, and the pop-up for a unit that can't be controlled.
    void buildFPSControl(GameObject battle, GameObject hud)
    {
        fpsControl = child("FPSControl", battle.transform).AddComponent<FPSControl>();
        fpsDock = child("FPSDock", world.transform).transform;
        cannotControlAnimPopUp = inactive("CannotControlAnimPopUp", canvas.transform);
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
        timeSpeedControl.fpsControl = fpsControl;
    }

    void wireBattleMainScript()
    {
        startSandBoxBattle.mainScript = mainScript;
        endSandboxBattle.mainScript = mainScript;
        victoryChecker.mainScript = mainScript;
        fpsControl.mainScript = mainScript;
        setBattleSerialized(fpsMazeBattleManage, "mainScript", mainScript);
    }

    T battleButton<T>(string name, GameObject popUp) where T : Component
    {
        T button = child(name, popUp.transform).AddComponent<T>();
        typeof(T).GetField("buttonPingAtCam").SetValue(button, buttonPingAtCam);
        return button;
    }

    // "Keep watching": closes its pop-up.
    EndBattlePopUpContinueButton continueButton(GameObject popUp)
    {
        EndBattlePopUpContinueButton button = battleButton<EndBattlePopUpContinueButton>("ContinueButton", popUp);
        button.cursorScript = cursorScript;
        button.toDeactivate = popUp;
        return button;
    }

    // A custom battle's end: back to the main menu.
    SandBoxExitButton exitButton(GameObject popUp)
    {
        SandBoxExitButton button = battleButton<SandBoxExitButton>("MainMenuButton", popUp);
        button.confirmPopUp = popUp;
        button.mainMenuPart = mainMenuPart;
        button.blockerForAllButton = blockerForAllButton;
        button.phaderAnimator = phaderAnimator;
        return button;
    }

    // ---- the CommandoBo prefab (registered first, so nothing of a prefab runs)

    public static void registerCommandoBo()
    {
        GameObject root = new GameObject("CommandoBo");
        Resources.Register(COMMANDO_BO_PATH, root);
        Transform r = root.transform;

        Rigidbody lowerSpine = commandoBody("LowerSpine", r, new Vector3(0f, 1f, 0f), 20f, new Vector3(0.35f, 0.3f, 0.25f));
        Rigidbody upperSpine = commandoBody("UpperSpine", lowerSpine.transform, new Vector3(0f, 0.4f, 0f), 25f, new Vector3(0.45f, 0.45f, 0.3f));
        Rigidbody head = commandoBody("Head", upperSpine.transform, new Vector3(0f, 0.4f, 0f), 5f, new Vector3(0.25f, 0.3f, 0.25f));
        Rigidbody rightArm = commandoBody("ArmR", upperSpine.transform, new Vector3(0.3f, 0.1f, 0.2f), 3f, new Vector3(0.1f, 0.1f, 0.5f));
        ConfigurableJoint upperSpineJoint = upperSpine.gameObject.AddComponent<ConfigurableJoint>();
        upperSpineJoint.connectedBody = lowerSpine;
        ConfigurableJoint headJoint = head.gameObject.AddComponent<ConfigurableJoint>();
        headJoint.connectedBody = upperSpine;
        ConfigurableJoint armJoint = rightArm.gameObject.AddComponent<ConfigurableJoint>();
        armJoint.connectedBody = upperSpine;

        // The animated model the joints copy, and the aiming references.
        GameObject model = commandoPart("Model", r, Vector3.zero);
        Animator legsAnimator = commandoPart("Legs", model.transform, Vector3.zero).AddComponent<Animator>();
        Animator armsAnimator = commandoPart("Arms", model.transform, Vector3.zero).AddComponent<Animator>();
        Animator headAnimator = commandoPart("HeadModel", model.transform, Vector3.zero).AddComponent<Animator>();
        Transform spineRef = commandoPart("SpineRef", model.transform, new Vector3(0f, 1.4f, 0f)).transform;
        Transform headRef = commandoPart("HeadRef", spineRef, new Vector3(0f, 0.4f, 0f)).transform;
        Transform palmR = commandoPart("PalmR", spineRef, new Vector3(0.3f, 0.1f, 0.4f)).transform;
        Transform spineRefAngleTarget = commandoPart("SpineRefAngleTarget", r, new Vector3(0f, 1.4f, 0f)).transform;
        Transform palmRAngleTarget = commandoPart("PalmRAngleTarget", r, new Vector3(0.3f, 1.5f, 0.4f)).transform;
        Transform dirToTarget = commandoPart("DirToTarget", r, new Vector3(0f, 1.4f, 0f)).transform;
        MeshRenderer helmet = commandoPart("Helmet", head.transform, Vector3.zero).AddComponent<MeshRenderer>();
        MeshRenderer mask = commandoPart("Mask", head.transform, Vector3.zero).AddComponent<MeshRenderer>();
        MeshRenderer vest = commandoPart("Vest", upperSpine.transform, Vector3.zero).AddComponent<MeshRenderer>();

        JointAngleCopyHumans angleCopy = root.AddComponent<JointAngleCopyHumans>();
        angleCopy.upperSpineRef = spineRef;
        angleCopy.headRef = headRef;
        angleCopy.upperSpine = upperSpineJoint;
        angleCopy.head = headJoint;
        CommandoBoJointStrengthControl jointStrength = root.AddComponent<CommandoBoJointStrengthControl>();
        jointStrength.joints = angleCopy;

        // What every unit has: the target handle the mouse picks, the enemy searcher, the pathfinding, the HP bar and
        // properties label, the team markers, the selection circle, the blood pool, the sandbox's per-unit settings.
        GameObject infoObject = commandoPart("Info", lowerSpine.transform, Vector3.zero);
        infoObject.layer = ANIMAL_LAYER;
        BoxCollider infoCollider = infoObject.AddComponent<BoxCollider>();
        infoCollider.size = new Vector3(0.6f, 1.8f, 0.6f);
        infoCollider.center = new Vector3(0f, -0.1f, 0f);
        GameObject taker1 = commandoDamageTaker(upperSpine.transform, new Vector3(0.45f, 0.45f, 0.3f), root);
        GameObject taker2 = commandoDamageTaker(lowerSpine.transform, new Vector3(0.35f, 0.3f, 0.25f), root);
        GameObject taker3 = commandoDamageTaker(head.transform, new Vector3(0.25f, 0.3f, 0.25f), root);
        GameObject searcherObject = commandoPart("EnemySearcher", lowerSpine.transform, Vector3.zero);
        EnemySearcher searcher = searcherObject.AddComponent<EnemySearcher>();
        searcher.animalScriptObject = root;
        searcher.detectionPeriod = 0.5f;
        searcher.maxAttackHeightAdj = 5f;
        Transform motionTarget = commandoPart("MotionTarget", r, Vector3.zero).transform;
        GameObject effective = commandoPart("MotionTargetEffective", r, Vector3.zero);
        effective.AddComponent<NavMeshAgent>();
        GameObject pathFinder = commandoPart("Pathfinding", r, Vector3.zero);
        Pathfinding pathfinding = pathFinder.AddComponent<Pathfinding>();
        pathfinding.animalObject = root;
        pathfinding.positionRef = lowerSpine.transform;
        pathfinding.motionTarget = motionTarget;
        pathfinding.motionTargetEffective = effective.transform;
        pathfinding.agentSpeed = 5f;
        pathfinding.agentOffset = 1f;
        pathfinding.minDistance = 2f;
        GameObject statsObject = commandoPart("Stats", r, new Vector3(0f, 2.2f, 0f));
        AnimalStats stats = statsObject.AddComponent<AnimalStats>();
        stats.healthBar = commandoPart("HealthBar", statsObject.transform, Vector3.zero).transform;
        stats.green = commandoPart("Green", stats.healthBar, Vector3.zero).transform;
        stats.red = commandoPart("Red", stats.healthBar, Vector3.zero).transform;
        stats.propsBar = commandoPart("PropsBar", statsObject.transform, new Vector3(0f, 0.5f, 0f)).transform;
        stats.aiMode = commandoPart("AIMode", stats.propsBar, Vector3.zero).AddComponent<TextMesh>();
        stats.detectionDistance = commandoPart("DetectionDistance", stats.propsBar, Vector3.zero).AddComponent<TextMesh>();
        stats.hpMultiplier = commandoPart("HPMultiplier", stats.propsBar, Vector3.zero).AddComponent<TextMesh>();
        stats.attackMultiplier = commandoPart("AttackMultiplier", stats.propsBar, Vector3.zero).AddComponent<TextMesh>();
        stats.initialHP = commandoPart("InitialHP", stats.propsBar, Vector3.zero).AddComponent<TextMesh>();
        stats.modifiedAttachedWeaponWarning = commandoPart("Warning", stats.propsBar, Vector3.zero).AddComponent<TextMesh>();
        GameObject markers = commandoPart("TeamColours", r, new Vector3(0f, 2f, 0f));
        TeamColourSetter teamColours = markers.AddComponent<TeamColourSetter>();
        teamColours.red = commandoMarker("Red", markers.transform);
        teamColours.green = commandoMarker("Green", markers.transform);
        teamColours.violet = commandoMarker("Violet", markers.transform);
        teamColours.yellow = commandoMarker("Yellow", markers.transform);
        teamColours.orange = commandoMarker("Orange", markers.transform);
        teamColours.darkBlue = commandoMarker("DarkBlue", markers.transform);
        GameObject selectCircle = commandoMarker("SelectCircle", r);
        GameObject bloodPool = commandoMarker("BloodPool", r);
        AnimalPropsOverride props = root.AddComponent<AnimalPropsOverride>();

        HumanInfo info = infoObject.AddComponent<HumanInfo>();
        info.animalScriptObject = root;
        info.position1 = taker1;
        info.position2 = taker2;
        info.position3 = taker3;

        // The gun in the right hand.
        GameObject gunObject = commandoPart("MachineGun", rightArm.transform, new Vector3(0f, 0f, 0.3f));
        MachineGun gun = gunObject.AddComponent<MachineGun>();
        gun.animal = r;
        gun.humanInfo = info;
        gun.rightArm = rightArm;
        gun.palmRAngleTarget = palmRAngleTarget;
        gun.shotPointRef = commandoPart("ShotPoint", gunObject.transform, new Vector3(0f, 0f, 0.4f)).transform;
        gun.gunFlash = gunObject.AddComponent<ParticleSystem>();
        gun.damage = 20f;
        gun.maxForce = 100f;
        gun.maxForceToMassRatio = 1f;
        gun.hitLayer = (1 << FLESH_LAYER) | (1 << GROUND_LAYER) | (1 << BLOCK_LAYER);
        gun.gunShotSound = new AudioClip();
        gun.grenadeLaunchSound = new AudioClip();
        gun.detachedMass = 2f;
        root.AddComponent<CommandoBoDamageOverride>().machineGun = gun;

        PrimatesRigidBodyControl bodies = root.AddComponent<PrimatesRigidBodyControl>();
        bodies.lowerSpineRigidBody = lowerSpine;
        bodies.upperSpineRigidBody = upperSpine;
        bodies.headRigidBody = head;
        bodies.upperArmRRigidBody = rightArm;
        bodies.rigidBodyForExplosionForce = upperSpine;

        CommandoBo commando = root.AddComponent<CommandoBo>();
        bodies.animalScript = commando;
        CommandoBoDamageProcessor processor = root.AddComponent<CommandoBoDamageProcessor>();
        processor.animalScriptObject = root;
        processor.enemySearcher = searcherObject;
        processor.pathFinder = pathFinder;
        processor.teamMarking = markers;
        processor.bloodType = BloodType.RED_BLOOD;
        processor.bloodPool = bloodPool;
        processor.bloodPoolPosition = lowerSpine.transform;
        processor.groundLayers = (1 << GROUND_LAYER) | (1 << BLOCK_LAYER);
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

        commando.team = 1;
        commando.defaultIdleState = AIMode.ENEMY_SEARCH;
        commando.teamColourSetter = teamColours;
        commando.animalInfo = info;
        commando.rigidBodyControlScript = bodies;
        commando.damageProcessorScript = processor;
        commando.motionTarget = motionTarget;
        commando.motionTargetEffective = effective.transform;
        commando.selectCircle = selectCircle;
        commando.enemySearcher = searcher;
        commando.pathFindingScript = pathfinding;
        commando.animalStats = stats;
        commando.groundLayer = (1 << GROUND_LAYER) | (1 << BLOCK_LAYER);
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

        CommandoBoFPS fps = root.AddComponent<CommandoBoFPS>();
        fps.animPropsOverride = props;
        fps.lowerSpine = lowerSpine;
        fps.upperSpine = upperSpine.transform;
        fps.commandoBoScript = commando;
        fps.helmetRenderer = helmet;
        fps.maskRenderer = mask;
        fps.vestRenderer = vest;
        fps.machineGun = gun;
        fps.hitLayer = gun.hitLayer;
    }

    static GameObject commandoPart(string name, Transform parent, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    static Rigidbody commandoBody(string name, Transform parent, Vector3 localPosition, float mass, Vector3 size)
    {
        GameObject go = commandoPart(name, parent, localPosition);
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.mass = mass;
        go.AddComponent<BoxCollider>().size = size;
        return body;
    }

    static GameObject commandoDamageTaker(Transform bone, Vector3 size, GameObject processorObject)
    {
        GameObject go = commandoPart("DamageTaker", bone, Vector3.zero);
        go.layer = FLESH_LAYER;
        BoxCollider trigger = go.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = size;
        DamageTaker taker = go.AddComponent<DamageTaker>();
        taker.damageProcessorObject = processorObject;
        taker.damageResistance = 1f;
        return go;
    }

    static GameObject commandoMarker(string name, Transform parent)
    {
        GameObject go = commandoPart(name, parent, Vector3.zero);
        go.SetActive(false);
        return go;
    }

    static void setBattleSerialized(Object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
