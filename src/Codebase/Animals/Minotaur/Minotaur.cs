/*
 * Runs the Minotaur's AI as a set of per-mode handlers. Each handler steps through a small integer
 * subState machine, and each step sets animator states, joint stiffness and the shared
 * motionTarget position. The movement handlers (idling, walking, running) apply balancing and
 * steering only while the body is stable, and they call checkBalance on every pass. Idle and
 * search modes switch to FIGHT as soon as the enemy searcher reports an enemy. Fight mode then
 * runs toward the enemy and punches it, or lifts and releases an enemy caught on a hook. The
 * forced-destination modes return to defaultIdleState when they arrive or when they time out.
 */
using UnityEngine;
using UmbraEvolution.UmbraMazeMagician;	

public class Minotaur : Primates
{
    /// <summary>
    /// This counter is static, so every Minotaur shares it; the alive-count overrides below change
    /// it by one.
    /// </summary>
    private static int aliveCount = 0;

    public MinotaurJointStrengthControl jointStrengthControl;

    /// <summary>
    /// Stores an absolute Time.timeSinceLevelLoad value. It starts at 0, so the first idle or
    /// search pass picks a head animation straight away.
    /// </summary>
    private float timeTillNextHeadMovement;

    public ClawHook hook1;
    public ClawHook hook2;

    private float timeTillNextSearchMove;
    private float timeWalking;

    private float distanceToTarget;

    private float timeInState;
    /// <summary>
    /// Holds the mass reported by the hook when a light enemy is caught. It scales the upward force
    /// applied during the throw.
    /// </summary>
    private float enemyMass;

    /// <summary>
    /// Counts only the time spent within 5 units of a forced-walk target, not the whole walk.
    /// </summary>
    private float timeWalkingInVicinity;

    /// <summary>
    /// Unity measures maxAngularVelocity in radians per second, so both spine bodies are capped at
    /// 15 rad/s.
    /// </summary>
    protected override void extraStartProcessing()
    {
        this.upperSpineRigidBody.maxAngularVelocity = 15f;
        this.lowerSpineRigidBody.maxAngularVelocity = 15f;
    }

    protected override void extraFixedUpdateProcessing()
    {

    }

    /// <summary>
    /// Balancing torque is applied only when both the sideways and front checks pass at 0.5, but
    /// checkBalance runs on every call whether or not they pass.
    /// </summary>
    protected override void processIdling()
    {

        if (this.isSidewaysDirectionStable(0.5f) && this.isFrontDirectionStable(0.5f))
        {
            this.balancing(1000f, 10f);
        }
 
        this.checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 2000f, 10f, 0f);
    }

    protected override void processWalking()
    {

        if (this.isSidewaysDirectionStable(0.5f) && this.isFrontDirectionStable(0.5f))
        {
            this.balancing(1000f, 10f);
            this.direction(1000f, 4f);
        }
        
        this.checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 2000f, 10f, 0f);
    }

    /// <summary>
    /// Running uses higher balancing and steering values than walking, and it adds run forces. Its
    /// checkBalance thresholds are looser as well (0.6 instead of 0.5).
    /// </summary>
    protected override void processRunning()
    {
        if (this.isSidewaysDirectionStable(0.5f) && this.isFrontDirectionStable(0.5f))
        {
            this.balancing(2500f, 10f);
            this.direction(1500f, 7f);

            this.applyRunForces(600f, 300f, 5f);
        }

        this.checkBalance(0.6f, 0.6f, 0.2f, 0.2f, 2000f, 10f, 0f);

        
    }

    protected override void processAttacking()
    {

    }

    /// <summary>
    /// subState 1 sets up idle once and moves to 2, which does nothing, so the setup is not
    /// repeated every frame.
    /// </summary>
    protected override void processIdleState()
    {
        if (this.subState == 1)
        {
            this.idleInit(0.5f);
            this.jointStrengthControl.setJointNormalStrength();
            this.subState = 2;
        }
        else if (this.subState == 2)
        {

        }

        // This check runs after the subState step, so on the frame an enemy appears it overrides
        // whatever was set above. It resets subState to 1 so that fight mode starts from its own
        // setup step.
        if (this.enemySearcher.getClosestEnemy() != null)
        {
            this.motionTarget.transform.position = this.enemySearcher.getClosestDamagePoint().transform.position;
            this.subState = 1;
            this.mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > this.timeTillNextHeadMovement)
        {
            this.timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);

            // The integer overload of Random.Range excludes the upper bound, so type is 0 to 4 and
            // each of the five head animations can be picked.
            int type = UnityEngine.Random.Range(0, 5);

            if (type == 0)
            {
                this.headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (type == 1)
            {
                this.headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (type == 2)
            {
                this.headAnimator.CrossFade("HeadIdle", 0.3f); ;
            }
            else if (type == 3)
            {
                this.headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (type == 4)
            {
                this.headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
        
    }

    /// <summary>
    /// The subStates cycle 1 → 4 → 2 → 3 → 4 → 2 …: set up, wait, pick a point, walk to it, then
    /// wait again.
    /// </summary>
    protected override void processEnemySearchState()
    {
        if (this.subState == 1)
        {
            this.idleInit(0.5f);
            this.jointStrengthControl.setJointNormalStrength();
            this.timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            this.subState = 4;
        }
        else if (this.subState == 2)
        {
            // The right and forward axes are flattened by dropping y, but they are not normalized.
            // If the spine tilts, the 4–6 unit offsets along each axis come out shorter, and the
            // target stays at the spine's own height.
            this.motionTarget.transform.position = this.lowerSpineRigidBody.transform.position + new Vector3(this.lowerSpineRigidBody.transform.right.x, 0, this.lowerSpineRigidBody.transform.right.z) * Random.Range(4f, 6f) * Util.negOrPos() + new Vector3(this.lowerSpineRigidBody.transform.forward.x, 0, this.lowerSpineRigidBody.transform.forward.z) * Random.Range(4f, 6f) * Util.negOrPos();
            this.walkInit(0.5f, 1.5f);
            this.timeWalking = 0f;
            this.subState = 3;
        }
        else if (this.subState == 3)
        {
            float distance = Util.getDistance2D(this.lowerSpineRigidBody.transform.position, this.motionTarget.transform.position);
            this.timeWalking += Time.deltaTime;

            // The 10-second limit ends a walk that never reaches its point. Without it the
            // Minotaur could stay in subState 3 indefinitely.
            if (distance < 0.5f || this.timeWalking > 10f)
            {
                this.idleInit(0.5f);
                this.timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(3f, 5f);
                this.subState = 4;
            }
        }
        else if (this.subState == 4)
        {
            if (Time.timeSinceLevelLoad > this.timeTillNextSearchMove)
            {
                this.subState = 2;
            }
        }

        if (this.enemySearcher.getClosestEnemy() != null)
        {
            this.motionTarget.transform.position = this.enemySearcher.getClosestDamagePoint().transform.position;
            this.subState = 1;
            this.mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > this.timeTillNextHeadMovement)
        {
            this.timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);

            int type = UnityEngine.Random.Range(0, 5);

            if (type == 0)
            {
                this.headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (type == 1)
            {
                this.headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (type == 2)
            {
                this.headAnimator.CrossFade("HeadIdle", 0.3f); ;
            }
            else if (type == 3)
            {
                this.headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (type == 4)
            {
                this.headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    /// <summary>
    /// subState 1 starts the run, 2 closes in, 3 attacks, 4 starts a throw and 5 lifts and then
    /// releases. A hooked enemy can divert steps 1–3 into step 4.
    /// </summary>
    protected override void processFightState()
    {
        if (this.enemySearcher.getClosestEnemy() != null)
        {
            this.motionTarget.transform.position = this.enemySearcher.getClosestDamagePoint().transform.position;
            // The distance is measured from the enemy searcher's transform, not from the spine,
            // and it is in 3D rather than 2D.
            this.distanceToTarget = Vector3.Distance(this.enemySearcher.transform.position, this.motionTarget.transform.position);

            if (this.subState == 1)
            {
                this.runInit(0.2f, 3.6f);
                this.headAnimator.CrossFade("HeadIdle", 0.2f);
                this.jointStrengthControl.setJointNormalStrength();
                this.subState = 2;
            }
            else if (this.subState == 2)
            {
                // The attack starts below 5 units and only stops above 6 (in subState 3), so the
                // gap stops it from flickering. At 5.5 units it keeps attacking.
                if (distanceToTarget < 5f)
                {
                    this.armsAnimator.CrossFade("ArmsPunching", 1.5f);
                    this.headAnimator.CrossFade("HeadGoring", 0.2f);
                    this.subState = 3;
                }
            }
            else if (this.subState == 3)
            {
                // This is called on every frame of the attack, but the joint control only rewrites
                // the drives when they are not already at attack strength.
                this.jointStrengthControl.setJointAttackStrength();

                if (distanceToTarget > 6f)
                {
                    this.subState = 1;
                }
            }
            else if (this.subState == 4)
            {
                this.armsAnimator.CrossFade("ArmsThrowUp", 1.5f);
                this.timeInState = 0f;
                this.subState = 5;
            }
            else if (this.subState == 5)
            {
                this.timeInState += Time.deltaTime;

                if (this.hook1.isPiercing())
                {
                    // The force is applied to the single pierced rigidbody but is scaled by the
                    // whole animal's reported mass. For a 40-mass enemy that is 40 × 9 = 360
                    // upward on each pass.
                    this.hook1.getPiercedRigidBody().AddForce(Vector3.up * this.enemyMass * 9f);
                }

                if (this.hook2.isPiercing())
                {
                    this.hook2.getPiercedRigidBody().AddForce(Vector3.up * this.enemyMass * 9f);
                }

                // Lifting lasts until 0.25 s. After that the hooks let go, and the remaining time
                // until 0.75 s lets the throw animation play before the run restarts.
                if (this.timeInState > 0.25f)
                {
                    if (this.hook1.isPiercing())
                    {
                        this.hook1.stopPiercing();
                    }

                    if (this.hook2.isPiercing())
                    {
                        this.hook2.stopPiercing();
                    }
                }

                if (this.timeInState > 0.75f)
                {
                    this.subState = 1;
                }
            }

            // The subState <= 3 guard stops a throw in progress (4 or 5) from restarting. hook1
            // has priority, and hook2 is checked only when hook1 doesn't qualify. A 30-mass catch
            // starts a throw, but an 80-mass catch does not.
            if (this.hook1.isPiercing() && this.hook1.getPiercedAnimalMass() < 50f && this.subState <= 3)
            {
                this.subState = 4;
                this.enemyMass = this.hook1.getPiercedAnimalMass();
            }
            else if (this.hook2.isPiercing() && this.hook2.getPiercedAnimalMass() < 50f && this.subState <= 3)
            {
                this.subState = 4;
                this.enemyMass = this.hook2.getPiercedAnimalMass();
            }
        }
        else
        {
            // If no enemy remains, the state resets so the next fight starts again from run setup.
            this.subState = 1;
            this.mode = this.defaultIdleState;
        }
    }

    /// <summary>
    /// The run only starts once the body is stable. Within 2 units (2D) on the same floor it drops
    /// to a walk, and it ends within 0.5 units or after 5 s of walking.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        if (this.subState == 1)
        {
            if (this.isSidewaysDirectionStable(0.5f) && this.isFrontDirectionStable(0.5f))
            {
                this.headAnimator.CrossFade("HeadIdle", 0.3f);
                this.jointStrengthControl.setJointNormalStrength();
                this.runInit(0.2f, 3.6f);
                this.subState = 2;
            }
        }
        else if (this.subState == 2)
        {
            if (Util.getDistance2D(this.lowerSpineRigidBody.transform.position, this.motionTarget.transform.position) < 2f
                && this.sameFloor(this.motionTarget.transform.position, 0f, 2.5f) == true)
            {
                this.walkInit(0.5f, 1.5f);
                this.timeWalking = 0f;
                this.subState = 3;
            }
        }
        else if (this.subState == 3)
        {
            float distance = Util.getDistance2D(this.lowerSpineRigidBody.transform.position, this.motionTarget.transform.position);
            this.timeWalking += Time.deltaTime;

            if ((distance < 0.5f && this.sameFloor(this.motionTarget.transform.position, 0f, 2.5f) == true) || this.timeWalking > 5f)
            {
                this.subState = 1;
                this.mode = this.defaultIdleState;
            }
        }
    }

    /// <summary>
    /// This mode has no overall timeout. The 6-second limit counts only while within 5 units on the
    /// same floor, so a target that is never approached keeps the walk going.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
        if (this.subState == 1)
        {
            if (this.isSidewaysDirectionStable(0.5f) && this.isFrontDirectionStable(0.5f))
            {
                this.headAnimator.CrossFade("HeadIdle", 0.3f);
                this.walkInit(0.5f, 1.5f);
                this.jointStrengthControl.setJointNormalStrength();
                this.timeWalkingInVicinity = 0f;
                this.subState = 2;
            }
        }
        else if (this.subState == 2)
        {
            float distance = Util.getDistance2D(this.lowerSpineRigidBody.transform.position, this.motionTarget.transform.position);

            if (distance < 0.5f && this.sameFloor(this.motionTarget.transform.position, 0f, 2.5f) == true) 
            {
                this.subState = 1;
                this.mode = this.defaultIdleState;
            }
            else if(distance < 5f && this.sameFloor(this.motionTarget.transform.position, 0f, 2.5f) == true)
            {
                this.timeWalkingInVicinity += Time.deltaTime;
            }

            if(this.timeWalkingInVicinity > 6f)
            {
                this.subState = 1;
                this.mode = this.defaultIdleState;
            }
        }
    }

    private void idleInit(float crossPhade)
    {
        this.activityMode = ActivityMode.IDLE;
        this.legsAnimator.CrossFade("LegsIdle", crossPhade);
        this.armsAnimator.CrossFade("ArmsIdle", crossPhade);
        this.legsAnimator.speed = 1f;
        this.armsAnimator.speed = 1f;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        this.activityMode = ActivityMode.WALK;
        this.legsAnimator.CrossFade("LegsWalk", crossPhade);
        this.armsAnimator.CrossFade("ArmsWalk", crossPhade);
        this.legsAnimator.speed = walkSpeed;
        this.armsAnimator.speed = walkSpeed;
    }

    /// <summary>
    /// The arms always play at 2.5 in a run, whatever runSpeed is; only the legs follow runSpeed.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed)
    {
        this.activityMode = ActivityMode.RUN;
        this.legsAnimator.CrossFade("LegsRun", crossPhade);
        this.armsAnimator.CrossFade("ArmsRun", crossPhade);
        this.legsAnimator.speed = runSpeed;
        this.armsAnimator.speed = 2.5f;
    }

    /// <summary>
    /// The height scales with the model, so a scale of 2 gives 6.
    /// </summary>
    protected override float heightConsideredOffGround()
    {
        return 3F * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed)
    {
        this.legsAnimator.speed = speed;
        this.armsAnimator.speed = speed;
    }

    public override void increaseAliveCount()
    {
        Minotaur.aliveCount++;
    }

    public override void decreaseAliveCount()
    {
        Minotaur.aliveCount--;
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 42f;
    }

    public override int getPrefabIndex()
    {
        return 64;
    }
}
