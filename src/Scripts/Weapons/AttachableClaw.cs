/*
 * Drives a three-bone physical claw mounted on an animal and strikes the nearest enemy's closest
 * damage point. Activation wires the piercer, blood effect, enemy searcher and damage takers to
 * the owning animal. Start scales bone masses and joint drives by the cube of the claw's x scale
 * and builds two drives: a stiff one that holds the pose and a limp one that lets applied forces
 * swing the bones. Each frame, process cycles NORMAL, HIT_BACK, HIT_FORWARD and back to NORMAL,
 * and PIERCING takes over whenever the piercer reports it is piercing. deactivate destroys the
 * active parts and leaves a limp, lighter claw.
 */
using UnityEngine;
using System;

public class AttachableClaw : IAttachedWeapon
{
    public EnemySearcher enemySearcherScript;
    /// <summary>
    /// States of the strike cycle; they are only compared with each other, so the values matter
    /// only in being distinct.
    /// </summary>
    private const int NORMAL = 1, HIT_BACK = 2, HIT_FORWARD = 3, PIERCING = 4;
    private int state = NORMAL;
    /// <summary>
    /// Time.timeSinceLevelLoad before which no new strike may start; it is pushed forward when a
    /// strike begins and again when piercing ends.
    /// </summary>
    private float nextTimeToHit = 0f;
    /// <summary>
    /// Seconds spent in HIT_BACK or HIT_FORWARD, accumulated from Time.deltaTime; it is reset to 0
    /// when a strike begins and when HIT_BACK hands over.
    /// </summary>
    private float timeInState = 0f;
    public ConfigurableJoint joint1, joint2, joint3;
    public Rigidbody bone1, bone2, bone3;
    public DamageTaker damageTaker1, damageTaker2, damageTaker3, damageTaker4, damageTaker5, damageTaker6;
    public GameObject damagePoint1, damagePoint2, damagePoint3;

    public float positionSpring;
    public float positionDamper;
    public float distanceToHit;
    public GameObject delRef1, delRef2, delRef3;

    public Transform pullRef;
    public Transform pullPos;
    public float pullBackForce;
    public float hitForce;
    public ClawHook piercer;
    public BloodSplash bloodSplash;

    private float scale3D;
    private float scale1D;
    private JointDrive driveNormal;
    private JointDrive driveDead;

    // Use this for initialization
    void Start()
    {
        // Links the first joint to the body the claw is mounted on, so the bone chain hangs off
        // the animal.
        joint1.connectedBody = parentRigidBody;

        // Body Scale Dependent Settings
        scale1D = transform.lossyScale.x;
        // Mass and drive strength scale with volume, the cube of the x scale: a lossyScale.x of 2
        // gives scale3D 8, so a 1 kg bone becomes 8 kg and spring and damper grow eightfold to
        // move it the same way. Only x is read, so scaling in y or z has no effect here.
        scale3D = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;

        bone1.mass = bone1.mass * scale3D;
        bone2.mass = bone2.mass * scale3D;
        bone3.mass = bone3.mass * scale3D;

        driveNormal = new JointDrive();
        driveNormal.maximumForce = 100000000f;
        driveNormal.positionSpring = positionSpring * scale3D;
        driveNormal.positionDamper = positionDamper * scale3D;

        // The limp drive uses fixed values that are not scaled, so the joints barely resist the
        // forces applied during HIT_BACK and HIT_FORWARD.
        driveDead = new JointDrive();
        driveDead.maximumForce = 100000000f;
        driveDead.positionSpring = 5f;
        driveDead.positionDamper = 1f;

        setJointNormalStrength();
    }

    protected override void process()
    {
        // With no enemy found, the else branch drops straight back to NORMAL with stiff joints and
        // abandons any strike or pierce in progress.
        if (enemySearcherScript.getClosestEnemy() != null)
        {
            if (state == NORMAL)
            {
                setJointNormalStrength();
                // A strike starts when the enemy's closest damage point is within distanceToHit
                // scaled by size and the cooldown has passed. For example, distanceToHit 3 at
                // scale 2 triggers under 6 units.
                if ((Vector3.Distance(enemySearcherScript.getClosestDamagePointPosition(), bone1.position) < distanceToHit * scale1D) && (Time.timeSinceLevelLoad > nextTimeToHit))
                {
                    nextTimeToHit = Time.timeSinceLevelLoad + Util.rand(2f, 3f);
                    timeInState = 0;
                    state = HIT_BACK;
                }
            }
            else if (state == HIT_BACK)
            {
                setJointDeadStrength();
                // Wind-up: for 0.2 s, pushes the tip bone directly away from the target while the
                // joints are limp, which sets up the forward swing.
                bone3.AddForceAtPosition(Vector3.Normalize(bone3.position - enemySearcherScript.getClosestDamagePointPosition()) * pullBackForce * scale3D, bone3.position);
                timeInState += Time.deltaTime;
                if (timeInState > 0.2f)
                {
                    timeInState = 0;
                    state = HIT_FORWARD;
                }
            }
            else if (state == HIT_FORWARD)
            {
                setJointDeadStrength();
                // Swing: the force points from pullRef toward the target and is applied at pullPos
                // rather than at the bone's centre, so it also turns the claw. It lasts 0.3 s
                // before the state returns to NORMAL.
                bone3.AddForceAtPosition(Vector3.Normalize(enemySearcherScript.getClosestDamagePointPosition() - pullRef.position) * hitForce * scale3D, pullPos.position);
                timeInState += Time.deltaTime;
                if (timeInState > 0.3f)
                {
                    state = NORMAL;
                }
            }

            // This check runs after the strike branch every frame, so a pierce reported by the
            // piercer overrides whichever strike state was just set. The PIERCING branch itself
            // only runs from the next frame on.
            if (state != PIERCING)
            {
                if (piercer.isPiercing())
                {
                    state = PIERCING;
                }
            }
            else if (state == PIERCING)
            {
                // Stiff joints hold the claw still while the piercer is in. Once it lets go, a
                // shorter cooldown than the one after a normal strike applies.
                setJointNormalStrength();
                if (!piercer.isPiercing())
                {
                    nextTimeToHit = Time.timeSinceLevelLoad + Util.rand(1f, 1.5f);
                    state = NORMAL;
                }
            }
        }
        else
        {
            setJointNormalStrength();
            state = NORMAL;
        }
    }

    protected override void activateExtra()
    {
        // Hands the owner's object to the piercer and scales its per-second damage by
        // damageMultiplier before switching it on.
        piercer.animalScriptObject = animalScript.gameObject;
        piercer.damagePerSecond = piercer.damagePerSecond * damageMultiplier;
        piercer.gameObject.SetActive(true);

        bloodSplash.animal = animalScript.transform;

        // The claw's own searcher copies the animal's detection range and is then enabled.
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);

        // Each damage taker is optional; those present forward hits to the animal's damage
        // processor and are switched on.
        if (damageTaker1 != null)
        {
            damageTaker1.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
            damageTaker1.gameObject.SetActive(true);
        }

        if (damageTaker2 != null)
        {
            damageTaker2.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
            damageTaker2.gameObject.SetActive(true);
        }

        if (damageTaker3 != null)
        {
            damageTaker3.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
            damageTaker3.gameObject.SetActive(true);
        }

        if (damageTaker4 != null)
        {
            damageTaker4.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
            damageTaker4.gameObject.SetActive(true);
        }

        if (damageTaker5 != null)
        {
            damageTaker5.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
            damageTaker5.gameObject.SetActive(true);
        }

        if (damageTaker6 != null)
        {
            damageTaker6.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
            damageTaker6.gameObject.SetActive(true);
        }

        if (damagePoint1 != null)
        {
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

        Destroy(delRef1);
        Destroy(delRef2);
        Destroy(delRef3);
    }

    public override void deactivate(bool detach)
    {
        // Unity defers Destroy to the end of the frame, so the code after Destroy(this) still runs
        // within this call.
        Destroy(piercer.gameObject);
        Destroy(enemySearcherScript);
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

        // Divides the masses by 20 and switches to the limp drive, leaving a light, loose claw;
        // this is not the inverse of the scale3D multiplication in Start.
        bone1.mass = bone1.mass / 20f;
        bone2.mass = bone2.mass / 20f;
        bone3.mass = bone3.mass / 20f;

        setJointDeadStrength();
    }

    protected override void deactivateExtra()
    {
    }

    public override float getPrice()
    {
        return 20;
    }

    /// <summary>
    /// Applies the stiff drive to both angular axes of all three joints. It is called every NORMAL
    /// and PIERCING frame, so whatever drive a strike left is restored.
    /// </summary>
    void setJointNormalStrength()
    {
        joint1.angularXDrive = driveNormal;
        joint1.angularYZDrive = driveNormal;

        joint2.angularXDrive = driveNormal;
        joint2.angularYZDrive = driveNormal;

        joint3.angularXDrive = driveNormal;
        joint3.angularYZDrive = driveNormal;
    }

    void setJointDeadStrength()
    {
        joint1.angularXDrive = driveDead;
        joint1.angularYZDrive = driveDead;

        joint2.angularXDrive = driveDead;
        joint2.angularYZDrive = driveDead;

        joint3.angularXDrive = driveDead;
        joint3.angularYZDrive = driveDead;
    }

    public override void earlyInit()
    {
        // Puts the claw's three bones under the animal's rigid body control script.
        animalScript.rigidBodyControlScript.addRigidBody(bone1);
        animalScript.rigidBodyControlScript.addRigidBody(bone2);
        animalScript.rigidBodyControlScript.addRigidBody(bone3);
    }
    protected override void onDestroyImp()
    {
        // On destruction, the slot is handed back to rigidBodyControlScript with FillerWeapon_1
        // info in place of this claw.
        animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo((int)Weapon.WEAPON_TYPE.FillerWeapon_1));
    }
}
