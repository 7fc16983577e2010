/*
 * Controls a physics ragdoll warrior with a sword and shield, whose fight behaviour is a two-level
 * state machine. `subState` picks the activity: 1 resets the head, 2 approaches and chooses an
 * attack, 3 is a melee swing, 4 a big punch and 5 a shield throw. Within an attack, `attackState`
 * orders the phases, and each phase moves on by `timeInState`, built up from `Time.deltaTime`.
 * Animations go through `legsAnimatorPlay` and `armsAnimatorPlay`, which cross-fade only when the
 * clip name changes, so they can be called every tick. The sword and shield hang from
 * `FixedJoint`s that the big punch and the shield throw destroy and later rebuild.
 */
using UnityEngine;

public class Achilles : GenericAnimal
{
    public AchillesJointStrengthControl jointStrengthControl;
    public Animator legsAnimator;
    public Animator armsAnimator;
    public Rigidbody footLRigiBody;
    public Rigidbody footRRigiBody;
    public Rigidbody swordRigiBody;
    public Rigidbody shieldRigiBody;
    public Rigidbody lowerArmRRigidBody;
    public Rigidbody palmLRigidBody;
    public Rigidbody palmRRigidBody;
    public Transform swordPos;
    public Transform shieldPos;
    public Animator swordAnimator;
    public Animator shieldAnimator;
    public Animator armSizeAnimator;
    public Animator palmSizeAnimator;
    public AudioClip swordSwingClip;
    public AudioClip shieldThrowClip;
    public AudioClip hitShieldBackClip;
    public AudioClip explosionClip;
    public AudioClip catchClip;
    public ParticleSystem embers;
    public GameObject shieldThrowTriggers;

    private int attackState;
    /// <summary>
    /// The returning shield can be batted back toward the enemy up to this many times per throw; it
    /// resets to 3 after a catch.
    /// </summary>
    private int hitShieldBackCount = 3;
    /// <summary>
    /// 1 means running and 2 means walking; `movement` switches between them.
    /// </summary>
    private int movementState = 1;
    /// <summary>
    /// The last clip sent to each animator. They start empty, so the first request always plays.
    /// </summary>
    private string legsAnimation = "";
    private string armsAnimation = "";
    private float timeInState;
    private float timeToHit;
    private float timeToBigPunch;
    private float timeToShieldThrow;
    private float distanceToTarget2D;

    protected override void extraStartProcessing()
    {
        // Raises Unity's default spin-rate cap of 7 rad/s so the large attack torques can turn the
        // body quickly.
        mainRigidBody.maxAngularVelocity = 25;
    }

    protected override void extraFixedUpdateProcessing()
    {
       
    }

    protected override void turnOnAIExtra()
    {
        // Both are absolute level times. The big punch becomes possible once level time passes a
        // random 0 to 12, and the shield throw is ready at once.
        timeToBigPunch = Util.rand(0, 12);
        timeToShieldThrow = 0;
    }

    protected override void processIdling()
    {
        balancing(3000, 3000, 7, 7);
    }

    protected override void processWalking()
    {
        balancing(3000, 3000, 7, 7);
        direction(600, 5);
    }

    protected override void processRunning()
    {
        balancing(3000, 3000, 7, 7);
        direction(1200, 8);
        applyRunForces(1000, 600, 4);
    }

    protected override void processAttacking() { }

    public override void idle()
    {
        activityMode = ActivityMode.IDLE;
        legsAnimatorPlay("LegsIdle", 0.3f, 1.0f);
        armsAnimatorPlay("ArmsIdle", 0.3f, 1.0f);
    }

    public override void walk()
    {
        activityMode = ActivityMode.WALK;
        legsAnimatorPlay("LegsWalk", 0.3f, 1.0f);
        armsAnimatorPlay("ArmsWalk", 0.3f, 1.0f);
    }

    public override void run()
    {
        activityMode = ActivityMode.RUN;
        legsAnimatorPlay("LegsRun", 0.3f, 1.8f);
        armsAnimatorPlay("ArmsRun", 0.3f, 1.0f);
    }

    public void walk2()
    {
        activityMode = ActivityMode.WALK;
        legsAnimatorPlay("LegsWalk", 0.3f, 1.0f);
    }

    public void run2()
    {
        activityMode = ActivityMode.RUN;
        legsAnimatorPlay("LegsRun", 0.3f, 1.8f);
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // Updated only while an enemy exists; otherwise the last target and distance are kept.
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            distanceToTarget2D = Util.getDistance2D(mainRigidBody.position, motionTarget.position);
        }

        if (subState == 1)
        {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            subState = 2;
        }
        else if (subState == 2)
        {
            jointStrengthControl.restoreLimbsStrength();

            movement(distanceToTarget2D);

            // Checks run in priority order: no enemy returns to idle, then shield throw (distance
            // 5 to 25), then big punch (under 8), then melee (under 3). At distance 6 with the
            // throw ready, he throws. At 4 the throw is skipped because the distance is not over
            // 5. At 2 he punches if that is ready, otherwise he swings.
            if (enemySearcher.getClosestEnemy() == null)
            {
                mode = defaultIdleState;
                subState = 1;
                jointStrengthControl.restoreLimbsStrength();
            }
            else if (distanceToTarget2D > 5 && distanceToTarget2D < 25 && Time.timeSinceLevelLoad > timeToShieldThrow)
            {
                attackState = 1;
                subState = 5;
            }
            else if (distanceToTarget2D < 8 && Time.timeSinceLevelLoad > timeToBigPunch)
            {
                timeToBigPunch = Time.timeSinceLevelLoad + Util.rand(15, 20);
                attackState = 1;
                subState = 4;
            }
            else if (distanceToTarget2D < 3 && Time.timeSinceLevelLoad > timeToHit)
            {
                timeToHit = Time.timeSinceLevelLoad + Util.rand(1.2f, 1.5f);
                attackState = 1;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            if (attackState == 1)
            {
                // With a draw in 0..1: above 0.5 gives `ArmHit1`, 0.25 to 0.5 gives `ArmHit2`, and
                // the rest gives `ArmHit3`, a shield blow with no swing sound.
                float random = Util.rand(0, 1);

                if (random > 0.5f)
                {
                    armsAnimatorPlay("ArmHit1", 0, 1.0f);
                    swordAnimator.Play("SwordGlow");
                    Util.playSound(swordSwingClip, swordRigiBody.position, 0.5f, 0.7f, "achillesSwordSwing", 0.1f);
                }
                else if (random > 0.25f)
                {
                    armsAnimatorPlay("ArmHit2", 0, 1.0f);
                    swordAnimator.Play("SwordGlow");
                    Util.playSound(swordSwingClip, swordRigiBody.position, 0.5f, 0.7f, "achillesSwordSwing", 0.1f);
                }
                else
                {
                    armsAnimatorPlay("ArmHit3", 0, 1.0f);
                    shieldAnimator.Play("ShieldGlow");
                }

                timeInState = 0;
                attackState = 2;
            }
            else if (attackState == 2)
            {
                jointStrengthControl.setAttackStregnth();

                direction(5000, 15);

                // Downward force on both feet keeps him planted while `direction` turns him hard.
                footLRigiBody.AddForce(new Vector3(0, -3000, 0));
                footRRigiBody.AddForce(new Vector3(0, -3000, 0));

                timeInState += Time.deltaTime;

                // The swing lasts just over 1 s. Step 2 then restores limb strength and may pick
                // the next attack.
                if (timeInState > 1.0f)
                {
                    subState = 2;
                }
            }
        }
        else if (subState == 4)
        {
            if (attackState == 1)
            {
                jointStrengthControl.setAttackStregnth();
                
                armsAnimatorPlay("ArmsThrowWeaponsAway", 0.1f, 1.0f);
                
                timeInState = 0;
                attackState = 2;
            }
            else if (attackState == 2)
            {
                timeInState += Time.deltaTime;

                // Waits 0.2 s into the throw-away animation, then destroys both joints so the
                // weapons fall free.
                if (timeInState > 0.2f)
                {
                    Destroy(swordRigiBody.GetComponent<FixedJoint>());
                    Destroy(shieldRigiBody.GetComponent<FixedJoint>());
                    timeInState = 0;
                    attackState = 3;
                }
            }
            else if (attackState == 3)
            {
                // `run2` changes only the legs, so the arms stay on the throw-away clip while he
                // charges.
                run2();

                timeInState += Time.deltaTime;

                // He gives up after 4 s or when the enemy is gone, and goes straight to recalling
                // the weapons.
                if (timeInState > 4 || enemySearcher.getClosestEnemy() == null)
                {
                    attackState = 5;
                }
                else if (distanceToTarget2D < 1.5f)
                {
                    // Switches the punching arm to continuous collision while it swings fast and
                    // grows; step 6 sets it back to `Discrete`.
                    lowerArmRRigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
                    palmRRigidBody.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
                    legsAnimatorPlay("LegsKneelForPunch", 0.1f, 1.0f);
                    armsAnimatorPlay("ArmsBigPunch", 0.1f, 1.0f);
                    palmSizeAnimator.Play("PalmEnlarge");
                    armSizeAnimator.Play("ArmEnlarge");
                    timeInState = 0;
                    attackState = 4;
                }
            }
            else if (attackState == 4)
            {
                footLRigiBody.AddForce(new Vector3(0, -3000, 0));
                footRRigiBody.AddForce(new Vector3(0, -3000, 0));
                mainRigidBody.AddForce(new Vector3(0, -3000, 0));

                timeInState += Time.deltaTime;

                // The punch runs on a timeline: aim until 0.5 s, spin with negative yaw torque
                // from 0.5 to 1 s, and finish after 1.5 s.
                if (timeInState < 0.5f)
                {
                    direction(5000, 15);
                }

                if (timeInState > 0.5f && timeInState < 1)
                {
                    mainRigidBody.AddTorque(new Vector3(0, -100000, 0));
                }

                if (timeInState > 1.5f)
                {
                    attackState = 5;
                }
            }
            else if (attackState == 5)
            {
                // The weapon animators play their return clips; the joints are rebuilt 0.5 s
                // later.
                swordAnimator.Play("SwordComeBack");
                shieldAnimator.Play("ShieldComeBack");
                timeInState = 0;
                attackState = 6;
            }
            else if (attackState == 6)
            {
                idle();

                timeInState += Time.deltaTime;

                if (timeInState > 0.5f)
                {
                    lowerArmRRigidBody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                    palmRRigidBody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                    // The weapons are moved onto their anchors before the joints are created,
                    // because a `FixedJoint` locks the relative pose it finds when it is added.
                    swordRigiBody.transform.position = swordPos.position;
                    swordRigiBody.transform.eulerAngles = swordPos.eulerAngles;
                    shieldRigiBody.transform.position = shieldPos.position;
                    shieldRigiBody.transform.eulerAngles = shieldPos.eulerAngles;
                    connectSword();
                    connectShield();
                    subState = 2;
                }
            }
        }
        else if (subState == 5)
        {
            if (attackState == 1)
            {
                // `idle()` stops the legs for the wind-up. The throw sound plays once here, at the
                // shield anchor.
                idle();
                Util.playSound(shieldThrowClip, shieldPos.position, 1.0f, 0.7f, "achillesShieldThrow", 0.1f);
                jointStrengthControl.setAttackStregnth();
                armsAnimatorPlay("ArmsThrowShield", 0.1f, 1.0f);
                shieldAnimator.Play("ShieldGlowLong");
                timeInState = 0;
                attackState = 2;
            }
            else if (attackState == 2)
            {
                timeInState += Time.deltaTime;

                // He aims for 0.35 s, then spins the opposite way to the punch until the release
                // at 0.45 s.
                if (timeInState < 0.35f)
                {
                    direction(5000, 15);
                }
                else
                {
                    mainRigidBody.AddTorque(new Vector3(0, 120000, 0));
                }

                if (timeInState > 0.45f)
                {
                    Destroy(shieldRigiBody.GetComponent<FixedJoint>());
                    // Without gravity and with mass 100, the shield flies straight and is hard to
                    // knock aside.
                    shieldRigiBody.useGravity = false;
                    shieldRigiBody.mass = 100;
                    timeInState = 0;
                    attackState = 3;
                }
            }
            else if (attackState == 3)
            {
                timeInState += Time.deltaTime;

                // After 0.05 s the hit triggers switch on, and the shield is launched at speed 50
                // toward `getThrowDestination`.
                if (timeInState > 0.05f)
                {
                    shieldThrowTriggers.SetActive(true);
                    shieldRigiBody.velocity = Vector3.Normalize(getThrowDestination(motionTarget.position) - shieldRigiBody.position) * 50;
                    timeInState = 0;
                    attackState = 4;
                }
            }
            else if (attackState == 4)
            {
                timeInState += Time.deltaTime;

                if (timeInState > 0.5f)
                {
                    // After 0.5 s of flight, drag 3 starts slowing the shield, which the recall in
                    // step 5 waits for.
                    shieldRigiBody.drag = 3;
                    attackState = 5;
                }
            }
            else if (attackState == 5)
            {
                walk2();

                // He walks toward the shield while it comes back.
                motionTarget.position = shieldRigiBody.position;

                armsAnimatorPlay("ArmsShieldThrown", 0.3f, 1.0f);

                // The pull home starts only once drag has brought the speed below 40.
                if (shieldRigiBody.velocity.magnitude < 40)
                {
                    shieldRigiBody.AddForce(Vector3.Normalize(shieldPos.position - shieldRigiBody.position) * 12000);
                }

                float distance = Vector3.Distance(shieldPos.position, shieldRigiBody.position);

                // He catches the shield within 1 of the anchor. This restores gravity, mass 5 and
                // drag 0, and reattaches the shield.
                if (distance < 1)
                {
                    Util.playSound(catchClip, shieldPos.position, 1.0f, 0.7f, "achillesCatchShield", 0.1f);
                    armsAnimatorPlay("ArmsCatchRecoil", 0, 1.0f);
                    shieldAnimator.Play("ShieldUnglow");
                    shieldThrowTriggers.SetActive(false);
                    shieldRigiBody.useGravity = true;
                    shieldRigiBody.mass = 5;
                    shieldRigiBody.drag = 0;
                    shieldRigiBody.transform.position = shieldPos.position;
                    shieldRigiBody.transform.eulerAngles = shieldPos.eulerAngles;
                    connectShield();
                    timeInState = 0;
                    attackState = 7;
                }
                else if (distance < 4 &&

                            enemySearcher.getClosestEnemy() != null &&
                            Vector3.Angle(shieldRigiBody.position - mainRigidBody.position,
                            enemySearcher.getClosestDamagePointPosition() - mainRigidBody.position) < 45 &&
                            Vector3.Distance(mainRigidBody.position,
                            enemySearcher.getClosestDamagePointPosition()) > 5 &&

                            Vector3.Distance(mainRigidBody.position,
                            enemySearcher.getClosestDamagePointPosition()) < 25 &&
                            hitShieldBackCount > 0)
                {
                    // Reached only when the shield is within 4 and an enemy exists. The shield
                    // must lie within 45° of the enemy's direction as seen from the body, the
                    // enemy must be 5 to 25 away, and hits must remain. With 3 hits the shield can
                    // be sent back 3 times before it must be caught.
                    armsAnimatorPlay("ArmsHitShieldBack", 0, 1.0f);
                    swordAnimator.Play("SwordGlow");
                    hitShieldBackCount--;
                    timeInState = 0;
                    attackState = 6;
                }
            }
            else if (attackState == 6)
            {
                direction(5000, 15);

                timeInState += Time.deltaTime;

                // After a 0.1 s swing, drag is cleared and step 3 relaunches the shield at speed
                // 50 0.05 s later.
                if (timeInState > 0.1f)
                {
                    Util.playSound(hitShieldBackClip, shieldPos.position, 0.6f, 0.7f, "achillesHitShieldBack", 0.1f);
                    embers.Play();
                    shieldRigiBody.drag = 0;
                    timeInState = 0;
                    attackState = 3;
                }
            }
            else if (attackState == 7)
            {
                timeInState += Time.deltaTime;

                if (timeInState > 0.5f)
                {
                    hitShieldBackCount = 3;
                    // The next throw is allowed after a random 0 to 10 s.
                    timeToShieldThrow = Time.timeSinceLevelLoad + Util.rand(0, 10);
                    subState = 2;
                }
            }
        }
    }

    private Vector3 getThrowDestination(Vector3 defaultDestination)
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // Enemies under 200 mass are aimed at their midpoint; heavier ones at their damage
            // point.
            if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 200)
            {
                return enemySearcher.getClosestEnemyMidPointPosition();
            }
            else
            {
                return enemySearcher.getClosestDamagePointPosition();
            }
        }

        // With no enemy, it falls back to the caller's target.
        return defaultDestination;
    }

    private void connectSword()
    {
        FixedJoint fixedJoint = swordRigiBody.gameObject.AddComponent<FixedJoint>();
        fixedJoint.connectedBody = palmRRigidBody;
    }

    private void connectShield()
    {
        FixedJoint fixedJoint = shieldRigiBody.gameObject.AddComponent<FixedJoint>();
        fixedJoint.connectedBody = palmLRigidBody;
    }

    private void movement(float distance)
    {
        // The gap between 4 and 5 stops switching every tick near one boundary. At distance 4.5 he
        // keeps whichever gait he has.
        if (movementState == 1)
        {
            run();

            if (distance < 4)
            {
                movementState = 2;
            }
        }
        else if (movementState == 2)
        {
            walk();

            if (distance > 5)
            {
                movementState = 1;
            }
        }
    }

    private void legsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        // Repeating the same clip does nothing, including the speed change. The speed is set only
        // together with a new clip.
        if (legsAnimation != anim)
        {
            legsAnimation = anim;
            legsAnimator.CrossFade(anim, crossPhade);
            legsAnimator.speed = speed;
        }
    }

    private void armsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        if (armsAnimation != anim)
        {
            armsAnimation = anim;
            armsAnimator.CrossFade(anim, crossPhade);
            armsAnimator.speed = speed;
        }
    }

    public override float minWonderDistance()
    {
        return 4;
    }

    public override float maxWonderDistance()
    {
        return 6;
    }

    public override float minTimeTillHeadTurn()
    {
        return 2;
    }

    public override float maxTimeTillHeadTurn()
    {
        return 4;
    }

    public override float headTurnAnimPhade()
    {
        return 0.5f;
    }

    public override float targetReachedDistance()
    {
        return 0.5f;
    }

    public override float walkAgainDistance()
    {
        return 3;
    }

    public override void forceAnimalToRunToDestination(Vector3 destination)
    {
        // Forced moves are ignored during a fight; otherwise the target is set and enemy searching
        // is reset.
        if (this.mode != AIMode.FIGHT)
        {
            motionTarget.position = destination;
            subState = 1;
            mode = AIMode.FORCE_RUN_TO_DESTINATION;
            enemySearcher.reset();
        }
    }

    public override void forceAnimalToWalkToDestination(Vector3 destination)
    {
        if (this.mode != AIMode.FIGHT)
        {
            motionTarget.position = destination;
            subState = 1;
            mode = AIMode.FORCE_WALK_TO_DESTINATION;
            enemySearcher.reset();
        }
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1.0f;
    }

    /// <summary>
    /// A height of 10000 is treated as the off-ground threshold.
    /// </summary>
    protected override float heightConsideredOffGround()
    {
        return 10000;
    }

    public override void increaseAliveCount()
    {
    }

    public override void decreaseAliveCount()
    {
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 160;
    }

    public override int getPrefabIndex()
    {
        return 154;
    }
}
