/*
 * Drives one physics-balanced dinosaur body and its behaviour AI. The per-physics-step idle, walk
 * and run routines apply balancing, steering and run forces only while the spine passes both
 * stability checks, but they always call checkBalance. The AI routines step an integer subState
 * machine that sets activityMode and crossfades the head, arms, legs and tail animators. Idle and
 * search switch to FIGHT as soon as the enemy searcher reports a closest enemy; fight runs in,
 * closes, then makes a timed sideways swing with attackState. The forced-move states return to
 * defaultIdleState on arrival or timeout, and a static alive count shared by every instance sets
 * the audio timing.
 */
using System.Collections;
using UnityEngine;

public class Parasaurolophus : Dinosaur
{
    protected override void extraStartProcessing()
    {
        // Caps spin speed on both spine bodies so the large yaw torques applied in
        // processFightState cannot spin the spine beyond 15 radians per second.
        backSpineRigidBody.maxAngularVelocity = 15f;
        frontSpineRigidBody.maxAngularVelocity = 15f;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    /// <summary>
    /// Balancing is skipped while the body is tipped past the 0.3 sideways or 0.5 front limits, but
    /// checkBalance still runs every step with those same limits.
    /// </summary>
    protected override void processIdling()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(10000f, 7000f, 5f, 5f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 2f, 10000f, 5f);
    }

    /// <summary>
    /// Same gating as idling, with a larger second balancing value and steering toward the target;
    /// checkBalance's fourth argument is 0.2 here against 2 when idling.
    /// </summary>
    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(10000f, 12000f, 5f, 7f);
            direction(6000f, 2.5f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 10000f, 5f);
    }

    /// <summary>
    /// Running uses the strongest balancing and steering values and adds run forces, all inside the
    /// same stability gate.
    /// </summary>
    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(25000f, 12000f, 10f, 7f);
            direction(15000f, 4f);
            applyRunForces(5000f, 5000f, 6f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 10000f, 5f);
    }

    /// <summary>
    /// Left empty because the attack motion is driven by the attackState steps in
    /// processFightState.
    /// </summary>
    protected override void processAttacking()
    {
    }

    /// <summary>
    /// subState 1 sets up the idle animations once and then parks at 2, which has no case, so later
    /// calls only do the enemy check and head movement.
    /// </summary>
    protected override void processIdleState()
    {
        switch (subState)
        {
            case 1:
                idleInit(0.5f);
                subState = 2;
                break;
        }
        if (enemySearcher.getClosestEnemy() != null)
        {
            // subState is reset to 1 before the mode change so that processFightState begins at
            // its run set-up step.
            subState = 1;
            mode = AIMode.FIGHT;
        }
        // Picks a new head glance every 1.5 to 2.5 seconds of level time.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1.5f, 2.5f);
            // The integer Random.Range excludes its upper bound, so headMotion is 0 to 4 and each
            // value has a matching clip.
            int headMotion = Random.Range(0, 5);
            if (headMotion == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            }
            else
            {
                if (headMotion == 1)
                {
                    headAnimator.CrossFade("HeadRight", 0.5f);
                }
                else
                {
                    if (headMotion == 2)
                    {
                        headAnimator.CrossFade("HeadIdle", 0.5f);
                    }
                    else
                    {
                        if (headMotion == 3)
                        {
                            headAnimator.CrossFade("HeadLeft2", 0.5f);
                        }
                        else
                        {
                            if (headMotion == 4)
                            {
                                headAnimator.CrossFade("HeadRight2", 0.5f);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cycles 1 (idle set-up) to 4 (wait 2 to 5 s) to 2 (choose a point) to 3 (walk) and back to 4
    /// with a longer 6 to 11 s wait, so the animal wanders between pauses.
    /// </summary>
    protected override void processEnemySearchState()
    {
        if (subState == 1)
        {
            idleInit(0.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 5f);
            subState = 4;
        }
        else
        {
            if (subState == 2)
            {
                // The spine's right and forward axes have y zeroed, so the new point is offset
                // only horizontally, 7 to 10 units along each axis with a sign from Util.negOrPos,
                // even when the spine is tilted.
                motionTarget.transform.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * Random.Range(7f, 10f) * Util.negOrPos() + new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) * Random.Range(7f, 10f) * Util.negOrPos();
                walkInit(0.5f, 1.5f);
                timeWalking = 0f;
                subState = 3;
            }
            else
            {
                if (subState == 3)
                {
                    float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                    timeWalking += Time.deltaTime;
                    // The 10 second cap ends the walk when the point cannot be reached, for
                    // example if it lies behind an obstacle.
                    if (distance < 1f || timeWalking > 10f)
                    {
                        idleInit(0.5f);
                        timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(6f, 11f);
                        subState = 4;
                    }
                }
                else
                {
                    if (subState == 4 && Time.timeSinceLevelLoad > timeTillNextSearchMove)
                    {
                        subState = 2;
                    }
                }
            }
        }
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }
        // Same head glance timer as in the idle state, so head movement continues while wandering.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1.5f, 2.5f);
            int headMotion = Random.Range(0, 5);
            if (headMotion == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            }
            else
            {
                if (headMotion == 1)
                {
                    headAnimator.CrossFade("HeadRight", 0.5f);
                }
                else
                {
                    if (headMotion == 2)
                    {
                        headAnimator.CrossFade("HeadIdle", 0.5f);
                    }
                    else
                    {
                        if (headMotion == 3)
                        {
                            headAnimator.CrossFade("HeadLeft2", 0.5f);
                        }
                        else
                        {
                            if (headMotion == 4)
                            {
                                headAnimator.CrossFade("HeadRight2", 0.5f);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every frame with an enemy present, the target is moved to the enemy's closest damage point
    /// and both horizontal distances are recomputed before the subState step. subState 2 runs in, 3
    /// closes in with the attack animations, and 4 makes the swing; with no enemy, control returns
    /// to defaultIdleState.
    /// </summary>
    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            distanceToEnemy = Util.getDistance2D(backSpineRigidBody.transform.position, enemySearcher.getClosestEnemy().transform.position);
            if (subState == 1)
            {
                runInit(0.5f, 4f);
                subState = 2;
            }
            else
            {
                if (subState == 2)
                {
                    armsAnimator.speed = 1f;
                    // The legs play at four times speed while the arms run at normal speed.
                    legsAnimator.speed = 4f;
                    if (!armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsRun"))
                    {
                        armsAnimator.Play("ArmsRun");
                    }
                    if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadRun"))
                    {
                        headAnimator.Play("HeadRun");
                    }
                    // The attack is scheduled 0.6 to 1.2 s ahead so it does not land the instant
                    // the animal gets close.
                    if (distanceToTarget < 7f)
                    {
                        nextTimeToAttack = Time.timeSinceLevelLoad + Util.rand(0.6f, 1.2f);
                        subState = 3;
                    }
                }
                else
                {
                    if (subState == 3)
                    {
                        armsAnimator.speed = 2.5f;
                        legsAnimator.speed = 2.5f;
                        if (!armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsAttack"))
                        {
                            armsAnimator.Play("ArmsAttack");
                        }
                        if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadShake"))
                        {
                            headAnimator.Play("HeadShake");
                        }
                        // Entering at under 7 and leaving at over 8 gives a 1 unit band; at 7.5
                        // the animal stays in whichever substate it is already in, so it does not
                        // flicker between them.
                        if (distanceToTarget > 8f)
                        {
                            subState = 2;
                        }
                        // Either the damage point or the enemy's root being within 3.5 units is
                        // close enough to strike.
                        if ((distanceToTarget < 3.5f || distanceToEnemy < 3.5f) && Time.timeSinceLevelLoad > nextTimeToAttack)
                        {
                            attackState = 1;
                            subState = 4;
                        }
                    }
                    else
                    {
                        if (subState == 4)
                        {
                            if (attackState == 1)
                            {
                                idleInit(0.5f);
                                headAnimator.Play("HeadDown");
                                // A positive local x means the target is on the spine's right, so
                                // swingForce is positive.
                                if (backSpineRigidBody.transform.InverseTransformPoint(motionTarget.position).x > 0f)
                                {
                                    swingForce = 80000f;
                                }
                                else
                                {
                                    swingForce = -80000f;
                                }
                                timeInState = 0f;
                                attackState = 2;
                            }
                            else
                            {
                                if (attackState == 2)
                                {
                                    // Step 2 winds up by yawing away from the target with
                                    // -swingForce for 0.1 s. In Unity's left-handed frame,
                                    // positive torque about local y turns forward toward +x.
                                    timeInState += Time.deltaTime;
                                    if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
                                    {
                                        backSpineRigidBody.AddRelativeTorque(new Vector3(0f, -swingForce, 0f));
                                    }
                                    if (timeInState > 0.1f)
                                    {
                                        timeInState = 0f;
                                        attackState = 3;
                                        // The coroutine delays count from this moment, so the
                                        // sound detectors are active from 0.2 s to 0.8 s after the
                                        // swing starts.
                                        StartCoroutine(activateSwingSound(0.2f));
                                        StartCoroutine(deactivateSwingSound(0.8f));
                                    }
                                }
                                else
                                {
                                    if (attackState == 3)
                                    {
                                        timeInState += Time.deltaTime;
                                        // Pushes the head down every frame of the swing, together
                                        // with the HeadDown clip played at step 1.
                                        headRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
                                        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
                                        {
                                            balancing(25000f, 12000f, 10f, 7f);
                                            if (timeInState < 0.5f)
                                            {
                                                // Swing-back torque toward the target applies only
                                                // for the first 0.5 s and only while the body is
                                                // stable.
                                                backSpineRigidBody.AddRelativeTorque(new Vector3(0f, swingForce, 0f));
                                            }
                                        }
                                        // After 0.8 s, subState 1 re-runs runInit so the animal
                                        // approaches again; attackState stays 3 until the next
                                        // attack sets it to 1.
                                        if (timeInState > 0.8f)
                                        {
                                            subState = 1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Runs every frame while an enemy exists, whatever the substate.
            dinoAudio.processAttackSounds();
        }
        else
        {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// Turns on all six punch sound detectors after the given delay.
    /// </summary>
    private IEnumerator activateSwingSound(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        punchSoundDetector1.SetActive(true);
        punchSoundDetector2.SetActive(true);
        punchSoundDetector3.SetActive(true);
        punchSoundDetector4.SetActive(true);
        punchSoundDetector5.SetActive(true);
        punchSoundDetector6.SetActive(true);
    }

    /// <summary>
    /// Turns the same six detectors off again after its delay.
    /// </summary>
    private IEnumerator deactivateSwingSound(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        punchSoundDetector1.SetActive(false);
        punchSoundDetector2.SetActive(false);
        punchSoundDetector3.SetActive(false);
        punchSoundDetector4.SetActive(false);
        punchSoundDetector5.SetActive(false);
        punchSoundDetector6.SetActive(false);
    }

    /// <summary>
    /// Runs until within 5 units horizontally and on the same floor, then walks the rest of the
    /// way.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            runInit(0.5f, 4f);
            subState = 2;
        }
        else
        {
            if (subState == 2)
            {
                if (Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 5f && sameFloor(motionTarget.transform.position, -1f, 3.5f))
                {
                    walkInit(0.5f, 1.5f);
                    timeWalking = 0f;
                    subState = 3;
                }
            }
            else
            {
                if (subState == 3)
                {
                    float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                    timeWalking += Time.deltaTime;
                    // && binds tighter than ||, so 5 seconds of walking ends the move even when
                    // the floor check fails.
                    if (distance < 1f && sameFloor(motionTarget.transform.position, -1f, 3.5f) || timeWalking > 5f)
                    {
                        subState = 1;
                        mode = defaultIdleState;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends on arrival within 1 unit on the same floor. The 6 second timeout only counts time spent
    /// within 6 units on the same floor, so a long walk from far away is not cut short.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)
        {
            walkInit(0.5f, 1.5f);
            timeWalkingInVicinity = 0f;
            subState = 2;
        }
        else
        {
            if (subState == 2)
            {
                float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                if (distance < 1f && sameFloor(motionTarget.transform.position, -1f, 3.5f))
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
                else
                {
                    if (distance < 6f && sameFloor(motionTarget.transform.position, -1f, 3.5f))
                    {
                        timeWalkingInVicinity += Time.deltaTime;
                    }
                }
                if (timeWalkingInVicinity > 6f)
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
            }
        }
    }

    /// <summary>
    /// Resets arm and leg playback speed to 1 because walking, running and fighting change it.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        headAnimator.CrossFade("HeadIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        tailAnimator.CrossFade("TailSwing", crossPhade);
        armsAnimator.speed = 1f;
        legsAnimator.speed = 1f;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        headAnimator.CrossFade("HeadIdle", crossPhade);
        armsAnimator.CrossFade("ArmsWalk", crossPhade);
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        tailAnimator.CrossFade("TailIdle", crossPhade);
        armsAnimator.speed = walkSpeed;
        legsAnimator.speed = walkSpeed;
    }

    /// <summary>
    /// The arms always crossfade over 0.3 s whatever crossPhade is, and only the legs take
    /// runSpeed.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        headAnimator.CrossFade("HeadRun", crossPhade);
        armsAnimator.CrossFade("ArmsRun", 0.3f);
        legsAnimator.CrossFade("LegsRun", crossPhade);
        tailAnimator.CrossFade("TailIdle", crossPhade);
        armsAnimator.speed = 1f;
        legsAnimator.speed = runSpeed;
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the instance's props: a scale of 2 gives 10 units.
        return 5f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        // Every change to the shared count immediately recomputes the shared audio periods.
        ++aliveCount;
        ParasaurolophusAudio.updatePeriodTimes((float)aliveCount);
    }

    public override void decreaseAliveCount()
    {
        --aliveCount;
        ParasaurolophusAudio.updatePeriodTimes((float)aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 2f;
    }

    public override float getPrice()
    {
        return 40f;
    }

    public override int getPrefabIndex()
    {
        return 20;
    }

    /// <summary>
    /// Its processAttackSounds is called every fight frame.
    /// </summary>
    public ParasaurolophusAudio dinoAudio;
    public ParasaurolophusJointStrengthControl jointStrengthControl;
    /// <summary>
    /// The six detectors are switched on and off by the swing sound coroutines.
    /// </summary>
    public GameObject punchSoundDetector1;
    public GameObject punchSoundDetector2;
    public GameObject punchSoundDetector3;
    public GameObject punchSoundDetector4;
    public GameObject punchSoundDetector5;
    public GameObject punchSoundDetector6;

    /// <summary>
    /// Static, so it counts every Parasaurolophus in the scene.
    /// </summary>
    private static int aliveCount;

    private float timeTillNextHeadMovement;

    private float timeTillNextSearchMove;

    private float timeWalking;

    /// <summary>
    /// 1 aims and plays HeadDown, 2 winds up, and 3 swings and waits out the recovery.
    /// </summary>
    private int attackState;

    /// <summary>
    /// Either 80000 or -80000, with the sign chosen at attack step 1 from the side the target is
    /// on.
    /// </summary>
    private float swingForce;

    private float timeInState;

    private float distanceToTarget;

    private float distanceToEnemy;

    /// <summary>
    /// Level time after which a close enemy may be struck.
    /// </summary>
    private float nextTimeToAttack;

    /// <summary>
    /// Walking time within 6 units of the forced-walk destination; only this time counts toward
    /// that state's timeout.
    /// </summary>
    private float timeWalkingInVicinity;
}
