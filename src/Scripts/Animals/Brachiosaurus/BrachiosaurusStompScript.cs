/*
 * Applies stomp damage to every other animal whose DamageTaker collider enters this trigger, with
 * blood and sound effects. Per enable, each animal is damaged once and blood splashes once. The
 * two sound flags are static, so the hit sound and the ground sound are shared across all
 * instances and are rearmed when any instance is enabled; a hit sound also blocks the ground
 * sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrachiosaurusStompScript : MonoBehaviour
{
    public Transform animal;
    public Brachiosaurus animalScript;
    public Rigidbody spineRigidBody;

    public BloodSplash bloodSplash;

    public AudioClip stomp1;
    public AudioClip stomp2;
    public AudioClip stomp3;

    public AudioClip stompGround1;
    public AudioClip stompGround2;
    public AudioClip stompGround3;

    /// <summary>
    /// Base 400, four times the kick's 100; setDamage compounds on the current value.
    /// </summary>
    private float damage = 400;

    private List<IAnimal> stompedAnims;

    private bool bloodShown;

    private static bool stompSounded;
    private static bool stompGroundSounded;
    
    void OnEnable()
    {
        bloodShown = false;
        stompSounded = false;
        stompGroundSounded = false;
        // A new list on each enable, so an animal stomped during the last enable can be hit again.
        stompedAnims = new List<IAnimal>();
    }

    public void setDamage(float multiplier)
    {
        damage *= multiplier;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.transform.IsChildOf(animal))
        {
            DamageTaker other_dmg_taker = other.GetComponent<DamageTaker>();
            if (other_dmg_taker != null)
            {
                // Keyed by the animal script, not by the collider, so an animal whose several
                // DamageTaker colliders touch during one stomp still takes damage once.
                if (!stompedAnims.Contains(other_dmg_taker.getAnimalScript()))
                {
                    stompedAnims.Add(other_dmg_taker.getAnimalScript());
                    other_dmg_taker.dealDirectDamage(damage, spineRigidBody, animalScript);
                }

                // Runs even when this animal was already damaged; the first contact while gore is
                // on starts the splash with that target's blood type.
                if (GameSettings.isGoreOn() && !bloodShown)
                {
                    bloodShown = true;
                    bloodSplash.startBloodFlow(other_dmg_taker.getBloodType(), 1f);
                }

                if (!stompSounded)
                {
                    stompSounded = true;
                    // Setting the ground flag too means no ground clip follows once a creature has
                    // been stomped.
                    stompGroundSounded = true;
                    int rand_int = Random.Range(0, 3);
                    if (rand_int == 0)
                    {
                        AudioManager.addAudioJob(new AudioJob(stomp1, transform.position, 0.5f, 0.5f));
                    }
                    else if (rand_int == 1)
                    {
                        AudioManager.addAudioJob(new AudioJob(stomp2, transform.position, 0.5f, 0.5f));
                    }
                    else if (rand_int == 2)
                    {
                        AudioManager.addAudioJob(new AudioJob(stomp3, transform.position, 0.5f, 0.5f));
                    }
                }
            }
            else if (other.gameObject.layer == 11 || other.gameObject.layer == 12 || other.gameObject.layer == 13)
            {
                if (!stompGroundSounded)
                {
                    stompGroundSounded = true;
                    int rand_int = Random.Range(0, 3);
                    if (rand_int == 0)
                    {
                        AudioManager.addAudioJob(new AudioJob(stompGround1, transform.position, 0.5f, 0.5f));
                    }
                    else if (rand_int == 1)
                    {
                        AudioManager.addAudioJob(new AudioJob(stompGround2, transform.position, 0.5f, 0.5f));
                    }
                    else if (rand_int == 2)
                    {
                        AudioManager.addAudioJob(new AudioJob(stompGround3, transform.position, 0.5f, 0.5f));
                    }
                }
            }
        }
    }
}
