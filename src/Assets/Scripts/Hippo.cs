/*
 * Drives a hippo-type animal built on the shared Dinosaur base. Per-frame AI handlers run small
 * state machines keyed by subState, while the movement handlers apply balancing, steering and run
 * forces only when the body is stable. Most decisions work by moving motionTarget and switching
 * animator clips through the Init helpers. Fight logic approaches the enemy's closest damage
 * point, bites with a clip chosen by target height, shakes while the jaw grips, and flees once
 * health falls to 10% or less. A separate bite routine serves the first-person mode, and a static
 * counter shared by every hippo feeds the audio timing.
 */
using UnityEngine;

public class Hippo : Dinosaur
{
    public int prefabIndex;
    public HippoAudio animAudio;
    public HippoJointStrengthControl jointStrengthControl;
    public ClawHook jawBite;
    /// <summary>
    /// Shared by every Hippo instance; each change is pushed to HippoAudio.
    /// </summary>
    private static int aliveCount = 0;

    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;
    private float timeWalking;
    private float timeInState;
    private float timeWalkingInVicinity;
    /// <summary>
    /// Signed sideways offset (±3) along the head's right axis, used while the jaw grips;
    /// updateRotateDir may flip its sign.
    /// </summary>
    private float rotateDir = 3f;

    /// <summary>
    /// One-shot request consumed by BiteInFps, which clears it on the same call.
    /// </summary>
    public bool UserUseBite = false;
    private float timeToBiteUntilFPS;
    private float timeTillNextBiteFPS;
    private float timeInStateFPS = 0;
    private bool isStartAttack = false;

    protected override void extraStartProcessing()
    {
        // Caps spin of both spine bodies at 15 rad/s.
        backSpineRigidBody.maxAngularVelocity = 15;
        frontSpineRigidBody.maxAngularVelocity = 15;
    }

    protected override void extraFixedUpdateProcessing() { }

    protected override void processIdling()
    {
        // Balancing is applied only while both stability checks pass (0.3 sideways, 0.5 front).
        // checkBalance below runs on every call either way.
        if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(1000, 1000, 5, 5);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 3000, 5);
    }

    protected override void processWalking()
    {
        if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(1000, 1000, 7, 7);
            direction(4000, 4);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 3000, 5);
    }

    protected override void processRunning()
    {
        if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            // Running balances harder sideways than idling or walking (1500 force, speed 10),
            // steers with less force but faster, and adds run forces.
            balancing(1000, 1500, 7, 10);
            direction(3000, 8);
            applyRunForces(1000, 600, 4);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 3000, 5);
    }

    protected override void processAttacking() { }

    protected override void processIdleState()
    {
        // Substate 1 starts the idle animation once, then 2 just waits; anything that resets
        // subState to 1 re-triggers the crossfade.
        switch (subState)
        {
            case 1:
                idleInit(0.5f);
                subState = 2;
                break;
            case 2:
                break;
        }

        // Entering FIGHT with substate 1 makes the fight handler start with runInit.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // Head glances happen every 2 to 4 seconds. The int overload of Random.Range excludes
            // its upper bound, so moveIdx is 0 to 4 and each of the five clips has equal odds.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);

            int moveIdx = Random.Range(0, 5);
            if (moveIdx == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            }
            else if (moveIdx == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.5f);
            }
            else if (moveIdx == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            }
            else if (moveIdx == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            }
            else if (moveIdx == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // Search cycle: 1 idles and waits 1 to 3 seconds (substate 4), 4 moves to 2 once the wait
        // ends, and 2 picks a nearby point and walks. Then 3 walks until within 1 unit or 10
        // seconds, then idles 5 to 8 seconds and returns to 4.
        switch (subState)
        {
            case 1:
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
                subState = 4;
                break;
            // The destination adds a 4 to 6 unit offset along the flattened right axis and another
            // along the flattened forward axis, each with a random sign. With right (1,0,0),
            // forward (0,0,1), lengths 5 and 4 and signs -1 and +1, the offset is (-5,0,4). The
            // flattened vectors are not renormalized, so a tilted body gets a shorter offset.
            case 2:
                // Set destination
                motionTarget.transform.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * Random.Range(4f, 6f) * Util.negOrPos()
                                               + new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * Random.Range(4f, 6f) * Util.negOrPos();


                walkInit(0.5f, 2);
                timeWalking = 0;
                subState = 3;
                break;
            case 3:
                float distToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                timeWalking += Time.deltaTime;

                if ((distToTarget < 1) || timeWalking > 10)
                {
                    idleInit(0.5f);
                    timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(5f, 8f);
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

        // Checked after the switch, so finding an enemy overrides whatever substate the switch
        // just set.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);

            int moveIdx = Random.Range(0, 5);
            if (moveIdx == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            }
            else if (moveIdx == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.5f);
            }
            else if (moveIdx == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            }
            else if (moveIdx == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            }
            else if (moveIdx == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
        }
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // Above 10% health the hippo fights; at or below it, the else branch makes it flee.
            if (damageProcessorScript.getHealthRatio() > 0.1f)
            {
                // Retargeted every frame; distance is measured from the head, not the back spine
                // as in the movement states.
                motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

                float distToTarget = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);

                switch (subState)
                {
                    case 1:
                        runInit(0.5f, 5);
                        subState = 2;
                        break;
                    case 2:
                        // Biting starts inside 3 units; substate 3 only gives up beyond 4, so the
                        // target can move between 3 and 4 without the state flipping back and
                        // forth.
                        if ((distToTarget < 3) && sameFloor(motionTarget.transform.position, 1f, 2))
                        {
                            timeInState = 0;
                            subState = 3;
                        }
                        break;
                    case 3:
                        timeInState += Time.deltaTime;
                        // Clip by target height relative to the head: above it gives
                        // HeadAttackHigh, up to 0.7 below gives HeadAttack, lower gives
                        // HeadAttackLow. With the head at y=2, a target at 1.5 gets HeadAttack and
                        // one at 1.0 gets HeadAttackLow. Play is skipped while the clip runs, so
                        // it is not restarted every frame.
                        if (motionTarget.transform.position.y > headRigidBody.transform.position.y)
                        {
                            if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttackHigh"))
                            {
                                headAnimator.Play("HeadAttackHigh");
                            }
                        }
                        else if (motionTarget.transform.position.y > headRigidBody.transform.position.y - 0.7f)
                        {
                            if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttack"))
                            {
                                headAnimator.Play("HeadAttack");
                            }
                        }
                        else
                        {
                            if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttackLow"))
                            {
                                headAnimator.Play("HeadAttackLow");
                            }
                        }


                        // Every 10 seconds in bite range, if its forward direction and the enemy's
                        // differ by more than 150 degrees (roughly head-on), it backs off for 2
                        // seconds in substate 4. The timer resets either way.
                        if (timeInState > 10)
                        {
                            if (Vector3.Angle(forwardDirection(), enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection()) > 150)
                            {
                                walkBackwardsInit(0.5f, 3);
                                subState = 4;
                            }

                            timeInState = 0;
                        }

                        if (distToTarget > 4 || !sameFloor(motionTarget.transform.position, 1f, 2))
                        {
                            subState = 1;
                        }
                        break;
                    case 4:
                        timeInState += Time.deltaTime;

                        if (timeInState > 2)
                        {
                            subState = 1;
                        }
                        break;
                    // While the jaw grips, the target sits 3 units to one side of the head; the
                    // substate returns to 1 when the grip ends.
                    case 1000:
                        motionTarget.transform.position = headRigidBody.transform.position + headRigidBody.transform.right * rotateDir;

                        if (!jawBite.isPiercing())
                        {
                            subState = 1;
                        }
                        break;
                }

                // The substate 1000 guard means the run, shake and side pick happen once per grip,
                // not every frame.
                if(subState != 1000 && jawBite.isPiercing())
                {
                    runInit(0.5f, 5);
                    headAnimator.Play("HeadShake");
                    updateRotateDir();

                    subState = 1000;
                }


                animAudio.processAttackSounds(1);
            }
            else
            {
                // The first low-health frame switches to running; later frames keep substate 2000.
                if (subState != 2000)
                {
                    runInit(0.5f, 4.5f);
                    subState = 2000;
                }
                else if (subState == 2000)
                {
                    // Places the target 25 units from the head, directly away from the enemy on
                    // the horizontal plane. With the head at (0,0,0) and the enemy at (3,5,4), the
                    // flattened away vector (-3,0,-4) normalizes to (-0.6,0,-0.8), giving a target
                    // of (-15,0,-20).
                    Vector3 runVector = enemySearcher.getClosestEnemy().transform.position;
                    Vector3 toDestVector = headRigidBody.transform.position - runVector;
                    Vector3 fromVectorFlattened = new Vector3(toDestVector.x, 0, toDestVector.z);
                    motionTarget.transform.position = headRigidBody.transform.position + Vector3.Normalize(fromVectorFlattened) * 25.0f;

                    // The check uses full 3D distance; past 25 units the searcher is reset with a
                    // 10-unit range.
                    if (Vector3.Distance(headRigidBody.transform.position, runVector) > 25)
                    {
                        enemySearcher.setDetectionRange(10);
                        enemySearcher.reset();
                    }

                }
            }
        }
        else
        {
            // With no enemy, the hippo drops to its default idle mode with substate 1 so that mode
            // starts fresh.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    private void updateRotateDir()
    {
        // A 50% chance to flip which side the head pulls toward during a grip.
        if (Random.Range(0f, 1f) > 0.5)
        {
            rotateDir = -rotateDir;
        }
    }

    protected override void processForcedRunToDestinationState()
    {
        // Running starts only once the body is stable, switches to walking inside 3 units on the
        // same floor, and ends within 1 unit or after 5 seconds of walking.
        switch (subState)
        {
            case 1:
                if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
                {
                    runInit(0.5f, 5);
                    subState = 2;
                }

                break;
            case 2:
                float distToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

                if ((distToTarget < 3) && sameFloor(motionTarget.transform.position, 0f, 2))
                {
                    walkInit(0.5f, 2);
                    timeWalking = 0;
                    subState = 3;
                }
                break;
            case 3:
                distToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                timeWalking += Time.deltaTime;

                if ((distToTarget < 1 && sameFloor(motionTarget.transform.position, 0f, 2)) || timeWalking > 5)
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
                if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
                {
                    walkInit(0.5f, 2);
                    timeWalkingInVicinity = 0;
                    subState = 2;
                }
                break;
            case 2:
                // Arrival means within 1 unit on the same floor. Time is counted only while within
                // 5 units, so a hippo that stays farther away has no timeout here.
                float distToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

                if ((distToTarget < 1) && sameFloor(motionTarget.transform.position, 0f, 2))
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
                else if ((distToTarget < 5) && sameFloor(motionTarget.transform.position, 0f, 2))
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

    private void idleInit(float crossPhade)
    {
        // Each Init helper sets the activity mode, crossfades both leg animators, returns the head
        // to HeadIdle and sets the animator playback speed.
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("BackIdle", crossPhade);
        armsAnimator.CrossFade("FrontIdle", crossPhade);
        headAnimator.CrossFade("HeadIdle", 0.5f);

        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("BackWalk", crossPhade);
        armsAnimator.CrossFade("FrontWalk", crossPhade);
        headAnimator.CrossFade("HeadIdle", 0.5f);

        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    private void walkBackwardsInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("BackWalkBackwards", crossPhade);
        armsAnimator.CrossFade("FrontWalkBackwards", crossPhade);
        headAnimator.CrossFade("HeadIdle", 0.5f);

        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("BackRun", crossPhade);
        armsAnimator.CrossFade("FrontRun", crossPhade);
        headAnimator.CrossFade("HeadIdle", 0.5f);

        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    /// <summary>
    /// Public wrappers that let outside code apply the protected steering and balancing forces.
    /// </summary>
    public void overrideDirection(float force, float speed)
    {
        direction(force, speed);
    }

    public void overrideBalacing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
    {
        balancing(forwardBalancingForce, sidewaysBalancingForce, forwardBalancingSpeed, sidewaysBalancingSpeed);
    }

    public void processFightStateInFPS()
    {
        BiteInFps();
    }

    /// <summary>
    /// A bite request opens an attack window; the window ends once more than 1.1 seconds have
    /// accumulated. Within it, a height-matched clip plays whenever the 0.9 to 1.1 second bite
    /// timer has passed. One request therefore yields one bite, or two if the next bite falls due
    /// before the window closes. The clip is chosen from the current motionTarget, which this
    /// method does not set.
    /// </summary>
    public void BiteInFps()
    {
        if (UserUseBite)
        {
            if (!isStartAttack)
            {
                isStartAttack = true;
            }
            UserUseBite = false;
        }

        if (isStartAttack)
        {
            // With no enemy the window closes at once, and the accumulated timeInStateFPS is kept.
            if (enemySearcher.getClosestEnemy() == null)
            {
                isStartAttack = false;
                return;
            }
            timeInStateFPS += Time.deltaTime;
            if (Time.timeSinceLevelLoad > timeTillNextBiteFPS)
            {
                timeTillNextBiteFPS = Time.timeSinceLevelLoad + Random.Range(0.9f, 1.1f);

                int moveIdx = Random.Range(0, 3);

                if (motionTarget.transform.position.y > headRigidBody.transform.position.y)
                {
                    if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttackHigh"))
                    {
                        headAnimator.Play("HeadAttackHigh");
                    }
                }
                else if (motionTarget.transform.position.y > headRigidBody.transform.position.y - 0.7f)
                {
                    if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttack"))
                    {
                        headAnimator.Play("HeadAttack");
                    }
                }
                else
                {
                    if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttackLow"))
                    {
                        headAnimator.Play("HeadAttackLow");
                    }
                }


                timeToBiteUntilFPS = Time.timeSinceLevelLoad + 0.5f;
            }

            if (timeInStateFPS > 1.1f)
            {
                isStartAttack = false;
                timeInStateFPS = 0;
            }
        }
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the body: a scale of 1.2 gives 3.6.
        return 3 * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        aliveCount++;
        HippoAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
        HippoAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    /// <summary>
    /// Fixed per-species values returned to the base class.
    /// </summary>
    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1.5f;
    }

    public override float getPrice()
    {
        return 22;
    }

    public override int getPrefabIndex()
    {
        return prefabIndex;
    }
}
