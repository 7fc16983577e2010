/*
 * Deals one hit of damage and plays one random stomp clip when a trigger touches a DamageTaker
 * belonging to another object, meaning any collider not parented under animal. OnEnable rearms
 * both: damage once per instance per enable, while the static sound flag is shared across every
 * instance and is reset when any of them is enabled.
 */
using UnityEngine;

public class BrachiosaurusKickScript : MonoBehaviour
{
    public Transform animal;
    public Brachiosaurus animalScript;
    public Rigidbody spineRigidBody;

    public AudioClip stomp1;
    public AudioClip stomp2;
    public AudioClip stomp3;

    private bool damageDealt;

    private static bool kickSounded;
    private float damage = 100;

    /// <summary>
    /// Scales the current value, not the base, so calls compound: two calls with 1.5 turn 100 into
    /// 150 and then 225.
    /// </summary>
    public void setDamage(float multiplier)
    {
        damage *= multiplier;
    }

    void OnEnable()
    {
        damageDealt = false;
        kickSounded = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.transform.IsChildOf(animal))
        {
            DamageTaker other_dmg_taker = other.GetComponent<DamageTaker>();
            if (other_dmg_taker != null)
            {
                if (!damageDealt)
                {
                    damageDealt = true;
                    other_dmg_taker.dealDirectDamage(damage, spineRigidBody, animalScript);
                }
                if (!kickSounded)
                {
                    kickSounded = true;
                    // Random.Range with int arguments excludes the upper bound, so this yields 0,
                    // 1 or 2 and exactly one of the three clips plays.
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
        }
    }
}
