/*
 * Fires a shot whose effect is delayed by a visible bullet's travel time. shoot plays sound and
 * flash, opens a 0.2 s arm recoil window, scatters the aim point with distance, raycasts to time
 * the flight at 250 units per second, and starts scheduleHit. scheduleHit hides the bullet,
 * raycasts again along the stored line, then damages an eligible DamageTaker or spawns a surface
 * splash. FixedUpdate applies the arm and target pushes while their windows stay open. shotPoint,
 * shotTarget and recoilDirection are shared fields, so another shoot call before a pending hit
 * resolves changes the line that hit uses.
 */
using System.Collections;
using UnityEngine;

public class Shotgun : MonoBehaviour {
	public Transform animal;
	public HumanInfo humanInfo;
	public bool allowFriendlyFire;
	public float maxForce;
    public float maxForceToMassRatio;
    public float hitDamage;
    public LayerMask hitLayer;
	public Rigidbody rightArm;
	public ParticleSystem gunFlash;
    public AudioClip gunShotSound;
    public Transform shotPointRef;
    public Transform palmRAngleTarget;
    public GameObject bullet;
    public GameObject bloodExplosionPrefab;
    public GameObject bulletGroundSplashPrefab;
    public GameObject bulletHardSurfaceSplashPrefab;

    /// <summary>
    /// Absolute time, in Time.timeSinceLevelLoad seconds, until which FixedUpdate pushes the arm
    /// back; shoot sets it 0.2 s ahead.
    /// </summary>
    private float timeUntilToRecoil;
    private Vector3 recoilDirection;
    private float distanceToTarget;
    private Rigidbody targetRigidBody;
    /// <summary>
    /// Same kind of deadline for pushing the hit body; scheduleHit sets it only when a rigidbody
    /// was found.
    /// </summary>
    private float timeUntilToRecoilForTarget;
    private float targetRecoilForce; 

    /// <summary>
    /// Start and end of the shot line, stored so the delayed raycast in scheduleHit uses the line
    /// aimed at fire time even if the gun has moved since.
    /// </summary>
    private Vector3 shotPoint;
    private Vector3 shotTarget;
    private RaycastHit hit;

	private void FixedUpdate () 
	{
		// The push is applied on every physics step for the whole window rather than as one
		// impulse, opposite the aim direction with a fixed strength of 50.
		if (timeUntilToRecoil > Time.timeSinceLevelLoad) {
			rightArm.AddForce(-recoilDirection * 50);
        }
        if (timeUntilToRecoilForTarget > Time.timeSinceLevelLoad)
        {
            targetRigidBody.AddForce(recoilDirection * targetRecoilForce);
        }
    }
    public void shoot(Vector3 target)
    {
        AudioManager.addAudioJob(new AudioJob(gunShotSound, rightArm.transform.position, 1, 0.5f));
        gunFlash.Play();
        timeUntilToRecoil = Time.timeSinceLevelLoad + 0.2f;
        recoilDirection = palmRAngleTarget.forward;

        // Spread grows with range: none under 5 units, then 1/25 per unit beyond. At 30 units the
        // deviation is 1, so the aim point shifts up to ±0.5 in x and z and ±0.2 in y; at 55 units
        // it is 2, doubling those limits.
        distanceToTarget = Vector3.Distance(palmRAngleTarget.position, target);
        float pelletDeviation;
        if (distanceToTarget < 5)
        {
            pelletDeviation = 0;
        }
        else
        {
            pelletDeviation = (distanceToTarget - 5) / 25;
        }
        shotTarget = target + new Vector3(
            UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.5f, 0.5f)) * pelletDeviation;

        shotPoint = shotPointRef.position;
        //retrieve the actual distance to the target as the target may be nearer than the line that passed
        //through it => possibility of another target before
        if (Physics.Raycast(shotPoint, shotTarget - shotPoint, out hit, 1500, hitLayer))
        {
            // Shortens the flight time to the first thing actually on the line; with no hit the
            // aim distance is kept.
            distanceToTarget = Vector3.Distance(palmRAngleTarget.position, hit.point);
        }

        bullet.SetActive(true);
        // Reparenting to the animal keeps the bullet from following later arm and gun motion while
        // it flies; activation happens first, so its local reset in OnEnable is relative to its
        // current parent.
        bullet.transform.parent = animal;
        bullet.transform.forward = Vector3.Normalize(shotTarget - bullet.transform.position);
        // Delay equals distance over the bullet speed of 250, e.g. 50 units gives 0.2 s, so the
        // hit lands as the bullet visually arrives.
        StartCoroutine(scheduleHit((distanceToTarget) / 250));
    }

    private IEnumerator scheduleHit (float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        bullet.SetActive(false);
        // Returning the bullet under this object makes the next activation's local offset start
        // from the gun again.
        bullet.transform.parent = transform;
        // Raycasting again lets anything that moved into or out of the line during the flight
        // decide the result.
        if (Physics.Raycast(shotPoint, shotTarget - shotPoint, out hit, 1500, hitLayer))
        {
            targetRigidBody = getRigidBodyFromShotBody(hit.transform);
            if (targetRigidBody != null)
            {
                // Force from the part's own mass; it is overwritten below with the whole animal's
                // mass when the hit deals damage.
                targetRecoilForce = getRecoilForce(targetRigidBody.mass);
                timeUntilToRecoilForTarget = Time.timeSinceLevelLoad + 0.2f;
            }
            DamageTaker damageTaker = hit.collider.GetComponent<DamageTaker>();
            if (damageTaker != null)
            {
                // Other teams are always damaged; same-team targets only when allowFriendlyFire is
                // set, otherwise they fall through to a surface splash.
                if (damageTaker.getTeam() != humanInfo.getTeam() || allowFriendlyFire)
                {
                    if (GameSettings.isGoreOn())
                    {
                        var bloodExplosion = (GameObject)Instantiate(bloodExplosionPrefab, 
                            hit.point, Quaternion.identity);
                        bloodExplosion.transform.forward = -recoilDirection;
                        // Parented to the hit rigidbody when there is one so the blood follows the
                        // moving body part.
                        bloodExplosion.transform.parent = targetRigidBody != null ? targetRigidBody.transform : hit.transform;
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
                    targetRecoilForce = getRecoilForce(damageTaker.getAnimalScript().getAnimalMass());
                    damageTaker.dealDirectDamage(hitDamage, rightArm, humanInfo.getAnimalScript());
                    // Ending here skips the surface splash, so a damaging hit shows only blood.
                    yield break;
                }
            }
            GameObject hitSplash;
            // Layer 11 gets the ground splash prefab; every other layer, including same-team hits
            // skipped above, gets the hard-surface one.
            if (hit.collider.gameObject.layer == 11)
            {
                hitSplash = (GameObject)Instantiate(bulletGroundSplashPrefab, hit.point, Quaternion.identity);
            }
            else
            {
                hitSplash = (GameObject)Instantiate(bulletHardSurfaceSplashPrefab, hit.point, Quaternion.identity);
            }
            hitSplash.transform.forward = -recoilDirection;
        }
    }

    /// <summary>
    /// Looks for a Rigidbody on the hit transform and then on up to four ancestors, returning the
    /// first found or null when none of those five levels has one.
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
    /// Result equals min(maxForce, maxForceToMassRatio × mass). With maxForce 1000 and ratio cap
    /// 50, mass 10 gives 1000/10 = 100, capped to 50, so 500; mass 40 gives 25, so 1000. A mass of
    /// 0 gives an infinite ratio, which is capped, so the force is 0.
    /// </summary>
    private float getRecoilForce(float objectMass)
    {
        float recoilMassRatio = maxForce / objectMass;
        if (recoilMassRatio > maxForceToMassRatio)
        {
            recoilMassRatio = maxForceToMassRatio;
        }
        return recoilMassRatio * objectMass;
    }
}
