/*
 * Drives one AI human through idle, search, fight, escape and forced-move states on top of Humans.
 * Each state method advances the integer subState, moves motionTarget and may switch mode, with
 * subState 1 marking a state's first step. The idleInit, walkInit and runInit helpers set
 * activityMode, restore limb strength and cross-fade the leg and arm animators. processIdling,
 * processWalking and processRunning apply balance, steering and run forces for the current
 * activity. Finding an enemy sends a fighter to FIGHT and any other to ESCAPE, and a static alive
 * count shared by every instance is passed to CowardColeAudio.
 */
using UnityEngine;

public class CowardCole : Humans {
    public int prefabIndex;
    public CowardColeAudio animalAudio;
    public CowardColeJointStrengthControl jointStrengthControl;

    public bool fighter;

    public AudioClip scaredSound1;
    public AudioClip scaredSound2;
    public AudioClip scaredSound3;
    public AudioClip scaredSound4;
    public AudioClip scaredSound5;
    public AudioClip scaredSound6;
    public AudioClip scaredSound7;

    public float cost;

    /// <summary>
    /// Used only in fight: 1 means walking toward the enemy and 2 means running.
    /// </summary>
    private int motionState = 1;
    /// <summary>
    /// Static, so it is one count across all instances.
    /// </summary>
    private static int aliveCount = 0;

    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;
    private float timeWalking;
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing() {
        // Raised from Unity's default of 7 so the spine bodies can spin faster.
        upperSpineRigidBody.maxAngularVelocity = 25f;
        lowerSpineRigidBody.maxAngularVelocity = 25f;
    }

    protected override void extraFixedUpdateProcessing() {

    }

    protected override void processIdling() {
        // Balance forces apply only while both axes are stable within 0.4. checkBalance runs every
        // step regardless.
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(50f, 50f, 5f, 5f);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 100f, 5f, 25f);
    }

    protected override void processWalking() {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(50f, 50f, 5f, 5f);
            direction(20f, 5f);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 100f, 5f, 25f);
    }

    protected override void processRunning() {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(100f, 50f, 10f, 5f);
            direction(20f, 5f);
            // Run forces are added only in the running activity and only while stable.
            applyRunForces(15f, 50f, 4f);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 100f, 5f, 25f);
    }

    protected override void processAttacking() {

    }

    protected override void processIdleState() {
        // Case 1 sets up idling once and moves to 2, where nothing more happens until the mode
        // changes.
        switch (subState) {
            case 1: {
                    idleInit(0.5f);
                    subState = 2;
                    break;
                }
            default:
                break;
        }
        // On an enemy, motionTarget jumps to its closest damage point. subState resets to 1 so the
        // next state starts with its own setup.
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            if (fighter) {
                mode = AIMode.FIGHT;
            } else {
                mode = AIMode.ESCAPE;
            }
        }
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            // The head picks a new pose every 2–3 s. The integer Random.Range(0, 5) excludes 5, so
            // each of the five clips has one value.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);
            int randomInt = Random.Range(0, 5);
            if (randomInt == 0) {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            } else if (randomInt == 1) {
                headAnimator.CrossFade("HeadRight", 0.3f);
            } else if (randomInt == 2) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            } else if (randomInt == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            } else if (randomInt == 4) {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    protected override void processEnemySearchState() {
        // Search cycle: 1 sets idle and pauses in 4, then 2 picks a point, 3 walks there, and 4
        // pauses again.
        if (subState == 1) {
            idleInit(0.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(0f, 3f);
            subState = 4;
        } else if (subState == 2) { //random move
            // The new point is 2–3 units along the flattened right axis plus 2–3 along the
            // flattened forward axis, each with a random sign. For example, +2.5 right and −2.2
            // forward lands about 3.3 units away diagonally.
            motionTarget.transform.position = lowerSpineRigidBody.transform.position
            + new Vector3(lowerSpineRigidBody.transform.right.x, 0f, lowerSpineRigidBody.transform.right.z) * Random.Range(2f, 3f) * Util.negOrPos()
            + new Vector3(lowerSpineRigidBody.transform.forward.x, 0f, lowerSpineRigidBody.transform.forward.z) * Random.Range(2f, 3f) * Util.negOrPos();
            walkInit(0.5f, 2f);
            timeWalking = 0f;
            subState = 3;
        } else if (subState == 3) { //moving to target
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // Walking stops within 0.5 units of the point, or after 10 s so an unreachable point
            // cannot stall the search.
            if (distance < 0.5f || timeWalking > 10f) {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
                subState = 4;
            }
        } else if (subState == 4) { //pause
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
                subState = 2;
            }
        }
        // Checked after the search step, so an enemy overrides whatever subState that step just
        // set.
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            if (fighter) {
                mode = AIMode.FIGHT;
            } else {
                mode = AIMode.ESCAPE;
            }
        }
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);
            int randomInt = Random.Range(0, 5);
            if (randomInt == 0) {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            } else if (randomInt == 1) {
                headAnimator.CrossFade("HeadRight", 0.3f);
            } else if (randomInt == 2) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            } else if (randomInt == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            } else if (randomInt == 4) {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    protected override void processFightState() {
        switch (subState) {
            case 1: {
                    // Fight starts running (motionState 2) with the head reset to idle.
                    runInit(0.5f, 2f);
                    motionState = 2;
                    headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
                    subState = 2;
                    break;
                }
            case 2: {
                    if (enemySearcher.getClosestEnemy() != null) {
                        //look at target
                        motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
                        // Distance is measured in 2D from the enemy searcher's position to the
                        // enemy's damage point.
                        float distance = Util.getDistance2D(enemySearcher.transform.position, motionTarget.transform.position);
                        // Hysteresis: below 1.5 units the AI walks and above 3 it runs, and
                        // between them it keeps its current gait. At 2 units, for example, a
                        // runner keeps running.
                        if (distance < 1.5f) {
                            if (motionState == 2) {
                                motionState = 1;
                                walkInit(0.5f, 2f);
                            }
                        } else if (distance > 3f) {
                            if (motionState == 1) {
                                motionState = 2;
                                runInit(0.5f, 2f);
                            }
                        }

                        //hands animation
                        if (distance < 2f) {
                            // Within 2 units a punch starts only when the arm state is not already
                            // that punch and has passed 95% of its cycle, so swings are not cut
                            // short. Standing more than 0.4 above the target chooses the low
                            // punch.
                            armsAnimator.speed = 1f;
                            if (enemySearcher.transform.position.y > motionTarget.transform.position.y + 0.4f) { //crouching
                                if (!armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("HandsPunchLow")) {
                                    if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95) {
                                        armsAnimator.Play("HandsPunchLow");
                                    }
                                }
                            } else { //medium high
                                if (!armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("HandsPunch")) {
                                    if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95) {
                                        armsAnimator.Play("HandsPunch");
                                    }
                                }
                            }
                        } else if (distance > 3f) {
                            // Beyond 3 units the arms go back to walking at the legs' speed.
                            if (!armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("HandsWalk")) {
                                armsAnimator.Play("HandsWalk");
                                armsAnimator.speed = legsAnimator.speed;
                            }
                        }

                        //legs animation
                        if (enemySearcher.transform.position.y > motionTarget.transform.position.y + 0.8f && distance < 0.7f) {
                            // A kick needs the AI to be over 0.8 above the target and within 0.7
                            // units. Legs leave the kick for walking only after the distance
                            // passes 1 unit.
                            legsAnimator.Play("LegsKick");
                        } else {
                            if (distance > 1f) {
                                if (legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("LegsKick")) {
                                    legsAnimator.Play("LegsWalk");
                                }
                            }
                        }
                    } else {
                        // Losing the enemy returns to defaultIdleState with subState 1 so that
                        // state sets itself up.
                        subState = 1;
                        mode = defaultIdleState;
                    }
                    break;
                }
            default:
                break;
        }
    }

    protected override void processEscape() {
        switch (subState) {
            case 1: {
                    playScaredSound();
                    runInit(0.5f, 2f);
                    headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
                    subState = 2;
                    break;
                }
            case 2: {
                    if (enemySearcher.getClosestEnemy() != null) {
                        // The escape direction is flattened to the ground plane and the target is
                        // put 25 units away from the enemy. If the two share an xz position,
                        // Normalize yields zero and the target stays in place.
                        Vector3 awayDirection = lowerSpineRigidBody.transform.position - enemySearcher.getClosestDamagePoint().transform.position;
                        awayDirection = new Vector3(awayDirection.x, 0f, awayDirection.z);
                        motionTarget.transform.position = lowerSpineRigidBody.transform.position + Vector3.Normalize(awayDirection) * 25f;
                        //stop chasing if far enough
                        if (Util.getDistance2D(enemySearcher.transform.position, enemySearcher.getClosestDamagePoint().transform.position) > 25f) {
                            // Past 25 units the searcher is reset, which ends the chase on the
                            // next check.
                            enemySearcher.reset();
                        }
                    } else {
                        subState = 1;
                        mode = defaultIdleState;
                    }
                    break;
                }
            default:
                break;
        }
    }

    protected override void processForcedRunToDestinationState() {
        if (subState == 1) { //ready to run
            // The run starts only once the body is stable.
            if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                runInit(0.5f, 2f);
                subState = 2;
            }
        } else if (subState == 2) { //running to destination
            // Inside 5 units the run slows to a walk so the AI approaches the spot without
            // overshooting.
            if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 5f) {
                walkInit(0.5f, 2f);
                timeWalking = 0f;
                subState = 3;
            }
        } else if (subState == 3) { //walking to destination just in case AI ran in circle
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // The walk ends within 0.5 units or after 5 s, and control returns to idle.
            if (distance < 0.5f || timeWalking > 5f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState() {
        if (subState == 1) { //ready to walk
            if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                walkInit(0.5f, 2f);
                timeWalkingInVicinity = 0f;
                subState = 2;
            }
        } else if (subState == 2) { //walking
            // The vicinity timer runs only within 5 units, so a long approach does not use up the
            // 6 s allowance.
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            if (distance < 0.5f) {
                subState = 1;
                mode = defaultIdleState;
            } else if (distance < 5f) {
                timeWalkingInVicinity += Time.deltaTime;
            }
            if (timeWalkingInVicinity > 6f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Each gait helper restores limb strength, so any state change undoes an earlier
    /// breakLimbsTemporarily.
    /// </summary>
    private void idleInit(float crossPhade) {
        activityMode = ActivityMode.IDLE;

        jointStrengthControl.restoreLimbsStrength();
        legsAnimator.CrossFade("LegsIdle", crossPhade, 0, 0f);
        armsAnimator.CrossFade("HandsIdle", crossPhade, 0, 0f);
        legsAnimator.speed = 1f;
        armsAnimator.speed = 1f;
    }

    private void walkInit(float crossPhade, float walkSpeed) {
        activityMode = ActivityMode.WALK;

        jointStrengthControl.restoreLimbsStrength();
        legsAnimator.CrossFade("LegsWalk", crossPhade, 0, 0f);
        // Arms start at half their cycle while legs start at zero, offsetting the swing from the
        // steps.
        armsAnimator.CrossFade("HandsWalk", crossPhade, 0, 0.5f);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    private void runInit(float crossPhade, float runSpeed) {
        activityMode = ActivityMode.RUN;

        jointStrengthControl.restoreLimbsStrength();
        legsAnimator.CrossFade("LegsRun", crossPhade, 0, 0f);
        armsAnimator.CrossFade("HandsRun", crossPhade, 0, 0.5f);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    private void playScaredSound() {
        // The integer range 0–6 gives each of the seven clips one value.
        int randomInt = Random.Range(0, 7);
        if (randomInt == 0) {
            AudioManager.addAudioJob(new AudioJob(scaredSound1, lowerSpineRigidBody.transform.position, 0.3f));
        } else if (randomInt == 1) {
            AudioManager.addAudioJob(new AudioJob(scaredSound2, lowerSpineRigidBody.transform.position, 0.3f));
        } else if (randomInt == 2) {
            AudioManager.addAudioJob(new AudioJob(scaredSound3, lowerSpineRigidBody.transform.position, 0.3f));
        } else if (randomInt == 3) {
            AudioManager.addAudioJob(new AudioJob(scaredSound4, lowerSpineRigidBody.transform.position, 0.3f));
        } else if (randomInt == 4) {
            AudioManager.addAudioJob(new AudioJob(scaredSound5, lowerSpineRigidBody.transform.position, 0.3f));
        } else if (randomInt == 5) {
            AudioManager.addAudioJob(new AudioJob(scaredSound6, lowerSpineRigidBody.transform.position, 0.3f));
        } else if (randomInt == 6) {
            AudioManager.addAudioJob(new AudioJob(scaredSound7, lowerSpineRigidBody.transform.position, 0.3f));
        }
    }

    protected override float heightConsideredOffGround() {
        return 2f;
    }

    private void setLimbsSpeed(float speed) {
        legsAnimator.speed = speed;
        armsAnimator.speed = speed;
    }

    public override void increaseAliveCount() {
        // The shared count is passed to CowardColeAudio after each change.
        aliveCount++;
        CowardColeAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount() {
        aliveCount--;
        CowardColeAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl() {
        return jointStrengthControl;
    }

    public override float getPrice() {
        return cost;
    }

    public override int getPrefabIndex() {
        return prefabIndex;
    }
}
