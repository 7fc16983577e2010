/*
 * Runs one physics-driven dinosaur's AI as a per-frame state machine keyed on the inherited mode
 * and subState values. The idle and enemy-search states roam and glance around until the enemy
 * searcher reports a target, which sets mode to FIGHT with subState 1. In a fight the animal runs
 * at the target, swings its head when close and backs off before charging again. The movement
 * handlers keep the body upright through balancing, direction and checkBalance. The init helpers
 * switch leg and tail animations and set activityMode, and a static counter shared by all
 * instances feeds the audio class's sound periods.
 */
using System;
using UnityEngine;

public class Pachycephalosaurus : Dinosaur
{
	public PachycephalosaurusAudio dinoAudio;

	public PachycephalosaurusJointStrengthControl jointStrengthControl;

	/// <summary>
	/// Shared by every instance; increaseAliveCount and decreaseAliveCount keep it in step and pass
	/// each new value to PachycephalosaurusAudio.
	/// </summary>
	private static int aliveCount;

	/// <summary>
	/// Absolute time, in seconds since level load, after which the next random head glance is
	/// chosen.
	/// </summary>
	private float timeTillNextHeadMovement;

	private float timeTillNextSearchMove;

	private float timeWalking;

	/// <summary>
	/// Random ram duration, 1.5 to 2.5 seconds. It is compared against timeRamming, which grows
	/// only while the head is within 2 units of the target on the same floor.
	/// </summary>
	private float timeToRamFor;

	private float timeRamming;

	private float timeWalkingBackwards;

	private float distanceToTarget;

	private float timeWalkingInVicinity;

	protected override void extraStartProcessing()
	{
		// Caps how fast the two spine bodies may rotate under the balancing and steering forces.
		backSpineRigidBody.maxAngularVelocity = 15f;
		frontSpineRigidBody.maxAngularVelocity = 15f;
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		// Balancing runs only while the body is inside both stability thresholds; checkBalance is
		// called on every pass either way.
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(600f, 400f, 10f, 7f);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 1000f, 5f);
	}

	protected override void processWalking()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(600f, 400f, 10f, 7f);
			direction(400f, 3f);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 1000f, 5f);
	}

	protected override void processRunning()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(800f, 600f, 10f, 7f);
			direction(700f, 4f);
			// Run forces use a narrower band (0.2 on both axes) than balancing and steering, so
			// forward drive is added only when the body is steadier still.
			if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
			{
				applyRunForces(350f, 400f, 7f);
			}
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 1000f, 5f);
	}

	protected override void processAttacking()
	{
	}

	protected override void processIdleState()
	{
		// subState 1 is the entry step: it sets the idle animations and restores normal joint
		// stiffness once, then holds at 2.
		if (subState == 1)
		{
			idleInit(0.5f);
			jointStrengthControl.unsetLimbsAttackState();
			subState = 2;
		}
		// This is checked after the entry step, so an enemy found on the first frame still sets
		// the idle animations and then moves straight to FIGHT with subState 1.
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.5f, 3f);
			// Integer Range(0, 5) excludes 5, so each of the values 0 to 4 picks one of the five
			// head animations.
			int headMotion = UnityEngine.Random.Range(0, 5);
			if (headMotion == 0)
			{
				headAnimator.CrossFade("HeadLeft", 0.5f);
			}
			else if (headMotion == 1)
			{
				headAnimator.CrossFade("HeadRight", 0.5f);
			}
			else if (headMotion == 2)
			{
				headAnimator.CrossFade("HeadIdle", 0.5f);
			}
			else if (headMotion == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 0.5f);
			}
			else if (headMotion == 4)
			{
				headAnimator.CrossFade("HeadRight2", 0.5f);
			}
		}
	}

	protected override void processEnemySearchState()
	{
		// The cycle runs from 1 to a wait of 1 to 3 s in 4, then 2 picks a roaming point, 3 walks
		// there, 4 idles for 4 to 6 s, and control returns to 2.
		if (subState == 1)
		{
			idleInit(0.5f);
			jointStrengthControl.unsetLimbsAttackState();
			timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
			subState = 4;
		}
		else if (subState == 2)
		{
			// Offsets of 5 to 8 units along the flattened right axis and 5 to 8 along the
			// flattened forward axis are each multiplied by Util.negOrPos(). Zeroed y keeps the
			// target at the back spine's height. For example, right (1,0,0), forward (0,0,1),
			// ranges 6 and 7 and factors +1 and -1 give an offset of (6,0,-7).
			motionTarget.transform.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(5f, 8f) * Util.negOrPos() + new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(5f, 8f) * Util.negOrPos();
			walkInit(0.5f, 2f);
			timeWalking = 0f;
			subState = 3;
		}
		else if (subState == 3)
		{
			float distance2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// The walk ends within 1 unit or after 10 s, so an unreachable point cannot hold the
			// search in subState 3.
			if (distance2D < 1f || timeWalking > 10f)
			{
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(4f, 6f);
				subState = 4;
			}
		}
		else if (subState == 4 && Time.timeSinceLevelLoad > timeTillNextSearchMove)
		{
			subState = 2;
		}
		// This runs on every call whatever the substate, so it overrides any step taken above in
		// the same call.
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.5f, 3f);
			int headMotion = UnityEngine.Random.Range(0, 5);
			if (headMotion == 0)
			{
				headAnimator.CrossFade("HeadLeft", 0.5f);
			}
			else if (headMotion == 1)
			{
				headAnimator.CrossFade("HeadRight", 0.5f);
			}
			else if (headMotion == 2)
			{
				headAnimator.CrossFade("HeadIdle", 0.5f);
			}
			else if (headMotion == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 0.5f);
			}
			else if (headMotion == 4)
			{
				headAnimator.CrossFade("HeadRight2", 0.5f);
			}
		}
	}

	protected override void processFightState()
	{
		if (enemySearcher.getClosestEnemy() != null)
		{
			// While fighting, the target follows the enemy's mid point on each call, not the
			// damage point used when the enemy was first spotted.
			motionTarget.transform.position = enemySearcher.getClosestEnemyMidPointPosition();
			if (subState == 1)
			{
				// The charge starts only once the body is within 0.2 on both axes; until then
				// subState stays 1.
				if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
				{
					headAnimator.CrossFade("HeadRampPosition", 0.2f);
					runInit(0.5f, 4.5f);
					jointStrengthControl.unsetLimbsAttackState();
					timeToRamFor = UnityEngine.Random.Range(1.5f, 2.5f);
					timeRamming = 0f;
					subState = 2;
				}
			}
			else if (subState == 2)
			{
				distanceToTarget = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
				// The IsName check keeps the swing from restarting on every call while it is
				// already playing. Play starts it at once, without blending.
				if (distanceToTarget < 1f && sameFloor(motionTarget.transform.position, 1.5f, 2f) && !headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadBodySwing"))
				{
					jointStrengthControl.setLimbsAttackState();
					headAnimator.Play("HeadBodySwing");
				}
				// Ram time accumulates only within 2 units on the same floor, so time spent
				// approaching does not count.
				if (distanceToTarget < 2f && sameFloor(motionTarget.transform.position, 1.5f, 2f))
				{
					timeRamming += Time.deltaTime;
				}
				// The animal backs off only from enemies heavier than 20. Example: with
				// timeToRamFor 2 s and an enemy of mass 15, it stays in subState 2 for as long as
				// the enemy remains.
				if (timeRamming > timeToRamFor && enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 20f)
				{
					headAnimator.CrossFade("HeadRampPosition", 0.2f);
					jointStrengthControl.unsetLimbsAttackState();
					timeWalkingBackwards = 0f;
					walkBackwardsInit(0.5f, 3f);
					subState = 3;
				}
			}
			else if (subState == 3)
			{
				distanceToTarget = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
				timeWalkingBackwards += Time.deltaTime;
				// The retreat ends after 3 units of separation or 4 s, and a new random ram
				// duration starts the next charge.
				if (distanceToTarget > 3f || timeWalkingBackwards > 4f)
				{
					headAnimator.CrossFade("HeadRampPosition", 0.2f);
					runInit(0.5f, 4.5f);
					timeToRamFor = UnityEngine.Random.Range(1.5f, 2.5f);
					timeRamming = 0f;
					subState = 2;
				}
			}
			dinoAudio.processAttackSounds();
			return;
		}
		// Reached only when no enemy remains; resetting subState makes the default state begin at
		// its entry step.
		subState = 1;
		mode = defaultIdleState;
	}

	protected override void processForcedRunToDestinationState()
	{
		if (subState == 1)
		{
			if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
			{
				headAnimator.CrossFade("HeadIdle", 0.3f);
				runInit(0.5f, 4.5f);
				jointStrengthControl.unsetLimbsAttackState();
				subState = 2;
			}
		}
		else if (subState == 2)
		{
			// Switches from running to walking within 3 units for the final approach; sameFloor
			// gets 0 here where the fight passes 1.5.
			if (Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 3f && sameFloor(motionTarget.transform.position, 0f, 2f))
			{
				walkInit(0.5f, 2f);
				timeWalking = 0f;
				subState = 3;
			}
		}
		else if (subState == 3)
		{
			float distance2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// Stops within 1 unit on the same floor or after 5 s of walking; either way control
			// returns to the default idle state.
			if ((distance2D < 1f && sameFloor(motionTarget.transform.position, 0f, 2f)) || timeWalking > 5f)
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	protected override void processForcedWalkToDestinationState()
	{
		if (subState == 1)
		{
			if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
			{
				headAnimator.CrossFade("HeadIdle", 0.3f);
				walkInit(0.5f, 2f);
				jointStrengthControl.unsetLimbsAttackState();
				timeWalkingInVicinity = 0f;
				subState = 2;
			}
		}
		else if (subState == 2)
		{
			float distance2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			if (distance2D < 1f && sameFloor(motionTarget.transform.position, 0f, 2f))
			{
				subState = 1;
				mode = defaultIdleState;
			}
			else if (distance2D < 5f && sameFloor(motionTarget.transform.position, 0f, 2f))
			{
				timeWalkingInVicinity += Time.deltaTime;
			}
			// Time counts only within 5 units on the same floor, so the walk gives up after 6 s
			// spent near the goal but never while still far away.
			if (timeWalkingInVicinity > 6f)
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	private void idleInit(float crossPhade)
	{
		activityMode = ActivityMode.IDLE;
		legsAnimator.CrossFade("LegsIdle", crossPhade);
		tailAnimator.CrossFade("TailIdle", crossPhade);
		legsAnimator.speed = 1f;
		tailAnimator.speed = 1f;
	}

	private void walkInit(float crossPhade, float walkSpeed)
	{
		activityMode = ActivityMode.WALK;
		legsAnimator.CrossFade("LegsWalk", crossPhade);
		tailAnimator.CrossFade("TailIdle", crossPhade);
		legsAnimator.speed = walkSpeed;
		tailAnimator.speed = walkSpeed;
	}

	private void walkBackwardsInit(float crossPhade, float walkSpeed)
	{
		activityMode = ActivityMode.WALK;
		legsAnimator.CrossFade("LegsWalkBackwards", crossPhade);
		tailAnimator.CrossFade("TailIdle", crossPhade);
		legsAnimator.speed = walkSpeed;
		tailAnimator.speed = walkSpeed;
	}

	private void runInit(float crossPhade, float runSpeed)
	{
		activityMode = ActivityMode.RUN;
		legsAnimator.CrossFade("LegsRun", crossPhade);
		tailAnimator.CrossFade("TailIdle", crossPhade);
		legsAnimator.speed = runSpeed;
		tailAnimator.speed = runSpeed;
	}

	protected override float heightConsideredOffGround()
	{
		// Scales with the props override; for example, a scale of 2 gives 5 units.
		return 2.5f * getPropsOverride().getScale();
	}

	private void setLimbsSpeed(float speed)
	{
		legsAnimator.speed = speed;
		tailAnimator.speed = speed;
	}

	public override void increaseAliveCount()
	{
		aliveCount++;
		PachycephalosaurusAudio.updatePeriodTimes(aliveCount);
	}

	public override void decreaseAliveCount()
	{
		aliveCount--;
		PachycephalosaurusAudio.updatePeriodTimes(aliveCount);
	}

	protected override IJointStrengthControl getJointStrengthControl()
	{
		return jointStrengthControl;
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 1f;
	}

	public override float getPrice()
	{
		return 12f;
	}

	public override int getPrefabIndex()
	{
		return 25;
	}
}
