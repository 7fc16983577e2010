/*
 * Drives a physics-ragdoll gorilla through an AI state machine of idle, enemy search, fight and
 * forced move-to-destination states. Each state handler reads `subState`, where 1 is always the
 * init step, and sets leg, arm and head animators plus `activityMode`. The per-gait handlers
 * (`processIdling`, `processWalking`, `processRunning`) then add balancing and steering forces
 * only while the body is upright. A handler that sees an enemy or finishes its task sets `mode`
 * and resets `subState` to 1, so the next handler starts from its init branch. A static alive
 * count shared by all gorillas is passed to the audio class so sound periods scale with the
 * population.
 */
using System;
using UnityEngine;
using Math = System.Math;

public class KnockoutArtistGorilla : Primates
{
    public KnockoutArtistGorillaAudio gorillaAudio;
    public KnockoutArtistGorillaJointStrengthControl jointStrengthControl;

    /// <summary>
    /// Static, so every gorilla instance shares one count; each change is passed to
    /// `KnockoutArtistGorillaAudio.updatePeriodTimes`.
    /// </summary>
    private static int aliveCount = 0;

    /// <summary>
    /// An absolute time on the `Time.timeSinceLevelLoad` clock. The idle and search states share
    /// it, so switching between them keeps the pending head-turn schedule.
    /// </summary>
    private float timeTillNextHeadMovement = 0f;
    private float timeTillNextSearchMove = 0f;
    private float timeWalking = 0;

    /// <summary>
    /// Height tier (0 to 3) of the punch-prepare arm pose last cross-faded to. Tracking it means
    /// the cross-fade is issued once per tier change rather than every frame.
    /// </summary>
    private int punchingPose = 0;
    /// <summary>
    /// Punch cooldown on the `Time.timeSinceLevelLoad` clock. A value of 0 means a punch may start
    /// as soon as the other conditions hold.
    /// </summary>
    private float nextTimeCanPunch = 0f;

    /// <summary>
    /// Counts only time spent within 5 units of the target on the same floor, not the whole walk.
    /// </summary>
    private float timeWalkingInVicinity = 0f;

    protected override void extraStartProcessing()
    {
        // Unity's default angular velocity cap is 7 rad/s. Raising it lets large torques, such as
        // the one applied while punching, actually spin the spine bodies.
        upperSpineRigidBody.maxAngularVelocity = 250f;
        lowerSpineRigidBody.maxAngularVelocity = 250f;
    }

    protected override void extraFixedUpdateProcessing()
    {

    }

    protected override void processIdling()
    {
        // Balancing torque is applied only while both axes are within the 0.5 tolerance.
        // `checkBalance` below runs every frame regardless, even when the body is tipping.
        if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
        {
            balancing(1000f, 5f);
        }

        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 1000f, 7f, 0f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
        {
            balancing(1000f, 5f);
            // Walking adds steering toward the target on top of balancing. Running uses stronger
            // steering values plus run forces.
            direction(400f, 5f);
        }

        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 1000f, 7f, 0f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
        {
            balancing(1000f, 5f);
            direction(500f, 10f);
            applyRunForces(350f, 150f, 4f);
        }

        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 1000f, 7f, 0f);
    }

    protected override void processIdleState()
    {
        // `subState` 1 runs the idle animation setup once, then moves to 2, where only the checks
        // below run.
        if (subState == 1)
        {
            idleInit(0.5f);
            subState = 2;
        }

        // Spotting an enemy aims `motionTarget` at the enemy's closest damage point and hands over
        // to the fight state, starting at its init step.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 6f);
            // The integer form of `Random.Range` excludes its upper bound, so `choose` is 0 to 4
            // and each of the five head clips is reachable.
            int choose = UnityEngine.Random.Range(0, 5);

            if (choose == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (choose == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (choose == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            }
            else if (choose == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (choose == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        if (subState == 1)
        {
            // The head turns twice as fast while searching. It is reset to 1 when an enemy is
            // found, since the fight state does not reset it.
            headAnimator.speed = 2f;

            idleInit(0.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);

            // After setup the state goes to 4, a wait of 1 to 3 seconds, before the first random
            // walk in state 2.
            subState = 4;
        }
        else if (subState == 2)
        {
            // Picks a random point on the ground plane: the body's right and forward axes are
            // flattened to y = 0 and each is scaled by 2 to 4 units and `Util.negOrPos()`.
            motionTarget.transform.position = lowerSpineRigidBody.transform.position +
                new Vector3(lowerSpineRigidBody.transform.right.x, 0f, lowerSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(2f, 4f) * Util.negOrPos() +
                new Vector3(lowerSpineRigidBody.transform.forward.x, 0f, lowerSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(2f, 4f) * Util.negOrPos();
            
            walkInit(0.5f, 1.5f);
            timeWalking = 0f;

            subState = 3;
        }
        else if (subState == 3)
        {
            float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // The 10 second limit ends a walk whose target can't be reached, then waits 3 to 6
            // seconds before picking a new point.
            if (distanceToTarget < 0.5f || timeWalking > 10f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 6f);

                subState = 4;
            }
            else if (distanceToTarget < 2f)
            {
                // Slows the gait on approach: speed = distance/4 + 1. At 2 units this gives 1.5,
                // the same as `walkInit`'s speed, so there is no jump; at 1 unit it gives 1.25.
                setLimbsSpeed(distanceToTarget / 4f + 1f);
            }
        }
        else if (subState == 4)
        {
            // Wait state; once the timer passes, state 2 picks the next random walk target.
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }

        // This check runs after the `subState` branch in the same call, so it overrides whatever
        // that branch just set.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            headAnimator.speed = 1f;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 2.5f);
            int choose = UnityEngine.Random.Range(0, 5);

            if (choose == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (choose == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (choose == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            }
            else if (choose == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (choose == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    protected override void processFightState()
    {
        if (subState == 1)
        {
            runInitAttack(0.5f, 3f);
            // Cross-fades on layer 0 starting at normalized time 0, so the head clip restarts from
            // its beginning.
            headAnimator.CrossFade("HeadLeft2", 0.2f, 0, 0f);

            // 0 matches the `HandsPrepareForPunch` pose that `runInitAttack` just set, so tier 0
            // doesn't cross-fade again.
            punchingPose = 0;

            subState = 2;
        }
        else if (subState == 2)
        {
            if (enemySearcher.getClosestEnemy() != null)
            {
                motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
                // Measured from the `enemySearcher` transform, not the spine, so reach is judged
                // from the searcher's position.
                float distFromMotionTarget = Util.getDistance2D(enemySearcher.transform.position, motionTarget.transform.position);

                // Changing arm pose mid-punch would cut the punch clip, so the prepare pose only
                // follows height while no punch is playing.
                if (!isPunching())
                {
                    // Tiers use how far the searcher sits above the target. For example, 1.0 above
                    // is over 0.9 but not 1.2, so tier 2 and `HandsPrepareForPunchLow2`.
                    if (enemySearcher.transform.position.y > motionTarget.transform.position.y + 1.2f)
                    {
                        if (punchingPose != 3)
                        {
                            punchingPose = 3;
                            armsAnimator.CrossFade("HandsPrepareForPunchLow3", 0.5f);
                        }
                    }
                    else if (enemySearcher.transform.position.y > motionTarget.transform.position.y + 0.9f)
                    {
                        if (punchingPose != 2)
                        {
                            punchingPose = 2;
                            armsAnimator.CrossFade("HandsPrepareForPunchLow2", 0.5f);
                        }
                    }
                    else if (enemySearcher.transform.position.y > motionTarget.transform.position.y + 0.6f)
                    {
                        if (punchingPose != 1)
                        {
                            punchingPose = 1;
                            armsAnimator.CrossFade("HandsPrepareForPunchLow", 0.5f);
                        }
                    }
                    else
                    {
                        if (punchingPose != 0)
                        {
                            punchingPose = 0;
                            armsAnimator.CrossFade("HandsPrepareForPunch", 0.5f);
                        }
                    }
                }

                // A punch needs all of: within 1 unit horizontally, same floor, the cooldown
                // elapsed, and an upright body within the tighter 0.3 tolerance.
                if (distFromMotionTarget < 1f && sameFloor(motionTarget.transform.position, 2.5f, 2f) && Time.timeSinceLevelLoad > nextTimeCanPunch && isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
                {
                    nextTimeCanPunch = Time.timeSinceLevelLoad + 4f;

                    // The punch tiers repeat the prepare tiers, with one extra band above 1.5 for
                    // targets too low to punch.
                    if (enemySearcher.transform.position.y > motionTarget.transform.position.y + 1.5f)
                    {
                        // Too low to punch: the cooldown is cleared so punching is re-checked next
                        // frame, and the kick below handles this case.
                        nextTimeCanPunch = 0f;
                    }
                    else if (enemySearcher.transform.position.y > motionTarget.transform.position.y + 1.2f)
                    {
                        armsAnimator.Play("HandsPunchLow3");
                    }
                    else if (enemySearcher.transform.position.y > motionTarget.transform.position.y + 0.9f)
                    {
                        armsAnimator.Play("HandsPunchLow2");
                    }
                    else if (enemySearcher.transform.position.y > motionTarget.transform.position.y + 0.6f)
                    {
                        armsAnimator.Play("HandsPunchLow");
                    }
                    else
                    {
                        armsAnimator.Play("HandsPunch");
                    }
                }

                // A kick needs the target over 1.5 below, within 0.7 horizontally and on the same
                // floor. Using `Play` rather than `CrossFade` starts the kick at once.
                if (enemySearcher.transform.position.y > motionTarget.transform.position.y + 1.5f &&
                    distFromMotionTarget < 0.7f && sameFloor(motionTarget.transform.position, 2f, 2f))
                {
                    legsAnimator.Play("LegsKick");
                }
                else if (distFromMotionTarget > 1f)
                {
                    // Once out of kick range, legs leave the kick clip for walking. The check
                    // prevents restarting a walk clip that is already playing.
                    if (legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("LegsKick"))
                    {
                        legsAnimator.Play("LegsWalk");
                    }
                }

                if (isPunching())
                {
                    balancing(1000f, 5f);
                    // During a punch, a fixed torque of -5000 around the lower spine's local y
                    // axis twists the body into the blow, with balancing applied alongside.
                    lowerSpineRigidBody.AddRelativeTorque(new Vector3(0f, -5000f, 0f));
                }
            }
            else
            {
                // The enemy is gone: return to the default idle mode, starting at its init step.
                subState = 1;
                mode = defaultIdleState;
            }
        }

        // Runs every fight frame, including the frame the enemy is lost.
        gorillaAudio.processAttackSounds();
    }

    /// <summary>
    /// True while layer 0 of the arm animator is in any of the four punch clips. The height tier
    /// and the cooldown both depend on this.
    /// </summary>
    private bool isPunching()
    {
        return armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("HandsPunch") ||
            armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("HandsPunchLow") ||
            armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("HandsPunchLow2") ||
            armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("HandsPunchLow3");
    }

    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);

                // The run starts only once the body is upright. Until then the state stays at 1
                // and retries each frame.
                runInit(0.5f, 3f);
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            // Within 2 units on the same floor, the gait drops from running (speed 3) to walking
            // (1.5) for the final approach.
            if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 2f &&
                sameFloor(motionTarget.transform.position, 0f, 2f))
            {
                walkInit(0.5f, 1.5f);
                timeWalking = 0f;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // Arrival needs 0.5 units on the same floor. A 5 second walking limit ends the task
            // even if the target is never reached.
            if ((distanceToTarget < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f)) || timeWalking > 5f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);

                walkInit(0.5f, 1.5f);
                timeWalkingInVicinity = 0f;
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            // Arrival and the 5 unit vicinity both require the same floor, so time spent near the
            // target on another floor isn't counted.
            if (distanceToTarget < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (distanceToTarget < 5f && sameFloor(motionTarget.transform.position, 0f, 2f))
            {
                timeWalkingInVicinity += Time.deltaTime;
            }

            // After 6 seconds in total near the target without arriving, the forced walk is
            // abandoned.
            if (timeWalkingInVicinity > 6f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Each init helper sets `activityMode`, which selects which gait handler applies forces, and
    /// cross-fades legs and arms together at the same speed.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;

        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("HandsIdle", crossPhade);

        legsAnimator.speed = 1f;
        armsAnimator.speed = 1f;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;

        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("HandsWalk", crossPhade);

        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;

        // Running reuses the walk clips. Only the higher animator speed and the RUN activity mode
        // make it a run.
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("HandsWalk", crossPhade);

        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    private void runInitAttack(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;

        legsAnimator.CrossFade("LegsWalk", crossPhade);
        // Same as `runInit`, except the arms go straight to the tier-0 punch-prepare pose.
        armsAnimator.CrossFade("HandsPrepareForPunch", crossPhade);

        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the props' scale, for example 3 × 2 = 6 for a gorilla scaled by 2.
        return 3f * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed)
    {
        legsAnimator.speed = speed;
        armsAnimator.speed = speed;
    }

    public override void increaseAliveCount()
    {
        // Increment and decrement each pass the new total on, so the shared sound periods always
        // reflect the current count.
        aliveCount++;

        KnockoutArtistGorillaAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;

        KnockoutArtistGorillaAudio.updatePeriodTimes(aliveCount);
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
        return 14;
    }
}
