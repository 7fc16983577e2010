/*
 * Runs the AI and movement forces for a bladed primate built on the Primates base. The
 * process*State overrides form the AI: mode picks the state, and subState is a phase counter
 * inside it that each state resets to 1 when it hands over to another mode. The *Init helpers
 * record activityMode and start the leg and arm animations. The
 * processIdling/Walking/Running/Attacking overrides apply balancing and steering forces with
 * per-activity strengths. Idle and search switch to FIGHT as soon as an enemy is found. Fight
 * closes in, strikes with alternating arms and grabs while the left hook is piercing.
 */
using UnityEngine;
using static AIMovement;

public class Wolverilla : Primates
{
    public WolverillaJointStrengthControl jointStrengthControl;

    public Animator blades1;
    public Animator blades2;

    public ClawHook leftHook;
    public Transform leftPullPos;
    public Transform rightPullPos;

    public Rigidbody leftArm;
    public Rigidbody rightArm;

    public GameObject armStrengthCollider1;
    public GameObject armStrengthCollider2;
    public GameObject armStrengthCollider3;
    public GameObject armStrengthCollider4;

    /// <summary>
    /// Static, so one count is shared by every Wolverilla and changed only through
    /// increaseAliveCount and decreaseAliveCount.
    /// </summary>
    private static int aliveCount;
    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;
    private float timeWalking;
    /// <summary>
    /// Fight-state distance to the target. The walking states use locals of the same name instead.
    /// </summary>
    private float distanceToTarget;

    /// <summary>
    /// Time.timeSinceLevelLoad after which the next attack animation may start.
    /// </summary>
    private float nextTimeToPunch;
    /// <summary>
    /// Flipped after every attack, so strikes alternate between the arms.
    /// </summary>
    private bool lastPunchRight = false;

    /// <summary>
    /// Seconds the forced walk has spent within 5 units of its destination. It is used to give up
    /// when the exact point cannot be reached.
    /// </summary>
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
        // Caps the spine bodies' spin at 15 radians per second. The arm colliders start off and
        // are enabled only during the grab.
        upperSpineRigidBody.maxAngularVelocity = 15f;
        lowerSpineRigidBody.maxAngularVelocity = 15f;
        turnOffArmStrength();
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balancing forces apply only while both stability checks pass at 0.4. checkBalance runs
        // on every call either way.
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(600, 10);
        }
        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 2500, 7, 0f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(600, 10);
            direction(200, 4f);
        }
        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 2500, 7, 0f);
    }

    /// <summary>
    /// Running uses stronger balancing and steering than walking and adds run forces, all gated by
    /// the same stability check.
    /// </summary>
    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(900, 10);
            direction(400, 7);
            applyRunForces(400, 250, 4);
        }
        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 2500, 7, 0f);
    }

    protected override void processAttacking()
    {
        // Attacking uses 0.6 thresholds, both in the gate and in checkBalance, and the strongest
        // balancing force (1000).
        if (isSidewaysDirectionStable(0.6f) && isFrontDirectionStable(0.6f))
        {
            balancing(1000, 10);
            direction(400, 7);
        }
        checkBalance(0.6f, 0.6f, 0.2f, 0.2f, 2500, 7, 0f);
    }

    protected override void processIdleState()
    {
        // Phase 1 runs once on entry: idle animations, blades hidden, arm colliders off. It then
        // moves to phase 2, where only the checks below run.
        if (subState == 1) // Enters state
        {
            idleInit(0.5f);
            hideBlades();
            turnOffArmStrength();
            subState = 2;
        }

        // Checked every frame after the phase logic. subState is reset to 1 so that the fight
        // state starts from its entry phase.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1; // Go to Enters state
            mode = AIMode.FIGHT;
        }
        //Turns head
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // The next head turn is 2 to 4 seconds away. The integer Range(0, 5) excludes 5, so
            // chance is 0 to 4 and picks one of five clips evenly.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
            int chance = UnityEngine.Random.Range(0, 5);
            if (chance == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (chance == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (chance == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            }
            else if (chance == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (chance == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // Phases cycle 1 → 4 → 2 → 3 → 4 → 2 …: wait, pick a point, walk there, wait again.
        if (subState == 1) // Enter state
        {
            idleInit(0.5f);
            hideBlades();
            turnOffArmStrength();
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
            // Phase 4 starts only the wait. The first point is picked when that wait, set just
            // above to 1 to 3 seconds, runs out.
            subState = 4; // Sets substate so it will try to set new target right away
        }
        else if (subState == 2) // Sets new target and inits walk
        {
            // Picks a point 2.5 to 4 units along the flattened right axis and 2.5 to 4 along the
            // flattened forward axis, each with a random sign. Example: right (1,0,0) × 3 × −1 and
            // forward (0,0,1) × 2.6 × +1 gives an offset of (−3, 0, 2.6). The flattened axes are
            // not renormalised, so a tilted spine gives a shorter step.
            motionTarget.transform.position =
                lowerSpineRigidBody.transform.position
                    + new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z)
                        * UnityEngine.Random.Range(2.5f, 4f) * Util.negOrPos()
                    + new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z)
                        * UnityEngine.Random.Range(2.5f, 4f) * Util.negOrPos();
            walkInit(0.5f, 1.5f);
            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3) // Moving towards target
        {
            float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // A walk ends on arrival within 0.5 units or after 10 seconds, so an unreachable point
            // cannot stall the search.
            if (distanceToTarget < 0.5f || timeWalking > 10f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 6f);
                subState = 4; // Sets substate so it will go to idle state
            }
        }
        else if (subState == 4) // Waiting before starting new search iteration
        {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }

        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1; // Go to Enter state
            mode = AIMode.FIGHT;
        }

        //Turns head
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // The float overload gives 1 to 2.5 seconds, so the head moves more often while
            // searching than while idle.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1, 2.5f);
            int chance = UnityEngine.Random.Range(0, 5);
            if (chance == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (chance == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (chance == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            }
            else if (chance == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (chance == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    protected override void processFightState()
    {
        // The target is refreshed every frame to the closest enemy's damage point, before any
        // phase runs.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            // The 2D distance is measured from the enemy searcher, not from the spine.
            distanceToTarget = Util.getDistance2D(enemySearcher.transform.position, motionTarget.transform.position);

            if (subState == 1) // State for entering the fight
            {
                // Entry phase: run at animator speed 4, show both blades and face forward. It runs
                // again whenever the target gets away.
                runInit(0.2f, 4f);
                turnOffArmStrength();
                blades1.Play("Show");
                blades2.Play("Show");
                headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
                subState = 2;
            }
            else if (subState == 2) // State for running towards target
            {
                // The attack starts within 2.5 units and only when the target passes sameFloor.
                if (distanceToTarget < 2.5f && sameFloor(motionTarget.transform.position, 2, 2))
                {
                    attackInit(0.2f, 2f);
                    subState = 3;
                }
            }
            else if (subState == 3) // State for casting rope and punching
            {
                direction(1500, 10);
                // A new attack starts at most every 0.3 seconds.
                if (Time.timeSinceLevelLoad > nextTimeToPunch)
                {
                    nextTimeToPunch = Time.timeSinceLevelLoad + 0.3f;
                    int attackNumber;
                    // The target's height below the searcher picks the attack range. Above −0.6
                    // gives 1–4, down to −1.2 gives 3–5, and lower gives 5–6. Upper bounds are
                    // exclusive. Example: a target 0.9 below gives 3, 4 or 5.
                    if (motionTarget.transform.position.y > enemySearcher.transform.position.y - 0.6f)
                    {
                        attackNumber = UnityEngine.Random.Range(1, 5); // punches height
                    }
                    else if (motionTarget.transform.position.y > enemySearcher.transform.position.y - 1.2)
                    {
                        attackNumber = UnityEngine.Random.Range(3, 6); // slash height
                    }
                    else
                    {
                        attackNumber = UnityEngine.Random.Range(5, 7); // low punches height
                    }
                    // When the last strike was right, the left-arm clip plays now, and the other
                    // way round.
                    if (lastPunchRight)
                    {
                        if (attackNumber == 1)
                        {
                            armsAnimator.Play("ArmsAttackL1");
                        }
                        else if (attackNumber == 2)
                        {
                            armsAnimator.Play("ArmsAttackL2");
                        }
                        else if (attackNumber == 3)
                        {
                            armsAnimator.Play("ArmsAttackL3");
                        }
                        else if (attackNumber == 4)
                        {
                            armsAnimator.Play("ArmsAttackL4");
                        }
                        else if (attackNumber == 5)
                        {
                            armsAnimator.Play("ArmsAttackL5");
                        }
                        else if (attackNumber == 6)
                        {
                            armsAnimator.Play("ArmsAttackL6");
                        }
                    }
                    else
                    {
                        if (attackNumber == 1)
                        {
                            armsAnimator.Play("ArmsAttackR1");
                        }
                        else if (attackNumber == 2)
                        {
                            armsAnimator.Play("ArmsAttackR2");
                        }
                        else if (attackNumber == 3)
                        {
                            armsAnimator.Play("ArmsAttackR3");
                        }
                        else if (attackNumber == 4)
                        {
                            armsAnimator.Play("ArmsAttackR4");
                        }
                        else if (attackNumber == 5)
                        {
                            armsAnimator.Play("ArmsAttackR5");
                        }
                        else if (attackNumber == 6)
                        {
                            armsAnimator.Play("ArmsAttackR6");
                        }
                    }
                    lastPunchRight = !lastPunchRight;
                }
                // After the flip, lastPunchRight tells which arm's clip is playing. That arm is
                // pushed with 1500 toward the target, but only between 20% and 80% of the current
                // arms clip on layer 0.
                if (isSidewaysDirectionStable(0.6f) && isFrontDirectionStable(0.6f))
                {
                    if (lastPunchRight)
                    {
                        if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.2f
                            && armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.8f)
                        {
                            rightArm.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - rightPullPos.position) * 1500, rightPullPos.position);
                        }
                    }
                    else
                    {
                        if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.2f
                            && armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.8f)
                        {
                            leftArm.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - leftPullPos.position) * 1500, leftPullPos.position);
                        }
                    }
                }

                // While the left hook is piercing, the grab clip is played and the arm colliders
                // are enabled.
                if (leftHook.isPiercing())
                {
                    // State for grab attack from left hook
                    armsAnimator.Play("ArmsGrabAttackLeft");
                    turnOnArmStrength();
                    subState = 4;
                }

                // Leaving takes more than 3.5 units against 2.5 to engage, so small movements do
                // not flip between running and attacking.
                if (distanceToTarget > 3.5f || !sameFloor(motionTarget.transform.position, 2, 2))
                {
                    subState = 1; // Back to running towards target
                }
            }
            else if (subState == 4) // State for grabbing ability to get rid of player
            {
                // The grab lasts exactly as long as the hook pierces. Then the colliders go off
                // and attacks resume.
                if (!leftHook.isPiercing())
                {
                    turnOffArmStrength();
                    subState = 3; // Back to casting rope and punching
                }
            }
        }
        else
        {
            // With no enemy left, the AI returns to defaultIdleState with subState ready for the
            // next fight entry.
            subState = 1; // Go to enter fight
            mode = defaultIdleState;
        }
    }

    private void hideBlades()
    {
        // Only blades1's state is checked, and both animators are hidden together.
        if (blades1.GetCurrentAnimatorStateInfo(0).IsName("Show"))
        {
            blades1.Play("Hide");
            blades2.Play("Hide");
        }
    }

    private void turnOnArmStrength()
    {
        armStrengthCollider1.SetActive(true);
        armStrengthCollider2.SetActive(true);
        armStrengthCollider3.SetActive(true);
        armStrengthCollider4.SetActive(true);
    }

    private void turnOffArmStrength()
    {
        armStrengthCollider1.SetActive(false);
        armStrengthCollider2.SetActive(false);
        armStrengthCollider3.SetActive(false);
        armStrengthCollider4.SetActive(false);
    }

    protected override void processForcedRunToDestinationState()
    {
        // Phases: wait until stable, run until within 2 units on the same floor, walk until within
        // 0.5 units or 5 seconds, then return to defaultIdleState.
        if (subState == 1) // Turning side towards target
        {
            if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                runInit(0.5f, 4f);
                hideBlades();
                turnOffArmStrength();
                subState = 2;
            }
        }
        else if (subState == 2) // Running towards target
        {
            if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 2 &&
                sameFloor(motionTarget.transform.position, 0f, 2))
            {
                walkInit(0.5f, 1.5f);
                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3) // Moving towards target
        {
            float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            if ((distanceToTarget < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2))
                || timeWalking > 5f)
            {
                subState = 1; // Go to Enter state
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState()
    {
        // Waits for stability, then walks until within 0.5 units on the same floor. It also gives
        // up after 6 seconds in total spent within 5 units.
        if (subState == 1) // Turning side towards target
        {
            if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                walkInit(0.5f, 1.5f);
                hideBlades();
                turnOffArmStrength();
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        }
        else if (subState == 2) // Moving towards target
        {
            float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            if (distanceToTarget < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2))
            {
                subState = 1; // Go to Enter state
                mode = defaultIdleState;
            }
            else if (distanceToTarget < 5f && sameFloor(motionTarget.transform.position, 0f, 2))
            {
                timeWalkingInVicinity += Time.deltaTime;
            }
            if (timeWalkingInVicinity > 6f)
            {
                subState = 1; // Go to Enter state
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Resets both animators to speed 1, because walk and run change it.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsWalk", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("LegsRun", crossPhade);
        armsAnimator.CrossFade("ArmsRun", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    private void attackInit(float crossPhade, float walkSpeed)
    {
        // The legs keep walking at walkSpeed while the arms stay at speed 1, so attack clips play
        // at their authored rate.
        activityMode = ActivityMode.ATTACK;
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsAttackStance", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = 1f;
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the props scale: at 2 this gives 7.
        return 3.5f * getPropsOverride().getScale();
    }

    void setLimbsSpeed(float speed) // For testing positions
    {
        // Applies one speed to both animators.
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
        return 35f;
    }

    public override int getPrefabIndex()
    {
        return 52;
    }
}
