/*
 * Shared base for rigid-body animals: subclasses supply wander distances, head-turn timing,
 * arrival distances and the `idle`/`walk`/`run` actions, and this class sequences them through
 * idle, search and forced-move modes via `subState`. It also provides physics helpers that steer
 * toward the effective motion target, push forward with sideways damping and hold the body level.
 * It handles falls: limbs go slack and drop into a recover-and-balance cycle. While airborne it
 * records the peak speed, and on landing it converts that speed into damage when `fallDamage` is
 * set.
 */
using UnityEngine;

public abstract class GenericAnimal : IAnimal {

    public Animator headAnimator;
    public Rigidbody mainRigidBody;

    /// <summary>
    /// Absolute time for the next random head turn; shared by the idle and search states, so
    /// switching between them keeps the same schedule.
    /// </summary>
    private float timeTillNextHeadMovement = 0;
    private float timeTillNextSearchMove = 0;
    private float timeWalking = 0;
    private float timeWalkingInVicinity = 0;
    /// <summary>
    /// True from the moment `checkBalance` finds excess tilt until the body is upright again.
    /// `jointsRestored` makes sure the partial restore happens once per fall.
    /// </summary>
    private bool isOffBalance = false;
    private float timeToStartGettingUp = 0;
    public bool fallDamage;
    private bool jointsRestored = true;
    /// <summary>
    /// Peak speed since leaving the ground; reset on take-off, raised while falling and read on
    /// landing.
    /// </summary>
    protected float maxFallSpeed = 0;

    public abstract float minWonderDistance();

    public abstract float maxWonderDistance();

    public abstract float minTimeTillHeadTurn();

    public abstract float maxTimeTillHeadTurn();

    public abstract float headTurnAnimPhade();

    public abstract float targetReachedDistance();

    public abstract float walkAgainDistance();

    public abstract void idle();

    public abstract void walk();

    public abstract void run();

    protected abstract IJointStrengthControl getJointStrengthControl();

    protected override void processIdleState()  {
        // `subState` is never advanced here, so `idle()` is called on every frame until an enemy
        // appears.
        if (subState == 1) {
            idle();
        }

        // change state if there is an enemy nearby
        if (enemySearcher.getClosestEnemy() != null) {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(minTimeTillHeadTurn(), maxTimeTillHeadTurn());
            // Head turns are skipped when no head animator is assigned, but the timer is still
            // rescheduled.
            if (headAnimator != null) {
                int randNum = Util.rand(1, 5);
                if (randNum == 1) {
                    headAnimator.CrossFade("HeadLeft1", headTurnAnimPhade());
                } else if (randNum == 2) {
                    headAnimator.CrossFade("HeadLeft2", headTurnAnimPhade());
                } else if (randNum == 3) {
                    headAnimator.CrossFade("HeadIdle", headTurnAnimPhade());
                } else if (randNum == 4) {
                    headAnimator.CrossFade("HeadRight1", headTurnAnimPhade());
                } else if (randNum == 5) {
                    headAnimator.CrossFade("HeadRight2", headTurnAnimPhade());
                }
            }
        }
    }

    protected override void processEnemySearchState() {
        if (subState == 1) {
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            subState = 4;
        } else if (subState == 2) {
            // Each axis gets a random distance between the subclass's min and max, with a random
            // sign. The y parts are then dropped so the wander point is level with the body.
            Vector3 horDiff = mainRigidBody.transform.right * Random.Range(minWonderDistance(), maxWonderDistance()) * Util.negOrPos();
            Vector3 verDiff = forwardDirection() * Random.Range(minWonderDistance(), maxWonderDistance()) * Util.negOrPos();
            motionTarget.position = mainRigidBody.position + new Vector3(horDiff.x, 0, horDiff.z) + new Vector3(verDiff.x, 0, verDiff.z);
            timeWalking = 0;
            subState = 3;
        } else if (subState == 3) {
            float distance = Util.getDistance2D(mainRigidBody.position, motionTarget.position);
            // Unlike a one-time setup, `walk()` and `idle()` are called every frame of sub-steps 3
            // and 4.
            walk();
            timeWalking += Time.deltaTime;
            // The 10 s cap ends a walk toward a point the animal cannot reach. It then waits 4 to
            // 7 s before picking another.
            if (distance < targetReachedDistance() || timeWalking > 10) {
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(4f, 7f);
                subState = 4;
            }
        } else if (subState == 4) {
            idle();
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
                subState = 2;
            }
        }

        // change state if there is an enemy nearby
        if (enemySearcher.getClosestEnemy() != null) {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(minTimeTillHeadTurn(), maxTimeTillHeadTurn());
            if (headAnimator != null) {
                int randNum = Util.rand(1, 5);
                if (randNum == 1) {
                    headAnimator.CrossFade("HeadLeft1", headTurnAnimPhade());
                } else if (randNum == 2) {
                    headAnimator.CrossFade("HeadLeft2", headTurnAnimPhade());
                } else if (randNum == 3) {
                    headAnimator.CrossFade("HeadIdle", headTurnAnimPhade());
                } else if (randNum == 4) {
                    headAnimator.CrossFade("HeadRight1", headTurnAnimPhade());
                } else if (randNum == 5) {
                    headAnimator.CrossFade("HeadRight2", headTurnAnimPhade());
                }
            }
        }
    }

    protected override void processEscape() {
        // no escape State for this one
    }

    protected override void processForcedRunToDestinationState() {
        if (subState == 1) {
            if (headAnimator != null) {
                headAnimator.CrossFade("HeadIdle", headTurnAnimPhade());
            }
            subState = 2;
        } else if(subState == 2) {
            float distance = Util.getDistance2D(mainRigidBody.position, motionTarget.position);
            run();
            // Runs until inside `walkAgainDistance`, then walks the rest. The walk phase gives up
            // after 5 s even if `targetReachedDistance` is never met.
            if (distance < walkAgainDistance()) {
                timeWalking = 0;
                subState = 3;
            }
        } else if (subState == 3) {
            float distance = Util.getDistance2D(mainRigidBody.position, motionTarget.position);
            timeWalking += Time.deltaTime;
            walk();
            if (distance < targetReachedDistance() || timeWalking > 5f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState() {
        if (subState == 1) {
            if (headAnimator != null) {
                headAnimator.CrossFade("HeadIdle", headTurnAnimPhade());
            }
            timeWalkingInVicinity = 0;
            subState = 2;
        } else if(subState == 2) {
            float distance = Util.getDistance2D(mainRigidBody.position, motionTarget.position);
            walk();
            if (distance < targetReachedDistance()) {
                subState = 1;
                mode = defaultIdleState;
            // need to make sure it doesn't get stuck walking in circles
            } else if (distance < 6) {
                // This time only grows while within 6 units and is never reset within a move. 6 s
                // spent in total near the target ends the move, even across separate passes.
                timeWalkingInVicinity += Time.deltaTime;
            }
            if (timeWalkingInVicinity > 6) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected void applyRunForces(float driveForce, float sidewaysMotionStabilityForce, float maxSpeed) {
        // Drive stops once the speed is at or above `maxSpeed`. `forwardDirection` is flattened
        // and not normalized, so the push weakens as the body pitches.
        if (mainRigidBody.velocity.magnitude < maxSpeed) {
            mainRigidBody.AddForce(forwardDirection() * driveForce);
        }
        Vector3 relativeVelocity = mainRigidBody.transform.InverseTransformDirection(mainRigidBody.velocity);
        // The full stability force is always applied, toward the opposite side of the local
        // sideways velocity. Exactly zero sideways velocity takes the else branch and pushes
        // right.
        if (relativeVelocity.x > 0) {
            mainRigidBody.AddForce(mainRigidBody.transform.right * -sidewaysMotionStabilityForce);
        } else {
            mainRigidBody.AddForce(mainRigidBody.transform.right * sidewaysMotionStabilityForce);
        }
    }

    protected void direction(float force, float speed) {
        Vector3 relativePos = mainRigidBody.transform.InverseTransformPoint(motionTargetEffective.position);
        // The desired yaw rate is the angle to the target times `speed`, signed by which side the
        // target is on. Torque scales with the gap between actual and desired rate, capped at 5.
        // For example, a yaw rate of 1 against a desired 3 gives torque of force times 2, turning
        // faster.
        float angle = getAngle(relativePos.x, relativePos.z);
        float tempAngle;
        if (relativePos.x > 0) {
            tempAngle = angle * speed;
        } else {
            tempAngle = -angle * speed;
        }
        if (mainRigidBody.angularVelocity.y > tempAngle) {
            mainRigidBody.AddRelativeTorque(new Vector3(0, -force * differenceClamp(mainRigidBody.angularVelocity.y, tempAngle, 5), 0));
        } else {
            mainRigidBody.AddRelativeTorque(new Vector3(0, force * differenceClamp(mainRigidBody.angularVelocity.y, tempAngle, 5), 0));
        }
    }

    protected void balancing(float force, float speed) {
        balancing(force, force, speed, speed);
    }

    protected void balancing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed) {
        Vector3 relativeAngularVelocity = mainRigidBody.transform.InverseTransformDirection(mainRigidBody.angularVelocity);
        // `forward.y` and `right.y` grow with pitch and roll, so the wanted angular velocity on
        // each axis is proportional to the tilt. Torque then drives the actual rate toward it,
        // capped as in `direction`.
        float forwardTiltDeviation = mainRigidBody.transform.forward.y * forwardBalancingSpeed;
        float sidewaysTiltDeviation = -mainRigidBody.transform.right.y * sidewaysBalancingSpeed;
        if (relativeAngularVelocity.x > forwardTiltDeviation) {
            mainRigidBody.AddRelativeTorque(new Vector3(-forwardBalancingForce * differenceClamp(relativeAngularVelocity.x, forwardTiltDeviation, 5), 0, 0));
        } else {
            mainRigidBody.AddRelativeTorque(new Vector3(forwardBalancingForce * differenceClamp(relativeAngularVelocity.x, forwardTiltDeviation, 5), 0, 0));
        } 
        if (relativeAngularVelocity.z > sidewaysTiltDeviation) {
            mainRigidBody.AddRelativeTorque(new Vector3(0, 0, -sidewaysBalancingForce * differenceClamp(relativeAngularVelocity.z, sidewaysTiltDeviation, 5)));
        } else {
            mainRigidBody.AddRelativeTorque(new Vector3(0, 0, sidewaysBalancingForce * differenceClamp(relativeAngularVelocity.z, sidewaysTiltDeviation, 5)));
        }
    }
 
    protected void checkBalance(
            float sidewaysAngleMax, 
            float forwardAngleMax, 
            float sidewaysAngleStable, 
            float forwardAngleStable, 
            float balancingForce,
            float balancingSpeed,
            float timeToGetUpMin,
            float timeToGetUpMax) {
        // Recovery: once the random get-up time passes, limbs get a partial restore once and
        // balancing starts. Full strength returns only when both axes are within the stable limits
        // and at least 0.5 s has passed since that get-up time.
        if (isOffBalance) {
            if (isSidewaysDirectionStable(sidewaysAngleStable) && isFrontDirectionStable(forwardAngleStable) && Time.timeSinceLevelLoad > timeToStartGettingUp + 0.5f) {
                isOffBalance = false;
                getJointStrengthControl().restoreLimbsStrength();
            }
            if (Time.timeSinceLevelLoad > timeToStartGettingUp) {
                if (!jointsRestored) {
                    jointsRestored = true;
                    getJointStrengthControl().restoreLimbsStrengthPartial();
                }
                balancing(balancingForce, balancingSpeed);
            }
        } else {
            // Losing balance needs only one axis beyond its max. Limbs go slack and the get-up
            // time is drawn between the min and max given.
            if (!isSidewaysDirectionStable(sidewaysAngleMax) || !isFrontDirectionStable(forwardAngleMax)) {
                getJointStrengthControl().breakLimbsTemporarily();
                isOffBalance = true;
                jointsRestored = false;
                timeToStartGettingUp = Time.timeSinceLevelLoad + Random.Range(
                    timeToGetUpMin,
                    timeToGetUpMax
                );
            }
        }
    }

    public override Vector3 forwardDirection() {
        return new Vector3(mainRigidBody.transform.forward.x, 0, mainRigidBody.transform.forward.z);
    }

    public bool isFrontDirectionStable(float tilt) {
        // `forward.y` is the sine of the pitch, so a tilt of 0.3 allows about 17.5 degrees. `up.y
        // > 0` also rejects an upside-down body whose forward happens to be level.
        return Mathf.Abs(mainRigidBody.transform.forward.y) < tilt && mainRigidBody.transform.up.y > 0;
    }
    public bool isSidewaysDirectionStable(float tilt) {
        return Mathf.Abs(mainRigidBody.transform.right.y) < tilt && mainRigidBody.transform.up.y > 0;
    }

    /// <summary>
    /// Returns |num1 - num2| capped at `clamp`; for example (1, 9, 5) gives 5 and (1, 3, 5) gives
    /// 2.
    /// </summary>
    public float differenceClamp(float num1, float num2, float clamp) {
        float difference = Mathf.Abs(num1 - num2);
        if (difference > clamp) {
            difference = clamp;
        }
        return difference;
    }

    public override Vector3 getHeightReferencePos()  {
        return mainRigidBody.position;
    }

    public override Transform getHeightReference()  {
        return mainRigidBody.transform;
    }

    protected override void offTheGroundExtraProcessing() {
        getJointStrengthControl().breakLimbsTemporarily();
        maxFallSpeed = 0;
    }

    protected override void processingFallingExtraProcessing() {
        if (mainRigidBody.velocity.magnitude > maxFallSpeed) {
            maxFallSpeed = mainRigidBody.velocity.magnitude;
        }
    }

    protected override void hitTheGroundExtraProcessing() {
        if (fallDamage) {
            // Damage grows with the square of the peak speed: a peak of 10 gives 100/100 = 1 times
            // the default initial health, and a peak of 5 gives 0.25 times.
            damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 100 * damageProcessorScript.getDefaultInitHealth());
        }
    }
}
