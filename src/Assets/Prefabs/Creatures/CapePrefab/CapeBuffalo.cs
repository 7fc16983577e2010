/*
 * Drives one cape buffalo: physics balancing each fixed step, plus an AI state machine that moves
 * between idle, enemy search, fight and forced-move states using the shared mode and subState
 * fields. Each state method switches on subState. Value 1 sets up the animators, the centers of
 * mass and the neck and head stiffness through jointStrengthControl. Later values track progress
 * toward motionTarget. When a state hands off to another mode, it sets subState back to 1 so the
 * next state runs its own setup first. A static counter shared by every buffalo sets how often
 * CapeBuffaloAudio plays idle and attack sounds.
 */
using System;
using UnityEngine;

public class CapeBuffalo : Dinosaur
{
    public int prefabIndex;

    public Animator frontLegsAnimator;
    public Animator backLegsAnimator;
    public Transform torsoMid;
    public Transform backSpineNormalCOG;
    public Transform frontSpineNormalCOG;
    public Transform backSpineRunCOG;
    public Transform frontSpineRunCOG;

    public JointStrengthControl jointStrengthControl;
    public CapeBuffaloAudio capeBuffaloAudio;
    public UnityEngine.AI.NavMeshAgent navMeshAgent;

    /// <summary>
    /// Static, so it counts buffaloes across all instances; it is changed only through
    /// increaseAliveCount and decreaseAliveCount.
    /// </summary>
    private static int bullsAliveCount;

    /// <summary>
    /// Absolute Time.timeSinceLevelLoad after which the next random head animation may start; idle
    /// and search states both read and reset it.
    /// </summary>
    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;

    /// <summary>
    /// Seconds spent in the current walk leg; it ends a walk that never reaches its target (10 s in
    /// search, 5 s in forced run).
    /// </summary>
    private float timeWalking;

    /// <summary>
    /// Counts only frames spent within 5 units of the target on the same floor, so a forced walk
    /// can give up once it is close but not exactly on the target.
    /// </summary>
    private float timeWalkingInVicinity;

    /// <summary>
    /// Unity's default angular velocity cap on a rigidbody is low; raising it to 15 rad/s lets the
    /// back spine rotate fast enough to follow balancing torques.
    /// </summary>
    protected override void extraStartProcessing()
    {
        backSpineRigidBody.maxAngularVelocity = 15.0f;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    /// <summary>
    /// Idle, walk and run all call checkBalance with the same thresholds. Only the corrective
    /// forces differ, and they are applied only while both the sideways and front directions pass
    /// their stability checks.
    /// </summary>
    protected override void processIdling()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(400, 400, 7, 7);
        }

        checkBalance(0.3f, 0.4f, 0.2f, 0.2f, 1200, 4);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(400, 400, 7, 7);
            direction(600, 2f);
        }

        checkBalance(0.3f, 0.4f, 0.2f, 0.2f, 1200, 4);
    }

    /// <summary>
    /// Running uses stronger balancing than walking and adds run forces. The direction parameter is
    /// 5 while the NavMeshAgent is enabled and 4 otherwise.
    /// </summary>
    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(500, 500, 10, 10);
            if (navMeshAgent.enabled)
            {
                direction(1000, 5f);
            }
            else
            {
                direction(1000, 4f);
            }

            applyRunForces(400, 300, 7f);
        }

        checkBalance(0.3f, 0.4f, 0.2f, 0.2f, 1200, 4);
    }

    protected override void processAttacking()
    {
    }

    /// <summary>
    /// Each init helper sets activityMode, crossfades both leg animators to the same clip and sets
    /// their playback speed together so the front and back legs stay in step. It also overrides the
    /// rigidbodies' centers of mass: walk and idle use the normal COG markers, and run uses the run
    /// markers.
    /// </summary>
    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        frontLegsAnimator.CrossFade("Walk", crossPhade);
        backLegsAnimator.CrossFade("Walk", crossPhade);
        frontLegsAnimator.speed = walkSpeed;
        backLegsAnimator.speed = walkSpeed;
        backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
    }

    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        frontLegsAnimator.CrossFade("Idle", crossPhade);
        backLegsAnimator.CrossFade("Idle", crossPhade);
        frontLegsAnimator.speed = 1;
        backLegsAnimator.speed = 1;
        backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        frontLegsAnimator.CrossFade("Run", crossPhade);
        backLegsAnimator.CrossFade("Run", crossPhade);
        frontLegsAnimator.speed = runSpeed;
        backLegsAnimator.speed = runSpeed;
        backSpineRigidBody.centerOfMass = backSpineRunCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineRunCOG.localPosition;
    }

    /// <summary>
    /// Setup runs once, at subState 1, then parks at 2. The enemy check runs every frame after it,
    /// so a visible enemy switches straight to FIGHT with subState 1.
    /// </summary>
    protected override void processIdleState()
    {
        switch (subState)
        {
            case 1:
                idleInit(0.5f);
                jointStrengthControl.restoreNeckAndHeadStrength();
                subState = 2;
                break;

            default:
                break;
        }

        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // Random.Range(0, 5) on ints returns 0 to 4, so each of the five head clips is equally
        // likely. The next head move comes 3 to 6 seconds later.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 6f);

            int crossFadeCase = UnityEngine.Random.Range(0, 5);

            if (crossFadeCase == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (crossFadeCase == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (crossFadeCase == 2)
            {
                headAnimator.CrossFade("Idle", 0.3f);
            }
            else if (crossFadeCase == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (crossFadeCase == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }

        capeBuffaloAudio.processIdleSounds();
    }

    /// <summary>
    /// Search loop: 1 sets up, then waits in 4 until timeTillNextSearchMove. It goes to 2 to pick a
    /// nearby point, walks in 3 until the point is reached or time runs out, and returns to 4. Head
    /// motion is faster and more frequent here than when idle, and headAnimator.speed is set back
    /// to 1 when an enemy is found.
    /// </summary>
    protected override void processEnemySearchState()
    {
        switch (subState)
        {
            case 1:
                headAnimator.speed = 2f;
                idleInit(0.5f);
                jointStrengthControl.restoreNeckAndHeadStrength();
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
                subState = 4;
                break;

            case 2:
                // The target is offset from the back spine along its right and forward axes with y
                // removed, so it stays at body height. Each offset is between 1.5 and 3 units,
                // scaled by Util.negOrPos().
                motionTarget.transform.position = backSpineRigidBody.transform.position +
                                                  new Vector3(backSpineRigidBody.transform.right.x, 0.0f,
                                                      backSpineRigidBody.transform.right.z) *
                                                  UnityEngine.Random.Range(1.5f, 3f) * Util.negOrPos() +
                                                  new Vector3(backSpineRigidBody.transform.forward.x, 0.0f,
                                                      backSpineRigidBody.transform.forward.z) *
                                                  UnityEngine.Random.Range(1.5f, 3f) * Util.negOrPos();

                walkInit(0.5f, 2f);
                timeWalking = 0f;
                subState = 3;
                break;

            case 3:
                float distance =
                    Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

                timeWalking += Time.deltaTime;

                // The walk stops on arrival (within 0.5) or after 10 s. Inside 1.5 units the legs
                // slow to distance + 0.5. For example, at 1.5 that gives 2.0, the walk speed, and
                // at 1.0 it gives 1.5, so the legs ease down to 1.0 at the stop radius.
                if (distance < 0.5f || timeWalking > 10f)
                {
                    idleInit(0.5f);
                    timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 4f);
                    subState = 4;
                }
                else if (distance < 1.5f)
                {
                    setLimbsSpeed(distance + 0.5f);
                }

                break;

            case 4:
                if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
                {
                    subState = 2;
                }

                break;

            default:
                break;
        }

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

            int crossFadeCase = UnityEngine.Random.Range(0, 5);

            if (crossFadeCase == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (crossFadeCase == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (crossFadeCase == 2)
            {
                headAnimator.CrossFade("Idle", 0.3f);
            }
            else if (crossFadeCase == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (crossFadeCase == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }

        capeBuffaloAudio.processIdleSounds();
    }

    /// <summary>
    /// 1 switches to the run gait, then 2 chases the closest enemy's nearest damage point each
    /// frame. If the enemy disappears, control returns to defaultIdleState with subState 1.
    /// </summary>
    protected override void processFightState()
    {
        switch (subState)
        {
            case 1:
                runInit(0.5f, 2.5f);
                subState = 2;
                break;

            case 2:
                if (enemySearcher.getClosestEnemy() != null)
                {
                    motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

                    // Distance is measured from the enemySearcher's transform, not the spine.
                    // Within 2 units the head attack plays and the neck and head stiffen. The
                    // IsName checks keep the clip from restarting every frame.
                    if (Util.getDistance2D(enemySearcher.transform.position, motionTarget.transform.position) < 2.0f)
                    {
                        if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttack"))
                        {
                            headAnimator.Play("HeadAttack");
                            jointStrengthControl.stiffenNeckAndHeadStrength();
                        }
                    }
                    else
                    {
                        if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                        {
                            headAnimator.Play("Idle");
                            jointStrengthControl.restoreNeckAndHeadStrength();
                        }

                        if (activityMode != ActivityMode.RUN)
                        {
                            frontLegsAnimator.Play("Run");
                            activityMode = ActivityMode.RUN;
                        }
                    }
                }
                else
                {
                    subState = 1;
                    mode = defaultIdleState;
                }

                break;

            default:
                break;
        }

        capeBuffaloAudio.processAttackSounds();
    }

    /// <summary>
    /// The buffalo runs until it is within 4 units of the target on the same floor, then walks. It
    /// finishes within 0.5 units on the same floor, or after 5 s of walking regardless of position.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            headAnimator.CrossFade("Idle", 0.3f);
            runInit(0.5f, 2.5f);
            jointStrengthControl.restoreNeckAndHeadStrength();
            subState = 2;
        }
        else if (subState == 2)
        {
            if (Util.getDistance2D(backSpineRigidBody.transform.position,
                    motionTarget.transform.position) < 4f &&
                sameFloor(motionTarget.transform.position, 0f, 2.5f))
            {
                walkInit(0.5f, 2f);
                timeWalking = 0f;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float distance =
                Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            if ((distance < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2.5f)) || timeWalking > 5f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// The walk ends on reaching the target on the same floor. It also ends once more than 6 s in
    /// total have been spent within 5 units of the target.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)
        {
            headAnimator.CrossFade("Idle", 0.3f);
            walkInit(0.5f, 2f);
            jointStrengthControl.restoreNeckAndHeadStrength();
            timeWalkingInVicinity = 0f;
            subState = 2;
        }
        else if (subState == 2)
        {
            float distance =
                Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            if (distance < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2.5f))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (distance < 5f && sameFloor(motionTarget.transform.position, 0f, 2.5f))
            {
                timeWalkingInVicinity += Time.deltaTime;
            }

            if (timeWalkingInVicinity > 6f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    private void setLimbsSpeed(float speed)
    {
        frontLegsAnimator.speed = speed;
        backLegsAnimator.speed = speed;
    }

    public override Vector3 getHeightReferencePos()
    {
        return backSpineRigidBody.transform.position;
    }

    /// <summary>
    /// The off-ground threshold scales with the creature's size; for example, scale 2 gives 7 units
    /// above ground.
    /// </summary>
    protected override float heightConsideredOffGround()
    {
        return 3.5f * getPropsOverride().getScale();
    }

    /// <summary>
    /// This goes limp without changing JointStrengthControl's state fields, so strength can later
    /// be restored. maxFallSpeed is reset here so the fall tracks its own peak speed.
    /// </summary>
    protected override void offTheGroundExtraProcessing()
    {
        jointStrengthControl.breakLimbsTemporarily();
        maxFallSpeed = 0;
    }

    protected override void processingFallingExtraProcessing()
    {
        if (backSpineRigidBody.velocity.magnitude > maxFallSpeed)
        {
            maxFallSpeed = backSpineRigidBody.velocity.magnitude;
        }
    }

    /// <summary>
    /// Damage is maxFallSpeed² / 100 times the default health. For example, a peak of 10 deals
    /// exactly 1× default health, and a peak of 5 deals 0.25×.
    /// </summary>
    protected override void hitTheGroundExtraProcessing()
    {
        damageProcessorScript.processDamageExtra(
            maxFallSpeed * maxFallSpeed / 100 * damageProcessorScript.getDefaultInitHealth());
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1.5f;
    }

    /// <summary>
    /// Both counter methods immediately rescale the sound periods shared by every buffalo.
    /// </summary>
    public override void increaseAliveCount()
    {
        bullsAliveCount++;
        CapeBuffaloAudio.updatePeriodTimes(bullsAliveCount);
    }

    public override void decreaseAliveCount()
    {
        bullsAliveCount--;
        CapeBuffaloAudio.updatePeriodTimes(bullsAliveCount);
    }

    public override float getPrice()
    {
        return 15;
    }

    public override int getPrefabIndex()
    {
        return prefabIndex;
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }
}
