/*
 * Flies a creature by adding forces and torques to one rigidbody, the front spine, on every call.
 * fly runs three controllers in order: direction turns toward the effective motion target,
 * getCruisingAltitude and applyLiftForce hold a height above the higher of a ground point and a
 * target point, and applyCruisingForce ramps forward speed down as the target nears while pushing
 * against sideways drift. balancing damps pitch and roll rates. checkBalance switches between
 * upright flight and an off-balance state that weakens the limbs and restores them on a timer.
 * Ground distance comes from a downward raycast run at most ten times a second.
 */
using UnityEngine;

/// <summary>
/// Subclasses supply the joint strength control and call fly, balancing and checkBalance from their
/// per-tick processing; every force here acts on frontSpineRigidBody, which must be assigned.
/// </summary>
public abstract class AerialUnit3 : IAnimal
{

    public Animator wingsAnimator;
    public Rigidbody frontSpineRigidBody;
    /// <summary>
    /// Hold the latest results of fly's steps: the steering angle, the absolute cruising height and
    /// the normalized forward speed error.
    /// </summary>
    private float cruisingAltitude = 0, sidewaysTilt = 0, forwardTilt = 0, liftSpeed = 0;
    /// <summary>
    /// Rewritten by each applyCruisingForce call: forward ground speed in the body frame, and the
    /// target speed chosen for this distance.
    /// </summary>
    private float speed2D, cruisingSpeed;
    /// <summary>
    /// Off-balance state for checkBalance, together with the time recovery may begin and whether
    /// the one-time partial limb restore has run for the current fall.
    /// </summary>
    private bool isOffBalance = false;
    private float timeToStartGettingUp = 0;
    private bool jointsRestored = true;

    protected abstract IJointStrengthControl getJointStrengthControl();

    protected void fly(float dirForce, float dirSpeed, float distanceToTarget2D, float descentDistance, float minDistance, float cruisingAltitudeAdj, float minAltitude, Vector3 groundPos, Vector3 targetPos, float minLiftForBalance, float heightDiffClamp, float liftSpeed, float liftForce, float driveForce, float sidewaysMotionStabilityForce, 
                            float maxSpeed, float breakDistance, float stopDistance)
    {

        sidewaysTilt = direction(dirForce, dirSpeed);

        cruisingAltitude = getCruisingAltitude(distanceToTarget2D, descentDistance, minDistance, cruisingAltitudeAdj, minAltitude, groundPos, targetPos);

        liftSpeed = applyLiftForce(cruisingAltitude, minLiftForBalance, heightDiffClamp, liftSpeed, liftForce);

        // When lift is wanted, liftSpeed cancels out and the flap speed becomes 1.25 + 1/(2 ×
        // heightDiffClamp); with heightDiffClamp 2 that is 1.5. Holding height or descending flaps
        // at 1.25.
        if (liftSpeed > 0)
        {
            wingsAnimator.speed = 1.25f + (liftSpeed / (heightDiffClamp * liftSpeed * 2f));
        }
        else
        {
            wingsAnimator.speed = 1.25f;
        }
        
        forwardTilt = applyCruisingForce(driveForce, sidewaysMotionStabilityForce, maxSpeed, distanceToTarget2D, breakDistance, stopDistance);
        
        
    }

    /// <summary>
    /// Returns an absolute height: minAltitude alone inside minDistance, minAltitude plus the full
    /// cruisingAltitudeAdj beyond descentDistance, and a linear ramp in between, all added to the
    /// higher of the two reference Y values.
    /// </summary>
    protected float getCruisingAltitude(float distanceToTarget2D, float descentDistance, float minDistance, float cruisingAltitudeAdj, float minAltitude, Vector3 groundPos, Vector3 targetPos)
    {

        float relCruisingAltitude;
        float absCruisingAltitude;

        if (distanceToTarget2D > descentDistance)
        {
            relCruisingAltitude = cruisingAltitudeAdj + minAltitude;
        }
        else if (distanceToTarget2D < minDistance)
        {
            relCruisingAltitude = minAltitude;
        }
        else
        {
            // Example: adj 12, minAltitude 0, minDistance 1, descentDistance 24, distance 12.5
            // gives 12 × 11.5 / 23 = 6 above the reference.
            relCruisingAltitude = cruisingAltitudeAdj * (distanceToTarget2D - minDistance) / (descentDistance - minDistance) + minAltitude;
        }

        // Using the higher Y keeps the creature above the terrain under it when the target sits
        // lower, and above the target when the target sits higher.
        if (groundPos.y > targetPos.y)
        {
            absCruisingAltitude = groundPos.y + relCruisingAltitude;
        }
        else
        {
            absCruisingAltitude = targetPos.y + relCruisingAltitude;
        }

        return absCruisingAltitude;
    }

    /// <summary>
    /// Vertical controller: the height error is capped at ±heightDiffClamp and scaled by speed into
    /// a wanted climb rate. The gap between that rate and the current vertical velocity, times
    /// force, is added on top of the constant minLiftForBalance. Returns the wanted climb rate.
    /// </summary>
    protected float applyLiftForce(float cruisingAltitude, float minLiftForBalance, float heightDiffClamp, float speed, float force)
    {

        float distance = differenceClamp(cruisingAltitude, getHeightReferencePos().y, heightDiffClamp);
        float wantedLiftSpeed = distance * speed;
        // Example: clamp 2, speed 2, force 150, minLift 300, target 10 units above, rising at 1:
        // error 2, wanted 4, upward force 300 + 3 × 150 = 750.
        frontSpineRigidBody.AddForce(new Vector3(0, minLiftForBalance + ((wantedLiftSpeed - frontSpineRigidBody.velocity.y) * force), 0));
        return wantedLiftSpeed;
    }

    /// <summary>
    /// Forward speed controller. Returns (cruise − current) / maxSpeed, which fly stores as
    /// forwardTilt.
    /// </summary>
    protected float applyCruisingForce(float driveForce, float sidewaysMotionStabilityForce, float maxSpeed, float distance2D, float breakDistance, float stopDistance)
    {
        // Only horizontal velocity is used, expressed in the body frame; its local z is the
        // forward speed and is negative when moving backward.
        speed2D = frontSpineRigidBody.transform.InverseTransformDirection(new Vector3(frontSpineRigidBody.velocity.x, 0, frontSpineRigidBody.velocity.z)).z;
        // Target speed is maxSpeed beyond breakDistance, zero inside stopDistance and linear
        // between them: maxSpeed 15, stop 0, break 16, distance 8 gives 7.5.
        if (distance2D > breakDistance)
        {
            cruisingSpeed = maxSpeed;
        }
        else if (distance2D < stopDistance)
        {
            cruisingSpeed = 0;
        }
        else
        {
            cruisingSpeed = maxSpeed * (distance2D - stopDistance) / (breakDistance - stopDistance);
        }
        
        // The push runs along the flattened forward vector. Its size is the speed error capped at
        // 10, times driveForce, so a large error saturates instead of growing the force.
        if (cruisingSpeed > speed2D)
        {
            frontSpineRigidBody.AddForce(forwardDirection() * differenceClampAbs(cruisingSpeed, speed2D, 10) * driveForce);
        }
        else
        {
            frontSpineRigidBody.AddForce(-forwardDirection() * differenceClampAbs(cruisingSpeed, speed2D, 10) * driveForce);
        }

        // Sideways drift in the body frame meets a fixed-size opposing force along
        // transform.right, whatever the drift speed.
        if (frontSpineRigidBody.transform.InverseTransformDirection(frontSpineRigidBody.velocity).x > 0)
        {
            frontSpineRigidBody.AddForce(frontSpineRigidBody.transform.right * -sidewaysMotionStabilityForce);
        }
        else
        {
            frontSpineRigidBody.AddForce(frontSpineRigidBody.transform.right * sidewaysMotionStabilityForce);
        }

        return (cruisingSpeed - speed2D) / maxSpeed;
    }

    /// <summary>
    /// Yaw controller toward motionTargetEffective. The target's local position gives an angle, and
    /// its local x sign gives the turn side; the wanted yaw rate is the signed angle × speed. The
    /// torque about local y is the rate error capped at 1, times force. Returns the signed angle,
    /// so speed must be nonzero.
    /// </summary>
    protected float direction(float force, float speed)
    {

        Vector3 relativeMotionTargetPos = frontSpineRigidBody.transform.InverseTransformPoint(motionTargetEffective.position);
        float angleToTarget = getAngle(relativeMotionTargetPos.x, relativeMotionTargetPos.z);
        float wantedAngularVelocity;
        if (relativeMotionTargetPos.x > 0)
        {
            wantedAngularVelocity = angleToTarget * speed;

        }
        else
        {
            wantedAngularVelocity = -angleToTarget * speed;
        }

        if (frontSpineRigidBody.angularVelocity.y > wantedAngularVelocity)
        {
            frontSpineRigidBody.AddRelativeTorque(new Vector3(0, -force * differenceClampAbs(frontSpineRigidBody.angularVelocity.y, wantedAngularVelocity, 1), 0));
        }
        else
        {
            frontSpineRigidBody.AddRelativeTorque(new Vector3(0, force * differenceClampAbs(frontSpineRigidBody.angularVelocity.y, wantedAngularVelocity, 1), 0));
        }

        return wantedAngularVelocity / speed;
    }

    /// <summary>
    /// Uses the same force and rate gain on both axes.
    /// </summary>
    protected void balancing(float force, float speed)
    {
        balancing(force, force, speed, speed);
    }

    /// <summary>
    /// Damps tilt through local angular velocity. The wanted rate about local x scales with
    /// forward.y and the one about local z with right.y, so a level body asks for no rotation; each
    /// torque is its rate error, capped at 5, times its force.
    /// </summary>
    protected void balancing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
    {
        Vector3 relativeAngularVelocity = frontSpineRigidBody.transform.InverseTransformDirection(frontSpineRigidBody.angularVelocity);
        float relWantedBankAngle = frontSpineRigidBody.transform.forward.y * forwardBalancingSpeed;
        float relWantedPitchAngle = -frontSpineRigidBody.transform.right.y * sidewaysBalancingSpeed;
        if (relativeAngularVelocity.x > relWantedBankAngle)
        {
            frontSpineRigidBody.AddRelativeTorque(new Vector3(-forwardBalancingForce * differenceClampAbs(relativeAngularVelocity.x, relWantedBankAngle, 5), 0, 0));
        }
        else
        {
            frontSpineRigidBody.AddRelativeTorque(new Vector3(forwardBalancingForce * differenceClampAbs(relativeAngularVelocity.x, relWantedBankAngle, 5), 0, 0));
        }

        if (relativeAngularVelocity.z > relWantedPitchAngle)
        {
            frontSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, -sidewaysBalancingForce * differenceClampAbs(relativeAngularVelocity.z, relWantedPitchAngle, 5)));
        }
        else
        {
            frontSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, sidewaysBalancingForce * differenceClampAbs(relativeAngularVelocity.z, relWantedPitchAngle, 5)));
        }


    }

    /// <summary>
    /// Upright: going past either max tilt, or turning upside down, breaks the limbs and schedules
    /// getting up. Off balance: once the delay passes, the limbs get one partial restore and
    /// balancing torque starts. After another 0.5 s, staying inside both stable limits ends the
    /// fall with a full restore.
    /// </summary>
    protected void checkBalance(float sidewaysAngleMax, float forwardAngleMax, float sidewaysAngleStable, float forwardAngleStable, float balancingForce, float balancingSpeed)
    {
        if (isOffBalance)
        {
            // Recovery is checked before balancing, so the call that ends a fall still applies
            // balancing torque.
            if (isSidewaysDirectionStable(sidewaysAngleStable) && isFrontDirectionStable(forwardAngleStable) && Time.timeSinceLevelLoad > timeToStartGettingUp + 0.5f)
            {
                isOffBalance = false;
                getJointStrengthControl().restoreLimbsStrength();
            }

            if (Time.timeSinceLevelLoad > timeToStartGettingUp)
            {
                if (!jointsRestored)
                {
                    jointsRestored = true;
                    getJointStrengthControl().restoreLimbsStrengthPartial();
                }
                balancing(balancingForce, balancingSpeed);
            }

        }
        else
        {
            if (!isSidewaysDirectionStable(sidewaysAngleMax) || !isFrontDirectionStable(forwardAngleMax))
            {
                getJointStrengthControl().breakLimbsTemporarily();
                isOffBalance = true;
                jointsRestored = false;
                // Delay is 1.5 s plus up to 1 s at random, minus the health ratio: a ratio of 1
                // with a random 0.3 gives 0.8 s.
                timeToStartGettingUp = Time.timeSinceLevelLoad + 1.5f + Random.Range(0f, 1f) - damageProcessorScript.getHealthRatio();

            }
        }
    }

    /// <summary>
    /// Absolute difference capped at clamp; callers pick the force's sign separately.
    /// </summary>
    private float differenceClampAbs(float num1, float num2, float clamp)
    {
        float diff = Mathf.Abs(num1 - num2);

        if (diff > clamp)
        {
            diff = clamp;
        }

        return diff;
    }

    /**
    Either num1 or num2 may be negative
     */
    private float differenceClamp(float num1, float num2, float clamp)
    {

        // Signed num1 − num2 kept within [−clamp, clamp].
        float diff = num1 - num2;

        if (diff > clamp)
        {
            diff = clamp;
        }
        else if (diff < -clamp)
        {
            diff = -clamp;
        }

        return diff;
    }

    protected override void checkIfOffTheGround()
    {

        // Casts at most once per 0.1 s of level time; between casts distanceToGround and groundPos
        // keep their last values.
        if (Time.timeSinceLevelLoad > nextTimeToCheckForGround)
        {
            nextTimeToCheckForGround = Time.timeSinceLevelLoad + 0.1f;
            if (Physics.Raycast(getHeightReferencePos(), Vector3.down, out hit, 1000f, groundLayer))
            {
                distanceToGround = hit.distance;
                groundPos = hit.point;
            }
            else
            {
                // A miss within 1000 units is recorded as ground exactly 1000 below the spine, so
                // callers still get a point.
                distanceToGround = 1000f;
                groundPos = getHeightReferencePos() - new Vector3(0f, 1000f, 0f);
            }

        }

    }

    public bool isFrontDirectionStable(float tilt)
    {
        // forward.y is the sine of the nose pitch; up.y > 0 also rejects an upside-down body
        // whatever its tilt.
        return Mathf.Abs(frontSpineRigidBody.transform.forward.y) < tilt && frontSpineRigidBody.transform.up.y > 0;
    }

    public bool isSidewaysDirectionStable(float tilt)
    {
        // The same test on the roll axis, using right.y.
        return Mathf.Abs(frontSpineRigidBody.transform.right.y) < tilt && frontSpineRigidBody.transform.up.y > 0;
    }

    public override Vector3 getHeightReferencePos()
    {
        return frontSpineRigidBody.position;
    }

    public override Transform getHeightReference()
    {
        return frontSpineRigidBody.transform;
    }

    public override Vector3 forwardDirection()
    {
        // Y is dropped without renormalizing, so the length is the cosine of the pitch and shrinks
        // as the nose tilts.
        return new Vector3(frontSpineRigidBody.transform.forward.x, 0, frontSpineRigidBody.transform.forward.z);
    }

    /// <summary>
    /// The ground transition hooks do nothing for this flying unit.
    /// </summary>
    protected override void offTheGroundExtraProcessing()
    {
    }

    protected override void processingFallingExtraProcessing()
    {
    }

    protected override void hitTheGroundExtraProcessing()
    {
    }
}
