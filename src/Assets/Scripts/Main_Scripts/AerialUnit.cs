/*
 * Flies a physics-driven creature through forces and torques on its back-spine rigidbody, with a
 * separate balance check. Each fly call yaws toward motionTargetEffective, picks a target height,
 * lifts toward it and drives forward speed. It then tilts frontSpineRef to match the turn and the
 * speed gap. checkBalance weakens the limbs when the body tips too far, waits a randomised,
 * health-shortened delay, then applies balancing torque until the body is upright again. The
 * fields carry this state between frames.
 */
using UnityEngine;

public abstract class AerialUnit : IAnimal {

	public Animator wingsAnimator;

	public Rigidbody backSpineRigidBody;
	public Rigidbody frontSpineRigidBody;

	public Transform frontSpineRef;

	protected abstract IJointStrengthControl getJointStrengthControl ();

	private float cruisingAltitude;
	private float sidewaysTilt;
	private float forwardTilt;
	private float liftSpeed;
	private float speed2D;
	private float cruisingSpeed;

	private bool isOffBalance;
	private float timeToStartGettingUp;

	protected void fly (float dirForce, float dirSpeed,
		float distanceToTarget2D, float descentDistance, float minDistance, float cruisingAltitudeAdj, float minAltitude, Vector3 groundPos, Vector3 targetPos,
		float minLiftForBalance, float heightDiffClamp, float liftSpeed, float liftForce, 
		float driveForce, float sidewaysMotionStabilityForce, float maxSpeed, float breakDistance, float stopDistance) {
		sidewaysTilt = direction (dirForce, dirSpeed);
		cruisingAltitude = getCruisingAltitude (distanceToTarget2D, descentDistance, minDistance, cruisingAltitudeAdj, minAltitude, groundPos, targetPos);
		liftSpeed = applyLiftForce (cruisingAltitude, minLiftForBalance, heightDiffClamp, liftSpeed, liftForce);
		if (liftSpeed > 0) {
			// Any positive value cancels in this ratio, so the wings play at 1.25 +
			// 1/(2·heightDiffClamp); a clamp of 2 gives 1.5.
			wingsAnimator.speed = 1.25f + liftSpeed / (heightDiffClamp * liftSpeed * 2);
		} else {
			wingsAnimator.speed = 1.25f;
		}
		forwardTilt = applyCruisingForce (driveForce, sidewaysMotionStabilityForce, maxSpeed, distanceToTarget2D, breakDistance, stopDistance);
		// The pitch is 40 degrees per unit of the speed gap (a fraction of maxSpeed), and the roll
		// is -45 degrees per unit of the turn value returned by direction.
		frontSpineRef.localEulerAngles = new Vector3 (forwardTilt*40f, 0, -sidewaysTilt*45f);
	}

	protected float getCruisingAltitude (
		float distanceToTarget2D, float descentDistance, float minDistance, float cruisingAltitudeAdj, float minAltitude,
		Vector3 groundPos, Vector3 targetPos) {
		
		float yCoord;
		float cruisingAltitude;

		// Altitude ramps linearly between the two distances: with adj 10, minAltitude 2,
		// minDistance 5, descentDistance 20 and a distance of 12.5, it gives 10·7.5/15+2 = 7.
		if (distanceToTarget2D > descentDistance) {
			cruisingAltitude = cruisingAltitudeAdj + minAltitude;
		} else if (distanceToTarget2D < minDistance) {
			cruisingAltitude = minAltitude;
		} else {
			cruisingAltitude = cruisingAltitudeAdj * (distanceToTarget2D - minDistance) / (descentDistance - minDistance) + minAltitude;
		}

		// Height is measured from the higher of the ground and the target, so the flyer clears a
		// raised target.
		if (groundPos.y > targetPos.y) {
			yCoord = groundPos.y + cruisingAltitude;
		} else {
			yCoord = targetPos.y + cruisingAltitude;
		}

		return yCoord;
	}

	protected float applyLiftForce (
		float cruisingAltitude, float minLiftForBalance, float heightDiffClamp, float speed, float force) {

		// The height error is capped at ±heightDiffClamp and scaled into a desired vertical speed;
		// being 3 below with clamp 2 asks for 2·speed.
		float yChange = differenceClamp (cruisingAltitude, getHeightReferencePos ().y, heightDiffClamp) * speed;

		// minLiftForBalance is always added, and the velocity gap pushes the body toward the
		// desired climb rate; the desired rate is returned to the caller.
		backSpineRigidBody.AddForce (new Vector3 (0, minLiftForBalance + ( yChange - backSpineRigidBody.velocity.y ) * force, 0));
		return yChange;
	}

	protected float applyCruisingForce (float driveForce, float sidewaysMotionStabilityForce, float maxSpeed, float distance2D, float breakDistance, float stopDistance) {
		// Forward speed is the horizontal velocity projected onto the body's local z axis, so
		// drifting sideways does not count.
		speed2D = backSpineRigidBody.transform.InverseTransformDirection (new Vector3 (backSpineRigidBody.velocity.x, 0, backSpineRigidBody.velocity.z)).z;

		if (distance2D > breakDistance) {
			cruisingSpeed = maxSpeed;
		}else if (distance2D < stopDistance) {
			cruisingSpeed = 0;
		}else {
			// Example: maxSpeed 8, stopDistance 4, breakDistance 20 and a distance of 12 give
			// 8·8/16 = 4.
			cruisingSpeed = maxSpeed * (distance2D - stopDistance) / (breakDistance - stopDistance);
		}

		// The push grows with the speed gap up to 10 and is applied along the flattened forward
		// direction, forward or backward.
		if (cruisingSpeed > speed2D) {
			backSpineRigidBody.AddForce (forwardDirection () * differenceClampAbs(cruisingSpeed, speed2D, 10) * driveForce);
		} else {
			backSpineRigidBody.AddForce (-forwardDirection () * differenceClampAbs(cruisingSpeed, speed2D, 10) * driveForce);
		}


		// A fixed-size side force always opposes the local sideways velocity, whatever its size.
		if (backSpineRigidBody.transform.InverseTransformDirection (backSpineRigidBody.velocity).x > 0) {
			backSpineRigidBody.AddForce (backSpineRigidBody.transform.right * -sidewaysMotionStabilityForce);
		} else {
			backSpineRigidBody.AddForce (backSpineRigidBody.transform.right * sidewaysMotionStabilityForce);
		}

		// The gap is normalised by maxSpeed; fly uses it for pitch.
		return (cruisingSpeed - speed2D) / maxSpeed;
	}

	protected float direction (float force, float speed) {
		Vector3 pos = backSpineRigidBody.transform.InverseTransformPoint (motionTargetEffective.position);
		float angle = getAngle (pos.x, pos.z);
		float toRotate;
		// The target's local x sets the sign, so a target to the right gives a positive yaw rate.
		if (pos.x > 0) {
			toRotate = angle * speed;
		}else {
			toRotate = -angle * speed;
		}

		// Torque is proportional to the angular-velocity gap, capped at 1, pushing the yaw rate
		// toward toRotate.
		if (backSpineRigidBody.angularVelocity.y > toRotate) {
			backSpineRigidBody.AddRelativeTorque (new Vector3 (0, -force * differenceClampAbs(backSpineRigidBody.angularVelocity.y, toRotate, 1f), 0));
		} else {
			backSpineRigidBody.AddRelativeTorque (new Vector3 (0, force * differenceClampAbs(backSpineRigidBody.angularVelocity.y, toRotate, 1f), 0));
		}
		// Dividing by speed returns the signed angle alone; fly uses it as the roll amount.
		return toRotate / speed;
	}
	
	protected void balancing (float force, float speed) {
		balancing (force, force, speed, speed);
	}

	protected void balancing (float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed) {
		Vector3 relativeAngVelocity = backSpineRigidBody.transform.InverseTransformDirection (backSpineRigidBody.angularVelocity);

		// The desired correction rate grows with the tilt (the y of forward and of right), so a
		// level body asks for zero.
		float forwardBalancingAngVelocity = backSpineRigidBody.transform.forward.y * forwardBalancingSpeed;
		float sidewaysBalancingAngVelocity = -backSpineRigidBody.transform.right.y * sidewaysBalancingSpeed;

		if (relativeAngVelocity.x > forwardBalancingAngVelocity) {
			// The gap is capped at 5, so large spins get bounded torque.
			backSpineRigidBody.AddRelativeTorque (new Vector3 (-forwardBalancingForce * differenceClampAbs(relativeAngVelocity.x, forwardBalancingAngVelocity, 5l), 0, 0));
		} else {
			backSpineRigidBody.AddRelativeTorque (new Vector3 (forwardBalancingForce * differenceClampAbs(relativeAngVelocity.x, forwardBalancingAngVelocity, 5l), 0, 0));
		}

		if (relativeAngVelocity.z > sidewaysBalancingAngVelocity) {
			backSpineRigidBody.AddRelativeTorque (new Vector3 (0, 0, -sidewaysBalancingForce * differenceClampAbs(relativeAngVelocity.z, sidewaysBalancingAngVelocity, 5l)));
		} else {
			backSpineRigidBody.AddRelativeTorque (new Vector3 (0, 0, sidewaysBalancingForce * differenceClampAbs(relativeAngVelocity.z, sidewaysBalancingAngVelocity, 5l)));
		}
	}

	protected void checkBalance (float sidewaysAngleMax, float forwardAngleMax, float sidewaysAngleStable, float forwardAngleStable,
		float balancingForce, float balancingSpeed) {

		// While off balance, recovery needs both axes within the stable limits and 0.5 s past the
		// get-up time.
		if (isOffBalance) {
			if (isSidewaysDirectionStable (sidewaysAngleStable) && isFrontDirectionStable (forwardAngleStable) 
				&& Time.timeSinceLevelLoad > timeToStartGettingUp + 0.5f) {
				isOffBalance = false;
				getJointStrengthControl ().restoreLimbsStrength ();
			}
			if (Time.timeSinceLevelLoad > timeToStartGettingUp) {
				// Partial limb strength is restored once per fall, when the get-up delay ends;
				// balancing torque runs every call after that.
				if (!jointsRestored) {
					jointsRestored = true;
					getJointStrengthControl ().restoreLimbsStrengthPartial ();
				}
				balancing (balancingForce, balancingSpeed);
			}
		}else if (!isSidewaysDirectionStable (sidewaysAngleMax) || !isFrontDirectionStable (forwardAngleMax) ) {
			getJointStrengthControl ().breakLimbsTemporarily ();
			isOffBalance = true;
			jointsRestored = false;
			// The delay is 1.5 s plus 0 to 1 s, minus the health ratio; health 0.8 with a roll of
			// 0.3 gives 1.0 s.
			timeToStartGettingUp = Time.timeSinceLevelLoad + 1.5f + Random.Range (0f, 1f) - damageProcessorScript.getHealthRatio ();
		}
	}

	private bool jointsRestored = true;

	private float differenceClampAbs (float num1, float num2, float clamp) {
		float difference = Mathf.Abs (num1 - num2);

		if (difference > clamp) {
			difference = clamp;
		}
		return difference;
	}

	private float differenceClamp (float num1, float num2, float clamp) {
		float difference = num1 - num2;
	
		if (difference > clamp) {
			difference = clamp;
		}else if (difference < -clamp) {
			difference = -clamp;
		}
		return difference;
	}

	protected override void checkIfOffTheGround () {
		// The raycast runs at most every 0.1 s; between checks the last result stands.
		if (Time.timeSinceLevelLoad > nextTimeToCheckForGround) {
			nextTimeToCheckForGround = Time.timeSinceLevelLoad + 0.1f;

			if (Physics.Raycast (getHeightReferencePos(), Vector3.down, out hit, 1000, groundLayer)) {
				distanceToGround = hit.distance;
				groundPos = hit.point;
			} else {
				// On a miss the ground is treated as 1000 units below.
				distanceToGround = 1000;
				groundPos = getHeightReferencePos () - new Vector3 (0, 1000, 0);
			}
		}
	}

	public bool isFrontDirectionStable (float tilt) {
		// Requiring up.y > 0 makes an upside-down body unstable at any tilt.
		return Mathf.Abs (backSpineRigidBody.transform.forward.y) < tilt && backSpineRigidBody.transform.up.y > 0;
	}

	public bool isSidewaysDirectionStable (float tilt) {
		return Mathf.Abs (backSpineRigidBody.transform.right.y) < tilt && backSpineRigidBody.transform.up.y > 0;
	}

	public override Vector3 getHeightReferencePos () {
		return backSpineRigidBody.position;
	}

	public override Transform getHeightReference () {
		return backSpineRigidBody.transform;
	}

	public override Vector3 forwardDirection () {
		return new Vector3 (backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z);
	}

	protected override void offTheGroundExtraProcessing () {
	}

	protected override void processingFallingExtraProcessing () {
	}

	protected override void hitTheGroundExtraProcessing () {
	}
}
