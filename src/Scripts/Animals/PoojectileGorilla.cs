/*
 * Drives one gorilla's behaviour as a set of per-state routines, each a small step machine keyed
 * on subState and selected by mode. The idle and search states watch for an enemy and hand control
 * to the fight routine. That routine runs toward the target, crouches, spawns a projectile at
 * pooPosition, launches it on a ballistic path once the throw animation is far enough along, and
 * then loops back. The per-activity methods keep the body upright through the Primates balancing
 * helpers, and the init helpers restore joint strength and switch leg and arm animations together.
 * All gorillas share two static values: the alive count and a staggered first-throw time.
 */
using UnityEngine;

public class PoojectileGorilla : Primates {
    public int prefabIndex;

    /// <summary>
    /// Static, so one count is shared by every gorilla instance; it changes only through
    /// increaseAliveCount and decreaseAliveCount.
    /// </summary>
    private static int aliveCount = 0;

    public PoojectileGorillaJointStrengthControl jointStrengthControl;

    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;
    private float timeWalking;

    public GameObject pooPosition;
    public GameObject pooPrefab;
    private GameObject pooObject;
    /// <summary>
    /// Earliest timeSinceLevelLoad at which this gorilla may throw; each throw moves it 5.5–6.5 s
    /// ahead.
    /// </summary>
    private float nextTimeCanThrowAPoo;
    /// <summary>
    /// Static and only ever increased: each gorilla that starts takes the current value as its
    /// first throw time and then pushes it 0.01–0.02 s further, so successive gorillas get later
    /// first throws.
    /// </summary>
    private static float nextTimeCanThrowAPooInit = 0;

    public Transform foot1;
    public Transform foot2;

    public AudioClip fartSound1;
    public AudioClip fartSound2;
    public AudioClip fartSound3;
    public AudioClip fartSound4;

    private float timeWalkingInVicinity;

    /// <summary>
    /// Passed to each projectile through overrideDamage at release; it stays 1 until
    /// setExplosionForceMultiplier changes it.
    /// </summary>
    private float explosionForceMultiplier = 1;

    protected override void extraStartProcessing() {
        upperSpineRigidBody.maxAngularVelocity = 25f;
        lowerSpineRigidBody.maxAngularVelocity = 25f;
        nextTimeCanThrowAPoo = nextTimeCanThrowAPooInit;
        nextTimeCanThrowAPooInit += UnityEngine.Random.Range(0.01f, 0.02f);
    }

    protected override void extraFixedUpdateProcessing() {
    }

    protected override void processIdling() {
        // Active balancing torque is applied only while the spine tilts less than 0.3 on both
        // axes; checkBalance runs every call and handles falling over and getting back up.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
            balancing(70f, 5f);
        }
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 50, 5, 50);
    }

    protected override void processWalking() {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
            balancing(70, 5);
            direction(15, 5);
        }
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 50, 5, 50);
    }

    protected override void processRunning() {
        if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
            balancing(70f, 5f);
            direction(15, 5);
            // The run drive and sideways damping are added only while upright, on top of the same
            // steering used for walking.
            applyRunForces(60f, 30, 2f);
        }
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 50, 5, 50);
    }

    protected override void processAttacking() {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
            balancing(70, 5);
            direction(15, 5);
        }
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 50, 5, 50);
    }

    protected override void processIdleState() {
        // subState 1 means the state was just entered. The idle animation starts once and the step
        // moves to 2, which only waits for an enemy.
        if (subState == 1) {
            idleInit(0.5f);
            subState = 2;
        }

        // Checked on every call; resetting subState to 1 makes the fight routine begin with its
        // run-up step.
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 6f);
            // The integer Random.Range excludes its upper bound, so indexes 0–4 pick one of the
            // five head clips with equal chance.
            int headRandomIndex = UnityEngine.Random.Range(0, 5);
            if(headRandomIndex == 0) {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            } else if(headRandomIndex == 1) {
                headAnimator.CrossFade("HeadRight", 0.3f);
            } else if (headRandomIndex == 2) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            } else if (headRandomIndex == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            } else if (headRandomIndex == 4) {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    protected override void processEnemySearchState() {
        if (subState == 1) {
            // Head turns play at double speed while searching; the speed goes back to 1 only when
            // an enemy is found.
            headAnimator.speed = 2;
            idleInit(0.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
            subState = 4;
        } else if (subState == 2) {
            // Picks a wander point 2–4 units along the spine's flattened right axis and 2–4 units
            // along its flattened forward axis, each scaled by Util.negOrPos.
            motionTarget.position = lowerSpineRigidBody.transform.position + (new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(2f, 4f) * Util.negOrPos()) +
                (new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(2f, 4f) * Util.negOrPos());
            walkInit(0.5f, 2);
            timeWalking = 0;
            subState = 3;
        } else if (subState == 3) {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.position);
            timeWalking += Time.deltaTime;
            // The walk ends within 0.5 units or after 10 s, so a point that cannot be reached does
            // not stall the search.
            if (distance < 0.5f || timeWalking > 10f) {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 6f);
                subState = 4;
            } else if(distance < 2) {
                // Slows the limbs near the point: 2 units gives speed 2.0, 1 unit gives 1.75 and
                // 0.5 units gives 1.625, down from the walk speed of 2.
                setLimbsSpeed(distance / 4 + 1.5f);
            }
        } else if(subState == 4) {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
                subState = 2;
            }
        }

        // This check runs after the step block, so finding an enemy overrides whatever step was
        // just chosen.
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.position = enemySearcher.getClosestDamagePoint().transform.position;
            headAnimator.speed = 1;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            // Here the head moves every 1–2.5 s, more often than the 3–6 s used when idle.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 2.5f);
            int headRandomIndex = UnityEngine.Random.Range(0, 5);
            if (headRandomIndex == 0) {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            } else if (headRandomIndex == 1) {
                headAnimator.CrossFade("HeadRight", 0.3f);
            } else if (headRandomIndex == 2) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            } else if (headRandomIndex == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            } else if (headRandomIndex == 4) {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    protected override void processFightState() {
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            // Measured in 3D from the enemy searcher's position, and used by every step below.
            float distance = Vector3.Distance(enemySearcher.transform.position, motionTarget.position);
            // Steps: 1 starts running, 2 runs until within 23 units (guards skip the run), 3
            // starts the crouch, 4 waits to throw, and 5 waits for the release point.
            if (subState == 1) {
                runInit(0.5f, 3);
                headAnimator.CrossFade("HeadIdle", 0.2f);
                subState = 2;
            } else if (subState == 2) {
                if(distance < 23 || isGuard()) {
                    subState = 3;
                }
            } else if (subState == 3) {
                attackInit(0.5f);
                subState = 4;
            } else if (subState == 4) {
                // A throw needs the target between 3 and 25 units away, the cooldown passed, the
                // current arm clip more than 90% through, and the body upright.
                if(distance > 3 && distance < 25 && Time.timeSinceLevelLoad > nextTimeCanThrowAPoo) {
                        if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f) {
                            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
                                nextTimeCanThrowAPoo = Time.timeSinceLevelLoad + UnityEngine.Random.Range(5.5f, 6.5f);
                                armsAnimator.Play("HandsThrow");
                                // The projectile is parented to pooPosition with zero local
                                // rotation, so it moves with the hand through the throw animation
                                // until release.
                                pooObject = GameObject.Instantiate(pooPrefab, pooPosition.transform.position, Quaternion.identity);
                                pooObject.transform.parent = pooPosition.transform;
                                pooObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                                playFartSound();
                                subState = 5;
                            }
                        }
                    }
                // A target beyond 25 units sends a non-guard back to running; a guard stays
                // crouched and keeps waiting.
                if (distance > 25 && !isGuard()) {
                    subState = 1;
                }
            } else if (subState == 5) {
                // Releases once the throw clip passes 40%; pooObject here is the instance created
                // in step 4.
                if(armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f) {
                    pooObject.transform.parent = gameObject.transform;
                    // Adding the Rigidbody hands the projectile to physics; its velocity is set
                    // right after, from the current target position.
                    pooObject.AddComponent<Rigidbody>();
                    Poojectile poojectileScript = pooObject.GetComponent<Poojectile>();
                    poojectileScript.setAnimal(this);
                    poojectileScript.overrideDamage(explosionForceMultiplier);
                    poojectileScript.pooRigidBody = pooObject.GetComponent<Rigidbody>();
                    poojectileScript.pooRigidBody.velocity = getPooVelocity(pooObject.transform.position, motionTarget.position);
                    // The projectile's collider is turned on only 0.1 s after launch.
                    StartCoroutine(enablePooCollider(0.1f, pooObject));
                    subState = 4;
                }
            }
        } else {
            // With no enemy left, the routine resets and falls back to the default idle state.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    private bool isGuard() {
        // Guard mode is AI override value 2 from the props override.
        return getPropsOverride().getAIOverride() == 2;
    }

    private bool shooterAboveEnemy() {
        return foot1.position.y > enemySearcher.getClosestEnemy().getBodyMidPointObjectSafe().transform.position.y &&
               foot2.position.y > enemySearcher.getClosestEnemy().getBodyMidPointObjectSafe().transform.position.y;

    }

    public void setExplosionForceMultiplier(float multiplier) {
        explosionForceMultiplier = multiplier;
    }

    private void playFartSound() {
        int sound = UnityEngine.Random.Range(0, 4);
        if(sound == 0) {
            AudioManager.addAudioJob(new AudioJob(fartSound1, lowerSpineRigidBody.transform.position, 1f));
        } else if(sound == 1) {
            AudioManager.addAudioJob(new AudioJob(fartSound2, lowerSpineRigidBody.transform.position, 1f));
        } else if (sound == 2) {
            AudioManager.addAudioJob(new AudioJob(fartSound3, lowerSpineRigidBody.transform.position, 1f));
        } else if (sound == 3) {
            AudioManager.addAudioJob(new AudioJob(fartSound4, lowerSpineRigidBody.transform.position, 1f));
        }
    }

    /// <summary>
    /// The horizontal part points at the target at about 25 units/s (the direction is normalized in
    /// 3D and then its vertical part is dropped). If a downward ray from the target hits ground
    /// within 10 units, the vertical speed solves y = v·t + ½·g·t² so the projectile reaches 0.1
    /// above that hit point after covering the horizontal distance at 25 units/s; otherwise the
    /// shot stays flat. Example: from (0,1,0) to (20,1,0) with ground at y 0, t = 0.8 and v =
    /// (0.1−1)/0.8 + 4.905·0.8 ≈ 2.80, giving (25, 2.80, 0).
    /// </summary>
    private Vector3 getPooVelocity(Vector3 pooPos, Vector3 targetPos) {
        float SPEED = 25;
        Vector3 direction = (targetPos - pooPos).normalized * SPEED;
        direction = new Vector3(direction.x, 0, direction.z);
        if(Physics.Raycast(targetPos, Vector3.down, out hit, 10, groundLayer)) {
            float gravity = -9.81f;
            float timeToImpact = Vector3.Distance(new Vector3(targetPos.x, 0, targetPos.z), new Vector3(pooPos.x, 0, pooPos.z)) / SPEED;
            float deltaY = (hit.point.y + 0.1f - pooPos.y) / timeToImpact - 0.5f * gravity * timeToImpact;

            Vector3 force = new Vector3(0, deltaY, 0);

            direction += force;
        }
        return direction;
    }

    private System.Collections.IEnumerator enablePooCollider(float waitTime, GameObject pooObject) {
        yield return new WaitForSeconds(waitTime);
        pooObject.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Runs to the destination, switches to walking within 2 horizontal units on the same floor,
    /// then stops within 0.5 units or after 5 s of walking.
    /// </summary>
    protected override void processForcedRunToDestinationState() {
        if (subState == 1) {
            // Waits until the body is upright before starting the run.
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                runInit(0.5f, 3);
                subState = 2;
            }
        } else if (subState == 2) {
            if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 2 && sameFloor(motionTarget.transform.position, 0, 2f)) {
                walkInit(0.5f, 2);
                timeWalking = 0;
                subState = 3;
            }
        } else if (subState == 3) {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            if ((distance < 0.5f && sameFloor(motionTarget.transform.position, 0, 2f)) || timeWalking > 5f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState() {
        if(subState == 1) {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                walkInit(0.5f, 2);
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        } else if (subState == 2) {
            // The gorilla stops on arrival within 0.5 units, or once it has spent 6 s in total
            // within 5 units on the same floor without arriving.
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            if(distance < 0.5f && sameFloor(motionTarget.transform.position, 0, 2f)) {
                subState = 1;
                mode = defaultIdleState;
            } else if (distance < 5 && sameFloor(motionTarget.transform.position, 0, 2f)) {
                timeWalkingInVicinity += Time.deltaTime;
            }
            if (timeWalkingInVicinity > 6f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Each init helper sets the activity mode that picks the per-activity method, restores full
    /// joint strength, and fades both limb animators together.
    /// </summary>
    private void idleInit(float crossPhade) {
        activityMode = ActivityMode.IDLE;
        jointStrengthControl.restoreLimbsStrength();
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("HandsIdle", crossPhade);
        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    private void walkInit(float crossPhade, float walkSpeed) {
        activityMode = ActivityMode.WALK;
        jointStrengthControl.restoreLimbsStrength();
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("HandsWalk", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    /// <summary>
    /// Uses the same walk clips as walkInit; only the playback speed differs (3 here against 2).
    /// </summary>
    private void runInit(float crossPhade, float runSpeed) {
        activityMode = ActivityMode.RUN;
        jointStrengthControl.restoreLimbsStrength();
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("HandsWalk", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    private void attackInit(float crossPhade) {
        activityMode = ActivityMode.ATTACK;
        jointStrengthControl.restoreLimbsStrength();
        legsAnimator.CrossFade("LegsCrouch", crossPhade);
        // This arm clip's progress is what step 4 of the fight routine checks before it allows a
        // throw.
        armsAnimator.CrossFade("HandsAssPut", crossPhade);
        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    protected override float heightConsideredOffGround() {
        // Scales with the prop scale; for example, scale 2 gives 6.
        return 3f * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed) {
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
        return 6f;
    }

    public override int getPrefabIndex() {
        return prefabIndex;
    }
}
