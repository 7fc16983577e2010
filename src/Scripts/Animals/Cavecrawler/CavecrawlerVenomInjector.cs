using UnityEngine;

public class CavecrawlerVenomInjector : IVenomInjector {

    //the reference to the logic script of the animal
    public Cavecrawler aanimalScript;

    public AudioClip stingSound;

    //the rigidbody of the stinger
    public Rigidbody stingRigidBody;

    //if smaller than Time.timeSinceLevelLoad, a new sting can happen
    //used to prevent repeated triggering
    private float timeTillCanPierceAgain;

    //check if player is hurt
    void OnTriggerEnter(Collider other) {
        // The cooldown starts at 0, so a sting can land as soon as any time has passed since the
        // level loaded.
        if (Time.timeSinceLevelLoad > timeTillCanPierceAgain) {
            DamageTaker otherDT = other.GetComponent<DamageTaker>();
            // GetComponent looks only on the collider's own GameObject.
            if (otherDT != null && otherDT.getTeam() != aanimalScript.getTeam()) {
                //hault stinging for 2 seconds
                timeTillCanPierceAgain = Time.timeSinceLevelLoad + 2;
                otherDT.dealDirectDamage(15.0f, stingRigidBody, aanimalScript);
                AudioManager.addAudioJob(new AudioJob(stingSound, this.transform.position, 0.3f, 0.7f));
                injectVenom(otherDT);
            }
        }
    }
}
