using UnityEngine;

// The blood of the units' wounds, shown while gore is on (GameSettings.isGoreOn): a bite or a blade that draws blood
// sprays it from a BloodSplash, which drops blood on the ground beneath (BLOOD_DROP_PATH, a blank placeholder effect).
public static partial class UnitPrefabs
{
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
}
