/*
 * Drives a timid humanoid: per-frame mode handlers step through numbered sub-states, and
 * motionTarget is the single point they steer the body toward. Idle and search modes glance around
 * and switch to FIGHT once the enemy searcher reports an enemy. In FIGHT it backs away, then runs
 * off once the enemy is within 12 units. Forced run and walk modes head for a set target and
 * return to the default idle mode on arrival or timeout. A static counter tracks how many are
 * alive.
 */
using System;
using UnityEngine;

public class CowardColeNew : Humans
{
	public CowardColeNewJointStrengthControl jointStrengthControl;

	public AudioClip scaredSound1;

	public AudioClip scaredSound2;

	public AudioClip scaredSound3;

	public AudioClip scaredSound4;

	public AudioClip scaredSound5;

	public AudioClip scaredSound6;

	public AudioClip scaredSound7;

	/// <summary>
	/// Static, so increaseAliveCount and decreaseAliveCount share one count across every instance.
	/// </summary>
	private static int aliveCount;

	private float timeTillNextHeadMovement;

	private float timeTillNextSearchMove;

	private float timeWalking;

	private float distanceToTarget;

	private float timeWalkingInVicinity;

	protected override void extraStartProcessing()
	{
		// Rigidbody.maxAngularVelocity is in radians per second with a Unity default of 7, so 25
		// lets the spine bodies spin much faster.
		this.upperSpineRigidBody.maxAngularVelocity = 25f;
		this.lowerSpineRigidBody.maxAngularVelocity = 25f;
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		// Balancing forces apply only while both the sideways and front directions pass the 0.2
		// stability check; checkBalance runs every frame either way.
		if (base.isSidewaysDirectionStable(0.2f) && base.isFrontDirectionStable(0.2f))
		{
			this.balancing(40f, 40f, 10f, 7f);
		}
		base.checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
	}

	protected override void processWalking()
	{
		if (base.isSidewaysDirectionStable(0.2f) && base.isFrontDirectionStable(0.2f))
		{
			this.balancing(40f, 40f, 10f, 7f);
			this.direction(25f, 5f);
		}
		base.checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
	}

	protected override void processRunning()
	{
		if (base.isSidewaysDirectionStable(0.2f) && base.isFrontDirectionStable(0.2f))
		{
			this.balancing(40f, 40f, 10f, 7f);
			this.direction(25f, 5f);
			this.applyRunForces(15f, 50f, 3f);
		}
		base.checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
	}

	protected override void processIdleState()
	{
		// Sub-state 1 runs once on entry to set the idle animations; sub-state 2 then only waits
		// for an enemy or a head glance.
		if (this.subState == 1)
		{
			this.idleInit(0.5f);
			this.subState = 2;
		}
		// An enemy aims motionTarget at its closest damage point and switches to FIGHT at
		// sub-state 1.
		if (this.enemySearcher.getClosestEnemy() != null)
		{
			this.motionTarget.transform.position = this.enemySearcher.getClosestDamagePoint().transform.position;
			this.subState = 1;
			this.mode = AIMode.FIGHT;
		}
		// Every 2 to 3 seconds the head fades to one of five poses. The integer Random.Range
		// excludes its upper bound, so 0 to 4 maps to exactly the five clips.
		if (Time.timeSinceLevelLoad > this.timeTillNextHeadMovement)
		{
			this.timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
			int randomInt = UnityEngine.Random.Range(0, 5);
			if (randomInt == 0)
			{
				this.headAnimator.CrossFade("HeadLeft", 0.4f);
			}
			else if (randomInt == 1)
			{
				this.headAnimator.CrossFade("HeadRight", 0.4f);
			}
			else if (randomInt == 2)
			{
				this.headAnimator.CrossFade("HeadIdle", 0.4f);
			}
			else if (randomInt == 3)
			{
				this.headAnimator.CrossFade("HeadLeft2", 0.4f);
			}
			else if (randomInt == 4)
			{
				this.headAnimator.CrossFade("HeadRight2", 0.4f);
			}
		}
	}

	/// <summary>
	/// Search cycles 1, 4, 2, 3, 4. It stands for 0.5 to 3 s, picks a nearby point, and walks until
	/// within 0.5 units or 10 s pass. It then pauses 2 to 4 s and picks again.
	/// </summary>
	protected override void processEnemySearchState()
	{
		if (this.subState == 1)
		{
			this.idleInit(0.5f);
			this.timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.5f, 3f);
			this.subState = 4;
		}
		else if (this.subState == 2)
		{
			// The target adds flattened right and forward vectors, each scaled by 3.5 to 5 and by
			// Util.negOrPos(). Facing +z with lengths 4 and 3.6 and multipliers 1 and -1, the
			// offset is (4, 0, -3.6).
			this.motionTarget.transform.position = this.lowerSpineRigidBody.transform.position + new Vector3(this.lowerSpineRigidBody.transform.right.x, 0f, this.lowerSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(3.5f, 5f) * Util.negOrPos() + new Vector3(this.lowerSpineRigidBody.transform.forward.x, 0f, this.lowerSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(3.5f, 5f) * Util.negOrPos();
			this.walkInit(0.5f, 1.5f);
			this.timeWalking = 0f;
			this.subState = 3;
		}
		else if (this.subState == 3)
		{
			float distance2D = Util.getDistance2D(this.lowerSpineRigidBody.transform.position, this.motionTarget.transform.position);
			this.timeWalking += Time.deltaTime;
			if (distance2D < 0.5f || this.timeWalking > 10f)
			{
				this.idleInit(0.5f);
				this.timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
				this.subState = 4;
			}
		}
		else if (this.subState == 4)
		{
			if (Time.timeSinceLevelLoad > this.timeTillNextSearchMove)
			{
				this.subState = 2;
			}
		}
		// This check follows the sub-state switch, so an enemy found this frame overrides the
		// sub-state just set.
		if (this.enemySearcher.getClosestEnemy() != null)
		{
			this.motionTarget.transform.position = this.enemySearcher.getClosestDamagePoint().transform.position;
			this.subState = 1;
			this.mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > this.timeTillNextHeadMovement)
		{
			this.timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
			int randomInt = UnityEngine.Random.Range(0, 5);
			if (randomInt == 0)
			{
				this.headAnimator.CrossFade("HeadLeft", 0.4f);
			}
			else if (randomInt == 1)
			{
				this.headAnimator.CrossFade("HeadRight", 0.4f);
			}
			else if (randomInt == 2)
			{
				this.headAnimator.CrossFade("HeadIdle", 0.4f);
			}
			else if (randomInt == 3)
			{
				this.headAnimator.CrossFade("HeadLeft2", 0.4f);
			}
			else if (randomInt == 4)
			{
				this.headAnimator.CrossFade("HeadRight2", 0.4f);
			}
		}
	}

	/// <summary>
	/// Distance is full 3D from the lower spine to the enemy. Sub-state 1 waits for stability, then
	/// walks backwards, and sub-state 2 switches to running under 12 units. Sub-state 3 flees.
	/// Beyond 20 units in sub-state 2 or 3 the searcher is reset. With no enemy reported, the mode
	/// falls back to the default idle at sub-state 1.
	/// </summary>
	protected override void processFightState()
	{
		if (this.enemySearcher.getClosestEnemy() != null)
		{
			this.distanceToTarget = Vector3.Distance(this.lowerSpineRigidBody.transform.position, this.enemySearcher.getClosestEnemy().transform.position);
			if (this.subState == 1)
			{
				if (base.isSidewaysDirectionStable(0.2f) && base.isFrontDirectionStable(0.2f))
				{
					this.walkBackwardsInit(0.5f, 1.5f);
					this.headAnimator.CrossFade("HeadIdle", 0.3f);
					this.subState = 2;
				}
			}
			else if (this.subState == 2)
			{
				this.motionTarget.transform.position = this.enemySearcher.getClosestEnemy().transform.position;
				if (this.distanceToTarget < 12f)
				{
					this.runInit(0.5f, 3f);
					this.playScaredSound();
					this.subState = 3;
				}
				if (this.distanceToTarget > 20f)
				{
					this.enemySearcher.reset();
				}
			}
			else if (this.subState == 3)
			{
				// The flee point is recomputed every frame, 25 units from the body, straight away
				// from the enemy on a flattened vector. With the body at the origin and the enemy
				// at (3, 1, 4), away is (-3, 0, -4), which normalizes to (-0.6, 0, -0.8) and gives
				// a target of (-15, 0, -20).
				Vector3 awayDirection = this.lowerSpineRigidBody.transform.position - this.enemySearcher.getClosestEnemy().transform.position;
				awayDirection = new Vector3(awayDirection.x, 0f, awayDirection.z);
				this.motionTarget.transform.position = this.lowerSpineRigidBody.transform.position + Vector3.Normalize(awayDirection) * 25f;
				if (this.distanceToTarget > 20f)
				{
					this.enemySearcher.reset();
				}
			}
		}
		else
		{
			this.subState = 1;
			this.mode = this.defaultIdleState;
		}
	}

	protected override void processEscape()
	{
	}

	protected override void processAttacking()
	{
	}

	/// <summary>
	/// Runs once stable, then switches to walking within 2 units when sameFloor passes. It returns
	/// to the default idle at sub-state 1 once within 0.5 units on the same floor or after 5 s of
	/// walking. Enemies are not checked in this mode.
	/// </summary>
	protected override void processForcedRunToDestinationState()
	{
		if (this.subState == 1)
		{
			if (base.isSidewaysDirectionStable(0.2f) && base.isFrontDirectionStable(0.2f))
			{
				this.headAnimator.CrossFade("HeadIdle", 0.3f);
				this.runInit(0.5f, 3f);
				this.subState = 2;
			}
		}
		else if (this.subState == 2)
		{
			float distance2D = Util.getDistance2D(this.lowerSpineRigidBody.transform.position, this.motionTarget.transform.position);
			if (distance2D < 2f && base.sameFloor(this.motionTarget.transform.position, 0f, 2f))
			{
				this.walkInit(0.5f, 1.5f);
				this.timeWalking = 0f;
				this.subState = 3;
			}
		}
		else if (this.subState == 3)
		{
			float distance2D = Util.getDistance2D(this.lowerSpineRigidBody.transform.position, this.motionTarget.transform.position);
			this.timeWalking += Time.deltaTime;
			if ((distance2D < 0.5f && base.sameFloor(this.motionTarget.transform.position, 0f, 2f)) || this.timeWalking > 5f)
			{
				this.subState = 1;
				this.mode = this.defaultIdleState;
			}
		}
	}

	/// <summary>
	/// Walks until within 0.5 units on the same floor. The 6 s timeout counts only frames spent
	/// within 5 units on the same floor, so a walk that stays farther away has no time limit here.
	/// </summary>
	protected override void processForcedWalkToDestinationState()
	{
		if (this.subState == 1)
		{
			if (base.isSidewaysDirectionStable(0.2f) && base.isFrontDirectionStable(0.2f))
			{
				this.headAnimator.CrossFade("HeadIdle", 0.3f);
				this.walkInit(0.5f, 1.5f);
				this.timeWalkingInVicinity = 0f;
				this.subState = 2;
			}
		}
		else if (this.subState == 2)
		{
			float distance2D = Util.getDistance2D(this.lowerSpineRigidBody.transform.position, this.motionTarget.transform.position);
			if (distance2D < 0.5f && base.sameFloor(this.motionTarget.transform.position, 0f, 2f))
			{
				this.subState = 1;
				this.mode = this.defaultIdleState;
			}
			else if (distance2D < 5f && base.sameFloor(this.motionTarget.transform.position, 0f, 2f))
			{
				this.timeWalkingInVicinity += Time.deltaTime;
			}
			if (this.timeWalkingInVicinity > 6f)
			{
				this.subState = 1;
				this.mode = this.defaultIdleState;
			}
		}
	}

	/// <summary>
	/// Each init helper sets activityMode, cross-fades legs and arms with crossPhade as the
	/// normalized transition, and sets both animators' speed; idle always resets the speed to 1.
	/// </summary>
	private void idleInit(float crossPhade)
	{
		this.activityMode = ActivityMode.IDLE;
		this.legsAnimator.CrossFade("LegsIdle", crossPhade);
		this.armsAnimator.CrossFade("ArmsIdle", crossPhade);
		this.legsAnimator.speed = 1f;
		this.armsAnimator.speed = 1f;
	}

	private void walkInit(float crossPhade, float walkSpeed)
	{
		this.activityMode = ActivityMode.WALK;
		this.legsAnimator.CrossFade("LegsWalk", crossPhade);
		this.armsAnimator.CrossFade("ArmsWalk", crossPhade);
		this.legsAnimator.speed = walkSpeed;
		this.armsAnimator.speed = walkSpeed;
	}

	private void walkBackwardsInit(float crossPhade, float walkSpeed)
	{
		this.activityMode = ActivityMode.WALK;
		this.legsAnimator.CrossFade("LegsWalkBackwards", crossPhade);
		this.armsAnimator.CrossFade("ArmsIdle", crossPhade);
		this.legsAnimator.speed = walkSpeed;
		this.armsAnimator.speed = walkSpeed;
	}

	private void runInit(float crossPhade, float runSpeed)
	{
		this.activityMode = ActivityMode.RUN;
		this.legsAnimator.CrossFade("LegsRun", crossPhade);
		this.armsAnimator.CrossFade("ArmsRun", crossPhade);
		this.legsAnimator.speed = runSpeed;
		this.armsAnimator.speed = runSpeed;
	}

	private void playScaredSound()
	{
		// Random.Range(0, 7) yields 0 to 6, one value per scared clip. Each clip is queued at the
		// lower spine position with 0.2 as the third AudioJob argument.
		int randomInt = UnityEngine.Random.Range(0, 7);
		if (randomInt == 0)
		{
			AudioManager.addAudioJob(new AudioJob(this.scaredSound1, this.lowerSpineRigidBody.transform.position, 0.2f));
		}
		else if (randomInt == 1)
		{
			AudioManager.addAudioJob(new AudioJob(this.scaredSound2, this.lowerSpineRigidBody.transform.position, 0.2f));
		}
		else if (randomInt == 2)
		{
			AudioManager.addAudioJob(new AudioJob(this.scaredSound3, this.lowerSpineRigidBody.transform.position, 0.2f));
		}
		else if (randomInt == 3)
		{
			AudioManager.addAudioJob(new AudioJob(this.scaredSound4, this.lowerSpineRigidBody.transform.position, 0.2f));
		}
		else if (randomInt == 4)
		{
			AudioManager.addAudioJob(new AudioJob(this.scaredSound5, this.lowerSpineRigidBody.transform.position, 0.2f));
		}
		else if (randomInt == 5)
		{
			AudioManager.addAudioJob(new AudioJob(this.scaredSound6, this.lowerSpineRigidBody.transform.position, 0.2f));
		}
		else if (randomInt == 6)
		{
			AudioManager.addAudioJob(new AudioJob(this.scaredSound7, this.lowerSpineRigidBody.transform.position, 0.2f));
		}
	}

	/// <summary>
	/// Scales with the creature's props scale; a scale of 0.5 gives 1.
	/// </summary>
	protected override float heightConsideredOffGround()
	{
		return 2f * base.getPropsOverride().getScale();
	}

	private void setLimbsSpeed(float speed)
	{
		this.legsAnimator.speed = speed;
		this.armsAnimator.speed = speed;
	}

	public override void increaseAliveCount()
	{
		CowardColeNew.aliveCount++;
	}

	public override void decreaseAliveCount()
	{
		CowardColeNew.aliveCount--;
	}

	protected override IJointStrengthControl getJointStrengthControl()
	{
		return this.jointStrengthControl;
	}

	public override float getPrice()
	{
		return 0.5f;
	}

	public override int getPrefabIndex()
	{
		return 30;
	}
}
