/*
 * Moves a projectile forward every physics step and, when a raycast along its heading finds a
 * collider nearer than the distance it is about to travel, resolves the hit and destroys the
 * projectile. The spawner must call setHitDamage and setAnimalScript right after instantiating it,
 * because processHit reads the owner's team and passes the owner along as the damage source. An
 * enemy DamageTaker takes damage and, with gore on, gets a blood effect. Any other collider gets a
 * surface splash. Either way a struck rigidbody receives a short Recoil push along the bullet's
 * heading.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

    public float speed;
    public LayerMask hitLayer;
    public float maxForce;
    public float maxForceToMassRatio;
    public GameObject bloodExplosionPrefab;
    public GameObject bulletGroundSplashPrefab;
    public GameObject bulletHardSurfaceSplashPrefab;

    private float hitDamage;
    private IAnimal animalScript;

    private RaycastHit hit;

    /// <summary>
    /// Running the check at spawn catches a surface already inside the first step, before the first
    /// FixedUpdate.
    /// </summary>
    void Start() {
        lookingForHit();
    }

    void FixedUpdate() {
        lookingForHit();
    }

    private void lookingForHit() {
        // The ray reaches 10 units, but a hit counts only when it is nearer than this step's
        // travel. For example, speed 300 at a 0.02 s step covers 6 units, so a wall 4 units ahead
        // is hit now and one 8 units ahead is hit on a later step.
        if (Physics.Raycast(transform.position, transform.forward, out hit, 10, hitLayer)) {
            if (hit.distance < speed * Time.deltaTime) {
                processHit();
            }
        }
        transform.position = transform.position + transform.forward * speed * Time.deltaTime;
    }

    private void processHit() {
        Rigidbody hittedBulletBody = Util.getRigidBody(hit.collider.transform);
        DamageTaker damageTakerScript = hit.collider.GetComponent<DamageTaker>();
        float recoilForce = 0;
        // A DamageTaker on the shooter's own team takes the else branch, so it gets a surface
        // splash and no damage.
        if (damageTakerScript != null && damageTakerScript.getTeam() != animalScript.getTeam()) {
            damageTakerScript.dealDirectDamage(hitDamage, animalScript);
            // For an animal the recoil uses the animal's mass, not the mass of the struck
            // rigidbody.
            recoilForce = getRecoilForce(damageTakerScript.getAnimalScript().getAnimalMass());
            GameObject bloodSplash;
            if (GameSettings.isGoreOn()) {
                bloodSplash = Object.Instantiate(bloodExplosionPrefab, hit.point, Quaternion.identity);
                bloodSplash.transform.forward = -transform.forward;
                // Parenting the blood to the struck body makes the effect move with it.
                bloodSplash.transform.parent = hittedBulletBody.transform;
                bloodSplash.GetComponent<BloodSplashControl>().animal = damageTakerScript.getAnimalScript().transform;
                bloodSplash.GetComponent<BloodSplashControl>().bloodType = damageTakerScript.getBloodType();
                if (damageTakerScript.getBloodType() == BloodType.RED_BLOOD) {
                    bloodSplash.transform.Find("RedBloodExplosion").gameObject.SetActive(true);
                } else if (damageTakerScript.getBloodType() == BloodType.INSECT_BLOOD) {
                    bloodSplash.transform.Find("InsectBloodExplosion").gameObject.SetActive(true);
                }
            }
        } else {
            GameObject bulletSplash;
            // Colliders on layer 11 get the ground splash prefab; every other layer gets the
            // hard-surface prefab.
            if (hit.collider.gameObject.layer == 11) {
                bulletSplash = Object.Instantiate(bulletGroundSplashPrefab, hit.point, Quaternion.identity);
            } else {
                bulletSplash = Object.Instantiate(bulletHardSurfaceSplashPrefab, hit.point, Quaternion.identity);
            }
            bulletSplash.transform.forward = -transform.forward;
        }

        if (hittedBulletBody != null) {
            // A zero here means no animal mass was used, so the rigidbody's own mass sets the
            // push.
            if (recoilForce == 0) {
                recoilForce = getRecoilForce(hittedBulletBody.mass);
            }
            Recoil recoil = hittedBulletBody.gameObject.AddComponent(typeof(Recoil)) as Recoil;
            recoil.recoilForce = recoilForce * transform.forward;
            recoil.recoilBody = hittedBulletBody;
            recoil.duration = 0.2f;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Returns min(maxForce, maxForceToMassRatio * mass). With maxForce 100 and a ratio cap of 5,
    /// mass 10 gives a ratio of 10, capped to 5, so 50; mass 50 gives a ratio of 2, so the full
    /// 100.
    /// </summary>
    private float getRecoilForce(float objectMass) {
        float forceRatio = maxForce / objectMass;
        if (forceRatio > maxForceToMassRatio) {
            forceRatio = maxForceToMassRatio;
        }
        return forceRatio * objectMass;
    }

    public void setHitDamage(float hitDamage) {
        this.hitDamage = hitDamage;
    }

    public void setAnimalScript(IAnimal animalScript) {
        this.animalScript = animalScript;
    }

}
