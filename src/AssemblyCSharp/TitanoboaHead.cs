/*
 * Drives a jointed neck, head and jaw that hunts and bites whatever the enemy searcher reports as
 * closest. Start scales masses and jaw drive strength by the cube of the object's x scale, and
 * each process call copies the reference transforms' poses onto the head and jaw joints. process
 * then steps a two-level state machine: roaming with no enemy, then arming a random delay,
 * opening, biting, and thrashing while the jaw hook stays pierced. activateExtra connects the
 * damage parts to the owning animal, and deactivate strips them away and leaves a limp, lighter
 * neck.
 */
using UnityEngine;

public class TitanoboaHead : IAttachedWeapon
{
    int subState = 1; //1 - free roam, 2 - attack
    int attackState = 1; //0 - not attacking, 1 - unallerted, 2 - attack opening, 3 - attack bite
    /// <summary>
    /// Name of the last animation crossfaded; it starts empty, so the first playHeadAnimation call
    /// always crossfades.
    /// </summary>
    string headAnim = "";

    public EnemySearcher enemySearcherScript;

    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public Transform headPullPos1;
    public Transform headPullPos2;
    public Transform headPullRef;
    public Animator headAnimator;

    public ConfigurableJoint jointNeck5;
    public ConfigurableJoint jointHead;
    public ConfigurableJoint jointJaw;
    public Transform headRef;
    public Transform jawRef;
    public Rigidbody neck1;
    public Rigidbody neck2;
    public Rigidbody neck3;
    public Rigidbody neck4;
    public Rigidbody neck5;
    public Rigidbody head;
    public Rigidbody jaw;

    public DamageInflicter inflicter1;
    public DamageInflicter inflicter2;
    public DamageInflicter inflicter3;
    public DamageInflicter inflicter4;
    public DamageInflicter inflicter5;
    public DamageInflicter inflicter6;

    public DamageTaker damageTaker1;
    public DamageTaker damageTaker2;
    public DamageTaker damageTaker3;
    public DamageTaker damageTaker4;
    public DamageTaker damageTaker5;
    public DamageTaker damageTaker6;
    public DamageTaker damageTaker7;
    public DamageTaker damageTaker8;

    public GameObject damagePoint1;
    public GameObject damagePoint2;
    public GameObject damagePoint3;
    public GameObject damagePoint4;
    public GameObject damagePoint5;

    public GameObject delRef1;
    public GameObject delRef2;
    public GameObject delRef3;
    public GameObject delRef4;
    public GameObject delRef5;
    public GameObject delRef6;

    public BloodSplash bloodSplash;

    public ClawHook jawBite;

    /// <summary>
    /// scale1D is the x scale and scales distances; scale3D is its cube and scales masses and
    /// forces, so a scale of 2 gives 8.
    /// </summary>
    float scale1D;
    float scale3D;

    /// <summary>
    /// Seconds spent in the current timed attack step; it is reset to 0 on entering the opening,
    /// biting and holding steps.
    /// </summary>
    private float timeInState = 0;
    JointDrive driveJaw;
    JointDrive driveDead;
    /// <summary>
    /// Level time after which a bite may start, rolled 1.5 to 2 seconds ahead each time attackState
    /// passes through 0.
    /// </summary>
    private float nextTimeToBite = 0;

    void Start()
    {
        jointNeck5.connectedBody = parentRigidBody;
        // Only the x component is used, so uniform scale is assumed; at x = 1.5, scale3D = 3.375
        // and every listed mass grows by that factor.
        scale1D = transform.lossyScale.x;
        scale3D = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;
        neck1.mass = neck1.mass * scale3D;
        neck2.mass = neck2.mass * scale3D;
        neck3.mass = neck3.mass * scale3D;
        neck4.mass = neck4.mass * scale3D;
        neck5.mass = neck5.mass * scale3D;
        head.mass = head.mass * scale3D;
        jaw.mass = jaw.mass * scale3D;

        // Weak, unscaled jaw drive used once the head is deactivated, letting the jaw hang loose.
        driveDead = new JointDrive();
        driveDead.maximumForce = 1000000000.0f;
        driveDead.positionSpring = 5f;
        driveDead.positionDamper = 1f;

        driveJaw = new JointDrive();
        driveJaw.maximumForce = 1000000000.0f;
        // Jaw spring and damper scale with volume so heavier jaws follow jawRef equally well, e.g.
        // 5000 becomes 40000 at scale 2.
        driveJaw.positionSpring = 5000f * scale3D;
        driveJaw.positionDamper = 100f * scale3D;

        setJointStrengthNormal();
    }

    
    protected override void process()
    {
        // Keeping x, y, z and negating w gives the negative of the conjugate, which for a unit
        // quaternion is the same rotation as the inverse of headRef's local rotation.
        jointHead.targetRotation = new Quaternion(headRef.localRotation.x, headRef.localRotation.y, headRef.localRotation.z, -headRef.localRotation.w);
        jointJaw.targetRotation = new Quaternion(jawRef.localRotation.x, jawRef.localRotation.y, jawRef.localRotation.z, -jawRef.localRotation.w);

        if (subState == 1)
        {
            if (enemySearcherScript.getClosestEnemy() != null)
            {
                // Entering attack mode at attackState 0 makes the next frame roll a fresh bite
                // delay.
                attackState = 0;
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            // Any attack step, including the pierced hold at 1000, is abandoned when the enemy
            // disappears, and attackState keeps its value until an enemy returns.
            if (enemySearcherScript.getClosestEnemy() == null)
            {
                playHeadAnimation("HeadIdle", 0.3f);
                subState = 1;
            }
            else
            {
                if (attackState == 0)
                {
                    nextTimeToBite = Time.timeSinceLevelLoad + Util.rand(1.5f, 2.0f);
                    attackState = 1;
                }
                else if (attackState == 1)
                {
                    // Both the distance check and the bite pull aim at getTargetPoint, which
                    // depends on the enemy's mass.
                    float distance = Vector3.Distance(head.position, getTargetPoint());
                    // Needs both the delay to have passed and the target to be in reach; at scale
                    // 1.5 the reach is 9 units.
                    if (Time.timeSinceLevelLoad > nextTimeToBite && distance < 6f * scale1D)
                    {
                        playHeadAnimation("HeadOpen", 0.3f);
                        timeInState = 0;
                        attackState = 2;
                    }
                }
                else if (attackState == 2)
                {
                    timeInState += Time.deltaTime;

                    // Applied every frame for the 0.5 seconds of opening, lifting head and jaw in
                    // proportion to their combined mass.
                    head.AddForce(Vector3.up * 40f * (head.mass + jaw.mass));

                    if (timeInState > 0.5f)
                    {
                        Util.playOneOfThreeSounds(attackSound1, attackSound2, attackSound3, head.position, 0.5f, 0.8f, "TitanoboaHead", 0.1f);
                        playHeadAnimation("HeadBite", 0.3f);
                        timeInState = 0;
                        attackState = 3;
                    }
                }
                else if (attackState == 3)
                {
                    timeInState += Time.deltaTime;

                    // For the first 0.2 seconds both pulls apply, giving 6000 times scale3D toward
                    // the target, then 1000 times scale3D until 0.6 seconds.
                    if (timeInState < 0.2f)
                    {
                        // The force acts at the midpoint of the two pull positions and points from
                        // headPullRef toward the target.
                        head.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - headPullRef.position) * 5000f * scale3D, (headPullPos1.position + headPullPos2.position) / 2);
                    }
                    if (timeInState < 0.6f)
                    {
                        head.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - headPullRef.position) * 1000f * scale3D, (headPullPos1.position + headPullPos2.position) / 2);
                    }

                    // After one second the cycle returns to 0, so a missed bite waits another 1.5
                    // to 2 seconds before the next.
                    if (timeInState > 1)
                    {
                        attackState = 0;
                    }
                }
            }

            // Runs after the attack step each frame, so a pierce during any step switches to the
            // hold state 1000, which the attack chain above skips.
            if (attackState != 1000)
            {
                if (jawBite.isPiercing())
                {
                    playHeadAnimation("HeadIdle", 0.3f);
                    timeInState = 0;
                    attackState = 1000;
                }
            }
            else if (attackState == 1000)
            {
                timeInState += Time.deltaTime;

                // Thrash on a 1.2 second cycle: push neck3 along its right axis from 0 to 0.2 and
                // back from 0.6 to 0.8; at timeInState 1.3 the remainder is 0.1, so it pushes
                // right.
                if (timeInState % 1.2f > 0f && timeInState % 1.2f < 0.2f)
                {
                    neck3.AddForce(neck3.transform.right * 5000f * scale3D);
                }
                if (timeInState % 1.2f > 0.6f && timeInState % 1.2f < 0.8f)
                {
                    neck3.AddForce(neck3.transform.right * -5000f * scale3D);
                }
                // When the jaw stops piercing, attackState 0 restarts the delay roll.
                if (!jawBite.isPiercing())
                {
                    attackState = 0;
                }
            }
        }
    }

    private void playHeadAnimation(string anim, float phade)
    {
        // Skipping repeats keeps the same state from restarting a crossfade each frame.
        if (headAnim != anim)
        {
            headAnim = anim;
            headAnimator.CrossFade(anim, phade);
        }
    }

    /// <summary>
    /// Requires a closest enemy; process calls it only after confirming one exists.
    /// </summary>
    private Vector3 getTargetPoint()
    {
        // Enemies under 60 mass are aimed at their midpoint, heavier ones at their closest damage
        // point.
        if (enemySearcherScript.getClosestEnemy().getAnimalScript().getAnimalMass() < 60f)
        {
            return enemySearcherScript.getClosestEnemyMidPointPosition();
        }
        else
        {
            return enemySearcherScript.getClosestDamagePointPosition();
        }
    }

    protected override void activateExtra()
    {
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);

        inflicter1.animalScriptObject = animalScript.gameObject;
        // Multiplies rather than assigns, so each call compounds the inflicter's own multiplier
        // with the weapon's.
        inflicter1.damageMultiplier *= damageMultiplier;
        inflicter1.enabled = true;
        inflicter2.animalScriptObject = animalScript.gameObject;
        inflicter2.damageMultiplier *= damageMultiplier;
        inflicter2.enabled = true;
        inflicter3.animalScriptObject = animalScript.gameObject;
        inflicter3.damageMultiplier *= damageMultiplier;
        inflicter3.enabled = true;
        inflicter4.animalScriptObject = animalScript.gameObject;
        inflicter4.damageMultiplier *= damageMultiplier;
        inflicter4.enabled = true;
        inflicter5.animalScriptObject = animalScript.gameObject;
        inflicter5.damageMultiplier *= damageMultiplier;
        inflicter5.enabled = true;
        inflicter6.animalScriptObject = animalScript.gameObject;
        inflicter6.damageMultiplier *= damageMultiplier;
        inflicter6.enabled = true;

        // Hits on any of the eight takers are routed to the owning animal's damage processor.
        damageTaker1.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
        damageTaker1.gameObject.SetActive(true);
        damageTaker2.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
        damageTaker2.gameObject.SetActive(true);
        damageTaker3.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
        damageTaker3.gameObject.SetActive(true);
        damageTaker4.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
        damageTaker4.gameObject.SetActive(true);
        damageTaker5.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
        damageTaker5.gameObject.SetActive(true);
        damageTaker6.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
        damageTaker6.gameObject.SetActive(true);
        damageTaker7.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
        damageTaker7.gameObject.SetActive(true);
        damageTaker8.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
        damageTaker8.gameObject.SetActive(true);

        // Registers the head's damage points with the owner, so other attackers can aim at them.
        animalScript.animalInfo.addDamagePoint(damagePoint1);
        animalScript.animalInfo.addDamagePoint(damagePoint2);
        animalScript.animalInfo.addDamagePoint(damagePoint3);
        animalScript.animalInfo.addDamagePoint(damagePoint4);
        animalScript.animalInfo.addDamagePoint(damagePoint5);
        Destroy(delRef1);
        Destroy(delRef2);
        Destroy(delRef3);
        Destroy(delRef4);
        Destroy(delRef5);
        Destroy(delRef6);


        // The bite's damage per second scales with the weapon multiplier in the same compounding
        // way.
        jawBite.damagePerSecond *= damageMultiplier;
        jawBite.animalScriptObject = animalScript.gameObject;
        jawBite.gameObject.SetActive(true);

        bloodSplash.animal = animalScript.transform;
    }

    public override void deactivate(bool detach)
    {
        // Unity delays Destroy until the end of the frame, so the rest of this method still runs.
        Destroy(this);
        Destroy(enemySearcherScript);
        Destroy(jawBite);
        // Each inflicter's tag is cleared before its component is removed; its object stays as
        // part of the limp neck.
        inflicter1.transform.tag = "Untagged";
        Destroy(inflicter1);
        inflicter2.transform.tag = "Untagged";
        Destroy(inflicter2);
        inflicter3.transform.tag = "Untagged";
        Destroy(inflicter3);
        inflicter4.transform.tag = "Untagged";
        Destroy(inflicter4);
        inflicter5.transform.tag = "Untagged";
        Destroy(inflicter5);
        inflicter6.transform.tag = "Untagged";
        Destroy(inflicter6);
        Destroy(damageTaker1.gameObject);
        Destroy(damageTaker2.gameObject);
        Destroy(damageTaker3.gameObject);
        Destroy(damageTaker4.gameObject);
        Destroy(damageTaker5.gameObject);
        Destroy(damageTaker6.gameObject);
        Destroy(damageTaker7.gameObject);
        Destroy(damageTaker8.gameObject);

        // Every segment keeps one twentieth of its mass, and the jaw switches to the weak drive.
        neck1.mass = neck1.mass / 20;
        neck2.mass = neck2.mass / 20;
        neck3.mass = neck3.mass / 20;
        neck4.mass = neck4.mass / 20;
        neck5.mass = neck5.mass / 20;
        head.mass = head.mass / 20;
        jaw.mass = jaw.mass / 20;

        setJointStrengthDead();
    }

    protected override void deactivateExtra()
    {

    }

    public override float getPrice()
    {
        return 40.0f;
    }

    private void setJointStrengthNormal()
    {
        jointJaw.angularXDrive = driveJaw;
        jointJaw.angularYZDrive = driveJaw;
    }

    private void setJointStrengthDead()
    {
        jointJaw.angularXDrive = driveDead;
        jointJaw.angularYZDrive = driveDead;
    }

    /// <summary>
    /// Adds all seven neck, head and jaw bodies to the owner's rigid body control.
    /// </summary>
    public override void earlyInit()
    {
        animalScript.rigidBodyControlScript.addRigidBody(neck1);
        animalScript.rigidBodyControlScript.addRigidBody(neck2);
        animalScript.rigidBodyControlScript.addRigidBody(neck3);
        animalScript.rigidBodyControlScript.addRigidBody(neck4);
        animalScript.rigidBodyControlScript.addRigidBody(neck5);
        animalScript.rigidBodyControlScript.addRigidBody(head);
        animalScript.rigidBodyControlScript.addRigidBody(jaw);
    }

    protected override void onDestroyImp()
    {
        // Hands the owner's rigid body control a new AttachedWeaponInfo in this weapon's place and
        // resets the multiplier to 1.
        animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4350, 1.0f, 1.0f, new Vector3(), new Quaternion(), 1));
        damageMultiplier = 1.0f;
    }
}
