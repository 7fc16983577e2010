/*
 * Makes the held hammer a damaging weapon, and turns it into a loose physics object when the owner
 * dies. Trigger hits on anything outside the owner's hierarchy play a random hit sound and, for
 * damage takers of another team, deal direct damage with an optional blood splash. Sounds and
 * damage each have their own 0.3 second cooldown, which re-enabling the object clears.
 */
using System.Collections;
using UnityEngine;

public class GhorHammerHammer : MonoBehaviour
{
    public Rigidbody rightArmRigidBody;
    public Collider handleCollider;
    public Collider sphereCollider;
    public MiscWeapon miscWeaponScript;
    public Rigidbody hammerRigidBody;
    public GameObject hammerThrowScript;
    public GameObject hammerMassScript;
    public GameObject hammerProtector;
    public GameObject hammerConn;
    public GameObject hammerAnchor;
    public ConfigurableJoint hammerConnJoint;

    public float volume;
    public AudioClip hitSound1;
    public AudioClip hitSound2;
    public AudioClip hitSound3;
    public AudioClip hitSound4;
    public BloodSplash bloodSplash;
    public Transform animal;

    /// <summary>
    /// Base damage per hit. overrideDamage scales it.
    /// </summary>
    private float hitDamage = 400;
    private float coolOffTime = 0.3f;

    private IAnimal animalScript;

    /// <summary>
    /// Turns on the colliders and weapon script, gives the hammer 150 mass with gravity, and
    /// removes the throw, mass and protector objects and the joint so it drops free. It finally
    /// destroys this component's own GameObject.
    /// </summary>
    public void detach()
    {
        handleCollider.enabled = true;
        sphereCollider.enabled = true;
        miscWeaponScript.enabled = true;
        hammerRigidBody.mass = 150;
        hammerRigidBody.drag = 0.1f;
        hammerRigidBody.angularDrag = 0.05f;
        hammerRigidBody.useGravity = true;


        Destroy(hammerThrowScript);
        Destroy(hammerMassScript);
        Destroy(hammerProtector);
        Destroy(hammerConn);
        Destroy(hammerAnchor);
        Destroy(hammerConnJoint);
        Destroy(this.gameObject);
    }

    private void Start()
    {
        animalScript = animal.GetComponent<IAnimal>();
    }

    /// <summary>
    /// Makes sure no blood effect keeps flowing while the hammer is inactive.
    /// </summary>
    private void OnDisable()
    {
        if (GameSettings.isGoreOn())
        {
            bloodSplash.stopBloodFlow();
        }
    }

    private void OnEnable()
    {
        nextTimeCanSound = 0;
        nextTimeCanBlood = 0;
    }

    /// <summary>
    /// The multiplier is cumulative: two calls with 2 turn 400 into 1600.
    /// </summary>
    public void overrideDamage(float multiplier)
    {
        hitDamage *= multiplier;
    }

    private float nextTimeCanSound;

    private float nextTimeCanBlood;

    private void OnTriggerEnter(Collider other)
    {
        // Only objects outside the owner's hierarchy count, so the owner's own limbs never trigger
        // a sound.
        if (Time.timeSinceLevelLoad > nextTimeCanSound && other.transform.IsChildOf(animal) == false)
        {
            nextTimeCanSound = Time.timeSinceLevelLoad + coolOffTime;

            int i = Random.Range(0, 4);

            if (i == 0)
            {
                AudioManager.addAudioJob(new AudioJob(hitSound1, this.transform.position, volume, 0.5f));
            }
            else if (i == 1)
            {
                AudioManager.addAudioJob(new AudioJob(hitSound2, this.transform.position, volume, 0.5f));
            }
            else if (i == 2)
            {
                AudioManager.addAudioJob(new AudioJob(hitSound3, this.transform.position, volume, 0.5f));
            }
            else if (i == 3)
            {
                AudioManager.addAudioJob(new AudioJob(hitSound4, this.transform.position, volume, 0.5f));
            }
        }

        if (Time.timeSinceLevelLoad > nextTimeCanBlood && other.transform.IsChildOf(animal) == false)
        {
            DamageTaker damageTaker = other.GetComponent<DamageTaker>();

            // Hits on same-team animals, or on colliders without a DamageTaker, neither deal
            // damage nor start the blood cooldown.
            if (damageTaker != null && damageTaker.getAnimalScript().getTeam() != animalScript.getTeam())
            {
                nextTimeCanBlood = Time.timeSinceLevelLoad + coolOffTime;

                damageTaker.dealDirectDamage(hitDamage, rightArmRigidBody, animalScript);

                if (GameSettings.isGoreOn())
                {
                    bloodSplash.startBloodFlow(damageTaker.getBloodType());

                    // Cancelling the pending stop means back-to-back hits keep the blood flowing,
                    // and it stops 0.2 s after the latest hit.
                    StopAllCoroutines();
                    StartCoroutine(stopBlood(coolOffTime - 0.1f));
                }
            }
        }
    }

    private IEnumerator stopBlood(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        if (GameSettings.isGoreOn())
        {
            bloodSplash.stopBloodFlow();
        }
    }
}
