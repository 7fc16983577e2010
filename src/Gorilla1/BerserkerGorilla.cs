/*
 * Drives a gorilla's behaviour through overridden handlers of Primates. The mode handlers (idle,
 * enemy search, fight, forced run, forced walk) each run a small state machine on subState, where
 * 1 is the setup step. The activity handlers (idling, walking, running) apply balancing, steering
 * and run forces. Mode handlers change gait through idleInit, walkInit, runInit and runInitAttack,
 * which set activityMode together with the leg and arm animators. Each switch of mode resets
 * subState to 1 so the next handler starts from its setup step. aliveCount, a static counter
 * shared by all instances, rescales GorillaAudio's sound periods whenever it changes.
 */
using UnityEngine;
using System;



public class BerserkerGorilla : Primates
{
    /// <summary>
    /// Static, so it counts all BerserkerGorilla instances together; it changes only through
    /// increaseAliveCount and decreaseAliveCount.
    /// </summary>
    private static int aliveCount;

    public GorillaAudio gorillaAudio;
    public BerserkerGorillaJointStrengthControl jointStrengthControl;

    /// <summary>
    /// Shared by the idle and search states, so a glance scheduled in one state still fires after
    /// switching to the other.
    /// </summary>
    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;
    /// <summary>
    /// timeWalking caps walks in search and forced-run states; timeWalkingInVicinity only grows
    /// while near the forced-walk target and is reset only when that walk starts.
    /// </summary>
    private float timeWalking;
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
        // Lets both spine rigidbodies spin up to 25 rad/s.
        upperSpineRigidBody.maxAngularVelocity = 25;
        lowerSpineRigidBody.maxAngularVelocity = 25;
    }



    protected override void extraFixedUpdateProcessing()
    {
    }



    /// <summary>
    /// Applies balancing only while both the sideways and front directions are stable; checkBalance
    /// runs every call either way.
    /// </summary>
    protected override void processIdling()
    {
        if (isSidewaysDirectionStable(.5f) && isFrontDirectionStable(.5f))
        {
            balancing(250, 3);
        }

        checkBalance(.5f, .5f, .2f, .2f, 500, 10, 250);
    }



    /// <summary>
    /// Same as idling, with steering toward the target added while stable.
    /// </summary>
    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(.5f) && isFrontDirectionStable(.5f))
        {
            balancing(300, 3);
            direction(70, 5);
        }

        checkBalance(.5f, .5f, .2f, .2f, 500, 10, 250);
    }



    /// <summary>
    /// Adds run forces on top of the walking forces, again only while stable.
    /// </summary>
    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(.5f) && isFrontDirectionStable(.5f))
        {
            balancing(300, 3);
            direction(70, 5);
            applyRunForces(200, 100, 4);
        }

        checkBalance(.5f, .5f, .2f, .2f, 500, 10, 250);
    }



    /// <summary>
    /// subState 1 starts the idle gait once and moves to 2, so the animators are not crossfaded
    /// again on every call.
    /// </summary>
    protected override void processIdleState()
    {
        if (subState == 1)
        {
            idleInit(.5f);
            subState = 2;
        }

        // Any enemy found by enemySearcher sends the gorilla to fight, aimed at the closest damage
        // point rather than the enemy's origin.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // The next glance comes 3 to 6 s from now. The int overload of Random.Range excludes
            // its upper bound, so choice is 0 to 4 and picks one of five head clips.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3.0f, 6.0f);
            int choice = UnityEngine.Random.Range(0, 5);
            if (choice == 0)
                headAnimator.CrossFade("HeadLeft", .3f);
            else if (choice == 1)
                headAnimator.CrossFade("HeadRight", .3f);
            else if (choice == 2)
                headAnimator.CrossFade("HeadIdle", .3f);
            else if (choice == 3)
                headAnimator.CrossFade("HeadLeft2", .3f);
            else if (choice == 4)
                headAnimator.CrossFade("HeadRight2", .3f);
        }
    }



    /// <summary>
    /// Search cycle: subState 1 sets up and waits in 4, 4 waits for the timer and goes to 2, 2
    /// picks a spot and walks in 3, and 3 returns to 4 on arrival or timeout. The head animator
    /// runs at double speed while searching.
    /// </summary>
    protected override void processEnemySearchState()
    {
        if (subState == 1)
        {
            headAnimator.speed = 2;
            idleInit(.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.0f, 3.0f);
            subState = 4;
        }
        else if (subState == 2)
        {
            // The target is the spine position plus flattened right and forward vectors, each
            // scaled by 2 to 4 and by Util.negOrPos(); y is zeroed in both, so the target keeps
            // the spine's height.
            motionTarget.transform.position = lowerSpineRigidBody.transform.position + new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(2.0f, 4.0f) * Util.negOrPos() + new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(2.0f, 4.0f) * Util.negOrPos();
            walkInit(.5f, 2);
            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3)
        {
            float dis = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;

            // The walk ends within 0.5 units or after 10 s, so an unreachable spot does not trap
            // the search.
            if (dis < .5f || timeWalking > 10)
            {
                idleInit(.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3.0f, 6.0f);
                subState = 4;
            }
            else if (dis < 1.5f)
            {
                // Slows the limbs as the gorilla nears the spot: at 1.0 units the speed is 1.5
                // instead of the walk speed of 2, and at 0.5 units it is 1.0.
                setLimbsSpeed(dis + .5f);
            }
        }
        else if (subState == 4)
        {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
                subState = 2;
        }

        // Runs after the substate step, so a sighted enemy overrides whatever the search cycle
        // just set.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            // Undoes the doubled head speed from the search setup before fighting.
            headAnimator.speed = 1;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // Glances come more often while searching, every 1 to 2.5 s.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.0f, 2.5f);
            int choice = UnityEngine.Random.Range(0, 5);
            if (choice == 0)
                headAnimator.CrossFade("HeadLeft", .3f);
            else if (choice == 1)
                headAnimator.CrossFade("HeadRight", .3f);
            else if (choice == 2)
                headAnimator.CrossFade("HeadIdle", .3f);
            else if (choice == 3)
                headAnimator.CrossFade("HeadLeft2", .3f);
            else if (choice == 4)
                headAnimator.CrossFade("HeadRight2", .3f);
        }
    }



    /// <summary>
    /// subState 1 starts the attack run; in 2 the gorilla keeps retargeting the closest damage
    /// point, and it returns to defaultIdleState when no enemy is left.
    /// </summary>
    protected override void processFightState()
    {
        if (subState == 1)
        {
            runInitAttack(.5f, 2);
            headAnimator.CrossFade("HeadIdle", .2f, 0, 0);
            subState = 2;
        }
        else if (subState == 2)
        {
            if (enemySearcher.getClosestEnemy() != null)
            {
                motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

                // Distance is measured from the enemySearcher's transform, not the spine. Below 2
                // it punches, above 3 it runs in, and between 2 and 3 the arms keep their current
                // clip.
                float dis = Util.getDistance2D(enemySearcher.transform.position, motionTarget.transform.position);
                if (dis < 2)
                {
                    armsAnimator.speed = 1;
                    // The height of the enemySearcher above the target picks the punch. For
                    // example, with the searcher at y 1.5 and the target at 0.6, the gap of 0.9
                    // exceeds 0.8, so the very low punch is chosen.
                    if (enemySearcher.transform.position.y > motionTarget.transform.position.y + .8f)
                    {
                        if (armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("HandsPunchSidewaysVeryLow") == false)
                        {
                            // A new punch starts only when another clip is playing and that clip
                            // is at least 95% through, so punches are not cut off midway.
                            if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > .95)
                                armsAnimator.Play("HandsPunchSidewaysVeryLow");
                        }
                    }
                    else if (enemySearcher.transform.position.y > motionTarget.transform.position.y + .45f)
                    {
                        if (armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("HandsPunchSidewaysLow") == false)
                        {
                            if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > .95)
                                armsAnimator.Play("HandsPunchSidewaysLow");
                        }
                    }
                    else
                    {
                        if (armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("HandsPunchSideways") == false)
                        {
                            if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > .95)
                                armsAnimator.Play("HandsPunchSideways");
                        }

                    }
                }
                else if (dis > 3)
                {
                    // Entered only when the arms are not already in the run-attack clip; the arm
                    // speed is matched to the legs so the swing stays in step with the run.
                    if (armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("HandsRunAttack") == false)
                    {
                        armsAnimator.Play("HandsRunAttack");
                        armsAnimator.speed = legsAnimator.speed;
                    }
                }
            }
            else
            {
                // With no enemy left, the fight ends and the default idle mode starts from its
                // setup step.
                subState = 1;
                mode = defaultIdleState;
            }
        }

        // Called on every fight update, whichever substate ran.
        gorillaAudio.processAttackSounds();
    }



    /// <summary>
    /// Waits for balance before running, runs until within 2 units on the same floor, then walks
    /// the last stretch.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            // Until both directions are stable, subState stays 1 and nothing starts.
            if (isSidewaysDirectionStable(.5f) && isFrontDirectionStable(.5f))
            {
                headAnimator.CrossFade("HeadIdle", .3f);

                runInit(.5f, 2);
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 2 && sameFloor(motionTarget.transform.position, 0, 2))
            {
                walkInit(.5f, 2);
                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float dis = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // Arrival needs both closeness and the same floor; after 5 s of walking the gorilla
            // gives up and idles anyway.
            if ((dis < .5f && sameFloor(motionTarget.transform.position, 0, 2)) || timeWalking > 5)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }



    /// <summary>
    /// Walks all the way. It arrives within 0.5 units on the same floor, or gives up once it has
    /// spent more than 6 s in total within 4 units of the target.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(.5f) && isFrontDirectionStable(.5f))
            {
                headAnimator.CrossFade("HeadIdle", .3f);

                walkInit(.5f, 2);
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float dis = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            if (dis < .5f && sameFloor(motionTarget.transform.position, 0, 2))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (dis < 4 && sameFloor(motionTarget.transform.position, 0, 2))
            {
                timeWalkingInVicinity += Time.deltaTime;
            }

            if (timeWalkingInVicinity > 6)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }



    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;

        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("HandsIdle", crossPhade);
        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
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

        legsAnimator.CrossFade("LegsRun", crossPhade);
        armsAnimator.CrossFade("HandsRun", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }



    /// <summary>
    /// Same as runInit except the arms play the attack clip, which the fight state relies on when
    /// deciding whether to restart it.
    /// </summary>
    private void runInitAttack(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("LegsRun", crossPhade);
        armsAnimator.CrossFade("HandsRunAttack", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }



    protected override float heightConsideredOffGround()
    {
        // Scales with the prop scale; for example, a scale of 2 gives 6.
        return 3 * getPropsOverride().getScale();
    }



    private void setLimbsSpeed(float speed)
    {
        legsAnimator.speed = speed;
        armsAnimator.speed = speed;
    }


    /// <summary>
    /// Each change of the shared count is passed straight to GorillaAudio so every gorilla's sound
    /// periods are recomputed at once.
    /// </summary>
    public override void increaseAliveCount()
    {
        aliveCount++;
        GorillaAudio.updatePeriodTimes(aliveCount);
    }



    public override void decreaseAliveCount()
    {
        aliveCount--;
        GorillaAudio.updatePeriodTimes(aliveCount);
    }



    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }



    public override float getPrice()
    {
        return 8.0f;
    }



    public override int getPrefabIndex()
    {
        return 12;
    }
}
