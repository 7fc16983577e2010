/*
 * Builds the maze half of the sandbox scene. registerMazePrefabs makes the coin, shotgun, gate,
 * ammo and human prefabs. buildMazeParts then feeds them to a MazeGenerator, sets the maze fields
 * of the FPSMazeBattleManage made by the battle part, and builds the FPS hands and the debug
 * panels. Because buildMazeParts reads victoryPopUpMaze, mainMenuAnimator, fpsMazeBattleManage,
 * fpsDock and handsContainer, it needs buildBattleParts to have run first. Each prefab is a plain
 * GameObject registered under a resource path, with its components wired by field.
 */
using UmbraEvolution.UmbraMazeMagician;
using UnityEngine;
using static Scenes;

// The "Sandbox" scene's FPS maze, in its plainest form (the maze map, StreamingAssets/Maps/SandBoxMap_Maze, holds the
// pickups the maze itself doesn't place, and two transfer gates):
// - the maze generator (15 x 15 cells of 6 units from the world's origin) with its details: the coins whose counts
//   FPSMazeBattleManage assigns (Coin1Box 10, Coin2Box 20, Coin3Box 30 and Diamond1Box 50 points), the GenericHuman the
//   player controls, and three RandomAmmoBoxes;
// - the wiring of the sandbox's FPSMazeBattleManage (SandboxScene.Battle.cs creates it): the generator, what a maze
//   battle hides (the menu with the start button), the victory pop-up's "next" and "finish" buttons; the maze pop-ups'
//   end buttons end the battle (EndSandboxBattle's maze branch banks the maze coins and goes back to the main menu);
// - the prefabs: the coins and the maze coin (Weapons/MazeCoin, 10 maze coins), the shotgun box (Weapons/ShotgunBox, a
//   WeaponBox), the red transfer gate (Building Blocks/TransferGateRed), the GenericHuman (Animals/GenericHuman: a
//   Humans unit with GenericFPS, its FPS capsule carrying the WeaponCollector trigger);
// - the FPS hands on FPSControl's dock (Weapons/HandsContainer: FPSWeapon with its guns, FPSGun), which GenericFPS
//   finds there when it is taken under control.
// Also the developers' debug panels, each opened by its button: AnimalDebugging (UnitPlacer's field, handed each unit
// placed: it shows the last one) and QuickTest, which logs every unit's state when enabled.
public partial class SandboxScene
{
    public const int MAZE_COLUMNS = 15;
    public const float MAZE_CELL_SIZE = 6f;
    public const int COIN1_BOX = 3050, COIN2_BOX = 3051, COIN3_BOX = 3052, DIAMOND1_BOX = 3053, MAZE_COIN = 3056;
    public const int SHOTGUN_BOX = 3002;
    public const int TRANSFER_GATE_RED = 1385;
    public const int GENERIC_HUMAN = 71;
    /// <summary>
    /// The maze coin pickup's score, stored by coinBox just like the other coins' points.
    /// </summary>
    public const int MAZE_COIN_VALUE = 10;

    public MazeGenerator mazeGenerator;
    public GameObject[] coinBoxPrefabs;
    public GameObject mazeCoinPrefab;
    public GameObject shotgunBoxPrefab;
    public GameObject transferGatePrefab;
    public GameObject genericHumanPrefab;
    public GameObject randomAmmoBoxPrefab;
    /// <summary>
    /// Replaces the empty hiddenObjs array the battle part set on the maze manager.
    /// </summary>
    public GameObject[] mazeHiddenObjs;
    public GameObject victoryNextButton;
    public EndBattleButton victoryFinishButton;
    public EndBattleButton mazeDefeatEndButton;
    public FPSWeapon fpsWeapon;
    public AnimalDebugging animalDebugging;
    public GameObject quickTest;
    public ActivateButton animalDebuggingButton, quickTestButton;

    partial void buildMazeParts()
    {
        // Runs first because the detail list below reads coinBoxPrefabs, genericHumanPrefab and
        // randomAmmoBoxPrefab, which stay null until registered.
        registerMazePrefabs();

        GameObject generator = child("MazeGenerator", world.transform);
        mazeGenerator = generator.AddComponent<MazeGenerator>();
        // The grid is square: 15 columns by 15 rows of 6-unit cells covers 15 x 6 = 90 units a
        // side.
        mazeGenerator.columns = MAZE_COLUMNS;
        mazeGenerator.rows = MAZE_COLUMNS;
        mazeGenerator.cellSize = MAZE_CELL_SIZE;
        // fixedCount is 0 for each coin box, 1 for the human and 3 for the ammo box. The four coin
        // entries keep coinBoxPrefabs' order: Coin1, Coin2, Coin3, Diamond1.
        mazeGenerator.otherDetails = new MazeGenerator.MazeDetail[]
        {
            detail(coinBoxPrefabs[0], 0), detail(coinBoxPrefabs[1], 0), detail(coinBoxPrefabs[2], 0), detail(coinBoxPrefabs[3], 0),
            detail(genericHumanPrefab, 1), detail(randomAmmoBoxPrefab, 3),
        };

        // NextButton is a plain child with no script. The maze manager gets it by field name
        // together with the finish button, which starts hidden.
        victoryNextButton = child("NextButton", victoryPopUpMaze.transform);
        victoryFinishButton = endButton("FinishButton", victoryPopUpMaze);
        victoryFinishButton.gameObject.SetActive(false);
        // Both maze finish buttons go through endButton, so they share the battle part's
        // endSandboxBattle.
        mazeDefeatEndButton = endButton("FinishButton", defeatPopUpMaze);
        // A maze battle hides only the main menu object, the one holding the start button.
        mazeHiddenObjs = new GameObject[] { mainMenuAnimator.gameObject };

        // These overwrite values the battle part set on the same component; for example,
        // hiddenObjs goes from an empty array to the one-item array above.
        setSerialized(fpsMazeBattleManage, "mazeGenerator", mazeGenerator);
        setSerialized(fpsMazeBattleManage, "hiddenObjs", mazeHiddenObjs);
        setSerialized(fpsMazeBattleManage, "victoryNextButton", victoryNextButton);
        setSerialized(fpsMazeBattleManage, "victoryFinishButton", victoryFinishButton.gameObject);

        // buildFPSHands moves the hands container onto the dock, so fpsDock and handsContainer
        // must already exist.
        buildFPSHands();
        buildDebugPanels();
    }

    void buildDebugPanels()
    {
        // The panel starts inactive and opens from its button. unitPlacer holds the
        // AnimalDebugging so it can hand it each unit it places.
        GameObject panel = inactive("AnimalDebugging", canvas.transform);
        animalDebugging = panel.AddComponent<AnimalDebugging>();
        animalDebugging.PrefabIndexTxt = text("PrefabIndex", panel.transform, "");
        animalDebugging.AImodeTxt = text("AIMode", panel.transform, "");
        animalDebugging.ActivityModeTxt = text("ActivityMode", panel.transform, "");
        unitPlacer.AnimalDebugging = animalDebugging;
        animalDebuggingButton = opener("AnimalDebuggingButton", canvas.transform, panel);
        // QuickTest is an inactive canvas object with its own opener button.
        quickTest = inactive("QuickTest", canvas.transform);
        quickTest.AddComponent<QuickTest>();
        quickTestButton = opener("QuickTestButton", canvas.transform, quickTest);
    }

    /// <summary>
    /// A detail with a fixed count. Its other MazeDetail fields keep their defaults.
    /// </summary>
    static MazeGenerator.MazeDetail detail(GameObject prefab, int count)
    {
        MazeGenerator.MazeDetail d = new MazeGenerator.MazeDetail();
        d.prefab = prefab;
        d.fixedCount = count;
        return d;
    }

    // ---- prefabs (registered first, so nothing of a prefab runs)

    void registerMazePrefabs()
    {
        // Four pickups of kind NONE worth 10, 20, 30 and 50 points. The maze coin differs only by
        // its MAZECOIN kind and its 10 points.
        coinBoxPrefabs = new GameObject[]
        {
            coinBox("Coin1Box", COIN1_BOX, FPSWeaponEnum.NONE, 10), coinBox("Coin2Box", COIN2_BOX, FPSWeaponEnum.NONE, 20),
            coinBox("Coin3Box", COIN3_BOX, FPSWeaponEnum.NONE, 30), coinBox("Diamond1Box", DIAMOND1_BOX, FPSWeaponEnum.NONE, 50),
        };
        mazeCoinPrefab = coinBox("MazeCoin", MAZE_COIN, FPSWeaponEnum.MAZECOIN, MAZE_COIN_VALUE);

        // The shotgun box uses the same 1-unit pickup trigger as the coins, but with a WeaponBox
        // giving SHOT_GUN.
        shotgunBoxPrefab = weapon("Weapons/ShotgunBox", "ShotgunBox");
        pickupTrigger(shotgunBoxPrefab);
        WeaponBox shotgunBox = shotgunBoxPrefab.AddComponent<WeaponBox>();
        shotgunBox.prefabIndex = SHOTGUN_BOX;
        shotgunBox.weapon = FPSWeaponEnum.SHOT_GUN;

        // The gate's index is passed to block and stored again on gate.unitPrefabIndex.
        transferGatePrefab = block("Building Blocks/TransferGateRed", "TransferGateRed", TRANSFER_GATE_RED);
        TransferGate gate = transferGatePrefab.AddComponent<TransferGate>();
        gate.unitPrefabIndex = TRANSFER_GATE_RED;
        gate.lightAnimator = child("Light", transferGatePrefab.transform).AddComponent<Animator>();
        gate.transferSound = new AudioClip();
        // Units leave the gate 2 ahead of and 0.5 above its origin.
        gate.spawnPosition = child("SpawnPosition", transferGatePrefab.transform, new Vector3(0f, 0.5f, 2f)).transform;
        // Two trigger boxes surround the gate: Detection at 1 x 2 x 1 and SafeArea at 3 x 2 x 3.
        // Both are centred 1 up, so they span from the gate's base to 2 units high.
        gateArea<TransferGateDetection>("Detection", gate, 1f);
        gateArea<TransferGateSafeAreaDetection>("SafeArea", gate, 3f);

        registerRandomAmmoBox();
        registerGenericHuman();
    }

    // A pickup: the weapon's body with a coin's box; the player's WeaponCollector touching its trigger collects it.
    GameObject coinBox(string name, int prefabIndex, FPSWeaponEnum kind, int score)
    {
        // Each coin gets its own path, Weapons/ plus its name, e.g. Weapons/Coin2Box. score is the
        // points the pickup carries.
        GameObject go = weapon("Weapons/" + name, name);
        pickupTrigger(go);
        CoinBox coin = go.AddComponent<CoinBox>();
        coin.prefabIndex = prefabIndex;
        coin.weapon = kind;
        coin.score = score;
        return go;
    }

    static void pickupTrigger(GameObject go)
    {
        // A 1-unit cube trigger raised 0.5, so it spans from the object's origin up to 1 unit.
        BoxCollider trigger = go.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(1f, 1f, 1f);
        trigger.center = new Vector3(0f, 0.5f, 0f);
    }

    /// <summary>
    /// Adds a size x 2 x size trigger box and the detection script T. T's transferGate field is set
    /// by name, so T must have that field.
    /// </summary>
    static void gateArea<T>(string name, TransferGate gate, float size) where T : MonoBehaviour
    {
        GameObject area = child(name, gate.transform);
        BoxCollider trigger = area.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(size, 2f, size);
        trigger.center = new Vector3(0f, 1f, 0f);
        T detection = area.AddComponent<T>();
        setSerialized(detection, "transferGate", gate);
    }

    // One ammo box a gun, the one of the maze's fixed weapon shown.
    void registerRandomAmmoBox()
    {
        // One prefab with five child ammo boxes, one per gun. fields, guns and rounds are parallel
        // arrays read at the same index; i = 2, for example, makes an ASSAULT_RIFLE box with 30
        // rounds stored in the rifle field. The loop runs over fields.Length, so the other two
        // arrays must be at least that long.
        randomAmmoBoxPrefab = new GameObject("RandomAmmoBox");
        Resources.Register("Maze/RandomAmmoBox", randomAmmoBoxPrefab);
        RandomAmmoBox random = randomAmmoBoxPrefab.AddComponent<RandomAmmoBox>();
        string[] fields = { "handgun", "shotgun", "rifle", "grenadeLauncher", "pulseBlaster" };
        FPSWeaponEnum[] guns = { FPSWeaponEnum.HAND_GUN, FPSWeaponEnum.SHOT_GUN, FPSWeaponEnum.ASSAULT_RIFLE, FPSWeaponEnum.GRENADE_LAUNCHER, FPSWeaponEnum.PULSE_BLASTER };
        int[] rounds = { 10, 5, 30, 3, 20 };
        for (int i = 0; i < fields.Length; i++)
        {
            // The child's name uses the enum's name, e.g. SHOT_GUNAmmoBox.
            GameObject box = child(guns[i] + "AmmoBox", randomAmmoBoxPrefab.transform);
            pickupTrigger(box);
            // Each box gets a Rigidbody besides its pickup trigger, and setSerialized stores its
            // AmmoBox in the matching RandomAmmoBox field.
            box.AddComponent<Rigidbody>();
            AmmoBox ammo = box.AddComponent<AmmoBox>();
            ammo.weapon = guns[i];
            ammo.bulletCount = rounds[i];
            setSerialized(random, fields[i], ammo);
        }
    }

    // ---- the GenericHuman: a Humans unit reduced to its bodies, with the FPS capsule the player moves; its parts and
    // wiring are a unit's (UnitPrefabs), laid out for a man's height

    void registerGenericHuman()
    {
        // Unlike the commando, every bone is a direct child of the root, so the heights below are
        // measured from the root, from 0.05 at the feet up to 1.8 at the head.
        GameObject root = new GameObject("GenericHuman");
        Resources.Register("Animals/GenericHuman", root);
        Transform r = root.transform;

        string[] boneNames = { "LowerSpine", "UpperSpine", "Head", "TibiaR", "FibulaR", "FootR", "TibiaL", "FibulaL", "FootL",
            "UpperArmR", "LowerArmR", "UpperArmL", "LowerArmL" };
        float[] heights = { 1f, 1.4f, 1.8f, 0.7f, 0.35f, 0.05f, 0.7f, 0.35f, 0.05f, 1.5f, 1.2f, 1.5f, 1.2f };
        Rigidbody[] bones = new Rigidbody[boneNames.Length];
        for (int i = 0; i < bones.Length; i++)
        {
            // The side comes from the name's last letter: R gives x 0.2, L gives -0.2 and anything
            // else 0. So FootL sits at (-0.2, 0.05, 0) and Head at (0, 1.8, 0). The first three
            // bones weigh 10 and the limbs 2.
            Vector3 position = new Vector3(boneNames[i].EndsWith("R") ? 0.2f : boneNames[i].EndsWith("L") ? -0.2f : 0f, heights[i], 0f);
            bones[i] = UnitPrefabs.body(boneNames[i], r, position, i < 3 ? 10f : 2f);
        }
        // The spines and the head are the first three entries, so boneNames must keep that order.
        Rigidbody lowerSpine = bones[0], upperSpine = bones[1], head = bones[2];

        // The damage takers go on those same first three bones, each 0.5 x 0.4 x 0.3.
        GameObject[] takers = new GameObject[3];
        for (int i = 0; i < takers.Length; i++)
        {
            takers[i] = UnitPrefabs.damageTaker("DamageTaker", bones[i].transform, new Vector3(0.5f, 0.4f, 0.3f), root);
        }

        GenericHuman human = root.AddComponent<GenericHuman>();
        UnitPrefabs.UnitParts parts = UnitPrefabs.commonParts(root, lowerSpine.transform, new UnitPrefabs.PartsLayout
        {
            infoSize = new Vector3(0.6f, 2f, 0.4f),
            agentSpeed = 5f, minDistance = 2f,
            statsHeight = 2.3f, propsBarHeight = 0f, teamColoursHeight = 0f,
        });

        // AnimalInfo here fills three positions, one per taker.
        AnimalInfo info = parts.infoObject.AddComponent<AnimalInfo>();
        info.animalScriptObject = root;
        info.position1 = takers[0];
        info.position2 = takers[1];
        info.position3 = takers[2];

        GameObject model = child("Model", r);
        Animator legsAnimator = child("Legs", model.transform).AddComponent<Animator>();
        Animator armsAnimator = child("Arms", model.transform).AddComponent<Animator>();
        Animator headAnimator = child("Head", model.transform).AddComponent<Animator>();
        // The model itself carries a fourth Animator apart from its three children, and GenericFPS
        // gets it as bodyAnimator.
        Animator bodyAnimator = model.AddComponent<Animator>();

        // The FPS capsule the player drives (its collider on while controlled), carrying the pickups' collector.
        GameObject capsule = child("FPSCapsule", r, new Vector3(0f, 1f, 0f));
        // The capsule sits 1 above the root with a mass of 70.
        Rigidbody capsuleBody = capsule.AddComponent<Rigidbody>();
        capsuleBody.mass = 70f;
        CapsuleCollider capsuleCollider = capsule.AddComponent<CapsuleCollider>();
        capsuleCollider.enabled = false;
        Animator capsuleAnimator = capsule.AddComponent<Animator>();
        GameObject collectorObject = child("WeaponCollector", capsule.transform);
        // The tag must exist in the project's tag list, or Unity throws when it is set.
        collectorObject.tag = "WeaponCollector";
        BoxCollider collectorTrigger = collectorObject.AddComponent<BoxCollider>();
        collectorTrigger.isTrigger = true;
        // The collector trigger is a 1 x 2 x 1 box at the capsule's centre, and it gets its own
        // AudioSource and four clips.
        collectorTrigger.size = new Vector3(1f, 2f, 1f);
        WeaponCollector collector = collectorObject.AddComponent<WeaponCollector>();
        collector.audioSource = collectorObject.AddComponent<AudioSource>();
        collector.collectAmmoSound = new AudioClip();
        collector.collectWeaponSound = new AudioClip();
        collector.collectCoinSound = new AudioClip();
        collector.collectBloodSound = new AudioClip();
        // DockPos sits 0.7 above the capsule, or 1.7 above the root, and GenericFPS gets it as
        // dockPos.
        Transform dock = child("DockPos", capsule.transform, new Vector3(0f, 0.7f, 0f)).transform;

        PrimatesRigidBodyControl bodies = root.AddComponent<PrimatesRigidBodyControl>();
        bodies.lowerSpineRigidBody = lowerSpine; bodies.upperSpineRigidBody = upperSpine; bodies.headRigidBody = head;
        // The indices follow boneNames: 3 to 5 are TibiaR, FibulaR and FootR, 6 to 8 the left leg,
        // and 9 to 12 UpperArmR, LowerArmR, UpperArmL and LowerArmL. Reordering boneNames changes
        // which body each field gets.
        bodies.tibiaRRigidBody = bones[3]; bodies.fibulaRRigidBody = bones[4]; bodies.footRRigidBody = bones[5];
        bodies.tibiaLRigidBody = bones[6]; bodies.fibulaLRigidBody = bones[7]; bodies.footLRigidBody = bones[8];
        bodies.upperArmRRigidBody = bones[9]; bodies.lowerArmRRigidBody = bones[10];
        bodies.upperArmLRigidBody = bones[11]; bodies.lowerArmLRigidBody = bones[12];
        // Explosion force goes to the lower spine here, not to the upper spine as on the commando.
        bodies.rigidBodyForExplosionForce = lowerSpine;

        // The same JointAngleCopyHumans instance goes to the strength control and to the
        // processor.
        JointAngleCopyHumans joints = root.AddComponent<JointAngleCopyHumans>();
        GenericHumanJointStrengthControl jointStrength = root.AddComponent<GenericHumanJointStrengthControl>();
        jointStrength.joints = joints;
        GenericHumanDamageOverride damageOverride = root.AddComponent<GenericHumanDamageOverride>();

        GenericHumanDamageProcessor processor = root.AddComponent<GenericHumanDamageProcessor>();
        UnitPrefabs.wireProcessor(processor, root, parts, BloodType.RED_BLOOD);
        processor.FPSCapsule = capsule;
        processor.rigidBodyControl = bodies;
        processor.jointAngleCopy = joints;
        processor.jointStrengthControl = jointStrength;
        processor.legsAnimator = legsAnimator;
        processor.armsAnimator = armsAnimator;
        processor.headAnimator = headAnimator;
        processor.damageTaker1 = takers[0];
        processor.damageTaker2 = takers[1];
        processor.damageTaker3 = takers[2];

        // Starts the unit in AIMode.IDLE.
        UnitPrefabs.wireAnimal(human, parts, info, bodies, processor, AIMode.IDLE);
        human.headAnimator = headAnimator;
        human.legsAnimator = legsAnimator;
        human.armsAnimator = armsAnimator;
        human.headRigidBody = head;
        human.lowerSpineRigidBody = lowerSpine;
        human.upperSpineRigidBody = upperSpine;
        human.jointStrengthControl = jointStrength;

        GenericFPS fps = root.AddComponent<GenericFPS>();
        fps.animPropsOverride = parts.props;
        fps.humanScript = human;
        fps.damageOverrideScript = damageOverride;
        fps.dockPos = dock;
        fps.FPSCapsule = capsuleBody;
        fps.lowerSpine = lowerSpine;
        fps.skin = parts.skin;
        fps.weaponCollector = collector;
        fps.bodyAnimator = bodyAnimator;
        fps.FPSCapsuleAnimator = capsuleAnimator;
        // The same three layers as the hands' FPSGun.
        fps.hitLayer = (1 << GROUND_LAYER) | (1 << BLOCK_LAYER) | (1 << FLESH_LAYER);
        // A two-way link: the collector points back at the GenericFPS that holds it.
        collector.genericFPS = fps;
        // Assigned last, so genericHumanPrefab is set only once the prefab is fully wired.
        genericHumanPrefab = root;
    }

    // ---- the hands the player sees while controlling the human, on FPSControl's dock

    void buildFPSHands()
    {
        GameObject weapons = child("Weapons", fpsDock);
        // SetParent with false keeps the container's local position, rotation and scale rather
        // than its world pose, moving it from under the player onto the dock's Weapons child.
        handsContainer.transform.SetParent(weapons.transform, false);
        fpsWeapon = handsContainer.AddComponent<FPSWeapon>();
        fpsWeapon.handsAnimator = handsContainer.AddComponent<Animator>();
        fpsWeapon.audioSource = handsContainer.AddComponent<AudioSource>();
        fpsWeapon.noAmmoSound = new AudioClip();

        FPSGun gun = handsContainer.AddComponent<FPSGun>();
        // The gun script shares the hands' AudioSource instead of adding its own.
        gun.audioSource = fpsWeapon.audioSource;
        gun.hitLayer = (1 << GROUND_LAYER) | (1 << BLOCK_LAYER) | (1 << FLESH_LAYER);
        gun.bulletGroundSplashPrefab = effectPrefab("Maze/BulletGroundSplash");
        gun.bulletHardSurfaceSplashPrefab = effectPrefab("Maze/BulletHardSurfaceSplash");
        fpsWeapon.gunScript = gun;
        fpsWeapon.smallBloodExplosion = UnitPrefabs.bloodSplashEffect("Maze/SmallBloodExplosion");
        fpsWeapon.mediumBloodExplosion = UnitPrefabs.bloodSplashEffect("Maze/MediumBloodExplosion");
        fpsWeapon.bigBloodExplosion = UnitPrefabs.bloodSplashEffect("Maze/BigBloodExplosion");

        // Each gun model is an inactive child of the hands with a Flash particle child, and the
        // out arguments write the new clip and particle system straight into FPSWeapon's fields.
        fpsWeapon.handgun = gunModel("Handgun", out fpsWeapon.handGunShootSound, out fpsWeapon.handgunShootFlash);
        fpsWeapon.shotgun = gunModel("Shotgun", out fpsWeapon.shotgunShootSound, out fpsWeapon.shotgunShootFlash);
        fpsWeapon.rifle = gunModel("Rifle", out fpsWeapon.rifleShootSound, out fpsWeapon.rifleShootFlash);
        // For the grenade launcher, the same out slot fills the smoke field.
        fpsWeapon.grenadeLauncher = gunModel("GrenadeLauncher", out fpsWeapon.grenadeLauncherLaunchSound, out fpsWeapon.grenadeLauncherShootSmoke);
        fpsWeapon.grenadeLauncherLaunchPoint = child("LaunchPoint", fpsWeapon.grenadeLauncher.transform).transform;
        fpsWeapon.pulseBlaster = gunModel("PulseBlaster", out fpsWeapon.pulseBlasterShootSound, out fpsWeapon.pulseBlasterFlash);
        fpsWeapon.pulseBlasterAnimator = fpsWeapon.pulseBlaster.AddComponent<Animator>();
        fpsWeapon.pulseBlasterMissilePrefabPos = child("MissilePos", fpsWeapon.pulseBlaster.transform).transform;
        fpsWeapon.Bloodgun = gunModel("Bloodgun", out fpsWeapon.BloodShootSound, out fpsWeapon.BloodShootFlash);

        // The grenade and the pulse blaster's missile explode like a mine.
        GameObject grenade = new GameObject("Grenade");
        // The grenade and the missile each get an inactive Explosion child through explosion().
        // Only the missile keeps the returned MineExplosion, as mineScript, and its object as
        // explosion.
        Resources.Register("Maze/Grenade", grenade);
        grenade.AddComponent<Rigidbody>();
        explosion(grenade);
        fpsWeapon.grenadeForGrenadeLauncherPrefab = grenade;
        GameObject missile = new GameObject("PulseBlasterMissile");
        Resources.Register("Maze/PulseBlasterMissile", missile);
        missile.AddComponent<Rigidbody>();
        PulseBlasterMissile missileScript = missile.AddComponent<PulseBlasterMissile>();
        missileScript.mineScript = explosion(missile);
        missileScript.explosion = missileScript.mineScript.gameObject;
        fpsWeapon.pulseBlasterMissilePrefab = missile;
    }

    GameObject gunModel(string name, out AudioClip sound, out ParticleSystem flash)
    {
        GameObject model = inactive(name, handsContainer.transform);
        sound = new AudioClip();
        flash = child("Flash", model.transform).AddComponent<ParticleSystem>();
        return model;
    }

    /// <summary>
    /// Every blast uses the same numbers: 200 max damage, 1000 max force, a force-to-mass ratio of
    /// 30, and a SphereCollider left at its default size as the force area.
    /// </summary>
    static MineExplosion explosion(GameObject owner)
    {
        GameObject blast = inactive("Explosion", owner.transform);
        MineExplosion mine = blast.AddComponent<MineExplosion>();
        mine.forceAreaSphere = blast.AddComponent<SphereCollider>();
        mine.explosionSound = new AudioClip();
        mine.maxDamage = 200f;
        mine.maxForce = 1000f;
        mine.maxForceToMassRatio = 30f;
        return mine;
    }

    static GameObject effectPrefab(string path)
    {
        // The name is the path's last segment, so Maze/BulletGroundSplash gives
        // BulletGroundSplash. A path without / makes LastIndexOf return -1, and Substring(0) keeps
        // the whole string.
        GameObject effect = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Resources.Register(path, effect);
        effect.AddComponent<ParticleSystem>();
        return effect;
    }
}
