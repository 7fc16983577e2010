/*
 * Runs one Therizinosaurus's AI by overriding Dinosaur hooks. Each mode handler (idle, enemy
 * search, fight, forced run, forced walk) is a small state machine keyed on the shared subState
 * field. A handler switches mode by setting subState back to 1 before changing mode, so the next
 * handler begins with its entry step. The idling, walking and running handlers apply balancing and
 * movement forces, while the init helpers set activityMode and the leg, tail and arm animations.
 * In fight mode, a leg-gait state, timed claw strikes and a timed head thrust run together, all
 * measured against Time.timeSinceLevelLoad. A static count of living instances feeds
 * TherizinosaurusAudio's shared sound periods.
 */
using UnityEngine;

public class Therizinosaurus : Dinosaur {

    //audio
    public TherizinosaurusAudio dinoAudio;

    //joint strength control
    public TherizinosaurusJointStrengthControl jointStrengthControl;

    //movement
    private float timeTillNextHeadMovement;
    /// <summary>
    /// Level time after which a standing search pause ends and a new search point is picked.
    /// </summary>
    private float timeTillNextSearchMove;
    /// <summary>
    /// Seconds spent on the current walk leg; it caps search walks at 10 s and the walk phase of a
    /// forced run at 5 s.
    /// </summary>
    private float timeWalking;

    //attack
    public Collider pokeSoundCollider;
    public Transform headPullPos;
    /// <summary>
    /// End times of the head thrust's two phases; starting at -10 puts both windows in the past at
    /// load, so no head attack plays before the first trigger.
    /// </summary>
    private float timeToHeadAttackUntil = -10f;
    private float timeToPullHeadBackUntil = -10f;
    /// <summary>
    /// Fight gait: 1 run, 2 walk, 3 walk backwards, switched in setLegsMovement.
    /// </summary>
    private int attackMovementState;
    /// <summary>
    /// Level times before which a new claw strike or head thrust may not start.
    /// </summary>
    private float nextTimeCanClawsAttack;
    private float nextTimeCanHeadAttack;
    /// <summary>
    /// Seconds since the current claw strike began; reset to 0 when a strike is chosen.
    /// </summary>
    private float timeInState;
    /// <summary>
    /// Seconds accumulated within 6 units of a forced-walk target; past 6 s the walk is abandoned.
    /// </summary>
    private float timeWalkingInVicinity;

    public ClawHook clawHook1;
    public ClawHook clawHook2;
    public Rigidbody armLRigidBody; 
    public Rigidbody armRRigidBody;
    public Rigidbody clawsLRigidBody;
    public Rigidbody clawsRRigidBody;
    public Transform clawsLInitPos;
    public Transform clawsRInitPos;
    public Transform clawsLPullPosition;
    public Transform clawsRPullPosition;

    //count
    private static int aliveCount = 0;

    //spineroot
    protected override void extraStartProcessing() {
        // Rigidbody clamps angular velocity to this limit, here 15 rad/s for both spine bodies.
        backSpineRigidBody.maxAngularVelocity = 15f;
        frontSpineRigidBody.maxAngularVelocity = 15f;
    }

    protected override void extraFixedUpdateProcessing() {
    }


    //main

    protected override void processIdling() {
        //check for idling motion - balancing
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            // Balancing runs only while both stability checks pass, using the same 0.3 and 0.5
            // thresholds that checkBalance receives; checkBalance runs on every call either way.
            balancing(16000f, 10000f, 10f, 5f);
        }

        //check balance
        checkBalance(0.3f, 0.5f, 0.2f, 0.3f, 12000f, 5f);
    }


    protected override void processWalking() {
        //check for walking motion - walking forward, balancing, balancing left-right
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            // Walking adds direction forces on top of balancing, again only while stable.
            balancing(16000f, 12000f, 10f, 7f);
            direction(10000f, 2.5f);
        }

        //check balance
        checkBalance(0.3f, 0.5f, 0.2f, 0.3f, 12000f, 5f);
    }


    protected override void processRunning() {
        //check for running motion - running forward, running left-right, balancing, balancing left-right
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            // Running uses stronger balancing and direction forces and adds run forces.
            balancing(20000f, 12000f, 10f, 7f);
            direction(12000f, 3f);
            applyRunForces(3000f, 2500f, 4f);
        }

        //check balance
        checkBalance(0.3f, 0.5f, 0.2f, 0.3f, 12000f, 5f);
    }


    protected override void processAttacking() {
        //no such mode
    }


    //modes
    protected override void processIdleState() {

        // subState 1 is a one-time entry step: set the idle gait, restore normal arm and
        // head-spine joint strength and disable the poke sound collider, then hold in subState 2.
        if (subState == 1) {
            //idle init
            idleInit(0.5f);

            jointStrengthControl.setArmsNormalState();
            jointStrengthControl.setHeadSpineNormalState();
            pokeSoundCollider.enabled = false;

            armsAnimator.CrossFade("ArmsIdle", 0.5f);

            subState = 2;
        }


        //if enemy, change state to enemy search or fight state
        if (enemySearcher.getClosestEnemy() != null) {
            // The enemy check runs after the entry block, so an enemy seen on the entry frame
            // still switches mode at once; resetting subState to 1 makes processFightState run its
            // own entry step next.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }


        //change head movement
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            // Next head glance comes in 2 to 4 s; the int overload of Random.Range excludes its
            // upper bound, so the draw is 0 to 4 and each of the five poses has equal odds.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);

            int randomIndex = Random.Range(0, 5);
            if (randomIndex == 0) {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            } else if (randomIndex == 1) {
                headAnimator.CrossFade("HeadRight", 0.3f);
            } else if (randomIndex == 2) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            } else if (randomIndex == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            } else if (randomIndex == 4) {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }


    protected override void processEnemySearchState() {

        // Search cycle: 1 sets up and goes to 4, which waits 1 to 3 s; 2 picks a point; 3 walks to
        // it; 4 stands 6 to 11 s; then back to 2.
        if (subState == 1) {
            //idle init
            idleInit(0.5f);
            armsAnimator.CrossFade("ArmsIdle", 0.5f);

            jointStrengthControl.setArmsNormalState();
            jointStrengthControl.setHeadSpineNormalState();
            pokeSoundCollider.enabled = false;

            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);

            subState = 4;
        } else if (subState == 2) {
            //choose random point in direction of for or back
            motionTarget.transform.position = backSpineRigidBody.transform.position +
                new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * Random.Range(7f, 11f) * Util.negOrPos() +
                new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * Random.Range(7f, 11f) * Util.negOrPos();

            // The point just set is the spine position offset by 7 to 11 units along the spine's
            // right axis and 7 to 11 along its forward axis. Each axis has its y dropped and takes
            // its sign from Util.negOrPos(), so a tilted spine shortens the offset.
            walkInit(0.5f, 1.5f);
            timeWalking = 0f;

            subState = 3;
        } else if (subState == 3) {
            //walk

            //distance to destination
            float distanceToDestination = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            //add time
            timeWalking += Time.deltaTime;

            //change state if destination has been reached or too much time has passed
            if (distanceToDestination < 2f || timeWalking > 10f) {
                // Reaching the point within 2 units or walking for 10 s both end the leg, so an
                // unreachable point holds the search for at most 10 s.
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(6f, 11f);

                subState = 4;
            }
        } else if (subState == 4) {
            //idle - stand for search
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
                // Going to 2 picks a fresh random point on the next frame.
                subState = 2;
            }
        }



        //if enemy, change state to fight state
        if (enemySearcher.getClosestEnemy() != null) {
            // Same switch to fight mode as in idle, checked after the search step so it overrides
            // whatever substate was just set.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }


        //change head movement
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            // Same 2 to 4 s random head glance as in idle.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);

            int randomIndex = Random.Range(0, 5);
            if (randomIndex == 0) {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            } else if (randomIndex == 1) {
                headAnimator.CrossFade("HeadRight", 0.3f);
            } else if (randomIndex == 2) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            } else if (randomIndex == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            } else if (randomIndex == 4) {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }

    }



    protected override void processFightState() {

        // Each frame with an enemy: retarget to the nearest damage point, pull the head toward it
        // with 2000 force at headPullPos, then run gait, claw and head-attack logic. With no enemy
        // the handler returns to defaultIdleState at subState 1.
        if (enemySearcher.getClosestEnemy() != null) {

            //motion target
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            //distance to target
            float distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            //turn head to target
            headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headRigidBody.position) * 2000f, headPullPos.position);


            //fight anims
            if (subState == 1) {
                //idle init
                runInit(0.5f, 2.5f);

                // Entry always starts at a run (gait 1) whatever the distance; setLegsMovement
                // changes the gait on later frames.
                headAnimator.CrossFade("HeadIdle", 0.3f);

                attackMovementState = 1;
                subState = 2;
            } else if (subState == 2) {
                //change leg movement state
                setLegsMovement(distanceToTarget);


                //clawAttack
                jointStrengthControl.setArmsNormalState();
                // Arms return to normal strength each frame in subState 2. A strike starts only
                // within 7 units and after the cooldown. The 0.8 to 1.0 s cooldown counts from the
                // strike's start and is about as long as the 0.9 s strike. For example, a strike
                // at t=10 with a 0.85 s cooldown allows the next from 10.85, so the next can begin
                // on the first frame back in subState 2.
                if (distanceToTarget < 7 && Time.timeSinceLevelLoad > nextTimeCanClawsAttack) {

                    nextTimeCanClawsAttack = Time.timeSinceLevelLoad + Random.Range(0.8f, 1.0f);

                    // Indices 0 and 1 are left-arm animations and lead to subState 3; 2 and 3 are
                    // right-arm animations and lead to subState 4.
                    int randomIndex = Random.Range(0, 4);
                    if (randomIndex == 0) {
                        armsAnimator.Play("ArmsAttackLeft1");
                    } else if (randomIndex == 1) {
                        armsAnimator.Play("ArmsAttackLeft2");
                    } else if (randomIndex == 2) {
                        armsAnimator.Play("ArmsAttackRight1");
                    } else if (randomIndex == 3) {
                        armsAnimator.Play("ArmsAttackRight2");
                    }

                    timeInState = 0f;

                    if (randomIndex == 0 || randomIndex == 1) {
                        subState = 3;
                    } else {
                        subState = 4;
                    }

                }

            } else if (subState == 3) { //claw left attack

                // Strike timeline in seconds: before 0.2 the arm is pulled toward clawsLInitPos at
                // normal strength. From 0.3 to 0.65 the arms switch to attack strength and the
                // claws are pulled toward the target at clawsLPullPosition. The 0.2 to 0.3 gap and
                // everything after 0.65 revert to normal, and past 0.9 control returns to subState
                // 2.
                timeInState += Time.deltaTime;

                if (timeInState < 0.2f) {
                    jointStrengthControl.setArmsNormalState();
                    armLRigidBody.AddForce(Vector3.Normalize(clawsLInitPos.position - armLRigidBody.position) * 8000f);
                } else if (timeInState > 0.3f && timeInState < 0.65f) {
                    jointStrengthControl.setArmsAttackState();
                    clawsLRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - clawsLRigidBody.position) * 8000f, clawsLPullPosition.position);
                }  else {
                    jointStrengthControl.setArmsNormalState();
                }

                if (timeInState > 0.9f) {
                    subState = 2;
                }

            } else if (subState == 4) { //claw right attack

                // Mirror of the left strike using the right arm, right claws and right reference
                // points.
                timeInState += Time.deltaTime;

                if (timeInState < 0.2f) {
                    jointStrengthControl.setArmsNormalState();
                    armRRigidBody.AddForce(Vector3.Normalize(clawsRInitPos.position - armRRigidBody.position) * 8000f);
                } else if (timeInState > 0.3f && timeInState < 0.65f) {
                    jointStrengthControl.setArmsAttackState();
                    clawsRRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - clawsRRigidBody.position) * 8000f, clawsRPullPosition.position);
                } else {
                    jointStrengthControl.setArmsNormalState();
                }

                if (timeInState > 0.9f) {
                    subState = 2;
                }

            }



            //do biting motions, possibly one of the attacks
            if (distanceToTarget < 6f) {
                //start head attack
                if (Time.timeSinceLevelLoad > nextTimeCanHeadAttack &&
                        enemySearcher.transform.position.y > motionTarget.transform.position.y &&
                        enemySearcher.transform.position.y < motionTarget.transform.position.y + 4f &&
                        headRigidBody.GetComponents<ConfigurableJoint>().Length <= 1) {

                    // A head thrust starts only when the target is within 6 units, the cooldown
                    // has passed, the enemy searcher's height is above the target's but less than
                    // 4 above it, and the head body has at most one ConfigurableJoint. The next
                    // thrust is allowed 2 to 3 s later.
                    nextTimeCanHeadAttack = Time.timeSinceLevelLoad + Random.Range(2f, 3f);

                    // With trigger time t, from t to t+0.4 the head is pushed away from the target
                    // with 3000 force. From t+0.4 to t+0.7 it is driven toward the target with
                    // 5000 force and the poke sound collider on. For example, a trigger at 20 s
                    // pulls back until 20.4 and bites until 20.7. If the target moves beyond 6
                    // units, the head reverts to normal strength and the collider turns off.
                    timeToPullHeadBackUntil = Time.timeSinceLevelLoad + 0.4f;
                    timeToHeadAttackUntil = Time.timeSinceLevelLoad + 0.7f;


                }


                //head being pulled back
                if (Time.timeSinceLevelLoad < timeToPullHeadBackUntil) {
                    //head animation
                    headRigidBody.AddForceAtPosition(-Vector3.Normalize(motionTarget.transform.position - headRigidBody.position) * 3000f, headRigidBody.position);

                    //joint strength
                    jointStrengthControl.setHeadSpineAttackState();

                    //audio
                    pokeSoundCollider.enabled = false;


                }
                //head biting motion
                else if (Time.timeSinceLevelLoad < timeToHeadAttackUntil) {
                    //head animation
                    headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headRigidBody.position) * 5000f, headPullPos.position);

                    //joint strength
                    jointStrengthControl.setHeadSpineAttackState();

                    //audio
                    pokeSoundCollider.enabled = true;
                } else {
                    //joint strength
                    jointStrengthControl.setHeadSpineNormalState();

                    //audio
                    pokeSoundCollider.enabled = false;
                }
            } else {
                //joint strength
                jointStrengthControl.setHeadSpineNormalState();

                //audio
                pokeSoundCollider.enabled = false;
            }


            //dino audio
            dinoAudio.processAttackSounds();

        } else {

            // Losing the enemy hands control to the configured default idle mode, entering at its
            // first substate.
            subState = 1;
            mode = defaultIdleState;

        }
    }


    /// <summary>
    /// The thresholds overlap so the gait does not flip each frame near one value. Run turns to
    /// walk below 6; walk turns to run above 7 or when sameFloor fails; walk turns to backwards
    /// below 3.5; backwards turns to walk above 4 or when sameFloor fails. For example, walking at
    /// 5 stays a walk, closing to 3 backs off, and opening to 4.5 walks again.
    /// </summary>
    private void setLegsMovement(float distanceToTarget) {
        if (attackMovementState == 1) {
            if (distanceToTarget < 6f && sameFloor(motionTarget.transform.position, 3f, 3f)) {
                //change to walk movement
                attackMovementState = 2;
                walkInit(0.5f, 1.0f);
            }
        } else if (attackMovementState == 2) {
            if (distanceToTarget > 7f || !sameFloor(motionTarget.transform.position, 3f, 3f)) {
                //change to run movement
                attackMovementState = 1;
                runInit(0.5f, 2.5f);
            } else if (distanceToTarget < 3.5f && sameFloor(motionTarget.transform.position, 3f, 3f)) {
                //change to run backwards movement
                attackMovementState = 3;
                walkBackwardsInit(0.5f, 1.5f);
            }
        } else if (attackMovementState == 3) {
            if (distanceToTarget > 4f || !sameFloor(motionTarget.transform.position, 3f, 3f)) {
                //change to walk movement
                attackMovementState = 2;
                walkInit(0.5f, 1.0f);
            }
        }
    }


    protected override void processForcedRunToDestinationState() {

        // subState 1 does nothing until both stability checks pass, then starts the run with idle
        // head and arms and normal joint strength.
        if (subState == 1) {

            //idle init
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                armsAnimator.CrossFade("ArmsIdle", 0.5f);
                runInit(0.5f, 2.5f);

                jointStrengthControl.setArmsNormalState();
                jointStrengthControl.setHeadSpineNormalState();
                pokeSoundCollider.enabled = false;

                subState = 2;
            }

        } else if (subState == 2) {

            //run - until proper vicinity to target
            float distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            // Within 5 units, with sameFloor taking -1 and 4 (not the fight state's 3 and 3), the
            // run drops to a walk and the walk timer restarts.
            if (distanceToTarget < 5f && sameFloor(motionTarget.transform.position, -1f, 4f)) {
                //change to walk state
                walkInit(0.5f, 1.25f);

                timeWalking = 0f;

                subState = 3;
            }

        } else if (subState == 3) {

            //walk
            float distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // The walk ends on arrival within 2 units on the same floor or after 5 s of walking,
            // returning to the default idle mode.
            if ((distanceToTarget < 2f && sameFloor(motionTarget.transform.position, -1f, 4f)) || timeWalking > 5f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }
    

    /// <summary>
    /// Like the forced run but walks the whole way. No overall time limit applies while the target
    /// is farther than 6 units.
    /// </summary>
    protected override void processForcedWalkToDestinationState() {

        if (subState == 1) {

            //idle init
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                armsAnimator.CrossFade("ArmsIdle", 0.5f);
                walkInit(0.5f, 1.25f);

                jointStrengthControl.setArmsNormalState();
                jointStrengthControl.setHeadSpineNormalState();
                pokeSoundCollider.enabled = false;

                timeWalkingInVicinity = 0f;
                subState = 2;
            }

        } else if (subState == 2) {

            //walk - until proper vicinity to target
            float distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            // Arrival within 2 units ends the walk. Between 2 and 6 units on the same floor, time
            // accumulates toward the 6 s give-up, and that time is kept if the animal leaves that
            // band.
            if (distanceToTarget < 2f && sameFloor(motionTarget.transform.position, -1f, 4f)) { //arrived
                subState = 1;
                mode = defaultIdleState;
            } else if (distanceToTarget < 6f && sameFloor(motionTarget.transform.position, -1f, 4f)) { //added to counter for waiting in vicinity
                timeWalkingInVicinity += Time.deltaTime;
            }


            //if too long in waiting position, end.
            if (timeWalkingInVicinity > 6f) {
                subState = 1;
                mode = defaultIdleState;
            }

        }

    }


    //animation inits

    private void idleInit(float crossPhade) { //idle specific
        // Fades legs, tail and arms to idle over crossPhade seconds and puts leg and tail playback
        // back to normal speed after any walk or run.
        activityMode = ActivityMode.IDLE;

        legsAnimator.CrossFade("LegsIdle", crossPhade);
        tailAnimator.CrossFade("TailIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);

        
        legsAnimator.speed = 1f;
        tailAnimator.speed = 1f;
    }


    /// <summary>
    /// walkSpeed sets both leg and tail playback rates, so 1.5 plays the walk cycle one and a half
    /// times as fast.
    /// </summary>
    private void walkInit(float crossPhade, float walkSpeed) { //walking specific
        activityMode = ActivityMode.WALK;

        legsAnimator.CrossFade("LegsWalk", crossPhade);
        tailAnimator.CrossFade("TailIdle", crossPhade);

        legsAnimator.speed = walkSpeed;
        tailAnimator.speed = walkSpeed;
    }

    /// <summary>
    /// Same as walkInit but plays the backward leg cycle; the activity is still WALK.
    /// </summary>
    private void walkBackwardsInit(float crossPhade, float walkSpeed) { //walking specific
        activityMode = ActivityMode.WALK;

        legsAnimator.CrossFade("LegsWalkBackwards", crossPhade);
        tailAnimator.CrossFade("TailIdle", crossPhade);

        legsAnimator.speed = walkSpeed;
        tailAnimator.speed = walkSpeed;
    }


    /// <summary>
    /// runSpeed scales leg and tail playback the same way walkSpeed does in walkInit.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed) { //running specific
        activityMode = ActivityMode.RUN;

        legsAnimator.CrossFade("LegsRun", crossPhade);
        tailAnimator.CrossFade("TailIdle", crossPhade);

        legsAnimator.speed = runSpeed;
        tailAnimator.speed = runSpeed;
    }


    protected override float heightConsideredOffGround() {
        // The height scales with the props scale, so a scale of 1.2 gives 6 units.
        return 5f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount() {
        // aliveCount is static and shared by every Therizinosaurus; each change recomputes the
        // shared audio periods. The damage processor calls the decrease on death.
        aliveCount++;
        TherizinosaurusAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount() {
        aliveCount--;
        TherizinosaurusAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl() {
        return jointStrengthControl;
    }

    public override float forcedMoveFinalDestinationSeparation() {
        return 3f;
    }

    public override float getPrice() {
        return 110f;
    }

    public override int getPrefabIndex() {
        return 24;
    }
}
