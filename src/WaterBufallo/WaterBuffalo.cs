/*
 * Drives a physics-based four-legged water buffalo. Each tick, processActivityMode applies
 * balancing and movement forces for the current activity mode. The per-AI-mode state methods step
 * through numbered subStates that switch leg and head animations, move the spine centres of mass
 * and ask jointStrengthControl to stiffen, relax or restore joints. checkBalance makes the joints
 * limp when the body tips past set limits and brings them back once it is upright. A static alive
 * count, shared by all buffalo, rescales the shared audio periods whenever an instance is counted
 * in or out.
 */
using UnityEngine;

public class WaterBuffalo : Quadripeds {
    /// <summary>
    /// Set false when checkBalance detects a fall; after the get-up delay the spine strength is
    /// restored once and the flag is set back to true.
    /// </summary>
    private bool spineRestored = true;

    public Animator headAnimator, frontLegsAnimator, backLegsAnimator;

    public Rigidbody backSpineRigidBody, frontSpineRigidBody;

    public Transform frontRef;
    public Transform backSpineNormalCOG, frontSpineNormalCOG, backSpineRunCOG, frontSpineRunCOG;

    public WaterBuffaloJointStrengthControl jointStrengthControl;

    public WaterBuffaloAudio waterBuffaloAudio;

    /// <summary>
    /// Shared by every instance; increaseAliveCount and decreaseAliveCount keep it in step and pass
    /// the new value to WaterBuffaloAudio.updatePeriodTimes.
    /// </summary>
    private static int waterBuffaloAliveCount = 0;

    /// <summary>
    /// The timeTill fields hold absolute times on the Time.timeSinceLevelLoad clock, while
    /// timeWalking and timeWalkingInVicinity add up seconds from Time.deltaTime.
    /// </summary>
    private float timeTillNextHeadMovement, timeTillNextSearchMove, timeWalking,timeTillHeadAttackChange, timeWalkingInVicinity;
    /// <summary>
    /// True from a fall detected in checkBalance until the body is upright again.
    /// </summary>
    private bool isOffBalance;
    private float timeToStartGettingUp, extraBalancingTime;

    /// <summary>
    /// Highest speed of the back spine body during the current fall; reset on leaving the ground
    /// and turned into damage on landing.
    /// </summary>
    private float maxFallSpeed;

    protected override void extraStartProcessing() {
        // Raises the back spine body's angular velocity cap to 15 radians per second.
        backSpineRigidBody.maxAngularVelocity = 15;
    }


    protected override void extraFixedUpdateProcessing() {
        
    }

    protected override void processActivityMode() {
        // No forces are applied once health is zero or below.
        if(damageProcessorScript.getHealth() <= 0) {
            return;
        }

        switch (activityMode) {
            case ActivityMode.IDLE:
                // Mode forces are applied only while isUpright holds, but checkBalance runs in
                // every mode, so a fall is detected either way.
                if (isUpright()) {
                    // A front body moving faster than 0.5 gets the stronger balancing used while
                    // running.
                    if(getRigidBodyForRunning().velocity.magnitude > 0.5f) {
                        balancing(400, 10);
                    }else {
                        balancing(150, 5);
                    }
                }
                // The forward tilt allowed before a fall counts depends on the mode: 0.5 for idle
                // and walk, 0.6 for running and 0.7 for the fight crouch.
                checkBalance(0.5f);
                break;
            case ActivityMode.WALK:
                if (isUpright()) {
                    balancing(300, 5);
                    direction(300, 0, 3);
                }
                checkBalance(0.5f);
                break;
            case ActivityMode.RUN:
                if (isUpright()) {
                    balancing(400, 10);
                    direction(600, 50, 3);
                    applyRunForces(300, 200, 8);
                }
                checkBalance(0.6f);
                break;
            case ActivityMode.FIGHT_CROUCH:
                if (isUpright()) {
                    direction(200, 150, 2);
                    applyRunForces(150, 150, 11);
                }
                checkBalance(0.7f);
                break;
        }
    }

    /// <summary>
    /// Each init method sets activityMode, crossfades both leg animators to one state at one speed,
    /// and sets both spine centres of mass; walk and idle use the normal centres.
    /// </summary>
    private void walkInit(float crossPhade, float walkSpeed) {
        activityMode = ActivityMode.WALK;
        frontLegsAnimator.CrossFade("Walk", crossPhade);
        backLegsAnimator.CrossFade("Walk", crossPhade);
        frontLegsAnimator.speed = walkSpeed;
        backLegsAnimator.speed = walkSpeed;
        backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
    }

    private void idleInit(float crossPhade) {
        activityMode = ActivityMode.IDLE;
        frontLegsAnimator.CrossFade("Idle", crossPhade);
        backLegsAnimator.CrossFade("Idle", crossPhade);
        frontLegsAnimator.speed = 1;
        backLegsAnimator.speed = 1;
        backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
    }

    /// <summary>
    /// The only init that uses the run centre-of-mass references instead of the normal ones.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed) {
        activityMode = ActivityMode.RUN;
        frontLegsAnimator.CrossFade("Run", crossPhade);
        backLegsAnimator.CrossFade("Run", crossPhade);
        frontLegsAnimator.speed = runSpeed;
        backLegsAnimator.speed = runSpeed;
        backSpineRigidBody.centerOfMass = backSpineRunCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineRunCOG.localPosition;
    }

    protected override void processIdleState() {
        switch (subState) {
            // subState 1 is the entry step and runs once; case 2 then waits while the head and
            // audio logic below keeps running.
            case 1:
                idleInit(0.5f);
                jointStrengthControl.restoreNeckAndHeadStrength();
                subState = 2;
                break;
            case 2:
                break;
        }

        // Checked after the switch on every tick, so spotting an enemy overrides the subState just
        // set and hands control to the fight state at its entry step.
        if(enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // Every 3 to 6 seconds one of five head animations is picked; the integer Random.Range(0,
        // 5) excludes 5, so each of 0 to 4 maps to a case.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(3f, 6f);
            int i = Random.Range(0, 5);
            switch (i){
                case 0:
                    headAnimator.CrossFade("HeadLeft", 1);
                    break;
                case 1:
                    headAnimator.CrossFade("HeadRight", 1);
                    break;
                case 2:
                    headAnimator.CrossFade("Idle", 1);
                    break;
                case 3:
                    headAnimator.CrossFade("HeadLeft2", 1);
                    break;
                case 4:
                    headAnimator.CrossFade("HeadRight2", 1);
                    break;
            }
        }
        waterBuffaloAudio.processIdleSounds();
    }

    protected override void processEnemySearchState() {
        switch (subState) {
            case 1:
                // Head animations play at double speed while searching; the speed goes back to 1
                // only when an enemy is found below.
                headAnimator.speed = 2;
                idleInit(0.5f);
                jointStrengthControl.restoreNeckAndHeadStrength();
                // The search cycles from 4 (wait) to 2 (pick a target) to 3 (walk) and back to 4;
                // entry goes straight to a 1 to 3 second wait.
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
                subState = 4;
                break;
            case 2:
                // The target lies 2 to 3.5 units along the spine's flattened right axis and 2 to
                // 3.5 along its flattened up axis, each with a sign from Util.negOrPos. When
                // upright, the up axis is near horizontal (see isUpright). Offsets of 3 and 2 put
                // the target about 3.6 units away.
                motionTarget.transform.position = backSpineRigidBody.transform.position + 
                new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * Random.Range(2, 3.5f)* Util.negOrPos() +
                new Vector3(backSpineRigidBody.transform.up.x, 0, backSpineRigidBody.transform.up.z) * Random.Range(2, 3.5f) * Util.negOrPos();
                walkInit(0.5f, 2);
                timeWalking = 0;
                subState = 3;
                break;
            case 3:
                float dis = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                timeWalking += Time.deltaTime;
                // The walk stops within 0.5 units of the target or after 10 seconds, then waits 2
                // to 5 seconds.
                if (dis < 0.5f || timeWalking > 10 ) {
                    idleInit(0.5f);
                    timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 5f);
                    subState = 4;
                }else if(dis < 1.5f) {
                    setLimbsSpeed(dis + 0.5f);
                }
                break;
            case 4:
                if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
                    subState = 2;
                }
                break;
        }

        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            headAnimator.speed = 1;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // While searching, the head moves every 1 to 3 seconds with 0.3 second fades, instead of
        // the idle state's 3 to 6 seconds and 1 second fades.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            int i = Random.Range(0, 5);
            switch (i) {
                case 0:
                    headAnimator.CrossFade("HeadLeft", 0.3f);
                    break;
                case 1:
                    headAnimator.CrossFade("HeadRight", 0.3f);
                    break;
                case 2:
                    headAnimator.CrossFade("Idle", 0.3f);
                    break;
                case 3:
                    headAnimator.CrossFade("HeadLeft2", 0.3f);
                    break;
                case 4:
                    headAnimator.CrossFade("HeadRight2", 0.3f);
                    break;
            }
        }
        waterBuffaloAudio.processIdleSounds();
    }

    protected override void processFightState() {
        switch (subState) {
            case 1:
                // Zeroing the timer lets the first head attack fire as soon as the target comes
                // within 2 units.
                timeTillHeadAttackChange = 0;
                runInit(0.5f, 2.2f);
                subState = 2;
                break;
            case 2:
                if (enemySearcher.getClosestEnemy() != null) {
                    motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
                    // The distance is taken from the enemy searcher's transform, not the spine
                    // body, to the closest damage point.
                    float dis = Util.getDistance2D(enemySearcher.transform.position, motionTarget.transform.position);
                    if (dis < 2f) {
                        if(Time.timeSinceLevelLoad > timeTillHeadAttackChange) {
                            // Every 2 to 4 seconds one of two head attacks is chosen (the integer
                            // Random.Range(0, 2) gives 0 or 1), and the neck and head are
                            // stiffened to the attack drive.
                            timeTillHeadAttackChange = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
                            if (Random.Range(0, 2) == 1) {
                                headAnimator.CrossFade("HeadAttack2", 0.5f);
                            }
                            else {
                                headAnimator.CrossFade("HeadAttack", 0.5f);
                            }
                            jointStrengthControl.stiffenNeckAndHeadStrength();
                        }
                    }
                    else {
                        // Out of range, the timer resets so the next approach attacks at once, and
                        // the head returns to Idle with normal neck and head strength.
                        timeTillHeadAttackChange = 0;
                        if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
                            headAnimator.Play("Idle");
                            jointStrengthControl.restoreNeckAndHeadStrength();
                        }
                        // If activityMode is not RUN, only the front legs animator is put back
                        // into Run; the back legs, the speed and the centres of mass are left as
                        // they are.
                        if(activityMode != ActivityMode.RUN) {
                            frontLegsAnimator.Play("Run");
                            activityMode = ActivityMode.RUN;
                        }
                    }
                }else {
                    // With no enemy left the fight ends, and defaultIdleState takes over at its
                    // entry step.
                    subState = 1;
                    mode = defaultIdleState;
                }
                break;
        }
        waterBuffaloAudio.processAttackSounds();
    }

    protected override void processForcedRunToDestinationState() {
        switch (subState) {
            case 1:
                // Stays at subState 1 until the body is upright before starting the run.
                if (isUpright()) {
                    headAnimator.CrossFade("Idle", 0.3f);
                    runInit(0.5f, 2.2f);
                    jointStrengthControl.restoreNeckAndHeadStrength();
                    subState = 2;
                }
                break;
            case 2:
                float dis = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                // Within 2 units and on the same floor, as judged by sameFloor, the run slows to a
                // walk for the final approach.
                if ( dis < 2 && sameFloor(motionTarget.transform.position, 0, 2)) {
                    walkInit(0.5f, 2);
                    timeWalking = 0;
                    subState = 3;
                }
                break;
            case 3:
                dis = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                timeWalking += Time.deltaTime;
                // && binds tighter than ||, so 5 seconds of walking ends the move even if the
                // target is unreached or on another floor.
                if (dis < 0.5f && sameFloor(motionTarget.transform.position, 0, 2) || timeWalking > 5) {
                    subState = 1;
                    mode = defaultIdleState;
                }
                break;
        }
    }

    protected override void processForcedWalkToDestinationState() {
        switch (subState) {
            case 1:
                if (isUpright()) {
                    headAnimator.CrossFade("Idle", 0.3f);
                    walkInit(0.5f, 2);
                    jointStrengthControl.restoreNeckAndHeadStrength();
                    timeWalkingInVicinity = 0;
                    subState = 2;
                }
                break;
            case 2:
                float dis = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                // Reaching 0.5 units on the same floor ends the walk; within 5 units on the same
                // floor the time spent there is added up instead.
                if (dis < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) {
                    subState = 1;
                    mode = defaultIdleState;
                }else if(dis < 5.0f && sameFloor(motionTarget.transform.position, 0, 2)) {
                    timeWalkingInVicinity += Time.deltaTime;
                }
                // timeWalkingInVicinity is not reset when the buffalo leaves the 5-unit zone, so 6
                // seconds in total near the target ends the walk.
                if(timeWalkingInVicinity > 6) {
                    subState = 1;
                    mode = defaultIdleState;
                }
                break;
        }
    }

    /// <summary>
    /// Works in three phases. While off balance, it waits for the get-up time and restores the
    /// limbs once upright. For one second after recovering, it keeps balancing. Otherwise it tests
    /// for a fall: the up axis's |y| above 0.3, the forward direction's |y| above forwardAngleMax,
    /// or the spine's forward axis pointing down.
    /// </summary>
    private void checkBalance(float forwardAngleMax) {
        if (isOffBalance) {
            if (isUpright()) {
                jointStrengthControl.restoreLimbsStrength();
                isOffBalance = false;
                extraBalancingTime = Time.timeSinceLevelLoad + 1;
            }
            // spineRestored makes the spine restore happen only once per fall.
            if(Time.timeSinceLevelLoad > timeToStartGettingUp) {
                if (!spineRestored) {
                    spineRestored = true;
                    jointStrengthControl.restoreSpineStrength();
                }
                balancing(300, 5);
            }
        }
        else if(extraBalancingTime > Time.timeSinceLevelLoad) {
            balancing(300, 5);
        }
        else if (Mathf.Abs(backSpineRigidBody.transform.up.y) > 0.3f || Mathf.Abs(forwardDirection().y) > forwardAngleMax || backSpineRigidBody.transform.forward.y < 0) {
            jointStrengthControl.breakLimbsTemporarily();
            isOffBalance = true;
            spineRestored = false;
            // The get-up delay is 3 seconds plus 0 to 1, minus twice the health ratio: a ratio of
            // 1 gives 1 to 2 seconds, and a ratio of 0.25 gives 2.5 to 3.5.
            timeToStartGettingUp = Time.timeSinceLevelLoad + 3 + Random.Range(0f, 1f) - damageProcessorScript.getHealthRatio()*2;
        }
    }

    private void setLimbsSpeed(float speed) {
        frontLegsAnimator.speed = speed;
        backLegsAnimator.speed = speed;
    }

    public override Vector3 forwardDirection() {
        // A unit vector from the front spine body toward frontRef; its y component measures how
        // far the nose tilts up or down.
        return (frontRef.position - frontSpineRigidBody.transform.position).normalized;
    }

    protected override Rigidbody getRigidBodyForBalancing() {
        return backSpineRigidBody;
    }

    protected override Rigidbody getRigidBodyForRunning() {
        return frontSpineRigidBody;
    }

    public override bool isUpright() {
        // Upright means three things hold: the spine's up axis is near horizontal, the forward
        // direction's |y| is below 0.4, and the spine's forward axis points upward.
        return Mathf.Abs(backSpineRigidBody.transform.up.y) < 0.3f && Mathf.Abs(forwardDirection().y) < 0.4f && backSpineRigidBody.transform.forward.y > 0;
    }

    public override Vector3 getHeightReferencePos() {
        return backSpineRigidBody.position;
    }

    public override Transform getHeightReference() {
        return backSpineRigidBody.transform;
    }

    protected override float heightConsideredOffGround() {
        // The off-ground height scales with the override scale: 3.5 at scale 1, 7 at scale 2.
        return 3.5f * getPropsOverride().getScale();
    }

    protected override void offTheGroundExtraProcessing() {
        // Leaving the ground makes every joint limp and starts a fresh record of peak fall speed.
        jointStrengthControl.breakLimbsTemporarily();
        maxFallSpeed = 0;
    }

    protected override void processingFallingExtraProcessing() {
        if(backSpineRigidBody.velocity.magnitude > maxFallSpeed) {
            maxFallSpeed = backSpineRigidBody.velocity.magnitude;
        }
    }

    protected override void hitTheGroundExtraProcessing() {
        // Damage grows with the square of the peak fall speed. A peak of 10 gives 100/100 = 1
        // times the default initial health. A peak of 5 gives 0.25 times, which is 37.5 against
        // the 150 that WaterBuffaloDamageProcessor returns.
        damageProcessorScript.processDamageExtra(((maxFallSpeed * maxFallSpeed) / 100) * damageProcessorScript.getDefaultInitHealth());
    }

    public override float forcedMoveFinalDestinationSeparation() {
        return 1;
    }

    public override void increaseAliveCount() {
        waterBuffaloAliveCount++;
        WaterBuffaloAudio.updatePeriodTimes(waterBuffaloAliveCount);
    }

    public override void decreaseAliveCount() {
        waterBuffaloAliveCount--;
        WaterBuffaloAudio.updatePeriodTimes(waterBuffaloAliveCount);
    }

    public override float getPrice() {
        return 5;
    }

    public override int getPrefabIndex() {
        return 5;
    }
}
