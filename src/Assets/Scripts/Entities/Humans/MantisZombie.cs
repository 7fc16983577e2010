/*
 * Runs a physics-driven mantis zombie as a set of AI mode handlers, each a small state machine
 * keyed on the inherited subState and advanced once per call. Idle and search wander and turn the
 * head until an enemy is seen, then switch to FIGHT. Fight alternates running and attack gaits and
 * picks one of four arm attacks, timing colliders with coroutines and pushing the palms with
 * forces. The hook attack can latch onto a light enemy and rip it, killing it. A static alive
 * count shared by all instances is passed to MantisZombieAudio to stretch sound gaps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MantisZombie : Humans {

    public MantisZombieJointStrengthControl jointStrengthControl;
    public MantisZombieAudio audioScript;

    public Rigidbody footLRigidBody;
    public Rigidbody footRRigidBody;
    public Rigidbody palmLRigidBody;
    public Rigidbody palmRRigidBody;

    public ClawHook leftHookScript;
    public ClawHook rightHookScript;

    public Collider leftHookCollider;
    public Collider rightHookCollider;
    public Collider leftPiercerCollider;
    public Collider rightPiercerCollider;

    public Transform leftBladePullRef;
    public Transform leftBladePullPos;
    public Transform rightBladePullRef;
    public Transform rightBladePullPos;

    public AudioClip ripSound;
    public GameObject crunchBloodExplosionPrefab;

    /// <summary>
    /// Shared by every mantis zombie, changed only through increaseAliveCount and
    /// decreaseAliveCount.
    /// </summary>
    private static int aliveCount = 0;

    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;
    private float timeWalking;
    private float timeInState;
    private float timeTillNextAction;
    /// <summary>
    /// Duration of the alternating pierce attack in seconds, rolled between 2 and 3 when that
    /// attack starts.
    /// </summary>
    private float leftRightPierceLength;
    private float distanceToTarget;
    /// <summary>
    /// Set when a hook pierces and cleared on the first rip frame, so the kill, gore and sound run
    /// once per grab.
    /// </summary>
    private bool rip;
    /// <summary>
    /// 1 means the running approach and 2 means the attack gait; only setMotion changes it.
    /// </summary>
    private float motionState = 1;
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing() {
        // Raised above Unity's default limit of 7 rad/s so the spine can twist quickly enough.
        upperSpineRigidBody.maxAngularVelocity = 25f;
        lowerSpineRigidBody.maxAngularVelocity = 25f;
    }

    protected override void extraFixedUpdateProcessing() {

    }

    protected override void processIdling() {
        // Balancing forces apply only while both axes are within the 0.4 stability threshold, but
        // checkBalance runs every call regardless.
        if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(300f, 300f, 10f, 10f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 500f, 5f, 0f);
    }

    protected override void processWalking() {
        if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(400f, 400f, 10f, 10f);
            direction(80f, 5f);
            applyRunForces(60f, 30f, 3f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 500f, 5f, 0f);
    }

    protected override void processRunning() {
        if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(400f, 400f, 10f, 10f);
            direction(150f, 7f);
            applyRunForces(150f, 100f, 4.5f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 500f, 5f, 0f);
    }

    protected override void processAttacking() {
        if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(600f, 600f, 10f, 10f);
            direction(200f, 10f);
            applyRunForces(100f, 80f, 3f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 500f, 5f, 0f);
    }

    protected override void processIdleState() {
        // subState 1 is a one-time entry step that resets animation, disables the piercers and
        // restores arm strength, then parks in 2.
        if(subState == 1) {
            idleInit(0.5f);
            leftPiercerCollider.enabled = false;
            rightPiercerCollider.enabled = false;
            jointStrengthControl.setArmsNormalStrength();

            subState = 2;
        }

        //transition to fight - if see enemy
        if(enemySearcher.getClosestEnemy() != null) {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if(Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);

            // The integer overload excludes the upper bound, so move is 0 to 4 and picks each head
            // clip with equal chance every 2 to 3 seconds.
            int move = Random.Range(0, 5);
            if(move == 0) {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            } else if(move == 1) {
                headAnimator.CrossFade("HeadRight", 0.4f);
            } else if(move == 2) {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            } else if(move == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            } else if(move == 4) {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processEnemySearchState() {
        // Cycle: 1 initialises and waits (4), 4 waits for the timer and then picks a target (2), 2
        // starts walking (3), and 3 walks until arrival or timeout and then waits again (4).
        if(subState == 1) {
            idleInit(0.5f);
            leftPiercerCollider.enabled = false;
            rightPiercerCollider.enabled = false;
            jointStrengthControl.setArmsNormalStrength();
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(0.5f, 3f);

            subState = 4;

        } else if(subState == 2) {
            // Target is offset from the hips along the flattened right and forward axes by 3.5 to
            // 6 units on each axis, each offset scaled by Util.negOrPos().
            motionTarget.transform.position = lowerSpineRigidBody.transform.position
                + new Vector3(lowerSpineRigidBody.transform.right.x, 0f, lowerSpineRigidBody.transform.right.z) * Random.Range(3.5f, 6f) * Util.negOrPos()
                + new Vector3(lowerSpineRigidBody.transform.forward.x, 0f, lowerSpineRigidBody.transform.forward.z) * Random.Range(3.5f, 6f) * Util.negOrPos();
            walkInit(0.5f, 1.4f);
            timeWalking = 0f;

            subState = 3;

        } else if(subState == 3) {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // Gives up after 10 seconds so an unreachable point cannot stall the search.
            if(distance < 0.5f || timeWalking > 10f) {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 4f);

                subState = 4;

            }
        } else if(subState == 4) {
            if(Time.timeSinceLevelLoad > timeTillNextSearchMove) {
                subState = 2;

            }
        }

        //transition to fight - if see enemy
        if(enemySearcher.getClosestEnemy() != null) {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if(Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);

            int move = Random.Range(0, 5);
            if(move == 0) {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            } else if(move == 1) {
                headAnimator.CrossFade("HeadRight", 0.4f);
            } else if(move == 2) {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            } else if(move == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            } else if(move == 4) {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processFightState() {
        // distanceToTarget is refreshed only while an enemy exists, so otherwise it keeps its last
        // value.
        if(enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
        }

        if(subState == 1) {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            subState = 2;
        } else if(subState == 2) {
            setMotion();

            jointStrengthControl.setArmsNormalStrength();

            // An attack starts only when the target is within 1.5 horizontally, on the same floor,
            // and the cooldown in timeTillNextAction has passed.
            if(distanceToTarget < 1.5f && sameFloor(motionTarget.transform.position, 2f, 2f) && enemySearcher.getClosestEnemy() != null && Time.timeSinceLevelLoad > timeTillNextAction) {
                int action;
                // A light enemy (mass under 50 and initial health under 420) gets the hook grab
                // with 70% chance. Otherwise action is 1, 2 or 3 with equal chance, since the
                // integer range excludes 4.
                if(enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 50f && enemySearcher.getClosestEnemy().getAnimalScript().getDamageProcessor().getActualInitHealth() < 420f) {
                    if(Random.Range(0f, 1f) > 0.3f) {
                        action = 0;
                    } else {
                        action = Random.Range(1, 4);
                    }
                } else {
                    action = Random.Range(1, 4);
                }

                timeInState = 0f;

                if(action == 0) {
                    legsAnimatorPlay("LegsIdle", 0.1f);
                    armsAnimatorPlay("ArmsDoublePush", 0.1f);

                    // Coroutines run on their own clock from this moment, so the hook colliders
                    // turn on at 0.5 s and off at 1.0 s even if subState has already moved on.
                    StartCoroutine(activateCollider(0.5f, leftHookCollider));
                    StartCoroutine(deactivateCollider(1.0f, leftHookCollider));
                    StartCoroutine(activateCollider(0.5f, rightHookCollider));
                    StartCoroutine(deactivateCollider(1.0f, rightHookCollider));

                    subState = 3;
                } else if(action == 1) {
                    armsAnimatorPlay("ArmsLeftRightPierceBegin", 0.1f);
                    leftRightPierceLength = Random.Range(2f, 3f);

                    subState = 5;
                } else if(action == 2) {
                    armsAnimatorPlay("ArmsDoublePush", 0.1f);
                    StartCoroutine(activateCollider(0.6f, leftPiercerCollider));
                    StartCoroutine(deactivateCollider(0.9f, leftPiercerCollider));
                    StartCoroutine(activateCollider(0.6f, rightPiercerCollider));
                    StartCoroutine(deactivateCollider(0.9f, rightPiercerCollider));

                    subState = 6;
                } else if(action == 3) {
                    armsAnimatorPlay("ArmsStrikeDown", 0.1f);
                    StartCoroutine(activateCollider(0.6f, leftPiercerCollider));
                    StartCoroutine(deactivateCollider(0.9f, leftPiercerCollider));
                    StartCoroutine(activateCollider(0.6f, rightPiercerCollider));
                    StartCoroutine(deactivateCollider(0.9f, rightPiercerCollider));

                    subState = 7;
                }
            }
        } else if(subState == 3) {
            timeInState += Time.deltaTime;

            // The downward push on both feet in every attack sub-state keeps the body planted
            // while the arms swing.
            footLRigidBody.AddForce(new Vector3(0f, -250f, 0f));
            footRRigidBody.AddForce(new Vector3(0f, -250f, 0f));

            if(timeInState < 0.5f) {
                jointStrengthControl.setLeftArmAttackStrength();
                jointStrengthControl.setRightArmAttackStrength();
            } else {
                jointStrengthControl.setArmsNormalStrength();
            }

            // In the 0.5 to 0.7 s window, each palm is pulled toward the enemy's midpoint at its
            // pull position.
            if(timeInState > 0.5f && timeInState < 0.7f) {
                palmLRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestEnemyMidPointPosition() - leftBladePullRef.position) * 600f, leftBladePullPos.position);
                palmRRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestEnemyMidPointPosition() - rightBladePullRef.position) * 600f, rightBladePullPos.position);
            }

            // A pierce by either hook starts the rip sequence; otherwise the grab ends after 1 s
            // or once the target moves beyond 1.5.
            if(leftHookScript.isPiercing() || rightHookScript.isPiercing()) {
                rip = true;
                timeInState = 0f;

                subState = 4;
            } else if(timeInState > 1.0f || distanceToTarget > 1.5f) {
                timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.5f, 0.7f);

                subState = 2;
            }
        } else if(subState == 4) {
            timeInState += Time.deltaTime;

            jointStrengthControl.setLeftArmAttackStrength();
            jointStrengthControl.setRightArmAttackStrength();

            // For the first 0.5 s, the palms are pulled toward each other to close the hooks on
            // the victim before ripping.
            if(timeInState < 0.5f) {
                palmLRigidBody.AddForceAtPosition(Vector3.Normalize(rightBladePullPos.position - leftBladePullPos.position) * 300f, leftBladePullPos.position);
                palmRRigidBody.AddForceAtPosition(Vector3.Normalize(leftBladePullPos.position - rightBladePullPos.position) * 300f, rightBladePullPos.position);
            } else {
                // The rip flag limits this block to one pass, although this branch runs on every
                // call after 0.5 s.
                if(rip) {
                    rip = false;
                    
                    armsAnimatorPlay("ArmsRip", 0.1f);
                    leftHookScript.stopPiercing();
                    rightHookScript.stopPiercing();

                    // The left hook's victim is checked first. If it has no pierced target or is
                    // already dead, the right hook's victim is checked instead.
                    if(leftHookScript.getPiercedDamageTaker() != null && leftHookScript.getPiercedAnimalScript().isAlive()) {
                        leftHookScript.getPiercedAnimalScript().kill();

                        if(GameSettings.isGoreOn()) {
                            GameObject bloodExplosionRip = Instantiate(crunchBloodExplosionPrefab, leftBladePullRef.position, Quaternion.identity);
                            bloodExplosionRip.GetComponent<BloodSingleExplosion>().bloodType = leftHookScript.getPiercedAnimalScript().getDamageProcessor().getBloodType();
                            bloodExplosionRip.transform.parent = transform;
                        }

                        AudioManager.addAudioJob(new AudioJob(ripSound, leftBladePullRef.position, 0.5f, 0.7f));
                    } else {
                        if(rightHookScript.getPiercedAnimalScript().isAlive()) {
                            rightHookScript.getPiercedAnimalScript().kill();

                            if(GameSettings.isGoreOn()) {
                                GameObject bloodExplosionRip = Instantiate(crunchBloodExplosionPrefab, rightBladePullRef.position, Quaternion.identity);
                                bloodExplosionRip.GetComponent<BloodSingleExplosion>().bloodType = rightHookScript.getPiercedAnimalScript().getDamageProcessor().getBloodType();
                                bloodExplosionRip.transform.parent = transform;
                            }

                            AudioManager.addAudioJob(new AudioJob(ripSound, rightBladePullRef.position, 0.5f, 0.7f));
                        }
                    }
                }
            }

            // The rip lasts 1 s in total, then the zombie returns to choosing attacks after a
            // cooldown of 0.5 to 0.7 s.
            if(timeInState > 1.0f) {
                timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.5f, 0.7f);

                subState = 2;
            }
        } else if(subState == 5) {
            timeInState += Time.deltaTime;

            footLRigidBody.AddForce(new Vector3(0f, -250f, 0f));
            footRRigidBody.AddForce(new Vector3(0f, -250f, 0f));

            jointStrengthControl.setArmsNormalStrength();

            // The modulo keeps only the fraction of the current loop, so a looping clip at
            // normalizedTime 2.3 yields 0.3.
            float animTime = armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1f;

            // Both piercers are cleared every call so that at most one is on, for example only the
            // right one at animTime 0.3.
            leftPiercerCollider.enabled = false;
            rightPiercerCollider.enabled = false;

            if(animTime > 0.65f && animTime < 0.95f) {
                leftPiercerCollider.enabled = true;
            } else if((animTime > 0.15f) && (animTime < 0.45f)) {
                rightPiercerCollider.enabled = true;
            }

            // The two halves of each loop use different arm strengths and push different palms
            // toward the target with 400.
            if(animTime > 0.5f) {
                jointStrengthControl.setRightArmAttackStrength();

                palmLRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - leftBladePullRef.position) * 400f, leftBladePullPos.position);
            } else {
                jointStrengthControl.setLeftArmAttackStrength();

                palmRRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - rightBladePullRef.position) * 400f, rightBladePullPos.position);
            }


            // The pierce ends after its rolled duration or once the target is beyond 2; both
            // piercers are then switched off, because the per-frame clearing stops outside this
            // sub-state.
            if(timeInState > leftRightPierceLength || distanceToTarget > 2f) {
                timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.4f, 0.6f);

                leftPiercerCollider.enabled = false;
                rightPiercerCollider.enabled = false;

                subState = 2;
            }
        } else if(subState == 6) {
            timeInState += Time.deltaTime;

            footLRigidBody.AddForce(new Vector3(0f, -250f, 0f));
            footRRigidBody.AddForce(new Vector3(0f, -250f, 0f));

            // Arms stay at attack strength except during the 0.5 to 0.7 s push window, where they
            // go back to normal strength while the palms are driven by force.
            if(timeInState < 0.5f || timeInState > 0.7f) {
                jointStrengthControl.setLeftArmAttackStrength();
                jointStrengthControl.setRightArmAttackStrength();
            } else {
                jointStrengthControl.setArmsNormalStrength();
            }

            if(timeInState > 0.5f && timeInState < 0.7f) {
                palmLRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - leftBladePullRef.position) * 300f, leftBladePullPos.position);
                palmRRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - rightBladePullRef.position) * 300f, rightBladePullPos.position);
            }

            // Ends at 0.9 s, which matches when the coroutines switch the piercers off.
            if(timeInState > 0.9f) {
                timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.2f, 0.3f);

                subState = 2;
            }
        } else if(subState == 7) {
            timeInState += Time.deltaTime;

            footLRigidBody.AddForce(new Vector3(0f, -250f, 0f));
            footRRigidBody.AddForce(new Vector3(0f, -250f, 0f));

            // Same timing as the push, but arm strength stays normal from 0.5 s on, and the
            // downward strike uses 800 instead of 300.
            if(timeInState < 0.5f) {
                jointStrengthControl.setLeftArmAttackStrength();
                jointStrengthControl.setRightArmAttackStrength();
            } else {
                jointStrengthControl.setArmsNormalStrength();
            }

            if(timeInState > 0.5f && timeInState < 0.7f) {
                palmLRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - leftBladePullRef.position) * 800f, leftBladePullPos.position);
                palmRRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - rightBladePullRef.position) * 800f, rightBladePullPos.position);
            }

            if(timeInState > 0.9f) {
                timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.2f, 0.3f);

                subState = 2;
            }
        }

        // Called on every fight update, whatever the sub-state, with 1 as its argument.
        audioScript.processAttackSounds(1f);

        // Losing the enemy returns to the default idle mode, except in sub-state 4 so a rip
        // already under way can finish.
        if(enemySearcher.getClosestEnemy()== null && subState != 4) {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// The thresholds differ on purpose: switching to the attack gait needs under 3, and switching
    /// back needs over 4. For example, at 3.5 the current gait is kept, which avoids flicker at the
    /// boundary.
    /// </summary>
    private void setMotion() {
        if(motionState == 1) {
            runInit(0.5f, 3f);

            if(distanceToTarget < 3f && sameFloor(motionTarget.transform.position, 2f, 2f) && !isEnemyRunningAway()) {
                motionState = 2;
            }
        } else if(motionState == 2) {
            attackInit(0.5f, 2f);

            if(distanceToTarget > 4f || !sameFloor(motionTarget.transform.position, 2f, 2f) || isEnemyRunningAway()) {
                motionState = 1;
            }
        }
    }

    /// <summary>
    /// Counts as running away when the enemy's forward direction is within 90 degrees of this
    /// zombie's own, meaning both face roughly the same way.
    /// </summary>
    private bool isEnemyRunningAway() {
        return enemySearcher.getClosestEnemy() != null &&
            Vector3.Angle(enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection(), forwardDirection()) < 90f;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so pausing or slowing the game delays the collider toggle
    /// too.
    /// </summary>
    private IEnumerator activateCollider(float waitTime, Collider coll) {
        yield return new WaitForSeconds(waitTime);

        coll.enabled = true;
    }

    private IEnumerator deactivateCollider(float waitTime, Collider coll) {
        yield return new WaitForSeconds(waitTime);

        coll.enabled = false;
    }

    protected override void processEscape() {

    }

    protected override void processForcedRunToDestinationState() {
        // Sub-state 1 waits until the body is stable before starting to run, then runs until
        // within 4 units on the same floor, then walks the rest of the way.
        if(subState == 1) {
            if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                leftPiercerCollider.enabled = false;
                rightPiercerCollider.enabled = false;
                jointStrengthControl.setArmsNormalStrength();
                runInit(0.5f, 3f);

                subState = 2;
            }
        } else if(subState == 2) {
            float distanceHorizontal = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            if(distanceHorizontal < 4f && sameFloor(motionTarget.transform.position, 0f, 2f)) {
                walkInit(0.5f, 1.4f);
                timeWalking = 0f;

                subState = 3;
            }
        } else if(subState == 3) {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // Stops on arrival within 0.5, or after 5 seconds of walking, and then returns to the
            // default idle mode.
            if((distance < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f)) || timeWalking > 5f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1) {
            if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                leftPiercerCollider.enabled = false;
                rightPiercerCollider.enabled = false;
                jointStrengthControl.setArmsNormalStrength();
                walkInit(0.5f, 1.4f);

                timeWalkingInVicinity = 0f;
                subState = 2;
            }
        } else if (subState == 2) {
            float distanceHorizontal = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            // Arrival within 0.5 ends the move. Time spent within 5 units is accumulated, and
            // after 6 such seconds the move is abandoned so circling a blocked target cannot go on
            // forever.
            if (distanceHorizontal < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f))
            {
                subState = 1;
                mode = defaultIdleState;
            } else if(distanceHorizontal < 5f && sameFloor(motionTarget.transform.position, 0f, 2f))
            {
                timeWalkingInVicinity += Time.deltaTime;
            }

            if(timeWalkingInVicinity > 6f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Each of these init helpers restarts animations only when the mode, a clip or the leg speed
    /// differs, so calling it every frame does not restart the crossfade.
    /// </summary>
    private void idleInit(float crossPhade) {
        if(activityMode != ActivityMode.IDLE || legsAnimation != "LegsIdle" || armsAnimation != "ArmsIdle" || legsAnimator.speed != 1f) {
            activityMode = ActivityMode.IDLE;
            legsAnimatorPlay("LegsIdle", crossPhade);
            armsAnimatorPlay("ArmsIdle", crossPhade);
            legsAnimator.speed = 1f;
            armsAnimator.speed = 1f;
        }
    }

    private void walkInit(float crossPhade, float walkSpeed) {
        if(activityMode != ActivityMode.WALK || legsAnimation != "LegsWalk" || armsAnimation != "ArmsWalk" || legsAnimator.speed != walkSpeed) {
            activityMode = ActivityMode.WALK;
            legsAnimatorPlay("LegsWalk", crossPhade);
            armsAnimatorPlay("ArmsWalk", crossPhade);
            legsAnimator.speed = walkSpeed;
            armsAnimator.speed = 1f;
        }
    }

    private void runInit(float crossPhade, float runSpeed) {
        if(activityMode != ActivityMode.RUN || legsAnimation != "LegsRun" || armsAnimation != "ArmsRun" || legsAnimator.speed != runSpeed) {
            activityMode = ActivityMode.RUN;
            legsAnimatorPlay("LegsRun", crossPhade);
            armsAnimatorPlay("ArmsRun", crossPhade);
            legsAnimator.speed = runSpeed;
            armsAnimator.speed = 1f;
        }
    }

    /// <summary>
    /// Uses the same run clips as runInit but marks the ATTACK mode, which selects
    /// processAttacking's forces; setMotion gives it leg speed 2 instead of 3.
    /// </summary>
    private void attackInit(float crossPhade, float runSpeed) {
        if(activityMode != ActivityMode.ATTACK || legsAnimation != "LegsRun" || armsAnimation != "ArmsRun" || legsAnimator.speed != runSpeed) {
            activityMode = ActivityMode.ATTACK;
            legsAnimatorPlay("LegsRun", crossPhade);
            armsAnimatorPlay("ArmsRun", crossPhade);
            legsAnimator.speed = runSpeed;
            armsAnimator.speed = 1f;
        }
    }

    protected override float heightConsideredOffGround() {
        // Scales with the prop scale, so a scale of 1.5 gives 6.
        return 4f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount() {
        aliveCount++;
        // Pushes the new shared count to the audio bounds; for example, 18 alive doubles every
        // idle and attack gap.
        MantisZombieAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount() {
        aliveCount--;
        MantisZombieAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl() {
        return jointStrengthControl;
    }

    public override float getPrice() {
        return 40f;
    }

    public override int getPrefabIndex() {
        return 80;
    }
}
