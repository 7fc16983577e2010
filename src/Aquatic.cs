/*
 * Abstract base for swimming animals that steers a single rigidbody with forces and torques.
 * Wandering runs as a sub-state cycle: pick a random target, swim toward it, idle for a random
 * time, and repeat. The cycle breaks off into fighting as soon as an enemy is found. Subclasses
 * supply the distance and timing ranges plus the `swim` and `idle` motions, which can use
 * `direction`, `balancing` and `applyRunForces` for steering. Ground distance is sampled by a
 * throttled downward raycast that feeds the escape-from-ground case.
 */
using System;
using UnityEngine;

public abstract class Aquatic : IAnimal
{
	public Rigidbody mainRigidBody;
	/// <summary>
	/// Time after which the idle sub-state picks a new wander target.
	/// </summary>
	private float timeTillNextSearchMove;
	/// <summary>
	/// Seconds spent swimming toward the current target; caps each leg at 10 s.
	/// </summary>
	private float timeWalking;

	public abstract float minWonderHozDistance();

	public abstract float maxWonderHozDistance();

	public abstract float minWonderVerDistance();

	public abstract float maxWonderVerDistance();

	public abstract float minTimeTillNextWonder();

	public abstract float maxTimeTillNextWonder();

	public abstract float targetReachedDistance();

	public abstract float minDistanceToGround();

	public abstract float escapeFromGroundMinDistance();

	public abstract float escapeFromGroundMaxDistance();

	public abstract void idle();

	public abstract void swim();

	/// <summary>
	/// Idle animals run the same wander-and-detect cycle as searching ones.
	/// </summary>
	protected override void processIdleState()
	{
		processEnemySearchState();
	}

	/// <summary>
	/// Sub-states: 1 waits 0 to 1 s, 2 picks a target, 3 swims to it, and 4 idles until the wait
	/// ends. The enemy check after them runs every call, whatever the sub-state.
	/// </summary>
	protected override void processEnemySearchState()
	{
		if (subState == 1)
		{
			timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0f, 1f);
			subState = 4;
		}
		else if (subState == 2)
		{
			// Near the ground, the vertical offset is always upward, drawn from the escape range;
			// otherwise it takes a random sign. The horizontal offsets always get a random sign.
			if (distanceToGround < minDistanceToGround())
			{
				motionTarget.position = mainRigidBody.position + new Vector3(UnityEngine.Random.Range(minWonderHozDistance(), maxWonderHozDistance()) * Util.negOrPos(), UnityEngine.Random.Range(escapeFromGroundMinDistance(), escapeFromGroundMaxDistance()), UnityEngine.Random.Range(minWonderHozDistance(), maxWonderHozDistance()) * Util.negOrPos());
			}
			else
			{
				motionTarget.position = mainRigidBody.position + new Vector3(UnityEngine.Random.Range(minWonderHozDistance(), maxWonderHozDistance()) * Util.negOrPos(), UnityEngine.Random.Range(minWonderVerDistance(), maxWonderVerDistance()) * Util.negOrPos(), UnityEngine.Random.Range(minWonderHozDistance(), maxWonderHozDistance()) * Util.negOrPos());
			}
			timeWalking = 0f;
			subState = 3;
		}
		else if (subState == 3)
		{
			float distance = Vector3.Distance(mainRigidBody.position, motionTarget.position);
			swim();
			timeWalking += Time.deltaTime;
			// A leg ends on arrival or after 10 s, so an unreachable target cannot stall the
			// cycle.
			if (distance < targetReachedDistance() || timeWalking > 10f)
			{
				timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(minTimeTillNextWonder(), maxTimeTillNextWonder());
				subState = 4;
			}
		}
		else if (subState == 4)
		{
			idle();
			if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
			{
				subState = 2;
			}
		}
		// Resets the sub-state to 1 so the fight mode starts at its first step.
		if (enemySearcher.getClosestEnemy() != null)
		{
			subState = 1;
			mode = AIMode.FIGHT;
		}
	}

	protected override void processEscape()
	{
	}

	protected override void processForcedRunToDestinationState()
	{
		processForcedWalkToDestinationState();
	}

	/// <summary>
	/// Only sub-state 1 does anything: swim until within `targetReachedDistance`, then hand back to
	/// the default idle mode at sub-state 1.
	/// </summary>
	protected override void processForcedWalkToDestinationState()
	{
		float distance = Vector3.Distance(mainRigidBody.position, motionTarget.position);
		if (subState == 1)
		{
			swim();
			if (distance < targetReachedDistance())
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	/// <summary>
	/// Forward drive is added only below `maxSpeed`. The side and vertical forces always push
	/// against the sign of the local velocity; a component of exactly zero falls into the
	/// positive-push branch.
	/// </summary>
	protected void applyRunForces(float driveForce, float stabilityForce, float maxSpeed)
	{
		if (mainRigidBody.velocity.magnitude < maxSpeed)
		{
			mainRigidBody.AddForce(mainRigidBody.transform.forward * driveForce);
		}
		if (mainRigidBody.transform.InverseTransformDirection(mainRigidBody.velocity).x > 0f)
		{
			mainRigidBody.AddForce(mainRigidBody.transform.right * -stabilityForce);
		}
		else
		{
			mainRigidBody.AddForce(mainRigidBody.transform.right * stabilityForce);
		}
		if (mainRigidBody.transform.InverseTransformDirection(mainRigidBody.velocity).y > 0f)
		{
			mainRigidBody.AddForce(mainRigidBody.transform.up * -stabilityForce);
		}
		else
		{
			mainRigidBody.AddForce(mainRigidBody.transform.up * stabilityForce);
		}
	}

	protected void direction(float force, float speed)
	{
		direction(force, speed, force, speed);
	}

	/// <summary>
	/// The yaw rate target is the angle to the target in the local x-z plane times `speedSideways`,
	/// signed by the side the target is on. The pitch rate target comes from the target mirrored
	/// through the body, so its local y sign is inverted. Each torque pushes the current rate
	/// toward its target with a strength proportional to the gap, capped at 5.
	/// </summary>
	protected void direction(float forceSideways, float speedSideways, float forceFront, float speedFront)
	{
		Vector3 localDirection = mainRigidBody.transform.InverseTransformPoint(motionTargetEffective.position);
		float angle = getAngle(localDirection.x, localDirection.z);
		float valueToReach;
		if (localDirection.x > 0f)
		{
			valueToReach = angle * speedSideways;
		}
		else
		{
			valueToReach = -angle * speedSideways;
		}
		if (mainRigidBody.angularVelocity.y > valueToReach)
		{
			mainRigidBody.AddRelativeTorque(new Vector3(0f, -forceSideways * differenceClamp(mainRigidBody.angularVelocity.y, valueToReach, 5f), 0f));
		}
		else
		{
			mainRigidBody.AddRelativeTorque(new Vector3(0f, forceSideways * differenceClamp(mainRigidBody.angularVelocity.y, valueToReach, 5f), 0f));
		}
		Vector3 mirroredTarget = mainRigidBody.position - (motionTargetEffective.position - mainRigidBody.position);
		localDirection = mainRigidBody.transform.InverseTransformPoint(mirroredTarget);
		angle = getAngle(localDirection.y, localDirection.z);
		if (localDirection.y > 0f)
		{
			valueToReach = angle * speedFront;
		}
		else
		{
			valueToReach = -angle * speedFront;
		}
		if (mainRigidBody.angularVelocity.x > valueToReach)
		{
			mainRigidBody.AddRelativeTorque(new Vector3(-forceFront * differenceClamp(mainRigidBody.angularVelocity.x, valueToReach, 5f), 0f, 0f));
		}
		else
		{
			mainRigidBody.AddRelativeTorque(new Vector3(forceFront * differenceClamp(mainRigidBody.angularVelocity.x, valueToReach, 5f), 0f, 0f));
		}
	}

	/// <summary>
	/// Target roll and pitch rates scale with how far the right and forward axes tilt from
	/// horizontal, and both are zero when level. For example, forward.y 0.5 with
	/// `forwardBalancingSpeed` 2 targets a local x rate of 1. Torques then close the gap as in
	/// `direction`.
	/// </summary>
	protected void balancing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
	{
		Vector3 angularVelocityLocal = mainRigidBody.transform.InverseTransformDirection(mainRigidBody.angularVelocity);
		float speedValueFB = mainRigidBody.transform.forward.y * forwardBalancingSpeed;
		float speedValueLR = -mainRigidBody.transform.right.y * sidewaysBalancingSpeed;
		if (angularVelocityLocal.x > speedValueFB)
		{
			mainRigidBody.AddRelativeTorque(new Vector3(-forwardBalancingForce * differenceClamp(angularVelocityLocal.x, speedValueFB, 5f), 0f, 0f));
		}
		else
		{
			mainRigidBody.AddRelativeTorque(new Vector3(forwardBalancingForce * differenceClamp(angularVelocityLocal.x, speedValueFB, 5f), 0f, 0f));
		}
		if (angularVelocityLocal.z > speedValueLR)
		{
			mainRigidBody.AddRelativeTorque(new Vector3(0f, 0f, -sidewaysBalancingForce * differenceClamp(angularVelocityLocal.z, speedValueLR, 5f)));
		}
		else
		{
			mainRigidBody.AddRelativeTorque(new Vector3(0f, 0f, sidewaysBalancingForce * differenceClamp(angularVelocityLocal.z, speedValueLR, 5f)));
		}
	}

	/// <summary>
	/// Absolute gap capped at `clamp`: 8 and 1 give 5, while 2 and 1 give 1.
	/// </summary>
	public float differenceClamp(float num1, float num2, float clamp)
	{
		float difference = Mathf.Abs(num1 - num2);
		if (difference > clamp)
		{
			difference = clamp;
		}
		return difference;
	}

	public override Vector3 forwardDirection()
	{
		return mainRigidBody.transform.forward;
	}

	protected override void checkIfOffTheGround()
	{
		// Raycasts at most every 0.1 s. A miss within 1000 units sets the distance to 1000 and
		// places the ground point 1000 below the body.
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
				distanceToGround = 1000f;
				groundPos = getHeightReferencePos() - new Vector3(0f, 1000f, 0f);
			}
		}
	}

	public override Vector3 getHeightReferencePos()
	{
		return mainRigidBody.position;
	}

	public override Transform getHeightReference()
	{
		return mainRigidBody.transform;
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
