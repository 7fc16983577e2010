/*
 * Flies and balances a dragon whose physics is driven through its back spine rigidbody; a subclass
 * supplies the tuning values and the joint-strength control. fly chooses a target altitude,
 * applies lift, forward drive and yaw torque toward motionTargetEffective, then turns the results
 * into a pose on frontSpineRef and picks a flapping or gliding wing animation. Lift only acts
 * while gliding or late in a flap cycle, so the wing animation state and the physics depend on
 * each other. checkBalance watches the spine's tilt, weakens the joints when it tips past a limit,
 * and later restores them and applies corrective torque. checkIfOffTheGround refreshes
 * distanceToGround and groundPos, which fly and applyCruisingForce read.
 */
using System;
using UnityEngine;

public abstract class DragonUnit : IAnimal
{
	public Animator legsAnimator;

	public Animator wingsAnimator;

	public Animator headAnimator;

	public Rigidbody backSpineRigidBody;

	public Rigidbody frontSpineRigidBody;

	public Transform frontSpineRef;

	private float cruisingAltitude;

	private float sidewaysTilt;

	private float forwardTilt;

	/// <summary>
	/// Time before which the wing animation may not change, limiting switches to one every 0.2 s.
	/// </summary>
	private float nextTimeCanChangeWingAnim;

	private float forwardSpeed2D;

	private float cruisingForce;

	private float cruisingSpeed;

	private bool isOffBalance;

	/// <summary>
	/// Time after which a fallen dragon starts balancing and gets its first partial joint restore.
	/// </summary>
	private float timeToStartGettingUp;

	/// <summary>
	/// Makes the partial restore in checkBalance run only once per fall.
	/// </summary>
	private bool jointsRestored = true;

	/// <summary>
	/// Last requested wing animation; it starts empty, so the first request always plays.
	/// </summary>
	private string wingsAnimation = "";

	protected abstract IJointStrengthControl getJointStrengthControl();

	protected void fly(float minSpeedForGlide, float minDistanceForGlide, float dirForce, float dirSpeed, float minTurn, float distanceToTarget2D, float descentDistance, float minDistance, float cruisingAltitudeAdj, float minAltitude, Vector3 groundPos, Vector3 targetPos, float minLiftForBalance, float heightDiffClamp, float liftSpeed, float liftForce, float driveForce, float sidewaysMotionStabilityForce, float maxSpeed, float breakDistance, float stopDistance = 0f)
	{
		// Turns faster near the target: doubled under 10, then scaled down linearly to normal at
		// 30, e.g. a distance of 20 gives 1 + 10/20 = 1.5 times.
		if (distanceToTarget2D < 10f)
		{
			dirSpeed *= 2f;
		}
		else if (distanceToTarget2D < 30f)
		{
			dirSpeed *= 1f + (30f - distanceToTarget2D) / 20f;
		}
		this.cruisingAltitude = this.getCruisingAltitude(distanceToTarget2D, descentDistance, minDistance, cruisingAltitudeAdj, minAltitude, groundPos, targetPos);
		this.applyLiftForce(this.cruisingAltitude, minLiftForBalance, heightDiffClamp, liftSpeed, liftForce);
		// The result is positive when the dragon is slower than wanted, so it is negated to pitch
		// forward; e.g. wanting 20, moving 10, maxSpeed 20 gives 0.5, so the x angle is -22.5
		// degrees.
		this.forwardTilt = -this.applyCruisingForce(driveForce, sidewaysMotionStabilityForce, maxSpeed, distanceToTarget2D, breakDistance, stopDistance);
		this.sidewaysTilt = this.direction(dirForce, dirSpeed, minTurn);
		this.frontSpineRef.localEulerAngles = new Vector3(this.clamp(this.forwardTilt * 45f, 45f), this.sidewaysTiltProcessor(this.sidewaysTilt), 0f);
		bool isItFlying = true;
		// Glide when more than 0.5 above cruising altitude, or during a hard turn (sidewaysTilt
		// beyond 1/6) while no more than 1 below it, but only if fast and far enough.
		if (this.getHeightReferencePos().y > this.cruisingAltitude + 0.5f || (Mathf.Abs(this.sidewaysTilt * 60f) > 10f && this.getHeightReferencePos().y > this.cruisingAltitude - 1f))
		{
			if (this.backSpineRigidBody.velocity.magnitude > minSpeedForGlide && distanceToTarget2D > minDistanceForGlide)
			{
				isItFlying = false;
			}
		}
		if (isItFlying)
		{
			if (Time.timeSinceLevelLoad > this.nextTimeCanChangeWingAnim)
			{
				this.nextTimeCanChangeWingAnim = Time.timeSinceLevelLoad + 0.2f;
				// Between 6 and 7 from the ground neither branch fires, so the current flap is
				// kept and the animation doesn't flicker at one threshold.
				if (this.distanceToGround < 6f)
				{
					this.wingsAnimatorPlay("WingsFlap2", 0.3f, 1f);
				}
				if (this.distanceToGround > 7f)
				{
					this.wingsAnimatorPlay("WingsFlap", 0.3f, 1f);
				}
			}
		}
		else if (Time.timeSinceLevelLoad > this.nextTimeCanChangeWingAnim)
		{
			this.nextTimeCanChangeWingAnim = Time.timeSinceLevelLoad + 0.2f;
			this.wingsAnimatorPlay("WingsGlide", 0.2f, 1f);
		}
	}

	/// <summary>
	/// Target height for the back spine, combining a distance-based offset with the heights of the
	/// target and the ground.
	/// </summary>
	protected float getCruisingAltitude(float distanceToTarget2D, float descentDistance, float minDistance, float cruisingAltitudeAdj, float minAltitude, Vector3 groundPos, Vector3 targetPos)
	{
		float relCruisingAltitude;
		if (distanceToTarget2D > descentDistance)
		{
			relCruisingAltitude = cruisingAltitudeAdj;
		}
		else if (distanceToTarget2D < minDistance)
		{
			relCruisingAltitude = minAltitude;
		}
		else
		{
			// Linear ramp from minAltitude at minDistance up to cruisingAltitudeAdj at
			// descentDistance; e.g. 10 and 40 over 20 to 100, at distance 60, give 30*40/80+10 =
			// 25.
			relCruisingAltitude = (cruisingAltitudeAdj - minAltitude) * (distanceToTarget2D - minDistance) / (descentDistance - minDistance) + minAltitude;
		}
		float result;
		// A target 30 to 100 above the ground is flown to at its own height with no offset; a
		// lower target that is still above the ground gets the offset on top of its height.
		if (targetPos.y > groundPos.y + 30f && targetPos.y < groundPos.y + 100f)
		{
			result = targetPos.y;
		}
		else if (targetPos.y > groundPos.y)
		{
			result = targetPos.y + relCruisingAltitude;
		}
		else
		{
			result = groundPos.y + relCruisingAltitude;
		}
		return result;
	}

	/// <summary>
	/// Lift acts like a damped spring: the wanted climb rate grows with the height error, capped by
	/// heightDiffClamp, and the force corrects the gap between that rate and the actual vertical
	/// velocity.
	/// </summary>
	protected void applyLiftForce(float cruisingAltitude, float minLiftForBalance, float heightDiffClamp, float speed, float force)
	{
		float wantedLiftSpeed = this.differenceClamp(cruisingAltitude, this.getHeightReferencePos().y, heightDiffClamp) * speed;
		// Example: 5 below target, clamp 3, speed 2 gives a wanted 6; with velocity.y 1, force 10
		// and minLiftForBalance 100 the lift is 150.
		float totalLiftForce = minLiftForBalance + (wantedLiftSpeed - this.backSpineRigidBody.velocity.y) * force;
		// Lift is only applied while gliding or after 65% of the current wing clip, so a flap
		// pushes only in its late part.
		if (this.wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsGlide") || this.wingsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.65f)
		{
			this.backSpineRigidBody.AddForce(new Vector3(0f, totalLiftForce, 0f));
		}
	}

	/// <summary>
	/// Drives the back spine toward a speed that falls with distance and returns the normalized
	/// speed error used for pitch.
	/// </summary>
	protected float applyCruisingForce(float driveForce, float sidewaysMotionStabilityForce, float maxSpeed, float distance2D, float breakDistance, float stopDistance)
	{
		// Horizontal velocity expressed in the spine's local frame, so only the part along its
		// facing counts.
		this.forwardSpeed2D = this.backSpineRigidBody.transform.InverseTransformDirection(new Vector3(this.backSpineRigidBody.velocity.x, 0f, this.backSpineRigidBody.velocity.z)).z;
		if (distance2D > breakDistance)
		{
			this.cruisingSpeed = maxSpeed;
		}
		else if (distance2D < stopDistance)
		{
			this.cruisingSpeed = 0f;
		}
		else
		{
			// Ramp from 0 at stopDistance to maxSpeed at breakDistance; e.g. stop 5, break 45, max
			// 20, distance 25 gives 10.
			this.cruisingSpeed = maxSpeed * (distance2D - stopDistance) / (breakDistance - stopDistance);
		}
		if (this.cruisingSpeed > this.forwardSpeed2D)
		{
			// The drive is proportional to the speed gap, capped at 10, and its sign pushes toward
			// the wanted speed.
			this.cruisingForce = this.differenceClampAbs(this.cruisingSpeed, this.forwardSpeed2D, 10f) * driveForce;
		}
		else
		{
			this.cruisingForce = -this.differenceClampAbs(this.cruisingSpeed, this.forwardSpeed2D, 10f) * driveForce;
		}
		if (this.distanceToGround < 5f)
		{
			// Within 5 of the ground the drive fades linearly, e.g. to 40% at 2.
			this.cruisingForce = this.cruisingForce * this.distanceToGround / 5f;
		}
		// forwardDirection is not normalized, so the drive shrinks as the spine pitches up or
		// down.
		this.backSpineRigidBody.AddForce(this.forwardDirection() * this.cruisingForce);
		// Sideways drift is opposed by a force of constant size whose direction follows the sign
		// of the local x velocity.
		if (this.backSpineRigidBody.transform.InverseTransformDirection(this.backSpineRigidBody.velocity).x > 0f)
		{
			this.backSpineRigidBody.AddForce(this.backSpineRigidBody.transform.right * -sidewaysMotionStabilityForce);
		}
		else
		{
			this.backSpineRigidBody.AddForce(this.backSpineRigidBody.transform.right * sidewaysMotionStabilityForce);
		}
		return (this.cruisingSpeed - this.forwardSpeed2D) / maxSpeed;
	}

	/// <summary>
	/// Turns the back spine toward motionTargetEffective with yaw torque and returns the turn
	/// amount used to bank the body.
	/// </summary>
	protected float direction(float force, float speed, float minTurn)
	{
		Vector3 relativeMotionTargetPos = this.backSpineRigidBody.transform.InverseTransformPoint(this.motionTargetEffective.position);
		float angleToTarget = base.getAngle(relativeMotionTargetPos.x, relativeMotionTargetPos.z);
		float wantedAngularVelocity;
		if (relativeMotionTargetPos.x > 0f)
		{
			// The wanted yaw rate never drops below minTurn or goes above 3 before scaling, so
			// even small angles turn at a minimum rate.
			wantedAngularVelocity = this.clamp(angleToTarget, minTurn, 3f) * speed;
		}
		else
		{
			wantedAngularVelocity = -this.clamp(angleToTarget, minTurn, 3f) * speed;
			angleToTarget = -angleToTarget;
		}
		// A dead zone of 0.05 stops torque jitter once the dragon faces the target.
		if (Mathf.Abs(angleToTarget) > 0.05f)
		{
			if (this.backSpineRigidBody.angularVelocity.y > wantedAngularVelocity)
			{
				this.backSpineRigidBody.AddRelativeTorque(new Vector3(0f, -force * this.differenceClampAbs(this.backSpineRigidBody.angularVelocity.y, wantedAngularVelocity, 5f), 0f));
			}
			else
			{
				this.backSpineRigidBody.AddRelativeTorque(new Vector3(0f, force * this.differenceClampAbs(this.backSpineRigidBody.angularVelocity.y, wantedAngularVelocity, 5f), 0f));
			}
		}
		if (this.backSpineRigidBody.velocity.magnitude < 15f)
		{
			// Below 15 the returned bank is scaled by speed, e.g. halved at 7.5, so a slow dragon
			// barely leans.
			angleToTarget = angleToTarget * this.backSpineRigidBody.velocity.magnitude / 15f;
		}
		return angleToTarget;
	}

	private float sidewaysTiltProcessor(float sidewaysTilt)
	{
		if (sidewaysTilt > 0f)
		{
			// Converts to degrees, caps at 75 and eases with a square root; e.g. 0.3 gives 18, and
			// sqrt(18/75)*75 is about 36.7, applied with the opposite sign.
			return -Mathf.Sqrt(this.clamp(Mathf.Abs(sidewaysTilt) * 60f, 75f) / 75f) * 75f;
		}
		return Mathf.Sqrt(this.clamp(Mathf.Abs(sidewaysTilt) * 60f, 75f) / 75f) * 75f;
	}

	protected void balancing(float force, float speed)
	{
		this.balancing(force, force, speed, speed);
	}

	/// <summary>
	/// Torques the back spine toward local angular speeds set by how far its forward and right axes
	/// tilt out of level, each correction capped at 5 times its force.
	/// </summary>
	protected void balancing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
	{
		Vector3 angularVelocity = this.backSpineRigidBody.transform.InverseTransformDirection(this.backSpineRigidBody.angularVelocity);
		float relWantedBankAngle = this.backSpineRigidBody.transform.forward.y * forwardBalancingSpeed;
		float relWantedPitchAngle = -this.backSpineRigidBody.transform.right.y * sidewaysBalancingSpeed;
		if (angularVelocity.x > relWantedBankAngle)
		{
			this.backSpineRigidBody.AddRelativeTorque(new Vector3(-forwardBalancingForce * this.differenceClampAbs(angularVelocity.x, relWantedBankAngle, 5f), 0f, 0f));
		}
		else
		{
			this.backSpineRigidBody.AddRelativeTorque(new Vector3(forwardBalancingForce * this.differenceClampAbs(angularVelocity.x, relWantedBankAngle, 5f), 0f, 0f));
		}
		if (angularVelocity.z > relWantedPitchAngle)
		{
			this.backSpineRigidBody.AddRelativeTorque(new Vector3(0f, 0f, -sidewaysBalancingForce * this.differenceClampAbs(angularVelocity.z, relWantedPitchAngle, 5f)));
		}
		else
		{
			this.backSpineRigidBody.AddRelativeTorque(new Vector3(0f, 0f, sidewaysBalancingForce * this.differenceClampAbs(angularVelocity.z, relWantedPitchAngle, 5f)));
		}
	}

	/// <summary>
	/// Off-balance state machine: tipping past the max limits weakens the limbs, and recovery runs
	/// on a timer.
	/// </summary>
	protected void checkBalance(float sidewaysAngleMax, float forwardAngleMax, float sidewaysAngleStable, float forwardAngleStable, float balancingForce, float balancingSpeed)
	{
		if (this.isOffBalance)
		{
			// Full strength returns only when both axes are within the stable limits and 0.5 s
			// have passed since getting up began.
			if (this.isSidewaysDirectionStable(sidewaysAngleStable) && this.isFrontDirectionStable(forwardAngleStable) && Time.timeSinceLevelLoad > this.timeToStartGettingUp + 0.5f)
			{
				this.isOffBalance = false;
				this.getJointStrengthControl().restoreLimbsStrength();
			}
			if (Time.timeSinceLevelLoad > this.timeToStartGettingUp)
			{
				if (!this.jointsRestored)
				{
					this.jointsRestored = true;
					this.getJointStrengthControl().restoreLimbsStrengthPartial();
				}
				this.balancing(balancingForce, balancingSpeed);
			}
		}
		else if (!this.isSidewaysDirectionStable(sidewaysAngleMax) || !this.isFrontDirectionStable(forwardAngleMax))
		{
			this.getJointStrengthControl().breakLimbsTemporarily();
			this.isOffBalance = true;
			this.jointsRestored = false;
			// A healthier dragon gets up sooner; e.g. random 0.3 and health ratio 0.8 give 1.5 +
			// 0.3 - 0.8 = 1.0 s.
			this.timeToStartGettingUp = Time.timeSinceLevelLoad + 1.5f + UnityEngine.Random.Range(0f, 1f) - this.damageProcessorScript.getHealthRatio();
		}
	}

	public void wingsAnimatorPlay(string anim, float crossPhade, float speed)
	{
		// Repeating the same animation each step does nothing, so it doesn't restart the
		// crossfade, and speed only changes together with the clip.
		if (this.wingsAnimation != anim)
		{
			this.wingsAnimation = anim;
			this.wingsAnimator.CrossFade(anim, crossPhade);
			this.wingsAnimator.speed = speed;
		}
	}

	/// <summary>
	/// Absolute difference capped at clamp, used as a torque or force magnitude whose sign the
	/// caller picks.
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

	/// <summary>
	/// Signed difference limited to between -clamp and clamp.
	/// </summary>
	private float differenceClamp(float num1, float num2, float clamp)
	{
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

	private float clamp(float num1, float clamp)
	{
		float result = num1;
		if (result > clamp)
		{
			result = clamp;
		}
		else if (result < -clamp)
		{
			result = -clamp;
		}
		return result;
	}

	/// <summary>
	/// The max check runs first, so if minClamp exceeds maxClamp a large input returns maxClamp.
	/// </summary>
	private float clamp(float num1, float minClamp, float maxClamp)
	{
		float result = num1;
		if (result > maxClamp)
		{
			result = maxClamp;
		}
		else if (result < minClamp)
		{
			result = minClamp;
		}
		return result;
	}

	/// <summary>
	/// Casts a ray straight down from the back spine at most every 0.1 s; between checks the last
	/// values stay in use.
	/// </summary>
	protected override void checkIfOffTheGround()
	{
		if (Time.timeSinceLevelLoad > this.nextTimeToCheckForGround)
		{
			this.nextTimeToCheckForGround = Time.timeSinceLevelLoad + 0.1f;
			if (Physics.Raycast(this.getHeightReferencePos(), Vector3.down, out this.hit, 1000f, this.groundLayer))
			{
				this.distanceToGround = this.hit.distance;
				this.groundPos = this.hit.point;
			}
			else
			{
				// If nothing is hit within 1000, the ground is placed 1000 below so the altitude
				// maths still gets a value.
				this.distanceToGround = 1000f;
				this.groundPos = this.getHeightReferencePos() - new Vector3(0f, 1000f, 0f);
			}
		}
	}

	public bool isFrontDirectionStable(float tilt)
	{
		// The y of the unit forward axis is the sine of the pitch, e.g. a tilt of 0.5 is about 30
		// degrees; when the up axis points down the test fails whatever the tilt.
		return Mathf.Abs(this.backSpineRigidBody.transform.forward.y) < tilt && this.backSpineRigidBody.transform.up.y > 0f;
	}

	public bool isSidewaysDirectionStable(float tilt)
	{
		return Mathf.Abs(this.backSpineRigidBody.transform.right.y) < tilt && this.backSpineRigidBody.transform.up.y > 0f;
	}

	public override Vector3 getHeightReferencePos()
	{
		return this.backSpineRigidBody.position;
	}

	public override Transform getHeightReference()
	{
		return this.backSpineRigidBody.transform;
	}

	public override Vector3 forwardDirection()
	{
		return new Vector3(this.backSpineRigidBody.transform.forward.x, 0f, this.backSpineRigidBody.transform.forward.z);
	}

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
