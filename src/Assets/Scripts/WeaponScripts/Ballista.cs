/*
 * Auto-aiming ballista on an animal. It sits on a ConfigurableJoint, and the joint's angular drive
 * is steered toward the closest enemy reported by its EnemySearcher. process() runs two nested
 * state machines: it stays idle until an enemy appears, waits a random delay, then checks on each
 * call whether cooldown, range, angle, animator state and a self-hit raycast allow a shot. A shot
 * only plays the "Shoot" animation and sound. BallistaBoltCreator, when enabled, builds the bolt
 * from getTargetPoint, getScale1D and getDamage. Mass and drive strength scale with the cube of
 * the lossy x scale.
 */
using UnityEngine;

public class Ballista : IAttachedWeapon
{
    public EnemySearcher enemySearcherScript;
    public AudioClip shootSound;

    public Animator ballistaAnimator;
    public Transform boltCreator;
    public Transform aimDirection;
    public Transform stand;
    public Rigidbody ballistaRigidbody;
    public ConfigurableJoint joint;

    public GameObject delRef1;
    public GameObject delRef2;

    /// <summary>
    /// Only lossyScale.x is read, so uniform scale is assumed.
    /// </summary>
    private float scale1D;
    private float scale3D;

    private float timeTillCanShootAgain;
    private float timeInState;

    public LayerMask hitLayer;
    private RaycastHit hit;

    /// <summary>
    /// Static, so one sound cooldown is shared by every Ballista.
    /// </summary>
    private static float nextTimeCanSound;

    /// <summary>
    /// state 1 means no enemy and state 2 means engaging. attackState 1 is the initial random wait
    /// and attackState 2 is ready to fire.
    /// </summary>
    private int state = 1;
    private int attackState = 1;

    // Start is called before the first frame update
    void Start()
    {
        scale1D = transform.lossyScale.x;
        // For example, scale 2 gives scale3D 8, so both the mass and the drive spring become 8x.
        scale3D = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;
        ballistaRigidbody.mass = ballistaRigidbody.mass * scale3D;
        // Attaches the turret to the inherited parentRigidBody, so the drive rotates it relative
        // to the animal.
        joint.connectedBody = parentRigidBody;
        JointDrive jointDrive;
        jointDrive = new JointDrive();
        jointDrive.maximumForce = 10000000f;
        jointDrive.positionSpring = 500f * scale3D;
        jointDrive.positionDamper = 20f * scale3D;
        joint.angularXDrive = jointDrive;
        joint.angularYZDrive = jointDrive;
    }

    protected override void process()
    {
        if (state == 1)
        {
            if (enemySearcherScript.getClosestEnemy() != null)
            {
                // A random 0–1 s wait staggers the first shot after an enemy is acquired.
                timeInState = Util.rand(0f, 1f);
                attackState = 1;
                state = 2;
            }
        }
        else if (state == 2)
        {
            // Losing the enemy drops back to idle, and the next acquisition redraws the wait.
            if (enemySearcherScript.getClosestEnemy() == null)
            {
                state = 1;
                return;
            }
            aimDirection.LookAt(getTargetPoint());
            // The conjugate (negated x, y, z) of a unit quaternion is its inverse. The joint drive
            // pursues that inverted local aim.
            joint.targetRotation = new Quaternion(-aimDirection.localRotation.x, -aimDirection.localRotation.y, -aimDirection.localRotation.z, aimDirection.localRotation.w);
            if (attackState == 1)
            {
                timeInState -= Time.deltaTime;
                if (timeInState < 0f)
                {
                    attackState = 2;
                }
            }
            else if (attackState == 2)
            {
                // Fires only when the cooldown has passed, the barrel points within 7 degrees of
                // the target, and the target is closer than 35 units. The 35-unit range is not
                // scaled.
                if (Time.timeSinceLevelLoad > timeTillCanShootAgain && Vector3.Angle(boltCreator.forward, getTargetPoint() - boltCreator.position) < 7f && Vector3.Distance(boltCreator.position, getTargetPoint()) < 35f)
                {
                    // Waiting for Idle keeps a new Shoot from restarting the animation partway
                    // through.
                    if (ballistaAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                    {
                        bool shouldShoot = true;
                        // A ray of up to 10 units along the barrel that hits any part of the
                        // owning animal blocks the shot.
                        if (Physics.Raycast(boltCreator.position, boltCreator.forward, out hit, 10f, hitLayer) && hit.collider.transform.IsChildOf(animalScript.transform))
                        {
                            shouldShoot = false;
                        }
                        if (shouldShoot)
                        {
                            // The next shot is allowed 2–2.5 s later.
                            timeTillCanShootAgain = Time.timeSinceLevelLoad + Util.rand(2f, 2.5f);
                            ballistaAnimator.Play("Shoot");
                            playSound();
                        }
                    }
                }
            }
        }
    }

    private void playSound()
    {
        if (Time.timeSinceLevelLoad > nextTimeCanSound)
        {
            // Limits shot sounds to one per 0.03–0.05 s, with the gap multiplied by timeScale.
            nextTimeCanSound = Time.timeSinceLevelLoad + Util.rand(0.03f, 0.05f) * Time.timeScale;
            AudioManager.addAudioJob(new AudioJob(shootSound, transform.position, 1f, 0.8f));
        }
    }

    public Vector3 getTargetPoint()
    {
        // Targets heavier than 200 are aimed at their closest damage point and lighter ones at
        // their midpoint. With no enemy, the point one unit ahead of the bolt spawn is returned,
        // so callers always get a point.
        if (enemySearcherScript.getClosestEnemy() != null && enemySearcherScript.getClosestEnemy().getAnimalScript() != null)
        {
            if (enemySearcherScript.getClosestEnemy().getAnimalScript().getAnimalMass() > 200f)
            {
                return enemySearcherScript.getClosestDamagePointPosition();
            }
            return enemySearcherScript.getClosestEnemyMidPointPosition();
        }
        return boltCreator.position + boltCreator.forward;
    }

    public float getScale1D()
    {
        return scale1D;
    }

    public float getDamage()
    {
        // Base damage of 150 scaled by damageMultiplier; onDestroyImp sets the multiplier back to
        // 1.
        return 150f * damageMultiplier;
    }

    protected override void activateExtra()
    {
        // Copies the owner's detection range and owner object into the searcher before enabling
        // it.
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);
        Destroy(delRef1);
        Destroy(delRef2);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the lines after Destroy(this) still run.
    /// With detach, the barrel becomes a loose MiscWeapon child of the animal and carries the stand
    /// with it.
    /// </summary>
    public override void deactivate(bool detach)
    {
        Destroy(enemySearcherScript);
        Destroy(this);
        ballistaRigidbody.mass = ballistaRigidbody.mass / 10f;
        if (detach)
        {
            Destroy(joint);
            ballistaRigidbody.transform.parent = animalScript.transform;
            ballistaRigidbody.gameObject.AddComponent<MiscWeapon>();
            ballistaRigidbody.gameObject.AddComponent<SphereCollider>().radius = 0.01f;
            stand.parent = ballistaRigidbody.transform;
        }
    }

    protected override void deactivateExtra()
    {
    }

    public override float getPrice()
    {
        return 45f;
    }

    public override void earlyInit()
    {
        // Registers the turret body with the owner's rigidbody controller so it is handled with
        // the animal's other bodies.
        animalScript.rigidBodyControlScript.addRigidBody(ballistaRigidbody);
    }

    protected override void onDestroyImp()
    {
        // Swaps this weapon's entry in the controller for a new AttachedWeaponInfo.
        animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4193, 1f, 1f, new Vector3(), new Quaternion(), 1));
        damageMultiplier = 1f;
    }
}
