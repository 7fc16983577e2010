/*
 * Drives a physics-ragdoll elephant through its AI modes. Each state handler (idle, enemy search,
 * fight, forced run, forced walk) steps through integer subStates and chooses an activityMode,
 * while processActivityMode turns that mode into balancing and direction forces as long as health
 * is above zero. The idle, walk and run init helpers pair leg-animation cross-fades with animator
 * speeds and reset both spine centers of mass. checkBalance detects a tilt, weakens the limbs
 * through jointStrengthControl, waits a health-dependent delay, then restores strength. A static
 * count shared by every elephant sets ElephantAudio's sound periods, and the peak speed of a fall
 * becomes damage on landing.
 */
using UnityEngine;
using UnityEngine.AI;

public class Elephant : Quadripeds
{
    /// <summary>
    /// Shared by all elephants; increaseAliveCount and decreaseAliveCount pass the new value to
    /// ElephantAudio.updatePeriodTimes.
    /// </summary>
    private static int elephantsAliveCount = 0;
    /// <summary>
    /// Set false when a fall starts so the partial limb restore in checkBalance runs only once per
    /// fall, after timeToStartGettingUp has passed.
    /// </summary>
    private bool spineRestored = true;

    public int prefabIndex;
    public float price;

    public Animator headAnimator;
    public Animator frontLegsAnimator;
    public Animator backLegsAnimator;
    public Rigidbody backSpineRigidBody;
    public Rigidbody frontSpineRigidBody;
    public Transform frontRef;
    public Transform backSpineNormalCOG;
    public Transform frontSpineNormalCOG;
    public Transform backSpineRunCOG;
    public Transform frontSpineRunCOG;

    public NavMeshAgent navMeshAgent;
    public MissileLauncher missileLauncher;
    public ElephantJointStrengthControl jointStrengthControl;
    public ElephantAudio elephantAudio;

    /// <summary>
    /// The timeTill fields hold absolute times on the Time.timeSinceLevelLoad clock; handlers
    /// compare the clock against them and push them forward by a random interval.
    /// </summary>
    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;
    /// <summary>
    /// Adds up Time.deltaTime during a walk, so enemy search can give up after 10 s and the last
    /// stretch of a forced run after 5 s.
    /// </summary>
    private float timeWalking;
    private float timeTillHeadAttackChange;
    /// <summary>
    /// Adds up only while within 5 units of the target on the same floor; more than 6 s of this
    /// ends a forced walk even if the target is never reached.
    /// </summary>
    private float timeWalkingInVicinity;
    private bool isOffBalance;
    private float timeToStartGettingUp;
    /// <summary>
    /// Until this time checkBalance keeps applying balancing and skips fall detection, giving a
    /// freshly recovered elephant a second to settle.
    /// </summary>
    private float extraBalancingTime;
    /// <summary>
    /// Peak back-spine speed of the current fall; reset at takeoff and squared into damage on
    /// landing.
    /// </summary>
    private float maxFallSpeed;
    protected override void extraStartProcessing()
    {
        // Raises Unity's default angular velocity cap of 7 rad/s for the back spine body.
        backSpineRigidBody.maxAngularVelocity = 15f;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    public void OnEnable()
    {
    }

    protected override void processActivityMode()
    {
        // A dead elephant gets no forces at all, so the ragdoll set up on death falls freely.
        if (damageProcessorScript.getHealth() > 0)
        {
            switch (activityMode)
            {
                case ActivityMode.IDLE:
                    
                    // Balancing is applied only while upright, but checkBalance still runs
                    // afterwards so it can detect a fall and handle recovery.
                    if (isUpright())
                    {
                        balancing(10000, 5f);
                    }

                    checkBalance(0.3f);

                    break;
                case ActivityMode.WALK:

                    if (isUpright())
                    {
                        balancing(10000, 5f);
                        // The third direction argument is 1.5 with the nav mesh agent enabled and
                        // 1 without; RUN uses 3 and 2.5 the same way.
                        if (navMeshAgent.enabled)
                        {
                            direction(15000, 0, 1.5f);
                        }
                        else
                        {
                            direction(15000, 0, 1f);
                        }
                    }

                    checkBalance(0.3f);

                    break;
                case ActivityMode.RUN:

                    if (isUpright())
                    {
                        // Running uses stronger balancing values than idle or walk, and it is the
                        // only mode that passes a nonzero second direction argument (4000).
                        balancing(15000, 7f);
                        if (navMeshAgent.enabled)
                        {
                            direction(15000, 4000, 3f);
                        }
                        else
                        {
                            direction(15000, 4000, 2.5f);
                        }
                    }

                    checkBalance(0.3f);
                    break;
            }
        }
    }

    /// <summary>
    /// Front legs cross-fade to FrontRun while the back legs use the Walk state, both at runSpeed;
    /// both spine centers of mass come from the normal-COG transforms.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        frontLegsAnimator.CrossFade("FrontRun", crossPhade);
        backLegsAnimator.CrossFade("Walk", crossPhade);
        frontLegsAnimator.speed = runSpeed;
        backLegsAnimator.speed = runSpeed;
        backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
    }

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
        frontLegsAnimator.speed = 1f;
        backLegsAnimator.speed = 1f;
        backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
    }

    /// <summary>
    /// subState 1 does a one-time idle init and then moves to 2. On every call afterwards, finding
    /// an enemy aims motionTarget at its closest damage point and switches to FIGHT with subState
    /// 1, so the fight handler runs its own init.
    /// </summary>
    protected override void processIdleState()
    {
        switch (subState)
        {
            case 1:
                idleInit(0.5f);
                jointStrengthControl.restoreNeckStrength();
                subState = 2;
                break;
        }

        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(3F, 6f);

            // The integer Random.Range excludes its upper bound, giving 0 to 4, so each of the
            // five head states is equally likely.
            int randomInt = Random.Range(0, 5);
            if (randomInt == 0)
            {
                headAnimator.CrossFade("HeadLeft", 1F);
            }
            else if (randomInt == 1)
            {
                headAnimator.CrossFade("HeadRight", 1F);
            }
            else if (randomInt == 2)
            {
                headAnimator.CrossFade("Idle", 1F);
            }
            else if (randomInt == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 1F);
            }
            else if (randomInt == 4)
            {
                headAnimator.CrossFade("HeadRight2", 1F);
            }
        }

        elephantAudio.processIdleSounds();
    }

    /// <summary>
    /// The substates cycle 1, 4, 2, 3, 4, 2 and so on: 4 waits for timeTillNextSearchMove, 2 picks
    /// a random nearby point and 3 walks to it. Head motion uses double speed and a shorter 1–3 s
    /// interval than idle.
    /// </summary>
    protected override void processEnemySearchState()
    {
        switch (subState)
        {
            case 1:
                headAnimator.speed = 2f;
                idleInit(0.5f);
                jointStrengthControl.restoreNeckStrength();
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
                subState = 4;
                break;
            case 2:
                // The target is offset along the back spine's right and up axes flattened onto the
                // ground, each by 3–5 units times Util.negOrPos(). isUpright requires |up.y| <
                // 0.4, so while standing the up axis lies mostly horizontal.
                motionTarget.transform.position = backSpineRigidBody.transform.position + 
                    new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * Random.Range(3F, 5f) * Util.negOrPos() + 
                    new Vector3(backSpineRigidBody.transform.up.x, 0f, backSpineRigidBody.transform.up.z) * Random.Range(3F, 5f) * Util.negOrPos();

                walkInit(0.5f, 1.5F);
                timeWalking = 0;
                subState = 3;
                break;
            case 3:
                float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

                timeWalking += Time.deltaTime;
                // Returns to waiting with a new 2–5 s pause, either within 0.5 units or after 10 s
                // of walking.
                if (distance < 0.5F || timeWalking > 10f) // close enough or trying too long
                {
                    idleInit(0.5f);

                    timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 5f);
                    subState = 4;
                }
                else if (distance < 2f)  // slow down when closer
                {
                    // Leg speed falls with distance: 2 units gives 1.5, matching walkInit's speed,
                    // 1 unit gives 1.25 and 0.5 gives 1.125.
                    setLimbsSpeed(distance / 4 + 1);
                }
                break;
            case 4:
                if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
                {
                    subState = 2;
                }
                break;
        }

        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            // Undoes the double head speed set in subState 1 before entering the fight.
            headAnimator.speed = 1f;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1F, 3f);

            int randomInt = Random.Range(0, 5);
            if (randomInt == 0)
            {
                headAnimator.CrossFade("HeadLeft", 1F);
            }
            else if (randomInt == 1)
            {
                headAnimator.CrossFade("HeadRight", 1F);
            }
            else if (randomInt == 2)
            {
                headAnimator.CrossFade("Idle", 1F);
            }
            else if (randomInt == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 1F);
            }
            else if (randomInt == 4)
            {
                headAnimator.CrossFade("HeadRight2", 1F);
            }
        }

        elephantAudio.processIdleSounds();
    }

    /// <summary>
    /// subState 1 starts a run at animator speed 3.5. subState 2 retargets the closest enemy on
    /// each call and falls back to defaultIdleState when there is none.
    /// </summary>
    protected override void processFightState()
    {
        switch (subState)
        {
            case 1:
                timeTillHeadAttackChange = 0;
                runInit(0.5f, 3.5f);
                subState = 2;
                break;
            case 2:
                if (enemySearcher.getClosestEnemy() != null)
                {
                    motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

                    // Measured from the enemySearcher's transform, not the spine, and in 3D rather
                    // than the 2D distance the movement states use.
                    float distance = Vector3.Distance(enemySearcher.transform.position, motionTarget.transform.position);
                    if (distance < 4F)
                    {
                        // Within 4 units a new head attack starts every 2–4 s. Random.Range(0, 2)
                        // returns 0 or 1, so the two attacks are equally likely.
                        if (Time.timeSinceLevelLoad > timeTillHeadAttackChange)
                        {
                            timeTillHeadAttackChange = Time.timeSinceLevelLoad + Random.Range(2f, 4f);

                            if (Random.Range(0, 2) > 0)
                            {
                                headAnimator.CrossFade("HeadAttack2", 0.5f);
                            }
                            else
                            {
                                headAnimator.CrossFade("HeadAttack", 0.5f);
                            }

                            // The neck is stiffened for attacks and restored once the enemy is out
                            // of range or the elephant goes idle.
                            jointStrengthControl.stiffenNeckStrength();
                        }
                    }
                    else
                    {
                        // Reset to zero so the next approach within 4 units attacks immediately.
                        timeTillHeadAttackChange = 0;

                        if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                        {
                            headAnimator.Play("Idle");
                            jointStrengthControl.restoreNeckStrength();
                        }

                        // Switches back to RUN by playing the front legs' Walk state directly,
                        // leaving animator speeds and centers of mass unchanged.
                        if (activityMode != ActivityMode.RUN)
                        {
                            frontLegsAnimator.Play("Walk");
                            activityMode = ActivityMode.RUN;
                        }
                    }

                    // Fires whenever the target is within 30 units and a launcher is assigned.
                    if (distance < 30f && missileLauncher != null)
                    {
                        missileLauncher.shoot(motionTarget.transform);
                    }
                }
                else
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
                break;
        }

        elephantAudio.processAttackSounds();
    }

    /// <summary>
    /// subState 1 waits until upright before starting the run. The run switches to a walk at 1.5
    /// once within 3 units on the same floor. It ends at 0.5 units on the same floor or after 5 s
    /// of walking.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        switch (subState)
        {
            case 1: 
                if (isUpright())
                {
                    headAnimator.CrossFade("Idle", 0.3f);
                    jointStrengthControl.restoreNeckStrength();
                    runInit(0.5f, 3.5f);
                    subState = 2;
                }
                break;
            case 2:
                if ((Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 3f) &&
                    sameFloor(motionTarget.transform.position, -1f, 4f))
                {
                    walkInit(0.5f, 1.5F);
                    timeWalking = 0;
                    subState = 3;
                }
                break;
            case 3:
                float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                
                timeWalking += Time.deltaTime;
                if ((distance < 0.5F && 
                     sameFloor(motionTarget.transform.position, -1f, 4f))
                     || timeWalking > 5f) // close enough or trying too long
                {
                    subState = 1;
                    mode = defaultIdleState; 
                }
                break;
        }
    }

    /// <summary>
    /// Walks the whole way. It ends within 0.5 units on the same floor, or after 6 s spent within 5
    /// units, which covers a target that cannot be reached exactly.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
        switch (subState)
        {
            case 1: 
                if (isUpright())
                {
                    headAnimator.CrossFade("Idle", 0.3f);
                    jointStrengthControl.restoreNeckStrength();
                    walkInit(0.5f, 1.5F);
                    timeWalkingInVicinity = 0;
                    subState = 2;
                }
                break;
            case 2:
                float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                
                if (distance < 0.5F && 
                    sameFloor(motionTarget.transform.position, -1f, 4f))
                {
                    subState = 1;
                    mode = defaultIdleState; 
                }
                else if (distance < 5F && sameFloor(motionTarget.transform.position, -1f, 4f))
                {
                    timeWalkingInVicinity += Time.deltaTime;
                }

                if (timeWalkingInVicinity > 6f)
                {
                    subState = 1;
                    mode = defaultIdleState; 
                }
                break;
        }
    }

    /// <summary>
    /// While off balance the elephant waits for the get-up time, partially restores limb strength
    /// once, and keeps pushing to balance until it is upright. Otherwise it checks the tilt each
    /// call and starts a new fall when the tilt crosses the limit.
    /// </summary>
    private void checkBalance(float forwardAngleMax)
    {
        if (isOffBalance)
        {
            // Needs both an upright pose and at least 1 s past the get-up time. Recovery restores
            // full limb strength and opens a 1 s extraBalancingTime window.
            if (isUpright() && Time.timeSinceLevelLoad > timeToStartGettingUp + 1f)  // Add some delay not to jitter too much
            {
                isOffBalance = false;

                jointStrengthControl.restoreLimbsStrength();
                extraBalancingTime = Time.timeSinceLevelLoad + 1f;
            }

            if (Time.timeSinceLevelLoad > timeToStartGettingUp)
            {
                if (!spineRestored)
                {
                    spineRestored = true;
                    jointStrengthControl.restoreLimbsStrengthPartial();
                }

                // for unknown reason, need to press harder to keep the balance when it's almost fallen
                balancing(12000, 3f);
            }
        }
        else
        {
            // This window matters because falls trigger at a tilt of 0.3 while isUpright accepts
            // up to 0.4. A pose between the two counts as upright yet would immediately start a
            // new fall.
            if (extraBalancingTime > Time.timeSinceLevelLoad) // not to jitter too much
            {
                balancing(12000, 3f);
            }
            else if (Mathf.Abs(backSpineRigidBody.transform.up.y) > 0.3F || Mathf.Abs(forwardDirection().y) > forwardAngleMax || backSpineRigidBody.transform.forward.y < 0)
            {
                // Every caller passes 0.3 as forwardAngleMax. A fall trigger is |up.y| > 0.3,
                // |forward y| > forwardAngleMax, or the spine's forward axis pointing downward.
                jointStrengthControl.breakLimbsTemporarily();
                isOffBalance = true;
                spineRestored = false;
                // Delay = 4 + random 0–2 − 2 × health ratio: a ratio of 1 gives 2–4 s and a ratio
                // of 0.5 gives 3–5 s, so weaker elephants lie longer.
                timeToStartGettingUp = Time.timeSinceLevelLoad + 4f + Random.Range(0f, 2f) - damageProcessorScript.getHealthRatio() * 2f;
            }
        }
    }

    private void setLimbsSpeed(float speed)
    {
        frontLegsAnimator.speed = speed;
        backLegsAnimator.speed = speed;
    }

    /// <summary>
    /// Unit vector from the front spine body to frontRef; its y component measures the
    /// front-to-back pitch used by the tilt checks.
    /// </summary>
    public override Vector3 forwardDirection()
    {
        return (frontRef.position - frontSpineRigidBody.transform.position).normalized;
    }

    protected override Rigidbody getRigidBodyForBalancing() 
    {
        return backSpineRigidBody;
    }

    protected override Rigidbody getRigidBodyForRunning() 
    {
        return frontSpineRigidBody;
    }

    public override bool isUpright()
    {
        // Upright means the back spine's up and the forward direction both have |y| below 0.4 and
        // the spine's forward axis points upward.
        return Mathf.Abs(backSpineRigidBody.transform.up.y) < 0.4 && Mathf.Abs(forwardDirection().y) < 0.4F && backSpineRigidBody.transform.forward.y > 0;
    }

    public override Vector3 getHeightReferencePos()
    {
        return backSpineRigidBody.position;
    }

    public override Transform getHeightReference()
    {
        return backSpineRigidBody.transform;
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the prop scale: a scale of 2 makes 9 units count as off the ground.
        return 4.5f * getPropsOverride().getScale();
    }

    protected override void offTheGroundExtraProcessing()
    {
        jointStrengthControl.breakLimbsTemporarily();
        // Limbs go limp at takeoff, and the peak is reset so each fall measures only its own
        // speed.
        maxFallSpeed = 0;
    }

    protected override void processingFallingExtraProcessing()
    {
        if (backSpineRigidBody.velocity.magnitude > maxFallSpeed)
        {
            maxFallSpeed = backSpineRigidBody.velocity.magnitude;
        }
    }

    protected override void hitTheGroundExtraProcessing()
    {
        // Damage = peak speed² / 100 × default initial health: a peak of 10 deals the full default
        // health and a peak of 5 deals a quarter of it.
        damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 100 * damageProcessorScript.getDefaultInitHealth());
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 3f;
    }

    public override void increaseAliveCount()
    {
        elephantsAliveCount++;
        ElephantAudio.updatePeriodTimes(elephantsAliveCount);
    }

    public override void decreaseAliveCount()
    {
        elephantsAliveCount--;
        ElephantAudio.updatePeriodTimes(elephantsAliveCount);
    }

    public override float getPrice()
    {
        return price;
    }

    public override int getPrefabIndex()
    {
        return prefabIndex;
    }
}
