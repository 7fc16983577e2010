/*
 * Controls a Machimosaurus ragdoll through the base class's AI modes. Each mode handler (idle,
 * enemy search, fight, forced run, forced walk) is a subState machine. It chooses an activity
 * through idleInit, walkInit or runInit, which set activityMode and the animator clips.
 * processIdling, processWalking and processRunning apply balance, direction and run forces plus a
 * roll correction. In fight mode it runs beside the enemy's closest damage point and lunges with
 * random head attacks. When the jaw ClawHook pierces, it shakes until the bite lets go.
 */
using UnityEngine;

public class Machimosaurus : Dinosaur
{
	public MachimosaurusJointStrengthControl jointStrengthControl;

	public ClawHook jawBite;

	public Transform enemyDirection;

	public Transform headPullPos1;

	public Transform headPullPos2;

	public AudioClip attackSound1;

	public AudioClip attackSound2;

	public AudioClip attackSound3;

	/// <summary>
	/// Shared by every instance and changed only through increaseAliveCount and decreaseAliveCount.
	/// </summary>
	private static int aliveCount;

	private float timeTillNextSearchMove;

	private float timeWalking;

	private float timeTillNextJump;

	private float timeForJumpForce;

	private Vector3 pointOfAttack;

	private float timeInState;

	private float timeWalkingInVicinity;

	protected override void extraStartProcessing()
	{
		// Unity measures this cap in radians per second.
		backSpineRigidBody.maxAngularVelocity = 45f;
		frontSpineRigidBody.maxAngularVelocity = 45f;
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		// Drive forces apply only while both spine directions are stable. The roll correction runs
		// regardless, so a tipped body can recover.
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(2000f, 2000f, 5f, 5f);
		}
		restoreSideBalance();
	}

	protected override void processWalking()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(2000f, 2000f, 5f, 5f);
			direction(4000f, 3f);
			applyRunForces(1000f, 800f, 3f);
		}
		restoreSideBalance();
	}

	protected override void processRunning()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(3000f, 3000f, 7f, 7f);
			direction(7000f, 6f);
			applyRunForces(3000f, 800f, 6f);
		}
		restoreSideBalance();
	}

	protected override void processAttacking()
	{
	}

	/// <summary>
	/// Rolls the front spine toward upright. If the back spine is upside down (up.y &lt; 0), it
	/// always pushes 6000 against the side whose right axis points up. Otherwise it acts only when
	/// right.y passes ±0.8, and smaller rolls are left alone.
	/// </summary>
	private void restoreSideBalance()
	{
		if (((Component)backSpineRigidBody).transform.up.y < 0f)
		{
			if (((Component)frontSpineRigidBody).transform.right.y > 0f)
			{
				frontSpineRigidBody.AddRelativeTorque(0f, 0f, -6000f);
			}
			else
			{
				frontSpineRigidBody.AddRelativeTorque(0f, 0f, 6000f);
			}
		}
		else if (((Component)frontSpineRigidBody).transform.right.y > 0.8f)
		{
			frontSpineRigidBody.AddRelativeTorque(0f, 0f, -6000f);
		}
		else if (((Component)frontSpineRigidBody).transform.right.y < -0.8f)
		{
			frontSpineRigidBody.AddRelativeTorque(0f, 0f, 6000f);
		}
	}

	protected override void processIdleState()
	{
		// subState 1 is each mode's one-time entry step; it starts the matching animation and
		// moves on.
		if (subState == 1)
		{
			idleInit(0.5f);
			subState = 2;
		}
		// Resetting subState to 1 makes FIGHT start at its entry step.
		if ((Object)enemySearcher.getClosestEnemy() != (Object)null)
		{
			subState = 1;
			mode = AIMode.FIGHT;
		}
	}

	/// <summary>
	/// Cycles pause and wander. subState 4 waits 2 to 4 seconds at first and 6 to 9 seconds between
	/// walks. subState 2 picks a target, and subState 3 walks until the animal is within 1 or 10
	/// seconds pass.
	/// </summary>
	protected override void processEnemySearchState()
	{
		if (subState == 1)
		{
			idleInit(0.5f);
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
			subState = 4;
		}
		else if (subState == 2)
		{
			((Component)motionTarget).transform.position = ((Component)backSpineRigidBody).transform.position + new Vector3(((Component)backSpineRigidBody).transform.right.x, 0f, ((Component)backSpineRigidBody).transform.right.z) * Random.Range(8f, 11f) * Util.negOrPos() + new Vector3(((Component)backSpineRigidBody).transform.forward.x, 0f, ((Component)backSpineRigidBody).transform.forward.z) * Random.Range(8f, 11f) * Util.negOrPos();
			// The target just set is 8 to 11 along the flattened right axis and 8 to 11 along the
			// flattened forward axis, each with a random sign. That puts it in one of four
			// diagonal quadrants, at most about 16 away.
			walkInit(0.5f, 2f);
			timeWalking = 0f;
			subState = 3;
		}
		else if (subState == 3)
		{
			float distance2D = Util.getDistance2D(((Component)backSpineRigidBody).transform.position, ((Component)motionTarget).transform.position);
			timeWalking += Time.deltaTime;
			if (distance2D < 1f || timeWalking > 10f)
			{
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(6f, 9f);
				subState = 4;
			}
		}
		else if (subState == 4 && Time.timeSinceLevelLoad > timeTillNextSearchMove)
		{
			subState = 2;
		}
		// Checked after the subState step, so an enemy overrides whatever the search did that
		// call.
		if ((Object)enemySearcher.getClosestEnemy() != (Object)null)
		{
			subState = 1;
			mode = AIMode.FIGHT;
		}
	}

	/// <summary>
	/// subState 1 starts running, and 2 runs until the head is within 4 of the attack point.
	/// subState 3 lunges every 1.5 to 2 seconds and falls back to 1 beyond 5. subState 1000 shakes
	/// while the jaw pierces.
	/// </summary>
	protected override void processFightState()
	{
		if ((Object)enemySearcher.getClosestEnemy() != (Object)null)
		{
			// enemyDirection faces along the enemy's forward, so the motion target is 2.5 to the
			// enemy's right of its damage point rather than on it.
			enemyDirection.forward = enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection();
			pointOfAttack = enemySearcher.getClosestDamagePoint().transform.position;
			((Component)motionTarget).transform.position = pointOfAttack + enemyDirection.right * 2.5f;
			float headToTargetDistance = Vector3.Distance(((Component)headRigidBody).transform.position, pointOfAttack);
			if (subState == 1)
			{
				runInit(0.5f, 4f);
				subState = 2;
			}
			else if (subState == 2)
			{
				if (headToTargetDistance < 4f)
				{
					subState = 3;
				}
			}
			else if (subState == 3)
			{
				// timeTillNextJump starts at 0, so the first lunge comes at once.
				if (Time.timeSinceLevelLoad > timeTillNextJump)
				{
					timeTillNextJump = Time.timeSinceLevelLoad + Random.Range(1.5f, 2f);
					// The head is pulled for 0.3 seconds after each attack starts.
					timeForJumpForce = Time.timeSinceLevelLoad + 0.3f;
					// The integer Random.Range excludes its maximum, so one of the three
					// animations is picked evenly.
					int headAttack = Random.Range(0, 3);
					if (headAttack == 0)
					{
						headAnimator.Play("HeadAttackStraight");
					}
					else if (headAttack == 1)
					{
						headAnimator.Play("HeadAttackLeftTilt");
					}
					else if (headAttack == 2)
					{
						headAnimator.Play("HeadAttackRightTilt");
					}
					playAttackSound();
				}
				if (timeForJumpForce > Time.timeSinceLevelLoad)
				{
					// The pull of 20000 toward the attack point acts at the midpoint of the two
					// head pull points.
					headRigidBody.AddForceAtPosition(Vector3.Normalize(pointOfAttack - headRigidBody.position) * 20000f, (headPullPos1.position + headPullPos2.position) / 2f);
				}
				// Entering at 4 and leaving at 5 keeps the lunge subState from flipping at the
				// boundary.
				if (headToTargetDistance > 5f)
				{
					subState = 1;
				}
			}
			else if (subState == 1000)
			{
				bodyShake();
				if (!jawBite.isPiercing())
				{
					// After the bite lets go, there is a 1 to 1.5 second wait before the next
					// lunge, and subState 1 restarts the run.
					timeTillNextJump = Time.timeSinceLevelLoad + Random.Range(1f, 1.5f);
					subState = 1;
				}
			}
			// Checked in every subState, so a bite during running or lunging switches to shaking
			// at once; timeInState restarts the shake cycle.
			if (subState != 1000 && jawBite.isPiercing())
			{
				idleInit(0.5f);
				timeInState = 0f;
				subState = 1000;
			}
		}
		else
		{
			subState = 1;
			mode = defaultIdleState;
		}
	}

	/// <summary>
	/// Presses the head down and twists the back spine on a one-second cycle. It applies +80000 yaw
	/// torque in the first quarter, -80000 in the third, and none otherwise. Example: timeInState
	/// 2.6 gives 0.6, which is the negative twist.
	/// </summary>
	private void bodyShake()
	{
		timeInState += Time.deltaTime;
		headRigidBody.AddForce(Vector3.down * 10000f);
		if (timeInState % 1f < 0.25f)
		{
			backSpineRigidBody.AddTorque(new Vector3(0f, 80000f, 0f));
		}
		else if (timeInState % 1f > 0.5f && timeInState % 1f < 0.75f)
		{
			backSpineRigidBody.AddTorque(new Vector3(0f, -80000f, 0f));
		}
	}

	/// <summary>
	/// Waits for a stable stance and then runs. Within 3 on the same floor it switches to walking,
	/// and it finishes within 1 on the same floor or after 5 seconds of walking.
	/// </summary>
	protected override void processForcedRunToDestinationState()
	{
		if (subState == 1)
		{
			if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
			{
				runInit(0.5f, 4f);
				subState = 2;
			}
		}
		else if (subState == 2)
		{
			if (Util.getDistance2D(((Component)backSpineRigidBody).transform.position, ((Component)motionTarget).transform.position) < 3f && sameFloor(((Component)motionTarget).transform.position, 0f, 1.5f))
			{
				walkInit(0.5f, 2f);
				timeWalking = 0f;
				subState = 3;
			}
		}
		else if (subState == 3)
		{
			float distance2D = Util.getDistance2D(((Component)backSpineRigidBody).transform.position, ((Component)motionTarget).transform.position);
			timeWalking += Time.deltaTime;
			if ((distance2D < 1f && sameFloor(((Component)motionTarget).transform.position, 0f, 1.5f)) || timeWalking > 5f)
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	/// <summary>
	/// Ends within 1 on the same floor, or after 6 seconds spent within 6 on the same floor.
	/// Outside that vicinity the timer does not advance, so there is no time limit there.
	/// </summary>
	protected override void processForcedWalkToDestinationState()
	{
		if (subState == 1)
		{
			if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
			{
				walkInit(0.5f, 2f);
				timeWalkingInVicinity = 0f;
				subState = 2;
			}
		}
		else
		{
			if (subState != 2)
			{
				return;
			}
			float distance2D = Util.getDistance2D(((Component)backSpineRigidBody).transform.position, ((Component)motionTarget).transform.position);
			if (distance2D < 1f && sameFloor(((Component)motionTarget).transform.position, 0f, 1.5f))
			{
				subState = 1;
				mode = defaultIdleState;
			}
			else if (distance2D < 6f && sameFloor(((Component)motionTarget).transform.position, 0f, 1.5f))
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

	private void idleInit(float crossPhade)
	{
		activityMode = ActivityMode.IDLE;
		legsAnimator.CrossFade("BackIdle", crossPhade);
		armsAnimator.CrossFade("FrontIdle", crossPhade);
		headAnimator.CrossFade("HeadIdle", crossPhade);
		legsAnimator.speed = 1f;
		armsAnimator.speed = 1f;
	}

	private void walkInit(float crossPhade, float walkSpeed)
	{
		activityMode = ActivityMode.WALK;
		legsAnimator.CrossFade("BackWalk", crossPhade);
		armsAnimator.CrossFade("FrontWalk", crossPhade);
		headAnimator.CrossFade("HeadIdle", crossPhade);
		legsAnimator.speed = walkSpeed;
		armsAnimator.speed = walkSpeed;
	}

	/// <summary>
	/// Uses the walk clips and differs from walkInit only in activityMode and animator speed.
	/// </summary>
	private void runInit(float crossPhade, float runSpeed)
	{
		activityMode = ActivityMode.RUN;
		legsAnimator.CrossFade("BackWalk", crossPhade);
		armsAnimator.CrossFade("FrontWalk", crossPhade);
		headAnimator.CrossFade("HeadIdle", crossPhade);
		legsAnimator.speed = runSpeed;
		armsAnimator.speed = runSpeed;
	}

	public void playAttackSound()
	{
		// The integer Random.Range excludes its maximum, so each of the three clips is equally
		// likely.
		int randomSound = Random.Range(0, 3);
		if (randomSound == 0)
		{
			AudioManager.addAudioJob(new AudioJob(attackSound1, ((Component)this).transform.position, 0.5f, 0.7f));
		}
		else if (randomSound == 1)
		{
			AudioManager.addAudioJob(new AudioJob(attackSound2, ((Component)this).transform.position, 0.5f, 0.7f));
		}
		else if (randomSound == 2)
		{
			AudioManager.addAudioJob(new AudioJob(attackSound3, ((Component)this).transform.position, 0.5f, 0.7f));
		}
	}

	protected override float heightConsideredOffGround()
	{
		// Scales with size: 6 at scale 1, 9 at scale 1.5.
		return 6f * getPropsOverride().getScale();
	}

	public override void increaseAliveCount()
	{
		aliveCount++;
	}

	public override void decreaseAliveCount()
	{
		aliveCount--;
	}

	protected override IJointStrengthControl getJointStrengthControl()
	{
		return jointStrengthControl;
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 3.5f;
	}

	public override float getPrice()
	{
		return 100f;
	}

	public override int getPrefabIndex()
	{
		return 39;
	}
}
