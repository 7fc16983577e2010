/*
 * Drives a physics-based spider through AI modes by stepping a subState counter each frame, while
 * the per-activity process hooks push its head rigidbody around. The state methods (idle, search,
 * fight, forced run and forced walk) set motionTarget and call one of the Init helpers. Each
 * helper switches activityMode, head drag and all three animators together, which decides whether
 * processIdling, processWalking or processRunning applies balancing, steering and motion forces.
 * In fight mode the spider runs at the closest enemy damage point and lunges when the
 * VenomInjector is ready. It then holds an attack pose for as long as the injector reports
 * piercing. restoreSideBalance runs after every motion hook to push the body back upright.
 */
using UnityEngine;

public class SaberToothedSpider : Snakes
{
	public SaberToothedSpiderJointStrengthControl jointStrengthControl;
	public Rigidbody fangsRigidBody;
	public Transform pullPosition;

	public AudioClip attackSound1;
	public AudioClip attackSound2;
	public AudioClip attackSound3;

	public Animator fangsAnimator;
	public Animator legAnimator;
	public Animator assAnimator;

	public VenomInjector venomInjector;

	// internal use
	private static int aliveCount = 0;
	/// <summary>
	/// Absolute level time (Time.timeSinceLevelLoad) at which the current search pause ends.
	/// </summary>
	private float timeTillNextSearchMove;
	/// <summary>
	/// Seconds spent on the current search walk; the walk is abandoned after 10.
	/// </summary>
	private float timeWalking;
	/// <summary>
	/// Timer for fight subStates 3 and 4, reset to zero on entering each of them.
	/// </summary>
	private float timeInState;
	private float distanceToTarget;
	//End internals

	protected override void extraStartProcessing()
	{
		// Limits head spin to 15 rad/s, which Unity applies in place of its default angular
		// velocity limit.
		headRigidBody.maxAngularVelocity = 15f;
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		// Balancing runs only while the front and sideways directions are both stable within 0.3;
		// otherwise only restoreSideBalance acts, so a tipped spider rights itself first.
		if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
		{
			balancing(500f, 400f, 5f, 5f);
		}
		restoreSideBalance();
	}

	protected override void processWalking()
	{
		if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
		{
			balancing(500f, 400f, 5f, 5f);
			direction(1000f, 5f);
			applyMotionForces(600f, 300f, 1.25f);
		}
		restoreSideBalance();
	}

	protected override void processRunning()
	{
		if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
		{
			balancing(500f, 400f, 5f, 5f);
			// Running uses stronger steering (1500, 9) and motion forces (1500, 900, 5) than
			// walking's (1000, 5) and (600, 300, 1.25).
			direction(1500f, 9f);
			applyMotionForces(1500f, 900f, 5);
		}
		restoreSideBalance();
	}

	protected override void processAttacking()
	{
	}

	/// <summary>
	/// When upside down (up.y below 0) the head gets a 250 lift and a 2000 roll torque whose sign
	/// follows which side is higher, then returns early. Otherwise torque is applied only past
	/// right.y of ±0.8, about a 53 degree roll, and it is always opposite to the tilt.
	/// </summary>
	private void restoreSideBalance()
	{
		if (headRigidBody.transform.up.y < 0f)
		{
			headRigidBody.AddForce(Vector3.up * 250f);
			if (headRigidBody.transform.right.y > 0f)
			{
				headRigidBody.AddRelativeTorque(0f, 0f, -2000f);
			}
			else
			{
				headRigidBody.AddRelativeTorque(0f, 0f, 2000f);
			}
			return;
		}
		if (headRigidBody.transform.right.y > 0.8f)
		{
			headRigidBody.AddRelativeTorque(0f, 0f, -2000f);
		}
		else if (headRigidBody.transform.right.y < -0.8f)
		{
			headRigidBody.AddRelativeTorque(0f, 0f, 2000f);
		}
	}

	/// <summary>
	/// subState 1 sets the idle pose once and subState 2 just waits; any enemy switches to FIGHT
	/// with subState 1, so the fight starts with runInit.
	/// </summary>
	protected override void processIdleState()
	{
		//Processing process
		if (subState == 1)
		{
			idleInit(0.5f);
			subState = 2;
		}

		//Transition process
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
	}

	/// <summary>
	/// Cycle: subState 1 goes idle and pauses 1–3 s (subState 4), then subState 2 picks a point and
	/// walks (subState 3), then pauses 3–4.5 s (subState 4), and repeats from subState 2.
	/// </summary>
	protected override void processEnemySearchState()
	{
		//Processing process
		if (subState == 1)
		{
			idleInit(0.5f);
			timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
			subState = 4;
		}
		else if (subState == 2)
		{
			// The target is offset 3–6 units along the flattened right axis and 3–6 along forward,
			// each with a random sign; for example, right 4 and forward -5 give a point about 6.4
			// units away.
			motionTarget.transform.position = headRigidBody.transform.position + new Vector3(headRigidBody.transform.right.x, 0f, headRigidBody.transform.right.z) * UnityEngine.Random.Range(3f, 6f) * Util.negOrPos() + new Vector3(headRigidBody.transform.forward.x, 0f, headRigidBody.transform.forward.z) * UnityEngine.Random.Range(3f, 6f) * Util.negOrPos();
			walkInit(0.3f, 2f);
			timeWalking = 0f;
			subState = 3;
		}
		else if (subState == 3)
		{
			float distanceToTarget = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// The walk ends when within 1 unit on the 2D plane, or after 10 s if the point can't
			// be reached.
			if (distanceToTarget < 1f || timeWalking > 10f)
			{
				timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 4.5f);
				idleInit(0.5f);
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

		//Check if should switch to fight mode
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
	}

	/// <summary>
	/// Each frame the target follows the closest enemy's damage point, then the subState step runs,
	/// then the pierce check.
	/// </summary>
	protected override void processFightState()
	{
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			//Processing process
			if (subState == 1)
			{
				runInit(0.3f, 7.7f);
				fangsAnimator.CrossFade("FangsAttack2", 0.5f);
				subState = 2;
			}
			else if (subState == 2)
			{
				// The lunge waits for all of these: fangs within 6 units in 2D, the target on the
				// same floor, venom reloaded and the body stable.
				if (Util.getDistance2D(fangsRigidBody.transform.position, motionTarget.transform.position) < 6f && sameFloor(motionTarget.transform.position, 4f, 4f)
					&& venomInjector.isVenomReady() && isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
				{
					jumpInit();
					timeInState = 0f;
					subState = 3;
				}
			}
			else if (subState == 3)
			{
				timeInState += Time.deltaTime;
				// A 0.25 s wind-up passes between the jump pose and the attack sound and pull.
				if (timeInState > 0.25f)
				{
					playAttackSound();
					timeInState = 0f;
					subState = 4;
				}
			}
			else if (subState == 4)
			{
				timeInState += Time.deltaTime;
				direction(2000f, 10f);
				// Apply a foward force with reduced influence after spent time
				if (timeInState < 0.2f)
				{
					// Both ifs hold before 0.2 s, so the pull is 3000 + 700 = 3700 at first, then
					// 700 until 0.5 s, then none until the reset at 1.5 s.
					fangsRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - fangsRigidBody.transform.position) * 3000f, pullPosition.position);
				}
				if (timeInState < 0.5f)
				{
					fangsRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - fangsRigidBody.transform.position) * 700f, pullPosition.position);
				}
				if (timeInState > 1.5f)
				{
					subState = 1;
				}
			}
			else if (subState == 1000)
			{
				if (venomInjector.isItPiercing() == false)
				{
					subState = 1;
				}
			}

			//Transition process
			if (subState != 1000 && venomInjector.isItPiercing() == true)
			{
				attackInit();
				subState = 1000;
			}
		}
		else
		{
			// Losing the enemy resets subState and falls back to defaultIdleState.
			subState = 1;
			mode = defaultIdleState;
		}
	}

	protected override void processEscape()
	{
	}

	protected override void processForcedRunToDestinationState()
	{
		//Processing process
		if (subState == 1)
		{
			// The early return makes the arrival check start on the next frame.
			runInit(0.3f, 7.7f);
			subState = 2;
			return;
		}

		//Transition process
		if (subState == 2 && Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 1)
		{
			// Arrival needs both: within 1 unit in 2D and the sameFloor test passing, before
			// returning to defaultIdleState.
			if (sameFloor(motionTarget.transform.position, 0, 1))
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	protected override void processForcedWalkToDestinationState()
	{
		//Processing process
		if (subState == 1)
		{
			walkInit(0.3f, 2f);
			subState = 2;
			return;
		}

		//Transition process
		if (subState == 2 && Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 1)
		{
			if (sameFloor(motionTarget.transform.position, 0, 1))
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	/// <summary>
	/// phade is the cross-fade duration given to all three animators; zero drag lets the motion
	/// forces act unopposed.
	/// </summary>
	private void idleInit(float phade)
	{
		activityMode = ActivityMode.IDLE;

		headRigidBody.drag = 0f;
		legAnimator.speed = 1f;

		fangsAnimator.CrossFade("FangsIdle", phade);
		legAnimator.CrossFade("LegsIdle", phade);
		assAnimator.CrossFade("AssIdle", phade);
	}

	private void walkInit(float phade, float speed)
	{
		activityMode = ActivityMode.WALK;

		headRigidBody.drag = 0f;
		legAnimator.speed = speed;

		fangsAnimator.CrossFade("FangsIdle", phade);
		legAnimator.CrossFade("LegsWalk", phade);
		assAnimator.CrossFade("AssWalk", phade);
	}

	/// <summary>
	/// Same animations as walkInit; only activityMode and the leg speed passed in (7.7 here, 2 for
	/// walking) differ.
	/// </summary>
	private void runInit(float phade, float speed)
	{
		activityMode = ActivityMode.RUN;

		headRigidBody.drag = 0f;
		legAnimator.speed = speed;

		fangsAnimator.CrossFade("FangsIdle", phade);
		legAnimator.CrossFade("LegsWalk", phade);
		assAnimator.CrossFade("AssWalk", phade);
	}

	private void jumpInit()
	{
		activityMode = ActivityMode.ATTACK;

		// Drag 3 during the jump and 2 during the attack slow the head while the fangs pull or
		// hold.
		headRigidBody.drag = 3f;
		legAnimator.speed = 1f;

		fangsAnimator.CrossFade("FangsAttack", 0.25f);
		legAnimator.CrossFade("LegsJump", 0.1f);
		assAnimator.CrossFade("AssWalk", 0.5f);
	}

	private void attackInit()
	{
		activityMode = ActivityMode.ATTACK;

		headRigidBody.drag = 2f;
		legAnimator.speed = 1f;

		fangsAnimator.CrossFade("FangsAttack", 0.25f);
		legAnimator.CrossFade("LegsAttack", 0.5f);
		assAnimator.CrossFade("AssAttack", 0.5f);
	}

	public void playAttackSound()
	{
		//Play attack sound
		int sound = UnityEngine.Random.Range(0, 3);
		if (sound == 0)
		{
			AudioManager.addAudioJob(new AudioJob(attackSound1, this.transform.position, 1, 0.7f));
		}
		else if(sound == 1)
		{
			AudioManager.addAudioJob(new AudioJob(attackSound2, this.transform.position, 1, 0.7f));
		}
		else if (sound == 2)
		{
			AudioManager.addAudioJob(new AudioJob(attackSound3, this.transform.position, 1, 0.7f));
		}
		//End Play attack sound
	}

	protected override float heightConsideredOffGround()
	{
		// Scales with the animal; for example, scale 1.5 gives 6 units.
		return 4f * getPropsOverride().getScale();
	}
	
	private void setLimbsSpeed(float speed)
	{
	}

	/// <summary>
	/// aliveCount is static, so it counts every live spider together.
	/// </summary>
	public override void increaseAliveCount() { ++aliveCount; }

	public override void decreaseAliveCount() { --aliveCount; }

	protected override IJointStrengthControl getJointStrengthControl()
	{
		return jointStrengthControl;
	}

	public override float getPrice()
	{
		return 35f;
	}

	public override int getPrefabIndex()
	{
		return 44;
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 1.5f;
	}
}
