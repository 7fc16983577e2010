/*
 * Drives a shotgun-carrying ragdoll human through substate machines for idle, enemy search, fight
 * and forced run or walk modes, layering animator cross-fades on top of balance forces from the
 * Humans base class. Each mode handler reads subState, moves motionTarget, and calls one of the
 * *Init helpers, which set activityMode together with the legs, arms and head clips and their
 * playback speed. The idling, walking, running and attacking overrides apply balancing, steering
 * and run forces only while both stability checks pass, but they call checkBalance on every tick.
 * In a fight, palmRAngleTarget is pointed at the enemy, and rotatePalmR turns palmR toward it on
 * each physics step. processShooting fires only once the palm is within 5 degrees of that aim and
 * two timers have run out. Code that changes mode sets subState to 1, so the next mode starts in
 * its setup branch.
 */
using UnityEngine;

public class SlowMo : Humans
{
    public SlowMoJointStrengthControl jointStrengthControl;
    public Shotgun shotgun;

    public Transform foot1;
    public Transform foot2;
    public Transform palmRAngleTarget;
    public Transform palmR;
    /// <summary>
    /// Local rotation of the aim target, captured at start; idle, search and forced movement write
    /// it back so the arm drops its aim.
    /// </summary>
    Vector3 initPalmRRotation;
    /// <summary>
    /// Static, so one counter is shared by every SlowMo instance and changes only through the
    /// increase/decrease overrides below.
    /// </summary>
    static int aliveCount = 0;

    /// <summary>
    /// This and the other time fields hold absolute Time.timeSinceLevelLoad values; starting at 0
    /// makes the first head-movement check pass at once.
    /// </summary>
    float timeTillNextHeadMovement = 0;
    float timeTillNextSearchMove = 0;
    /// <summary>
    /// Seconds spent in the current walk, counted up per frame and reset when a walk starts.
    /// </summary>
    float timeWalking = 0;
    /// <summary>
    /// Reaction delay: processShooting will not fire before this time, which is set 1.25–2 s ahead
    /// when an aiming substate is entered from standing still or fleeing.
    /// </summary>
    float initAimingTimeDelay = 0;
    /// <summary>
    /// Full 3D distance to the closest damage point, refreshed at the top of each fight tick; the
    /// fight thresholds compare against it.
    /// </summary>
    float distanceToTarget = 0;
    float nextTimeCanShoot = 0;
    /// <summary>
    /// Counts only the time spent within 5 m of a forced-walk destination on the same floor.
    /// </summary>
    float timeWalkingInVicinity = 0;

    protected override void extraStartProcessing()
    {
        // Unity caps rigidbody spin at 7 rad/s by default; raising the spine caps to 25 lets the
        // balance torques correct the spine faster.
        upperSpineRigidBody.maxAngularVelocity = 25;
        lowerSpineRigidBody.maxAngularVelocity = 25;
        // Must be captured before any state restores it, since the later writes assume this is the
        // unaimed pose.
        initPalmRRotation = palmRAngleTarget.localEulerAngles;
    }

    protected override void extraFixedUpdateProcessing()
    {
        // Runs on every physics step in every mode, so the palm keeps easing toward whatever the
        // aim target currently points at.
        rotatePalmR();
    }

    protected override void processIdling()
    {
        //check balance
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
        {
            // The balance forces use stability tolerances of 0.2 on both axes; when the body is
            // outside them, only checkBalance below acts.
            balancing(50, 50, 10, 7);
        }
        // Runs even when unstable, so recovery handling is never skipped.
        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100, 5, 40);
    }

    protected override void processWalking()
    {
        //check balance
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
        {
            //balance
            balancing(50, 50, 10, 7);

            //direction
            direction(25, 5);
        }
        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100, 5, 40);
    }

    protected override void processRunning()
    {
        //check balance
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
        {
            //balance
            balancing(50, 50, 10, 7);

            //direction
            direction(25, 5);

            //apply running forces
            applyRunForces(15, 50, 3);
        }
        // Run forces are added only while upright, so a stumbling body is not pushed further over.
        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100, 5, 40);
    }

    protected override void processAttacking()
    {
        //check balance
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
        {
            //balance
            balancing(50, 50, 10, 7);

            //direction
            direction(25, 5);
        }
        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100, 5, 40);
    }

    protected override void processIdleState()
    {
        //start idling animation, for back to idle from attacking state
        if (subState == 1)
        {
            // The 0.5 s cross-fade eases back from the aiming or running clips.
            idleInit(0.5f);

            //restore the arms
            palmRAngleTarget.localEulerAngles = initPalmRRotation;

            // No branch handles subState 2, so the setup above runs once per entry into idle.
            subState = 2;
        }

        if (enemySearcher.getClosestEnemy() != null)
        {
            // Seeds motionTarget so the fight starts with a valid target; subState 1 makes the
            // fight wait for balance first.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            subState = 1;
            mode = AIMode.FIGHT;
        }

        //based on timer and probability move head once in a while
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // The next head move comes 2–3 s later.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);

            // The int overload excludes the upper bound, giving 0–4, so each of the five head
            // clips has a 1 in 5 chance.
            int rand = UnityEngine.Random.Range(0, 5);

            if (rand == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (rand == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (rand == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (rand == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (rand == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }

    }

    protected override void processEnemySearchState()
    {
        // Cycle: 1 sets up and waits, then 4 waits until the timer, 2 picks a point and starts
        // walking, 3 walks until done, then back to 4.
        if (subState == 1)
        {
            idleInit(0.5f);

            //restore the arms
            palmRAngleTarget.localEulerAngles = initPalmRRotation;

            // The first walk begins 0.5–3 s after entering search.
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.5f, 3f);

            subState = 4;
        }
        else if (subState == 2)//walk
        {
            // Zeroing the Y parts keeps the random target at body height. The sideways and forward
            // offsets are each scaled by 3.5–5 and by Util.negOrPos().
            motionTarget.transform.position = lowerSpineRigidBody.transform.position +
                        new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(3.5f, 5f) * Util.negOrPos() +
                        new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(3.5f, 5f) * Util.negOrPos();



            walkInit(0.5f, 1.5f);

            //reset timer
            timeWalking = 0;

            // The point is chosen once per walk; subState 3 only watches progress toward it.
            subState = 3;
        }
        else if (subState == 3)// keep walking for fixed duration or end when destination is reach
        {
            float distanceToDest = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // Stops on arrival within 0.5 m horizontally, or after 10 s, so an unreachable point
            // cannot keep it walking forever.
            if (distanceToDest < 0.5f || timeWalking > 10)
            {
                idleInit(0.5f);

                // These are int arguments, so the wait is exactly 2 or 3 seconds, unlike the float
                // ranges used elsewhere.
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2, 4);

                subState = 4;
            }
        }
        else if (subState == 4)// wait in idle for next move
        {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }

        // Checked after the substate logic on every tick, so spotting an enemy overrides whatever
        // substate was just set.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            subState = 1;
            mode = AIMode.FIGHT;
        }

        //based on timer and probability move head once in a while
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);

            int rand = UnityEngine.Random.Range(0, 5);

            if (rand == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (rand == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (rand == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (rand == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (rand == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processFightState()
    {

        //only if not targetless
        if (enemySearcher.getClosestEnemy() != null)
        {
            // 3D distance, unlike the 2D distances used for walking, so height difference also
            // counts toward the ranges below.
            distanceToTarget = Vector3.Distance(lowerSpineRigidBody.transform.position, enemySearcher.getClosestDamagePoint().transform.position);

            if (subState == 1)//check balance and model state
            {
                //balance
                if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
                {
                    //run
                    runInit(0.5f, 3);

                    //restore head
                    headAnimator.CrossFade("HeadIdle", 0.3f);

                    //next substate
                    subState = 2;
                }
            }
            else if (subState == 2)//run towards enemy
            {
                //target in range
                motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

                // A guard (shotgun AI override) stops and aims at any distance instead of chasing.
                if (distanceToTarget < 30 || isGuard())
                {
                    attackWhileStandingInit(0.5f);

                    //set inital time delay for shooting >> reacting time
                    initAimingTimeDelay = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.25f, 2);

                    //next substate
                    subState = 3;
                }

            }
            else if (subState == 3)//on target and standing
            {
                //target in range
                motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

                // Aims the target transform directly; the visible palm follows gradually in
                // rotatePalmR.
                palmRAngleTarget.LookAt(motionTarget.transform.position);

                //shooting //only shoot when target is within certain rangd
                if (distanceToTarget < 30)
                {
                    // A guard whose enemy is beyond 30 keeps aiming but holds fire.
                    processShooting(getTargetPoint());
                }
                
                

                //next substate
                if (distanceToTarget < 12 && !shooterAboveEnemy() && !isGuard())
                {
                    // Closer than 12 on the same level or lower, a non-guard backs away while
                    // aiming.
                    attackWhileWalkingBackwardsInit(0.5f, 1.5f);
                    subState = 4;
                } else if (distanceToTarget > 32 && !isGuard())
                {
                    // Chasing resumes only beyond 32, not 30, so a target near 30 does not make it
                    // flip between standing and running each tick.
                    subState = 1;
                }

                



            }
            else if (subState == 4)//backup from target while shooting
            {
                //target in range
                motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

                palmRAngleTarget.LookAt(motionTarget.transform.position);

                // No range check here, since this substate is only reached within about 13.
                processShooting(getTargetPoint());

                //next substate
                if (distanceToTarget < 6 && !shooterAboveEnemy())
                {
                    // Inside 6 it turns and runs; the gap between 6 and the 9 needed to stop
                    // running keeps it from toggling.
                    runInit(0.5f, 3);

                    //restore head
                    headAnimator.CrossFade("HeadIdle", 0.3f);

                    subState = 5;
                } else if (distanceToTarget > 13 || shooterAboveEnemy())
                {
                    // Beyond 13, just over the 12 that started the retreat, or when standing above
                    // the enemy, it stops and aims in place.
                    attackWhileStandingInit(0.5f);
                    subState = 3;
                }

            }
            else if (subState == 5)//run away to a vicinity
            {
                // Flattened vector from enemy to self; the target is placed 25 m along it and
                // moved every tick, so it keeps running directly away.
                Vector3 directionVector = lowerSpineRigidBody.transform.position - enemySearcher.getClosestDamagePoint().transform.position;
                directionVector = new Vector3(directionVector.x, 0, directionVector.z);
                
                // If the positions coincide horizontally, Vector3.Normalize returns zero and the
                // target becomes its own position.
                motionTarget.transform.position = lowerSpineRigidBody.transform.position + Vector3.Normalize(directionVector) * 25;

                if (distanceToTarget > 9 || shooterAboveEnemy())
                {
                    attackWhileWalkingBackwardsInit(0.5f, 1.5f);

                    //set inital time delay for shooting >> reacting time
                    initAimingTimeDelay = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.25f, 2);

                    subState = 4;
                }
            }
        }
        else//go to default idle state
        {
            // Without a target, fighting stops and control returns to the configured default idle
            // mode.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    private bool isGuard()
    {
        // True only when the props override selects the SHOTGUN AI override value.
        return getPropsOverride().getAIOverride() == (int) PropsDataControl.ANIMAL_AI_OVERRIDE.SHOTGUN;
    }

    private void processShooting(Vector3 target)
    {
        // Fires only when the cooldown and reaction delay have both passed and the palm points
        // within 5 degrees of the aim.
        if (Time.timeSinceLevelLoad > nextTimeCanShoot && Time.timeSinceLevelLoad > initAimingTimeDelay && Vector3.Angle(palmR.forward, palmRAngleTarget.forward) < 5)
        {
            // A random 2.25–3 s cooldown between shots.
            nextTimeCanShoot = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2.25f, 3f);
            shotgun.shoot(target);
        }
    }

    private bool shooterAboveEnemy()
    {
        // Both feet must be above the height of the enemy's enemySearcher transform. This needs a
        // non-null closest enemy, which holds because it is only called inside the fight branch
        // that checks for one.
        if (foot1.position.y > enemySearcher.getClosestEnemy().getAnimalScript().enemySearcher.transform.position.y && foot2.position.y > enemySearcher.getClosestEnemy().getAnimalScript().enemySearcher.transform.position.y)
        {
            return true;
        }
        return false;
    }

    private Vector3 getTargetPoint()
    {
        // For enemies heavier than 300 it aims at the closest damage point; for lighter ones it
        // aims at the enemy midpoint.
        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 300)
        {
            return enemySearcher.getClosestDamagePointPosition();
        }
        else
        {
            return enemySearcher.getClosestEnemyMidPointPosition();
        }
    }

    protected override void processEscape()
    {
        //Not used
    }

    protected override void processForcedRunToDestinationState()
    {
        // Flow: wait for balance and run, switch to walking within 2 m, then finish on arrival or
        // after 5 s of walking.
        if (subState == 1)// balance skeleton
        {
            //balance
            if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
            {
                //restore head
                headAnimator.CrossFade("HeadIdle", 0.3f);

                //restore the arms
                palmRAngleTarget.localEulerAngles = initPalmRRotation;

                //run
                runInit(0.5f, 3);

                //next substate =>> if changed move target
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            // Both the horizontal distance and the sameFloor check must pass, so a point directly
            // above or below does not count as reached.
            if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 2 && sameFloor(motionTarget.transform.position, 0, 2))
            {
                //walk
                walkInit(0.5f, 1.5f);

                //reset timer
                timeWalking = 0;

                subState = 3;
            }

        }
        else if (subState == 3)// keep walking for fixed duration or end when destination is reach
        {
            float distanceToDest = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // The 5 s cap ends the final approach even if the exact point is never reached.
            if ((distanceToDest < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) || timeWalking > 5)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)// balance skeleton
        {
            //balance
            if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
            {
                //restore head
                headAnimator.CrossFade("HeadIdle", 0.3f);

                //restore the arms
                palmRAngleTarget.localEulerAngles = initPalmRRotation;

                walkInit(0.5f, 1.5f);

                // The counter is reset only here; leaving the 5 m zone pauses it without clearing
                // it.
                timeWalkingInVicinity = 0;

                subState = 2;
            }

        }
        else if (subState == 2)// keep walking for fixed duration or end when destination is reach
        {
            float distanceToDest = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            if (distanceToDest < 0.5f && sameFloor(motionTarget.transform.position, 0, 2))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if(distanceToDest < 5 && sameFloor(motionTarget.transform.position, 0, 2))
            {
                timeWalkingInVicinity += Time.deltaTime;
            }

            // Gives up after 6 s spent near the goal, for example circling within 5 m without
            // getting under 0.5 m.
            if (timeWalkingInVicinity > 6)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }



    /// <summary>
    /// Puts both animators back to speed 1, since walking and running leave them at 1.5 or 3; the
    /// head animator is left alone.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        //animation mode
        activityMode = ActivityMode.IDLE;

        //animation start
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);

        //reset to normal speed
        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    /// <summary>
    /// walkSpeed scales both the legs and the arms clips, so 1.5 plays the walk cycle 50% faster.
    /// </summary>
    private void walkInit(float crossPhade, float walkSpeed)
    {
        //animation mode
        activityMode = ActivityMode.WALK;

        //animation start
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);

        //change speeds
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    /// <summary>
    /// Uses the WALK activity while playing the backwards legs clip with aiming arms and the head
    /// turned.
    /// </summary>
    private void attackWhileWalkingBackwardsInit(float crossPhade, float walkSpeed)
    {
        //animation mode
        activityMode = ActivityMode.WALK;

        //animation start
        legsAnimator.CrossFade("LegsWalkBackwards", crossPhade);
        armsAnimator.CrossFade("ArmsAim", crossPhade);
        headAnimator.CrossFade("HeadRight2", crossPhade);

        //change speeds
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;

    }

    /// <summary>
    /// Same legs clip as walking; only activityMode and the higher speed passed in (3 here) set
    /// running apart.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed)
    {
        //animation mode
        activityMode = ActivityMode.RUN;

        //animation start
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);

        //change speeds
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    /// <summary>
    /// Standing attack plays at normal speed 1 with the head turned while aiming.
    /// </summary>
    private void attackWhileStandingInit(float crossPhade)
    {
        //animation mode
        activityMode = ActivityMode.ATTACK;

        //animation start
        legsAnimator.CrossFade("LegsIdleAttack", crossPhade);
        armsAnimator.CrossFade("ArmsAim", crossPhade);
        headAnimator.CrossFade("HeadRight2", crossPhade);

        //change speeds
        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with prop size, for example a scale of 1.5 gives 3.
        return 2 * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed)
    {
        //animation start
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
        return 20f;
    }

    public override int getPrefabIndex()
    {
        return (int)Shop.HUMANS.SLOWMO;
    }

    private void rotatePalmR()
    {
        //rotate palmR
        if (palmR.forward != palmRAngleTarget.forward)
        {
            // At most 2 rad/s. Inside FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s
            // it turns 0.04 rad per step and a 90° swing takes about 0.79 s. LookRotation also
            // resets the palm's roll to world up.
            Vector3 dir = Vector3.RotateTowards(palmR.forward, palmRAngleTarget.forward, 2 * Time.deltaTime, 0f);
            palmR.rotation = Quaternion.LookRotation(dir);
        }
    }
}
