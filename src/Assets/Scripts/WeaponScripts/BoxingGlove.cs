/*
 * Spring-mounted punching glove on an animal. A handle rigidbody is jointed to the inherited
 * parent rigidbody and steered toward the closest enemy. The glove hangs off a second joint whose
 * linear limit spring is softened during a punch. process() waits for an enemy, waits a random
 * delay, then punches when cooldown, angle and distance allow. A punch pushes the glove toward the
 * target for 0.3 s, and coroutines switch the SwordOnHand hit object on and off and restore the
 * stiff spring. Masses and spring constants scale with the cube of the lossy x scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoxingGlove : IAttachedWeapon
{
    public EnemySearcher enemySearcherScript;
    public SwordOnHand weaponScript;
    public AudioClip shootSound;

    public Transform aimDirection;
    public Transform aimInit;
    public Transform aimRef;
    public Transform glovePullRef;
    public Transform glovePullPos;
    public Transform handle1;
    public Rigidbody handle2Rigidbody;
    public Rigidbody gloveRigidbody;
    public ConfigurableJoint handle2Joint;
    public ConfigurableJoint gloveJoint;

    public GameObject delRef1;
    public GameObject delRef2;
    public GameObject delRef3;

    /// <summary>
    /// Only lossyScale.x is read, so uniform scale is assumed.
    /// </summary>
    private float scale1D;
    private float scale3D;

    private float timeTillCanPunchAgain;
    private float timeInState;

    /// <summary>
    /// A stiff limit spring for rest and a softer one used from the start of a punch until
    /// restoreJoint runs.
    /// </summary>
    private SoftJointLimitSpring springNormal;
    private SoftJointLimitSpring springAttack;

    /// <summary>
    /// Unit vector from glovePullRef to the target, fixed when the punch starts.
    /// </summary>
    private Vector3 forceDirection;

    /// <summary>
    /// state 1 is idle and 2 is engaging. attackState 1 is the initial wait, 2 is ready, and 3 is
    /// pushing the glove.
    /// </summary>
    private int state = 1;
    private int attackState = 1;

    /// <summary>
    /// Static, so one sound cooldown is shared by every BoxingGlove.
    /// </summary>
    private static float nextTimeCanSound;

    // Start is called before the first frame update
    void Start()
    {
        scale1D = transform.lossyScale.x;
        scale3D = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;
        handle2Rigidbody.mass = handle2Rigidbody.mass * scale3D;
        gloveRigidbody.mass = gloveRigidbody.mass * scale3D;
        handle2Joint.connectedBody = parentRigidBody;
        JointDrive jointDrive;
        jointDrive = new JointDrive();
        jointDrive.maximumForce = 10000000f;
        // For example, scale 2 gives a handle spring of 8000 and a damper of 800.
        jointDrive.positionSpring = 1000f * scale3D;
        jointDrive.positionDamper = 100f * scale3D;
        handle2Joint.angularXDrive = jointDrive;
        handle2Joint.angularYZDrive = jointDrive;

        JointDrive gloveJointDrive;
        gloveJointDrive = new JointDrive();
        gloveJointDrive.maximumForce = 10000000f;
        gloveJointDrive.positionSpring = 50f * scale3D;
        gloveJointDrive.positionDamper = 5f * scale3D;
        springNormal = new SoftJointLimitSpring();
        springNormal.spring = 700f * scale3D;
        springNormal.damper = 20f * scale3D;
        springAttack = new SoftJointLimitSpring();
        springAttack.spring = 100f * scale3D;
        springAttack.damper = 10f * scale3D;
        gloveJoint.linearLimitSpring = springNormal;
        gloveJoint.angularXDrive = gloveJointDrive;
        gloveJoint.angularYZDrive = gloveJointDrive;
    }

    protected override void process()
    {
        if (state == 1)
        {
            if (enemySearcherScript.getClosestEnemy() != null)
            {
                // A random 0–1 s wait staggers the first punch after an enemy is acquired.
                timeInState = Util.rand(0f, 1f);
                attackState = 1;
                state = 2;
            }
        }
        else if (state == 2)
        {
            if (enemySearcherScript.getClosestEnemy() == null)
            {
                state = 1;
                return;
            }

            // First sets aimRef, turned from aimInit toward the target by at most 2 radians.
            // aimDirection then follows aimRef at up to 3 rad/s, so the handle swings instead of
            // snapping.
            Vector3 tempVector3 = Vector3.RotateTowards(aimInit.forward, getTargetPoint() - aimInit.position, 2f, 0f);
            aimRef.rotation = Quaternion.LookRotation(tempVector3);
            tempVector3 = Vector3.RotateTowards(aimDirection.forward, aimRef.forward, 3f*Time.deltaTime, 0f);
            aimDirection.rotation = Quaternion.LookRotation(tempVector3);

            // The conjugate inverts aimDirection's local rotation for the joint drive to pursue.
            handle2Joint.targetRotation = new Quaternion(-aimDirection.localRotation.x, -aimDirection.localRotation.y, -aimDirection.localRotation.z, aimDirection.localRotation.w);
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
                // Punches when the cooldown has passed, the handle points within 25 degrees, and
                // the target is closer than 7·scale1D; for example, scale 2 gives 14 units.
                if (Time.timeSinceLevelLoad > timeTillCanPunchAgain && Vector3.Angle(handle2Rigidbody.transform.forward, getTargetPoint() - handle2Rigidbody.transform.position) < 25f && Vector3.Distance(handle2Rigidbody.transform.position, getTargetPoint()) < 7f * scale1D)
                {
                    timeTillCanPunchAgain = Time.timeSinceLevelLoad + Util.rand(2f, 2.5f);
                    playSound();
                    forceDirection = Vector3.Normalize(getTargetPoint() - glovePullRef.position);

                    // From here, the hit object turns on at 0.1 s, off at 0.5 s, and the stiff
                    // spring returns at 1 s. The 2–2.5 s cooldown keeps punches from overlapping
                    // these timers.
                    gloveJoint.linearLimitSpring = springAttack;
                    StartCoroutine(enableWeapon(0.1f));
                    StartCoroutine(disableWeapon(0.5f));
                    StartCoroutine(restoreJoint(1f));
                    timeInState = 0f;
                    attackState = 3;
                }
            }
            else if (attackState == 3)
            {
                timeInState += Time.deltaTime;
                // The force is added only while the glove is slower than 35 units/s, which caps
                // its speed. The force scales with scale3D, as the mass does.
                if (gloveRigidbody.velocity.magnitude < 35f)
                {
                    gloveRigidbody.AddForceAtPosition(forceDirection * 3000f * scale3D, glovePullPos.position);
                }
                // After 0.3 s, returns to attackState 2, where the cooldown blocks another punch.
                if (timeInState > 0.3f)
                {
                    attackState = 2;
                }
            }
        }
    }

    IEnumerator restoreJoint(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        gloveJoint.linearLimitSpring = springNormal;
    }

    IEnumerator enableWeapon(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        weaponScript.gameObject.SetActive(true);
    }

    IEnumerator disableWeapon(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        weaponScript.gameObject.SetActive(false);
    }

    private void playSound()
    {
        if (Time.timeSinceLevelLoad > nextTimeCanSound)
        {
            // Limits punch sounds to one per 0.1–0.15 s, with the gap multiplied by timeScale.
            nextTimeCanSound = Time.timeSinceLevelLoad + Util.rand(0.1f, 0.15f) * Time.timeScale;
            AudioManager.addAudioJob(new AudioJob(shootSound, transform.position, 0.3f, 0.8f));
        }
    }

    public Vector3 getTargetPoint()
    {
        // Targets heavier than 200 are aimed at their closest damage point and lighter ones at
        // their midpoint. With no enemy, the point one unit ahead of handle1 is returned.
        if (enemySearcherScript.getClosestEnemy() != null && enemySearcherScript.getClosestEnemy().getAnimalScript() != null)
        {
            if (enemySearcherScript.getClosestEnemy().getAnimalScript().getAnimalMass() > 200f)
            {
                return enemySearcherScript.getClosestDamagePointPosition();
            }
            return enemySearcherScript.getClosestEnemyMidPointPosition();
        }
        return handle1.position + handle1.forward;
    }

    protected override void activateExtra()
    {
        // Copies the owner's detection range and owner object into the searcher before enabling
        // it.
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);

        // Binds the hit script to the owner and the glove body, and scales its hitDamage by
        // damageMultiplier each time activation runs.
        weaponScript.setAnimal(animalScript);
        weaponScript.setRigidBody(gloveRigidbody);
        weaponScript.hitDamage = weaponScript.hitDamage * damageMultiplier;
        weaponScript.overrideTimeBetweenDoSound(1f);
        weaponScript.initExtra();

        Destroy(delRef1);
        Destroy(delRef2);
        Destroy(delRef3);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the lines after Destroy(this) still run.
    /// With detach, the handle becomes a loose MiscWeapon child of the animal carrying handle1, and
    /// the glove is reparented beside it.
    /// </summary>
    public override void deactivate(bool detach)
    {
        Destroy(enemySearcherScript);
        Destroy(weaponScript.gameObject);
        Destroy(this);
        handle2Rigidbody.mass = handle2Rigidbody.mass / 10f;
        gloveRigidbody.mass = gloveRigidbody.mass / 10f;
        if (detach)
        {
            Destroy(handle2Joint);
            gloveRigidbody.transform.parent = animalScript.transform;
            handle2Rigidbody.transform.parent = animalScript.transform;
            handle2Rigidbody.gameObject.AddComponent<MiscWeapon>();
            handle2Rigidbody.gameObject.AddComponent<SphereCollider>().radius = 0.01f;
            handle1.parent = handle2Rigidbody.transform;
        }
    }

    protected override void deactivateExtra()
    {
    }

    public override float getPrice()
    {
        return 20f;
    }

    public override void earlyInit()
    {
        // Registers both bodies with the owner's rigidbody controller.
        animalScript.rigidBodyControlScript.addRigidBody(handle2Rigidbody);
        animalScript.rigidBodyControlScript.addRigidBody(gloveRigidbody);
    }

    protected override void onDestroyImp()
    {
        // Swaps this weapon's entry in the controller for a new AttachedWeaponInfo.
        animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4194, 1f, 1f, new Vector3(), new Quaternion(), 1));
        damageMultiplier = 1f;
    }
}
