/*
 * Drives a physics-ragdoll fighter through the mode/subState state machine it inherits from
 * Humans. The process*State methods choose animations, motion targets and joint stiffness, and
 * processIdling/Walking/Running/Attacking apply balancing, steering and run forces for the current
 * activity. In idle and search, finding a closest enemy moves motionTarget onto that enemy's
 * damage point, resets subState to 1 and switches to FIGHT. Fighting returns to defaultIdleState
 * once no enemy is found. The init helpers pair each animation change with an arm center-of-mass
 * preset, normal or fighting.
 */
using UnityEngine;

public class BoldBilly : Humans
{
    /// <summary>
    /// State handlers switch this between normal and attack joint drives, and
    /// getJointStrengthControl hands it to the base class.
    /// </summary>
    public BoldBillyJointStrengthProcessor jointStrengthControl;

    /// <summary>
    /// Punch force is applied at this point, and the force direction runs from here to
    /// motionTarget.
    /// </summary>
    public Transform rightFist;

    public Rigidbody upperArmL;

    public Rigidbody lowerArmL;

    public Rigidbody upperArmR;

    public Rigidbody lowerArmR;

    /// <summary>
    /// Rest-pose markers: setArmsNormalCOG copies each localPosition into the matching arm
    /// rigidbody's centerOfMass.
    /// </summary>
    public Transform upperArmLCOG;

    public Transform lowerArmLCOG;

    public Transform upperArmRCOG;

    public Transform lowerArmRCOG;

    /// <summary>
    /// Fight-pose markers that setArmsFightingCOG copies when a fighting walk or run starts.
    /// </summary>
    public Transform upperArmLFightingCOG;

    public Transform lowerArmLFightingCOG;

    public Transform upperArmRFightingCOG;

    public Transform lowerArmRFightingCOG;

    /// <summary>
    /// Static, so one count is shared by every BoldBilly instance; only increaseAliveCount and
    /// decreaseAliveCount change it.
    /// </summary>
    private static int aliveCount = 0;

    /// <summary>
    /// This and the other timeTill* fields are absolute deadlines in Time.timeSinceLevelLoad
    /// seconds, not countdowns.
    /// </summary>
    private float timeTillNextHeadMovement;

    private float timeTillNextSearchMove;

    /// <summary>
    /// Seconds spent on the current walk leg, zeroed whenever a walk starts; search gives up after
    /// 10 s and forced run after 5 s.
    /// </summary>
    private float timeWalking;

    /// <summary>
    /// Horizontal distance kept between ticks; fight subState 3 recomputes it before using it for
    /// both the punch and disengage checks.
    /// </summary>
    private float distanceToTarget;

    private float timeTillNextPunch;

    /// <summary>
    /// Grows only while within 5 units on the same floor, so time spent far away never triggers the
    /// 6 s cutoff.
    /// </summary>
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
        // Raising the spine rigidbodies' angular speed cap to 50 rad/s lets large torques, such as
        // the punch twist, turn the torso faster than Unity's default limit allows.
        upperSpineRigidBody.maxAngularVelocity = 50f;
        lowerSpineRigidBody.maxAngularVelocity = 50f;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balancing runs only when both stability checks pass at tolerance 0.3; checkBalance runs
        // every tick either way.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(50f, 50f, 10f, 10f);
        }
        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 30f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(50f, 50f, 10f, 10f);
            direction(20f, 5f);
        }
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100f, 5f, 30f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(50f, 50f, 10f, 10f);
            direction(20f, 5f);
            applyRunForces(15f, 50f, 4f);
        }
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100f, 5f, 30f);
    }

    protected override void processAttacking()
    {
        // Attacking accepts a looser front tolerance (0.4) and passes larger first balancing
        // arguments (60 instead of 50) than the other activities.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.4f))
        {
            balancing(60f, 60f, 10f, 10f);
            direction(20f, 5f);
        }
        checkBalance(0.3f, 0.4f, 0.2f, 0.2f, 100f, 5f, 30f);
    }

    protected override void processIdleState()
    {
        switch (subState)
        {
            // subState 1 is a one-shot entry that sets idle animation and normal joints, then 2
            // just waits.
            case 1:
                idleInit(0.5f);
                jointStrengthControl.setJointNormalStrength();
                subState = 2;
                break;
            case 2:
                break;
        }
        // Runs after the switch, so a found enemy overrides whatever subState the switch set this
        // tick.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);
            // The integer Random.Range excludes its upper bound, so this picks 0 to 4, one of the
            // five head states, every 2–3 s.
            switch (Random.Range(0, 5))
            {
                case 0:
                    headAnimator.CrossFade("HeadLeft", 0.4f);
                    break;
                case 1:
                    headAnimator.CrossFade("HeadRight", 0.4f);
                    break;
                case 2:
                    headAnimator.CrossFade("HeadIdle", 0.4f);
                    break;
                case 3:
                    headAnimator.CrossFade("HeadLeft2", 0.4f);
                    break;
                case 4:
                    headAnimator.CrossFade("HeadRight2", 0.4f);
                    break;
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // Cycles 1 → 4 (wait) → 2 (pick a point) → 3 (walk) → 4, so the character wanders in short
        // random legs.
        switch (subState)
        {
            case 1:
                idleInit(0.5f);
                jointStrengthControl.setJointNormalStrength();
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(0.5f, 3f);
                subState = 4;
                break;
            case 2:
                // Offsets the body along its right and forward axes flattened onto the ground
                // plane, each scaled by 3.5–5 and by Util.negOrPos(). The flattened axes are not
                // renormalized, so a tilt shortens the step: a right axis with y = 0.6 keeps
                // horizontal length 0.8, giving 2.8–4 units.
                motionTarget.transform.position = lowerSpineRigidBody.transform.position + new Vector3(lowerSpineRigidBody.transform.right.x, 0f, lowerSpineRigidBody.transform.right.z) * Random.Range(3.5f, 5f) * Util.negOrPos() + new Vector3(lowerSpineRigidBody.transform.forward.x, 0f, lowerSpineRigidBody.transform.forward.z) * Random.Range(3.5f, 5f) * Util.negOrPos();
                walkInit(0.5f, 1.5f);
                timeWalking = 0f;
                subState = 3;
                break;
            case 3:
                {
                    float distance2D = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                    timeWalking += Time.deltaTime;
                    // Arrival means within 0.5 units; a leg that takes over 10 s is abandoned so
                    // an unreachable point cannot stall the search.
                    if (distance2D < 0.5f || timeWalking > 10f)
                    {
                        idleInit(0.5f);
                        timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
                        subState = 4;
                    }
                    break;
                }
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
            subState = 1;
            mode = AIMode.FIGHT;
        }
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);
            switch (Random.Range(0, 5))
            {
                case 0:
                    headAnimator.CrossFade("HeadLeft", 0.4f);
                    break;
                case 1:
                    headAnimator.CrossFade("HeadRight", 0.4f);
                    break;
                case 2:
                    headAnimator.CrossFade("HeadIdle", 0.4f);
                    break;
                case 3:
                    headAnimator.CrossFade("HeadLeft2", 0.4f);
                    break;
                case 4:
                    headAnimator.CrossFade("HeadRight2", 0.4f);
                    break;
            }
        }
    }

    protected override void processFightState()
    {
        // Re-aims at the closest damage point every tick; setJointAttackStrength skips reapplying
        // drives that are already set.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            jointStrengthControl.setJointAttackStrength();
            switch (subState)
            {
                case 1:
                    // Waits for the body to settle at the tighter 0.2 tolerance before starting
                    // the fighting run.
                    if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
                    {
                        runFightInit(0.5f, 3f);
                        headAnimator.CrossFade("HeadLeft2", 0.3f);
                        subState = 2;
                    }
                    break;
                case 2:
                    distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                    // Closes in at under 1.5 units on the same floor, and the first punch comes
                    // 0–0.3 s later.
                    if (distanceToTarget < 1.5f && sameFloor(motionTarget.transform.position, 1.5f, 1.5f))
                    {
                        walkFightInit(0.5f, 2f);
                        headAnimator.CrossFade("HeadLeft2", 0.3f);
                        timeTillNextPunch = Time.timeSinceLevelLoad + Random.Range(0f, 0.3f);
                        subState = 3;
                    }
                    break;
                case 3:
                    distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                    // A punch needs the cooldown to have passed and the target within 1 unit; each
                    // punch resets the cooldown to 1.1–1.3 s.
                    if (Time.timeSinceLevelLoad > timeTillNextPunch && distanceToTarget < 1f)
                    {
                        timeTillNextPunch = Time.timeSinceLevelLoad + Random.Range(1.1f, 1.3f);
                        // A head more than 0.5 above the target uses the low punch; otherwise
                        // Random.Range(0,1) > 0.2 gives about 80% power punches and 20% jabs.
                        if (headRigidBody.transform.position.y > motionTarget.transform.position.y + 0.5f)
                        {
                            armsAnimator.Play("ArmsPowerPunchLow");
                        }
                        else if (Random.Range(0f, 1f) > 0.2f)
                        {
                            armsAnimator.Play("ArmsPowerPunch");
                        }
                        else
                        {
                            armsAnimator.Play("ArmsJab");
                        }
                    }
                    // During the first 20% of each loop of either power punch clip (normalizedTime
                    // % 1 < 0.2), this adds a -200 yaw torque to the lower spine and a 200-unit
                    // push on the right forearm toward the target. Jabs get no extra force.
                    if ((armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsPowerPunch") || armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsPowerPunchLow")) && armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1f < 0.2f)
                    {
                        lowerSpineRigidBody.AddRelativeTorque(new Vector3(0f, -200f, 0f));
                        lowerArmR.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - rightFist.position) * 200f, rightFist.position);
                    }
                    // Leaving at 2.5 units but entering at 1.5 gives hysteresis: between those
                    // distances the current subState is kept, so it does not flicker.
                    if (distanceToTarget > 2.5f || !sameFloor(motionTarget.transform.position, 1.5f, 1.5f))
                    {
                        runFightInit(0.5f, 3f);
                        headAnimator.CrossFade("HeadLeft2", 0.3f);
                        subState = 2;
                    }
                    break;
            }
        }
        else
        {
            // No enemy: subState is reset so the next mode starts from its entry step.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    protected override void processEscape()
    {
    }

    protected override void processForcedRunToDestinationState()
    {
        // Runs until within 3 units on the same floor, then walks the rest until within 0.5 units
        // or after 5 s of walking.
        switch (subState)
        {
            case 1:
                if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
                {
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    jointStrengthControl.setJointNormalStrength();
                    runInit(0.5f, 3f);
                    subState = 2;
                }
                break;
            case 2:
                if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 3f && sameFloor(motionTarget.transform.position, 0f, 2f))
                {
                    walkInit(0.5f, 1.5f);
                    timeWalking = 0f;
                    subState = 3;
                }
                break;
            case 3:
                {
                    float distance2D = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                    timeWalking += Time.deltaTime;
                    if ((distance2D < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f)) || timeWalking > 5f)
                    {
                        subState = 1;
                        mode = defaultIdleState;
                    }
                    break;
                }
        }
    }

    protected override void processForcedWalkToDestinationState()
    {
        switch (subState)
        {
            case 1:
                if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
                {
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    jointStrengthControl.setJointNormalStrength();
                    walkInit(0.5f, 1.5f);
                    timeWalkingInVicinity = 0f;
                    subState = 2;
                }
                break;
            case 2:
                {
                    float distance2D = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
                    // Arrival ends the walk at once, and time near the target caps it at 6 s; far
                    // from the target there is no timeout.
                    if (distance2D < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f))
                    {
                        subState = 1;
                        mode = defaultIdleState;
                    }
                    else if (distance2D < 5f && sameFloor(motionTarget.transform.position, 0f, 2f))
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
    }

    /// <summary>
    /// Every *Init helper sets activityMode and an arm COG preset, crossfades both animators, and
    /// sets both animator speeds to the same value so arms and legs stay in step.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        setArmsNormalCOG();
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = 1f;
        armsAnimator.speed = 1f;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        setArmsNormalCOG();
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        setArmsNormalCOG();
        legsAnimator.CrossFade("LegsRun", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    private void walkFightInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.ATTACK;
        setArmsFightingCOG();
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsFightingStance", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    private void runFightInit(float crossPhade, float runSpeed)
    {
        // A fighting run uses RUN, while walkFightInit uses ATTACK, so only the close-in walk
        // counts as attacking.
        activityMode = ActivityMode.RUN;
        setArmsFightingCOG();
        legsAnimator.CrossFade("LegsRun", crossPhade);
        armsAnimator.CrossFade("ArmsFightingStance", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    private void setArmsNormalCOG()
    {
        upperArmL.centerOfMass = upperArmLCOG.localPosition;
        lowerArmL.centerOfMass = lowerArmLCOG.localPosition;
        upperArmR.centerOfMass = upperArmRCOG.localPosition;
        lowerArmR.centerOfMass = lowerArmRCOG.localPosition;
    }

    private void setArmsFightingCOG()
    {
        upperArmL.centerOfMass = upperArmLFightingCOG.localPosition;
        lowerArmL.centerOfMass = lowerArmLFightingCOG.localPosition;
        upperArmR.centerOfMass = upperArmRFightingCOG.localPosition;
        lowerArmR.centerOfMass = lowerArmRFightingCOG.localPosition;
    }

    /// <summary>
    /// The threshold scales with the props scale, so a scale of 1.5 gives 3 units.
    /// </summary>
    protected override float heightConsideredOffGround()
    {
        return 2f * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed)
    {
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
        return 3.5f;
    }

    public override int getPrefabIndex()
    {
        return 31;
    }
}
