/*
 * Drives a spear-and-sword soldier's AI through mode handlers, each a small state machine keyed on
 * subState: idle, wandering search, fight, and forced run or walk to a destination. A handler
 * switches mode and resets subState to 1, so the next handler re-runs its set-up step. In a fight
 * the soldier charges and throws its single spear once the target is inside 16–18 units, then
 * closes in with the sword and swings at random. The init helpers choose leg and arm clips from
 * whether the shield exists and whether the spear is gone, and set animator speeds.
 */
using System.Collections;
using UnityEngine;

public class RomanLegionnaire: Humans
{
    /// <summary>
    /// Scales the damage of each spear thrown after it is set, and 1 leaves it unchanged. It is
    /// read when the projectile spawns, so a change affects only later throws.
    /// </summary>
    float damageMultiplier = 1;

    public RomanLegionnaireJointStrengthControl jointStrengthControl;

    public GameObject spearInHand;
    public Transform spearAsProjectileRef;
    public GameObject spearAsProjectilePrefab;

    public Shield shield;
    public Rigidbody upperArmRRigidBody;
    public Rigidbody lowerArmRRigidBody;

    public GameObject shieldColliders;


    /// <summary>
    /// Once true it stays true. The fight handler then uses its sword branch, and every init helper
    /// picks sword clips instead of spear clips.
    /// </summary>
    bool spearThrown;

    /// <summary>
    /// Rolled once per soldier at start, between 16 and 18 units; the spear is thrown once the
    /// target is closer than this.
    /// </summary>
    float maxThrowDistance;

    /// <summary>
    /// Static, so one count is shared by every legionnaire rather than held per soldier.
    /// </summary>
    static int aliveCount;


    /// <summary>
    /// Holds an absolute time compared with Time.timeSinceLevelLoad, not a countdown. Its initial 0
    /// makes the first head turn happen on the first idle or search update.
    /// </summary>
    float timeTillNextHeadMovement;
    float timeTillNextSearchMove;
    /// <summary>
    /// Seconds spent on the current walk leg. Search and forced-run use it as a timeout.
    /// </summary>
    float timeWalking;
    float distanceToTarget;
    /// <summary>
    /// Grows only while the soldier is within 5 units of the destination on the same floor.
    /// </summary>
    float timeWalkingInVicinity;

    /// <summary>
    /// Raises the spine and right-arm angular velocity limits above Unity's default of 7 rad/s, so
    /// these bodies can rotate faster when driven hard. The shield colliders are switched on half a
    /// second after start.
    /// </summary>
    protected override void extraStartProcessing() {
        upperSpineRigidBody.maxAngularVelocity = 50f;
        lowerSpineRigidBody.maxAngularVelocity = 25f;
        upperArmRRigidBody.maxAngularVelocity = 50f;
        lowerArmRRigidBody.maxAngularVelocity = 50f;
        maxThrowDistance = Random.Range(16f, 18f);

        StartCoroutine(activateShieldColliders(0.5f));
    }

    protected override void extraFixedUpdateProcessing() { }

    /// <summary>
    /// Balancing forces apply only while both direction checks pass with 0.3. checkBalance runs on
    /// every call regardless, so it still acts while the body is tipping.
    /// </summary>
    protected override void processIdling() {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
            balancing(60, 60, 10, 10);
        }

        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 30);
    }

    protected override void processWalking() {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
            balancing(60, 60, 10, 10);
            direction(20f, 5);
        }

        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 30);
    }

    /// <summary>
    /// Uses the same stability gate as idling and walking: steering and run forces are added only
    /// while the body is steady.
    /// </summary>
    protected override void processRunning() {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
            balancing(60, 60, 10, 10);
            direction(20f, 5);
            applyRunForces(15, 50, 4);
        }

        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 30);
    }

    protected override void processAttacking() { }


    /// <summary>
    /// subState 1 runs the idle set-up once and moves to 2, where the soldier just stands. Every
    /// call also checks for an enemy and may turn the head.
    /// </summary>
    protected override void processIdleState() {
        if (subState == 1) {
            idleInit(0.5f);
            jointStrengthControl.setJointNormalStrength();

            subState = 2;
        }

        // Any enemy switches the mode to FIGHT with subState 1, so the fight handler starts from
        // its charge set-up. The motion target goes to the enemy's closest damage point.
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            subState = 1;
            mode = AIMode.FIGHT;
        }

        // A head turn is scheduled every 2–3 s. Random.Range with integer bounds excludes 5, so
        // rand is 0–4 and each of the five head clips is equally likely.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);

            int rand = Random.Range(0, 5);

            if (rand == 0) {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            } else if (rand == 1) {
                headAnimator.CrossFade("HeadRight", 0.4f);
            } else if (rand == 2) {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            } else if (rand == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            } else if (rand == 4) {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    /// <summary>
    /// Wanders in a loop. State 1 sets up idle and waits 0.5–3 s in state 4. State 4 moves to 2
    /// when that time passes. State 2 picks a new point and starts walking in 3. State 3 stops at
    /// the point or after 10 s, then waits 2–4 s in 4 again.
    /// </summary>
    protected override void processEnemySearchState() {
        if (subState == 1) {
            idleInit(0.5f);
            jointStrengthControl.setJointNormalStrength();

            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(0.5f, 3f);
            subState = 4;
        } else if (subState == 2) {
            // The point is offset from the lower spine along its right and forward directions with
            // y zeroed, and each offset is 3.5–5 units times Util.negOrPos(). The flattened
            // vectors are not renormalised, so a tilted body shortens the step. For example,
            // forward (0, 0.6, 0.8) becomes (0, 0, 0.8), and times 4 that gives 3.2 units.
            motionTarget.transform.position = lowerSpineRigidBody.transform.position
                + new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * Random.Range(3.5f, 5f) * Util.negOrPos()
                + new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * Random.Range(3.5f, 5f) * Util.negOrPos();

            walkInit(0.5f, 1.5f);
            timeWalking = 0;
            subState = 3;
        } else if (subState == 3) {
            float dist = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // Stops within 0.5 units on the ground plane or after 10 s of walking, so a point that
            // can't be reached cannot keep the soldier walking forever.
            if (dist < 0.5f || timeWalking > 10) {
                idleInit(0.5f);

                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
                subState = 4;
            }
        } else if (subState == 4 && Time.timeSinceLevelLoad > timeTillNextSearchMove) {
            subState = 2;
        }

        // This check runs after the wander step, so finding an enemy overrides whatever substate
        // was set earlier in the same call.
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);

            int rand = Random.Range(0, 5);

            if (rand == 0) {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            } else if (rand == 1) {
                headAnimator.CrossFade("HeadRight", 0.4f);
            } else if (rand == 2) {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            } else if (rand == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            } else if (rand == 4) {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    /// <summary>
    /// While an enemy exists, each call retargets its closest damage point, measures the 3D
    /// distance from the lower spine and applies attack joint strength. Without an enemy, the
    /// soldier returns to the default idle mode with subState 1.
    /// </summary>
    protected override void processFightState() {
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            distanceToTarget = Vector3.Distance(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            jointStrengthControl.setJointAttackStrength();

            if (spearThrown == false) {
                // Spear phase. State 1 waits until the body is steady within 0.2 on both axes and
                // then starts the charge; state 2 throws once the target is nearer than
                // maxThrowDistance.
                if (subState == 1) {
                    if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f)) {
                        runInitAttackSpear(1, 3.5f);

                        subState = 2;
                    }
                } else if (subState == 2) {
                    if (distanceToTarget < maxThrowDistance) {
                        armsAnimator.CrossFade("ArmThrowSpear", 0.1f);
                        // subState -1 matches no branch, so the handler only tracks the target
                        // until spearThrownCleanUp sets it back to 1 a second later. The
                        // projectile launches 0.34 s later, aimed at the target point chosen now.
                        subState = -1;

                        spearThrown = true;
                        StartCoroutine(throwSpear(0.34f, getTargetPoint()));

                        StartCoroutine(spearThrownCleanUp(1));
                    }
                }
            } else {
                if (subState == 1) {
                    if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f)) {
                        runInitAttackSword(0.5f, 3.5f);

                        subState = 2;
                    }
                } else if (subState == 2) {
                    // Sword phase. The soldier closes at a run, switches to a walking attack
                    // stance within 1.5 units and runs again beyond 2.5. The gap between the
                    // limits stops it flipping between the two at one distance.
                    if (distanceToTarget < 1.5f) {
                        walkInitAttackSword(0.5f, 1.5f);

                        subState = 3;
                    }
                } else if (subState == 3) {
                    // A swing starts only while the arms are in an attack stance, so a swing that
                    // is already playing is not restarted on every call.
                    if (armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsAttackStanceWithSword") || armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsAttackStanceWithSwordNoShield")) {
                        int rand = Random.Range(0, 4);

                        // If the head is more than 0.7 above the target, the soldier always uses
                        // the second attack; otherwise rand 0–3 picks one of four. For example, a
                        // head at 1.8 and a target at 0.9 gives 1.8 > 1.6, so ArmSwordAttack2
                        // plays.
                        if (headRigidBody.transform.position.y > motionTarget.transform.position.y + 0.7f) {
                            armsAnimator.Play("ArmSwordAttack2");
                        } else if (rand == 0) {
                            armsAnimator.Play("ArmSwordAttack1");
                        } else if (rand == 1) {
                            armsAnimator.Play("ArmSwordAttack2");
                        } else if (rand == 2) {
                            armsAnimator.Play("ArmSwordAttack3");
                        } else if (rand == 3) {
                            armsAnimator.Play("ArmSwordAttack4");
                        }
                    }

                    if (distanceToTarget > 2.5f) {
                        runInitAttackSword(0.5f, 3.5f);

                        subState = 2;
                    }
                }
            }
        } else {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// After the wait, spawns the projectile at the reference point and launches it at a jittered
    /// aim point at 35 units/s, plus an upward term for gravity.
    /// </summary>
    IEnumerator throwSpear(float waitTime, GameObject target) {
        yield return new WaitForSeconds(waitTime);

        float distToTarget = Vector3.Distance(spearAsProjectileRef.position, target.transform.position);

        // Jitter grows with distance: each axis gets up to ±0.25 × distance/15. At 15 units that
        // is ±0.25, and at 30 units ±0.5.
        float accuracy = distToTarget / 15;
        Vector3 targetLocation = target.transform.position + new Vector3(Random.Range(-0.25f, 0.25f), Random.Range(-0.25f, 0.25f), Random.Range(-0.25f, 0.25f)) * accuracy;

        float throwSpeed = 35;
        float timeToTarget = distToTarget / throwSpeed;
        // This is a vertical speed: gravity drops a body by g·t²/2 over time t, and an upward
        // speed of g·t/2 cancels that. At 17.5 units, t = 0.5 s, and with g = 9.81 the spear gets
        // about 2.45 units/s extra upward.
        float displacementY = 0.5f * Physics.gravity.magnitude * timeToTarget;
        Vector3 extraSpinForce = new Vector3(0, displacementY, 0);

        GameObject spear = Instantiate(spearAsProjectilePrefab, spearAsProjectileRef.position, spearAsProjectileRef.rotation);

        spear.GetComponent<Rigidbody>().velocity = Vector3.Normalize(targetLocation - spearAsProjectileRef.position) * throwSpeed + extraSpinForce;
        spear.transform.forward = Vector3.Normalize(targetLocation - spearAsProjectileRef.position);

        // As a child of this soldier, the projectile is removed together with the soldier's
        // GameObject if that is destroyed.
        spear.transform.parent = gameObject.transform;

        SpearAsProjectile proj = spear.GetComponent<SpearAsProjectile>();
        // The projectile takes this soldier's team and the multiplier current at spawn time.
        proj.team = getTeam();
        proj.damage *= damageMultiplier;
        proj.animalScript = this;
    }

    /// <summary>
    /// Removes the held spear model one second after the throw starts. Resetting subState to 1
    /// starts the sword branch's charge.
    /// </summary>
    IEnumerator spearThrownCleanUp(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        Destroy(spearInHand);
        subState = 1;
    }

    /// <summary>
    /// Aims at the closest damage point for enemies heavier than 300 and at the enemy's midpoint
    /// otherwise. It needs getClosestEnemy() to be non-null, which the fight handler checks just
    /// before calling.
    /// </summary>
    GameObject getTargetPoint() {
        float targetWeight = enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass();

        return (targetWeight > 300) ? enemySearcher.getClosestDamagePoint() : enemySearcher.getEnemyMidPoint();
    }

    protected override void processEscape() { }

    /// <summary>
    /// State 1 waits for stability and then runs. State 2 switches to walking within 2 units on the
    /// ground plane and on the same floor. State 3 ends within 0.5 units on the same floor, or
    /// after 5 s of walking, and returns to the default idle mode.
    /// </summary>
    protected override void processForcedRunToDestinationState() {
        if (subState == 1) {
            if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                runInit(0.5f, 3.5f);
                jointStrengthControl.setJointNormalStrength();
                subState = 2;
            }
        } else if (subState == 2) {
            if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 2 && sameFloor(motionTarget.transform.position, 0, 2)) {
                walkInit(0.5f, 1.5f);
                timeWalking = 0;
                subState = 3;
            }
        } else if (subState == 3) {
            float distToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            if ((distToTarget < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) || timeWalking > 5) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Ends on reaching 0.5 units on the same floor, or after more than 6 s spent within 5 units on
    /// the same floor. Time spent farther away does not count.
    /// </summary>
    protected override void processForcedWalkToDestinationState() {
        if (subState == 1) {
            if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                walkInit(0.5f, 1.5f);
                jointStrengthControl.setJointNormalStrength();
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        } else if (subState == 2) {
            float distToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            if (distToTarget < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) {
                subState = 1;
                mode = defaultIdleState;
            } else if (distToTarget < 5 && sameFloor(motionTarget.transform.position, 0, 2)) {
                timeWalkingInVicinity += Time.deltaTime;
            }

            if (timeWalkingInVicinity > 6) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    void idleInit(float crossPhade) {
        activityMode = ActivityMode.IDLE;

        legsAnimator.CrossFade("LegsIdle", crossPhade);

        // No shield selects the NoShield clips, and spearThrown selects sword clips over spear
        // clips, giving four arm variants. Idle resets both animator speeds to 1.
        if (shield != null) {
            if (spearThrown) {
                armsAnimator.CrossFade("ArmsIdleWithSword", crossPhade);
            } else {
                armsAnimator.CrossFade("ArmsIdleWithSpear", crossPhade);
            }
        } else {
            if (spearThrown) {
                armsAnimator.CrossFade("ArmsIdleWithSwordNoShield", crossPhade);
            } else {
                armsAnimator.CrossFade("ArmsIdleWithSpearNoShield", crossPhade);
            }
        }

        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    /// <summary>
    /// Legs and arms both play at walkSpeed, which keeps the arm swing in step with the leg cycle.
    /// </summary>
    void walkInit(float crossPhade, float walkSpeed) {
        activityMode = ActivityMode.WALK;

        legsAnimator.CrossFade("LegsWalk", crossPhade);

        if (shield != null) {
            if (spearThrown) {
                armsAnimator.CrossFade("ArmsWalkWithSword", crossPhade);
            } else {
                armsAnimator.CrossFade("ArmsWalkWithSpear", crossPhade);
            }
        } else {
            if (spearThrown) {
                armsAnimator.CrossFade("ArmsWalkWithSwordNoShield", crossPhade);
            } else {
                armsAnimator.CrossFade("ArmsWalkWithSpearNoShield", crossPhade);
            }
        }

        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    /// <summary>
    /// Running reuses the walking arm clips with the legs' run clip, and both are sped up to
    /// runSpeed.
    /// </summary>
    void runInit(float crossPhade, float runSpeed) {
        activityMode = ActivityMode.RUN;

        legsAnimator.CrossFade("LegsRun", crossPhade);

        if (shield != null) {
            if (spearThrown) {
                armsAnimator.CrossFade("ArmsWalkWithSword", crossPhade);
            } else {
                armsAnimator.CrossFade("ArmsWalkWithSpear", crossPhade);
            }
        } else {
            if (spearThrown) {
                armsAnimator.CrossFade("ArmsWalkWithSwordNoShield", crossPhade);
            } else {
                armsAnimator.CrossFade("ArmsWalkWithSpearNoShield", crossPhade);
            }
        }

        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    /// <summary>
    /// The attack helpers speed up only the legs; the arm stance plays at speed 1.
    /// </summary>
    void runInitAttackSpear(float crossPhade, float runSpeed) {
        activityMode = ActivityMode.RUN;

        legsAnimator.CrossFade("LegsRun", crossPhade);

        if (shield != null) {
            armsAnimator.CrossFade("ArmsAttackStanceWithSpear", crossPhade);
        } else {
            armsAnimator.CrossFade("ArmsAttackStanceWithSpearNoShield", crossPhade);
        }
        

        legsAnimator.speed = runSpeed;
        armsAnimator.speed = 1;
    }

    void walkInitAttackSword(float crossPhade, float walkSpeed) {
        activityMode = ActivityMode.WALK;

        legsAnimator.CrossFade("LegsWalk", crossPhade);

        if (shield != null) {
            armsAnimator.CrossFade("ArmsAttackStanceWithSword", crossPhade);
        } else {
            armsAnimator.CrossFade("ArmsAttackStanceWithSwordNoShield", crossPhade);
        }
        
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = 1;
    }

    void runInitAttackSword(float crossPhade, float runSpeed) {
        activityMode = ActivityMode.RUN;

        legsAnimator.CrossFade("LegsRun", crossPhade);

        if (shield != null) {
            armsAnimator.CrossFade("ArmsAttackStanceWithSword", crossPhade);
        } else {
            armsAnimator.CrossFade("ArmsAttackStanceWithSwordNoShield", crossPhade);
        }

        legsAnimator.speed = runSpeed;
        armsAnimator.speed = 1;
    }

    /// <summary>
    /// Replaces the multiplier rather than compounding it.
    /// </summary>
    public void setDamageMultiplier(float multiplier) {
        damageMultiplier = multiplier;
    }

    IEnumerator activateShieldColliders(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        shieldColliders.SetActive(true);
    }

    /// <summary>
    /// Scales with the prop scale, so a scale of 1.5 gives 3 units.
    /// </summary>
    protected override float heightConsideredOffGround() {
        return 2 * getPropsOverride().getScale();
    }

    void setLimbsSpeed(float speed) {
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
        return 10f;
    }

    public override int getPrefabIndex() {
        return 33;
    }
}
