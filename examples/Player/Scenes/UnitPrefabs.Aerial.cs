using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Scenes;

// The flying families' unit prefabs, one species each, in the plainest form of the piranha's and the spider's:
//   Wyvern (68, AerialUnit): grabs its prey with the claws of its feet, then bites and stings it (ClawHooks).
//   Pteranodon (81, AerialUnit2): bites with its jaw (a ClawHook) and carries its prey up. The FPS maze's shop sells it:
//     the sandbox offers it through a skin locked until it is bought (SandboxScene.buildPlacing).
//   Flying bug (178, AerialUnit3): grabs with the claw of its fist (a ClawHook).
//   Dragon, as its ride prefab (DragonRide, 183, DragonUnit): grabs with its feet, bites and breathes fire (DragonFire);
//     the RidingSystem puts the player's camera on the follow camera on its back (IAnimal.followCamera).
// Their scripts reach their ragdolls field by field, so a flyer's ragdoll is read off its rigidbody control's fields: a
// body for each, joined to the main body (the one its angle copy has no joint for), and the animated model's transforms
// that the angle copy copies. The damage override's inflicters and the Info's damage points (damage takers, which the
// processor destroys at death) sit on the bodies in turn.
public static partial class UnitPrefabs
{
    public const int WYVERN = 68;
    public const int PTERANODON = 81;
    public const int FLYING_BUG = 178;
    public const int DRAGON_RIDE = 183;

    public const string WYVERN_PATH = "Animals/Wyvern";
    public const string PTERANODON_PATH = "Animals/Pteranodon";
    public const string FLYING_BUG_PATH = "Animals/FlyingBug";
    public const string DRAGON_RIDE_PATH = "Animals/DragonRide";

    // ---- Wyvern

    static void buildWyvern()
    {
        Flyer f = new Flyer("Wyvern", WYVERN_PATH);
        WyvernRigidBodyControl bodies = f.root.AddComponent<WyvernRigidBodyControl>();
        WyvernJointAngleCopy angleCopy = f.root.AddComponent<WyvernJointAngleCopy>();
        f.ragdoll(bodies, angleCopy, "backSpine", 1.5f, 10f);
        WyvernJointStrengthControl jointStrength = f.root.AddComponent<WyvernJointStrengthControl>();
        jointStrength.joints = angleCopy;
        ClawHook jaw = f.claw("JawBite", "jaw"), claw1 = f.claw("ClawL", "footL2"), claw2 = f.claw("ClawR", "footR2");
        ClawHook sting = f.claw("Sting", "tail5");
        Animator tail = f.animator("Tail"), legs = f.animator("Legs"), wings = f.animator("Wings"), head = f.animator("Head");

        Wyvern wyvern = f.root.AddComponent<Wyvern>();
        WyvernInfo info = f.parts.infoObject.AddComponent<WyvernInfo>();
        WyvernDamageProcessor processor = f.root.AddComponent<WyvernDamageProcessor>();
        f.wire(wyvern, info, bodies, processor, 22);
        processor.rigidBodyControl = bodies;
        processor.jointAngleCopy = angleCopy;
        processor.jointStrengthControl = jointStrength;
        processor.tailAnimator = tail;
        processor.legsAnimator = legs;
        processor.wingsAnimator = wings;
        processor.headAnimator = head;
        processor.jawBite = jaw.gameObject;
        processor.claw1 = claw1.gameObject;
        processor.claw2 = claw2.gameObject;
        processor.sting = sting.gameObject;

        WyvernDamageOverride damageOverride = f.root.AddComponent<WyvernDamageOverride>();
        f.inflicters(damageOverride);
        damageOverride.jawBite = jaw;
        damageOverride.leftFootClaw = claw1;
        damageOverride.rightFootClaw = claw2;
        damageOverride.sting = sting;

        wyvern.wyvernAudio = f.audio<WyvernAudio>();
        wyvern.jointStrengthControl = jointStrength;
        wyvern.wingsAnimator = wings;
        wyvern.legsAnimator = legs;
        wyvern.headAnimator = head;
        wyvern.backSpineRigidBody = f.main;
        wyvern.frontSpineRigidBody = f.bodies["frontSpine"];
        wyvern.frontSpineRef = angleCopy.frontSpineRef;
        wyvern.headRigidbody = f.bodies["head"];
        wyvern.headPullPos = f.pullPosition("head");
        wyvern.stingRigidbody = f.bodies["tail5"];
        wyvern.stingPullPos = f.pullPosition("tail5");
        wyvern.leftFootRigidbody = f.bodies["footL2"];
        wyvern.leftFootPullPos = f.pullPosition("footL2");
        wyvern.rightFootRigidbody = f.bodies["footR2"];
        wyvern.rightFootPullPos = f.pullPosition("footR2");
        wyvern.jawBite = jaw;
        wyvern.claw1 = claw1;
        wyvern.claw2 = claw2;
        wyvern.sting = sting;
        wyvern.directioner = f.directioner();
        wyvern.price = 60f;
        wyvern.prefabIndex = WYVERN;
    }

    // ---- Pteranodon

    static void buildPteranodon()
    {
        Flyer f = new Flyer("Pteranodon", PTERANODON_PATH);
        PteranodonRigidBodyControl bodies = f.root.AddComponent<PteranodonRigidBodyControl>();
        PteranodonJointAngleCopy angleCopy = f.root.AddComponent<PteranodonJointAngleCopy>();
        f.ragdoll(bodies, angleCopy, "backSpine", 0.5f, 4f);
        PteranodonJointStrengthControl jointStrength = f.root.AddComponent<PteranodonJointStrengthControl>();
        jointStrength.joints = angleCopy;
        ClawHook jaw = f.claw("JawBite", "head");
        // The jaw's solid halves, which it takes off while airborne.
        Collider topJaw = child("TopJaw", f.bodies["head"].transform).AddComponent<BoxCollider>();
        Collider bottomJaw = child("BottomJaw", f.bodies["head"].transform).AddComponent<BoxCollider>();
        Animator legs = f.animator("Legs"), wings = f.animator("Wings"), head = f.animator("Head");

        Pteranodon pteranodon = f.root.AddComponent<Pteranodon>();
        PteranodonInfo info = f.parts.infoObject.AddComponent<PteranodonInfo>();
        PteranodonDamageTakerProcessor processor = f.root.AddComponent<PteranodonDamageTakerProcessor>();
        f.wire(pteranodon, info, bodies, processor, 9);
        processor.rigidBodyControl = bodies;
        processor.jointAngleCopy = angleCopy;
        processor.jointStrengthControl = jointStrength;
        processor.legsAnimator = legs;
        processor.wingsAnimator = wings;
        processor.headAnimator = head;
        processor.jawBite = jaw.gameObject;
        processor.topJawCollider = topJaw;
        processor.bottomJawCollider = bottomJaw;

        PteranodonDamageOverride damageOverride = f.root.AddComponent<PteranodonDamageOverride>();
        f.inflicters(damageOverride);
        damageOverride.jawBite = jaw;

        pteranodon.animAudio = f.audio<PteranodonAudio>();
        pteranodon.jointStrengthControl = jointStrength;
        pteranodon.legsAnimator = legs;
        pteranodon.wingsAnimator = wings;
        pteranodon.headAnimator = head;
        pteranodon.backSpineRigidBody = f.main;
        pteranodon.frontSpineRigidBody = f.bodies["frontSpine"];
        pteranodon.frontSpineRef = angleCopy.frontSpineRef;
        pteranodon.headRigidbody = f.bodies["head"];
        pteranodon.headPullPos = f.pullPosition("head");
        pteranodon.jawBite = jaw;
        pteranodon.topJawCollider = topJaw;
        pteranodon.bottomJawCollider = bottomJaw;
        pteranodon.directioner = f.directioner();
    }

    // ---- Flying bug

    static void buildFlyingBug()
    {
        Flyer f = new Flyer("FlyingBug", FLYING_BUG_PATH);
        FlyingBugRigidBodyControl bodies = f.root.AddComponent<FlyingBugRigidBodyControl>();
        FlyingBugJointAngleCopy angleCopy = f.root.AddComponent<FlyingBugJointAngleCopy>();
        f.ragdoll(bodies, angleCopy, "frontSpine", 1.5f, 4f);
        FlyingBugJointStrengthControl jointStrength = f.root.AddComponent<FlyingBugJointStrengthControl>();
        jointStrength.joints = angleCopy;
        ClawHook claw = f.claw("FistClaw", "fistSpine");
        Animator fist = f.animator("Fist"), wings = f.animator("Wings"), head = f.animator("Head");

        FlyingBug bug = f.root.AddComponent<FlyingBug>();
        FlyingBugInfo info = f.parts.infoObject.AddComponent<FlyingBugInfo>();
        FlyingBugDamageProcessor processor = f.root.AddComponent<FlyingBugDamageProcessor>();
        f.wire(bug, info, bodies, processor, 6);
        processor.rigidBodyControl = bodies;
        processor.jointAngleCopy = angleCopy;
        processor.jointStrengthControl = jointStrength;
        processor.fistAnimator = fist;
        processor.wingsAnimator = wings;
        processor.headAnimator = head;
        processor.claw1 = claw;

        f.inflicters(f.root.AddComponent<FlyingBugDamageOverride>());

        bug.animAudio = f.audio<FlyingBugAudio>();
        bug.jointStrengthControl = jointStrength;
        bug.wingsAnimator = wings;
        bug.headAnimator = head;
        bug.fistAnimator = fist;
        bug.frontSpineRigidBody = f.main;
        bug.claw1 = claw;
        bug.hoverForce = 100f;
        bug.directioner = f.directioner();
        bug.price = 20f;
        bug.prefabIndex = FLYING_BUG;
    }

    // ---- Dragon (the ride prefab)

    static void buildDragonRide()
    {
        Flyer f = new Flyer("DragonRide", DRAGON_RIDE_PATH);
        DragonRigidBodyControl bodies = f.root.AddComponent<DragonRigidBodyControl>();
        DragonAngleCopy angleCopy = f.root.AddComponent<DragonAngleCopy>();
        f.ragdoll(bodies, angleCopy, "backSpine", 3f, 20f);
        DragonJointStrengthControl jointStrength = f.root.AddComponent<DragonJointStrengthControl>();
        jointStrength.joints = angleCopy;
        ClawHook jaw = f.claw("JawBite", "jaw"), footL = f.claw("ClawL", "foot2L"), footR = f.claw("ClawR", "foot2R");
        Animator legs = f.animator("Legs"), wings = f.animator("Wings"), head = f.animator("Head");
        Transform headBody = f.bodies["head"].transform;

        Dragon dragon = f.root.AddComponent<Dragon>();
        AnimalInfo info = f.parts.infoObject.AddComponent<AnimalInfo>();
        DragonDamageTakerProcessor processor = f.root.AddComponent<DragonDamageTakerProcessor>();
        f.wire(dragon, info, bodies, processor, 4);
        DragonFire fire = dragonFire(headBody, dragon);
        processor.jointStrengthControl = jointStrength;
        processor.rigidBodyControl = bodies;
        processor.jointAngleCopy = angleCopy;
        processor.jawBite = jaw.gameObject;
        processor.footLClaw = footL.gameObject;
        processor.footRClaw = footR.gameObject;
        processor.dragonFire = fire;
        processor.legsAnimator = legs;
        processor.wingsAnimator = wings;
        processor.neckAnimator = head;

        DragonDamageOverride damageOverride = f.root.AddComponent<DragonDamageOverride>();
        f.inflicters(damageOverride);
        damageOverride.jawBite = jaw;
        damageOverride.footLClaw = footL;
        damageOverride.footRClaw = footR;
        damageOverride.dragonFire = fire;

        dragon.jointStrengthControl = jointStrength;
        dragon.sound1 = clip("DragonSound1");
        dragon.sound2 = clip("DragonSound2");
        dragon.sound3 = clip("DragonSound3");
        dragon.legsAnimator = legs;
        dragon.wingsAnimator = wings;
        dragon.headAnimator = head;
        dragon.backSpineRigidBody = f.main;
        dragon.frontSpineRigidBody = f.bodies["frontSpine"];
        dragon.frontSpineRef = angleCopy.frontSpineRef;
        dragon.headRigidBody = f.bodies["head"];
        dragon.leftFootRigidBody = f.bodies["foot2L"];
        dragon.rightFootRigidBody = f.bodies["foot2R"];
        dragon.leftFootPullPos = f.pullPosition("foot2L");
        dragon.rightFootPullPos = f.pullPosition("foot2R");
        dragon.neckPos = child("NeckPos", f.bodies["neck1"].transform).transform;
        dragon.headPullRef = child("HeadPullRef", headBody).transform;
        dragon.headPullPos1 = child("HeadPullPos1", headBody, new Vector3(-0.2f, 0f, 0.3f)).transform;
        dragon.headPullPos2 = child("HeadPullPos2", headBody, new Vector3(0.2f, 0f, 0.3f)).transform;
        dragon.jawBite = jaw;
        dragon.footLClaw = footL;
        dragon.footRClaw = footR;
        dragon.dragonFire = fire;
        dragon.dragonFireTrans = fire.transform;
        dragon.dragonFireRefPos = child("DragonFireRefPos", headBody).transform;
        dragon.dragonFirePullPos = child("DragonFirePullPos", headBody, new Vector3(0f, 0f, 0.5f)).transform;
        dragon.dragonFireTargetDir = child("DragonFireTargetDir", headBody).transform;
        dragon.prefabIndex = DRAGON_RIDE;
        // The seat the rider's camera takes, above and behind the dragon's back.
        dragon.followCamera = child("FollowCamera", f.main.transform, new Vector3(0f, 3f, -8f));
    }

    // The fire the dragon breathes from its mouth, off until it breathes: a beam of two trigger capsules that burns the
    // units it touches, its particles and sounds, and the smoke it leaves on small burnt units.
    static DragonFire dragonFire(Transform head, Dragon owner)
    {
        GameObject go = child("DragonFire", head, new Vector3(0f, 0f, 0.6f));
        DragonFire fire = go.AddComponent<DragonFire>();
        fire.enabled = false;
        fire.ownerAnimScript = owner;
        fire.damage = 150f;
        fire.force = 500f;
        fire.hitLayer = (1 << GROUND_LAYER) | (1 << BLOCK_LAYER);
        fire.capCollider1 = go.AddComponent<CapsuleCollider>();
        fire.capCollider2 = go.AddComponent<CapsuleCollider>();
        fire.capCollider1.isTrigger = fire.capCollider2.isTrigger = true;
        fire.fireBeam = child("FireBeam", go.transform).AddComponent<ParticleSystem>();
        fire.fireImpact = child("FireImpact", go.transform).AddComponent<ParticleSystem>();
        fire.smoke = child("Smoke", go.transform).AddComponent<ParticleSystem>();
        fire.smokePrefab = inactive("BurntSmoke", go.transform);
        fire.fireStartSound = clip("FireStart");
        GameObject sound = child("FireSound", go.transform);
        fire.fireSound = sound.AddComponent<AudioSourceWrapper>();
        fire.fireSound.audioSource = sound.AddComponent<AudioSource>();
        fire.fireSound.volume = 1f;
        fire.fireSound.phade = 0.5f;
        return fire;
    }

    // ---- what the flyers share

    sealed class Flyer
    {
        public readonly GameObject root;
        public readonly Transform model;
        public readonly Dictionary<string, Rigidbody> bodies = new Dictionary<string, Rigidbody>();
        public Rigidbody main;
        public UnitParts parts;
        int nextBody;

        // The prefab's root, registered first (so nothing of the prefab runs), and the animated model.
        public Flyer(string name, string path)
        {
            root = new GameObject(name);
            Resources.Register(path, root);
            model = child("Model", root.transform).transform;
        }

        // The bodies the rigidbody control lists, at the main body's height; the angle copy's joints, each from its body
        // to the main one, and its model transforms; then what every unit has, on the main body.
        public void ragdoll(IAnimalRigidBodyControl control, MonoBehaviour angleCopy, string mainBody, float height, float mass)
        {
            fill(control, (string name) => bodies[name] = body(name, root.transform, new Vector3(0f, height, 0f), mass));
            main = bodies[mainBody];
            fill(angleCopy, (string name) => joint(bodies[name], main));
            fill(angleCopy, (string name) => child(name, model).transform);
            parts = commonParts(root, main.transform, new PartsLayout());
        }

        // The Info's damage points and the processor's damage takers; the processor's and the unit's wiring.
        public void wire(IAnimal animal, IAnimalInfo info, IAnimalRigidBodyControl control, IDamageTakerProcessor processor,
            int damagePoints)
        {
            info.animalScriptObject = root;
            for (int i = 1; i <= damagePoints; i++)
            {
                GameObject taker = damageTaker("DamageTaker", next().transform, new Vector3(0.5f, 0.5f, 0.5f), root);
                info.GetType().GetField("position" + i).SetValue(info, taker);
                processor.GetType().GetField("damageTaker" + i).SetValue(processor, taker);
            }
            wireProcessor(processor, root, parts, BloodType.RED_BLOOD);
            wireAnimal(animal, parts, info, control, processor);
        }

        // The damage override's inflicters, on the bodies in turn.
        public void inflicters(MonoBehaviour damageOverride)
        {
            fill(damageOverride, (string name) =>
            {
                DamageInflicter inflicter = next().gameObject.AddComponent<DamageInflicter>();
                inflicter.animalScriptObject = root;
                inflicter.damageMultiplier = 1f;
                return inflicter;
            });
        }

        // An attack trigger on a body: a ClawHook that pierces the enemy's flesh it touches and holds on.
        public ClawHook claw(string name, string bodyName)
        {
            GameObject go = child(name, bodies[bodyName].transform, new Vector3(0f, 0f, 0.3f));
            trigger(go, new Vector3(0.4f, 0.4f, 0.4f));
            ClawHook hook = go.AddComponent<ClawHook>();
            hook.animalScriptObject = root;
            hook.piercerRigidBody = bodies[bodyName];
            hook.damagePerSecond = 100f;
            hook.minPierceTime = 1f;
            hook.maxPierceTime = 2f;
            hook.minTimeBetweenPiercing = 0.5f;
            hook.maximumBiteForce = 2000f;
            return hook;
        }

        // The species' sounds: a clip for each of its audio script's clip fields.
        public T audio<T>() where T : IAnimalAudio
        {
            T audio = root.AddComponent<T>();
            fill(audio, (string name) => clip(name));
            return audio;
        }

        public Animator animator(string name)
        {
            return child(name, model).AddComponent<Animator>();
        }

        // Where a pull on a body is applied.
        public Transform pullPosition(string bodyName)
        {
            return child("PullPos", bodies[bodyName].transform, new Vector3(0f, 0f, 0.3f)).transform;
        }

        // The transform the unit turns towards its enemy to choose where to fly.
        public Transform directioner()
        {
            return child("Directioner", root.transform).transform;
        }

        Rigidbody next()
        {
            List<Rigidbody> list = new List<Rigidbody>(bodies.Values);
            return list[nextBody++ % list.Count];
        }
    }

    // Sets each of a script's own fields of type T that is still unset to what `make` makes for the field's name.
    static void fill<T>(Object script, System.Func<string, T> make)
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (field.FieldType == typeof(T) && field.GetValue(script) == null) field.SetValue(script, make(field.Name));
        }
    }
}
