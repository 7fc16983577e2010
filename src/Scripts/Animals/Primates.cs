/*
 * Shared body control for primate animals, all acting on the lower spine rigidbody. Per-call
 * helpers steer yaw toward the motion target, hold the body upright and push it forward, with each
 * torque scaled by a rate gap capped at 5. checkBalance tracks falls. Tilting past a limit makes
 * the limbs go limp through the joint strength control, and after a health-dependent delay the
 * body is pulled back up with strength restored in two stages. Fall damage grows with the square
 * of the top speed reached while off the ground.
 */
using UnityEngine;

public abstract class Primates : IAnimal {
    public Animator headAnimator;
    public Animator legsAnimator;
    public Animator armsAnimator;

    public Rigidbody headRigidBody;
    public Rigidbody lowerSpineRigidBody;
    public Rigidbody upperSpineRigidBody;

    /// <summary>
    /// False between a fall and the first partial restore, so restoreLimbsStrengthPartial runs only
    /// once per fall.
    /// </summary>
    private bool jointsRestored = true;

    private bool isOffBalance;
    private float timeToStartGettingUp;
    private float maxFallSpeed;

    protected abstract IJointStrengthControl getJointStrengthControl();

    protected void applyRunForces(float driveForce, float sidewaysMotionStabilityForce, float maxSpeed) {
        // Drive force is added only below maxSpeed; the sideways force always opposes the local
        // sideways velocity.
        if (lowerSpineRigidBody.velocity.magnitude < maxSpeed) {
            lowerSpineRigidBody.AddForce(forwardDirection() * driveForce);
        }
        if (lowerSpineRigidBody.transform.InverseTransformDirection(lowerSpineRigidBody.velocity).x > 0) {
            lowerSpineRigidBody.AddForce(lowerSpineRigidBody.transform.right * -sidewaysMotionStabilityForce);
        } else {
            lowerSpineRigidBody.AddForce(lowerSpineRigidBody.transform.right * sidewaysMotionStabilityForce);
        }
    }

    protected void direction(float force, float speed) {
        Vector3 relativePos = lowerSpineRigidBody.transform.InverseTransformPoint(motionTargetEffective.position);
        float angle = getAngle(relativePos.x, relativePos.z);
        float angularVel;
        // The target yaw rate follows the angle to the target, with its sign set by which side of
        // the spine the target lies on.
        if (relativePos.x > 0) {
            angularVel = angle * speed;
        } else {
            angularVel = -angle * speed;
        }
        // Torque pushes the yaw rate toward the target rate, scaled by their gap capped at 5. With
        // force 15, a rate of 0 and a target of 2, the torque is +30.
        if (lowerSpineRigidBody.angularVelocity.y > angularVel) {
            lowerSpineRigidBody.AddRelativeTorque(new Vector3(0f, -force * differenceClamp(lowerSpineRigidBody.angularVelocity.y, angularVel, 5), 0f));
        } else {
            lowerSpineRigidBody.AddRelativeTorque(new Vector3(0f, force * differenceClamp(lowerSpineRigidBody.angularVelocity.y, angularVel, 5), 0f));
        }
    }

    protected void balancing(float force, float speed) {
        Vector3 localAngularVelocity = lowerSpineRigidBody.transform.InverseTransformDirection(lowerSpineRigidBody.angularVelocity);
        // Desired pitch and roll rates grow with the vertical tilt of the forward and right axes,
        // and torque closes the gap, capped at 5. Example: force 70, speed 5 and forward.y 0.2
        // give a target of 1.0, so a local x rate of 0 gets +70 torque.
        float xAngularVel = lowerSpineRigidBody.transform.forward.y * speed;
        float zAngularVel = -lowerSpineRigidBody.transform.right.y * speed;
        if (localAngularVelocity.x > xAngularVel) {
            lowerSpineRigidBody.AddRelativeTorque(new Vector3(-force * differenceClamp(localAngularVelocity.x, xAngularVel, 5), 0f, 0f));
        } else {
            lowerSpineRigidBody.AddRelativeTorque(new Vector3(force * differenceClamp(localAngularVelocity.x, xAngularVel, 5), 0f, 0f));
        }
        if (localAngularVelocity.z > zAngularVel) {
            lowerSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, -force * differenceClamp(localAngularVelocity.z, zAngularVel, 5)));
        } else {
            lowerSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, force * differenceClamp(localAngularVelocity.z, zAngularVel, 5)));
        }
    }

    protected void checkBalance(float sidewaysAngleMax, float forwardAngleMax, float sidewaysAngleStable, float forwardAngleStable,
            float balancingForce, float balancingSpeed, float pullUpForce) {
        // Callers pass stable thresholds tighter than the fall limits (0.2 against 0.3), so the
        // body must straighten further to recover than it must tip to fall.
        if (isOffBalance) {
            // Full strength returns only when the body is upright within the stable thresholds and
            // at least 0.5 s past the get-up time.
            if (isSidewaysDirectionStable(sidewaysAngleStable) && isFrontDirectionStable(forwardAngleStable) &&
                    Time.timeSinceLevelLoad > timeToStartGettingUp + 0.5f) {
                isOffBalance = false;
                getJointStrengthControl().restoreLimbsStrength();
            }
            // After the get-up time, partial strength is restored once, and on every call the body
            // is balanced and lifted at the head.
            if (Time.timeSinceLevelLoad > timeToStartGettingUp) {
                if (!jointsRestored) {
                    jointsRestored = true;
                    getJointStrengthControl().restoreLimbsStrengthPartial();
                }
                balancing(balancingForce, balancingSpeed);
                headRigidBody.AddForce(0, pullUpForce, 0);
            }
        } else {
            if (!isSidewaysDirectionStable(sidewaysAngleMax) || !isFrontDirectionStable(forwardAngleMax)) {
                getJointStrengthControl().breakLimbsTemporarily();
                isOffBalance = true;
                jointsRestored = false;
                // The delay is 2.5–3 s minus the health ratio; at ratio 0.5 with a random 0.2,
                // getting up starts 2.2 s later.
                timeToStartGettingUp = Time.timeSinceLevelLoad + 2.5f + Random.Range(0f, 0.5f) - damageProcessorScript.getHealthRatio();
            }
        }
    }

    /// <summary>
    /// Returns the absolute gap capped at clamp: (7, 1, 5) gives 5 and (2, 1, 5) gives 1.
    /// </summary>
    private float differenceClamp(float num1, float num2, float clamp) {
        float difference = Mathf.Abs(num1 - num2);
        if (difference > clamp) {
            difference = clamp;
        }
        return difference;
    }

    public override float forcedMoveFinalDestinationSeparation() {
        return 0.5f;
    }

    public override Vector3 getHeightReferencePos() {
        return lowerSpineRigidBody.position;
    }

    public override Transform getHeightReference() {
        return lowerSpineRigidBody.transform;
    }

    public bool isFrontDirectionStable(float tilt) {
        // A small vertical part of forward means limited pitch, and up.y > 0 rules out lying
        // upside down; a tilt of 0.3 allows about 17°.
        return Mathf.Abs(lowerSpineRigidBody.transform.forward.y) < tilt && lowerSpineRigidBody.transform.up.y > 0;
    }

    public bool isSidewaysDirectionStable(float tilt) {
        return Mathf.Abs(lowerSpineRigidBody.transform.right.y) < tilt && lowerSpineRigidBody.transform.up.y > 0;
    }

    public override Vector3 forwardDirection() {
        return new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z);
    }

    protected override void offTheGroundExtraProcessing() {
        getJointStrengthControl().breakLimbsTemporarily();
        // Reset on leaving the ground, so each fall measures its own peak speed.
        maxFallSpeed = 0;
    }

    protected override void processingFallingExtraProcessing() {
        if (lowerSpineRigidBody.velocity.magnitude > maxFallSpeed) {
            maxFallSpeed = lowerSpineRigidBody.velocity.magnitude;
        }
    }

    protected override void hitTheGroundExtraProcessing() {
        // Damage is v²/150 times the default health. With health 100, landing at 10 units/s deals
        // about 66.7, and about 12.2 units/s deals 100.
        damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 150 * damageProcessorScript.getDefaultInitHealth());
    }
}
