/*
 * Drives a hellhound's behaviour through per-mode handlers that move it between idling, searching,
 * fighting and forced moves to a destination. Each handler is a small state machine keyed on the
 * inherited subState, starting from 1. It usually leaves by resetting subState to 1 and changing
 * mode, so the next handler begins at its own entry step. idleInit, walkInit, runInit and
 * attackInit set activityMode and the leg and arm animators. The processIdling, processWalking and
 * processRunning methods apply balance, steering and run forces. In a fight the hound chases and
 * bites, and may also lunge or breathe flames. While its jaw pierces a target it shakes that
 * target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Hellhound : Dinosaur
{
    public Transform headPullPos;

    public HellhoundFlame flames;
    public HellhoundAudio animAudio;
    public HellhoundJointStrengthControl jointStrengthControl;
    public ClawHook jawBite;

    /// <summary>
    /// Shared by every Hellhound. Each change is passed to HellhoundAudio, which stretches the
    /// sound periods when many hounds are alive.
    /// </summary>
    static int aliveCount = 0;
    /// <summary>
    /// The time fields here are absolute times measured against Time.timeSinceLevelLoad. At their
    /// starting value of zero, the first check passes at once.
    /// </summary>
    float timeTillNextHeadMovement = 0;

    float timeTillNextSearchMove = 0.0f;

    float timeWalking = 0;
    float distanceToTarget = 0;
    float nextTimeCanBlowFire = 0;
    float nextTimeCanJump = 0;

    /// <summary>
    /// Reset to zero on entering each timed fight step, and then counted up by Time.deltaTime.
    /// </summary>
    float timeInState = 0;
    /// <summary>
    /// Counts only the walking time spent within 6 units of the target on the same floor. It ends a
    /// forced walk that cannot quite arrive.
    /// </summary>
    float timeWalkingInVicinity = 0;

    protected override void extraStartProcessing()
    {
        // Caps both spine bodies at 15 rad/s, above Unity's default of 7. The large jump and shake
        // torques can therefore turn them faster.
        this.backSpineRigidBody.maxAngularVelocity = 15;
        this.frontSpineRigidBody.maxAngularVelocity = 15;

    }

    protected override void extraFixedUpdateProcessing()
    {

    }

    protected override void processIdling()
    {
        // Balancing forces are applied only while the body counts as stable. checkBalance below
        // runs every tick either way.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(3000, 1500, 7, 7);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 8000, 5, 2);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(4000, 3000, 7f, 7f);
            direction(3000, 2f);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 8000, 5, 1);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(4000, 3000, 10, 10);
            direction(5000, 3.5f);
            // While running, the body gets balance and steering forces and also run forces on top
            // of them.
            applyRunForces(2500, 1500, 6);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 8000, 5, 1);
    }

    protected override void processAttacking()
    {

    }

    protected override void processIdleState()
    {
        // Step 1 runs once on entry and then parks in step 2, which does nothing but lets the
        // enemy check and head glances below keep running.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setHeadNormalStrength();
            subState = 2;
        }

        // Resetting subState to 1 makes the fight handler start at its own entry step.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range( 2f, 4f);
            // The integer Random.Range excludes its upper bound, so r is 0 to 4 and each of the
            // five head clips is equally likely. A new pick is scheduled every 2 to 4 seconds.
            int r = Random.Range(0, 5);
            if (r == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            }
            else if (r == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.5f);
            }
            else if (r == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            }
            else if (r == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            }
            else if (r == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // The steps cycle as 1 (entry) to 4 (wait), then 2 (pick a point), then 3 (walk), then
        // back to 4. The first wait lasts 1 to 3 s and later waits last 4 to 7 s.
        if (subState == 1)
        {
            idleInit(0.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range( 1f, 3f );
            jointStrengthControl.setHeadNormalStrength();
            subState = 4;
        }
        else if (subState == 2)
        {
            // The new point is offset from the back spine by 5 to 8 units along its flattened
            // right axis and 5 to 8 units along its flattened forward axis. Each offset is scaled
            // by Util.negOrPos().
            motionTarget.position = backSpineRigidBody.position + new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * Random.Range(5f, 8f) * Util.negOrPos() + new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * Random.Range(5f, 8f) * Util.negOrPos(); ;

            walkInit(0.5f, 1.5f);
            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3)
        {
            float distanceToTarget = Util.getDistance2D(backSpineRigidBody.position, motionTarget.position);
            timeWalking += Time.deltaTime;
            // The walk ends within 1 unit on the ground plane or after 10 s, so a point that
            // cannot be reached does not hold the hound in this step.
            if (distanceToTarget < 1 || timeWalking > 10)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(4f, 7f);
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

        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
            int r = Random.Range(0, 5);
            if (r == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            }
            else if (r == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.5f);
            }
            else if (r == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            }
            else if (r == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            }
            else if (r == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
        }
    }

    protected override void processFightState()
    {
        // On every tick with an enemy, the target is moved to the closest damage point and the 3D
        // distance to it is measured. Head attack strength and attack sounds are also refreshed
        // every tick, whatever the step.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            distanceToTarget = Vector3.Distance(backSpineRigidBody.position, motionTarget.position);

            jointStrengthControl.setHeadAttackStrength();

            animAudio.processAttackSounds(1f);

            if (subState == 1)
            {
                runInit(0.5f, 4f);
                headAnimator.CrossFade("HeadIdle", 0.5f);
                subState = 2;
            }
            else if (subState == 2)
            {
                // The hound runs until it is within 6 units. The bite step only falls back once it
                // is beyond 7, and this gap keeps it from toggling at a single distance.
                if (distanceToTarget < 6)
                {
                    // The jump cooldown starts counting when the hound arrives, so it always bites
                    // for 2 to 6 s before it can lunge.
                    this.nextTimeCanJump = Time.timeSinceLevelLoad + Util.rand( 2f, 6f );
                    headAnimator.CrossFade("HeadBite", 0.5f);
                    this.subState = 3;
                }
            }
            else if (subState == 3)
            {
                // normalizedTime % 1 is the fraction of the current loop of the bite clip. The
                // head is pulled toward the target only during the first 60% of each loop.
                if ((headAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1) < 0.6f)
                {
                    headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - headRigidBody.position) * 2500, headPullPos.position);
                }

                if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
                {
                    // A lunge is tried first and needs the target within 40 degrees of the body's
                    // forward direction. Fire is the fallback, needs the target within 90 degrees,
                    // and has its own 5 to 7 s cooldown, which is set as soon as fire is chosen.
                    if (Time.timeSinceLevelLoad > nextTimeCanJump && Vector3.Angle(backSpineRigidBody.transform.forward, motionTarget.position - backSpineRigidBody.position) < 40)
                    {
                        attackInit();
                        legsAnimator.CrossFade("BackCrouch", 0.2f);
                        armsAnimator.CrossFade("FrontCrouch", 0.2f);
                        headAnimator.CrossFade("HeadCrouch", 0.5f);
                        timeInState = 0;
                        subState = 4;
                    }
                    else if (Time.timeSinceLevelLoad > nextTimeCanBlowFire && Vector3.Angle(backSpineRigidBody.transform.forward, motionTarget.position - backSpineRigidBody.position) < 90)
                    {
                        nextTimeCanBlowFire = Time.timeSinceLevelLoad + Util.rand(5f, 7f);
                        idleInit(0.5f);
                        legsAnimator.CrossFade("BackCrouch", 0.2f);
                        armsAnimator.CrossFade("FrontCrouch", 0.2f);
                        headAnimator.CrossFade("HeadBlow", 0.2f);
                        timeInState = 0;
                        subState = 6;
                    }
                }

                if (distanceToTarget > 7)
                {
                    headAnimator.CrossFade("HeadIdle", 0.5f);
                    subState = 2;
                }
            }
            else if (subState == 4)
            {
                // Crouch wind-up: for 0.5 s the body is pressed down while the hound keeps turning
                // toward the target, and then the jump clips start.
                timeInState += Time.deltaTime;

                backSpineRigidBody.AddForce(new Vector3(0, -2000, 0));
                direction(5000, 3.5f);

                if (timeInState > 0.5f)
                {
                    legsAnimator.Play("BackJump");
                    armsAnimator.Play("FrontJump");
                    timeInState = 0;
                    subState = 5;
                }
            }
            else if (subState == 5)
            {
                timeInState += Time.deltaTime;

                // The downward force lasts the whole 1.5 s jump. The push of 20000 toward the
                // target and the pitch torque last only the first 0.5 s. Returning to step 1
                // re-runs runInit.
                backSpineRigidBody.AddForce(new Vector3(0, -5000, 0));

                if (timeInState < 0.5f)
                {
                    backSpineRigidBody.AddForce(Vector3.Normalize(motionTarget.position - backSpineRigidBody.position) * 20000);
                }

                if (timeInState < 0.5f)
                {
                    backSpineRigidBody.AddRelativeTorque(30000, 0, 0);
                }

                if (timeInState > 1.5f)
                {
                    subState = 1;
                }
            }
            else if (subState == 6)
            {
                // Fire wind-up: after 0.5 s blowFlames is called once. Step 7 then keeps the same
                // bracing and head pull for 1 s before the cycle restarts.
                timeInState += Time.deltaTime;

                backSpineRigidBody.AddForce(new Vector3(0, -2000, 0));
                balancing(4500, 3000, 10f, 10f);
                direction(5000, 3.5f);
                headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - headRigidBody.position) * 2500, headPullPos.position);

                if (timeInState > 0.5f)
                {
                    flames.blowFlames();
                    timeInState = 0;
                    subState = 7;
                }
            }
            else if (subState == 7)
            {
                timeInState += Time.deltaTime;

                backSpineRigidBody.AddForce(new Vector3(0, -2000, 0));
                balancing(4500, 3000, 10f, 10f);
                direction(5000, 3.5f);
                headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - headRigidBody.position) * 2500, headPullPos.position);

                if (timeInState > 1f)
                {
                    subState = 1;
                }
            }

            // This check runs after the step logic on every tick. A bite that pierces during any
            // step from 1 to 7 switches to step 1000, which none of those branches match, so only
            // the else branch below runs while the bite holds.
            if (subState != 1000)
            {
                if (jawBite.isPiercing())
                {
                    idleInit(0.5f);
                    legsAnimator.CrossFade("BackCrouch", 0.5f);
                    armsAnimator.CrossFade("FrontCrouch", 0.5f);
                    headAnimator.CrossFade("HeadCrouch", 0.5f);
                    timeInState = 0;
                    subState = 1000;
                }
            }
            else if (subState == 1000)
            {
                timeInState += Time.deltaTime;

                balancing(2500, 2500, 10, 10);

                // Uses timeInState modulo 0.8: from 0 to 0.2 a positive yaw torque is applied, and
                // from 0.4 to 0.6 a negative one. For example, 0.9 gives 0.1 (positive) and 1.3
                // gives 0.5 (negative), so the body twists back and forth.
                if (timeInState % 0.8f > 0 && timeInState % 0.8f < 0.2f)
                {
                    backSpineRigidBody.AddTorque(0, 30000, 0);
                }
                else if (timeInState % 0.8f > 0.4f && timeInState % 0.8f < 0.6f)
                {
                    backSpineRigidBody.AddTorque(0, -30000, 0);
                }

                // Once the jaw stops piercing, the fight restarts from step 1 and runs again.
                if (!jawBite.isPiercing())
                {
                    subState = 1;
                }
            }
        }
        else
        {
            // With no enemy left, the hound returns to its default idle mode at that mode's entry
            // step.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// Coroutine that re-enables jawBite after waitTime seconds. It must be started with
    /// StartCoroutine to do anything.
    /// </summary>
    IEnumerator enableJawbite(float waitTime )
    {
        yield return new WaitForSeconds(waitTime);
        jawBite.enabled = true;
    }

    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            // The run starts only once the body is stable, so a hound that has been knocked over
            // stays in step 1 until it steadies.
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                jointStrengthControl.setHeadNormalStrength();
                runInit(0.5f, 4f);
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            // The hound slows from a run to a walk within 3 units on the ground plane, but only if
            // sameFloor also agrees.
            if (Util.getDistance2D(backSpineRigidBody.position, motionTarget.position) < 3 && sameFloor(motionTarget.position, -1, 3))
            {
                walkInit(0.5f, 1.5f);
                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float distanceToTarget = Util.getDistance2D(backSpineRigidBody.position, motionTarget.position);
            timeWalking += Time.deltaTime;
            // The move finishes on arrival within 1 unit on the same floor, or after 5 s of
            // walking in any case.
            if ((distanceToTarget < 1 && sameFloor(motionTarget.position, -1, 3)) || timeWalking > 5)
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
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                jointStrengthControl.setHeadNormalStrength();
                walkInit(0.5f, 1.5f);
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distanceToTarget = Util.getDistance2D(backSpineRigidBody.position, motionTarget.position);
            // The vicinity timer grows only inside 6 units on the same floor. Circling near the
            // target for more than 6 s in total ends the move without arriving.
            if (distanceToTarget < 1 && sameFloor(motionTarget.position, -1, 3))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (distanceToTarget < 6 && sameFloor(motionTarget.position, -1, 3))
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

    /// <summary>
    /// Resets both animator speeds to 1, because walkInit and runInit leave them at their own
    /// speeds, such as 1.5 or 4.
    /// </summary>
    void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("BackIdle", crossPhade);
        armsAnimator.CrossFade("FrontIdle", crossPhade);
        legsAnimator.speed = 1f;
        armsAnimator.speed = 1f;
    }

    void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("BackWalk", crossPhade);
        armsAnimator.CrossFade("FrontWalk", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("BackRun", crossPhade);
        armsAnimator.CrossFade("FrontRun", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    /// <summary>
    /// Changes only activityMode. The callers start the crouch and jump clips themselves.
    /// </summary>
    void attackInit()
    {
        activityMode = ActivityMode.ATTACK;
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the prop scale, so a scale of 2 gives 9.
        return 4.5f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        // The new count goes straight to HellhoundAudio, which sets sound periods shared by every
        // hound.
        aliveCount++;
        HellhoundAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
        HellhoundAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return this.jointStrengthControl;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 2.5f;
    }

    public override float getPrice()
    {
        return 105f;
    }

    public override int getPrefabIndex()
    {
        return 82;
    }
}
