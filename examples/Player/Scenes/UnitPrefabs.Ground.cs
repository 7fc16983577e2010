/*
 * Builds five ground-unit prefabs and the blood effects their bites and blades spray. Each
 * register method makes a root, registers it under its path, lays out a Skeleton of jointed bodies
 * with matching references in an animated model, then adds attack parts, damage takers and
 * animators. It then adds the species script, common parts, an Info with numbered damage points,
 * and the rigidbody control, angle copy, joint strength, audio, damage override and processor,
 * filling most fields by name through Skeleton.wire and numbered. registerBlood fills the two
 * static blood objects that bloodSplash and the minotaur's axe read, so it must run before the
 * crocodile and minotaur builders.
 */
using System.Collections.Generic;
using UnityEngine;
using static Scenes;

// One ground unit of each family that had none, built as the piranha and the spider are: the species' script with its
// companions, wired as the prefab wires them, a ragdoll of the bones its scripts name, and the common parts (UnitPrefabs).
//   Saltwater crocodile (38, Dinosaur): bites with a ClawHook on its jaw and shakes what it holds.
//   MinotaurNew (111, GenericAnimal): swings an axe (SwordOnHand) and charges light enemies with two horns (ClawHooks).
//   Berserker gorilla (12, Primates): punches with its fists.
//   QuadripedBase1 (100, BaseAnimal): the generic quadruped, which rams with its chest.
//   Water buffalo (5, Quadripeds): butts with its horns.
// A fist, chest or horn is a DamageInflicter: a limb whose hit deals damage by its speed. The minotaur's damage
// override scales its limbs and axe by the sandbox's attack multiplier; GenericRammerDamageOverride scales the others'.
// Gore: a bite or a blade that draws blood while gore is on (GameSettings.isGoreOn) sprays it from a BloodSplash, which
// drops blood on the ground beneath (BLOOD_DROP_PATH, a blank placeholder effect).
public static partial class UnitPrefabs
{
    /// <summary>
    /// Unit numbers of the five ground species; only the generic quadruped's is written onto its
    /// prefab (prefabIndex) here.
    /// </summary>
    public const int SALTWATER_CROCODILE = 38;
    public const int MINOTAUR_NEW = 111;
    public const int BERSERKER_GORILLA = 12;
    public const int QUADRIPED_BASE = 100;
    public const int WATER_BUFFALO = 5;

    /// <summary>
    /// Paths registerBlood registers the drop and the splash under.
    /// </summary>
    public const string BLOOD_DROP_PATH = "Effects/BloodDrop";
    public const string BLOOD_SPLASH_PATH = "Effects/BloodSplash";

    /// <summary>
    /// Shared by every builder: bloodSplash copies bloodDrop into each splash, and the axe copies
    /// bloodSplashPrefab, so both hold null until registerBlood has run.
    /// </summary>
    static GameObject bloodDrop, bloodSplashPrefab;

    // ---- gore

    // The blood that falls on the ground (a blank placeholder), and the splash a blade's hit spawns at the wound.
    static void registerBlood()
    {
        // An empty object with no components, so a falling drop shows nothing.
        bloodDrop = new GameObject("BloodDrop");
        Resources.Register(BLOOD_DROP_PATH, bloodDrop);
        // The splash effect registers itself under its own path as well as being kept here.
        bloodSplashPrefab = bloodSplashEffect(BLOOD_SPLASH_PATH);
    }

    // A splash spawned at a wound that a blade or a bullet hits: BloodSplashControl starts its flow and stops it.
    internal static GameObject bloodSplashEffect(string path)
    {
        // Names the effect after the path's last segment: "Effects/BloodSplash" gives
        // "BloodSplash"; a path with no '/' gives LastIndexOf -1, so Substring(0) keeps the whole
        // path.
        GameObject effect = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Resources.Register(path, effect);
        BloodSplashControl control = effect.AddComponent<BloodSplashControl>();
        // No unit is passed, since this splash is spawned on its own at a wound rather than built
        // into an animal.
        control.bloodSplash = bloodSplash(effect.transform, null);
        control.stopTime = 1f;
        return effect;
    }

    // Blood sprayed at a wound: the particles with the renderer their colour is set on, and the drops that fall on the
    // ground beneath (kept under the unit).
    internal static BloodSplash bloodSplash(Transform at, Transform animal)
    {
        // The splash hangs under the given transform, so it moves with the jaw or horn it is built
        // on.
        GameObject go = child("BloodSplash", at);
        BloodSplash splash = go.AddComponent<BloodSplash>();
        splash.blood = go.AddComponent<ParticleSystem>();
        go.AddComponent<Renderer>();
        // Red and insect blood drop the same blank object, so the blood type picks nothing
        // different on the ground.
        splash.bloodPrefab = bloodDrop;
        splash.insectBloodPrefab = bloodDrop;
        // A layer mask with one bit set for each of the ground and block layers, the surfaces
        // drops can land on.
        splash.layers = (1 << GROUND_LAYER) | (1 << BLOCK_LAYER);
        // The crocodile's jaw and the minotaur's horns pass their root here; bloodSplashEffect
        // passes null.
        splash.animal = animal;
        return splash;
    }

    // ---- Saltwater crocodile

    static void registerCrocodile()
    {
        GameObject root = new GameObject("SaltwaterCrocodile");
        // Registered under a path whose name differs from the object's ("SaltwaterCrocodile_New"
        // against "SaltwaterCrocodile").
        Resources.Register("Animals/SaltwaterCrocodile_New", root);
        Transform r = root.transform;

        // The Skeleton adds a "Model" child under the root, where the bone references and
        // animators go.
        Skeleton s = new Skeleton(r);
        // No parent is given, so the back spine gets no joint and no reference; it is the bone the
        // others hang from.
        s.bone("backSpine", new Vector3(0f, 0.4f, -0.4f), 150f);
        s.bone("frontSpine", new Vector3(0f, 0.4f, 0.4f), 120f, "backSpine");
        s.bone("neck", new Vector3(0f, 0.4f, 1f), 30f, "frontSpine");
        s.bone("head", new Vector3(0f, 0.4f, 1.5f), 40f, "neck");
        string from = "backSpine";
        // Chains five tail bones behind the back spine, each jointed to the one before: tail1 sits
        // at z = -0.6 - 0.4 = -1.0 and tail5 at -0.6 - 2.0 = -2.6.
        for (int i = 1; i <= 5; i++)
        {
            s.bone("tail" + i, new Vector3(0f, 0.35f, -0.6f - 0.4f * i), 15f, from);
            from = "tail" + i;
        }
        // Twelve leg bones, backTibiaL through frontFootR, with width 0.4 and hips at 0.35, spaced
        // 0.35 / 3 ≈ 0.117 apart going down.
        s.quadrupedLegs(new[] { "Tibia", "Fibula", "Foot" }, 0.4f, 0.35f, 5f);

        // The bite trigger sits 0.4 ahead of the head body, and the head's rigidbody is the
        // piercer that carries the held prey.
        GameObject jaw = child("Jaw", s["head"].transform, new Vector3(0f, 0f, 0.4f));
        trigger(jaw, new Vector3(0.4f, 0.3f, 0.5f));
        ClawHook jawBite = jaw.AddComponent<ClawHook>();
        jawBite.animalScriptObject = root;
        jawBite.piercerRigidBody = s["head"];
        jawBite.damagePerSecond = 150f;
        jawBite.minPierceTime = 1f;
        jawBite.maxPierceTime = 2f;
        jawBite.minTimeBetweenPiercing = 0.5f;
        // The crocodile's bite holds with 5000 against the flyers' 2000 and deals 150 per second
        // against their 100.
        jawBite.maximumBiteForce = 5000f;
        jawBite.blood = bloodSplash(jaw.transform, r);

        // One damage taker on each of these four bones, becoming damageTaker1 to damageTaker4
        // below in this order.
        GameObject[] takers = s.damageTakers(root, new Vector3(0.6f, 0.4f, 0.8f), "backSpine", "frontSpine", "head", "tail1");
        Animator headAnimator = s.animator("Head"), backLegsAnimator = s.animator("BackLegs");
        Animator frontLegsAnimator = s.animator("FrontLegs"), tailAnimator = s.animator("Tail");

        SaltwaterCrocodile crocodile = root.AddComponent<SaltwaterCrocodile>();
        // The common parts hang from the back spine, with a long, low Info box.
        UnitParts parts = commonParts(root, s["backSpine"].transform, new PartsLayout { infoSize = new Vector3(1f, 0.6f, 3f) });

        SaltwaterCrocodileInfo info = parts.infoObject.AddComponent<SaltwaterCrocodileInfo>();
        info.animalScriptObject = root;
        // Bones are listed in build order: backSpine, frontSpine, neck, head and tail1–5 make
        // nine, and seven leg bones (backTibiaL to frontTibiaL) bring it to sixteen, so the
        // remaining five front leg bones are not aim points.
        numbered(info, "position", s.firstBones(16));

        CerapodsRigidBodyControl bodies = root.AddComponent<CerapodsRigidBodyControl>();
        // The "{0}" pattern means the control's fields carry the bare bone names; bones the
        // control has no field for are skipped.
        Skeleton.wire(bodies, "{0}", s.bodies);
        bodies.rigidBodyForExplosionForce = s["backSpine"];
        CerapodsJointAngleCopy angleCopy = root.AddComponent<CerapodsJointAngleCopy>();
        s.wireAngleCopy(angleCopy);
        SaltwaterCrocodileJointStrengthControl jointStrength = root.AddComponent<SaltwaterCrocodileJointStrengthControl>();
        jointStrength.joints = angleCopy;
        SaltwaterCrocodileAudio audio = root.AddComponent<SaltwaterCrocodileAudio>();
        // Sets attackSound1 to attackSound6 to the clips CrocodileAttack1 to CrocodileAttack6.
        numbered(audio, "attackSound", clips("CrocodileAttack", 6));
        root.AddComponent<BitersDamageOverride>().jawBite = jawBite;

        SaltwaterCrocodileDamageProcessor processor = root.AddComponent<SaltwaterCrocodileDamageProcessor>();
        // wireProcessor runs first and the species-specific fields follow.
        wireProcessor(processor, root, parts, BloodType.RED_BLOOD);
        processor.rigidBodyControl = bodies;
        processor.jointAngleCopy = angleCopy;
        processor.jointStrengthControl = jointStrength;
        processor.backLegsAnimator = backLegsAnimator;
        processor.frontLegsAnimator = frontLegsAnimator;
        processor.tailAnimator = tailAnimator;
        processor.headAnimator = headAnimator;
        processor.jawBite = jaw;
        numbered(processor, "damageTaker", takers);

        // wireAnimal comes only after the Info, rigidbody control and processor exist, since it
        // takes all three.
        wireAnimal(crocodile, parts, info, bodies, processor);
        crocodile.headAnimator = headAnimator;
        // The crocodile's script has legs and arms animators, so the back legs fill legs and the
        // front legs fill arms.
        crocodile.legsAnimator = backLegsAnimator;
        crocodile.armsAnimator = frontLegsAnimator;
        crocodile.tailAnimator = tailAnimator;
        crocodile.headRigidBody = s["head"];
        crocodile.backSpineRigidBody = s["backSpine"];
        crocodile.frontSpineRigidBody = s["frontSpine"];
        crocodile.jointStrengthControl = jointStrength;
        crocodile.animAudio = audio;
        crocodile.jawBite = jawBite;
    }

    // ---- MinotaurNew

    static void registerMinotaur()
    {
        GameObject root = new GameObject("MinotaurNew");
        Resources.Register("Animals/MinotaurNew", root);
        Transform r = root.transform;

        Skeleton s = new Skeleton(r);
        // The spine rises up the y axis for an upright body, unlike the crocodile's horizontal
        // one.
        s.bone("lowerSpine", new Vector3(0f, 1.1f, 0f), 60f);
        s.bone("upperSpine", new Vector3(0f, 1.6f, 0f), 50f, "lowerSpine");
        s.bone("neck", new Vector3(0f, 2.1f, 0.1f), 10f, "upperSpine");
        // Repeating "foot" gives each leg footL then footL2. The legs start at (±0.2, 0.85) and
        // step down 0.85 / 4 = 0.2125, so the foot bones sit at y 0.425 and 0.2125. Arms upperArm,
        // lowerArm and palm start at (±0.45, 1.7) and step 0.3, so palms end at y 1.1. The left
        // leg and arm are built before the right.
        s.bipedLimbs(new[] { "tibia", "fibula", "foot", "foot" }, new[] { "upperArm", "lowerArm", "palm" }, 0.85f, 1.7f, 4f);
        Rigidbody palmR = s["palmR"];

        // The axe in the right hand.
        GameObject axe = child("Axe", palmR.transform, new Vector3(0f, -0.2f, 0.3f));
        trigger(axe, new Vector3(0.2f, 0.6f, 0.4f));
        SwordOnHand axeBlade = axe.AddComponent<SwordOnHand>();
        axeBlade.rigBody = palmR;
        axeBlade.hitDamage = 60f;
        axeBlade.hitSound1 = clip("AxeHit1");
        axeBlade.hitSound2 = clip("AxeHit2");
        axeBlade.hitSound3 = clip("AxeHit3");
        axeBlade.bloodOn = true;
        axeBlade.bloodSplashPrefab = bloodSplashPrefab;
        // The trigger detector on the axe's own collider forwards its touches to the SwordOnHand.
        axe.AddComponent<SwordOnHandTriggerDetector>().swordOnHand = axeBlade;

        // The horns it charges with (their colliders on only while charging), and the limbs that strike.
        ClawHook horn1 = horn("HornL", s["neck"], root, -0.15f), horn2 = horn("HornR", s["neck"], root, 0.15f);
        // Six striking limbs at multiplier 1; the order here sets damageInflicter1 to 6 as palmL,
        // palmR, footL, footR, footL2, footR2.
        DamageInflicter[] limbs = s.inflicters(root, 1f, "palmL", "palmR", "footL", "footR", "footL2", "footR2");

        GameObject[] takers = s.damageTakers(root, new Vector3(0.5f, 0.5f, 0.4f), "lowerSpine", "upperSpine", "neck");
        Animator headAnimator = s.animator("Head"), legsAnimator = s.animator("Legs"), armsAnimator = s.animator("Arms");

        MinotaurNew minotaur = root.AddComponent<MinotaurNew>();
        // Set here because the blade needs the species script, which exists only from the line
        // above.
        axeBlade.animalScript = minotaur;
        UnitParts parts = commonParts(root, s["lowerSpine"].transform, new PartsLayout
        {
            infoSize = new Vector3(1f, 2.4f, 0.6f), agentSpeed = 6f, minDistance = 2f, statsHeight = 2.8f, teamColoursHeight = 2.6f,
        });

        MinotaurNewInfo info = parts.infoObject.AddComponent<MinotaurNewInfo>();
        info.animalScriptObject = root;
        // The build order is the three spine bones, then the left leg (4), left arm (3), right leg
        // (4) and right arm (3). The first 15 stop at upperArmR, so lowerArmR and palmR are not
        // aim points.
        numbered(info, "position", s.firstBones(15));

        MinotaurNewRigidBodyControl bodies = root.AddComponent<MinotaurNewRigidBodyControl>();
        // Fields are named bone plus "RigidBody", as in tibiaLRigidBody.
        Skeleton.wire(bodies, "{0}RigidBody", s.bodies);
        bodies.rigidBodyForExplosionForce = s["lowerSpine"];
        MinotaurNewJointAngleCopy angleCopy = root.AddComponent<MinotaurNewJointAngleCopy>();
        s.wireAngleCopy(angleCopy);
        MinotaurNewJointStrengthControl jointStrength = root.AddComponent<MinotaurNewJointStrengthControl>();
        jointStrength.joints = angleCopy;
        MinotaurNewDamageOverride damageOverride = root.AddComponent<MinotaurNewDamageOverride>();
        numbered(damageOverride, "damageInflicter", limbs);
        damageOverride.axe = axeBlade;

        MinotaurNewDamageProcessor processor = root.AddComponent<MinotaurNewDamageProcessor>();
        wireProcessor(processor, root, parts, BloodType.RED_BLOOD);
        processor.rigidBodyControl = bodies;
        processor.jointAngleCopy = angleCopy;
        processor.jointStrengthControl = jointStrength;
        // The processor takes the horns' GameObjects, while the species script below takes the
        // ClawHooks and their colliders.
        processor.piercer1 = horn1.gameObject;
        processor.piercer2 = horn2.gameObject;
        processor.legsAnimator = legsAnimator;
        processor.armsAnimator = armsAnimator;
        processor.headAnimator = headAnimator;
        numbered(processor, "damageTaker", takers);

        wireAnimal(minotaur, parts, info, bodies, processor);
        minotaur.headAnimator = headAnimator;
        minotaur.legsAnimator = legsAnimator;
        minotaur.armsAnimator = armsAnimator;
        // The lower spine serves as both the main body and the lower spine.
        minotaur.mainRigidBody = s["lowerSpine"];
        minotaur.lowerSpineRigidBody = s["lowerSpine"];
        minotaur.upperSpineRigidBody = s["upperSpine"];
        minotaur.footLRigiBody = s["footL"];
        minotaur.footRRigiBody = s["footR"];
        minotaur.palmRRigiBody = palmR;
        // The pull point sits 0.1 below the right palm.
        minotaur.palmRPullPos = child("PullPosition", palmR.transform, new Vector3(0f, -0.1f, 0f)).transform;
        minotaur.jointStrengthControl = jointStrength;
        minotaur.damageInflicter = axeBlade;
        minotaur.piercer1 = horn1;
        minotaur.piercer2 = horn2;
        // These are the colliders trigger() added and horn() disabled, so the script can switch
        // them on for a charge.
        minotaur.piercer1Coll = horn1.GetComponent<Collider>();
        minotaur.piercer2Coll = horn2.GetComponent<Collider>();
    }

    // A horn on the minotaur's head: a piercing trigger, off until it charges.
    static ClawHook horn(string name, Rigidbody head, GameObject root, float side)
    {
        // Offset sideways by 'side', 0.3 above and 0.2 ahead of the head body passed in (the neck,
        // for the minotaur).
        GameObject go = child(name, head.transform, new Vector3(side, 0.3f, 0.2f));
        trigger(go, new Vector3(0.1f, 0.1f, 0.4f));
        // Starts off so the horns pierce nothing until the collider is enabled again.
        go.GetComponent<Collider>().enabled = false;
        ClawHook hook = go.AddComponent<ClawHook>();
        hook.animalScriptObject = root;
        hook.piercerRigidBody = head;
        hook.damagePerSecond = 100f;
        // The horns hold only 0.5–1 s with a 1 s pause between piercings, shorter and sparser than
        // the jaws' 1–2 s and 0.5 s.
        hook.minPierceTime = 0.5f;
        hook.maxPierceTime = 1f;
        hook.minTimeBetweenPiercing = 1f;
        hook.maximumBiteForce = 5000f;
        hook.blood = bloodSplash(go.transform, root.transform);
        return hook;
    }

    // ---- Berserker gorilla

    static void registerGorilla()
    {
        GameObject root = new GameObject("BerserkerGorilla");
        Resources.Register("Animals/BerserkerGorilla", root);
        Transform r = root.transform;

        Skeleton s = new Skeleton(r);
        s.bone("lowerSpine", new Vector3(0f, 0.9f, 0f), 60f);
        s.bone("upperSpine", new Vector3(0f, 1.3f, 0f), 60f, "lowerSpine");
        s.bone("head", new Vector3(0f, 1.7f, 0.1f), 10f, "upperSpine");
        // Three leg bones per side from hips at 0.65, stepping 0.65 / 3 ≈ 0.217, and two arm bones
        // from shoulders at 1.35; there is no palm.
        s.bipedLimbs(new[] { "tibia", "fibula", "foot" }, new[] { "upperArm", "lowerArm" }, 0.65f, 1.35f, 5f);

        // The fists are the lower arm bones, each hitting at three times the base damage.
        DamageInflicter[] fists = s.inflicters(root, 3f, "lowerArmL", "lowerArmR");
        GameObject[] takers = s.damageTakers(root, new Vector3(0.6f, 0.5f, 0.4f), "lowerSpine", "upperSpine", "head");
        Animator headAnimator = s.animator("Head"), legsAnimator = s.animator("Legs"), armsAnimator = s.animator("Arms");

        BerserkerGorilla gorilla = root.AddComponent<BerserkerGorilla>();
        UnitParts parts = commonParts(root, s["lowerSpine"].transform, new PartsLayout
        {
            infoSize = new Vector3(1f, 1.8f, 0.8f), agentSpeed = 6f, minDistance = 2f, statsHeight = 2.2f,
        });

        BerserkerGorillaInfo info = parts.infoObject.AddComponent<BerserkerGorillaInfo>();
        info.animalScriptObject = root;
        // The first five built are lowerSpine, upperSpine, head, tibiaL and fibulaL.
        numbered(info, "position", s.firstBones(5));

        PrimatesRigidBodyControl bodies = root.AddComponent<PrimatesRigidBodyControl>();
        Skeleton.wire(bodies, "{0}RigidBody", s.bodies);
        // Explosions push the upper spine here, where the others push their back or lower spine.
        bodies.rigidBodyForExplosionForce = s["upperSpine"];
        JointAngleCopyPrimates angleCopy = root.AddComponent<JointAngleCopyPrimates>();
        s.wireAngleCopy(angleCopy);
        BerserkerGorillaJointStrengthControl jointStrength = root.AddComponent<BerserkerGorillaJointStrengthControl>();
        jointStrength.joints = angleCopy;
        GorillaAudio audio = root.AddComponent<GorillaAudio>();
        numbered(audio, "attackSound", clips("GorillaAttack", 6));
        // damageInflicter1 and damageInflicter2 become the left and right fists.
        numbered(root.AddComponent<GenericRammerDamageOverride>(), "damageInflicter", fists);

        BerserkerGorillaDamageProcessor processor = root.AddComponent<BerserkerGorillaDamageProcessor>();
        wireProcessor(processor, root, parts, BloodType.RED_BLOOD);
        // This processor's control field is named primatesRigidBodyControl rather than
        // rigidBodyControl.
        processor.primatesRigidBodyControl = bodies;
        processor.jointAngleCopy = angleCopy;
        processor.jointStrengthControl = jointStrength;
        processor.legsAnimator = legsAnimator;
        processor.armsAnimator = armsAnimator;
        processor.headAnimator = headAnimator;
        numbered(processor, "damageTaker", takers);

        wireAnimal(gorilla, parts, info, bodies, processor);
        gorilla.headAnimator = headAnimator;
        gorilla.legsAnimator = legsAnimator;
        gorilla.armsAnimator = armsAnimator;
        gorilla.headRigidBody = s["head"];
        gorilla.lowerSpineRigidBody = s["lowerSpine"];
        gorilla.upperSpineRigidBody = s["upperSpine"];
        gorilla.jointStrengthControl = jointStrength;
        gorilla.gorillaAudio = audio;
    }

    // ---- QuadripedBase1: BaseAnimal's tunables set on the prefab

    static void registerQuadripedBase()
    {
        GameObject root = new GameObject("QuadripedBase1");
        Resources.Register("Animals/QuadripedBase1", root);
        Transform r = root.transform;

        Skeleton s = new Skeleton(r);
        s.bone("backSpine", new Vector3(0f, 0.8f, -0.4f), 80f);
        s.bone("frontSpine", new Vector3(0f, 0.8f, 0.4f), 80f, "backSpine");
        // The spines sit at z ±0.4 and the legs hang under them from hips at 0.7, stepping 0.7 / 3
        // ≈ 0.233.
        s.quadrupedLegs(new[] { "Tibia", "Fibula", "Foot" }, 0.4f, 0.7f, 5f);

        // A single inflicter on the front spine is the chest it rams with, at double damage.
        DamageInflicter[] chest = s.inflicters(root, 2f, "frontSpine");
        GameObject[] takers = s.damageTakers(root, new Vector3(0.6f, 0.5f, 0.8f), "backSpine", "frontSpine");
        Animator backLegsAnimator = s.animator("BackLegs"), frontLegsAnimator = s.animator("FrontLegs");

        QuadripedBase animal = root.AddComponent<QuadripedBase>();
        // The default layout, hung from the front spine, which is also the main body below.
        UnitParts parts = commonParts(root, s["frontSpine"].transform, new PartsLayout());

        QuadripedBaseInfo info = parts.infoObject.AddComponent<QuadripedBaseInfo>();
        info.animalScriptObject = root;
        // The Info's damage points are the two damage takers themselves, not bones.
        numbered(info, "position", takers);

        QuadripedBaseRigidBodyControl bodies = root.AddComponent<QuadripedBaseRigidBodyControl>();
        Skeleton.wire(bodies, "{0}", s.bodies);
        bodies.rigidBodyForExplosionForce = s["frontSpine"];
        QuadripedBaseJointAngleCopy angleCopy = root.AddComponent<QuadripedBaseJointAngleCopy>();
        s.wireAngleCopy(angleCopy);
        numbered(root.AddComponent<GenericRammerDamageOverride>(), "damageInflicter", chest);

        QuadripedBaseDamageProcessor processor = root.AddComponent<QuadripedBaseDamageProcessor>();
        wireProcessor(processor, root, parts, BloodType.RED_BLOOD);
        // The only ground processor in these builders whose starting health is set here.
        processor.defaultInitHealth = 300f;
        processor.rigidBodyControl = bodies;
        processor.jointAngleCopy = angleCopy;
        processor.backLegsAnimator = backLegsAnimator;
        processor.frontLegsAnimator = frontLegsAnimator;
        numbered(processor, "damageTaker", takers);

        wireAnimal(animal, parts, info, bodies, processor);
        animal.mainRigidBody = s["frontSpine"];
        animal.directioner = child("Directioner", r).transform;
        animal.prefabIndex = QUADRIPED_BASE;
        animal.price = 10f;
        animal.offGroundHeight = 3f;
        animal.finalDestinationSeparation = 1f;
        animal.wonderDistanceMin = 3f;
        animal.wonderDistanceMax = 6f;
        animal.attackDistance = 2f;
        animal.circlingDistance = 10f;
        animal.fleeDistance = 10f;
        animal.fleeBuffer = 5f;
        animal.fallDamage = true;
        // An empty child of the front spine, with no collider added to it here.
        animal.mainRigidBodyStrengthCollider = child("StrengthCollider", s["frontSpine"].transform).transform;
        animal.backLegsAnimator = backLegsAnimator;
        animal.frontLegsAnimator = frontLegsAnimator;
        animal.rigidBodyControl = bodies;
        animal.jointAngleCopy = angleCopy;
        animal.runSpeed = 8f;
        animal.runForce = 800f;
        animal.runBalanceForce = 200f;
        animal.forwardBalancingForce = 500f;
        animal.sidewaysBalancingForce = 500f;
        animal.walkTurningForce = 300f;
        animal.runTurningForce = 600f;
        animal.walkTurningSpeed = 3f;
        animal.runTurningSpeed = 5f;
        animal.getUpForce = 1000f;
        animal.walkAnimSpeed = 1f;
        animal.runAnimSpeed = 2f;
    }

    // ---- Water buffalo: a Quadripeds unit, whose spines lie with their forward axis up and drive along -right

    static void registerWaterBuffalo()
    {
        GameObject root = new GameObject("WaterBuffalo");
        Resources.Register("Animals/WaterBuffaloNew", root);
        Transform r = root.transform;

        Skeleton s = new Skeleton(r);
        Rigidbody back = s.bone("backSpine", new Vector3(0f, 1f, -0.5f), 200f);
        Rigidbody front = s.bone("frontSpine", new Vector3(0f, 1f, 0.5f), 200f, "backSpine");
        // LookRotation(up, left) turns each spine's forward axis to world up and its up axis to
        // world left. Its right axis is then Cross(up, forward) = Cross((-1,0,0), (0,1,0)) =
        // (0,0,-1), so -right points world forward (+z).
        back.transform.rotation = front.transform.rotation = Quaternion.LookRotation(Vector3.up, Vector3.left);
        s.bone("neck", new Vector3(0f, 1.2f, 1f), 30f, "frontSpine");
        s.bone("head", new Vector3(0f, 1.1f, 1.4f), 40f, "neck");
        // Only two bones per leg, from hips at 0.7 stepping 0.35, at width 0.5 and mass 10.
        s.quadrupedLegs(new[] { "Tibia", "Fibula" }, 0.5f, 0.7f, 10f);

        // One inflicter on the head stands for both horns.
        DamageInflicter[] horns = s.inflicters(root, 2f, "head");
        GameObject[] takers = s.damageTakers(root, new Vector3(0.8f, 0.8f, 1f), "backSpine", "frontSpine", "head");
        Animator headAnimator = s.animator("Head"), backLegsAnimator = s.animator("BackLegs"), frontLegsAnimator = s.animator("FrontLegs");

        WaterBuffalo buffalo = root.AddComponent<WaterBuffalo>();
        UnitParts parts = commonParts(root, back.transform, new PartsLayout { infoSize = new Vector3(2f, 1f, 1.2f), statsHeight = 2.2f });

        WaterBuffaloInfo info = parts.infoObject.AddComponent<WaterBuffaloInfo>();
        info.animalScriptObject = root;
        // The first nine are backSpine, frontSpine, neck, head, backTibiaL, backFibulaL,
        // backTibiaR, backFibulaR and frontTibiaL.
        numbered(info, "position", s.firstBones(9));

        QuadripedRigidBodyControl bodies = root.AddComponent<QuadripedRigidBodyControl>();
        Skeleton.wire(bodies, "{0}RigidBody", s.bodies);
        // The control names its leg fields side first and end last (tibiaLBackRigidBody), which
        // the pattern's backTibiaLRigidBody never produces, so they are set one by one.
        bodies.tibiaLBackRigidBody = s["backTibiaL"];
        bodies.fibulaLBackRigidBody = s["backFibulaL"];
        bodies.tibiaRBackRigidBody = s["backTibiaR"];
        bodies.fibulaRBackRigidBody = s["backFibulaR"];
        bodies.tibiaLFrontRigidBody = s["frontTibiaL"];
        bodies.fibulaLFrontRigidBody = s["frontFibulaL"];
        bodies.tibiaRFrontRigidBody = s["frontTibiaR"];
        bodies.fibulaRFrontRigidBody = s["frontFibulaR"];
        bodies.rigidBodyForExplosionForce = back;
        JointAngleCopy angleCopy = root.AddComponent<JointAngleCopy>();
        s.wireAngleCopy(angleCopy);
        WaterBuffaloJointStrengthControl jointStrength = root.AddComponent<WaterBuffaloJointStrengthControl>();
        // The joint strength control takes the joints by bone name itself, not through the angle
        // copy as in the other builders.
        Skeleton.wire(jointStrength, "{0}", s.joints);
        WaterBuffaloAudio audio = root.AddComponent<WaterBuffaloAudio>();
        // idleSound1–7 and attackSound1–7, taken from BuffaloIdle1–7 and BuffaloAttack1–7.
        numbered(audio, "idleSound", clips("BuffaloIdle", 7));
        numbered(audio, "attackSound", clips("BuffaloAttack", 7));
        numbered(root.AddComponent<GenericRammerDamageOverride>(), "damageInflicter", horns);

        WaterBuffaloDamageProcessor processor = root.AddComponent<WaterBuffaloDamageProcessor>();
        wireProcessor(processor, root, parts, BloodType.RED_BLOOD);
        processor.rigidBodyControl = bodies;
        processor.jointAngleCopy = angleCopy;
        processor.jointStrengthControl = jointStrength;
        // Each spine gets its own "FallCOG" child; the shared name is told apart by its parent.
        processor.backSpineFallCOG = child("FallCOG", back.transform).transform;
        processor.frontSpineFallCOG = child("FallCOG", front.transform).transform;
        processor.headAnimator = headAnimator;
        processor.backLegsAnimator = backLegsAnimator;
        processor.frontLegsAnimator = frontLegsAnimator;
        numbered(processor, "damageTaker", takers);

        wireAnimal(buffalo, parts, info, bodies, processor);
        buffalo.headAnimator = headAnimator;
        buffalo.backLegsAnimator = backLegsAnimator;
        buffalo.frontLegsAnimator = frontLegsAnimator;
        buffalo.backSpineRigidBody = back;
        buffalo.frontSpineRigidBody = front;
        // A reference point 1.5 ahead of the root at spine height, under the root rather than a
        // body.
        buffalo.frontRef = child("FrontRef", r, new Vector3(0f, 1f, 1.5f)).transform;
        buffalo.backSpineNormalCOG = child("NormalCOG", back.transform).transform;
        buffalo.frontSpineNormalCOG = child("NormalCOG", front.transform).transform;
        buffalo.backSpineRunCOG = child("RunCOG", back.transform).transform;
        buffalo.frontSpineRunCOG = child("RunCOG", front.transform).transform;
        buffalo.jointStrengthControl = jointStrength;
        buffalo.waterBuffaloAudio = audio;
    }

    // ---- a ragdoll of named bones

    // The bones a species' scripts name, each a body under the root, jointed to the bone it hangs from, with the reference
    // in the animated model whose pose the angle copy hands to that joint. The scripts name their fields after the bones
    // (backTibiaL, backTibiaLRef, tibiaLRigidBody...), so wire() sets them by name.
    internal sealed class Skeleton
    {
        /// <summary>
        /// The order list keeps bones in build order for firstBones, while the dictionaries find
        /// them by name; only bones with a parent get entries in joints and refs.
        /// </summary>
        readonly Transform root;
        readonly Transform model;
        readonly List<Rigidbody> order = new List<Rigidbody>();
        public readonly Dictionary<string, Rigidbody> bodies = new Dictionary<string, Rigidbody>();
        public readonly Dictionary<string, ConfigurableJoint> joints = new Dictionary<string, ConfigurableJoint>();
        public readonly Dictionary<string, Transform> refs = new Dictionary<string, Transform>();

        public Skeleton(Transform root)
        {
            this.root = root;
            model = child("Model", root).transform;
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException, so every bone a builder reads must already
        /// have been built.
        /// </summary>
        public Rigidbody this[string name] { get { return bodies[name]; } }

        /// <summary>
        /// Every body is created directly under the root, so the hierarchy stays flat and only the
        /// joint ties a bone to its parent. The parent must be built first, or bodies[parent]
        /// throws. A repeated name overwrites the dictionary entries but adds to order again.
        /// </summary>
        public Rigidbody bone(string name, Vector3 position, float mass, string parent = null)
        {
            Rigidbody b = body(name, root, position, mass);
            bodies[name] = b;
            order.Add(b);
            if (parent != null)
            {
                joints[name] = joint(b, bodies[parent]);
                refs[name] = child(name + "Ref", model, position).transform;
            }
            return b;
        }

        // A leg or an arm: its bones one under another from the top down, the first hanging from 'parent'; a name
        // given twice gets a 2 (footL, footL2).
        void limb(string prefix, string[] names, string side, Vector3 top, float step, float mass, string parent)
        {
            for (int i = 0; i < names.Length; i++)
            {
                // Only the previous name is compared: {"foot","foot"} gives footL and footL2, with
                // the prefix and side around each name.
                string name = prefix + names[i] + side + (i > 0 && names[i] == names[i - 1] ? "2" : "");
                // Bone i sits i steps below the top, and each bone becomes the next one's parent.
                bone(name, top + new Vector3(0f, -step * i, 0f), mass, parent);
                parent = name;
            }
        }

        // Four legs under the back and front spines (backTibiaL ... frontFootR), from the hips at 'hipHeight' down.
        public void quadrupedLegs(string[] names, float width, float hipHeight, float mass)
        {
            // The hip height is split evenly over the bones: 0.35 over three names gives steps of
            // about 0.117.
            float step = hipHeight / names.Length;
            foreach (string end in new[] { "back", "front" })
            {
                // Legs line up with their spine's z, so both spines must be built before this
                // call.
                float z = bodies[end + "Spine"].transform.localPosition.z;
                limb(end, names, "L", new Vector3(-width, hipHeight, z), step, mass, end + "Spine");
                limb(end, names, "R", new Vector3(width, hipHeight, z), step, mass, end + "Spine");
            }
        }

        // Two legs under the lower spine and two arms from the upper spine (tibiaL ..., upperArmL ...).
        public void bipedLimbs(string[] legNames, string[] armNames, float hipHeight, float shoulderHeight, float mass)
        {
            foreach (string side in new[] { "L", "R" })
            {
                // Left limbs go to -x and right limbs to +x, mirrored about the spine.
                float x = side == "L" ? -1f : 1f;
                limb("", legNames, side, new Vector3(0.2f * x, hipHeight, 0f), hipHeight / legNames.Length, mass, "lowerSpine");
                limb("", armNames, side, new Vector3(0.45f * x, shoulderHeight, 0f), 0.3f, mass, "upperSpine");
            }
        }

        // The animated model's part an animator plays.
        public Animator animator(string name)
        {
            return child(name, model).AddComponent<Animator>();
        }

        // The first bones built, as the points on the body an enemy aims at (an Info's damage points).
        public GameObject[] firstBones(int count)
        {
            // Takes the first 'count' bones in build order; a count above the number built makes
            // GetRange throw.
            return order.GetRange(0, count).ConvertAll(b => b.gameObject).ToArray();
        }

        public GameObject[] damageTakers(GameObject processorObject, Vector3 size, params string[] names)
        {
            // One damage taker per named bone, returned in the order the names are given.
            return System.Array.ConvertAll(names, n => damageTaker("DamageTaker", bodies[n].transform, size, processorObject));
        }

        // Limbs that strike: a collider on the bone, tagged as the enemy's DamageTakers look for it.
        public DamageInflicter[] inflicters(GameObject animal, float damageMultiplier, params string[] names)
        {
            return System.Array.ConvertAll(names, n =>
            {
                GameObject go = child("DamageInflicter", bodies[n].transform);
                // The tag is spelled "DamageInflictor", and it must match the string the
                // DamageTakers compare against.
                go.tag = "DamageInflictor";
                go.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
                DamageInflicter inflicter = go.AddComponent<DamageInflicter>();
                inflicter.animalScriptObject = animal;
                inflicter.damageMultiplier = damageMultiplier;
                return inflicter;
            });
        }

        // The angle copy's joints and their references (backTibiaL, backTibiaLRef...).
        public void wireAngleCopy(Object angleCopy)
        {
            // Joints fill fields named after the bone, and references fill the bone name plus
            // "Ref".
            wire(angleCopy, "{0}", joints);
            wire(angleCopy, "{0}Ref", refs);
        }

        // Sets the script's fields named by the pattern ({0}: a bone's name) that it has to the bones' parts.
        public static void wire<T>(Object script, string pattern, Dictionary<string, T> parts)
        {
            foreach (KeyValuePair<string, T> p in parts)
            {
                // GetField finds only public fields; a bone the script has no field for is
                // skipped, so one shared dictionary can serve scripts that name different subsets.
                System.Reflection.FieldInfo field = script.GetType().GetField(string.Format(pattern, p.Key));
                if (field != null) field.SetValue(script, p.Value);
            }
        }
    }

    // Sets the script's numbered fields (name1, name2, ...) to the values, in order.
    internal static void numbered(Object script, string name, params Object[] values)
    {
        // Field i+1 takes value i, so values[0] goes to name1. A missing field leaves GetField
        // returning null, and the SetValue call then throws.
        for (int i = 0; i < values.Length; i++) script.GetType().GetField(name + (i + 1)).SetValue(script, values[i]);
    }

    static AudioClip[] clips(string name, int count)
    {
        // Loads name1 through name<count>, such as CrocodileAttack1 to CrocodileAttack6 for a
        // count of 6.
        AudioClip[] all = new AudioClip[count];
        for (int i = 0; i < count; i++) all[i] = clip(name + (i + 1));
        return all;
    }
}
