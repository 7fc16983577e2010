/*
 * This applies steering, running and balancing forces for quadrupeds to rigid bodies that the
 * subclass supplies. Each helper compares the body's current velocity or orientation with a
 * desired value, then pushes with a fixed strength in whichever direction closes the gap.
 * direction turns the balancing body toward the inherited motion target and calls balancing only
 * while turning. balancing computes the local angular velocity once and passes it to both the
 * sideways and the front correction.
 */
using UnityEngine;

public abstract class Quadripeds : IAnimal
{
    protected abstract Rigidbody getRigidBodyForBalancing();
    protected abstract Rigidbody getRigidBodyForRunning();
    public abstract bool isUpright();

    protected void applyRunForces(float sidewaysMotionStabilityForce, float driveForce, float maxSpeed){
        // The drive force acts along the body's negative local right axis and stops once speed
        // reaches maxSpeed. Nothing brakes the body above that speed.
        if (getRigidBodyForRunning().velocity.magnitude < maxSpeed){
            getRigidBodyForRunning().AddForce(getRigidBodyForRunning().transform.right * -driveForce);
        }
        // The stability force always acts at full strength against the sign of the velocity along
        // the local up axis. At exactly zero it pushes toward positive up.
        if (getRigidBodyForRunning().transform.InverseTransformDirection(getRigidBodyForRunning().velocity).y > 0){
            getRigidBodyForRunning().AddForce(getRigidBodyForRunning().transform.up * -sidewaysMotionStabilityForce);
        }else{
            getRigidBodyForRunning().AddForce(getRigidBodyForRunning().transform.up * sidewaysMotionStabilityForce);
        }
    }
    
    protected void direction(float directionStrength, float balancingStrength, float speed){
        Vector3 poi = getRigidBodyForBalancing().transform.InverseTransformPoint(motionTargetEffective.position);
        float degree =  getAngle(poi.y, poi.x);
        float desiredAngularVelocity = 0;
        if (poi.y > 0){
            desiredAngularVelocity = degree*speed;
        }else{
            desiredAngularVelocity = -degree*speed;
        }
        // World-space angular velocity y is compared with the desired rate, and torque is applied
        // about the body's local z axis. differenceClamp gives the size, capped at 5, and the
        // branch gives the sign. With current 1 and desired -2, the torque is -3 times
        // directionStrength; a gap of 8 gives 5.
        if (getRigidBodyForBalancing().angularVelocity.y > desiredAngularVelocity){
            getRigidBodyForBalancing().AddRelativeTorque(new Vector3(0, 0, -directionStrength*differenceClamp(getRigidBodyForBalancing().angularVelocity.y, desiredAngularVelocity, 5)));
        }else{
            getRigidBodyForBalancing().AddRelativeTorque(new Vector3(0, 0, directionStrength*differenceClamp(getRigidBodyForBalancing().angularVelocity.y, desiredAngularVelocity, 5)));
        }        
        // Both the balancing strength and the target rate scale with speed; at speed 2 the rate
        // passed in is 10.
        if (Mathf.Abs(getRigidBodyForBalancing().angularVelocity.y) > 0.3f){
            // Turning slowly means no sideways speedup, more balance, turning quickly means less balance, more sideways slowdown for slowing down to turn
            balancing(balancingStrength * speed, 5 * (speed));
        }
    }

    protected void balancing(float balanceStrength, float balanceSpeed){
        Vector3 localAngularVelocity =  getRigidBodyForBalancing().transform.InverseTransformDirection(getRigidBodyForBalancing().angularVelocity);
        sidewaysBalancing(balanceStrength, balanceSpeed, localAngularVelocity);
        frontBalancing(balanceStrength, balanceSpeed, localAngularVelocity);
    }

    protected void sidewaysBalancing(float balanceStrength, float balanceSpeed){
        Vector3 localAngularVelocity =  getRigidBodyForBalancing().transform.InverseTransformDirection(getRigidBodyForBalancing().angularVelocity);
        sidewaysBalancing(balanceStrength, balanceSpeed, localAngularVelocity);
    }

    protected void sidewaysBalancing(float balanceStrength, float balanceSpeed, Vector3 localAngularVelocity){
        float desiredLeftAngularVelocity = 0;
        // A world y of the local up below 0.05 in magnitude counts as zero, so small tilts ask for
        // no rotation. With up.y 0.5 and balanceSpeed 10, the desired rate is -5, so a local x
        // rate of -2 gets a torque of -balanceStrength.
        if (Mathf.Abs(getRigidBodyForBalancing().transform.up.y) >0.05f){
            desiredLeftAngularVelocity = -getRigidBodyForBalancing().transform.up.y * balanceSpeed;
        }
        if (localAngularVelocity.x > desiredLeftAngularVelocity){
            getRigidBodyForBalancing().AddRelativeTorque(new Vector3(-balanceStrength,0, 0));
        }else{
            getRigidBodyForBalancing().AddRelativeTorque(new Vector3(balanceStrength,0, 0));
        }
    }

    protected void frontBalancing(float balanceStrength, float balanceSpeed){
        Vector3 localAngularVelocity =  getRigidBodyForBalancing().transform.InverseTransformDirection(getRigidBodyForBalancing().angularVelocity);
        frontBalancing(balanceStrength, balanceSpeed, localAngularVelocity);
    }

    protected void frontBalancing(float balanceStrength, float balanceSpeed, Vector3 localAngularVelocity){
        float desiredFrontAngularVelocity = 0;
        // This follows the same scheme as sidewaysBalancing, but it is driven by the y of the
        // inherited forwardDirection and acts about the local y axis.
        if (Mathf.Abs(forwardDirection().y) >0.05f){
            desiredFrontAngularVelocity = forwardDirection().y * balanceSpeed;
        }
        if (localAngularVelocity.y > desiredFrontAngularVelocity){
            getRigidBodyForBalancing().AddRelativeTorque(new Vector3(0,-balanceStrength, 0));
        }else{
            getRigidBodyForBalancing().AddRelativeTorque(new Vector3(0,balanceStrength, 0));
        }
    }

    private float differenceClamp(float num1, float num2, float clamp){
        // This returns the unsigned gap, capped at clamp; callers choose the sign of the torque
        // themselves.
        float difference = Mathf.Abs(num1-num2);
        if (difference > clamp){
            difference = clamp;
        }
        return difference;
    }
}
