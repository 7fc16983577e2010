/*
 * Attaches a robotic torso section to an animal. The section has its own health, hit colliders and
 * damage points, and it twists its joint toward the closest enemy. SetAnimalState must be called
 * before activateExtra and process, because it supplies the damage processor that hits are routed
 * to and the enemy searcher that process reads. process switches between waiting and aiming and
 * writes the aim into the joint's targetRotation. Update watches the processor's health and calls
 * deactivate at zero or below, which destroys the hit colliders, weakens and removes the joint,
 * and can leave the part loose in the scene.
 */
using UnityEngine;

public class RoboticAttachableTorso : IAttachedWeapon
{
    /// <summary>
    /// 1 means there is no usable target and the joint is at rest. 2 means it is aiming at an enemy
    /// that has an animal script.
    /// </summary>
    private int state = 1;
    public ConfigurableJoint joint;
    public Transform jointTransform;
    public Rigidbody bone;

    public DamageTaker damageTaker1;
    public DamageTaker damageTaker2;
    public DamageTaker damageTaker3;
    public DamageTaker damageTaker4;
    public DamageTaker damageTaker5;
    public DamageTaker damageTaker6;
    public DamageTaker damageTaker7;

    public GameObject damagePoint1;
    public GameObject damagePoint2;
    public GameObject damagePoint3;
    public GameObject damagePoint4;
    public GameObject delRef;

    private float scale3D;
    /// <summary>
    /// Weak drive (spring 5, damper 1) built in Start and put on the joint in deactivate.
    /// </summary>
    private JointDrive driveDead;

    public AnimalStats animalStat;

    public GameObject effectSelf;
    public GameObject effectGun;
    public GameObject effectRocket;

    /// <summary>
    /// The owning animal's own searcher. It is assigned only in SetAnimalState, and process uses it
    /// without a null check.
    /// </summary>
    private EnemySearcher enemySearcherScript;

    public Transform LowerAnimDir;
    public Transform lowerSpine;

    private Vector3 target;
    private Vector3 localTarPosition;

    public Transform LowerDirRef;

    private IDamageTakerProcessor weaponSelfProcess;

    // Start is called before the first frame update
    void Start()
    {
        joint.connectedBody = parentRigidBody;

        // Cube of the x world scale, so a scale of 2 makes the bone 8 times heavier.
        scale3D = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;

        bone.mass = bone.mass * scale3D;

        driveDead = new JointDrive
        {
            maximumForce = 100000000,
            positionSpring = 50f / 10,
            positionDamper = 10f / 10
        };

        scaleJointStrength(joint);
    }

    protected override void process()
    {
        if (state == 1)
        {
            // getTargetPoint reads the enemy's animal script without a null check, so tracking
            // starts only for enemies that have one.
            if (enemySearcherScript.getClosestEnemy() != null && enemySearcherScript.getClosestEnemy().getAnimalScript() != null)
            {
                state = 2;
            }
        }
        else if (state == 2)
        {
            if (enemySearcherScript.getClosestEnemy() == null)
            {
                state = 1;

                // The identity target rotation brings the torso back to its rest pose.
                joint.targetRotation = Quaternion.Euler(0, 0, 0);

                return;
            }

            if (enemySearcherScript.getClosestEnemy().getAnimalScript() == null)
            {
                state = 1;

                joint.targetRotation = Quaternion.Euler(0, 0, 0);

                return;
            }

            target = getTargetPoint();

            LowerAnimDir.LookAt(target);
            // The sign of the target's x in LowerDirRef's space tells which side the target is on.
            localTarPosition = LowerDirRef.InverseTransformPoint(target);

            if (localTarPosition.x < 0)
            {
                // The twist is LookAt's local x minus 90, so 60 becomes -30, negated to 30 on this
                // side. This transform's local y and z euler angles fill the joint's other two
                // axes.
                joint.targetRotation = Quaternion.Euler(transform.localEulerAngles.y, -(LowerAnimDir.localEulerAngles.x - 90), transform.localEulerAngles.z);
            }
            else
            {
                joint.targetRotation = Quaternion.Euler(transform.localEulerAngles.y, (LowerAnimDir.localEulerAngles.x - 90), transform.localEulerAngles.z);
            }
        }
    }

    private Vector3 getTargetPoint()
    {
        if (enemySearcherScript.getClosestEnemy().getAnimalScript().getAnimalMass() < 60)
        {
            return enemySearcherScript.getClosestEnemyMidPointPosition();
        }
        else
            return enemySearcherScript.getClosestDamagePointPosition();
    }

    /// <summary>
    /// Always 1 for the torso.
    /// </summary>
    public override float getDamageMultiplier()
    {
        return 1;
    }

    protected override void activateExtra()
    {
        // Each assigned hit collider sends its damage to the torso's own processor and is switched
        // on. Empty slots are skipped.
        if (damageTaker1 != null)
        {
            damageTaker1.damageProcessorObject = weaponSelfProcess.gameObject;
            damageTaker1.gameObject.SetActive(true);
        }

        if (damageTaker2 != null)
        {
            damageTaker2.damageProcessorObject = weaponSelfProcess.gameObject;
            damageTaker2.gameObject.SetActive(true);
        }

        if (damageTaker3 != null)
        {
            damageTaker3.damageProcessorObject = weaponSelfProcess.gameObject;
            damageTaker3.gameObject.SetActive(true);
        }

        if (damageTaker4 != null)
        {
            damageTaker4.damageProcessorObject = weaponSelfProcess.gameObject;
            damageTaker4.gameObject.SetActive(true);
        }

        if (damageTaker5 != null)
        {
            damageTaker5.damageProcessorObject = weaponSelfProcess.gameObject;
            damageTaker5.gameObject.SetActive(true);
        }

        if (damageTaker6 != null)
        {
            damageTaker6.damageProcessorObject = weaponSelfProcess.gameObject;
            damageTaker6.gameObject.SetActive(true);
        }

        if (damageTaker7 != null)
        {
            damageTaker7.damageProcessorObject = weaponSelfProcess.gameObject;
            damageTaker7.gameObject.SetActive(true);
        }

        if (damagePoint1 != null)
        {
            // Each assigned damage point is added to the owning animal's info.
            animalScript.animalInfo.addDamagePoint(damagePoint1);
        }

        if (damagePoint2 != null)
        {
            animalScript.animalInfo.addDamagePoint(damagePoint2);
        }

        if (damagePoint3 != null)
        {
            animalScript.animalInfo.addDamagePoint(damagePoint3);
        }

        if (damagePoint4 != null)
        {
            animalScript.animalInfo.addDamagePoint(damagePoint4);
        }

        DestoryDef();
    }
    /// <summary>
    /// Connects the stats object to the game's main script, the animal and the processor, then
    /// shows it. activateExtra reads weaponSelfProcess, so this method must run first.
    /// </summary>
    public void SetAnimalState(IDamageTakerProcessor process)
    {
        weaponSelfProcess = process;
        animalStat.setMainScript(animalScript.pathFindingScript.getMainScript());
        animalStat.setAnimalScript(animalScript);
        animalStat.setDamageProcessor(process);
        animalStat.gameObject.SetActive(true);
        enemySearcherScript = animalScript.enemySearcher;
    }
    public void Update()
    {
        // The Unity bool test is false before SetAnimalState and after the processor is destroyed.
        // deactivate removes this component, so this check fires only once.
        if (weaponSelfProcess && weaponSelfProcess.getHealthRatio() <= 0)
        {
            animalStat.gameObject.SetActive(false);
            deactivate(true);
        }
    }
    public void DestoryDef()
    {
        if (delRef)
        {
            Destroy(delRef);
        }
    }

    public override void deactivate(bool detach)
    {
        // Destroy takes effect at the end of the frame, so everything after Destroy(this) still
        // runs.
        deactivateExtra();

        Destroy(this);

        if (damageTaker1 != null)
        {
            Destroy(damageTaker1.gameObject);
        }

        if (damageTaker2 != null)
        {
            Destroy(damageTaker2.gameObject);
        }

        if (damageTaker3 != null)
        {
            Destroy(damageTaker3.gameObject);
        }

        if (damageTaker4 != null)
        {
            Destroy(damageTaker4.gameObject);
        }

        if (damageTaker5 != null)
        {
            Destroy(damageTaker5.gameObject);
        }

        if (damageTaker6 != null)
        {
            Destroy(damageTaker6.gameObject);
        }

        if (damageTaker7 != null)
        {
            Destroy(damageTaker7.gameObject);
        }

        bone.mass = bone.mass / 20;

        joint.angularXDrive = driveDead;
        joint.angularYZDrive = driveDead;
        Destroy(joint);
        bone.mass = 10;

        if (detach)
        {
            Destroy(joint);

            // The torso is moved under the animal's root and given a MiscWeapon and a tiny
            // collider, so it stays in the scene as a loose part.
            jointTransform.parent = animalScript.transform;
            jointTransform.gameObject.AddComponent<MiscWeapon>();

            jointTransform.gameObject.AddComponent<SphereCollider>().radius = 0.01f;
        }
    }

    protected override void deactivateExtra()
    {
        effectSelf.SetActive(true);
    }

    public override float getPrice()
    {
        return 0.0f;
    }

    /// <summary>
    /// Multiplies the spring and damper set on the joint by scale3D, so a spring of 100 at scale 2
    /// becomes 800. maximumForce is fixed at 1e8.
    /// </summary>
    private void scaleJointStrength(ConfigurableJoint joint)
    {
        JointDrive newXDrive = new JointDrive
        {
            positionSpring = joint.angularXDrive.positionSpring * scale3D,
            positionDamper = joint.angularXDrive.positionDamper * scale3D,
            maximumForce = 100000000
        };

        joint.angularXDrive = newXDrive;

        JointDrive newYZDrive = new JointDrive
        {
            positionSpring = joint.angularYZDrive.positionSpring * scale3D,
            positionDamper = joint.angularYZDrive.positionDamper * scale3D,
            maximumForce = 100000000
        };

        joint.angularYZDrive = newYZDrive;
    }

    public override void earlyInit()
    {
        animalScript.rigidBodyControlScript.addRigidBody(bone);
    }

    /// <summary>
    /// Replaces this torso's entry in the rigid body control with a new AttachedWeaponInfo.
    /// </summary>
    protected override void onDestroyImp()
    {
        animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4193, 1, 1, Vector3.zero, new Quaternion(), 1));
    }
}
