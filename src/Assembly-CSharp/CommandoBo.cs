/*
 * Drives an armed ragdoll humanoid by overriding Humans hooks. The state methods (idle, enemy
 * search, fight, forced run and forced walk) each step a small substate machine: they choose
 * motionTarget, set activityMode and cross-fade the legs, arms and head animators. The activity
 * methods (idling, walking, running, attacking) apply balancing, steering and run forces only
 * while both tilt checks pass. Aiming is split in two: state code points spineRefAngleTarget and
 * palmRAngleTarget at the enemy, and every FixedUpdate rotateSpineRef and rotatePalmR turn the
 * real transforms toward them at a capped rate. processShooting fires only once the palm has
 * nearly caught up with its target.
 */
using UnityEngine;

public class CommandoBo : Humans
{
    public CommandoBoJointStrengthControl jointStrengthControl;
    public MachineGun machineGun;
    /// <summary>
    /// Helper transform that is kept level and faces shootTarget; its forward and right axes give
    /// the approach, strafe and retreat offsets in the fight state.
    /// </summary>
    public Transform dirToTarget;
    /// <summary>
    /// Orientation that spineRef is eased toward each physics step; initSpineRefRotation holds its
    /// starting local angles so states can reset the aim.
    /// </summary>
    public Transform spineRefAngleTarget;
    public Transform spineRef;
    private Vector3 initSpineRefRotation;
    /// <summary>
    /// Orientation that palmR is eased toward; processShooting compares palmR against it before
    /// firing.
    /// </summary>
    public Transform palmRAngleTarget;
    public Transform palmR;
    private Vector3 initPalmRRotation;

    /// <summary>
    /// Static, so one count is shared by every CommandoBo and changed only through
    /// increaseAliveCount and decreaseAliveCount.
    /// </summary>
    private static int aliveCount;

    /// <summary>
    /// Absolute time in Time.timeSinceLevelLoad seconds, like the other time fields below.
    /// </summary>
    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;
    /// <summary>
    /// Seconds spent in the current walk leg, used as a timeout.
    /// </summary>
    private float timeWalking;

    /// <summary>
    /// World position of the closest enemy damage point, refreshed on every fight-state call that
    /// has an enemy.
    /// </summary>
    private Vector3 shootTarget;
    private float distanceToTarget;
    private float distanceToMotionTarget;

    private float timeToCrouchUntil;
    private float nextTimeCanShoot;

    /// <summary>
    /// Seconds accumulated within 5 units of a forced-walk target on the same floor; after 6 the
    /// walk ends even without arriving.
    /// </summary>
    private float timeWalkingInVicinity;

    /// <summary>
    /// Raises the spine bodies' angular velocity cap so balancing torques can turn them faster, and
    /// records the aim targets' starting angles that the state methods later restore.
    /// </summary>
    protected override void extraStartProcessing()
    {
        upperSpineRigidBody.maxAngularVelocity = 25;
        lowerSpineRigidBody.maxAngularVelocity = 25;

        initSpineRefRotation = spineRefAngleTarget.localEulerAngles;
        initPalmRRotation = palmRAngleTarget.localEulerAngles;
    }

    /// <summary>
    /// Aim easing runs every physics step whatever the AI state is.
    /// </summary>
    protected override void extraFixedUpdateProcessing()
    {
        rotateSpineRef();
        rotatePalmR();
    }

    /// <summary>
    /// checkBalance sits outside the stability check, so it is still evaluated on calls where the
    /// corrective forces are skipped.
    /// </summary>
    protected override void processIdling()
    {
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
        {
            balancing(50, 50, 10, 7);
        }

        checkBalance(0.2f , 0.2f, 0.2f, 0.2f, 100, 5, 40);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
        {
            balancing(50, 50, 10, 7);
            direction(25, 5);
        }

        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100, 5, 40);
    }

    /// <summary>
    /// Same as walking plus applyRunForces, all gated by both stability checks with tolerance 0.2.
    /// </summary>
    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
        {
            balancing(50, 50, 10, 7);
            direction(25, 5);
            applyRunForces(15, 50, 3);
        }

        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100, 5, 40);
    }

    protected override void processAttacking()
    {
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
        {
            balancing(50, 50, 10, 7);
            direction(25, 5);
        }

        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100, 5, 40);
    }

    /// <summary>
    /// Substate 1 resets the pose and aim and moves to 2, which only waits; the enemy check and
    /// head movement below run on every call.
    /// </summary>
    protected override void processIdleState()
    {
        switch (subState)
        {
            case 1:
                idleInit(0.5f);

                // Both spineRef and its target are reset, so the spine snaps back at once; palmR
                // is left to ease toward its reset target.
                spineRefAngleTarget.localEulerAngles = initSpineRefRotation;
                spineRef.localEulerAngles = initSpineRefRotation;

                palmRAngleTarget.localEulerAngles = initPalmRRotation;

                subState = 2;
                break;
        }

        // Runs after the switch, so a found enemy overrides the substate just set and enters FIGHT
        // at substate 1 with the enemy's closest damage point as motion target.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // Every 2 to 3 seconds it picks one of five head clips with equal odds; the int overload
        // of Random.Range excludes its upper bound, so headMove is 0 to 4.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);
            int headMove = Random.Range(0, 5);
            if (headMove == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (headMove == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (headMove == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (headMove == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (headMove == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    /// <summary>
    /// Substates cycle 1 → 4 → 2 → 3 → 4 → 2: reset and wait, pick a random nearby point, walk to
    /// it, then wait again.
    /// </summary>
    protected override void processEnemySearchState()
    {
        switch (subState)
        {
            case 1:
                idleInit(0.5f);

                spineRefAngleTarget.localEulerAngles = initSpineRefRotation;
                spineRef.localEulerAngles = initSpineRefRotation;

                palmRAngleTarget.localEulerAngles = initPalmRRotation;

                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(0.5f, 3);
                subState = 4;
                break;
            case 2:
                // The offset uses the body's right and forward axes with y zeroed, each scaled by
                // 3.5 to 5 and by Util.negOrPos(). For example, right (1,0,0) and forward (0,0,1)
                // with scales 4 and 4.5 and a negative factor on forward give an offset of
                // (4,0,-4.5). The axes are not renormalized, so a tilted body gets a shorter
                // offset.
                motionTarget.transform.position = lowerSpineRigidBody.transform.position 
                    + new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * Random.Range(3.5f, 5f) * Util.negOrPos()
                    + new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * Random.Range(3.5f, 5f) * Util.negOrPos();
                walkInit(0.5f, 1.5f);
                timeWalking = 0;
                subState = 3;
                break;
            case 3:
                // Arriving within 0.5 units horizontally, or walking for more than 10 seconds,
                // ends the leg, so an unreachable point cannot stall the search; the next leg
                // starts after 2 to 4 seconds.
                float distanceToMotionTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                timeWalking += Time.deltaTime;
                if (distanceToMotionTarget < 0.5f || timeWalking > 10)
                {
                    idleInit(0.5f);
                    timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2, 4f);
                    subState = 4;
                }
                break;
            case 4:
                if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
                {
                    subState = 2;
                }
                break;
        }

        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);
            int headMove = Random.Range(0, 5);
            if (headMove == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (headMove == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (headMove == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (headMove == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (headMove == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    /// <summary>
    /// With an enemy present it refreshes shootTarget and distanceToTarget on every call and then
    /// runs either the mobile sequence or, for guards, an aim-and-fire loop in place. Without an
    /// enemy it returns to defaultIdleState at substate 1.
    /// </summary>
    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            shootTarget = enemySearcher.getClosestDamagePoint().transform.position;
            dirToTarget.LookAt(shootTarget);
            // Only the yaw is kept, so dirToTarget.forward and right are horizontal and the points
            // built from them stay level.
            dirToTarget.localEulerAngles = new Vector3(0, dirToTarget.localEulerAngles.y, 0);

            // A full 3D distance, unlike the 2D distances used to reach motion targets, so height
            // difference counts toward the range bands.
            distanceToTarget = Vector3.Distance(lowerSpineRigidBody.transform.position, shootTarget);

            if (!isGuard())
            {
                switch (subState)
                {
                    // Picks by range. At 30 or more it runs to a point near the enemy (substate
                    // 2). Above 10 and below 30 it strafes (substate 3). At 10 or less, including
                    // exactly 10, it backs away (substate 4). For example, a distance of 40 takes
                    // the first branch.
                    case 1:
                        if (distanceToTarget >= 30f)
                        {
                            // Ends 22 units short of the enemy along the facing line, shifted 2 to
                            // 8 units sideways; at a distance of 40 that is 18 units forward plus
                            // the side shift.
                            motionTarget.transform.position = shootTarget - dirToTarget.forward * 22f + dirToTarget.right * Random.Range(2f, 8f) * Util.negOrPos();
                            runInit(0.5f, 4f);
                            subState = 2;
                        }
                        else if (distanceToTarget > 10f && distanceToTarget < 30f)
                        {
                            motionTarget.transform.position = lowerSpineRigidBody.transform.position + dirToTarget.forward * 5f + dirToTarget.right * Random.Range(5f, 8f) * Util.negOrPos();
                            runInit(0.5f, 2.5f);
                            subState = 3;
                        }
                        else
                        {
                            // The motion target lies 100 units toward the enemy while the legs
                            // play the backwards clip; substate 4 ends once the distance exceeds
                            // 15.
                            motionTarget.transform.position = lowerSpineRigidBody.transform.position + dirToTarget.forward * 100f;
                            walkBackwardsInit(0.5f, 2f);
                            subState = 4;
                        }

                        armsAnimator.CrossFade("ArmsAim", 0.3f);
                        headAnimator.CrossFade("HeadIdle", 0.3f);
                        break;
                    // Leaving below 29 rather than 30 gives a 1-unit margin, so case 1 then picks
                    // the strafe band instead of running again at once.
                    case 2:
                        distanceToMotionTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                        if (distanceToTarget < 29f || distanceToMotionTarget < 1f)
                        {
                            subState = 1;
                        }
                        break;
                    // Fires while strafing; on reaching the strafe point it crouches for 2.5 to 4
                    // seconds in substate 5.
                    case 3:
                        spineRefAngleTarget.LookAt(shootTarget);
                        palmRAngleTarget.LookAt(shootTarget);
                        processShooting(getTargetPoint());
                        distanceToMotionTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                        if (distanceToMotionTarget < 1f)
                        {
                            timeToCrouchUntil = Time.timeSinceLevelLoad + Random.Range(2.5f, 4f);

                            motionTarget.transform.position = shootTarget;
                            crouchInit(0.5f);

                            subState = 5;
                            break;
                        }
                        break;
                    case 4:
                        spineRefAngleTarget.LookAt(shootTarget);
                        palmRAngleTarget.LookAt(shootTarget);
                        processShooting(getTargetPoint());
                        if (distanceToTarget > 15f)
                        {
                            timeToCrouchUntil = Time.timeSinceLevelLoad + Random.Range(2.5f, 4f);

                            motionTarget.transform.position = shootTarget;
                            crouchInit(0.5f);

                            subState = 5;
                            break;
                        }
                        break;
                    // Keeps firing while crouched; when the timer ends or the enemy comes within
                    // 10, case 1 chooses a new move from the current range.
                    case 5:
                        spineRefAngleTarget.LookAt(shootTarget);
                        palmRAngleTarget.LookAt(shootTarget);
                        processShooting(getTargetPoint());
                        if (Time.timeSinceLevelLoad > timeToCrouchUntil || distanceToTarget < 10)
                        {
                            subState = 1;
                        }
                        break;
                }
            }
            else
            {
                // For guards (AI override 2), case 1 raises the arms once; case 2 then repeats
                // while an enemy exists, aiming at the closest damage point and firing only within
                // 30 units.
                switch (subState)
                {
                    case 1:
                        armsAnimator.CrossFade("ArmsAim", 0.3f);
                        subState = 2;
                        break;
                    case 2:
                        motionTarget.position = enemySearcher.getClosestDamagePointPosition();
                        // Steering is applied directly here with the same force and speed as the
                        // activity methods.
                        direction(25, 5);
                        spineRefAngleTarget.LookAt(shootTarget);
                        palmRAngleTarget.LookAt(shootTarget);
                        if (distanceToTarget < 30)
                        {
                            processShooting(getTargetPoint());
                        }
                        break;
                }
            }
        }
        else
        {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    private bool isGuard()
    {
        return getPropsOverride().getAIOverride() == 2;
    }

    /// <summary>
    /// Fires at most once per 0.8 to 1 seconds, and only when palmR points within 5 degrees of
    /// palmRAngleTarget. With the palm turning 2 rad/s (about 115°/s), a 60° swing takes about 0.48
    /// s before the first shot.
    /// </summary>
    private void processShooting(GameObject target)
    {
        if (Time.timeSinceLevelLoad > nextTimeCanShoot && Vector3.Angle(palmR.forward, palmRAngleTarget.forward) < 5)
        {
            nextTimeCanShoot = Time.timeSinceLevelLoad + Random.Range(0.8f, 1f);
            machineGun.shoot(target);
        }
    }

    /// <summary>
    /// Callers reach this only inside the enemy check, so getClosestEnemy is non-null here. Enemies
    /// heavier than 300 are aimed at their closest damage point; all others, including exactly 300,
    /// at their mid point.
    /// </summary>
    private GameObject getTargetPoint()
    {
        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 300)
        {
            return enemySearcher.getClosestDamagePoint();
        }
        else
        {
            return enemySearcher.getEnemyMidPoint();
        }
    }

    protected override void processEscape()
    {
        
    }

    /// <summary>
    /// Substate 1 waits for a stable body, then resets the aim and starts running. Substate 2 runs
    /// until close, then switches to walking. Substate 3 walks the rest and returns to
    /// defaultIdleState.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        switch (subState)
        {
            case 1:
                if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
                {
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    spineRefAngleTarget.localEulerAngles = initSpineRefRotation;
                    spineRef.localEulerAngles = initSpineRefRotation;

                    palmRAngleTarget.localEulerAngles = initPalmRRotation;

                    runInit(0.5f, 4f);

                    subState = 2;
                }
                break;
            case 2:
                // sameFloor(..., 0, 2) must also hold, because the 2D distance ignores height.
                if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 2f 
                    && sameFloor(motionTarget.transform.position, 0, 2))
                {
                    walkInit(0.5f, 1.5f);
                    timeWalking = 0;
                    subState = 3;
                }
                break;
            case 3:
                float distanceToMotionTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                timeWalking += Time.deltaTime;
                // A 5-second walking timeout ends the forced run even if the last 2 units cannot
                // be covered.
                if ((distanceToMotionTarget < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) || timeWalking > 5)
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
                break;
        }
    }

    /// <summary>
    /// No overall timeout applies: time counts only while within 5 units on the same floor. For
    /// example, circling 3 units from the target for 6 seconds ends the walk, but staying 10 units
    /// away never does.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
        switch (subState)
        {
            case 1:
                if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
                {
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    spineRefAngleTarget.localEulerAngles = initSpineRefRotation;
                    spineRef.localEulerAngles = initSpineRefRotation;

                    palmRAngleTarget.localEulerAngles = initPalmRRotation;
                    walkInit(0.5f, 1.5f);
                    timeWalkingInVicinity = 0;

                    subState = 2;
                }
                break;
            case 2:
                float distanceToMotionTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                if (distanceToMotionTarget < 0.5f && sameFloor(motionTarget.transform.position, 0, 2))
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
                else if (distanceToMotionTarget < 5f && sameFloor(motionTarget.transform.position, 0, 2))
                {
                    timeWalkingInVicinity += Time.deltaTime;
                }

                if (timeWalkingInVicinity > 6)
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
                break;
        }
    }

    /// <summary>
    /// Each *Init method sets activityMode and cross-fades legs and arms over crossPhade seconds;
    /// idleInit resets playback speed to 1 because walk and run change it.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;

        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);

        legsAnimator.speed = 1f;
        armsAnimator.speed = 1f;
    }

    /// <summary>
    /// walkSpeed multiplies both animators' playback rate; 1.5 plays the walk clips 50% faster.
    /// </summary>
    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;

        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsWalk", crossPhade);

        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    /// <summary>
    /// Arms hold the aim clip while the legs walk backwards, so firing can continue during the
    /// retreat.
    /// </summary>
    private void walkBackwardsInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;

        legsAnimator.CrossFade("LegsWalkBackwards", crossPhade);
        armsAnimator.CrossFade("ArmsAim", crossPhade);

        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    /// <summary>
    /// Callers use 4 for the long approach and forced run, and 2.5 for the fight-state strafe.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;

        legsAnimator.CrossFade("LegsRun", crossPhade);
        armsAnimator.CrossFade("ArmsRun", crossPhade);

        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    /// <summary>
    /// Uses ActivityMode.WALK, the same mode as walking, with crouch legs and aiming arms at normal
    /// speed.
    /// </summary>
    private void crouchInit(float crossPhade)
    {
        activityMode = ActivityMode.WALK;

        legsAnimator.CrossFade("LegsCrouch", crossPhade);
        armsAnimator.CrossFade("ArmsAim", crossPhade);

        legsAnimator.speed = 1f;
        armsAnimator.speed = 1f;
    }

    /// <summary>
    /// Public hooks that let CommandoBoFPS drive the aim, steering and balancing forces from
    /// outside the AI states.
    /// </summary>
    public void overridePalmRAngleTargetDir(Vector3 overrideDir)
    {
        palmRAngleTarget.forward = overrideDir;
    }

    public void overrideDirection(float force, float speed)
    {
        direction(force, speed);
    }

    public void overrideBalacing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
    {
        balancing(forwardBalancingForce, sidewaysBalancingForce, forwardBalancingSpeed, sidewaysBalancingSpeed);
    }

    /// <summary>
    /// Scales with the character, for example 2.5 at scale 1 and 5 at scale 2.
    /// </summary>
    protected override float heightConsideredOffGround()
    {
        return 2.5f * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed)
    {
        legsAnimator.speed = speed;
        armsAnimator.speed = speed;
    }

    public override void increaseAliveCount()
    {
        aliveCount++;
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 35;
    }

    public override int getPrefabIndex()
    {
        return 35;
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed step, so spineRef turns at most 2 radians
    /// (about 115°) per second. A max magnitude delta of 0 keeps the direction unit length, and
    /// LookRotation's default world up discards roll. Unity's Vector3 == is approximate, so
    /// near-equal directions skip the update.
    /// </summary>
    private void rotateSpineRef()
    {
        if (spineRef.forward != spineRefAngleTarget.forward)
        {
            Vector3 nextRot = Vector3.RotateTowards(spineRef.forward, spineRefAngleTarget.forward, 2f * Time.deltaTime, 0.0f);
            spineRef.rotation = Quaternion.LookRotation(nextRot);
        }
    }

    /// <summary>
    /// Same capped easing as rotateSpineRef, applied to the right palm, whose lag processShooting
    /// checks.
    /// </summary>
    private void rotatePalmR()
    {
        if (palmR.forward != palmRAngleTarget.forward)
        {
            Vector3 nextRot = Vector3.RotateTowards(palmR.forward, palmRAngleTarget.forward, 2f * Time.deltaTime, 0.0f);
            palmR.rotation = Quaternion.LookRotation(nextRot);
        }
    }
}
