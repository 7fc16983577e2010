/*
 * A bolt that moves by stepping along a raycast. Each FixedUpdate casts up to 10 units ahead, and
 * if the hit lies within one bolt length plus this step's travel, it picks an impact state from
 * the hit layer. Layers 12 and 26 turn it into a falling rigidbody. Layer 25 embeds it in a
 * DamageTaker and damages other teams. Any other layer embeds it in the hit object. After
 * embedding, it pushes the hit body for 0.1 s and then removes this script. init must run before
 * the first FixedUpdate, because speed and length start at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallistaBolt : MonoBehaviour
{
    public AudioClip hitHardSound;
    public AudioClip hitNotHardSound1;
    public AudioClip hitNotHardSound2;
    public AudioClip hitNotHardSound3;
    public BoxCollider boxCollider;
    public GameObject bloodPrefab;

    private float scale1D;
    private float scale3D;

    private float speed;
    private float boltLength;
    private float damage;
    private IAnimal animalScript;

    private float timeInState;

    private Rigidbody hitRigidBody;
    private Vector3 recoilForce;

    public LayerMask hitLayer;
    private RaycastHit hit;

    /// <summary>
    /// 1 is flying, 2 is a layer 12/26 hit, 3 is a DamageTaker hit, 4 is any other hit, 5 is recoil
    /// after embedding, and 100 is inert.
    /// </summary>
    private int state = 1;

    /// <summary>
    /// Static, so one impact-sound cooldown is shared by every bolt.
    /// </summary>
    private static float nextTimeCanSound;

    // Start is called before the first frame update
    void Start()
    {
        // If nothing is hit, the object is destroyed 3 s after Start.
        StartCoroutine(destroy(3f));
    }

    void FixedUpdate()
    {
        if (state == 1)
        {
            if (Physics.Raycast(transform.position, transform.forward, out hit, 10f, hitLayer))
            {
                // For example, at scale 1 (speed 60, length 1.2) and a 0.02 s step, a hit within
                // 2.4 units counts as impact.
                if (hit.distance < (boltLength + speed * Time.deltaTime))
                {
                    // The box collider is off while flying and is enabled at impact.
                    boxCollider.enabled = true;
                    if (hit.collider.gameObject.layer == 12 || hit.collider.gameObject.layer == 26)
                    {
                        state = 2;
                    }
                    else if (hit.collider.gameObject.layer == 25)
                    {
                        state = 3;
                    }
                    else
                    {
                        state = 4;
                    }
                }
            }
            // Moves only when no impact was found this step.
            if (state == 1)
            {
                transform.position = transform.position + transform.forward * speed * Time.deltaTime;
            }
        }

        if (state == 2)
        {
            playHardSound();
            // Replaces the 3 s lifetime with 6 s from this moment.
            StopAllCoroutines();
            StartCoroutine(destroy(6f));
            Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
            rigidbody.mass = 1f * scale3D;
            // The new rigidbody starts at half the flight speed and is then left to physics.
            rigidbody.velocity = transform.forward * speed / 2f;
            state = 100;
        }

        else if (state == 3)
        {
            playNotHardSound();
            // Follows the body the hit collider belongs to, sunk 35–65% of the bolt's length back
            // from the hit point.
            transform.parent = hit.collider.transform.parent;
            transform.position = hit.point - transform.forward * boltLength * Util.rand(0.35f, 0.65f);
            // Every layer-25 collider is expected to carry a DamageTaker.
            DamageTaker damageTaker = hit.collider.GetComponent<DamageTaker>();

            hitRigidBody = Util.getRigidBody(damageTaker.transform);
            // Recoil is computed from the animal's mass and is applied whichever team was hit.
            recoilForce = getRecoilForce(damageTaker.getAnimalScript().getAnimalMass()) * transform.forward;

            // Blood and damage apply only to a different team than the shooter.
            if (damageTaker.getTeam() != animalScript.getTeam())
            {
                if (GameSettings.isGoreOn())
                {
                    GameObject bloodObject = Instantiate(bloodPrefab, hit.point, Quaternion.identity);
                    bloodObject.transform.parent = damageTaker.transform.parent;
                    bloodObject.transform.localScale = bloodObject.transform.localScale * scale1D;
                    bloodObject.GetComponent<BloodSplashControl>().animal = damageTaker.getAnimalScript().transform;
                    bloodObject.GetComponent<BloodSplashControl>().bloodType = damageTaker.getBloodType();
                }
                damageTaker.dealDirectDamage(damage, animalScript);
            }

            timeInState = 0f;
            state = 5;
        }

        else if (state == 4)
        {
            playNotHardSound();
            hitRigidBody = Util.getRigidBody(hit.collider.transform);
            if (hitRigidBody != null)
            {
                // With no rigidbody on the hit object, there is no recoil.
                recoilForce = getRecoilForce(hitRigidBody.mass) * transform.forward;
            }
            // Objects on layer 11 are hit but never become the bolt's parent.
            if (hit.collider.gameObject.layer != 11)
            {
                transform.parent = hit.collider.transform;
            }
            transform.position = hit.point - transform.forward * boltLength * Util.rand(0.65f, 0.85f);
            state = 5;
        }

        else if (state == 5)
        {
            // The recoil is applied again on each fixed step during the first 0.1 s.
            timeInState += Time.deltaTime;
            if (timeInState < 0.1f)
            {
                if (hitRigidBody != null)
                {
                    hitRigidBody.AddForce(recoilForce);
                }
            }
            else
            {
                // Removing only this script stops further updates and leaves the bolt object
                // embedded.
                Destroy(this);
            }
        }
    }

    public void init(float scale1D, IAnimal animalScript, float damage)
    {
        this.scale1D = scale1D;
        this.animalScript = animalScript;
        this.damage = damage;
        scale3D = scale1D * scale1D * scale1D;
        // For example, scale 4 gives speed 120, bolt length 4.8 and scale3D 64.
        speed = 60f * Mathf.Sqrt(scale1D);
        boltLength = 1.2f * scale1D;
    }

    private float getRecoilForce(float objectMass)
    {
        // The result is min(5000·scale3D/mass, 300)·mass. At scale 1: mass 10 gives 500, which is
        // capped to 300 and returns 3000; mass 100 gives 50 and returns 5000.
        float force = 5000f * scale3D / objectMass;
        if (force > 300f)
        {
            force = 300f;
        }
        return force * objectMass;
    }

    IEnumerator destroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);
    }

    private void playNotHardSound()
    {
        if (Time.timeSinceLevelLoad > nextTimeCanSound)
        {
            nextTimeCanSound = Time.timeSinceLevelLoad + Util.rand(0.03f, 0.05f) * Time.timeScale;
            Util.playOneOfThreeSounds(hitNotHardSound1, hitNotHardSound2, hitNotHardSound3, transform.position, 0.6f, 0.8f);
        }
    }

    private void playHardSound()
    {
        if (Time.timeSinceLevelLoad > nextTimeCanSound)
        {
            nextTimeCanSound = Time.timeSinceLevelLoad + Util.rand(0.03f, 0.05f) * Time.timeScale;
            AudioManager.addAudioJob(new AudioJob(hitHardSound, transform.position, 1f, 0.8f));
        }
    }
}
