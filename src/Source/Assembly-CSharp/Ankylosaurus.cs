/*
 * Overrides the Dinosaur hooks that drive an ankylosaurus with a physics-based body. Each AI state
 * method steps through an integer subState, sets animator clips and speeds through idleInit,
 * walkInit and runInit, and moves motionTarget. The locomotion methods apply balancing, steering
 * and run forces only while both stability checks pass. The fight state ends in a tail swing: the
 * four swing colliders are switched on, and the tail segments are made heavier with continuous
 * collision detection, until two coroutines undo both after 0.6 s. A static count of living
 * instances is shared by every ankylosaurus and is passed to AnkylosaurusAudio to stretch its
 * sound periods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ankylosaurus : Dinosaur
{

    /// <summary>
    /// Played at the tail tip's position at the moment the swing starts (fight subState 5).
    /// </summary>
    public AudioClip swingSound;
    /// <summary>
    /// Tail segments whose masses are raised during a swing and set back to 15 afterwards; tail1
    /// changes mass only and keeps its collision mode.
    /// </summary>
    public Rigidbody tail1, tail2, tail3, tail4, tail5;

    public AnkylosaurusAudio dinoAudio;
    public AnkylosaurusJointStrengthControl jointStrengthControl;

    /// <summary>
    /// Trigger objects that are active only during the 0.6 s swing window; they are also disabled
    /// 0.1 s after start.
    /// </summary>
    public GameObject swingCollider1, swingCollider2, swingCollider3, swingCollider4;

    /// <summary>
    /// Static, so it is shared by all ankylosauruses; each change is forwarded to
    /// AnkylosaurusAudio.updatePeriodTimes.
    /// </summary>
    private static int aliveCount;

    /// <summary>
    /// The timeTill* fields hold absolute times on the Time.timeSinceLevelLoad clock, while
    /// timeWalking and timeInState are durations built up from Time.deltaTime.
    /// </summary>
    private float timeTillNextHeadMovement, timeTillNextSearchMove, timeWalking;
    private float timeTillChangeHeadAttack, timeTillNextTailSwing, timeInState;

    /// <summary>
    /// Set in fight subState 5 from the side the target is on, and read in subState 6 to pick the
    /// sign of the torque.
    /// </summary>
    private bool swingLeft;

    /// <summary>
    /// Grows only while the body is within 6 units of the target and on the same floor, so a
    /// distant target never times out.
    /// </summary>
    private float timeWalkingInVicinity;

	// Use this for initialization
	protected override void extraStartProcessing() 
    {
        // The back spine takes the tail-swing torque in fight subState 6, so its angular velocity
        // cap is set well above the front spine's and above Unity's default of 7.
        backSpineRigidBody.maxAngularVelocity = 45;
        frontSpineRigidBody.maxAngularVelocity = 15;

        // Turns the swing colliders off shortly after spawn, so they stay inactive until the first
        // swing enables them.
        StartCoroutine(scheduleDisableSwingObjects(0.1f));
	}
	
	protected override void extraFixedUpdateProcessing() 
    {   
	}

    protected override void processIdling()
    {
        // Balancing forces are applied only when both stability checks pass; checkBalance runs on
        // every tick either way.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(1000, 1000, 7, 7);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000, 5);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(1000, 1000, 7, 7);
            direction(3000, 2);
            // Walking uses a lower run force than running (300 against 1500), with weaker steering
            // and balancing.
            applyRunForces(300, 0, 3);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000, 5);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(1000, 1000, 10, 10);
            direction(5000, 4.0f);
            applyRunForces(1500, 1200, 7);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000, 5);
    }

    protected override void processAttacking()
    {
    }

    protected override void processIdleState()
    {
        // SubState 1 is a one-time setup step that moves straight on to the steady subState 2.
        if (subState == 1)
        {
            idleInit(0.5f);
            subState = 2;
        }

        // Once any enemy is found, the mode switches to FIGHT, and subState is reset to 1 so the
        // fight starts at its setup step.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
            
            // With integer arguments Random.Range excludes the upper bound, so rand is 0 to 4, and
            // each of the five head clips is equally likely every 2 to 4 s.
            int rand = Random.Range(0, 5);
            if (rand == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            }
            else if (rand == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.5f);
            }
            else if (rand == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            }
            else if (rand == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            }
            else if (rand == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // Search loop: 1 sets up and goes to 4; 4 waits until the timer expires and goes to 2; 2
        // picks a point and goes to 3; 3 walks until it arrives or times out and goes back to 4.
        if (subState == 1)
        {
            idleInit(0.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            subState = 4;
        }
        else if (subState == 2)
        {
   
            // The new target is offset by 5 to 8 units along the spine's right axis and 5 to 8
            // along its forward axis, each multiplied by Util.negOrPos(). The y components are
            // zeroed, so the offset stays horizontal, and it gets shorter when the spine is
            // tilted.
            motionTarget.transform.position = backSpineRigidBody.transform.position +
                                               new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * Random.Range(5f, 8f) * Util.negOrPos() +
                                               new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * Random.Range(5f, 8f) * Util.negOrPos();

            walkInit(0.5f, 2);
            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3)
        {
            float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // The walk ends within 1 unit of the target or after 10 s, so a target that can't be
            // reached still hands back to a 5 to 9 s pause.
            if (dist < 1 || timeWalking > 10)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(5f, 9f);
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

        // This is checked after the subState step, so it overrides whatever subState that step
        // chose on this tick.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);

            int rand = Random.Range(0, 5);
            if (rand == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            }
            else if (rand == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.5f);
            }
            else if (rand == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            }
            else if (rand == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            }
            else if (rand == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
        }
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // The target follows the closest enemy's damage point on every tick, and only the
            // horizontal distance to it is measured.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            float dist2d = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            if (subState == 1)
            {   
                runInit(0.5f, 6);
                headAnimator.CrossFade("HeadIdle", 0.5f);
                subState = 2;
            }
            else if (subState == 2)
            {
                // The body closes in below 5 units but only leaves subState 3 above 6 units, which
                // keeps it from flipping between the two states at the boundary.
                if (dist2d < 5 && sameFloor(motionTarget.transform.position, 1.5f, 2.5f))
                {
                    // A zero timer makes the first head attack start on the next tick, and the
                    // first tail swing comes 2 to 2.5 s after arrival.
                    timeTillChangeHeadAttack = 0;
                    timeTillNextTailSwing = Time.timeSinceLevelLoad + Random.Range(2, 2.5f);
                    subState = 3;
                }
            }
            else if (subState == 3)
            {
                if (dist2d > 6 || sameFloor(motionTarget.transform.position, 1.5f, 2.5f) == false)
                {
                    headAnimator.CrossFade("HeadIdle", 0.5f);
                    subState = 2;
                }
                else if (Time.timeSinceLevelLoad > timeTillChangeHeadAttack)
                {
                    timeTillChangeHeadAttack = Time.timeSinceLevelLoad + Random.Range(2.5f, 4);
                    if (Random.Range(0.0f, 1.0f) > 0.5f)
                    {
                        headAnimator.CrossFade("HeadAttack", 0.5f);
                    }
                    else
                    {
                        headAnimator.CrossFade("HeadAttack2", 0.5f);
                    }
                }

                // If the distance or stability test fails once the timer has run out, the timer
                // stays expired, so the swing is tried again on every tick until it can start.
                if (Time.timeSinceLevelLoad > timeTillNextTailSwing)
                {
                    if (dist2d < 3 && isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
                    {
                        timeTillNextTailSwing = Time.timeSinceLevelLoad + Random.Range(4f, 5f);
                        subState = 4;
                    }
                }
            }
            else if (subState == 4)  // Prepare weapon (tail swing)
            {
                // Play starts the jump clips at once, without a crossfade, as the wind-up that
                // subState 5 waits 0.3 s on.
                legsAnimator.Play("BackJump");
                armsAnimator.Play("FrontJump");

                timeInState = 0;
                subState = 5;
            }
            else if (subState == 5)
            {
                timeInState += Time.deltaTime;

                balancing(2000, 2000, 10, 10);

                // The target is turned into back-spine local space, where positive x means the
                // target is to the right. A target at local x = 2 gives swingLeft = false and a
                // torque of -200000 about y in subState 6.
                if (timeInState > 0.3f)
                {
                    if (backSpineRigidBody.transform.InverseTransformPoint(motionTarget.position).x > 0)
                    {
                        swingLeft = false;
                    }
                    else
                    {
                        swingLeft = true;
                    }

                    AudioManager.addAudioJob(new AudioJob(swingSound, tail5.position, 1, 0.7f));

                    // The colliders and the heavier tail are switched on together, and both are
                    // undone by coroutines after 0.6 s, before subState 6 finishes at 0.8 s.
                    enableSwingObjects();

                    setTailSwingMass();

                    StartCoroutine(scheduleDisableSwingObjects(0.6f));
                    StartCoroutine(scheduleTailMassRestore(0.6f));

                    timeInState = 0;
                    subState = 6;
                }
            }
            else if (subState == 6)
            {
                timeInState += Time.deltaTime;

                balancing(3000, 3000, 10, 10);

                // Torque is applied only during the first 0.3 s; the remaining 0.5 s lets the body
                // settle under stronger balancing (3000).
                if (timeInState < 0.3f)
                {
                    if (swingLeft)
                    {
                        backSpineRigidBody.AddRelativeTorque(0, 200000, 0);  
                    }
                    else
                    {
                        backSpineRigidBody.AddRelativeTorque(0, -200000, 0);
                    }
                }

                if (timeInState > 0.8f)
                {
                    // Going back to subState 1 runs runInit again and restarts the approach from
                    // the beginning.
                    subState = 1;
                }
            }

            dinoAudio.processAttackSounds();
        }
        else
        {
            subState = 1;
            // With no enemy left, the fight ends and the body returns to its default idle mode at
            // subState 1.
            mode = defaultIdleState;
        }
    }

    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {   
            headAnimator.CrossFade("HeadIdle", 0.3f);
            runInit(0.5f, 6);
            subState = 2;
        }
        else if (subState == 2)
        {
            float dist2d = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            // A forced run switches to a walk within 5 units on the same floor (vertical bounds 0
            // to 2), so the last stretch is covered slowly.
            if (dist2d < 5 && sameFloor(motionTarget.transform.position, 0, 2))
            {
                walkInit(0.5f, 2);
                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float dist2d = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // && binds tighter than ||, so the 5 s walk timeout ends the move whatever the floor
            // check says.
            if (dist2d < 1 && sameFloor(motionTarget.transform.position, 0, 2) || timeWalking > 5)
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
            headAnimator.CrossFade("HeadIdle", 0.3f);
            walkInit(0.5f, 2);
            timeWalkingInVicinity = 0;
            subState = 2;
        }
        else if (subState == 2)
        {
            float dist2d = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            // Arrival within 1 unit on the same floor ends the walk; otherwise the time spent
            // within 6 units builds up, and the walk gives up after 6 s of it.
            if (dist2d < 1 && sameFloor(motionTarget.transform.position, 0, 2))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else
            {
                if (dist2d < 6 && sameFloor(motionTarget.transform.position, 0, 2))
                {
                    timeWalkingInVicinity += Time.deltaTime;
                }
            }

            if (timeWalkingInVicinity > 6)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// crossPhade is the crossfade duration passed to both animators; the animator speed is reset
    /// to 1 so an earlier walk or run speed does not carry over.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;

        legsAnimator.CrossFade("BackIdle", crossPhade);
        armsAnimator.CrossFade("FrontIdle", crossPhade);

        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;

        legsAnimator.CrossFade("BackWalk", crossPhade);
        armsAnimator.CrossFade("FrontWalk", crossPhade);

        // The walk speed is applied as an animator playback multiplier to both the back and front
        // animators.
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;

        legsAnimator.CrossFade("BackRun", crossPhade);
        armsAnimator.CrossFade("FrontRun", crossPhade);

        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    /// <summary>
    /// Puts every tail segment back to mass 15 and discrete collision, which undoes
    /// setTailSwingMass.
    /// </summary>
    private IEnumerator scheduleTailMassRestore(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        tail2.collisionDetectionMode = CollisionDetectionMode.Discrete;
        tail3.collisionDetectionMode = CollisionDetectionMode.Discrete;
        tail4.collisionDetectionMode = CollisionDetectionMode.Discrete;
        tail5.collisionDetectionMode = CollisionDetectionMode.Discrete;

        tail1.mass = 15;
        tail2.mass = 15;
        tail3.mass = 15;
        tail4.mass = 15;
        tail5.mass = 15;
    }

    protected void setTailSwingMass()
    {
        // Continuous speculative detection keeps the fast-moving tail segments from passing
        // through colliders during the swing.
        tail2.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
        tail3.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
        tail4.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
        tail5.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;

        // Mass rises toward the tip (20, 25, 30, 35, 50), which puts the heaviest weight at the
        // club end, tail5.
        tail1.mass = 20;

        tail2.mass = 25;
        tail3.mass = 30;
        tail4.mass = 35;
        tail5.mass = 50;
    }

    /// <summary>
    /// Called both at start (0.1 s) and after each swing (0.6 s) to switch the trigger objects off
    /// again.
    /// </summary>
    private IEnumerator scheduleDisableSwingObjects(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        disableSwingObjects();

        yield break;
    }

    protected void enableSwingObjects()
    {
        swingCollider1.SetActive(true);
        swingCollider2.SetActive(true);
        swingCollider3.SetActive(true);
        swingCollider4.SetActive(true);
    }

    protected void disableSwingObjects()
    {
        swingCollider1.SetActive(false);
        swingCollider2.SetActive(false);
        swingCollider3.SetActive(false);
        swingCollider4.SetActive(false);
    }

    protected override float heightConsideredOffGround()
    {
        // The off-ground threshold scales with the prop scale, so a scale of 2 gives 9.
        return 4.5f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        // Each spawn or death changes the shared count and recomputes the sound periods for every
        // ankylosaurus at once.
        aliveCount += 1;
        AnkylosaurusAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount -= 1;
        AnkylosaurusAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    // The distance between forcedMoveFinalDestination and between the desination
    public override float forcedMoveFinalDestinationSeparation()
    {
        // Per dinosaur
        return 2.5f;
    }

    public override float getPrice()
    {
        // Fixed price and prefab index that identify this species to callers.
        return 70.0f;
    }

    public override int getPrefabIndex()
    {
        return 21;
    }
}
