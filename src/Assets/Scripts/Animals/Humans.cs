/*
 * Base class for humanoids that move by applying forces and torques to the lower spine rigidbody.
 * It adds drive and sideways-damping forces for running, yaw torque to steer toward
 * motionTargetEffective, and pitch and roll torques for balance. checkBalance runs a state cycle:
 * tilting past the limits softens the joints, and after a delay the figure partially restores,
 * balances and pulls its head up, then fully restores once it is stable again. A fall records its
 * peak speed and turns that speed into damage on landing. Each subclass supplies the joint
 * strength control.
 */
using UnityEngine;

public abstract class Humans : IAnimal
{
    public Animator headAnimator;
    public Animator legsAnimator;
    public Animator armsAnimator;

    public Rigidbody headRigidBody;
    public Rigidbody lowerSpineRigidBody;
    public Rigidbody upperSpineRigidBody;

    /// <summary>
    /// Hold the most recent clip names requested through legsAnimatorPlay and armsAnimatorPlay.
    /// </summary>
    protected string legsAnimation = "";
    protected string armsAnimation = "";

    /// <summary>
    /// Off-balance state. jointsRestored records whether the partial restore for the current fall
    /// has happened. timeToStartGettingUp is the level time at which recovery begins.
    /// </summary>
    private bool isOffBalance;
    private bool jointsRestored = true;
    private float timeToStartGettingUp;
    protected float maxFallSpeed;

    protected abstract IJointStrengthControl getJointStrengthControl();

    protected void applyRunForces(float driveForce, float sidewaysMotionStabilityForce, float maxSpeed)
    {
        // Drive force is added only while speed is under maxSpeed. The sideways force always
        // pushes against the local x velocity at full strength, and a local x velocity of exactly
        // zero is pushed to the right.
        if (lowerSpineRigidBody.velocity.magnitude < maxSpeed)
        {
            lowerSpineRigidBody.AddForce(forwardDirection() * driveForce);
        }
        if (lowerSpineRigidBody.transform.InverseTransformDirection(lowerSpineRigidBody.velocity).x > 0)
        {
            lowerSpineRigidBody.AddForce(lowerSpineRigidBody.transform.right * -sidewaysMotionStabilityForce);
        }
        else
        {
            lowerSpineRigidBody.AddForce(lowerSpineRigidBody.transform.right * sidewaysMotionStabilityForce);
        }
    }

    protected void direction(float force, float speed)
    {
        // Target position in the spine's local frame; a positive x means the target lies to the
        // right.
        Vector3 relativeDesiredPosition = lowerSpineRigidBody.transform.InverseTransformPoint(motionTargetEffective.position);
        float angle = getAngle(relativeDesiredPosition.x, relativeDesiredPosition.z);
        float moveAmmount;
        // The desired yaw rate is the angle from getAngle times speed, with its sign set by the
        // side the target is on.
        if (relativeDesiredPosition.x > 0)
        {
            moveAmmount = angle * speed;
        }
        else
        {
            moveAmmount = -angle * speed;
        }

        // Torque pushes the yaw rate toward the desired rate, in proportion to the gap capped at
        // 5. For example, a current rate of 1 and a desired rate of 8 give a gap of 5 and a torque
        // of +5 × force.
        if (lowerSpineRigidBody.angularVelocity.y > moveAmmount)
        {
            lowerSpineRigidBody.AddRelativeTorque(
                new Vector3(0, -force * differenceClamp(lowerSpineRigidBody.angularVelocity.y, moveAmmount, 5), 0));
        }
        else
        {
            lowerSpineRigidBody.AddRelativeTorque(
                new Vector3(0, force * differenceClamp(lowerSpineRigidBody.angularVelocity.y, moveAmmount, 5), 0));
        }
    }

    protected void balancing(float force, float speed)
    {
        balancing(force, force, speed, speed);
    }

    protected void balancing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed,
        float sidewaysBalancingSpeed)
    {
        Vector3 relativeAngularSpeed =
            lowerSpineRigidBody.transform.InverseTransformDirection(lowerSpineRigidBody.angularVelocity);

        // Target angular speeds grow with how far the forward and right axes point up or down, so
        // a level spine targets no pitch or roll rotation.
        float forwardBalancingAmount = lowerSpineRigidBody.transform.forward.y * forwardBalancingSpeed;
        float sidewaysBalancingAmount = -lowerSpineRigidBody.transform.right.y * sidewaysBalancingSpeed;

        // Each axis follows the same rule as direction: torque toward the target rate, scaled by
        // the gap capped at 5.
        if (relativeAngularSpeed.x > forwardBalancingAmount)
        {
            lowerSpineRigidBody.AddRelativeTorque(new Vector3(-forwardBalancingForce *
                                                              differenceClamp(relativeAngularSpeed.x,
                                                                  forwardBalancingAmount, 5), 0, 0));
        }
        else
        {
            lowerSpineRigidBody.AddRelativeTorque(new Vector3(forwardBalancingForce * differenceClamp(
                                                                  relativeAngularSpeed.x, forwardBalancingAmount, 5),
                0, 0));
        }

        if (relativeAngularSpeed.z > sidewaysBalancingAmount)
        {
            lowerSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, -sidewaysBalancingForce *
                differenceClamp(relativeAngularSpeed.z, sidewaysBalancingAmount, 5)));
        }
        else
        {
            lowerSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, sidewaysBalancingForce *
                differenceClamp(relativeAngularSpeed.z, sidewaysBalancingAmount, 5)));
        }
    }

    protected void checkBalance(float sidewaysAngleMax, float forwardAngleMax, float sidewaysAngleStable,
        float forwardAngleStable, float balancingForce, float balancingSpeed, float pullUpForce)
    {
        // Both checks can run in the same frame. Once both tilts are within the stable limits and
        // half a second has passed since recovery began, full strength returns. From the start of
        // recovery, the first frame does a partial restore, and every frame adds balancing torque
        // and an upward force on the head.
        if (isOffBalance)
        {
            if (isSidewaysDirectionStable(sidewaysAngleStable) && isFrontDirectionStable(forwardAngleStable) &&
                Time.timeSinceLevelLoad > timeToStartGettingUp + 0.5f)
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
                headRigidBody.AddForce(0, pullUpForce, 0);
            }
        }
        else if (!isSidewaysDirectionStable(sidewaysAngleMax) || !isFrontDirectionStable(forwardAngleMax))
        {
            getJointStrengthControl().breakLimbsTemporarily();
            isOffBalance = true;
            jointsRestored = false;
            // Recovery delay is 2 to 2.5 s minus half the health ratio. For example, a roll of 2.2
            // with a ratio of 0.8 gives 1.8 s.
            timeToStartGettingUp = Time.timeSinceLevelLoad + Random.Range(2f, 2.5f) -
                                   damageProcessorScript.getHealthRatio() / 2;
        }
    }

    /// <summary>
    /// Returns the absolute difference capped at clamp: (1, 8, 5) gives 5, and (3, 4, 5) gives 1.
    /// </summary>
    private float differenceClamp(float num1, float num2, float clamp)
    {
        float difference = Mathf.Abs(num1 - num2);
        if (difference > clamp)
        {
            difference = clamp;
        }

        return difference;
    }

    public void legsAnimatorPlay(string anim, float crossPhade)
    {
        legsAnimation = anim;
        legsAnimator.CrossFade(anim, crossPhade);
    }

    public void armsAnimatorPlay(string anim, float crossPhade)
    {
        armsAnimation = anim;
        armsAnimator.CrossFade(anim, crossPhade);
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 0.5f;
    }

    public override Vector3 getHeightReferencePos()
    {
        return lowerSpineRigidBody.position;
    }

    public override Transform getHeightReference()
    {
        return lowerSpineRigidBody.transform;
    }

    public bool isFrontDirectionStable(float tilt)
    {
        // Tilt is compared with the vertical component of the axis. The up.y test rejects an
        // upside-down spine even when that axis is level.
        return Mathf.Abs(lowerSpineRigidBody.transform.forward.y) < tilt && lowerSpineRigidBody.transform.up.y > 0;
    }

    public bool isSidewaysDirectionStable(float tilt)
    {
        return Mathf.Abs(lowerSpineRigidBody.transform.right.y) < tilt && lowerSpineRigidBody.transform.up.y > 0;
    }

    /// <summary>
    /// Horizontal projection of forward, not normalized, so it shortens as the spine pitches and
    /// the run drive force in applyRunForces shrinks with it.
    /// </summary>
    public override Vector3 forwardDirection()
    {
        return new Vector3(lowerSpineRigidBody.transform.forward.x, 0,
            lowerSpineRigidBody.transform.forward.z);
    }

    /// <summary>
    /// Entering a fall softens the joints and resets the peak speed that
    /// processingFallingExtraProcessing tracks.
    /// </summary>
    protected override void offTheGroundExtraProcessing()
    {
        getJointStrengthControl().breakLimbsTemporarily();
        maxFallSpeed = 0;
    }

    protected override void processingFallingExtraProcessing()
    {
        if (lowerSpineRigidBody.velocity.magnitude > maxFallSpeed)
        {
            maxFallSpeed = lowerSpineRigidBody.velocity.magnitude;
        }
    }

    protected override void hitTheGroundExtraProcessing()
    {
        // Landing damage is the square of the peak speed, divided by 100, times the default
        // health. For example, a peak of 5 with a default of 300 gives 25 / 100 × 300 = 75.
        damageProcessorScript.processDamageExtra(
            maxFallSpeed * maxFallSpeed / 100 * damageProcessorScript.getDefaultInitHealth());
    }
}
