/*
 * Drives one kind of snake-like creature as a state machine: each AI mode handler reads and
 * advances `subState`, and the private init helpers switch animation, drag and joint strength
 * whenever the creature changes gait. The idle and search modes hand over to FIGHT as soon as
 * `enemySearcher` reports an enemy, setting `subState` to 1 first so the next mode starts from its
 * entry step. In FIGHT the creature runs in, opens its head, lunges with large forces on
 * `headRigidBody`, and shakes its neck while `jawBite` reports piercing. The movement handlers
 * only steer and push while the creature is not off the ground.
 */
using UnityEngine;

public class BladeWorm : Snakes {

    /// <summary>
    /// Absolute time (seconds since level load) at which the search state leaves its wait step and
    /// picks a new wander point.
    /// </summary>
    private float timeTillNextSearchMove = 0;
    /// <summary>
    /// Seconds spent walking toward the current wander point; reaching 10 ends the walk even if the
    /// point was never reached.
    /// </summary>
    private float timeWalking = 0;
    /// <summary>
    /// Shared timer for the FIGHT sub-steps 3, 4 and 1001; each step zeroes it on entry so the
    /// thresholds 0.5, 2 and 1.2 are measured from that step's start.
    /// </summary>
    private float timeInState = 0;
    private float distanceToTarget = 0;
    /// <summary>
    /// Side of the neck shake; flipped every 0.6 s by `shakingTwisting`.
    /// </summary>
    private bool shakeDirection = false;
    private float nextTimeToChangeShakeDir = 0;
    private float timeSinceShakeDirChanged = 0;

    public BladeWormJointStrengthControl jointStrengthControl;
    public Rigidbody neckBone;
    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public Animator headAnimator;
    public Animator tailAnimator;
    public ClawHook jawBite;

    /// <summary>
    /// Static, so one count is shared by every BladeWorm instance rather than kept per creature.
    /// </summary>
    private static int aliveCount = 0;

    protected override void extraStartProcessing() {
        // nothing yet
    }

    protected override void extraFixedUpdateProcessing() {
        // nothing yet
    }

    protected override void processIdling() {
        if (!isOffTheGround) {
            // Same balancing, steering and drive pattern in all three gaits; running only raises
            // the steering and drive values.
            balancing(500, 300, 10, 5);
        }
    }

    protected override void processWalking() {
        if (!isOffTheGround) {
            balancing(500, 300, 10, 5);
            direction(400, 3f);
            // Forward drive is applied only while the body is tilted less than the 0.3 threshold
            // on both axes, so a tipped creature steers and rights itself without being pushed.
            if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f)) {
                applyMotionForces(350, 200, 3);
            }
        }
    }

    protected override void processRunning() {
        if (!isOffTheGround) {
            balancing(500, 300, 10, 5);
            direction(700, 5);
            if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f)) {
                applyMotionForces(900, 300, 5);
            }
        }
    }

    protected override void processAttacking() {
        // I think there's nothing here
    }

    protected override void processIdleState()  {
        // Sub-step 1 runs the idle setup once and then parks in sub-step 2 until an enemy appears.
        if (subState == 1) {
            idleInit(0.5f);
            subState = 2;
        } else if (subState == 2) {
            // do nothing
        }

        // change state if there is an enemy nearby
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }
    }

    protected override void processEnemySearchState() {
        // Wander cycle: 1 sets up and waits 1 to 3 s, 2 picks a point, 3 walks until within 1 unit
        // or 10 s, 4 waits 3 to 5 s, then back to 2.
        if (subState == 1) {
            idleInit(0.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            subState = 4;
        } else if (subState == 2) {
            // Each axis gets an offset of 4 to 6 units with a random sign, so the target lands in
            // one of four diagonal quadrants around the head. The y parts are dropped in the next
            // lines so the target stays level with the head.
            Vector3 horDiff = headRigidBody.transform.right * Random.Range(4f, 6f) * Util.negOrPos();
            Vector3 verDiff = headRigidBody.transform.forward * Random.Range(4f, 6f) * Util.negOrPos();
            motionTarget.transform.position = headRigidBody.transform.position + new Vector3(horDiff.x, 0, horDiff.z) + new Vector3(verDiff.x, 0, verDiff.z);
            walkInit(0.3f, 1f);
            timeWalking = 0;
            subState = 3;
        } else if (subState == 3) {
            float distance = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            if (distance < 1f || timeWalking > 10f) {
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(3f, 5f);
                idleInit(0.5f);
                subState = 4;
            }
        } else if (subState == 4) {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
                subState = 2;
            }
        }

        // change state if there is an enemy nearby
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }
    }

    protected override void processFightState() {
        if (enemySearcher.getClosestEnemy() != null) {
            // The target is refreshed on every call, so the approach and the lunge follow a moving
            // enemy.
            motionTarget.transform.position = getTargetPoint();
            if (subState == 1) {
                runInit(0.3f, 4f);
                subState = 2;
            } else if (subState == 2) {
                // Opening the head needs the target within 7 units horizontally, on the same floor
                // and an upright body; otherwise sub-step 2 keeps running toward it.
                if (Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 7f && sameFloor(motionTarget.transform.position, 5f, 5f)  
                        && isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f)) {
                    headAnimator.CrossFade("HeadOpen", 0.5f);
                    tailAnimator.CrossFade("TailJumpPosition", 0.5f);
                    timeInState = 0;
                    subState = 3;
                }
            } else if (subState == 3) {
                timeInState += Time.deltaTime;
                // A 0.5 s wind-up lets the head-open and tail crossfades finish before the lunge.
                if (timeInState > 0.5f) {
                    attackInit(0.5f);
                    playAttackSound();
                    timeInState = 0;
                    subState = 4;
                }
            } else if (subState == 4) {
                timeInState += Time.deltaTime;
                direction(5000f, 10f);
                // For the first 0.2 s both this push and the one below apply, 12500 in total per
                // call; from 0.2 to 0.5 s only the 2500 push remains. After 2 s the cycle restarts
                // at the run-in.
                if (timeInState < 0.2f) {
                    headRigidBody.AddForce(Vector3.Normalize(motionTarget.transform.position - headRigidBody.transform.position) * 10000f);
                }
                if (timeInState < 0.5f) {
                    headRigidBody.AddForce(Vector3.Normalize(motionTarget.transform.position - headRigidBody.transform.position) * 2500f);    
                }
                if (timeInState > 2f) {
                    subState = 1;
                }
            } else if (subState == 1000) {
                shakingTwisting();
                if (!jawBite.isPiercing()) {
                    idleInit(0.5f);
                    timeInState = 0;
                    subState = 1001;
                }
            } else if (subState == 1001) {
                timeInState += Time.deltaTime;
                if (timeInState > 1.2f) {
                    subState = 1;
                }
            }
            // Any step other than 1000 is cut short when the jaw pierces, including the lunge and
            // the recovery pause.
            if (subState != 1000) {
                if (jawBite.isPiercing()) {
                    attackInit(0.5f);
                    subState = 1000;
                }
            }
        } else {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    private void shakingTwisting() {
        // `nextTimeToChangeShakeDir` starts at 0, so the first call flips the direction at once.
        // After that a flip happens every 0.6 s.
        if (Time.timeSinceLevelLoad > nextTimeToChangeShakeDir) {
            nextTimeToChangeShakeDir = Time.timeSinceLevelLoad + 0.6f;
            timeSinceShakeDirChanged = 0;
            shakeDirection = !shakeDirection;
        }
        timeSinceShakeDirChanged += Time.deltaTime;
        // The sideways push of 5000, plus 500 downward, lasts only the first 0.2 s after each
        // flip. That gives jerks at 0.6 s spacing rather than a constant force.
        if (timeSinceShakeDirChanged < 0.2f) {
            if (shakeDirection) {
                neckBone.AddForce(neckBone.transform.right * 5000 + Vector3.down * 500);
            } else {
                neckBone.AddForce(neckBone.transform.right * -5000 + Vector3.down * 500);
            }
        }
    }

    // For bigger animals, aim for the damage point. For smaller ones, aim for the center
    private Vector3 getTargetPoint() {
        // Only a mass above 300 selects the damage point. A mass of exactly 300 still aims at the
        // midpoint.
        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 300) {
            return enemySearcher.getClosestDamagePointPosition();
        }
        return enemySearcher.getClosestEnemyMidPointPosition();
    }

    protected override void processEscape() {
        // no escape state
    }

    protected override void processForcedRunToDestinationState() {
        if (subState == 1) {
            runInit(0.3f, 4f);
            subState = 2;
        } else if (subState == 2) {
            // Arrival needs both a 2D distance under 1 unit and the same-floor check; until both
            // hold the creature keeps running.
            if (Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 1f && sameFloor(motionTarget.transform.position, 0f, 1f)) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState() {
        if (subState == 1) {
            walkInit(0.3f, 1f);
            subState = 2;
        } else if (subState == 2) {
            if (Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 1f && sameFloor(motionTarget.transform.position, 0f, 1f)) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Every gait setup resets drag to 0 and restores limb strength, which undoes what `attackInit`
    /// sets.
    /// </summary>
    private void idleInit(float phade) {
        activityMode = ActivityMode.IDLE;
        headRigidBody.drag = 0;
        jointStrengthControl.restoreLimbsStrength();
        tailAnimator.speed = 1;
        headAnimator.CrossFade("HeadIdle", phade);
        tailAnimator.CrossFade("TailIdle", phade);
    }

    private void walkInit(float phade, float speed) {
        activityMode = ActivityMode.WALK;
        headRigidBody.drag = 0;
        jointStrengthControl.restoreLimbsStrength();
        tailAnimator.speed = speed;
        headAnimator.CrossFade("HeadIdle", phade);
        tailAnimator.CrossFade("TailWalk", phade);
    }

    private void runInit(float phade, float speed) {
        activityMode = ActivityMode.RUN;
        headRigidBody.drag = 0;
        jointStrengthControl.restoreLimbsStrength();
        tailAnimator.speed = speed;
        headAnimator.CrossFade("HeadIdle", phade);
        tailAnimator.CrossFade("TailRun", phade);
    }

    private void attackInit(float phade) {
        activityMode = ActivityMode.ATTACK;
        // Drag 3 and temporarily weakened limbs make the head heavy and loose while it bites and
        // shakes. A later idle, walk or run setup reverses both.
        headRigidBody.drag = 3f;
        jointStrengthControl.breakLimbsTemporarily();
        tailAnimator.speed = 1;
        headAnimator.CrossFade("HeadMunch", phade);
        tailAnimator.CrossFade("TailIdle", phade);
    }

    public void playAttackSound() {
        // `Random.Range` with int arguments excludes the upper bound, so `rand` is 0, 1 or 2 and
        // exactly one branch always plays.
        int rand = Random.Range(0, 3);
        if (rand == 0) {
            AudioManager.addAudioJob(new AudioJob(
                attackSound1, 
                this.transform.position,
                0.6f,
                0.7f
            ));
        } else if (rand == 1) {
            AudioManager.addAudioJob(new AudioJob(
                attackSound2, 
                this.transform.position,
                0.6f,
                0.7f
            ));
        } else if (rand == 2) {
            AudioManager.addAudioJob(new AudioJob(
                attackSound3, 
                this.transform.position,
                0.6f,
                0.7f
            ));
        }
    }

    protected override float heightConsideredOffGround() {
        // Scales with the creature's size; for example a scale of 1.5 gives a threshold of 6.
        return 4f * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed) {
        // do nothing
    }

    public override void increaseAliveCount() {
        aliveCount++;
    }

    public override void decreaseAliveCount() {
        aliveCount--;
    }

    protected override IJointStrengthControl getJointStrengthControl()  {
        return jointStrengthControl;
    }

    public override float getPrice() {
        return 20f;
    }

    public override int getPrefabIndex() {
        return 43;
    }

    public override float forcedMoveFinalDestinationSeparation() {
        return 1.5f;
    }
}
