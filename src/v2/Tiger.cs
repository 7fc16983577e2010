/*
 * Drives a physics-based four-legged tiger by overriding the hooks it inherits from Dinosaur. Each
 * AI mode handler (idle, enemy search, fight, forced run, forced walk) keeps its progress in the
 * integer subState. Value 1 means the mode still has to set itself up. Setup goes through
 * walkInit, idleInit, runInit or biteInit, which set the animation, joint strength and centre of
 * mass together. The motion handlers apply balancing and steering forces only while the body is
 * stable, but call checkBalance on every call. A static alive count, shared by every tiger, feeds
 * TigerAudio's sound timing.
 */
using UnityEngine;

public class Tiger : Dinosaur {

    public int prefabIndex;
    public Animator frontLegsAnimator;
    public Animator backLegsAnimator;
    public Animator jawAnimator;
    public Transform headContainerRef;
    public Transform headContainerDirTarget;
    public Transform headContainer;
    public Transform torsoMid;
    public Transform backSpineNormalCOG, frontSpineNormalCOG, backSpineRunCOG, frontSpineRunCOG;
    public TigerJointStrengthControl jointStrengthControl;
    public TigerAudio tigerAudio;
    public ClawHook jawBite;

    /// <summary>
    /// Shared by all Tiger instances and changed only by increaseAliveCount and decreaseAliveCount,
    /// each of which passes the new count on to TigerAudio.
    /// </summary>
    private static int tigersAliveCount = 0;
    /// <summary>
    /// An absolute time on the Time.timeSinceLevelLoad clock, not a countdown. It starts at 0, so
    /// the first check after load fires at once.
    /// </summary>
    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;
    /// <summary>
    /// Seconds spent on the current walk leg. It is reset each time a walk starts and serves as a
    /// give-up timeout.
    /// </summary>
    private float timeWalking;
    /// <summary>
    /// Counts only the time spent within 5 units of a forced-walk destination on the same floor.
    /// </summary>
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing() {
        // Unity's default cap is 7 rad/s, so this lets the back spine body spin much faster under
        // the balancing forces.
        backSpineRigidBody.maxAngularVelocity = 25f;

    }

    protected override void extraFixedUpdateProcessing() {
        // Runs on every physics step whatever the mode, so the head keeps easing toward the last
        // target set by the init methods or the fight code.
        directHeadToTarget();

    }


    protected override void processIdling() {
        // The same stability thresholds (0.3 sideways, 0.5 front) gate every motion handler and
        // are also passed to checkBalance.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            balancing(150f, 150f, 5f, 5f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 600f, 5f);
    }

    protected override void processWalking() {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            balancing(150f, 150f, 7f, 7f);
            direction(100f, 3f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 600f, 5f);
    }

    protected override void processRunning() {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            // Running uses stronger balancing and steering values than walking (350/200 against
            // 150/150, and 300 against 100).
            balancing(350f, 200f, 7f, 10f);
            direction(300f, 8f);
            applyRunForces(300f, 150f, 8f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 600f, 5f);
    }

    private void directHeadToTarget() {
        if (headContainer.rotation != headContainerDirTarget.rotation) {
            // Turns at most 180 degrees per second. In a physics step of 0.02 s that is 3.6
            // degrees, so a 90-degree turn takes 0.5 s. The inequality test skips the call once
            // the two rotations match.
            headContainer.rotation = Quaternion.RotateTowards(headContainer.rotation, headContainerDirTarget.rotation, Time.deltaTime * 180f);
        }
    }

    /// <summary>
    /// crossPhade is the cross-fade duration passed to both leg animators. Strength is restored
    /// only on joint groups that are not permanently broken. The head target is reset to the
    /// reference orientation so the head looks straight ahead again.
    /// </summary>
    private void walkInit(float crossPhade, float walkSpeed) {
        activityMode = ActivityMode.WALK;
        jointStrengthControl.restoreLimbsStrength();
        frontLegsAnimator.CrossFade("Walk", crossPhade);
        backLegsAnimator.CrossFade("Walk", crossPhade);
        frontLegsAnimator.speed = walkSpeed;
        backLegsAnimator.speed = walkSpeed;
        backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;

        headContainerDirTarget.localEulerAngles = headContainerRef.localEulerAngles;
    }
    private void idleInit(float crossPhade) {
        activityMode = ActivityMode.IDLE;
        jointStrengthControl.restoreLimbsStrength();
        frontLegsAnimator.CrossFade("Idle", crossPhade);
        backLegsAnimator.CrossFade("Idle", crossPhade);
        frontLegsAnimator.speed = 1f;
        backLegsAnimator.speed = 1f;
        backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;

        headContainerDirTarget.localEulerAngles = headContainerRef.localEulerAngles;
    }
    private void runInit(float crossPhade, float runSpeed) {
        activityMode = ActivityMode.RUN;
        jointStrengthControl.restoreLimbsStrength();
        frontLegsAnimator.CrossFade("Run", crossPhade);
        backLegsAnimator.CrossFade("Run", crossPhade);
        frontLegsAnimator.speed = runSpeed;
        backLegsAnimator.speed = runSpeed;
        // Running swaps in the separate run centre-of-mass points, while every other init uses the
        // normal ones.
        backSpineRigidBody.centerOfMass = backSpineRunCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineRunCOG.localPosition;

        headContainerDirTarget.localEulerAngles = headContainerRef.localEulerAngles;
    }
    /// <summary>
    /// Order matters here. restoreLimbsStrength resets headState to 1, which lets
    /// stiffenHeadStrength then take effect. The temporary break comes last so that the restore
    /// does not re-strengthen the hind legs and spine. The head target is left as it is, so the
    /// fight code can keep aiming at the bitten collider.
    /// </summary>
    private void biteInit(float crossPhade) {
        activityMode = ActivityMode.BITING;
        jointStrengthControl.restoreLimbsStrength();
        jointStrengthControl.stiffenHeadStrength();
        jointStrengthControl.breakSomeLimbsTemporarily();
        frontLegsAnimator.CrossFade("Grab", crossPhade);
        backLegsAnimator.CrossFade("Idle", crossPhade);
        frontLegsAnimator.speed = 1f;
        backLegsAnimator.speed = 1f;
        backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
    }

    protected override void processIdleState() {
        // Setup runs once per entry: subState 1 does the setup and then moves to 2.
        if (subState == 1) {
            jawAnimator.CrossFade("Idle", 0.5f);
            idleInit(0.5f);
            subState = 2;
        }
        // Hands over to FIGHT with subState 1 so that fight sets itself up on its next call. The
        // rest of this call still runs.
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(3f, 6f);
            // The integer overload excludes the upper bound, so the values are 0 to 4 and each of
            // the five head clips can be chosen.
            int randomChoice = Random.Range(0, 5);
            if (randomChoice == 0) {
                headAnimator.CrossFade("HeadLeft", 1f);
            }
            else if (randomChoice == 1) {
                headAnimator.CrossFade("HeadRight", 1f);
            }
            else if (randomChoice == 2) {
                headAnimator.CrossFade("Idle", 1f);
            }
            else if (randomChoice == 3) {
                headAnimator.CrossFade("HeadLeft2", 1f);
            }
            else if (randomChoice == 4) {
                headAnimator.CrossFade("HeadRight2", 1f);
            }
        }
        tigerAudio.processIdleSounds();
    }
    protected override void processEnemySearchState() {
        // Substates form a cycle. 1 sets up and goes to 4 (wait). 4 goes to 2 when its timer
        // passes. 2 picks a random nearby point and walks (3). 3 returns to 4 on arrival or after
        // a timeout.
        if (subState == 1) {
            // Head glances play faster while searching. Speed goes back to 1 when an enemy is
            // found.
            headAnimator.speed = 1.5f;
            jawAnimator.CrossFade("Idle", 0.5f);
            idleInit(0.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            subState = 4;
        }
        else if (subState == 2) {
            // The body's right and forward axes are flattened by zeroing y, each scaled by 2 to
            // 3.5 and by Util.negOrPos(). They are not renormalised, so a pitched or rolled body
            // yields a shorter offset.
            motionTarget.transform.position = backSpineRigidBody.transform.position
                + new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * Random.Range(2f, 3.5f) * Util.negOrPos()
                + new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) * Random.Range(2f, 3.5f) * Util.negOrPos();
            walkInit(0.5f, 2f);
            timeWalking = 0f;
            subState = 3;
        }
        else if (subState == 3) {
            float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // Arrival within 0.5 units or 10 s of walking both end the leg, followed by a 2 to 5 s
            // pause.
            if (dist < 0.5f || timeWalking > 10f) {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 5f);
                subState = 4;
            }
            else if (dist < 1.5f) {
                setLimbsSpeed(dist + 0.5f);
            }
        }
        else if (subState == 4) {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
                subState = 2;
            }
        }
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            headAnimator.speed = 1f;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            // Searching glances every 1 to 3 s, against 3 to 6 s when idle.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            int randomChoice = Random.Range(0, 5);
            if (randomChoice == 0) {
                headAnimator.CrossFade("HeadLeft", 1f);
            }
            else if (randomChoice == 1) {
                headAnimator.CrossFade("HeadRight", 1f);
            }
            else if (randomChoice == 2) {
                headAnimator.CrossFade("Idle", 1f);
            }
            else if (randomChoice == 3) {
                headAnimator.CrossFade("HeadLeft2", 1f);
            }
            else if (randomChoice == 4) {
                headAnimator.CrossFade("HeadRight2", 1f);
            }
        }
        tigerAudio.processIdleSounds();
    }
    protected override void processFightState() {
        // Substates: 1 starts running with the jaw open and goes to 2. In 2 the tiger chases with
        // the head aimed at motionTarget. In 10 it is biting and aims the head at the pierced
        // collider's bounds centre. When 10 loses the bite it returns to 1 to set up the run
        // again.
        if (subState == 1) {
            runInit(0.5f, 2.3f);
            jawAnimator.CrossFade("JawOpen", 0.2f);
            subState = 2;
        }
        else if (subState == 2) {
            setHeadContainerDirTarget(motionTarget.transform.position);
        }
        else if (subState == 10) {
            if (jawBite.isPiercing() && jawBite.getPiercedCollider() != null) {
                setHeadContainerDirTarget(jawBite.getPiercedCollider().bounds.center);
            }
            else {
                subState = 1;
            }
        }
        // Checked after the substate step, so any non-bite substate, even one set up in this same
        // call, switches to biting as soon as the jaw pierces.
        if (subState != 10 && jawBite.isPiercing()) {
            biteInit(0.5f);
            headAnimator.CrossFade("HeadShake", 0.5f);
            subState = 10;
        }
        if (enemySearcher.getClosestEnemy() == null) {
            subState = 1;
            headAnimator.CrossFade("Idle", 0.5f);
            mode = defaultIdleState;
        }
        else {
            // Refreshed on every call. The aim in substate 2 therefore uses the position stored on
            // the previous call.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
        }
        tigerAudio.processAttackSounds();
    }

    /// <summary>
    /// LookAt gives the full rotation toward the target. Beyond 60 degrees from headContainerRef it
    /// is pulled back with t = 60/angle. For example, a 90-degree angle gives t ≈ 0.67, about 60
    /// degrees. Quaternion.Lerp is normalised linear interpolation, so the result is close to 60
    /// degrees but not exact.
    /// </summary>
    private void setHeadContainerDirTarget(Vector3 target) {
        headContainerDirTarget.LookAt(target);
        float angle = Quaternion.Angle(headContainerDirTarget.rotation, headContainerRef.rotation);
        if (angle > 60f) {
            headContainerDirTarget.rotation = Quaternion.Lerp(headContainerRef.rotation, headContainerDirTarget.rotation, 60f / angle);
        }
    }


    protected override void processForcedRunToDestinationState() {
        // Substates: 1 sets up the run. 2 runs until within 4 units on the same floor, then walks
        // (3). 3 ends on arrival within 0.5 units on the same floor or after 5 s of walking. Each
        // return ends the call right after a transition.
        if (subState == 1) {
            headAnimator.CrossFade("Idle", 0.3f);
            runInit(0.5f, 2.3f);
            subState = 2;
            return;
        }
        else if (subState == 2) {
            float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            if (dist < 4f && sameFloor(motionTarget.transform.position, 0f, 2f)) {
                walkInit(0.5f, 2f);
                timeWalking = 0f;
                subState = 3;
                return;
            }
        }
        else if (subState == 3) {
            float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            if ((dist < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f)) || timeWalking > 5f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }
    protected override void processForcedWalkToDestinationState() {
        // Ends on arrival within 0.5 units on the same floor, or after 6 s counted only while
        // within 5 units on the same floor. Time spent farther away never counts toward the limit.
        if (subState == 1) {
            headAnimator.CrossFade("Idle", 0.3f);
            walkInit(0.5f, 2f);
            timeWalkingInVicinity = 0f;
            subState = 2;
            return;
        }
        else if (subState == 2) {
            float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            if (dist < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f)) {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (dist < 5f && sameFloor(motionTarget.transform.position, 0f, 2f)) {
                timeWalkingInVicinity += Time.deltaTime;
            }
            if (timeWalkingInVicinity > 6f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    private void setLimbsSpeed(float speed) {
        frontLegsAnimator.speed = speed;
        backLegsAnimator.speed = speed;
    }


    public override Vector3 forwardDirection() {
        // The unit vector from the front spine body toward torsoMid.
        return (torsoMid.position - frontSpineRigidBody.transform.position).normalized;
    }
    public override Vector3 getHeightReferencePos() {
        return backSpineRigidBody.transform.position;
    }

    protected override float heightConsideredOffGround() {
        // The threshold scales with the props scale. For example, a scale of 2 gives 7.
        return 3.5f * getPropsOverride().getScale();
    }
    protected override void offTheGroundExtraProcessing() {
        // Every joint goes limp on leaving the ground, and the peak fall speed tracker starts from
        // 0.
        jointStrengthControl.breakLimbsTemporarily();
        maxFallSpeed = 0f;
    }
    protected override void processingFallingExtraProcessing() {
        // Keeps the largest back-spine speed seen during the fall.
        if (backSpineRigidBody.velocity.magnitude > maxFallSpeed) {
            maxFallSpeed = backSpineRigidBody.velocity.magnitude;
        }
    }
    protected override void hitTheGroundExtraProcessing() {
        // Damage is v²/200 times the default initial health. With TigerDamageProcessor's 400, a
        // peak of 10 gives 0.5 × 400 = 200, and a peak of 20 gives 2 × 400 = 800.
        damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 200f * damageProcessorScript.getDefaultInitHealth());
    }

    public override float forcedMoveFinalDestinationSeparation() { return 1.5f; }

    public override void increaseAliveCount() {
        tigersAliveCount++;
        TigerAudio.updatePeriodTimes(tigersAliveCount);
    }
    public override void decreaseAliveCount() {
        tigersAliveCount--;
        TigerAudio.updatePeriodTimes(tigersAliveCount);
    }

    public override float getPrice() {
        return 10f;
    }

    public override int getPrefabIndex() {
        return prefabIndex;
    }

    protected override void processAttacking() {

    }

    protected override IJointStrengthControl getJointStrengthControl() {
        return jointStrengthControl;
    }

    /// <summary>
    /// Action 1 idles the tiger, sets mode to IDLE and turns on the AI. Actions 2 and 3 change only
    /// the locomotion setup and leave the mode as it is. Other values do nothing.
    /// </summary>
    public void Debug(int action) {
        if (action == 1) {
            idleInit(0.5f);
            mode = AIMode.IDLE;
            turnOnAI();
        }
        else if (action == 2) {
            walkInit(0.5f, 2f);
        }
        else if (action == 3) {
            runInit(0.5f, 2.3f);
        }
    }
}
