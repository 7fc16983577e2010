using System;
using UnityEngine;

public abstract class Aquatic : IAnimal
{
	public Rigidbody mainRigidBody;
	private float timeTillNextSearchMove;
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

	protected override void processIdleState()
	{
		processEnemySearchState();
	}

	protected override void processEnemySearchState()
	{
		if (subState == 1)
		{
			timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0f, 1f);
			subState = 4;
		}
		else if (subState == 2)
		{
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
			float num = Vector3.Distance(mainRigidBody.position, motionTarget.position);
			swim();
			timeWalking += Time.deltaTime;
			if (num < targetReachedDistance() || timeWalking > 10f)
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

	protected override void processForcedWalkToDestinationState()
	{
		float num = Vector3.Distance(mainRigidBody.position, motionTarget.position);
		if (subState == 1)
		{
			swim();
			if (num < targetReachedDistance())
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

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

	protected void direction(float forceSideways, float speedSideways, float forceFront, float speedFront)
	{
		Vector3 vector = mainRigidBody.transform.InverseTransformPoint(motionTargetEffective.position);
		float angle = getAngle(vector.x, vector.z);
		float num;
		if (vector.x > 0f)
		{
			num = angle * speedSideways;
		}
		else
		{
			num = -angle * speedSideways;
		}
		if (mainRigidBody.angularVelocity.y > num)
		{
			mainRigidBody.AddRelativeTorque(new Vector3(0f, -forceSideways * differenceClamp(mainRigidBody.angularVelocity.y, num, 5f), 0f));
		}
		else
		{
			mainRigidBody.AddRelativeTorque(new Vector3(0f, forceSideways * differenceClamp(mainRigidBody.angularVelocity.y, num, 5f), 0f));
		}
		Vector3 vector2 = mainRigidBody.position - (motionTargetEffective.position - mainRigidBody.position);
		vector = mainRigidBody.transform.InverseTransformPoint(vector2);
		angle = getAngle(vector.y, vector.z);
		if (vector.y > 0f)
		{
			num = angle * speedFront;
		}
		else
		{
			num = -angle * speedFront;
		}
		if (mainRigidBody.angularVelocity.x > num)
		{
			mainRigidBody.AddRelativeTorque(new Vector3(-forceFront * differenceClamp(mainRigidBody.angularVelocity.x, num, 5f), 0f, 0f));
		}
		else
		{
			mainRigidBody.AddRelativeTorque(new Vector3(forceFront * differenceClamp(mainRigidBody.angularVelocity.x, num, 5f), 0f, 0f));
		}
	}

	protected void balancing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
	{
		Vector3 vector = mainRigidBody.transform.InverseTransformDirection(mainRigidBody.angularVelocity);
		float num = mainRigidBody.transform.forward.y * forwardBalancingSpeed;
		float num2 = -mainRigidBody.transform.right.y * sidewaysBalancingSpeed;
		if (vector.x > num)
		{
			mainRigidBody.AddRelativeTorque(new Vector3(-forwardBalancingForce * differenceClamp(vector.x, num, 5f), 0f, 0f));
		}
		else
		{
			mainRigidBody.AddRelativeTorque(new Vector3(forwardBalancingForce * differenceClamp(vector.x, num, 5f), 0f, 0f));
		}
		if (vector.z > num2)
		{
			mainRigidBody.AddRelativeTorque(new Vector3(0f, 0f, -sidewaysBalancingForce * differenceClamp(vector.z, num2, 5f)));
		}
		else
		{
			mainRigidBody.AddRelativeTorque(new Vector3(0f, 0f, sidewaysBalancingForce * differenceClamp(vector.z, num2, 5f)));
		}
	}

	public float differenceClamp(float num1, float num2, float clamp)
	{
		float num3 = Mathf.Abs(num1 - num2);
		if (num3 > clamp)
		{
			num3 = clamp;
		}
		return num3;
	}

	public override Vector3 forwardDirection()
	{
		return mainRigidBody.transform.forward;
	}

	protected override void checkIfOffTheGround()
	{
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
