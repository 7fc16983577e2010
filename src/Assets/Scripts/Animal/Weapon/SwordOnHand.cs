/*
 * Handles sword contact reported by SwordOnHandTriggerDetector. Contacts with the wielder's own
 * hierarchy are ignored. A hit sound plays at most once per timeBetweenDoSound. An enemy
 * DamageTaker takes hitDamage at most once per timeBetweenDoDamage, with a blood splash when gore
 * and bloodOn are both on.
 */
using UnityEngine;

public class SwordOnHand : IWeaponOnHand
{

    public AudioClip hitSound1;
    public AudioClip hitSound2;
    public AudioClip hitSound3;

    public bool bloodOn = false;
    public GameObject bloodSplashPrefab;

    private float timeBetweenDoSound = 0.3f;
    private float nextTimeCanSound = 0f;

    private float timeBetweenDoDamage = 0.3f;
    private float nextTimeCanDoDamage = 0f;

    public void trigger(Transform coll, Vector3 position) {
        // Nothing happens until the owner is set, and IsChildOf also matches the owner's own
        // transform.
        if (animalScript != null && !coll.IsChildOf(animalScript.transform)) {
            if (Time.timeSinceLevelLoad > nextTimeCanSound) {
                nextTimeCanSound = Time.timeSinceLevelLoad + timeBetweenDoSound;
                Util.playOneOfThreeSounds(hitSound1, hitSound2, hitSound3, position, 0.5f, 0.8f);
            }
            DamageTaker damageTakerScript = coll.GetComponent<DamageTaker>();
            // The damage cooldown starts only on an actual enemy hit, so touching scenery or
            // allies does not delay the next strike.
            if (Time.timeSinceLevelLoad > nextTimeCanDoDamage && damageTakerScript != null && damageTakerScript.getTeam() != animalScript.getTeam()) {
                nextTimeCanDoDamage = Time.timeSinceLevelLoad + timeBetweenDoDamage;
                if (GameSettings.isGoreOn() && bloodOn) {
                    GameObject bloodSplash = Object.Instantiate(bloodSplashPrefab, position, Quaternion.identity);
                    bloodSplash.transform.forward = Vector3.up;
                    // Blood is parented to the victim's parent and follows it.
                    bloodSplash.transform.parent = damageTakerScript.transform.parent;
                    bloodSplash.GetComponent<BloodSplashControl>().animal = animalScript.transform;
                    bloodSplash.GetComponent<BloodSplashControl>().bloodType = damageTakerScript.getBloodType();
                }
                damageTakerScript.dealDirectDamage(hitDamage, rigBody, animalScript);
            }
        }
    }

    public void overrideTimeBetweenDoSound(float time) {
        timeBetweenDoSound = time;
    }

    public void overrideTimeBetweenDoDamage(float time) {
        timeBetweenDoDamage = time;
    }

}
