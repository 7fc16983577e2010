/*
 * Controls a humanoid ragdoll that fights by keeping its distance and firing backpack rockets.
 * Each overridden state handler keeps a subState number. The idle, search and fight states move
 * between one another by setting mode and resetting subState to 1. Movement handlers apply balance
 * and steering forces. The Init helpers set activityMode and pick matching leg and arm animations.
 * In a fight it runs in to 40 units, stands and fires, and backs away when an enemy closes in,
 * with gaps between thresholds so it does not flicker between steps.
 */
using System;
using UnityEngine;

public class RockyRocket : Humans {

    public RockyRocketJointStrengthControl jointStrengthControl;
    public RocketsBackpack rocketsBackpack;
    public Transform foot1;
    public Transform foot2;

    /// <summary>
    /// Shared by every instance and changed only through the alive-count overrides below.
    /// </summary>
    static int aliveCount;

    /// <summary>
    /// Absolute Time.timeSinceLevelLoad timestamps. A new head pose or search move is due once the
    /// clock passes them.
    /// </summary>
    float timeTillNextHeadMovement;
    float timeTillNextSearchMove;
    /// <summary>
    /// timeWalking and timeWalkingInVicinity add up Time.deltaTime and act as give-up timers.
    /// </summary>
    float timeWalking;
    float distanceToTarget;
    float nextTimeCanShoot;

    float timeWalkingInVicinity;


    protected override void extraStartProcessing() {
        upperSpineRigidBody.maxAngularVelocity = 25f;
        lowerSpineRigidBody.maxAngularVelocity = 25f;
    }

    protected override void extraFixedUpdateProcessing() {
        
    }

    protected override void processIdling() {
        
        // Balancing runs only while both direction checks pass within 0.2. checkBalance runs on
        // every call either way.
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f)) {
            balancing(50f, 50f, 10f, 7f);

        }
        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
    }

    protected override void processWalking() {
        
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f)) {
            balancing(50f, 50f, 10f, 7f);
            direction(25f, 5f);

        }
        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
    }

    protected override void processRunning() {
        
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f)) {
            balancing(50f, 50f, 10f, 7f);
            direction(25f, 5f);
            // Running adds its run forces only under the same stability condition.
            applyRunForces(15f, 50f, 3f);

        }
        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
    }

    protected override void processAttacking() {
        
    }

    protected override void processIdleState() {
        // subState 1 runs the idle setup once and moves to 2, where the state only watches for
        // enemies and looks around.
        if (subState == 1) {
            idleInit(0.5f);
            subState = 2;
        }
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            // Resetting subState to 1 makes the fight state begin at its face-target step.
            subState = 1;
            mode = AIMode.FIGHT;
        }
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
            // The int overload excludes the upper bound, so headLook is 0 to 4 and each value has
            // a branch.
            int headLook = UnityEngine.Random.Range(0, 5);
            if (headLook == 0) {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            } else if (headLook == 1) {
                headAnimator.CrossFade("HeadRight", 0.4f);
            } else if (headLook == 2) {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            } else if (headLook == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            } else if (headLook == 4) {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processEnemySearchState() {
        // Search cycle: 1 sets up and then waits, 2 picks a point, 3 walks to it, and 4 waits
        // before returning to 2.
        if (subState == 1) {
            idleInit(0.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.5f, 3f);
            subState = 4;
        } else if (subState == 2) {
            // Uses the flattened right and forward axes, each scaled by 3.5 to 5 with a random
            // sign. For example, +4 right and -3.8 forward gives a point about 5.5 units away on a
            // diagonal. The axes are not renormalized, so a tilted spine shortens the offset.
            motionTarget.transform.position = lowerSpineRigidBody.transform.position +
                new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(3.5f, 5f) * Util.negOrPos() +
                new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(3.5f, 5f) * Util.negOrPos();
            walkInit(0.5f, 1.5f);
            timeWalking = 0f;
            subState = 3;
        } else if (subState == 3) {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // Gives up after 10 s, so a point it cannot reach does not stall the search.
            if (distance < 0.5f || timeWalking > 10f) {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
                subState = 4;
            }
        } else if (subState == 4) {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
                subState = 2;
            }
        }

        // Checked after the subState step, so spotting an enemy overrides whatever search step
        // just ran.
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
            int headLook = UnityEngine.Random.Range(0, 5);
            if (headLook == 0) {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            } else if (headLook == 1) {
                headAnimator.CrossFade("HeadRight", 0.4f);
            } else if (headLook == 2) {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            } else if (headLook == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            } else if (headLook == 4) {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    /// <summary>
    /// Each call first refreshes the target and its distance. Sub-states: 1 face, 2 run in, 3 stand
    /// and shoot, 4 walk back, 5 walk back faster. The thresholds leave gaps: backing off starts
    /// under 16 and stops over 19, the fast pace starts under 9 and stops over 11, and a chase
    /// restarts over 42 after stopping under 40. At 17 units in state 4 nothing changes.
    /// </summary>
    protected override void processFightState() {
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            distanceToTarget = Vector3.Distance(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            if (subState == 1) {
                //face target
                if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f)) {
                    runInit(0.5f, 3f);
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    subState = 2;
                }
            } else if (subState == 2) {
                //running
                if (distanceToTarget < 40f || isGuard()) {
                    idleAndAttackInit(0.5f);
                    subState = 3;
                }
            } else if (subState == 3) {
                //wait and shoot
                if (distanceToTarget < 40f) {
                    processShooting(getTargetPoint());
                }

                // Standing higher than the enemy, or guarding, keeps it in place instead of
                // backing off.
                if (distanceToTarget < 16f && !shooterAboveEnemy() && !isGuard()) {
                    walkBackwardsInit(0.5f, 1.5f);
                    subState = 4;
                } else if (distanceToTarget > 42f && !isGuard()) {  
                    subState = 1;
                }
            } else if (subState == 4) {
                //walking backwards
                processShooting(getTargetPoint());
                if (distanceToTarget < 9f && !shooterAboveEnemy()) {
                    walkBackwardsInit(0.5f, 2.5f);
                    subState = 5;
                } else if (distanceToTarget > 19f || shooterAboveEnemy()) {
                    idleAndAttackInit(0.5f);
                    subState = 3;
                }
            } else if (subState == 5) {
                //faster walking backwards
                processShooting(getTargetPoint());
                if (distanceToTarget > 11f || shooterAboveEnemy()) {
                    walkBackwardsInit(0.5f, 1.5f);
                    subState = 4;
                }
            }
        } else {
            // Losing the enemy resets subState to 1 and returns to the default idle state.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    bool isGuard() {
        // Guard means an AI override value of 2 from the props override.
        return getPropsOverride().getAIOverride() == 2;
    }

    bool shooterAboveEnemy() {
        // True only when both feet are above the height of the enemy's searcher. It reads the
        // closest enemy, so it is called only while one exists.
        return foot1.position.y > enemySearcher.getClosestEnemy().getAnimalScript().enemySearcher.transform.position.y &&
            foot2.position.y > enemySearcher.getClosestEnemy().getAnimalScript().enemySearcher.transform.position.y;
    }

    GameObject getTargetPoint() {
        // Enemies heavier than 300 are aimed at their closest damage point, and lighter ones at
        // their midpoint.
        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 300) {
            return enemySearcher.getClosestDamagePoint();
        } else {
            return enemySearcher.getEnemyMidPoint();
        }
    }

    void processShooting(GameObject target) {
        if (Time.timeSinceLevelLoad > nextTimeCanShoot) {
            // With int arguments Random.Range excludes 7, so the cooldown is always 6 s, longer
            // than the backpack's 3.5 s volley.
            nextTimeCanShoot = Time.timeSinceLevelLoad + UnityEngine.Random.Range(6, 7);
            rocketsBackpack.shoot(target);
        }
    }

    protected override void processEscape() {
        
    }

    protected override void processForcedRunToDestinationState() {
        // Face the target, run until within 2 units horizontally on the same floor, then walk
        // until within 0.5 or for 5 s, then fall back to idle.
        if (subState == 1) {
            //face target
            if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                runInit(0.5f, 3f);
                subState = 2;
            }
        } else if (subState == 2) {
            //running
            float dist = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            if (dist < 2f && sameFloor(motionTarget.transform.position, 0f, 2f)) {
                walkInit(0.5f, 1.5f);
                timeWalking = 0f;
                subState = 3;
            }
        } else if (subState == 3) {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            if ((distance < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f)) || timeWalking > 5f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState() {
        // Face the target, then walk. It stops on arrival within 0.5 on the same floor, or once 6
        // s in total have been spent within 5 units of the goal.
        if (subState == 1) {
            //face target
            if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                walkInit(0.5f, 1.5f);
                timeWalkingInVicinity = 0f;
                subState = 2;
            }
        } else if (subState == 2) {
            float dist = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            if (dist < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f)) {
                subState = 1;
                mode = defaultIdleState;
            } else {
                if (dist < 5f && sameFloor(motionTarget.transform.position, 0f, 2f)) {
                    timeWalkingInVicinity += Time.deltaTime;
                }
            }
            if (timeWalkingInVicinity > 6f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Each Init helper sets activityMode, crossfades both animators to matching clips over
    /// crossPhade seconds and sets both playback speeds.
    /// </summary>
    void idleInit(float crossPhade) {
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = 1.0f;
        armsAnimator.speed = 1.0f;
    }

    void walkInit(float crossPhade, float walkSpeed) {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsWalk", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    void walkBackwardsInit(float crossPhade, float walkSpeed) {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("LegsWalkBackwards", crossPhade);
        armsAnimator.CrossFade("ArmsWalkBackwards", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    void runInit(float crossPhade, float runSpeed) {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("LegsRun", crossPhade);
        armsAnimator.CrossFade("ArmsRun", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    void idleAndAttackInit(float crossPhade) {
        // Uses WALK mode, so the walking handler's balancing and direction calls run while it
        // stands and fires.
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("LegsIdleAndAttack", crossPhade);
        armsAnimator.CrossFade("ArmsIdleAndAttack", crossPhade);
        legsAnimator.speed = 1.0f;
        armsAnimator.speed = 1.0f;
    }

    protected override float heightConsideredOffGround() {
        // Scales with the prop scale: a scale of 1.5 gives 3.
        return 2f * getPropsOverride().getScale();
    }

    void setLimbsSpeed (float speed) {
        legsAnimator.speed = speed;
        armsAnimator.speed = speed;
    }

    public override void increaseAliveCount() {
        aliveCount++;
    }

    public override void decreaseAliveCount() {
        aliveCount--;
    }

    protected override IJointStrengthControl getJointStrengthControl() {
        return jointStrengthControl;
    }

    public override float getPrice() {
        return 100f;
    }

    public override int getPrefabIndex() {
        return 34;
    }
}
