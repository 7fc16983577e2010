/*
 * Deals contact damage when a trigger collider meets an enemy DamageTaker, at most once per 0.3
 * seconds of level time. Colliders inside the owning animal's hierarchy and targets on the owner's
 * team are ignored. When gore is on, a hit also starts blood on bloodSplash, and a coroutine stops
 * it 0.2 seconds later.
 */
using UnityEngine;

public class PiercerScript : MonoBehaviour
{
    public Rigidbody piercerRigidBody;
    public IAnimal animalScript;
    public BloodSplash bloodSplash;
    public AudioClip hitSound1;
    public AudioClip hitSound2;
    public AudioClip hitSound3;
    public float hitDamage;

    /// <summary>
    /// Compared with Time.timeSinceLevelLoad; e.g. a hit at 10.0 blocks further hits until the time
    /// exceeds 10.3.
    /// </summary>
    private float nextTimeCanHit = 0f;

    void OnTriggerEnter(Collider other)
    {
        if (Time.timeSinceLevelLoad > nextTimeCanHit && !other.transform.IsChildOf(animalScript.transform)) {
            DamageTaker damageTaker = other.GetComponent<DamageTaker>();
            // Same-team targets are skipped, as are colliders without a DamageTaker.
            if (damageTaker != null && damageTaker.getAnimalScript().getTeam() != animalScript.getTeam()) {
                nextTimeCanHit = Time.timeSinceLevelLoad + 0.3f;//cannot hit twice within this time
                Util.playOneOfThreeSounds(hitSound1,hitSound2,hitSound3, transform.position, 0.5f, 0.7f);
                if (GameSettings.isGoreOn()) {
                    bloodSplash.startBloodFlow(damageTaker.getBloodType());
                    StartCoroutine(stopBlood(0.2f));
                }
                damageTaker.dealDirectDamage(hitDamage, piercerRigidBody, animalScript);
            }
        } 
    }

    /// <summary>
    /// Multiplies the current damage, so repeated calls compound: two calls with 1.5 give 2.25
    /// times the original.
    /// </summary>
    public void overrideDamage(float multiplier) 
    {
        hitDamage *= multiplier;
    }

    private System.Collections.IEnumerator stopBlood(float waitTime) 
    {
        yield return new WaitForSeconds(waitTime);
        // Checked again because gore may have been turned off during the wait.
        if (GameSettings.isGoreOn()) {
            bloodSplash.stopBloodFlow();
        }
    }
}
