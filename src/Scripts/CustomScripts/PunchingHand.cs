/*
 * Drives a three-bone physical arm that punches the closest enemy found by its EnemySearcher.
 * Start builds a joint from the upper bone to the parent body and prepares joint drives whose
 * strength scales with size. process then runs a search state and an attack state. The attack
 * alternates between a wind-up that holds the arm stiff and a 0.6 second swing with loosened
 * drives that pulls the fist back and then thrusts it. Coroutines open the puncher collider only
 * during the thrust, and deactivation weakens the joints and lightens the bones so the arm hangs
 * limp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PunchingHand : IAttachedWeapon {
    /* PARTS & PROPERTIES */
    public EnemySearcher enemySearcherScript;
    public Transform bone1;
    public Rigidbody bone2Rigidbody, bone3Rigidbody, bone4Rigidbody;
    public ConfigurableJoint bone3Joint, bone4Joint;
    public Transform fistPullRef, fistPullPos;
    public KickSoundAndInflicter puncherScript;
    public Collider puncherCollider;
    public DamageTaker damageTaker1, damageTaker2;
    public GameObject damagePoint1, damagePoint2;

    /* PRIVATE VARIABLES */
    private int state = 1;  // State currently in: 1(search for enemies), 2(chasing enemy animal) 
    /// <summary>
    /// Read only while state is 2, and reset to 1 whenever a new target is picked up.
    /// </summary>
    private int attackState = 1;  // State currently in: 1(wind up punch), 2(swing punch)
    private float scale;
    private float nextTimeToHit = 0;
    /// <summary>
    /// Seconds since the current swing began; reset when a punch starts and compared against 0.2
    /// and 0.6 during the swing.
    /// </summary>
    private float timeInState = 0f;
    /// <summary>
    /// Added at run time in Start, so none of the drive setters can run before Start.
    /// </summary>
    private ConfigurableJoint bone2Joint;

    public GameObject delRef1, delRef2, delRef3;

    // Drive values
    private JointDrive driveDead, driveNormal, driveStrike2, driveStrike3, driveStrike4;

    // Initialization
    private void Start() {
        // Reparents the arm root onto the body it is mounted on, so the arm follows that body.
        bone1.parent = parentRigidBody.transform;

        // Cube of the uniform scale, because mass grows with volume: a scale of 2 multiplies bone
        // masses and drive strengths by 8.
        scale = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;

        bone2Rigidbody.mass = bone2Rigidbody.mass * scale;
        bone3Rigidbody.mass = bone3Rigidbody.mass * scale;
        bone4Rigidbody.mass = bone4Rigidbody.mass * scale;

        // Create joint between bone2 and parent
        bone2Joint = bone2Rigidbody.gameObject.AddComponent<ConfigurableJoint>();
        bone2Joint.xMotion = ConfigurableJointMotion.Locked;
        bone2Joint.yMotion = ConfigurableJointMotion.Locked;
        bone2Joint.zMotion = ConfigurableJointMotion.Locked;
        bone2Joint.angularXMotion = ConfigurableJointMotion.Limited;
        bone2Joint.angularYMotion = ConfigurableJointMotion.Limited;
        bone2Joint.angularZMotion = ConfigurableJointMotion.Limited;
        // A very large break force, so the joint effectively never breaks.
        bone2Joint.breakForce = 1e9f;
        bone2Joint.connectedBody = parentRigidBody;

        SoftJointLimit limit;
        // SoftJointLimit is a struct and each assignment copies it, so the low X limit stays at
        // -177 while the high X, Y and Z limits get 177.
        limit = new SoftJointLimit();
        limit.limit = -177f;
        limit.bounciness = 0f;
        limit.contactDistance = 0f;
        bone2Joint.lowAngularXLimit = limit;
        limit.limit = 177f;
        bone2Joint.highAngularXLimit = limit;
        bone2Joint.angularYLimit = limit;
        bone2Joint.angularZLimit = limit;

        // Drive for dead animals
        driveDead = new JointDrive();
        driveDead.maximumForce = 1e9f;
        driveDead.positionSpring = 4f;
        driveDead.positionDamper = 1f;

        // Normal drive for aiming fist
        driveNormal = new JointDrive();
        driveNormal.maximumForce = 1e9f;
        driveNormal.positionSpring = 10000f * scale;
        driveNormal.positionDamper = 1000f * scale;

        // Drive during the process of striking
        driveStrike2 = new JointDrive();
        driveStrike2.maximumForce = 1e9f;
        driveStrike2.positionSpring = 1000f * scale;
        driveStrike2.positionDamper = 100f * scale;

        driveStrike3 = new JointDrive();
        driveStrike3.maximumForce = 1e9f;
        driveStrike3.positionSpring = 300f * scale;
        driveStrike3.positionDamper = 30f * scale;

        driveStrike4 = new JointDrive();
        driveStrike4.maximumForce = 1e9f;
        driveStrike4.positionSpring = 100f * scale;
        driveStrike4.positionDamper = 10f * scale;

        // Depends on bone2Joint, which is created above, so this call comes last.
        setArmsStrengthNormal();
    }

    protected override void process() {
        // State, search for animal to kill 
        if (state == 1) {
            // Reapplied on each call, so the arm returns to the stiff aiming drive after any
            // swing.
            setArmsStrengthNormal();

            // If an animal has been detected, attack it
            if (enemySearcherScript.getClosestEnemy() != null) {
                attackState = 1;
                state = 2;
            }
        }

        // State, have animal to kill
        else if (state == 2) {
            // If enemy animal is no one, then stop attacking and search for enemy animals
            if (enemySearcherScript.getClosestEnemy() == null) {
                state = 1;
                // Returns early so the attack code never queries a missing target.
                return;
            }

            // If enemy animal is near, wind up punch
            if (attackState == 1) {
                setArmsStrengthNormal();

                // If hand is close & time has passed, then hit the animal
                if (Vector3.Distance(enemySearcherScript.getClosestDamagePointPosition(), bone2Rigidbody.position) < 4f * transform.lossyScale.x && Time.timeSinceLevelLoad > nextTimeToHit) {
                    nextTimeToHit = Time.timeSinceLevelLoad + Util.rand(1.5f, 2.25f);
                    // Both delays count from now, so the puncher collider is open from 0.2 to 0.6
                    // seconds into the punch, which matches the forward thrust below.
                    StartCoroutine(enablePuncherCollider(0.2f));
                    StartCoroutine(disablePuncherCollider(0.6f));
                    timeInState = 0f;
                    attackState = 2;
                }
            }

            // Swing punch
            else if (attackState == 2) {
                // For the first 0.2 seconds the fist is pulled away from the target at 250 times
                // scale. After that it is pushed toward the target at 1400 times scale, both times
                // applied at fistPullPos on bone4.
                if (timeInState < 0.2f) {
                    bone4Rigidbody.AddForceAtPosition(-Vector3.Normalize(enemySearcherScript.getClosestDamagePointPosition() - fistPullRef.position) * 250f * scale, fistPullPos.position);
                }
                else {
                    bone4Rigidbody.AddForceAtPosition(Vector3.Normalize(enemySearcherScript.getClosestDamagePointPosition() - fistPullRef.position) * 1400f * scale, fistPullPos.position);
                }
                setArmsStrengthStrike();

                timeInState += Time.deltaTime; 
                
                // Returns to wind-up after 0.6 seconds. The cooldown set when the punch started
                // blocks another punch for 1.5 to 2.25 seconds.
                if (timeInState > 0.6f) {
                    attackState = 1;
                }
            }
        }
    }

    protected override void activateExtra() {
        // Copies the owner's detection range so the arm looks for targets as far as the animal
        // does.
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);

        puncherScript.animalScript = animalScript;
        puncherScript.spine = bone4Rigidbody;
        // Multiplied in place, so a hit damage of 20 with a multiplier of 1.5 becomes 30.
        puncherScript.hitDamage *= damageMultiplier;

        // Damage taken by the arm's two damage takers is routed to the owner's damage processor.
        damageTaker1.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
        damageTaker2.damageProcessorObject = animalScript.damageProcessorScript.gameObject;

        damageTaker1.gameObject.SetActive(true);
        damageTaker2.gameObject.SetActive(true);

        // Add damage points to be damaged
        animalScript.animalInfo.addDamagePoint(damagePoint1);
        animalScript.animalInfo.addDamagePoint(damagePoint2);

        Destroy(delRef1);
        Destroy(delRef2);
        Destroy(delRef3);
    }

    public override void deactivate(bool detach) {
        // Destroy takes effect at the end of the frame, so the lines after Destroy(this) still
        // run.
        Destroy(enemySearcherScript);
        Destroy(this);
        Destroy(damageTaker1.gameObject);
        Destroy(damageTaker2.gameObject);

        setArmsStrengthDead();

        // Dividing by 10 lightens the limp arm, so a bone mass of 8 becomes 0.8.
        bone2Rigidbody.mass = bone2Rigidbody.mass / 10f;
        bone3Rigidbody.mass = bone3Rigidbody.mass / 10f;
        bone4Rigidbody.mass = bone4Rigidbody.mass / 10f;
    }

    protected override void deactivateExtra() {}

    public override float getPrice() {
        return 15f;
    }

    /// <summary>
    /// Sets both angular drives on all three joints. The three setters differ only in which
    /// JointDrive values they assign.
    /// </summary>
    private void setArmsStrengthNormal() {
        bone2Joint.angularXDrive = driveNormal;
        bone2Joint.angularYZDrive = driveNormal;
        bone3Joint.angularXDrive = driveNormal;    
        bone3Joint.angularYZDrive = driveNormal;
        bone4Joint.angularXDrive = driveNormal;
        bone4Joint.angularYZDrive = driveNormal;
    }

    private void setArmsStrengthStrike() {
        bone2Joint.angularXDrive = driveStrike2;
        bone2Joint.angularYZDrive = driveStrike2;
        bone3Joint.angularXDrive = driveStrike3;    
        bone3Joint.angularYZDrive = driveStrike3;
        bone4Joint.angularXDrive = driveStrike4;
        bone4Joint.angularYZDrive = driveStrike4;
    }

    private void setArmsStrengthDead() {
        bone2Joint.angularXDrive = driveDead;
        bone2Joint.angularYZDrive = driveDead;
        bone3Joint.angularXDrive = driveDead;    
        bone3Joint.angularYZDrive = driveDead;
        bone4Joint.angularXDrive = driveDead;
        bone4Joint.angularYZDrive = driveDead;
    }

    /// <summary>
    /// Waits the given number of seconds before switching the collider. process starts these in
    /// pairs, one to open the collider and one to close it.
    /// </summary>
    private IEnumerator enablePuncherCollider(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        puncherCollider.enabled = true;
    }

    private IEnumerator disablePuncherCollider(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        puncherCollider.enabled = false;
    }

    /// <summary>
    /// Registers the three arm bodies with the owner's rigidBodyControlScript.
    /// </summary>
    public override void earlyInit() {
        // Add rigidbodies to weight management
        animalScript.rigidBodyControlScript.addRigidBody(bone2Rigidbody);
        animalScript.rigidBodyControlScript.addRigidBody(bone3Rigidbody);
        animalScript.rigidBodyControlScript.addRigidBody(bone4Rigidbody);
    }

    protected override void onDestroyImp() {
        // Replaces this weapon with a new AttachedWeaponInfo in the owner's
        // rigidBodyControlScript.
        animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4195, 1f, 1f, Vector3.zero, new Quaternion(), 1));

        // Reset damage multiplier
        damageMultiplier = 1f;
    }
}
