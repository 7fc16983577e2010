/*
 * Runs a physics-driven melee fighter through a state machine whose current state is held in the
 * inherited mode and subState fields. Each processXState method advances its own numbered
 * sub-steps and, when it leaves, sets subState back to 1 so the next state starts at its setup
 * step. Setup steps call idleInit, walkInit or runInit to set activityMode and matching leg and
 * arm clips. processIdling, processWalking and processRunning hold the balance and force calls for
 * each of those activities. Idle and search hand over to FIGHT as soon as enemySearcher reports an
 * enemy; fight runs in, walks close, then slashes until no enemy is left.
 */
using System;
using UnityEngine;

public class CrixusTheGaul : Humans
{

    /// <summary>
    /// Switched between normal and attack drive strengths by the state methods, and handed to the
    /// base class through getJointStrengthControl.
    /// </summary>
    public CrixusTheGaulJointStrengthControl jointStrengthControl;

    /// <summary>
    /// Static, so one count is shared by every instance of this class; it is changed only by
    /// increaseAliveCount and decreaseAliveCount.
    /// </summary>
    private static int aliveCount = 0;

    //---------------------------------
    // VARIABLES
    //---------------------------------

    private float timeTillNextHeadMovement = 0f;
    /// <summary>
    /// Time at which the search state's wait step (subState 4) ends and a new wander point is
    /// picked.
    /// </summary>
    private float timeTillNextSearchMove = 0f;

    /// <summary>
    /// Seconds spent on the current walk, reset when each walk starts; it caps a search walk at 10
    /// s and the final walk of a forced run at 5 s.
    /// </summary>
    private float timeWalking = 0f;

    /// <summary>
    /// Full 3D distance to motionTarget, recomputed in fight sub-steps 2 and 3.
    /// </summary>
    private float distanceToTarget;

    /// <summary>
    /// nextTimeToSlash is the cooldown end; slashTime counts seconds since the last slash began;
    /// slashType is the roll for that slash.
    /// </summary>
    private float nextTimeToSlash = 0f;
    private float slashTime = 0f;
    private int slashType;

    /// <summary>
    /// Time spent within 5 units of a forced-walk destination on the same floor. It is reset only
    /// when a forced walk starts.
    /// </summary>
    private float timeWalkingInVicinity = 0f;

    //---------------------------------
    // OVERRIDE FUNCTIONS
    //---------------------------------

    protected override void extraStartProcessing()
    {
        // Raises Unity's default angular velocity cap so the spine bodies can turn fast, such as
        // the spin torque used by the fourth slash.
        upperSpineRigidBody.maxAngularVelocity = 50f;
        lowerSpineRigidBody.maxAngularVelocity = 25f;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    //---------------------------------
    // OVERRIDE STATE FUNCTIONS
    //---------------------------------

    protected override void processIdling()
    {
        // Balancing forces are applied only while both tilt checks pass at threshold 0.3, but
        // checkBalance runs on every tick.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(50f, 50f, 10f, 10f);
        }

        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100f, 5f, 30f);
    }

    /// <summary>
    /// Same structure as idling, with higher balancing gains (60 instead of 50) plus a call to
    /// direction.
    /// </summary>
    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(60f, 60f, 10f, 10f);
            direction(20f, 5f);
        }

        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100f, 5f, 30f);
    }

    /// <summary>
    /// Adds run forces on top of the walking calls and raises the balancing gains to 80.
    /// </summary>
    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(80f, 80f, 10f, 10f);
            direction(20f, 5f);
            applyRunForces(25f, 50f, 5f);
        }

        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100f, 5f, 30f);
    }

    protected override void processAttacking()
    {
    }

    //---------------------------------
    // OVERRIDE STATE MACHINE
    //---------------------------------

    protected override void processIdleState()
    {
        // Sub-step 1 runs the setup once; sub-step 2 only waits, while the enemy and head checks
        // below run on every tick.
        if(subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setJointNormalStrength();
            subState = 2;
        }

        // Aims motionTarget at the closest damage point before switching to FIGHT. subState 1
        // makes the fight state begin with its setup step.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // Random.Range with ints excludes the upper bound, so rand is 0 to 4 and each of the
            // five head clips is equally likely; the next move comes 2 to 3 s later.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
            int rand = UnityEngine.Random.Range(0, 5);
            if(rand == 0) headAnimator.CrossFade("HeadLeft", 0.4f);
            else if (rand == 1) headAnimator.CrossFade("HeadRight", 0.4f);
            else if (rand == 2) headAnimator.CrossFade("HeadIdle", 0.4f);
            else if (rand == 3) headAnimator.CrossFade("HeadLeft2", 0.4f);
            else if (rand == 4) headAnimator.CrossFade("HeadRight2", 0.4f);
        }
    }

    protected override void processEnemySearchState()
    {
        // Sub-steps cycle as 1 (setup) then 4 (wait), 2 (pick a point), 3 (walk), and back to 4.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setJointNormalStrength();
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.5f, 3f);
            subState = 4;

        } else if(subState == 2)
        {
            // Takes only the x and z parts of the spine's right and forward vectors without
            // normalizing them, so a tilted spine shortens the offset. For example, a right vector
            // of (0.8, 0.6, 0) turns the 3.5–5 range into 2.8–4, each part multiplied by
            // Util.negOrPos().
            motionTarget.transform.position = lowerSpineRigidBody.transform.position
                + new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(3.5f, 5f) * Util.negOrPos()
                + new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(3.5f, 5f) * Util.negOrPos();

            walkInit(0.5f, 1.5f);
            timeWalking = 0f;
            subState = 3;

        } else if(subState == 3)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;

            // Finishing within 0.5 horizontal units, or after a 10 s timeout, keeps an unreachable
            // point from stalling the search.
            if (distance < 0.5f || timeWalking > 10f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
                subState = 4;
            }

        } else if(subState == 4)
        {
            if(Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }

        // Runs after the sub-step logic, so finding an enemy overrides whatever subState was just
        // set.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
            int rand = UnityEngine.Random.Range(0, 5);
            if (rand == 0) headAnimator.CrossFade("HeadLeft", 0.4f);
            else if (rand == 1) headAnimator.CrossFade("HeadRight", 0.4f);
            else if (rand == 2) headAnimator.CrossFade("HeadIdle", 0.4f);
            else if (rand == 3) headAnimator.CrossFade("HeadLeft2", 0.4f);
            else if (rand == 4) headAnimator.CrossFade("HeadRight2", 0.4f);
        }
    }

    /// <summary>
    /// Sub-steps: 1 waits until stable and then starts running, 2 runs until within 2 units, 3
    /// walks and slashes, and it drops back to 1 beyond 3 units. The gap between 2 and 3 keeps it
    /// from flipping back and forth at one distance.
    /// </summary>
    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // Re-aims on every tick so the target follows a moving enemy.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            if (subState == 1)
            {
                if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
                {
                    runInit(0.5f, 4f);
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    armsAnimator.CrossFade("ArmsAttackPrepare", 0.3f);
                    jointStrengthControl.setJointNormalStrength();
                    subState = 2;
                }
            }
            else
            if (subState == 2)
            {
                // Vector3.Distance counts height too, unlike the 2D distance used in the other
                // states, so a large vertical gap keeps the fighter running.
                distanceToTarget = Vector3.Distance(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

                if (distanceToTarget < 2f)
                {
                    walkInit(0.5f, 1f);
                    armsAnimator.CrossFade("ArmsAttackPrepare", 0.3f);
                    subState = 3;
                }
            } 
            else
            if (subState == 3)
            {
                distanceToTarget = Vector3.Distance(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

                // Called on every tick, but the strength control writes the joints only when they
                // are not already at attack strength.
                jointStrengthControl.setJointAttackStrength();

                if (isSidewaysDirectionStable(0.35f) && isFrontDirectionStable(0.35f))
                {
                    balancing(50f, 50f, 10f, 10f);
                }

                if (Time.timeSinceLevelLoad > nextTimeToSlash && isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
                {
                    // If the target is no more than 0.5 below enemySearcher, types 0–4 are
                    // possible and types 3 and 4 both play ArmsSlash4, giving it a 2 in 5 chance.
                    // A lower target allows only types 0–2, which leaves out the spin slash.
                    if(motionTarget.transform.position.y > enemySearcher.transform.position.y - 0.5f)
                    {
                        slashType = UnityEngine.Random.Range(0, 5);
                    } else
                    {
                        slashType = UnityEngine.Random.Range(0, 3);
                    }

                    // Restarting slashTime at 0 opens the 0.5 s torque window below for this
                    // slash.
                    slashTime = 0;

                    if (slashType == 0)
                    {
                        armsAnimator.Play("ArmsSlash1");
                        nextTimeToSlash = Time.timeSinceLevelLoad + 0.6f;

                    } else if (slashType == 1)
                    {
                        armsAnimator.Play("ArmsSlash2");
                        nextTimeToSlash = Time.timeSinceLevelLoad + 0.6f;
                    }
                    else if (slashType == 2)
                    {
                        armsAnimator.Play("ArmsSlash3");
                        nextTimeToSlash = Time.timeSinceLevelLoad + 0.6f;
                    }
                    else if (slashType >= 3)
                    {
                        armsAnimator.Play("ArmsSlash4");
                        // The spin slash has a 1 s cooldown instead of the 0.6 s used by the
                        // others.
                        nextTimeToSlash = Time.timeSinceLevelLoad + 1f;
                    }
                }

                // Counts on every tick of sub-step 3, not only during a slash, so the torque runs
                // only in the first 0.5 s after a spin slash starts.
                slashTime += Time.deltaTime;

                if (slashType >= 3 && slashTime < 0.5f)
                {
                    // Torque about the spine's local Y axis spins the torso into the fourth slash.
                    lowerSpineRigidBody.AddRelativeTorque(new Vector3(0, 1000f, 0));
                }

                if (distanceToTarget > 3f)
                {
                    // Sub-step 1 restores normal joint strength and starts running again once the
                    // body is stable.
                    subState = 1;
                }
            }
        }
        else
        {
            // With no enemy left, control returns to whatever state defaultIdleState names.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    protected override void processEscape()
    {

    }

    /// <summary>
    /// Sub-steps: 1 starts running once stable, 2 runs until within 2 horizontal units on the same
    /// floor, 3 walks the last stretch. The state ends on arrival within 0.5 or after 5 s of
    /// walking.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                jointStrengthControl.setJointNormalStrength();
                runInit(0.5f, 4f);
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            // The sameFloor check keeps the fighter from slowing down when it is horizontally
            // close but on another level.
            if (distance < 2f && sameFloor(motionTarget.transform.position, 0, 2f))
            {
                walkInit(0.5f, 1.5f);
                timeWalking = 0f;
                subState = 3;
            }

        } else if (subState == 3)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;

            if ((distance < 0.5f && sameFloor(motionTarget.transform.position, 0, 2f)) || timeWalking > 5f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Walks the whole way and ends on arrival within 0.5 units on the same floor. It also gives up
    /// after 6 s in total spent within 5 units.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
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
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            if (distance < 0.5f && sameFloor(motionTarget.transform.position, 0, 2f))
            {
                subState = 1;
                mode = defaultIdleState;

            } else if( distance < 5f && sameFloor(motionTarget.transform.position, 0, 2f))
            {
                timeWalkingInVicinity += Time.deltaTime;
            }

            // Checked outside the distance branches, and the counter is not reset when the fighter
            // leaves the 5-unit zone, so time from separate visits adds up.
            if (timeWalkingInVicinity > 6f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    //---------------------------------
    // CHANGE ANIMATION FUNCTIONS
    //---------------------------------

    private void idleInit(float crossPhade)
    {
        // crossPhade is the crossfade duration in seconds; playback speed goes back to 1 after any
        // walk or run speed-up.
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);

        legsAnimator.speed = 1f;
        armsAnimator.speed = 1f;

    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        // walkSpeed scales the playback speed of the leg and arm clips together, such as 1.5 for
        // wandering and 1 for closing in during a fight.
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
        // Running reuses the arm walk clip, sped up by runSpeed.
        armsAnimator.CrossFade("ArmsWalk", crossPhade);

        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    //---------------------------------
    // OTHER OVERRIDES
    //---------------------------------

    protected override float heightConsideredOffGround()
    {
        // Scales with the props scale; for example, a scale of 1.5 gives 3.
        return 2f * this.getPropsOverride().getScale();
    }

    //---------------------------------
    // OTHER FUNCTIONS
    //---------------------------------

    private void setLimbsSpeed(float speed)
    {
        // Sets both animators to one playback speed, the same assignment the init methods make.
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
        return 9;
    }

    public override int getPrefabIndex()
    {
        return 63;
    }
}
