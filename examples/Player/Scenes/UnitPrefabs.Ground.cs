using System.Collections.Generic;
using UnityEngine;

// One ground unit of each family that had none, built as the piranha and the spider are: the species' script with its
// companions, wired as the prefab wires them, a ragdoll of the bones its scripts name, and the common parts (UnitPrefabs).
//   Saltwater crocodile (38, Dinosaur): bites with a ClawHook on its jaw and shakes what it holds.
// Gore: a bite or a blade that draws blood while gore is on (GameSettings.isGoreOn) sprays it from a BloodSplash, which
// drops blood on the ground beneath (BLOOD_DROP_PATH, a blank placeholder effect).
public static partial class UnitPrefabs
{
    public const int SALTWATER_CROCODILE = 38;

    public const string BLOOD_DROP_PATH = "Effects/BloodDrop";

    static GameObject bloodDrop;

    // ---- gore

    // The blood that falls on the ground: a blank placeholder.
    static void registerBlood()
    {
        bloodDrop = new GameObject("BloodDrop");
        Resources.Register(BLOOD_DROP_PATH, bloodDrop);
    }

    // A splash spawned at a wound that a blade or a bullet hits: BloodSplashControl starts its flow and stops it.
    internal static GameObject bloodSplashEffect(string path)
    {
        GameObject effect = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Resources.Register(path, effect);
        BloodSplashControl control = effect.AddComponent<BloodSplashControl>();
        control.bloodSplash = bloodSplash(effect.transform, null);
        control.stopTime = 1f;
        return effect;
    }

    // Blood sprayed at a wound: the particles with the renderer their colour is set on, and the drops that fall on the
    // ground beneath (kept under the unit).
    internal static BloodSplash bloodSplash(Transform at, Transform animal)
    {
        GameObject go = part("BloodSplash", at, Vector3.zero);
        BloodSplash splash = go.AddComponent<BloodSplash>();
        splash.blood = go.AddComponent<ParticleSystem>();
        go.AddComponent<Renderer>();
        splash.bloodPrefab = bloodDrop;
        splash.insectBloodPrefab = bloodDrop;
        splash.layers = (1 << GROUND_LAYER) | (1 << BLOCK_LAYER);
        splash.animal = animal;
        return splash;
    }

    // ---- Saltwater crocodile

    static void registerCrocodile()
    {
        GameObject root = new GameObject("SaltwaterCrocodile");
        Resources.Register("Animals/SaltwaterCrocodile_New", root);
        Transform r = root.transform;

        Skeleton s = new Skeleton(r);
        s.bone("backSpine", new Vector3(0f, 0.4f, -0.4f), 150f);
        s.bone("frontSpine", new Vector3(0f, 0.4f, 0.4f), 120f, "backSpine");
        s.bone("neck", new Vector3(0f, 0.4f, 1f), 30f, "frontSpine");
        s.bone("head", new Vector3(0f, 0.4f, 1.5f), 40f, "neck");
        string from = "backSpine";
        for (int i = 1; i <= 5; i++)
        {
            s.bone("tail" + i, new Vector3(0f, 0.35f, -0.6f - 0.4f * i), 15f, from);
            from = "tail" + i;
        }
        s.quadrupedLegs(new[] { "Tibia", "Fibula", "Foot" }, 0.4f, 0.35f, 5f);

        GameObject jaw = part("Jaw", s["head"].transform, new Vector3(0f, 0f, 0.4f));
        trigger(jaw, new Vector3(0.4f, 0.3f, 0.5f));
        ClawHook jawBite = jaw.AddComponent<ClawHook>();
        jawBite.animalScriptObject = root;
        jawBite.piercerRigidBody = s["head"];
        jawBite.damagePerSecond = 150f;
        jawBite.minPierceTime = 1f;
        jawBite.maxPierceTime = 2f;
        jawBite.minTimeBetweenPiercing = 0.5f;
        jawBite.maximumBiteForce = 5000f;
        jawBite.blood = bloodSplash(jaw.transform, r);

        GameObject[] takers = s.damageTakers(root, new Vector3(0.6f, 0.4f, 0.8f), "backSpine", "frontSpine", "head", "tail1");
        Animator headAnimator = s.animator("Head"), backLegsAnimator = s.animator("BackLegs");
        Animator frontLegsAnimator = s.animator("FrontLegs"), tailAnimator = s.animator("Tail");

        SaltwaterCrocodile crocodile = root.AddComponent<SaltwaterCrocodile>();
        UnitParts parts = commonParts(root, s["backSpine"].transform, new PartsLayout { infoSize = new Vector3(1f, 0.6f, 3f) });

        SaltwaterCrocodileInfo info = parts.infoObject.AddComponent<SaltwaterCrocodileInfo>();
        info.animalScriptObject = root;
        numbered(info, "position", s.firstBones(16));

        CerapodsRigidBodyControl bodies = root.AddComponent<CerapodsRigidBodyControl>();
        Skeleton.wire(bodies, "{0}", s.bodies);
        bodies.rigidBodyForExplosionForce = s["backSpine"];
        CerapodsJointAngleCopy angleCopy = root.AddComponent<CerapodsJointAngleCopy>();
        s.wireAngleCopy(angleCopy);
        SaltwaterCrocodileJointStrengthControl jointStrength = root.AddComponent<SaltwaterCrocodileJointStrengthControl>();
        jointStrength.joints = angleCopy;
        SaltwaterCrocodileAudio audio = root.AddComponent<SaltwaterCrocodileAudio>();
        numbered(audio, "attackSound", clips("CrocodileAttack", 6));
        root.AddComponent<BitersDamageOverride>().jawBite = jawBite;

        SaltwaterCrocodileDamageProcessor processor = root.AddComponent<SaltwaterCrocodileDamageProcessor>();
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

        wireAnimal(crocodile, parts, info, bodies, processor);
        crocodile.headAnimator = headAnimator;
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

    // ---- a ragdoll of named bones

    // The bones a species' scripts name, each a body under the root, jointed to the bone it hangs from, with the reference
    // in the animated model whose pose the angle copy hands to that joint. The scripts name their fields after the bones
    // (backTibiaL, backTibiaLRef, tibiaLRigidBody...), so wire() sets them by name.
    internal sealed class Skeleton
    {
        readonly Transform root;
        readonly Transform model;
        readonly List<Rigidbody> order = new List<Rigidbody>();
        public readonly Dictionary<string, Rigidbody> bodies = new Dictionary<string, Rigidbody>();
        public readonly Dictionary<string, ConfigurableJoint> joints = new Dictionary<string, ConfigurableJoint>();
        public readonly Dictionary<string, Transform> refs = new Dictionary<string, Transform>();

        public Skeleton(Transform root)
        {
            this.root = root;
            model = part("Model", root, Vector3.zero).transform;
        }

        public Rigidbody this[string name] { get { return bodies[name]; } }

        public Rigidbody bone(string name, Vector3 position, float mass, string parent = null)
        {
            Rigidbody b = body(name, root, position, mass);
            bodies[name] = b;
            order.Add(b);
            if (parent != null)
            {
                joints[name] = joint(b, bodies[parent]);
                refs[name] = part(name + "Ref", model, position).transform;
            }
            return b;
        }

        // A leg or an arm: its bones one under another from the top down, the first hanging from 'parent'; a name
        // given twice gets a 2 (footL, footL2).
        void limb(string prefix, string[] names, string side, Vector3 top, float step, float mass, string parent)
        {
            for (int i = 0; i < names.Length; i++)
            {
                string name = prefix + names[i] + side + (i > 0 && names[i] == names[i - 1] ? "2" : "");
                bone(name, top + new Vector3(0f, -step * i, 0f), mass, parent);
                parent = name;
            }
        }

        // Four legs under the back and front spines (backTibiaL ... frontFootR), from the hips at 'hipHeight' down.
        public void quadrupedLegs(string[] names, float width, float hipHeight, float mass)
        {
            float step = hipHeight / names.Length;
            foreach (string end in new[] { "back", "front" })
            {
                float z = bodies[end + "Spine"].transform.localPosition.z;
                limb(end, names, "L", new Vector3(-width, hipHeight, z), step, mass, end + "Spine");
                limb(end, names, "R", new Vector3(width, hipHeight, z), step, mass, end + "Spine");
            }
        }

        // The animated model's part an animator plays.
        public Animator animator(string name)
        {
            return part(name, model, Vector3.zero).AddComponent<Animator>();
        }

        // The first bones built, as the points on the body an enemy aims at (an Info's damage points).
        public GameObject[] firstBones(int count)
        {
            return order.GetRange(0, count).ConvertAll(b => b.gameObject).ToArray();
        }

        public GameObject[] damageTakers(GameObject processorObject, Vector3 size, params string[] names)
        {
            return System.Array.ConvertAll(names, n => damageTaker("DamageTaker", bodies[n].transform, size, processorObject));
        }

        // The angle copy's joints and their references (backTibiaL, backTibiaLRef...).
        public void wireAngleCopy(Object angleCopy)
        {
            wire(angleCopy, "{0}", joints);
            wire(angleCopy, "{0}Ref", refs);
        }

        // Sets the script's fields named by the pattern ({0}: a bone's name) that it has to the bones' parts.
        public static void wire<T>(Object script, string pattern, Dictionary<string, T> parts)
        {
            foreach (KeyValuePair<string, T> p in parts)
            {
                System.Reflection.FieldInfo field = script.GetType().GetField(string.Format(pattern, p.Key));
                if (field != null) field.SetValue(script, p.Value);
            }
        }
    }

    // Sets the script's numbered fields (name1, name2, ...) to the values, in order.
    internal static void numbered(Object script, string name, params Object[] values)
    {
        for (int i = 0; i < values.Length; i++) script.GetType().GetField(name + (i + 1)).SetValue(script, values[i]);
    }

    static AudioClip[] clips(string name, int count)
    {
        AudioClip[] all = new AudioClip[count];
        for (int i = 0; i < count; i++) all[i] = clip(name + (i + 1));
        return all;
    }
}
