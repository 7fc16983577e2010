/*
 * Builds two unit prefabs in code, a piranha and a sabre-toothed spider, registers each root under
 * its Resources path, and then calls the builders of the other families' prefabs. Each species
 * builder makes rigidbodies jointed to a main body, an attack trigger carrying its bite or venom
 * component, flesh-layer damage takers and animator children. It then calls commonParts for the
 * parts every unit has, and wireProcessor and wireAnimal hand those parts to the species' damage
 * processor and animal script. The building-block helpers all start from Scenes.child, so every
 * part is a placed child of a bone or the root. Register is the entry point, and its guard makes
 * repeat calls do nothing while both species prefabs exist.
 */
using UnityEngine;
using UnityEngine.AI;
using static Scenes;

// The unit prefabs the game loads from Resources ("Animals/<name>", PrefabsManager's table), built in their plainest
// form: a species' script with its companions, wired as the prefab wires them, and a ragdoll reduced to a few bodies.
// Two species of different kinds that fight each other:
//   Piranha (147, Aquatic): bites with a ClawHook on its jaw; BitersDamageOverride scales the bite.
//   Sabre-toothed spider (44, Snakes): injects venom with a VenomInjector on its fangs; immune to its own venom.
// Layers: the ground the units stand on is GROUND_LAYER (building blocks, BLOCK_LAYER, too); a unit's body parts that take
// damage are on FLESH_LAYER, and the collider of its IAnimalInfo, which the mouse picks, is on ANIMAL_LAYER.
// What a scene gives the units: ground beneath them (a ground unit without it counts as falling and its AI waits), an
// AudioManager for their sounds (the spider's attack), and a SandboxMainScript handed to their Pathfinding (read at death).
// The scene's other unit prefabs (SandboxScene's CommandoBo and GenericHuman, and one species of each other family in
// UnitPrefabs.*.cs) are built with the same parts and wiring.
public static partial class UnitPrefabs
{
    public const int PIRANHA = 147;
    public const int SABRE_TOOTHED_SPIDER = 44;

    // The units the scene has prefabs of (these, SandboxScene's CommandoBo and GenericHuman, the other families'), in the
    // palette's order.
    public static readonly int[] PALETTE =
    {
        SandboxScene.COMMANDO_BO, SABRE_TOOTHED_SPIDER, SandboxScene.GENERIC_HUMAN, PIRANHA,
        SALTWATER_CROCODILE, MINOTAUR_NEW, BERSERKER_GORILLA, QUADRIPED_BASE, WATER_BUFFALO,
        WYVERN, PTERANODON, FLYING_BUG, DRAGON_RIDE,
    };

    // The palette's unit groups: one a family, named after it, with the family's units of the palette.
    public static readonly (string family, int[] units)[] GROUPS =
    {
        ("Humans", new[] { SandboxScene.COMMANDO_BO, SandboxScene.GENERIC_HUMAN }),
        ("Snakes", new[] { SABRE_TOOTHED_SPIDER }), ("Aquatic", new[] { PIRANHA }),
        ("Dinosaur", new[] { SALTWATER_CROCODILE }), ("GenericAnimal", new[] { MINOTAUR_NEW }),
        ("Primates", new[] { BERSERKER_GORILLA }), ("BaseAnimal", new[] { QUADRIPED_BASE }),
        ("Quadripeds", new[] { WATER_BUFFALO }), ("AerialUnit", new[] { WYVERN }), ("AerialUnit2", new[] { PTERANODON }),
        ("AerialUnit3", new[] { FLYING_BUG }), ("DragonUnit", new[] { DRAGON_RIDE }),
    };

    /// <summary>
    /// These layer numbers become bits in masks: ground and block combine as (1 &lt;&lt; 11) | (1
    /// &lt;&lt; 12) = 2048 + 4096 = 6144, the value wireAnimal and wireProcessor store.
    /// </summary>
    public const int GROUND_LAYER = 11;
    public const int BLOCK_LAYER = 12;
    /// <summary>
    /// ANIMAL_LAYER goes on each unit's Info collider in commonParts, and FLESH_LAYER goes on every
    /// damage taker.
    /// </summary>
    public const int ANIMAL_LAYER = 24;
    public const int FLESH_LAYER = 25;

    public const string PIRANHA_PATH = "Animals/Piranha";
    public const string SABRE_TOOTHED_SPIDER_PATH = "Animals/SabreToothedSpider";
    // The spider's venom is a prefab of its own that the injector puts into the bitten unit.
    public const string SPIDER_VENOM_PATH = "Venom/SabreToothedSpider";

    /// <summary>
    /// Cached roots of the two species built here; Register's guard reads only these.
    /// </summary>
    static GameObject piranha, spider;

    // Registers the prefabs; again after Engine.Reset (which ends them), else nothing.
    public static void Register()
    {
        // The guard tests just these two roots, so if either is null, every build and register
        // call below runs again, the other families' included.
        if (piranha != null && spider != null) return;
        // registerBlood runs before any species build; both builds call bloodSplash for their
        // attack triggers.
        registerBlood();
        piranha = buildPiranha();
        spider = buildSpider();
        registerCrocodile();
        registerMinotaur();
        registerGorilla();
        registerQuadripedBase();
        registerWaterBuffalo();
        buildWyvern();
        buildPteranodon();
        buildFlyingBug();
        buildDragonRide();
    }

    // ---- Piranha

    static GameObject buildPiranha()
    {
        // The root holds every species script added below, so each animalScriptObject and
        // damageProcessorObject field in this method points back at it.
        GameObject root = new GameObject("Piranha");
        Resources.Register(PIRANHA_PATH, root);
        Transform r = root.transform;

        // The three bodies lie along the z axis at height 0.5, with the head 0.4 ahead of the
        // trunk and the tail 0.4 behind it. The trunk is the heaviest at 1.5 and serves as main
        // body, explosion target and mainRigidBody.
        Rigidbody head = body("Head", r, new Vector3(0f, 0.5f, 0.4f), 0.8f);
        Rigidbody trunk = body("Body", r, new Vector3(0f, 0.5f, 0f), 1.5f);
        Rigidbody tail = body("Tail", r, new Vector3(0f, 0.5f, -0.4f), 0.5f);
        // Both joints hang off the trunk, and both are kept because angleCopy drives them.
        ConfigurableJoint headJoint = joint(head, trunk);
        ConfigurableJoint tailJoint = joint(tail, trunk);

        // The jaw trigger sits 0.25 ahead of the head's centre as a 0.3 cube, so bites register
        // just in front of the mouth.
        GameObject jaw = child("Jaw", head.transform, new Vector3(0f, 0f, 0.25f));
        trigger(jaw, new Vector3(0.3f, 0.3f, 0.3f));
        ClawHook jawBite = jaw.AddComponent<ClawHook>();
        jawBite.animalScriptObject = root;
        jawBite.piercerRigidBody = head;
        jawBite.damagePerSecond = 100f;
        jawBite.minPierceTime = 1f;
        jawBite.maxPierceTime = 2f;
        jawBite.minTimeBetweenPiercing = 0.5f;
        jawBite.maximumBiteForce = 2000f;
        // bloodSplash gets both the jaw transform and the root transform.
        jawBite.blood = bloodSplash(jaw.transform, r);

        // Both takers report to root, where PiranhaDamageProcessor is added below; the trunk's box
        // is larger than the head's.
        GameObject taker1 = damageTaker("DamageTaker", trunk.transform, new Vector3(0.4f, 0.5f, 0.6f), root);
        GameObject taker2 = damageTaker("DamageTaker", head.transform, new Vector3(0.3f, 0.4f, 0.3f), root);

        // The animators sit on model children, not on the physics bodies; HeadRef and TailRef are
        // empty transforms that angleCopy receives.
        GameObject model = child("Model", r);
        Animator bodyAnimator = model.AddComponent<Animator>();
        Transform headRef = child("HeadRef", model.transform).transform;
        Transform tailRef = child("TailRef", model.transform).transform;
        GameObject jawModel = child("JawModel", model.transform);
        Animator jawAnimator = jawModel.AddComponent<Animator>();

        Piranha fish = root.AddComponent<Piranha>();
        // Uses the default layout, so the Info box is 1 by 1 by 1.5 and centred on the trunk.
        UnitParts parts = commonParts(root, trunk.transform, new PartsLayout());

        // The info component's two positions are the two damage-taker objects, not the
        // rigidbodies.
        AnimalInfo info = parts.infoObject.AddComponent<AnimalInfo>();
        info.animalScriptObject = root;
        info.position1 = taker1;
        info.position2 = taker2;

        PiranhaRigidBodyControl bodies = root.AddComponent<PiranhaRigidBodyControl>();
        bodies.bone1 = head;
        bodies.bone2 = trunk;
        bodies.bone3 = tail;
        bodies.rigidBodyForExplosionForce = trunk;

        PiranhaAngleCopy angleCopy = root.AddComponent<PiranhaAngleCopy>();
        angleCopy.headRef = headRef;
        angleCopy.tailRef = tailRef;
        angleCopy.head = headJoint;
        angleCopy.tail = tailJoint;

        root.AddComponent<PiranhaJointStrengthControl>();

        BitersDamageOverride damageOverride = root.AddComponent<BitersDamageOverride>();
        damageOverride.jawBite = jawBite;

        PiranhaDamageProcessor processor = root.AddComponent<PiranhaDamageProcessor>();
        // The shared processor fields are set first with red blood, and the piranha-specific
        // references follow.
        wireProcessor(processor, root, parts, BloodType.RED_BLOOD);
        processor.jointAngleCopy = angleCopy;
        processor.rigidBodyControl = bodies;
        processor.bodyAnimator = bodyAnimator;
        processor.jawAnimator = jawAnimator;
        // The processor gets the jaw GameObject, while fish.jawBite gets the ClawHook component on
        // it.
        processor.jawBite = jaw;
        processor.damageTaker1 = taker1;
        processor.damageTaker2 = taker2;

        // wireAnimal also sets bodies.animalScript to fish, so the body control and the animal
        // script reference each other.
        wireAnimal(fish, parts, info, bodies, processor);
        fish.mainRigidBody = trunk;
        fish.bodyAnimator = bodyAnimator;
        fish.jawAnimator = jawAnimator;
        fish.jawBite = jawBite;
        return root;
    }

    // ---- Sabre-toothed spider

    static GameObject buildSpider()
    {
        // The venom prefab is built and registered before the spider, because the injector below
        // stores this object as venomInflicterPrefab.
        GameObject venom = new GameObject("VenomInflicter");
        Resources.Register(SPIDER_VENOM_PATH, venom);
        VenomInflicter inflicter = venom.AddComponent<VenomInflicter>();
        inflicter.venomType = VenomType.SABRE_TOOTHED_SPIDER;

        GameObject root = new GameObject("SabreToothedSpider");
        Resources.Register(SABRE_TOOTHED_SPIDER_PATH, root);
        Transform r = root.transform;

        // The torso is the heaviest body at 3 and acts as main body and explosion target. The
        // fangs sit 0.6 ahead of it, and the abdomen 0.8 behind and 0.1 higher.
        Rigidbody torso = body("Torso", r, new Vector3(0f, 0.6f, 0f), 3f);
        Rigidbody fangs = body("Fangs", r, new Vector3(0f, 0.6f, 0.6f), 0.4f);
        Rigidbody ass = body("Ass", r, new Vector3(0f, 0.7f, -0.8f), 2f);
        // Only the abdomen joint is kept, for the angle copy; the fang and leg joints are not
        // referenced after creation.
        joint(fangs, torso);
        ConfigurableJoint assJoint = joint(ass, torso);
        Rigidbody[] legs = new Rigidbody[8];
        for (int i = 0; i < 8; i++)
        {
            // Indices 0–3 are the left legs and 4–7 the right. For example, i = 5 gives side 1,
            // name LegR2 and local position (0.7, 0.3, 0.45 − 0.3) = (0.7, 0.3, 0.15). Each side's
            // z runs 0.45, 0.15, −0.15, −0.45.
            float side = i < 4 ? -1f : 1f;
            legs[i] = body((i < 4 ? "LegL" : "LegR") + (i % 4 + 1), r, new Vector3(side * 0.7f, 0.3f, 0.45f - (i % 4) * 0.3f), 0.3f);
            joint(legs[i], torso);
        }

        // The fang trigger sits below and ahead of the fangs body, and carries the injector and
        // its blood splash.
        GameObject fangsTrigger = child("FangsTrigger", fangs.transform, new Vector3(0f, -0.1f, 0.2f));
        trigger(fangsTrigger, new Vector3(0.4f, 0.3f, 0.3f));
        VenomInjector injector = fangsTrigger.AddComponent<VenomInjector>();
        injector.animalScriptObject = root;
        injector.piercerRigidBody = fangs;
        injector.venomInflicterPrefab = venom;
        // The venom rates, break force and pierce window of 1–1.5 s are set here; the injector's
        // code decides how they apply.
        injector.venomTopUpRate = 4f;
        injector.breakForce = 3000f;
        injector.minPierceTime = 1f;
        injector.maxPierceTime = 1.5f;
        injector.venomReloadTime = 3f;
        injector.blood = bloodSplash(fangsTrigger.transform, r);
        // An empty marker 0.3 ahead of the fangs, handed to animal.pullPosition.
        Transform pullPosition = child("PullPosition", fangs.transform, new Vector3(0f, 0f, 0.3f)).transform;

        // Three takers report to root. The info component gets only the torso and abdomen ones,
        // while the processor gets all three.
        GameObject taker1 = damageTaker("DamageTaker", torso.transform, new Vector3(1f, 0.6f, 1f), root);
        GameObject taker2 = damageTaker("DamageTaker", ass.transform, new Vector3(0.8f, 0.7f, 0.9f), root);
        GameObject taker3 = damageTaker("DamageTaker", fangs.transform, new Vector3(0.4f, 0.3f, 0.3f), root);

        GameObject model = child("Model", r);
        // Each animator gets its own model child; AssRef sits under AssModel and goes to the angle
        // copy.
        Animator fangsAnimator = child("FangsModel", model.transform).AddComponent<Animator>();
        Animator legsAnimator = child("LegsModel", model.transform).AddComponent<Animator>();
        GameObject assModel = child("AssModel", model.transform);
        Animator assAnimator = assModel.AddComponent<Animator>();
        Transform assRef = child("AssRef", assModel.transform).transform;

        SaberToothedSpider animal = root.AddComponent<SaberToothedSpider>();
        UnitParts parts = commonParts(root, torso.transform, new PartsLayout());

        SaberToothedSpiderInfo info = parts.infoObject.AddComponent<SaberToothedSpiderInfo>();
        info.animalScriptObject = root;
        info.position1 = taker1;
        info.position2 = taker2;

        SaberToothedSpiderRigidBodyControl bodies = root.AddComponent<SaberToothedSpiderRigidBodyControl>();
        bodies.fangs = fangs;
        bodies.torso = torso;
        bodies.ass = ass;
        // The legs array maps onto fields by index: 0–3 are legL1–legL4, and 4–7 are legR1–legR4.
        bodies.legL1 = legs[0]; bodies.legL2 = legs[1]; bodies.legL3 = legs[2]; bodies.legL4 = legs[3];
        bodies.legR1 = legs[4]; bodies.legR2 = legs[5]; bodies.legR3 = legs[6]; bodies.legR4 = legs[7];
        bodies.rigidBodyForExplosionForce = torso;

        SaberToothedSpiderAngleCopy angleCopy = root.AddComponent<SaberToothedSpiderAngleCopy>();
        angleCopy.assRef = assRef;
        angleCopy.ass = assJoint;

        // The joint-strength component is kept for animal.jointStrengthControl. The venom-immunity
        // component is added with no fields set.
        SaberToothedSpiderJointStrengthControl jointStrength = root.AddComponent<SaberToothedSpiderJointStrengthControl>();
        root.AddComponent<SaberToothedSpiderVenomImmunity>();

        SaberToothedSpiderDamageOverride damageOverride = root.AddComponent<SaberToothedSpiderDamageOverride>();
        damageOverride.venomInjector = injector;

        SaberToothedSpiderDamageProcessor processor = root.AddComponent<SaberToothedSpiderDamageProcessor>();
        // The spider uses insect blood, where the piranha uses red blood.
        wireProcessor(processor, root, parts, BloodType.INSECT_BLOOD);
        processor.rigidBodyControl = bodies;
        processor.fangsAnimator = fangsAnimator;
        processor.legsAnimator = legsAnimator;
        processor.assAnimator = assAnimator;
        processor.damageTaker1 = taker1;
        processor.damageTaker2 = taker2;
        processor.damageTaker3 = taker3;
        // The processor gets the fang trigger GameObject, while animal.venomInjector gets the
        // VenomInjector component on it.
        processor.venomInjector = fangsTrigger;
        processor.jointAngleCopy = angleCopy;

        wireAnimal(animal, parts, info, bodies, processor);
        // The spider's headRigidBody is the torso, not a separate head body.
        animal.headRigidBody = torso;
        animal.fangsRigidBody = fangs;
        animal.pullPosition = pullPosition;
        animal.jointStrengthControl = jointStrength;
        animal.fangsAnimator = fangsAnimator;
        animal.legAnimator = legsAnimator;
        animal.assAnimator = assAnimator;
        animal.venomInjector = injector;
        // The three attack clips are built by clip() with only a name and a length.
        animal.attackSound1 = clip("SpiderAttack1");
        animal.attackSound2 = clip("SpiderAttack2");
        animal.attackSound3 = clip("SpiderAttack3");
        return root;
    }

    // ---- what every unit has

    internal sealed class UnitParts
    {
        public GameObject infoObject;
        public GameObject enemySearcherObject;
        public EnemySearcher enemySearcher;
        public GameObject pathFinderObject;
        public Pathfinding pathfinding;
        /// <summary>
        /// Only motionTargetEffective carries a NavMeshAgent; both transforms go to Pathfinding and
        /// to the animal script.
        /// </summary>
        public Transform motionTarget, motionTargetEffective;
        public AnimalStats stats;
        public TeamColourSetter teamColours;
        public GameObject selectCircle;
        public SkinnedMeshRenderer skin;
        public GameObject bloodPool;
        /// <summary>
        /// This is either a child of the main body or the main body itself, depending on
        /// PartsLayout.bloodPoolPosition.
        /// </summary>
        public Transform bloodPoolPosition;
        public AnimalPropsOverride props;
    }

    // How a unit's common parts are sized and placed: the defaults are the species' above; a humanoid sets its own.
    internal sealed class PartsLayout
    {
        /// <summary>
        /// The defaults fit the two species in this file; any caller that passes its own
        /// PartsLayout overrides them field by field.
        /// </summary>
        public Vector3 infoSize = new Vector3(1f, 1f, 1.5f);
        public Vector3 infoCenter = Vector3.zero;
        public float agentSpeed = 10f;
        public float minDistance = 3f;
        public float statsHeight = 2f;
        public float propsBarHeight = 0.5f;
        /// <summary>
        /// This is the name of the label object that becomes
        /// AnimalStats.modifiedAttachedWeaponWarning.
        /// </summary>
        public string warningLabel = "ModifiedAttachedWeaponWarning";
        public float teamColoursHeight = 1.5f;
        /// <summary>
        /// When false, no Skin object is made and the unit's skinRenderer is wired as null.
        /// </summary>
        public bool skin = true;
        public bool bloodPoolPosition = true; // else the blood pool is placed at the main body itself
    }

    // The parts a unit's scripts find through fields whatever its species: the target handle (its Info object, centred on
    // the main body), the enemy searcher, the pathfinding with its motion targets, the HP bar and properties label, the
    // team markers, the selection circle, the skin, the blood pool, and the sandbox's per-unit settings.
    internal static UnitParts commonParts(GameObject root, Transform mainBody, PartsLayout layout)
    {
        UnitParts p = new UnitParts();
        Transform r = root.transform;

        // Info is parented to the main body so the picking collider follows the body. Its
        // BoxCollider is not a trigger, unlike the damage-taker boxes.
        p.infoObject = child("Info", mainBody);
        p.infoObject.layer = ANIMAL_LAYER;
        BoxCollider infoCollider = p.infoObject.AddComponent<BoxCollider>();
        infoCollider.size = layout.infoSize;
        infoCollider.center = layout.infoCenter;

        // The searcher is also under the main body. Its detection period is 0.5, and
        // maxAttackHeightAdj is 5.
        p.enemySearcherObject = child("EnemySearcher", mainBody);
        p.enemySearcher = p.enemySearcherObject.AddComponent<EnemySearcher>();
        p.enemySearcher.animalScriptObject = root;
        p.enemySearcher.detectionPeriod = 0.5f;
        p.enemySearcher.maxAttackHeightAdj = 5f;

        // Both motion targets are root children, not main-body children, so they do not follow the
        // physics bodies. Pathfinding reads the unit's position from positionRef, the main body.
        p.motionTarget = child("MotionTarget", r).transform;
        GameObject effective = child("MotionTargetEffective", r);
        p.motionTargetEffective = effective.transform;
        effective.AddComponent<NavMeshAgent>();
        p.pathFinderObject = child("Pathfinding", r);
        p.pathfinding = p.pathFinderObject.AddComponent<Pathfinding>();
        p.pathfinding.animalObject = root;
        p.pathfinding.positionRef = mainBody;
        p.pathfinding.motionTarget = p.motionTarget;
        p.pathfinding.motionTargetEffective = p.motionTargetEffective;
        p.pathfinding.agentSpeed = layout.agentSpeed;
        p.pathfinding.agentOffset = 1f;
        p.pathfinding.minDistance = layout.minDistance;

        // The props bar is placed relative to the stats object, so with the defaults it sits 2 +
        // 0.5 = 2.5 above the root.
        GameObject statsObject = child("Stats", r, new Vector3(0f, layout.statsHeight, 0f));
        p.stats = statsObject.AddComponent<AnimalStats>();
        p.stats.healthBar = child("HealthBar", statsObject.transform).transform;
        p.stats.green = child("Green", p.stats.healthBar).transform;
        p.stats.red = child("Red", p.stats.healthBar).transform;
        p.stats.propsBar = child("PropsBar", statsObject.transform, new Vector3(0f, layout.propsBarHeight, 0f)).transform;
        p.stats.aiMode = label("AIMode", p.stats.propsBar);
        p.stats.detectionDistance = label("DetectionDistance", p.stats.propsBar);
        p.stats.hpMultiplier = label("HPMultiplier", p.stats.propsBar);
        p.stats.attackMultiplier = label("AttackMultiplier", p.stats.propsBar);
        p.stats.initialHP = label("InitialHP", p.stats.propsBar);
        p.stats.modifiedAttachedWeaponWarning = label(layout.warningLabel, p.stats.propsBar);

        // All six team markers start inactive; TeamColourSetter holds them, and wireProcessor
        // passes their parent object as teamMarking.
        GameObject markers = child("TeamColours", r, new Vector3(0f, layout.teamColoursHeight, 0f));
        p.teamColours = markers.AddComponent<TeamColourSetter>();
        p.teamColours.red = inactive("Red", markers.transform);
        p.teamColours.green = inactive("Green", markers.transform);
        p.teamColours.violet = inactive("Violet", markers.transform);
        p.teamColours.yellow = inactive("Yellow", markers.transform);
        p.teamColours.orange = inactive("Orange", markers.transform);
        p.teamColours.darkBlue = inactive("DarkBlue", markers.transform);

        // The selection circle and blood pool also start inactive.
        p.selectCircle = inactive("SelectCircle", r);
        if (layout.skin)
        {
            GameObject skin = child("Skin", r);
            p.skin = skin.AddComponent<SkinnedMeshRenderer>();
            // Each skinned unit gets its own new Material instance.
            p.skin.material = new Material();
        }
        p.bloodPool = inactive("BloodPool", r);
        p.bloodPoolPosition = layout.bloodPoolPosition ? child("BloodPoolPosition", mainBody).transform : mainBody;

        // AnimalPropsOverride goes on the root itself and is returned with the parts, but
        // wireAnimal does not pass it on.
        p.props = root.AddComponent<AnimalPropsOverride>();
        return p;
    }

    /// <summary>
    /// Every unit wired here starts on team 1, with ENEMY_SEARCH as its idle mode unless the caller
    /// passes another.
    /// </summary>
    internal static void wireAnimal(IAnimal animal, UnitParts p, IAnimalInfo info, IAnimalRigidBodyControl bodies,
        IDamageTakerProcessor processor, AIMode defaultIdleState = AIMode.ENEMY_SEARCH)
    {
        bodies.animalScript = animal;
        animal.team = 1;
        animal.defaultIdleState = defaultIdleState;
        animal.teamColourSetter = p.teamColours;
        animal.animalInfo = info;
        animal.rigidBodyControlScript = bodies;
        animal.damageProcessorScript = processor;
        animal.motionTarget = p.motionTarget;
        animal.motionTargetEffective = p.motionTargetEffective;
        animal.selectCircle = p.selectCircle;
        animal.enemySearcher = p.enemySearcher;
        animal.pathFindingScript = p.pathfinding;
        animal.animalStats = p.stats;
        animal.skinRenderer = p.skin;
        // The ground mask is 6144, the same value wireProcessor stores as groundLayers.
        animal.groundLayer = (1 << GROUND_LAYER) | (1 << BLOCK_LAYER);
    }

    /// <summary>
    /// The processor receives GameObjects, such as the searcher, pathfinding and team-marker
    /// objects, rather than their components.
    /// </summary>
    internal static void wireProcessor(IDamageTakerProcessor processor, GameObject root, UnitParts p, BloodType blood)
    {
        processor.animalScriptObject = root;
        processor.enemySearcher = p.enemySearcherObject;
        processor.pathFinder = p.pathFinderObject;
        processor.teamMarking = p.teamColours.gameObject;
        processor.bloodType = blood;
        processor.bloodPool = p.bloodPool;
        processor.bloodPoolPosition = p.bloodPoolPosition;
        processor.groundLayers = (1 << GROUND_LAYER) | (1 << BLOCK_LAYER);
    }

    // ---- building blocks (on Scenes.child, which puts a child in place before it gets components)

    internal static Rigidbody body(string name, Transform parent, Vector3 localPosition, float mass)
    {
        GameObject go = child(name, parent, localPosition);
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.mass = mass;
        return rb;
    }

    /// <summary>
    /// The joint is added on the limb and connected to the other body. All other joint settings
    /// stay at the component's defaults.
    /// </summary>
    internal static ConfigurableJoint joint(Rigidbody limb, Rigidbody to)
    {
        ConfigurableJoint j = limb.gameObject.AddComponent<ConfigurableJoint>();
        j.connectedBody = to;
        return j;
    }

    /// <summary>
    /// Every trigger box is centred on its object; only the size is set.
    /// </summary>
    internal static void trigger(GameObject go, Vector3 size)
    {
        BoxCollider c = go.AddComponent<BoxCollider>();
        c.isTrigger = true;
        c.size = size;
    }

    /// <summary>
    /// Both species pass their root, which carries the damage processor. The resistance is 1 for
    /// every taker made here.
    /// </summary>
    internal static GameObject damageTaker(string name, Transform bone, Vector3 size, GameObject processorObject)
    {
        GameObject go = child(name, bone);
        go.layer = FLESH_LAYER;
        trigger(go, size);
        DamageTaker taker = go.AddComponent<DamageTaker>();
        taker.damageProcessorObject = processorObject;
        taker.damageResistance = 1f;
        return go;
    }

    /// <summary>
    /// The label object is made under the parent with a TextMesh, and only the TextMesh is
    /// returned.
    /// </summary>
    internal static TextMesh label(string name, Transform parent)
    {
        return child(name, parent).AddComponent<TextMesh>();
    }

    /// <summary>
    /// The clip gets just a name and a fixed length of 0.5.
    /// </summary>
    static AudioClip clip(string name)
    {
        AudioClip c = new AudioClip();
        c.name = name;
        c.length = 0.5f;
        return c;
    }
}
