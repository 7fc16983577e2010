/*
 * Physics-driven body control for a ragdoll-style animal built around the back spine rigidbody.
 * Run forces, turning and balancing add forces and torques to that body. Turning and balancing
 * steer its angular velocity toward a target with torque scaled by a capped difference.
 * checkBalance is a small state machine: a large tilt weakens the joints through
 * getJointStrengthControl, and after a delay partial strength and then full strength come back.
 * The fall hooks record the peak fall speed and turn it into damage on landing.
 */
using UnityEngine;

public abstract class Dinosaur : IAnimal
{
    public Animator headAnimator;
    public Animator legsAnimator;
    public Animator tailAnimator;
    public Animator armsAnimator;

    public Rigidbody headRigidBody;
    public Rigidbody backSpineRigidBody;
    public Rigidbody frontSpineRigidBody;

    /// <summary>
    /// Starts true so the partial restore in checkBalance fires only after a fall has cleared it.
    /// </summary>
    private bool jointsRestored = true;
    private bool isOffBalance;
    private float timeToStartGettingUp;
    protected string backLegAnimation = "";
    protected string frontLegAnimation = "";

    protected float maxFallSpeed;

    protected abstract IJointStrengthControl getJointStrengthControl();

    /// <summary>
    /// The forward push is applied only while speed is below maxSpeed. The sideways push has a
    /// fixed size whatever the drift, and its sign opposes the local x velocity.
    /// </summary>
    protected void applyRunForces(float driveForce, float sidewaysMotionStabilityForce, float maxSpeed)
    {
        if (backSpineRigidBody.velocity.magnitude < maxSpeed)
            backSpineRigidBody.AddForce(forwardDirection() * driveForce);

        if (backSpineRigidBody.transform.InverseTransformDirection(backSpineRigidBody.velocity).x > 0)
            backSpineRigidBody.AddForce(backSpineRigidBody.transform.right * (-sidewaysMotionStabilityForce));
        else
            backSpineRigidBody.AddForce(backSpineRigidBody.transform.right * sidewaysMotionStabilityForce);
    }

    /// <summary>
    /// The target is moved into spine-local space, and the sign of its x picks the sign of the
    /// wanted yaw rate. Torque then pushes angularVelocity.y toward that rate. Example: current 1,
    /// wanted 8, gap 7 capped to 5, giving torque +force*5.
    /// </summary>
    protected void direction(float force, float speed)
    {
        Vector3 localDirection = backSpineRigidBody.transform.InverseTransformPoint(motionTargetEffective.position);

        float angle = getAngle(localDirection.x, localDirection.z);
        float valueToReach;

        if (localDirection.x > 0)
            valueToReach = angle * speed;
        else
            valueToReach = -angle * speed;

        if (backSpineRigidBody.angularVelocity.y > valueToReach)
            backSpineRigidBody.AddRelativeTorque(new Vector3(0, -force * differenceClamp(backSpineRigidBody.angularVelocity.y, valueToReach, 5), 0));
        else
            backSpineRigidBody.AddRelativeTorque(new Vector3(0, force * differenceClamp(backSpineRigidBody.angularVelocity.y, valueToReach, 5), 0));
    }

    /// <summary>
    /// Uses the same force and speed for both the pitch axis and the roll axis.
    /// </summary>
    protected void balancing(float force, float speed)
    {
        balancing(force, force, speed, speed);
    }

    /// <summary>
    /// Target pitch and roll rates are proportional to how far forward.y and right.y lean from
    /// level, so the body is turned back toward level faster the more it tilts. The torque on each
    /// axis is the capped gap to that target.
    /// </summary>
    protected void balancing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
    {
        Vector3 angularVelocityLocal = backSpineRigidBody.transform.InverseTransformDirection(backSpineRigidBody.angularVelocity);
        float speedValueFB = backSpineRigidBody.transform.forward.y * forwardBalancingSpeed;
        float speedValueLR = -backSpineRigidBody.transform.right.y * sidewaysBalancingSpeed;

        if (angularVelocityLocal.x > speedValueFB)
            backSpineRigidBody.AddRelativeTorque(new Vector3(-forwardBalancingForce * differenceClamp(angularVelocityLocal.x, speedValueFB, 5), 0, 0));
        else
            backSpineRigidBody.AddRelativeTorque(new Vector3(forwardBalancingForce * differenceClamp(angularVelocityLocal.x, speedValueFB, 5), 0, 0));

        if (angularVelocityLocal.z > speedValueLR)
            backSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, -sidewaysBalancingForce * differenceClamp(angularVelocityLocal.z, speedValueLR, 5)));
        else
            backSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, sidewaysBalancingForce * differenceClamp(angularVelocityLocal.z, speedValueLR, 5)));
    }

    protected void checkBalance(float sidewaysAngleMax, float forwardAngleMax, float sidewaysAngleStable, float forwardAngleStable, 
        float balancingForce, float balancingSpeed)
    {
        checkBalance(sidewaysAngleMax, forwardAngleMax, sidewaysAngleStable, forwardAngleStable, balancingForce, balancingSpeed, 3f);
    }

    /// <summary>
    /// While balanced, tipping past the max limits, or turning upside down, weakens the limbs and
    /// schedules a get-up time. Example: timeToGetUp 3, random 0.4, health ratio 1 gives 2.4 s;
    /// lower health delays it. Once that time passes, partial strength is restored a single time
    /// and balancing runs on each call. Full strength returns only when both axes are within the
    /// stable limits and at least 0.5 s has passed since the get-up time.
    /// </summary>
    protected void checkBalance(float sidewaysAngleMax, float forwardAngleMax, float sidewaysAngleStable, float forwardAngleStable, 
        float balancingForce, float balancingSpeed, float timeToGetUp)
    {
        if (isOffBalance)
        {
            if (isSidewaysDirectionStable(sidewaysAngleStable) && isFrontDirectionStable(forwardAngleStable)
                    && Time.timeSinceLevelLoad > timeToStartGettingUp + 0.5f)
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
                timeToStartGettingUp = Time.timeSinceLevelLoad + timeToGetUp + Random.Range(0f, 1f) - 
                    damageProcessorScript.getHealthRatio();
            }
        }
    }

    /// <summary>
    /// Returns the absolute gap capped at clamp. Example: (2, -4, 5) gives 6, which is capped to 5.
    /// </summary>
    public float differenceClamp(float num1, float num2, float clamp)
    {
        float difference = Mathf.Abs(num1 - num2);

        if (difference > clamp)
            difference = clamp;

        return difference;
    }

    public void backLegAnimatorPlay(string anim, float crossPhade)
    {
        backLegAnimation = anim;
        legsAnimator.CrossFade(anim, crossPhade);
    }

    /// <summary>
    /// Front legs are driven through armsAnimator, not legsAnimator.
    /// </summary>
    public void frontLegAnimatorPlay(string anim, float crossPhade)
    {
        frontLegAnimation = anim;
        armsAnimator.CrossFade(anim, crossPhade);
    }

    public bool getIsOffBalance()
    {
        return isOffBalance;
    }

    public override Vector3 getHeightReferencePos()
    {
        return backSpineRigidBody.position;
    }

    public override Transform getHeightReference()
    {
        return backSpineRigidBody.transform;
    }

    /// <summary>
    /// tilt is compared with the y component of a unit vector, so it lies in 0..1. For example, 0.5
    /// allows about 30 degrees of pitch. The up.y check rejects an upside-down body even when the
    /// pitch looks small.
    /// </summary>
    public bool isFrontDirectionStable(float tilt)
    {
        return Mathf.Abs(backSpineRigidBody.transform.forward.y) < tilt && backSpineRigidBody.transform.up.y > 0;
    }

    public bool isSidewaysDirectionStable(float tilt)
    {
        return Mathf.Abs(backSpineRigidBody.transform.right.y) < tilt && backSpineRigidBody.transform.up.y > 0;
    }

    /// <summary>
    /// Not normalized: the length shrinks as the body pitches (about 0.5 at 60 degrees), and the
    /// drive force in applyRunForces shrinks with it.
    /// </summary>
    public override Vector3 forwardDirection()
    {
        return new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z);
    }

    /// <summary>
    /// Resets the peak so that landing damage reflects only the current fall.
    /// </summary>
    protected override void offTheGroundExtraProcessing()
    {
        getJointStrengthControl().breakLimbsTemporarily();
        maxFallSpeed = 0;
    }

    protected override void processingFallingExtraProcessing()
    {
        if (backSpineRigidBody.velocity.magnitude > maxFallSpeed)
        {
            maxFallSpeed = backSpineRigidBody.velocity.magnitude;
        }
    }

    protected override void hitTheGroundExtraProcessing()
    {
        // Damage grows with the square of peak speed. Example: 10 m/s gives 100/100 = 1 times the
        // default initial health.
        damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 100f * damageProcessorScript.getDefaultInitHealth());
    }
}
