/*
 * Runs an AI rider through the base class's mode state machine: pike fighting while mounted, and
 * on foot a rider that balances, walks, runs and plays strike animations. Every mode handler
 * branches on mounted. While mounted, the rider only steers the horse by forcing it to run or walk
 * to points. On foot, it drives its own leg and arm animators and balance forces. subState is the
 * step counter inside the current mode, and each switch of mode resets it to 1 so the new mode
 * starts at its entry step. Dismounting is one-way and can follow from damage, from leaving the
 * ground or from losing the seat joint.
 */
using System.Collections;
using UnityEngine;

public class Hussar : Humans {

    /// <summary>
    /// Only dismount changes this, and only from true to false.
    /// </summary>
    public bool mounted = true;

    public HussarJointStrengthControl jointStrengthControl;

    public GameObject teamMarking;

    public Transform horseMotionTarget;
    public BoxCollider horseInfoCollider;

    public AnimalPropsOverride horsePropsOverrideScript;

    public Horse horse;

    public GameObject pikePiercer;

    public DetachableWeapon helmet;

    public Pike pike;
    public Transform pikePullPosition;

    public ConfigurableJoint seatJoint;

    public Rigidbody rightArmRB;

    /// <summary>
    /// Static, so one count is shared by every Hussar instance and changed only by the two
    /// alive-count overrides.
    /// </summary>
    private static int aliveCount = 0;

    /// <summary>
    /// Absolute deadline in Time.timeSinceLevelLoad seconds, like nextTimeCanStrike and
    /// timeTillNextSearchMove.
    /// </summary>
    private float timeTillNextHeadMovement = 0;
    private float timeTillNextSearchMove = 0;
    private float timeWalking = 0;
    private float distanceToTarget;
    private float distanceToEnemy;
    private float timeInState = 0;

    private float nextTimeCanStrike = 0;

    /// <summary>
    /// Grows only while a forced walk is within 5 units of its target on the same floor.
    /// </summary>
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
        // The marking stays hidden while mounted, and dismount shows it again.
        teamMarking.SetActive(false);

        // Unity caps rigidbody angular velocity at 7 rad/s by default; raising the caps lets the
        // spine bodies turn much faster.
        upperSpineRigidBody.maxAngularVelocity = 50;
        lowerSpineRigidBody.maxAngularVelocity = 25;

        horse.pathFindingScript.setMainScript(pathFindingScript.getMainScript());

        horse.defaultIdleState = defaultIdleState;

        horse.forceStop();

        horse.setTeam(getTeam());

        // The horse gets the rider's props 0.1 s after start, and the pike piercer is only enabled
        // 0.2 s after start.
        StartCoroutine(initHorse(0.1f));

        StartCoroutine(enablePikePiercer(0.2f));
    }

    protected override void extraFixedUpdateProcessing() {
        if (mounted)
        {
            // A seat joint that was destroyed compares equal to null, so losing it while still
            // mounted dismounts the rider on the next physics step.
            if (seatJoint == null)
            {
                dismount();
            }
        }
    }

    private IEnumerator initHorse(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Copies the rider's AI mode, detection range, HP and damage multipliers and scale onto
        // the horse so both match.
        horsePropsOverrideScript.forceInit();

        horsePropsOverrideScript.setAIMode(getPropsOverride().getAIOverride());
        horsePropsOverrideScript.setMaxDetectionRange(getPropsOverride().getMaxDetectionRange());
        horsePropsOverrideScript.setHPMultiplier(getPropsOverride().getHPMultiplier());
        horsePropsOverrideScript.setDamageMultiplier(getPropsOverride().getDamageMultiplier());
        horsePropsOverrideScript.setScale(getPropsOverride().getScale());

        horse.pathFindingScript.setMainScript(pathFindingScript.getMainScript());

    }

    private IEnumerator enablePikePiercer(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        pikePiercer.SetActive(true);
    }

    protected override void processIdling()
    {
        // While mounted, no balance or movement forces are applied to the rider's body in any of
        // the three activity handlers.
        if (!mounted)
        {
            // Balancing runs only when both directions are within 0.3; checkBalance runs on every
            // on-foot frame either way.
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                balancing(50, 50, 10, 10);
            }

            checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 30);
        }
    }

    protected override void processWalking()
    {
        if (!mounted)
        {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                balancing(60, 60, 10, 10);
                direction(20, 5);
            }

            checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 30);
        }
    }

    protected override void processRunning()
    {
        if (!mounted)
        {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                balancing(80, 80, 10, 10);
                direction(20, 5);

                // Only running adds these forces on top of the balancing and direction calls that
                // walking also makes.
                applyRunForces(25, 50, 4.2f);
            }

            checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 30);
        }
    }

    protected override void processAttacking()
    {
    }

    protected override void processIdleState()
    {
        // Step 1 runs once to set the idle pose, then waits in step 2.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setJointNormalStrength();
            subState = 2;
        }

        // Any visible enemy switches to FIGHT at step 1, so the fight starts with its own entry
        // step.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);

            // The integer overload of Random.Range excludes its maximum, so r is 0 to 4 and each
            // of the five head clips is equally likely every 2–3 seconds.
            int r = Random.Range(0, 5);
            if (r == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (r == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (r == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (r == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (r == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // A mounted rider does not wander and uses the idle behaviour instead, which makes its own
        // enemy check.
        if (mounted)
        {
            processIdleState();
            return;
        }
        else
        {
            // On foot the steps cycle 1 → 4 → 2 → 3 → 4 → 2: a first pause of 0.5–3 s, then pick a
            // point, walk to it, and pause 2–4 s.
            if (subState == 1)
            {
                idleInit(0.5f);
                jointStrengthControl.setJointNormalStrength();
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(0.5f, 3);
                subState = 4;
            }
            else if (subState == 2)
            {
                // The right and forward axes are flattened by dropping y but not renormalized, so
                // on a tilted spine the offsets, 3–5 units each times Util.negOrPos(), come out
                // shorter.
                motionTarget.transform.position = lowerSpineRigidBody.transform.position
                    + new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * Random.Range(3f, 5f) * Util.negOrPos()
                    + new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * Random.Range(3f, 5f) * Util.negOrPos();
                walkInit(0.5f, 1.5f);
                timeWalking = 0;
                subState = 3;
            }
            else if (subState == 3)
            {
                float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

                timeWalking += Time.deltaTime;

                // The walk ends on arrival within 0.5 units or after 10 seconds, so an unreachable
                // point cannot hold the rider forever.
                if (distanceToTarget < 0.5f || timeWalking > 10)
                {
                    idleInit(0.5f);
                    timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
                    subState = 4;
                }
                
            }
            else if (subState == 4)
            {
                if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
                {
                    subState = 2;
                }
            }
        }

        // Only reached on foot, because the mounted branch returns after processIdleState has made
        // the same check.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);

            int r = Random.Range(0, 5);
            if (r == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (r == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (r == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (r == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (r == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            if (mounted)
            {
                distanceToEnemy = Util.getDistance2D(lowerSpineRigidBody.transform.position, enemySearcher.getClosestDamagePoint().transform.position);

                // The 14.5–15.5 band is a dead zone: at 15.0 neither branch runs and the current
                // arm pose and strength are kept, so a distance hovering near 15 does not flip the
                // pose every frame.
                if (distanceToEnemy > 15.5)
                {
                    // The clip is played only when not already active, which keeps it from
                    // restarting every frame.
                    if (!armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsIdleMounted"))
                    {
                        armsAnimator.Play("ArmsIdleMounted");
                    }

                    jointStrengthControl.setJointNormalStrength();
                }
                else if (distanceToEnemy < 14.5)
                {
                    if (!armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsPikeDown"))
                    {
                        armsAnimator.Play("ArmsPikeDown");
                    }

                    jointStrengthControl.setJointAttackStrength();

                    if (distanceToEnemy < 8)
                    {
                        // Within 8 units, a force of 50 at the pull point drags the right arm
                        // toward the target point chosen by mass.
                        rightArmRB.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - pikePullPosition.position) * 50, pikePullPosition.position);
                    }
                }

                // Mounted charge cycle: step 1 sends the horse at the enemy, step 2 tracks it
                // until within 7 units on the same floor, and step 3 rides past until near the far
                // point or 6 seconds pass.
                if (subState == 1)
                {
                    horse.forceAnimalToRunToDestination(enemySearcher.getClosestDamagePoint().transform.position);

                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    subState = 2;
                }
                else if (subState == 2)
                {
                    horseMotionTarget.position = enemySearcher.getClosestDamagePoint().transform.position;

                    if (distanceToEnemy < 7 && sameFloor(horseMotionTarget.position, 1, 3))
                    {
                        // The ride-past point lies 30 units beyond the enemy along the
                        // rider-to-enemy line and 6 units to the rider's left. For example, with
                        // the rider at the origin, the enemy at (0,0,10) and right = (1,0,0), it
                        // is (-6,0,40).
                        motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position
                        + Vector3.Normalize(enemySearcher.getClosestDamagePoint().transform.position - lowerSpineRigidBody.transform.position) * 30f
                            - lowerSpineRigidBody.transform.right * 6;

                        // The line toward the enemy is not flattened, so y is reset to the rider's
                        // height.
                        motionTarget.transform.position = new Vector3(motionTarget.transform.position.x, lowerSpineRigidBody.transform.position.y, motionTarget.transform.position.z);

                        horse.forceAnimalToRunToDestination(motionTarget.transform.position);

                        timeInState = 0;
                        subState = 3;
                    }
                }
                else if (subState == 3)
                {
                    distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

                    timeInState += Time.deltaTime;

                    // Either arriving within 5 units or 6 seconds in this step starts a new
                    // charge.
                    if (distanceToTarget < 5 || timeInState > 6)
                    {
                        subState = 1;
                    }
                }

            }
            else
            {
                // On foot the motion target follows the enemy's closest damage point every frame.
                motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

                distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

                // Steps on foot: 1 starts running, 2 runs until within 2 units, then walks, and 3
                // strikes. A gap between 2 and 3 units keeps the walk and strike state so that
                // small moves of the enemy do not restart the run.
                if (subState == 1)
                {
                    runInit(0.5f, 3.5f);

                    headAnimator.CrossFade("HeadIdle", 0.3f);

                    subState = 2;
                }
                else if (subState == 2)
                {
                    jointStrengthControl.setJointNormalStrength();

                    if (distanceToTarget < 2)
                    {
                        walkInit(0.5f, 2f);

                        subState = 3;
                    }
                }
                else if (subState == 3) {
                    jointStrengthControl.setJointAttackStrength();

                    if (Time.timeSinceLevelLoad > nextTimeCanStrike)
                    {
                        // Strikes start at least 1.05 s apart, each picking one of three clips
                        // with equal chance.
                        nextTimeCanStrike = Time.timeSinceLevelLoad + 1.05f;

                        int r = Random.Range(0, 3);
                        if (r == 0)
                        {
                            armsAnimator.Play("ArmsStrike1");
                        }
                        else if (r == 1)
                        {
                            armsAnimator.Play("ArmsStrike2");
                        }
                        else if (r == 2)
                        {
                            armsAnimator.Play("ArmsStrike3");
                        }
                    }

                    if (distanceToTarget > 3)
                    {
                        subState = 1;
                    }
                }
            }
        }
        else
        {
            if (mounted)
            {
                // With no enemy left, the horse is sent to a point 10 units along
                // forwardDirection() before the mode returns to the default idle state.
                horse.forceAnimalToRunToDestination(lowerSpineRigidBody.transform.position + forwardDirection() * 10);
            }

            subState = 1;
            mode = defaultIdleState;
        }
    }

    private Vector3 getTargetPoint()
    {
        // Enemies heavier than 300 are aimed at their closest damage point, and lighter ones at
        // their midpoint.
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

    }

    protected override void processForcedRunToDestinationState()
    {
        if (mounted)
        {
            // Mounted, the destination is passed to the horse once, and later frames in this mode
            // do nothing further for the rider.
            if (subState == 1)
            {
                horse.forceAnimalToRunToDestination(motionTarget.transform.position);
                subState = 2;
            }
        }
        else
        {
            if (subState == 1)
            {
                // The run waits until the body is stable in both directions, so a fallen rider
                // does not start running.
                if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
                {
                    headAnimator.CrossFade("HeadIdle", 0.3f);

                    jointStrengthControl.setJointNormalStrength();

                    runInit(0.5f, 3.5f);

                    subState = 2;
                }
            }
            else if (subState == 2)
            {
                float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position,
                    motionTarget.transform.position);

                // Within 3 units on the same floor the run slows to a walk for the final approach.
                if (distanceToTarget < 3 && sameFloor(motionTarget.transform.position, 0, 2))
                {
                    walkInit(0.5f, 1.5f);

                    timeWalking = 0;

                    subState = 3;
                }
            }
            else if (subState == 3)
            {
                float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

                timeWalking += Time.deltaTime;

                // The mode ends on arrival within 0.5 units on the same floor, or after 5 seconds
                // of walking if the exact point cannot be reached.
                if ((distanceToTarget < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) || timeWalking > 5)
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
            }
        }
    }

    protected override void processForcedWalkToDestinationState()
    {
        if (mounted)
        {
            if (subState == 1)
            {
                horse.forceAnimalToWalkToDestination(motionTarget.transform.position);
                subState = 2;
            }
        }
        else
        {
            if (subState == 1)
            {
                if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
                {
                    headAnimator.CrossFade("HeadIdle", 0.3f);

                    jointStrengthControl.setJointNormalStrength();

                    walkInit(0.5f, 1.5f);

                    timeWalkingInVicinity = 0;

                    subState = 2;
                }
            }
            else if (subState == 2)
            {
                float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position,
                    motionTarget.transform.position);

                if (distanceToTarget < 0.5f && sameFloor(motionTarget.transform.position, 0, 2))
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
                else if (distanceToTarget < 5 && sameFloor(motionTarget.transform.position, 0, 2))
                {
                    timeWalkingInVicinity += Time.deltaTime;
                }

                // The give-up timer counts only time spent near the target, so a long walk from
                // far away is never cut short by it.
                if (timeWalkingInVicinity > 6)
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
            }
        }
    }

    /// <summary>
    /// Animator speeds go back to 1 here because walkInit and runInit change the leg speed.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        if (mounted)
        {
            legsAnimator.CrossFade("LegsIdleMounted", crossPhade);
            armsAnimator.CrossFade("ArmsIdleMounted", crossPhade);
        }
        else
        {
            legsAnimator.CrossFade("LegsIdle", crossPhade);
            armsAnimator.CrossFade("ArmsIdle", crossPhade);
        }
        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = 1;
    }

    /// <summary>
    /// Running reuses the LegsWalk clip at a higher speed: runInit(0.5f, 3.5f) plays it at 3.5
    /// against 1.5 for a normal walk.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = 1;
    }

    protected override void turnOffAIExtra()
    {
        horse.turnOffAI();
    }

    protected override void turnOnAIExtra()
    {
        horse.turnOnAI();
    }

    public void dismount()
    {
        // The guard makes repeat calls harmless. Because mounted is cleared before the seat joint
        // is destroyed, the fixed-update check cannot call dismount again.
        if (mounted)
        {
            mounted = false;
            horse.mounted = false;

            teamMarking.SetActive(true);

            subState = 1;

            if (horseInfoCollider != null)
            {
                horseInfoCollider.enabled = true;
                horseMotionTarget.position = horseInfoCollider.transform.position;
            }

            // The helmet comes off on roughly half of all dismounts.
            if (Random.Range(0f, 1f) > 0.5f)
            {
                helmet.detach();
            }

            if (pike != null)
            {
                pike.detach();
            }

            if (seatJoint != null)
            {
                Destroy(seatJoint);
            }
        }
    }

    protected override float heightConsideredOffGround()
    {
        // Example: with scale 1.5 the threshold is 6 while mounted and 4.5 on foot.
        if (mounted)
        {
            return 4 * getPropsOverride().getScale();
        }
        else
        {
            return 3 * getPropsOverride().getScale();
        }
    }

    protected override void offTheGroundExtraProcessing()
    {
        // Leaving the ground always unseats the rider and briefly weakens the limbs.
        dismount();
        getJointStrengthControl().breakLimbsTemporarily();
        maxFallSpeed = 0;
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
        return 20;
    }

    public override int getPrefabIndex()
    {
        return 69;
    }
}
