using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Deals damage when this blade's trigger touches an enemy DamageTaker outside the owning animal.
/// One 0.3-second cooldown covers all targets. Each hit plays one of three sounds. When gore is on,
/// blood flows for 0.2 seconds. The hit is credited with the right arm rigidbody and the owner's
/// animal script.
/// </summary>
public class WolverillaBladeScript : MonoBehaviour
{
    public Rigidbody rightArmRigidBody;
    public AudioClip hitSound1;
    public AudioClip hitSound2;
    public AudioClip hitSound3;
    public BloodSplash bloodSplash;
    public Transform animal;
    private IAnimal animalScript;

    /// <summary>
    /// Starts at the inspector value and is changed only by overrideDamage.
    /// </summary>
    public float hitDamage;

    private float nextTimeCanHit = 0;


    // Start is called before the first frame update
    void Start()
    {
        animalScript = animal.GetComponent<IAnimal>();
    }


    private void OnTriggerEnter(Collider other)
    {
        // Colliders anywhere in the owner's own hierarchy are ignored, so the blade cannot hit its
        // own body.
        if (Time.timeSinceLevelLoad > nextTimeCanHit && !other.transform.IsChildOf(animal))
        {
            DamageTaker damageTaker = other.GetComponent<DamageTaker>();
            // The team is read from the damage taker's animal script and compared with the
            // owner's.
            if (damageTaker != null && damageTaker.getAnimalScript().getTeam() != animalScript.getTeam())
            {
                nextTimeCanHit = Time.timeSinceLevelLoad + 0.3f;

                // The integer Range(0, 3) gives 0, 1 or 2, so each sound is picked with equal
                // chance.
                int chance = UnityEngine.Random.Range(0, 3);
                if (chance == 0)
                {
                    AudioManager.addAudioJob(new AudioJob(hitSound1, this.transform.position, 0.5f, 0.7f));
                }
                else if (chance == 1)
                {
                    AudioManager.addAudioJob(new AudioJob(hitSound2, this.transform.position, 0.5f, 0.7f));
                }
                else if (chance == 2)
                {
                    AudioManager.addAudioJob(new AudioJob(hitSound3, this.transform.position, 0.5f, 0.7f));
                }

                if (GameSettings.isGoreOn())
                {
                    bloodSplash.startBloodFlow(damageTaker.getBloodType());
                    // The blood shown on a hit is switched off again 0.2 seconds later.
                    StartCoroutine(stopBlood(0.2f));
                }
                damageTaker.dealDirectDamage(hitDamage, rightArmRigidBody, animalScript);
            }
        }
    }

    public void overrideDamage(float multiplier)
    {
        // Calls compound. Starting at 10, two calls with 1.5 give 22.5.
        hitDamage *= multiplier;
    }

    /// <summary>
    /// A pending stopBlood coroutine does not survive deactivation or destruction, so the blood is
    /// stopped here instead.
    /// </summary>
    private void OnDisable()
    {
        if (GameSettings.isGoreOn())
        {
            bloodSplash.stopBloodFlow();
        }
    }

    private void OnDestroy()
    {
        if (GameSettings.isGoreOn())
        {
            bloodSplash.stopBloodFlow();
        }
    }

    IEnumerator stopBlood(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (GameSettings.isGoreOn())
        {
            bloodSplash.stopBloodFlow();
        }
    }
}
