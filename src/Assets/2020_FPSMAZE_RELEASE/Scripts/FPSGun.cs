/*
 * Performs a hitscan shot for a shooter. shoot plays sound and flash and casts a ray along the
 * camera. On a hit, it either hands damage and a blood effect to a DamageTaker or spawns a surface
 * splash. It also stores the nearest Rigidbody up the hit hierarchy and a force, which FixedUpdate
 * keeps pushing along the shot direction for 0.2 s; each shot overwrites that shared recoil state.
 */
using UnityEngine;

public class FPSGun : MonoBehaviour
{

    public LayerMask hitLayer;
    public GameObject bulletGroundSplashPrefab;
    public GameObject bulletHardSurfaceSplashPrefab;

    public AudioSource audioSource;
    /// <summary>
    /// Caps recoil at 30 force units per unit of the target's mass.
    /// </summary>
    private readonly float maxForceToMassRatio = 30f;
    private Vector3 recoilDirection;
    private Rigidbody targetRigidBody;
    private float timeUntilToRecoilForTarget, targetRecoilForce;

    RaycastHit hit;

    void FixedUpdate()
    {
        // The force is added on every physics step until the 0.2 s window set in shoot ends, so
        // the total push grows with the number of fixed steps in that window.
        if (timeUntilToRecoilForTarget > Time.timeSinceLevelLoad && targetRigidBody != null)
        {
            targetRigidBody.AddForce(recoilDirection * targetRecoilForce);
        }
    }

    public void shoot(Transform playerCam, AudioClip gunShotSound, float volume, ParticleSystem gunFlash, GameObject bloodExplosionPrefab, float damage, float maxRecoilForce, Rigidbody animRigidBody, IAnimal animal)
    {
        // play the sound
        audioSource.PlayOneShot(gunShotSound, volume);
        //play flash
        gunFlash.Play();

        recoilDirection = playerCam.forward;
        // The ray starts 0.5 units in front of the camera, reaches 1000 units and hits only
        // hitLayer.
        if (Physics.Raycast(playerCam.position + playerCam.forward * 0.5f, playerCam.forward, out hit, 1000f, hitLayer))
        {
            // A hit on the shooter's own hierarchy ends the shot with no damage, splash or recoil,
            // and the ray does not continue past it.
            if (!hit.collider.transform.IsChildOf(animal.transform))
            {
                targetRigidBody = getRigidBodyFromShotBody(hit.transform);

                if (targetRigidBody != null)
                {
                    targetRecoilForce = getRecoilForce(targetRigidBody.mass, maxRecoilForce);
                    timeUntilToRecoilForTarget = Time.timeSinceLevelLoad + 0.2f;
                }

                DamageTaker damageTaker = hit.collider.GetComponent<DamageTaker>();

                if (damageTaker != null)
                {
                    if (GameSettings.isGoreOn())
                    {
                        GameObject bloodPrefab = GameObject.Instantiate(bloodExplosionPrefab, hit.point, Quaternion.identity);
                        bloodPrefab.transform.forward = -recoilDirection;
                        // Parenting the blood effect to the pushed body keeps it attached to the
                        // target.
                        bloodPrefab.transform.parent = targetRigidBody != null ? targetRigidBody.transform : hit.transform;
                        bloodPrefab.GetComponent<BloodSplashControl>().animal = damageTaker.getAnimalScript().gameObject.transform;
                        bloodPrefab.GetComponent<BloodSplashControl>().bloodType = damageTaker.getBloodType();
                    }
                    // For animals the force is recomputed from the animal's mass rather than the
                    // hit body's, but it is applied only if a Rigidbody was found above.
                    targetRecoilForce = getRecoilForce(damageTaker.getAnimalScript().getAnimalMass(), maxRecoilForce);
                    damageTaker.dealDirectDamage(damage, animRigidBody, animal);
                }
                else
                {
                    GameObject bulletSplash;
                    // Colliders on layer 11 get the ground splash; every other layer gets the
                    // hard-surface splash.
                    if (hit.collider.gameObject.layer == 11)
                    {
                        bulletSplash = Instantiate(bulletGroundSplashPrefab, hit.point, Quaternion.identity);
                    }
                    else
                    {
                        bulletSplash = Instantiate(bulletHardSurfaceSplashPrefab, hit.point, Quaternion.identity);
                    }
                    bulletSplash.transform.forward = -recoilDirection;
                }
            }
        }
    }

    /// <summary>
    /// Checks the hit transform and up to four of its ancestors, returning the first Rigidbody
    /// found or null.
    /// </summary>
    Rigidbody getRigidBodyFromShotBody(Transform other)
    {
        Rigidbody targetRigidBody = other.GetComponent<Rigidbody>();

        if (targetRigidBody == null && other.parent != null)
        {
            Transform parent = other.parent;
            targetRigidBody = parent.GetComponent<Rigidbody>();

            if (targetRigidBody == null && parent.parent != null)
            {
                parent = parent.parent;
                targetRigidBody = parent.GetComponent<Rigidbody>();

                if (targetRigidBody == null && parent.parent != null)
                {
                    parent = parent.parent;
                    targetRigidBody = parent.GetComponent<Rigidbody>();

                    if (targetRigidBody == null && parent.parent != null)
                    {
                        parent = parent.parent;
                        targetRigidBody = parent.GetComponent<Rigidbody>();
                    }
                }
            }
        }
        return targetRigidBody;
    }

    float getRecoilForce(float objectMass, float maxRecoilForce)
    {
        // Equivalent to min(maxRecoilForce, 30 × mass). With maxRecoilForce 300, mass 5 gives 60,
        // capped to 30, so 150; mass 20 gives 15, so the full 300.
        float force = maxRecoilForce / objectMass;
        if (force > maxForceToMassRatio)
        {
            force = maxForceToMassRatio;
        }
        return force * objectMass;
    }
}
