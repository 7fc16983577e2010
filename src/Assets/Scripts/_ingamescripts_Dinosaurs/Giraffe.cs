/*
 * Runs a physics-driven giraffe's AI. Each mode handler (idle, enemy search, fight, forced run,
 * forced walk) is a small state machine keyed on the inherited subState, and it resets subState to
 * 1 before it switches mode. The mode handlers pick an activity through idleInit, walkInit,
 * runInit or attackInit, which set activityMode and crossfade the legs and arms animators. The
 * activity handlers then apply balancing, steering and run forces, whose strength rises from
 * idling to attacking. motionTarget is the goal position that the search, fight and forced-move
 * handlers write or read, and a static alive count scales the shared giraffe audio timing.
 */
using UnityEngine;

public class Giraffe : Dinosaur
{
	public GiraffeAudio animAudio;

	public GiraffeJointStrengthControl jointStrengthControl;

	/// <summary>
	/// Shared by every giraffe instance; each change is passed straight on to
	/// GiraffeAudio.updatePeriodTimes.
	/// </summary>
	private static int aliveCount = 0;

	/// <summary>
	/// Absolute Time.timeSinceLevelLoad deadline for the next random head clip; it starts at 0, so
	/// the first check fires at once.
	/// </summary>
	private float timeTillNextHeadMovement;

	/// <summary>
	/// Deadline, in level time, after which the search state picks a new random walk target.
	/// </summary>
	private float timeTillNextSearchMove;

	/// <summary>
	/// Seconds spent in the current walk, used as a give-up timer by the search and forced-run
	/// states.
	/// </summary>
	private float timeWalking;

	private float distanceToTarget;

	private float nextTimeToChangeHeadHit;

	private float timeWalkingInVicinity;

	protected override void extraStartProcessing()
	{
		backSpineRigidBody.maxAngularVelocity = 15f;
		frontSpineRigidBody.maxAngularVelocity = 15f;
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		// Balancing only runs while both stability checks pass, but checkBalance runs on every
		// call either way.
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(1500f, 2000f, 7f, 7f);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000f, 5f);
	}

	protected override void processWalking()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(2000f, 2500f, 7f, 7f);
			direction(1400f, 2.5f);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000f, 5f);
	}

	protected override void processRunning()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(3000f, 3500f, 10f, 10f);
			direction(3500f, 5f);
			// Running is the only activity that also calls applyRunForces.
			applyRunForces(500f, 800f, 5f);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000f, 5f);
	}

	protected override void processAttacking()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(3000f, 3500f, 10f, 10f);
			direction(4000f, 7f);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000f, 5f);
	}

	protected override void processIdleState()
	{
		// subState 1 enters idle once and then parks at 2, so the animators are not re-crossfaded
		// on every call.
		switch (subState)
		{
		case 1:
			idleInit(0.5f);
			subState = 2;
			break;
		}
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
			// The integer Random.Range excludes its maximum, so this gives 0 to 4 and picks each
			// of the five head clips with equal chance.
			int headMotion = Random.Range(0, 5);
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
		// Search cycle: 1 goes idle and waits 1 to 3 s, 2 picks a random target, 3 walks to it, 4
		// waits 4 to 7 s and then returns to 2.
		if (subState == 1)
		{
			idleInit(0.5f);
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
			subState = 4;
		}
		else if (subState == 2)
		{
			// Right and forward are flattened to the ground plane without renormalizing, so a
			// tilted body gets a shorter offset. Each axis is scaled by 4.5 to 8 and by
			// Util.negOrPos().
			motionTarget.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * Random.Range(4.5f, 8f) * Util.negOrPos() + new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) * Random.Range(4.5f, 8f) * Util.negOrPos();
			walkInit(0.5f, 1.3f);
			timeWalking = 0f;
			subState = 3;
		}
		else if (subState == 3)
		{
			float distance2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.position);
			timeWalking += Time.deltaTime;
			// The 10 s cap ends the walk even if the target is never reached within 1 unit.
			if (distance2D < 1f || timeWalking > 10f)
			{
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(4f, 7f);
				subState = 4;
			}
		}
		else if (subState == 4)
		{
			if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
			{
				subState = 2;
			}
		}
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
			int headMotion = Random.Range(0, 5);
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
			motionTarget.position = enemySearcher.getClosestDamagePoint().transform.position;
			// Only the horizontal distance is measured; the height difference is left to
			// sameFloor.
			distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.position);
			if (subState == 1)
			{
				runInit(0.5f, 2.5f);
				headAnimator.CrossFade("HeadIdle", 0.5f);
				subState = 2;
			}
			else if (subState == 2)
			{
				// Attack starts under 5 units but ends only above 6 (see below). At 5.5 units an
				// ongoing attack goes on, while a chase does not turn into an attack, so the state
				// does not flicker at the edge.
				if (distanceToTarget < 5f && sameFloor(motionTarget.transform.position, 5f, 5f))
				{
					attackInit(0.5f);
					subState = 3;
				}
			}
			else if (subState == 3)
			{
				// A target more than 1 unit above the back spine makes the head swap between
				// HeadHit1 and HeadHit2 every 2 to 4 s. Otherwise the head is sent back to
				// HeadIdle.
				if (motionTarget.position.y > backSpineRigidBody.transform.position.y + 1f)
				{
					if (Time.timeSinceLevelLoad > nextTimeToChangeHeadHit)
					{
						nextTimeToChangeHeadHit = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
						if (headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadHit1"))
						{
							headAnimator.CrossFade("HeadHit2", 0.2f);
						}
						else
						{
							headAnimator.CrossFade("HeadHit1", 0.2f);
						}
					}
				}
				else if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadIdle"))
				{
					headAnimator.CrossFade("HeadIdle", 0.2f);
				}
				if (distanceToTarget > 6f || !sameFloor(motionTarget.transform.position, 5f, 5f))
				{
					// Returning to subState 1 re-runs runInit so the giraffe chases again.
					subState = 1;
				}
			}
			// Attack sounds are processed on every fight call that has an enemy, whatever the
			// subState.
			animAudio.processAttackSounds();
		}
		else
		{
			// With no enemy left, subState is reset so the default idle state starts from its own
			// init step.
			subState = 1;
			mode = defaultIdleState;
		}
	}

	protected override void processForcedRunToDestinationState()
	{
		// Waits for stability, then runs. Within 4 units on the same floor it switches to a walk,
		// and it finishes within 1 unit or after 5 s of walking.
		if (subState == 1)
		{
			if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
			{
				headAnimator.CrossFade("HeadIdle", 0.3f);
				runInit(0.5f, 2.5f);
				subState = 2;
			}
		}
		else if (subState == 2)
		{
			if (Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 4f && sameFloor(motionTarget.transform.position, -1f, 5f))
			{
				walkInit(0.5f, 1.3f);
				timeWalking = 0f;
				subState = 3;
			}
		}
		else if (subState == 3)
		{
			float distance2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			if ((distance2D < 1f && sameFloor(motionTarget.transform.position, -1f, 5f)) || timeWalking > 5f)
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	protected override void processForcedWalkToDestinationState()
	{
		// There is no time limit until the giraffe is within 6 units on the same floor; from then
		// on 6 s of accumulated vicinity time ends the move, even if it never gets within 1 unit.
		if (subState == 1)
		{
			if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
			{
				headAnimator.CrossFade("HeadIdle", 0.3f);
				walkInit(0.5f, 1.3f);
				timeWalkingInVicinity = 0f;
				subState = 2;
			}
		}
		else if (subState == 2)
		{
			float distance2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			if (distance2D < 1f && sameFloor(motionTarget.transform.position, -1f, 5f))
			{
				subState = 1;
				mode = defaultIdleState;
			}
			else if (distance2D < 6f && sameFloor(motionTarget.transform.position, -1f, 5f))
			{
				timeWalkingInVicinity += Time.deltaTime;
			}
			if (timeWalkingInVicinity > 6f)
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	/// <summary>
	/// crossPhade is the crossfade duration, used for both animators.
	/// </summary>
	private void idleInit(float crossPhade)
	{
		activityMode = ActivityMode.IDLE;
		legsAnimator.CrossFade("BackIdle", crossPhade);
		armsAnimator.CrossFade("FrontIdle", crossPhade);
		legsAnimator.speed = 1f;
		armsAnimator.speed = 1f;
	}

	private void walkInit(float crossPhade, float walkSpeed)
	{
		activityMode = ActivityMode.WALK;
		legsAnimator.CrossFade("BackWalk", crossPhade);
		armsAnimator.CrossFade("FrontWalk", crossPhade);
		legsAnimator.speed = walkSpeed;
		armsAnimator.speed = walkSpeed;
	}

	private void runInit(float crossPhade, float runSpeed)
	{
		activityMode = ActivityMode.RUN;
		legsAnimator.CrossFade("BackRun", crossPhade);
		armsAnimator.CrossFade("FrontRun", crossPhade);
		legsAnimator.speed = runSpeed;
		armsAnimator.speed = runSpeed;
	}

	/// <summary>
	/// The hind legs keep the walk clip at 1.5x speed while the front plays FrontAttack at 3x.
	/// </summary>
	private void attackInit(float crossPhade)
	{
		activityMode = ActivityMode.ATTACK;
		legsAnimator.CrossFade("BackWalk", crossPhade);
		armsAnimator.CrossFade("FrontAttack", crossPhade);
		legsAnimator.speed = 1.5f;
		armsAnimator.speed = 3f;
	}

	protected override float heightConsideredOffGround()
	{
		// Scales with the props scale; for example, a scale of 2 gives 10.
		return 5f * getPropsOverride().getScale();
	}

	public override void increaseAliveCount()
	{
		aliveCount++;
		GiraffeAudio.updatePeriodTimes(aliveCount);
	}

	public override void decreaseAliveCount()
	{
		aliveCount--;
		GiraffeAudio.updatePeriodTimes(aliveCount);
	}

	protected override IJointStrengthControl getJointStrengthControl()
	{
		return jointStrengthControl;
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 2.5f;
	}

	public override float getPrice()
	{
		return 35f;
	}

	public override int getPrefabIndex()
	{
		return 59;
	}
}
