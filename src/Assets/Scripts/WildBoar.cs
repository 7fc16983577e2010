/*
 * Controls a physics-driven wild boar whose two spine rigidbodies are held up by joint drives and
 * moved by separate leg and head animators. Each AI mode handler runs a small subState machine
 * where 1 means "initialise", and every mode change here also resets subState to 1 so the next
 * handler starts fresh. The idle, walk and run init methods pick the leg animation, its speed and
 * the spine centers of mass. processActivityMode then applies the balancing and steering forces
 * that fit the current activityMode. checkBalance makes the body go limp through
 * WildBoarJointStrengthControl when it tilts too far, and firms it up again once it is upright;
 * falls from a height turn peak speed into damage.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;

public class WildBoar : Quadripeds
{
    public int prefabIndex;
    //MONEY
    public float price;
    //GENERAL CONTROL
    public Mine mine;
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
    public WildBoarJointStrengthControl jointStrengthControl;
    public WildBoarAudio wildBoarAudio;
    /// <summary>
    /// Shared by every boar instance, so the audio periods set in increase/decreaseAliveCount
    /// reflect the whole population, not this animal.
    /// </summary>
    private static int wildBoarAliveCount;

    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;
    private float timeWalking;
    private float timeWalkingInVicinity;
    /// <summary>
    /// Starts true; a fall clears it so checkBalance restores the spine drive exactly once per
    /// recovery.
    /// </summary>
    private bool spineRestored = true;
    private bool isOffBalance;
    /// <summary>
    /// Absolute time (timeSinceLevelLoad) after which an off-balance boar starts pushing itself
    /// back up.
    /// </summary>
    private float timeToStartGettingUp;
    /// <summary>
    /// Absolute time until which balancing keeps running after the boar is upright again, so it
    /// settles instead of tipping straight back over.
    /// </summary>
    private float extraBalancingTime;
    /// <summary>
    /// Peak speed seen during the current fall; reset when leaving the ground and read on landing.
    /// </summary>
    private float maxFallSpeed;

    protected override void extraStartProcessing()
    {
        // Lets the back spine rotate at up to 15 rad/s; Unity's default cap is 7, which would clip
        // strong balancing torques.
        backSpineRigidBody.maxAngularVelocity = 15;
    }

    protected override void extraFixedUpdateProcessing()
    {
        
    }

    protected override void processActivityMode()
    {
        // A dead boar gets no balancing or steering forces at all, so the ragdoll set up in
        // WildBoarDamageProcessor falls freely.
        if (damageProcessorScript.getHealth() > 0)
        {
            if (activityMode == ActivityMode.IDLE)
            {
                sidewaysBalancing(35, 5);
                frontBalancing(35, 5);
                checkBalance(0.5f);
            }
            else if (activityMode == ActivityMode.WALK)
            {
                sidewaysBalancing(35, 5);
                frontBalancing(35, 5);
                if (isUpright())
                {
                    direction(120, 50, 2);
                }
                checkBalance(0.5f);
            }
            else if (activityMode == ActivityMode.RUN)
            {
                // While running, every corrective force is skipped until the boar is upright, but
                // checkBalance still runs so a fall can be detected and recovered.
                if (isUpright())
                {
                    sidewaysBalancing(50, 5);
                    frontBalancing(200, 10);
                    direction(400, 80, 10);
                    applyRunForces(100, 100, 10);
                }
                checkBalance(0.5f);
            }
            else if (activityMode == ActivityMode.FIGHT_CROUCH)
            {
                if (isUpright())
                {
                    direction(120, 50, 3);
                    applyRunForces(50, 80, 10);
                }
                // Fight-crouch tolerates a steeper forward tilt (0.7 instead of 0.5) before the
                // boar counts as fallen.
                checkBalance(0.7f);
            }
        }
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        frontLegsAnimator.CrossFade("Walk", crossPhade);
        backLegsAnimator.CrossFade("Walk", crossPhade);
        frontLegsAnimator.speed = walkSpeed;
        backLegsAnimator.speed = walkSpeed;
        // Rigidbody.centerOfMass is in the body's local space while localPosition is relative to
        // the parent, so these markers only line up if they are direct children of their spine
        // bodies.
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
        // Running uses its own center-of-mass markers; walkInit and idleInit move the centers back
        // to the normal ones.
        backSpineRigidBody.centerOfMass = backSpineRunCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineRunCOG.localPosition;
    }

    protected override void processIdleState()
    {
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.restoreNeckAndHeadStrength();
            subState = 2;
        }

        // This is checked in the same call as the init, so an idle boar can switch to FIGHT
        // straight away; motionTarget is aimed first so the fight handler has a destination.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // Every 3–6 s the head picks one of five clips, each equally likely (Random.Range with int
        // bounds excludes 5), and blends to it over 1 s.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(3f, 6f);
            int randMove = Random.Range(0, 5);
            if (randMove == 0)
            {
                headAnimator.CrossFade("HeadLeft", 1);
            }
            else if (randMove == 1)
            {
                headAnimator.CrossFade("HeadRight", 1);
            }
            else if (randMove == 2)
            {
                headAnimator.CrossFade("Idle", 1);
            }
            else if (randMove == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 1);
            }
            else if (randMove == 4)
            {
                headAnimator.CrossFade("HeadRight2", 1);
            }
        }

        wildBoarAudio.processIdleSounds();
    }

    protected override void processEnemySearchState()
    {
        if (subState == 1)
        {
            // The head animates at double speed while searching; the enemy-found branch below sets
            // it back to 1.
            headAnimator.speed = 2;
            idleInit(0.5f);
            jointStrengthControl.restoreNeckAndHeadStrength();
            // After init the machine goes to 4 (wait), then 2 (pick target), then 3 (walk), then
            // back to 4.
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            subState = 4;
        }
        else if (subState == 2)
        {
            // The new target lies 2–3.5 units along the back spine's right axis and 2–3.5 along
            // its up axis, both flattened onto the XZ plane, each multiplied by Util.negOrPos().
            motionTarget.transform.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * Random.Range(2f, 3.5f) * Util.negOrPos() + new Vector3(backSpineRigidBody.transform.up.x, 0, backSpineRigidBody.transform.up.z) * Random.Range(2f, 3.5f) * Util.negOrPos();
            walkInit(0.5f, 2);
            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // The walk ends on arrival within 0.5 units or after 10 s, so a target the boar can't
            // reach does not stall the search.
            if (distance < 0.5f || timeWalking > 10)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 5f);
                subState = 4;
            }
            else if (distance < 1.5f)
            {
                // Within 1.5 units the legs slow with distance, for example 1.0 gives speed 1.5;
                // at exactly 1.5 this gives 2, the walk speed set by walkInit, so there is no
                // jump.
                setLimbsSpeed(distance + 0.5f);
            }
        }
        else if (subState == 4)
        {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }

        // Runs after the subState step, so finding an enemy overrides whatever search step just
        // ran.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            headAnimator.speed = 1;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // Head glances come more often here (every 1–3 s) and blend faster (0.3 s) than in the
        // idle state.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            int randMove = Random.Range(0, 5);
            if (randMove == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (randMove == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (randMove == 2)
            {
                headAnimator.CrossFade("Idle", 0.3f);
            }
            else if (randMove == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (randMove == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }

        wildBoarAudio.processIdleSounds();
    }

    protected override void processFightState()
    {
        if (subState == 1)
        {
            runInit(0.5f, 3.5f);
            subState = 2;
        }
        else if (subState == 2)
        {
            if (enemySearcher.getClosestEnemy() != null)
            {
                motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
                // Attack range is measured from the enemy searcher's own transform, not from the
                // back spine used for movement distances.
                if (Util.getDistance2D(enemySearcher.transform.position, motionTarget.transform.position) < 2)
                {
                    // The guard stops Play from restarting the clip on every call and applies the
                    // neck stiffening only once per switch.
                    if (headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttack") == false)
                    {
                        headAnimator.Play("HeadAttack");
                        jointStrengthControl.stiffenNeckAndHeadStrength();
                    }
                }
                else
                {
                    if (headAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle") == false)
                    {
                        headAnimator.Play("Idle");
                        jointStrengthControl.restoreNeckAndHeadStrength();
                    }
                }
            }
            else
            {
                // Losing the enemy returns the boar to its default idle mode, with subState 1 so
                // that mode initialises.
                subState = 1;
                mode = defaultIdleState;
            }
        }

        wildBoarAudio.processAttackSounds();
    }

    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            // The run starts only once the boar is upright, so a fallen boar waits in subState 1.
            if (isUpright())
            {
                headAnimator.CrossFade("Idle", 0.3f);
                runInit(0.5f, 3.5f);
                jointStrengthControl.restoreNeckAndHeadStrength();
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            // Within 3 units on the same floor the boar switches to a walk for the last stretch.
            if (distance < 3 && sameFloor(motionTarget.transform.position, 0, 2))
            {
                walkInit(0.5f, 2);
                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // && binds tighter than ||, so 5 s of walking ends the move even when the boar is far
            // away or on another floor.
            if (distance < 0.5f && sameFloor(motionTarget.transform.position, 0, 2) || timeWalking > 5)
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
            // The walk also waits until the boar is upright, as in the forced run.
            if (isUpright())
            {
                headAnimator.CrossFade("Idle", 0.3f);
                walkInit(0.5f, 2);
                jointStrengthControl.restoreNeckAndHeadStrength();
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            // Reaching the target ends the move only when it is also on the same floor.
            if (distance < 0.5f && sameFloor(motionTarget.transform.position, 0, 2))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (distance < 5 && sameFloor(motionTarget.transform.position, 0, 2))
            {
                // Time is counted only while the boar is within 5 units on the same floor; going
                // further away pauses the count but does not reset it.
                timeWalkingInVicinity += Time.deltaTime;
            }
            // After 6 s in total near the target the boar gives up, for example when it keeps
            // circling a point it can't reach.
            if (timeWalkingInVicinity > 6)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Decides when the boar has fallen and manages getting back up; forwardAngleMax is the limit
    /// on the vertical part of forwardDirection before the boar counts as tipped.
    /// </summary>
    private void checkBalance(float forwardAngleMax)
    {
        if (isOffBalance)
        {
            // Regaining upright posture brings back the drives saved in the joint control states
            // and adds a further second of balancing.
            if (isUpright())
            {
                jointStrengthControl.restoreLimbsStrength();
                isOffBalance = false;
                extraBalancingTime = Time.timeSinceLevelLoad + 1f;
            }
            // The spine drive and balancing come back only after the fall delay, so the boar first
            // lies limp.
            if (Time.timeSinceLevelLoad > timeToStartGettingUp)
            {
                if (!spineRestored)
                {
                    spineRestored = true;
                    jointStrengthControl.restoreSpineStrength();
                }
                balancing(150, 5);
            }
        }
        else
        {
            if (extraBalancingTime > Time.timeSinceLevelLoad)
            {
                balancing(150, 5);
            }
            else if (Mathf.Abs(backSpineRigidBody.transform.up.y) > 0.3f || Mathf.Abs(forwardDirection().y) > forwardAngleMax || backSpineRigidBody.transform.forward.y < 0)
            {
                // Fallen means the back spine's up axis has more than 0.3 vertical, the forward
                // direction tilts past forwardAngleMax, or the spine's forward axis points
                // downward.
                jointStrengthControl.breakLimbsTemporarily();
                isOffBalance = true;
                spineRestored = false;
                // Healthier boars get up sooner: a health ratio of 1 gives 1–1.5 s and a ratio of
                // 0.5 gives 2–2.5 s, because the ratio times 2 comes off the base 3–3.5 s.
                timeToStartGettingUp = Time.timeSinceLevelLoad + 3f + Random.Range(0f, 0.5f) - damageProcessorScript.getHealthRatio() * 2;
            }
        }
    }

    private void setLimbsSpeed(float speed)
    {
        frontLegsAnimator.speed = speed;
        backLegsAnimator.speed = speed;
    }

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

    /// <summary>
    /// These limits are tighter than the fall limits in checkBalance (0.3 forward tilt against 0.5
    /// or 0.7), so there is a band where the boar is neither fallen nor upright and steering
    /// pauses.
    /// </summary>
    public override bool isUpright()
    {
        if (Mathf.Abs(backSpineRigidBody.transform.up.y) < 0.3f && Mathf.Abs(forwardDirection().y) < 0.3f && backSpineRigidBody.transform.forward.y > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public override Vector3 getHeightReferencePos()
    {
        return backSpineRigidBody.position;
    }

    public override Transform getHeightReference()
    {
        return backSpineRigidBody.transform;
    }

    /// <summary>
    /// The off-ground height grows with scale, for example 7 units at scale 2.
    /// </summary>
    protected override float heightConsideredOffGround()
    {
        return 3.5f * getPropsOverride().getScale();
    }

    protected override void offTheGroundExtraProcessing()
    {
        // Going limp in the air keeps the joint drives from fighting the fall; the peak speed
        // starts again from 0.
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

    protected override void hitTheGroundExtraProcessing()
    {
        // Damage grows with the square of the peak speed, as a fraction of default health: at
        // speed 10 it is 100/250 = 0.4 of the default health of 100 in WildBoarDamageProcessor,
        // which is 40, and about 15.8 is a full 100.
        damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 250 * damageProcessorScript.getDefaultInitHealth());
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1;
    }

    public override void increaseAliveCount()
    {
        // Every change pushes the new population into the shared sound periods.
        wildBoarAliveCount++;
        WildBoarAudio.updatePeriodTimes(wildBoarAliveCount);
    }

    public override void decreaseAliveCount()
    {
        wildBoarAliveCount--;
        WildBoarAudio.updatePeriodTimes(wildBoarAliveCount);
    }

    protected override void turnOffAIExtra()
    {
        // Not every boar has a mine, so the null check makes the weapon step optional.
        if (mine != null)
        {
            mine.disableWeapon();
        }
    }

    protected override void turnOnAIExtra()
    {
        if (mine != null)
        {
            mine.enableWeapon();
        }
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
