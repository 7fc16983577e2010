/*
 * Handles a thrown spear's impact. Each physics step, until the first impact, it raycasts along
 * the spear's velocity and treats any hitLayer surface under 0.9 units ahead as a hit. Layer 26
 * makes the spear bounce away spinning, layer 25 embeds it and damages an enemy DamageTaker, and
 * any other layer embeds it in the surface. After an impact, or 3 s after Start if none comes, a
 * coroutine destroys this component and enables the three box colliders. A target push set at
 * impact runs from FixedUpdate while its 0.2 s window is open and the component still exists.
 */
using System.Collections;
using UnityEngine;

public class SpearAsProjectile : MonoBehaviour {
    public AudioClip hitBounceClip;
    public AudioClip hitNonFleshClip;
    public AudioClip hitFleshClip;

    public BoxCollider collider1;
    public BoxCollider collider2;
    public BoxCollider collider3;
    public int team;
    public LayerMask hitLayer;
    public GameObject bloodExplosionPrefab;
    public Rigidbody spearRigidbody;
	public IAnimal animalScript;
	public float maxForce;
	public float maxForceToMassRatio;
    public float damage;
    public MiscWeapon miscWeaponScript;

    private Rigidbody targetRigidBody;
    private float timeUntilToRecoilForTarget;
    private float targetRecoilForce;
    private Vector3 recoilDirection;
    private RaycastHit hit;
    /// <summary>
    /// Set on the first impact so processHit runs only once per spear.
    /// </summary>
    private bool done;

    private void Start ()
    {
        // Fallback: if nothing is hit within 3 s the component removes itself and the colliders
        // are enabled anyway.
        StartCoroutine(destroyScriptAndEnableColliders(3f));
    }
    private void FixedUpdate ()
    {
        if (timeUntilToRecoilForTarget > Time.timeSinceLevelLoad)
        {
            targetRigidBody.AddForce(recoilDirection * targetRecoilForce);
        }
        // done is tested first, so after an impact the velocity of the already destroyed rigidbody
        // is never read; the ray reaches 5 units but only hits closer than 0.9 count.
        if (!done && Physics.Raycast(transform.position, spearRigidbody.velocity, out hit, 5f, hitLayer)
            && hit.distance < 0.9f)
        {
            done = true;
            processHit(hit.collider.gameObject, hit.point);
        }
    }

    private void processHit (GameObject hitObject, Vector3 hitPoint)
    {
        // The push is set for any hit with a rigidbody within five levels up, before the layer
        // decides the rest.
        targetRigidBody = getRigidBodyFromShotBody(hitObject.transform);
        if (targetRigidBody != null)
        {
            targetRecoilForce = getRecoilForce(targetRigidBody.mass);
            recoilDirection = spearRigidbody.transform.forward;
            timeUntilToRecoilForTarget = Time.timeSinceLevelLoad + 0.2f;
        }
        if (hitObject.layer == 26)
        {
            AudioManager.addAudioJob(new AudioJob(hitBounceClip, transform.position, 0.2f, 0.5f));
            // The bounce keeps the rigidbody: the spear is moved to the hit point, stopped, and
            // given a random spin of 5 to 15 per axis with a sign from Util.negOrPos.
            spearRigidbody.gameObject.transform.position = hitPoint;
            spearRigidbody.velocity = new Vector3(0, 0, 0);
            spearRigidbody.angularVelocity = new Vector3(
                     UnityEngine.Random.Range(5f, 15f) * Util.negOrPos(),
                     UnityEngine.Random.Range(5f, 15f) * Util.negOrPos(),
                     UnityEngine.Random.Range(5f, 15f) * Util.negOrPos());
            // Colliders come on 0.1 s later so the stopped spear then falls and collides normally.
            StartCoroutine(destroyScriptAndEnableColliders(0.1f));
        }
        else if (hitObject.layer == 25)
        {
            AudioManager.addAudioJob(new AudioJob(hitFleshClip, transform.position, 0.5f, 0.5f));
            Destroy(miscWeaponScript);
            // Parented to the hit part's parent, then moved 0.8 units along its own forward so it
            // sits embedded.
            transform.parent = hitObject.transform.parent;
            disablePhysics();
            transform.position = hitPoint + transform.forward * 0.8f;
            StartCoroutine(destroyScriptAndEnableColliders(0.1f));

            DamageTaker damageTaker = hitObject.GetComponent<DamageTaker>();
            if (damageTaker != null)
            {
                // Unlike the shotgun, same-team hits are never damaged and a DamageTaker without
                // an animal script is skipped.
                if (damageTaker.getTeam() != team &&
                    damageTaker.getAnimalScript() != null)
                {
                    if (GameSettings.isGoreOn())
                    {
                        var bloodExplosion = (GameObject)Instantiate(bloodExplosionPrefab,
                            hit.point, Quaternion.identity);
                        bloodExplosion.transform.forward = transform.forward;
                        bloodExplosion.transform.parent = targetRigidBody != null ? targetRigidBody.transform : hitObject.transform;
                        bloodExplosion.GetComponent<BloodSplashControl>().animal = damageTaker.getAnimalScript().gameObject.transform;
                        bloodExplosion.GetComponent<BloodSplashControl>().bloodType = damageTaker.getBloodType();
                        if (damageTaker.getBloodType() == BloodType.RED_BLOOD)
                        {
                            bloodExplosion.transform.Find("RedBloodExplosion").gameObject.SetActive(true);
                        }
                        else if (damageTaker.getBloodType() == BloodType.INSECT_BLOOD)
                        {
                            bloodExplosion.transform.Find("InsectBloodExplosion").gameObject.SetActive(true);
                        }
                    }
                    // The push is recomputed from the whole animal's mass, replacing the
                    // part-based value set above.
                    targetRecoilForce = getRecoilForce(damageTaker.getAnimalScript().getAnimalMass());
                    damageTaker.dealDirectDamage(damage, spearRigidbody, animalScript);
                }
            }
        }
        else
        {
            AudioManager.addAudioJob(new AudioJob(hitNonFleshClip, transform.position, 0.6f, 0.5f));
            Destroy(miscWeaponScript);
            // Not parented to layer 11 objects, so it stays fixed in world space there; it sinks
            // 0.4 units, half the flesh depth.
            if (hitObject.layer != 11)
            {
                transform.parent = hitObject.transform;
            }
            disablePhysics();
            transform.position = hitPoint + transform.forward * 0.4f;
            StartCoroutine(destroyScriptAndEnableColliders(0.1f));
        }
    }

    /// <summary>
    /// Returns the first Rigidbody on the hit transform or on up to four of its ancestors, or null
    /// when none of them has one.
    /// </summary>
    private Rigidbody getRigidBodyFromShotBody(Transform other)
    {
        Rigidbody targetRigidBody = other.GetComponent<Rigidbody>();
        if (targetRigidBody == null && other.parent != null)
        {
            Transform directParentToWhichRigidbodyIsAttached = other.parent;
            targetRigidBody = directParentToWhichRigidbodyIsAttached.GetComponent<Rigidbody>();
            if (targetRigidBody == null && directParentToWhichRigidbodyIsAttached.parent != null)
            {
                directParentToWhichRigidbodyIsAttached = directParentToWhichRigidbodyIsAttached.parent;
                targetRigidBody = directParentToWhichRigidbodyIsAttached.GetComponent<Rigidbody>();
                if (targetRigidBody == null && directParentToWhichRigidbodyIsAttached.parent != null)
                {
                    directParentToWhichRigidbodyIsAttached = directParentToWhichRigidbodyIsAttached.parent;
                    targetRigidBody = directParentToWhichRigidbodyIsAttached.GetComponent<Rigidbody>();
                    if (targetRigidBody == null && directParentToWhichRigidbodyIsAttached.parent != null)
                    {
                        directParentToWhichRigidbodyIsAttached = directParentToWhichRigidbodyIsAttached.parent;
                        targetRigidBody = directParentToWhichRigidbodyIsAttached.GetComponent<Rigidbody>();
                    }
                }
            }
        }
        return targetRigidBody;
    }

    /// <summary>
    /// Equals min(maxForce, maxForceToMassRatio × mass): with maxForce 1000 and cap 50, mass 10
    /// gives 500 and mass 40 gives 1000; mass 0 gives 0.
    /// </summary>
    private float getRecoilForce (float objectMass)
    {
        float recoilMassRatio = maxForce / objectMass;
        if (recoilMassRatio > maxForceToMassRatio)
        {
            recoilMassRatio = maxForceToMassRatio;
        }
        return recoilMassRatio * objectMass;
    }

    private void disablePhysics ()
    {
        // Removing the rigidbody freezes the spear where it was placed, so parenting alone then
        // carries it.
        Destroy(spearRigidbody);
    }

    /// <summary>
    /// Both steps run after the wait; several impacts or the Start fallback can each schedule this.
    /// </summary>
    private IEnumerator destroyScriptAndEnableColliders (float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        destroyScript();
        enableColliders();
    }
    private void destroyScript ()
    {
        Destroy(this);
    }
    private void enableColliders ()
    {
        collider1.enabled = true;
        collider2.enabled = true;
        collider3.enabled = true;
    }
}
