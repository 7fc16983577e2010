/*
 * Runs this primate's AI as a set of state machines that step on the inherited subState and mode
 * fields, and applies balancing, steering and run forces per activity. Idle and enemy-search
 * states wander and turn the head at random until the enemy searcher reports an enemy. They then
 * switch to fight mode with subState reset to 1. Fight mode runs at the target, crouches, jumps
 * once near the ground and pulls the arms toward the target. When either claw hook is piercing, it
 * breaks all limbs and turns on the explosion object. The idleInit, walkInit and runInit helpers
 * set activityMode and the animator clips together.
 */
using UnityEngine;

public class SuicideSue : Humans
{
    public SuicideSueJointStrengthControl jointStrengthControl;
    public Rigidbody upperArm1; 
    public Rigidbody lowerArm1; 
    public Rigidbody upperArm2; 
    public Rigidbody lowerArm2;
    public ClawHook hook1;
    public ClawHook hook2;
    public GameObject explosionObject;

    /// <summary>
    /// One counter shared by every SuicideSue instance, changed only through increaseAliveCount and
    /// decreaseAliveCount.
    /// </summary>
    private static int aliveCount = 0;
    /// <summary>
    /// Absolute time on the Time.timeSinceLevelLoad clock. It starts at 0, so the first idle or
    /// search call moves the head at once.
    /// </summary>
    private float timeTillNextHeadMovement;
    /// <summary>
    /// Absolute time at which the search state leaves its waiting substate 4 and picks a new walk
    /// target.
    /// </summary>
    private float timeTillNextSearchMove;
    /// <summary>
    /// Seconds spent in the current walk step. Callers reset it to 0 before each walk, and it caps
    /// the walk at 10 s in search and 5 s in forced run.
    /// </summary>
    private float timeWalking;

    //used in fight mode
    private float distanceToTarget;

    /// <summary>
    /// Seconds since the jump started in fight substate 5. The arm pulls and the 2.5 s reset are
    /// timed against it.
    /// </summary>
    private float timeInState;

    //used in walk forced to destination mode
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
        // Lets both spine bodies spin faster than Unity's default limit of 7 rad/s under balancing
        // torques.
        upperSpineRigidBody.maxAngularVelocity = 25;
        lowerSpineRigidBody.maxAngularVelocity = 25;
    }

    protected override void extraFixedUpdateProcessing(){}

    protected override void processIdling ()
    {
        // Corrective balancing runs only while both stability checks pass at 0.3. checkBalance
        // runs on every call, stable or not.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(50, 50, 5, 5);
        }
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 25);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(50, 50, 5, 5);
            direction(20, 5);
        }
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 25);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            // Running doubles the first and third balancing arguments compared with idling and
            // walking (100 and 10 instead of 50 and 5), and adds run forces.
            balancing(100, 50, 10, 5);
            direction(20, 5);
            applyRunForces(15, 50, 4);
        }
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 25);
    }

    protected override void processAttacking()
    {
        // Only steering runs while attacking; no balancing or checkBalance call is made during the
        // jump.
        direction(20, 5);
    }

    protected override void processIdleState()
    {
        // Substate 1 starts the idle animation once, then parks in 2, where only the enemy and
        // head checks below run.
        switch (subState)
        {
            case 1:
                idleInit(0.5f);
                subState = 2;
                break;
        }

        //transition on detecting enemy
        if (enemySearcher.getClosestEnemy() != null)
        {
            // The target starts at the closest damage point. Fight mode replaces it every frame
            // with the enemy's mid point, and subState 1 makes fight begin at its start step.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        //suicide sue  randomization on moving head
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // The next head move comes 2 to 3 s later. The integer Random.Range excludes 5, so
            // rand is 0 to 4, one value for each of the five clips.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);
            int rand = Random.Range(0, 5);
            if (rand == 0) headAnimator.CrossFade("HeadLeft", 1f);
            else if (rand == 1) headAnimator.CrossFade("HeadRight", 1f);
            else if (rand == 2) headAnimator.CrossFade("HeadIdle", 1f);
            else if (rand == 3) headAnimator.CrossFade("HeadLeft2", 1f);
            else if (rand == 4) headAnimator.CrossFade("HeadRight2", 1f);
        }
    }
        
    protected override void processEnemySearchState()
    {
        // Search cycle: 1 starts idle and waits 0.5 to 3 s in 4. Then 2 picks a target and 3 walks
        // until within 0.5 units or 10 s. It returns to 4 with a 2 to 4 s wait.
        switch (subState)
        {
            case (1):
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(0.5f,3f);
                subState = 4;
                break;
            case (2):
                //set the new target
                motionTarget.transform.position = lowerSpineRigidBody.transform.position 
                    + new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * Random.Range(3.5f,5f) * Util.negOrPos()
                    + new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * Random.Range(3.5f,5f) * Util.negOrPos(); 
                // The new target is the spine position plus the right and forward axes with y
                // zeroed, each scaled by Random.Range(3.5f,5f) and Util.negOrPos(). The flattened
                // axes are not renormalized, so a tilted spine shortens the offset.
                walkInit(0.5f,1.5f);
                timeWalking = 0;
                subState = 3;
                break;
            case (3):
                float distanceToMotionTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                timeWalking += Time.deltaTime;
                // The 10 s limit ends walks toward a target that is never reached within 0.5
                // units.
                if (distanceToMotionTarget < 0.5f || timeWalking > 10)
                {
                    idleInit(0.5f);
                    timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f,4f);
                    subState = 4;
                }
                break;
            case (4):
                if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
                {
                    subState = 2;
                }
                break;
        }

        //transition on detecting enemy
        if (enemySearcher.getClosestEnemy() != null)
        {
            // The enemy check runs after the switch, so it overrides whatever substate the switch
            // chose on the same call.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        //suicide sue  randomization on moving head
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);
            int rand = Random.Range(0, 5);
            if (rand == 0) headAnimator.CrossFade("HeadLeft", 1f);
            else if (rand == 1) headAnimator.CrossFade("HeadRight", 1f);
            else if (rand == 2) headAnimator.CrossFade("HeadIdle", 1f);
            else if (rand == 3) headAnimator.CrossFade("HeadLeft2", 1f);
            else if (rand == 4) headAnimator.CrossFade("HeadRight2", 1f);
        }
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // The target is refreshed every frame to the enemy's mid point, so the run and the
            // jump follow a moving enemy.
            motionTarget.transform.position = enemySearcher.getClosestEnemyMidPointPosition();
            switch (subState)
            {
                case (1):
                    // Running starts only once the body is stable, at animator speed 3.
                    if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
                    {
                        headAnimator.CrossFade("HeadIdle", 0.2f);
                        runInit(0.5f, 3);
                        subState = 2;
                    }
                    break;
                case (2):
                    // This is a 3D distance, unlike the 2D distances in the other states. Under 9
                    // units the jump sequence begins.
                    distanceToTarget = Vector3.Distance(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                    if (distanceToTarget < 9)
                    {
                        subState = 3;
                    }
                    break;

                case (3):
                    // Play switches to the crouch clip at once, without a crossfade, and the next
                    // frame starts waiting for the ground.
                    legsAnimator.Play("LegsJumpPrepare");
                    subState = 4;
                    break;

                case (4):
                    // The spine is pushed down by 50 every frame until the raycast, cast up to 50
                    // units on groundLayer, finds ground closer than 0.65.
                    lowerSpineRigidBody.AddForce(new Vector3(0f, -50f, 0f));
                    if (Physics.Raycast(getHeightReferencePos(), Vector3.down, out hit, 50, groundLayer) && hit.distance < 0.65f)
                    {
                        activityMode = ActivityMode.ATTACK;
                        legsAnimator.Play("LegsJump");
                        armsAnimator.CrossFade("ArmsReachOut", 0.2f);
                        headAnimator.CrossFade("HeadJumpLook", 0.2f);
                        timeInState = 0;
                        subState = 5;
                    }
                    break;
                case (5):
                    // Timeline: for 0 to 0.2 s the upper spine is pulled toward the target with
                    // force 200, and for 0 to 1 s both forearms with 50. After 2.5 s the body goes
                    // idle and subState 1 restarts the run once stable.
                    timeInState += Time.deltaTime;

                    if (timeInState < 0.2f)
                    {
                        // Vector3.Normalize returns zero for a very short vector, so no pull is
                        // applied when already at the target.
                        upperSpineRigidBody.AddForce(Vector3.Normalize(motionTarget.transform.position - upperSpineRigidBody.transform.position) * 200);
                    }

                    if (timeInState < 1f)
                    {
                        lowerArm1.AddForce(Vector3.Normalize(motionTarget.transform.position - lowerArm1.transform.position) * 50);
                        lowerArm2.AddForce(Vector3.Normalize(motionTarget.transform.position - lowerArm2.transform.position) * 50);
                    }

                    if (timeInState > 2.5f)
                    {
                        idleInit(0.5f);
                        subState = 1;
                    }
                    break;
            }

            // The switch has no case 100, so after detonation every step is skipped while the
            // enemy remains. The check also stops the limbs breaking and the explosion firing
            // again.
            if (subState != 100 && (hook1.isPiercing() || hook2.isPiercing()))
            {
                jointStrengthControl.breakAllLimbs();
                explosionObject.SetActive(true);
                subState = 100;
            }
        }
        else
        {
            // This also leaves subState 100 if the enemy disappears after a hook has pierced.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    protected override void processEscape()
    {
        
    }

    protected override void processForcedRunToDestinationState()
    {
        // 1 waits for stability, then runs. 2 switches to walking within 2 units on the same
        // floor. 3 finishes within 0.5 units on the same floor or after 5 s of walking.
        switch (subState)
        {
            //init before running
            case 1:
                if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
                {
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    runInit(0.5f, 3f);
                    subState = 2;
                }
                break;

            //running
            case 2:
                float distanceSimple = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                if (distanceSimple < 2 && sameFloor(motionTarget.transform.position, 0f, 2))
                {
                    walkInit(0.5f,1.5f);
                    timeWalking = 0;
                    subState = 3;
                }
                break;

            //finish
            case 3:
                float distanceToMotionTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                timeWalking += Time.deltaTime;
                // The 5 s limit ends the forced run even if the 0.5 unit distance is never
                // reached.
                if ((distanceToMotionTarget < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2)) || timeWalking > 5f)
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
                break;
        }
    }

    
    protected override void processForcedWalkToDestinationState()
    {
        switch (subState)
        {
            case 1:
                if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
                {
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    walkInit(0.5f, 1.5f);
                    timeWalkingInVicinity = 0;
                    subState = 2;
                }
                break;

            case 2:
                // This local hides the fight-mode field of the same name.
                float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                if (distanceToTarget < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2))
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
                else if (distanceToTarget < 5f && sameFloor(motionTarget.transform.position, 0f, 2)) timeWalkingInVicinity += Time.deltaTime;


                // This timeout counts only time spent in the vicinity. A body that never gets
                // within 5 units on the same floor keeps walking.
                if (timeWalkingInVicinity > 6f)
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
                break;
        }
    }

    /// <summary>
    /// Resets both animator speeds to 1, since walkInit and runInit change them. crossPhade is the
    /// CrossFade transition duration.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    /// <summary>
    /// Arms keep the idle clip while the legs walk. Both animators play at walkSpeed, which is 1.5
    /// in every caller.
    /// </summary>
    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    /// <summary>
    /// Same as walkInit with the run clip. Every caller passes 3 as the speed.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("LegsRun", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }
        
    protected override float heightConsideredOffGround()
    {
        // Scales with the props scale: for example, scale 2 gives 6.
        return 3 * getPropsOverride().getScale();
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
        return 30f;
    }

    public override int getPrefabIndex()
    {
        return 26;
    }
}
