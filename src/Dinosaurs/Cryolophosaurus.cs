/*
 * Runs one predator's behaviour on top of a physics-driven body. Each AI mode has its own handler,
 * which steps through an integer subState machine and switches the leg clip with idleInit,
 * walkInit or runInit. The movement handlers apply balance, steering and run forces only while the
 * body is upright, and they always run the balance check. In the fight mode the animal chases the
 * nearest damage point and bites; once the jaw pierces, it moves to the subStates from 1000 up,
 * which pick a random shake, pull, jump-twist or back-off. A static alive count shared by every
 * instance rescales the audio timing.
 */
using UnityEngine;

public class Cryolophosaurus : Dinosaur
{
    //variables
    float timeTillNextHeadMovement;

    /// <summary>
    /// Deadline after which search subState 4 moves on to pick a new wander point.
    /// </summary>
    float timeTillNextSearchMove;
    /// <summary>
    /// Seconds spent walking toward the current target, used to give up on a target after a time
    /// limit.
    /// </summary>
    float timeWalking;

    float distanceToTarget;

    /// <summary>
    /// Timer for the fight sub-actions; the bite and jump count it up from 0, and the shake and
    /// back-off set it to a random length and count it down.
    /// </summary>
    float timeInState;
    float nextTimeToBite;

    /// <summary>
    /// Signed yaw torque for the jump twist; its sign is picked once when the jump starts, so one
    /// jump always twists one way.
    /// </summary>
    float jumpSwingForce;

    /// <summary>
    /// Counts only the time spent within 5 units of a forced-walk target on the same floor, not the
    /// whole walk.
    /// </summary>
    float timeWalkingInVicinity;

    //objects
    public Transform headPullPos;

    //scripts
    public CryolophosaurusAudio dinoAudio;
    public CryolophosaurusJointStrengthControl jointStrengthControl;
    public ClawHook jawBite;

    /// <summary>
    /// Static, so one count is shared by every instance of this class rather than kept per animal.
    /// </summary>
    private static int aliveCount = 0;

    /// <summary>
    /// Caps the spine rigidbodies at 15 rad/s of angular velocity so strong torques, such as the
    /// 20000 shakes in the fight mode, cannot spin the body without limit.
    /// </summary>
    protected override void extraStartProcessing()
    {
       

        //control the max speed of the rigid body
        backSpineRigidBody.maxAngularVelocity = 15;
        frontSpineRigidBody.maxAngularVelocity = 15;
    }

    protected override void extraFixedUpdateProcessing()
    {
        
    }

    protected override void processIdling()
    {
        // Balancing and steering forces apply only while both the sideways and the forward checks
        // pass; checkBalance below runs every call, whether or not they pass.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(3000, 2500, 10, 7);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 1500, 5);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(3000, 2500, 10, 7);
            direction(2000, 2);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 1500, 5);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(4000, 3500, 10, 10);
            direction(4000, 4);

            // Run forces are gated the same way as steering, so a tipping body gets no forward
            // push.
            applyRunForces(1200, 500, 6);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 1500, 5);
    }
    protected override void processAttacking()
    {

    }

    protected override void processIdleState()
    {
        // subState 1 is the entry step that other modes reset to; it sets up the idle legs once
        // and then waits in subState 2.
        if (subState == 1)
        {
            idleInit(0.3f);

            subState = 2;
        }

        if (enemySearcher.getClosestEnemy() != null)
        {
            // subState is reset to 1 before the mode changes, so the fight handler starts at its
            // own entry step.
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // Every 2 to 4 seconds one of five head clips is picked uniformly; Random.Range with int
        // bounds excludes 5, so rand is 0 to 4.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2.0f, 4.0f);

            int rand = UnityEngine.Random.Range(0, 5);
            if (rand == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (rand == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (rand == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            }
            else if (rand == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (rand == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }

    }

    /// <summary>
    /// Wander cycle: subState 1 idles and waits 1 to 3 s in subState 4; subState 2 picks a point
    /// and walks to it in subState 3; on arrival, or after 10 s, it idles and waits 6 to 9 s in
    /// subState 4, then picks again.
    /// </summary>
    protected override void processEnemySearchState()
    {
        if (subState == 1)
        {
            idleInit(0.3f);

            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3.0f);

            subState = 4;
        }
        else if (subState == 2)
        {
            // The target is 5 to 8 units along the body's flattened right axis and 5 to 8 along
            // its flattened forward axis, each with a random sign. For example, right (1,0,0),
            // forward (0,0,1), distances 6 and 7 and signs -1 and +1 give an offset of (-6, 0, 7).
            motionTarget.transform.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(5f, 8f) * Util.negOrPos() +
                new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(5f, 8f) * Util.negOrPos();

            walkInit(0.5f, 1.6f);

            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3)
        {
            float distToTargetLocal = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // The 10 s limit stops the animal walking forever toward a point it cannot reach
            // within 1 unit.
            if (distToTargetLocal < 1 || timeWalking > 10)
            {
                idleInit(0.3f);

                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(6f, 9.0f);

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

        // Checked after the subState steps, so seeing an enemy overrides whatever subState was
        // just set in this frame.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2.0f, 4.0f);

            int rand = UnityEngine.Random.Range(0, 5);
            if (rand == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (rand == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (rand == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            }
            else if (rand == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (rand == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }
    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // The target follows the closest damage point every frame, so chasing and biting aim
            // at a body part rather than at the enemy's origin.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            if (subState == 1) {
                headAnimator.CrossFade("HeadIdle", 0.3f);

                subState = 2;
            }
            else if (subState == 2) {

                

                runInit(0.2f, 4);
                // Pulls the head toward the target at headPullPos rather than at the head's
                // centre, so the pull also turns the head.
                headRigidBody.AddForceAtPosition((motionTarget.transform.position - headRigidBody.position).normalized * 300, headPullPos.position);


                // A bite needs horizontal distance under 4, a same-floor check and the cooldown to
                // have passed; each new bite sets the next allowed bite 0.8 to 1 s later.
                if (distanceToTarget < 4 && sameFloor(motionTarget.transform.position, 1.5f, 3) && Time.timeSinceLevelLoad > nextTimeToBite)
                {
                    nextTimeToBite = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.8f, 1f);

                    headAnimator.Play("HeadBite");

                    timeInState = 0;
                    subState = 3;
                }
            }
            else if (subState == 3) {

                timeInState += Time.deltaTime;

                // For 0.5 s after the bite starts, the head is yanked with 1500 instead of 300,
                // then the chase resumes in subState 2.
                if (timeInState < 0.5f)
                {
                    headRigidBody.AddForceAtPosition((motionTarget.transform.position - headRigidBody.position).normalized * 1500, headPullPos.position);
                }
                else { 
                    
                    subState = 2;
                }
            }

            // Runs after the steps for subStates 1 to 3 in the same frame, so a piercing jaw takes
            // over even in the middle of a bite.
            if (subState < 1000)
            {
                if (jawBite.isPiercing()) {

                    subState = 1000;
                }
            }
            else if (subState == 1000) {

                // subState 1000 is the hub: a released jaw goes back to the chase, and every
                // finished sub-action comes back here to roll a new one.
                if (!jawBite.isPiercing())
                {
                    subState = 1;
                }
                else
                {
                    float rand = UnityEngine.Random.Range(0f, 1f);
                    int actionType;

                    // Thresholds give 15% shake while walking, 15% shake with the head pulled
                    // down, 40% jump-twist and 30% back-off; for example, rand 0.5 falls in [0.3,
                    // 0.7) and chooses the jump.
                    if (rand < 0.15f) {

                        actionType = 1;
                    }
                    else if (rand < 0.3f)
                    {
                        actionType = 2;
                    }
                    else if (rand < 0.7f) {

                        actionType = 3;
                    }
                    else {
                        actionType = 4;
                    }


                    if(actionType == 1)
                    {
                        walkInit(0.2f, 1.6f);
                        timeInState = UnityEngine.Random.Range(2f, 2.5f);
                        subState = 1001;
                    }
                    else if (actionType == 2)
                    {
                        walkInit(0.2f, 1.6f);
                        headAnimator.Play("HeadDown");
                        timeInState = UnityEngine.Random.Range(2f, 2.5f);
                        subState = 1002;
                    }
                    else if(actionType == 3)
                    {
                        idleInit(0.2f);

                        jumpSwingForce = 20000 * Util.negOrPos();

                        backLegAnimatorPlay("LegsJump", 0.1f);

                        timeInState = 0;
                        subState = 1003;
                    }
                    else if(actionType == 4)
                    {
                        idleInit(0.2f);

                        headAnimator.Play("HeadDown");

                        legsAnimator.Play("LegsRunBack");
                        // Set by hand alongside legsAnimator.Play so the later comparisons in
                        // idleInit and walkInit see that the back-run clip is playing and switch
                        // away from it.
                        backLegAnimation = "LegsRunBack";
                        legsAnimator.speed = 4.5f;

                        timeInState = UnityEngine.Random.Range(2.5f, 3f);
                        subState = 1004;
                    }
                }
            }
            else if (subState == 1001)
            {
                timeInState -= Time.deltaTime;

                // timeInState counts down, and the remainder by 0.8 alternates the yaw torque: (0,
                // 0.2) pushes +Y and (0.4, 0.6) pushes -Y. For example, 2.1 % 0.8 = 0.5 gives
                // -20000. Once timeInState goes negative the C# remainder is negative, so neither
                // band applies.
                if(timeInState % 0.8f > 0 && timeInState % 0.8f < 0.2f) {

                    backSpineRigidBody.AddTorque(new Vector3(0, 20000, 0));
                }
                else if (timeInState % 0.8f > 0.4f && timeInState % 0.8f < 0.6f) {

                    backSpineRigidBody.AddTorque(new Vector3(0, -20000, 0));
                }

                // Ends the shake when the prey is released or the timer runs out, and returns to
                // the hub.
                if (!jawBite.isPiercing() || timeInState < 0)
                {
                    subState = 1000;
                }

            }
            else if (subState == 1002)
            {
                timeInState -= Time.deltaTime;

                // A constant downward pull on the head keeps the bitten prey low while the body
                // shakes.
                headRigidBody.AddForceAtPosition(new Vector3(0, -500, 0), headPullPos.position);

                if (timeInState % 0.8f > 0 && timeInState % 0.8f < 0.2f)
                {

                    backSpineRigidBody.AddTorque(new Vector3(0, 20000, 0));
                }
                else if (timeInState % 0.8f > 0.4f && timeInState % 0.8f < 0.6f)
                {

                    backSpineRigidBody.AddTorque(new Vector3(0, -20000, 0));
                }

                if (!jawBite.isPiercing() || timeInState < 0)
                {
                    subState = 1000;
                }
            }
            else if (subState == 1003)
            {
                timeInState += Time.deltaTime;

                // Jump sequence in seconds: 0 to 0.3 pushes down, 0.3 to 0.5 lifts, 0.4 to 0.7
                // applies the stored twist, and the jump ends at 1.5 or on release.
                if (timeInState < 0.3f) {

                    backSpineRigidBody.AddForce(new Vector3(0, -2000, 0));
                }
                else if (timeInState < 0.5f) {


                    // The lift is 2000 plus Util.max of the pierced animal's mass times 30 and
                    // 6000, so the lift depends on what is held.
                    backSpineRigidBody.AddForce(new Vector3(0, 2000 + Util.max(jawBite.getPiercedAnimalMass()* 30, 6000), 0));
                }

                if (timeInState > 0.4f && timeInState < 0.7f)
                {
                    backSpineRigidBody.AddTorque(new Vector3(0, jumpSwingForce, 0));
                }

                if (!jawBite.isPiercing() || timeInState > 1.5f)
                {
                    subState = 1000;
                }
            }
            else if (subState == 1004)
            {
                timeInState -= Time.deltaTime;

                headRigidBody.AddForceAtPosition(new Vector3(0, -500, 0), headPullPos.position);

                if (timeInState % 0.8f > 0 && timeInState % 0.8f < 0.2f)
                {

                    // The back-off uses half the shake torque of the other two shake actions,
                    // 10000 against 20000.
                    backSpineRigidBody.AddTorque(new Vector3(0, 10000, 0));
                }
                else if (timeInState % 0.8f > 0.4f && timeInState % 0.8f < 0.6f)
                {

                    backSpineRigidBody.AddTorque(new Vector3(0, -10000, 0));
                }

                if (!jawBite.isPiercing() || timeInState < 0)
                {
                    subState = 1000;
                }
            }

            // Called only while an enemy exists, so the attack sounds stop as soon as the fight
            // mode exits.
            dinoAudio.processAttackSounds();
        }
        else {

            // With no enemy left, the state is reset to 1 and control returns to the default idle
            // mode.
            subState = 1;

            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// Runs toward the target, drops to a walk once within 4 horizontal units on the same floor,
    /// and returns to idle within 1 unit or after 5 s of walking.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        if(subState == 1)
        {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            runInit(0.2f, 4);

            subState = 2;
        }
        else if (subState == 2)
        {
            float distToTargetLocal = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            if (distToTargetLocal < 4 && sameFloor(motionTarget.transform.position, -1f, 3))
            {
                walkInit(0.5f, 1.6f);

                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float distToTargetLocal = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            if((distToTargetLocal < 1 && sameFloor(motionTarget.transform.position, -1f, 3)) || timeWalking > 5) {

                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Walks until within 1 unit on the same floor; if it lingers within 5 units for more than 6 s
    /// in total, it also gives up and idles.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
        if(subState == 1)
        {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            walkInit(0.5f, 1.6f);

            timeWalkingInVicinity = 0;

            subState = 2;
        }
        else if (subState == 2)
        {
            float distToTargetLocal = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            if (distToTargetLocal < 1 && sameFloor(motionTarget.transform.position, -1f, 3))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if(distToTargetLocal < 5 && sameFloor(motionTarget.transform.position, -1f, 3)) {

                timeWalkingInVicinity += Time.deltaTime;
            }

            if(timeWalkingInVicinity > 6) {

                subState = 1;
                mode = defaultIdleState;
            }

        }
    }


    /// <summary>
    /// Restarts the idle clip only when the activity or the clip differs, so it can be called every
    /// frame without resetting the animation; a change also puts the leg speed back to 1.
    /// </summary>
    private void idleInit(float crossPhade) {

        if (activityMode != ActivityMode.IDLE || backLegAnimation != "LegsIdle")
        {
            activityMode = ActivityMode.IDLE;

            backLegAnimatorPlay("LegsIdle", crossPhade);

            legsAnimator.speed = 1;
        }
    }

    private void walkInit(float crossPhade, float walkSpeed) {

        // The speed is compared as well, so the same walk clip called with a new speed is set up
        // again.
        if(activityMode != ActivityMode.WALK || backLegAnimation != "LegsWalk" || legsAnimator.speed != walkSpeed)
        {
            activityMode = ActivityMode.WALK;

            backLegAnimatorPlay("LegsWalk", crossPhade);

            legsAnimator.speed = walkSpeed;
        }
    }

    private void walkBackwardsInit(float crossPhade, float walkSpeed)
    {
        if (activityMode != ActivityMode.WALK || backLegAnimation != "LegsWalkBackwards" || legsAnimator.speed != walkSpeed)
        {
            activityMode = ActivityMode.WALK;

            backLegAnimatorPlay("LegsWalkBackwards", crossPhade);

            legsAnimator.speed = walkSpeed;
        }
    }

    /// <summary>
    /// Same pattern as walkInit, but for the run clip and the RUN activity.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed) {

        if(activityMode != ActivityMode.RUN || backLegAnimation != "LegsRun" || legsAnimator.speed != runSpeed)
        {
            activityMode = ActivityMode.RUN;

            backLegAnimatorPlay("LegsRun", crossPhade);

            legsAnimator.speed = runSpeed;
        }
    }

    protected override float heightConsideredOffGround() {

        // Scales with the prefab's scale; for example, scale 1.5 gives a height of 6.
        return 4 * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        // Every birth or death recomputes the shared sound timing from the new total.
        aliveCount++;

        CryolophosaurusAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;

        CryolophosaurusAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl() {

        return jointStrengthControl;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 2;
    }

    public override float getPrice()
    {
        return 32;
    }

    public override int getPrefabIndex()
    {
        return 7;
    }
}
