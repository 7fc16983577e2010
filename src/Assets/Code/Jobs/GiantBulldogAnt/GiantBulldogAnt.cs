/*
 * Giant bulldog ant AI and locomotion, driven by an inherited mode and subState pair. Idle and
 * enemy-search states switch to FIGHT as soon as enemySearcher reports an enemy. Fight runs at the
 * closest damage point and jumps when close. It then lunges the head, and switches to a shaking
 * substate while the jaw bite pierces. The walk, run and idle handlers add balance, steering and
 * motion forces only while the body is stable, and restoreSideBalance rights it in every case. The
 * private init helpers set activityMode, head drag, leg animation speed and the three animators'
 * crossfades for each activity.
 */
using UnityEngine;

public class GiantBulldogAnt : Snakes
{
	public GiantBulldogAntJointStrengthControl jointStrengthControl;
	public GiantBulldogAudio giantBulldogAudio;

	public Animator jawsAnimator;
	public Animator torsoAnimator;
	public Animator legsAnimator;
	public ClawHook jawBite;
	public Rigidbody actualHeadRigidBody;
	public Rigidbody assRigidBody;

	/// <summary>
	/// Static, so one count is shared by every ant; increaseAliveCount and decreaseAliveCount
	/// change it.
	/// </summary>
	private static int aliveCount = 0;

	/// <summary>
	/// Level time at which the search state's waiting substate 4 ends.
	/// </summary>
	private float timeTillNextSearchMove;
	private float timeWalking = 0.0f;
	private float timeInState = 0.0f;

	private float distanceToTarget = 0.0f;

	// Dynamic methods - use 'base' to call when overriding
	protected override void extraStartProcessing()
	{
		// Unity's default cap is 7 rad/s; 15 lets the head body turn faster.
		headRigidBody.maxAngularVelocity = 15.0f;
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		// When either stability check fails, no balancing force is applied and only
		// restoreSideBalance acts.
		if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
		{
			balancing(250, 200, 5, 5);
		}
		restoreSideBalance();
	}

	protected override void processWalking()
	{
		if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
		{
			balancing(250, 200, 5, 5);
			direction(1000.0f, 5);
			// The run handler uses larger values: direction(1500, 10) and applyMotionForces(600,
			// 350, 7).
			applyMotionForces(300.0f, 200, 1.7f);
		}
		restoreSideBalance();
	}

	protected override void processRunning()
	{
		if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
		{
			balancing(250, 200, 5, 5);

			direction(1500.0f, 10);
			applyMotionForces(600.0f, 350, 7.0f);
		}
		restoreSideBalance();
	}

	protected override void processAttacking()
	{
	}

	/// <summary>
	/// Upside down (up.y &lt; 0): pushes the head up with force 80 and rolls it with ±500 local-z
	/// torque, the sign set by right.y. Upright: rolls only when the body leans hard, for example
	/// right.y = 0.9 gives -500; between -0.8 and 0.8 it adds nothing.
	/// </summary>
	private void restoreSideBalance()
	{
		if (headRigidBody.transform.up.y < 0.0f)
		{
			headRigidBody.AddForce(Vector3.up * 80);
			if (headRigidBody.transform.right.y > 0.0f)
			{
				headRigidBody.AddRelativeTorque(0, 0, -500);
			}
			else {
				headRigidBody.AddRelativeTorque(0, 0, 500);
			}
		}
		else {
			if (headRigidBody.transform.right.y > 0.8f)
			{
				headRigidBody.AddRelativeTorque(0, 0, -500);
			}
			else if (headRigidBody.transform.right.y < -0.8f)
			{
				headRigidBody.AddRelativeTorque(0, 0, 500);
			}
		}
	}

	protected override void processIdleState()
	{
		// Substate 1 runs the idle crossfade once, then parks in substate 2.
		if (subState == 1)
		{
			idleInit(0.5f);
			subState = 2;
		}


		// Checked after the substate step on every call, so a found enemy overrides any idle
		// substate.
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
	}

	protected override void processEnemySearchState()
	{
		// Substates: 1 starts idling and waits 1–3 s; 2 picks a random nearby target; 3 walks
		// until within 1 m or 10 s pass; 4 waits for timeTillNextSearchMove, then returns to 2.
		if (subState == 1)
		{
			idleInit(0.5f);
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1.0f, 3.0f);
			subState = 4;
		}
		else if (subState == 2)
		{
			// The head's right and forward vectors are flattened to y = 0, so the offset stays
			// horizontal. Each axis is scaled by a random 3–5.5 times Util.negOrPos().
			motionTarget.transform.position = headRigidBody.transform.position
				+ new Vector3(headRigidBody.transform.right.x, 0.0f, headRigidBody.transform.right.z) * Random.Range(3.0f, 5.5f) * Util.negOrPos()
				+ new Vector3(headRigidBody.transform.forward.x, 0.0f, headRigidBody.transform.forward.z) * Random.Range(3.0f, 5.5f) * Util.negOrPos();
			walkInit(0.3f, 2.0f);
			timeWalking = 0.0f;
			subState = 3;
		}
		else if (subState == 3)
		{
			// This local hides the field of the same name.
			float distanceToTarget = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// The 10 s limit ends the walk even if the target is never reached.
			if (distanceToTarget < 1.0f || timeWalking > 10.0f)
			{
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(3.0f, 5.0f);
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



		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
	}

	protected override void processFightState()
	{
		if (enemySearcher.getClosestEnemy() != null)
		{
			// The target follows the closest damage point on every call, in every substate.
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

			if (subState == 1)
			{					
				runInit (0.3f, 8);
				jawsAnimator.CrossFade("JawsAttack", 0.5f);
				subState = 2;
			}
			else if (subState == 2)
			{
				// A jump needs a target within 5 m horizontally, the same floor and a stable body.
				// The jump animation depends on height: a target 1.8 above the head gives
				// LegsJumpHigh, above 2.5 gives LegsJumpVeryHigh.
				if (Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 5.0f &&
				sameFloor(motionTarget.transform.position, 5.0f, 5.0f)
				    && isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
				{
					attackInit();
					if (motionTarget.transform.position.y > headRigidBody.transform.position.y + 2.5f)
					{
						legsAnimator.CrossFade("LegsJumpVeryHigh", 0.1f);
					}
					else if (motionTarget.transform.position.y > headRigidBody.transform.position.y + 1.0f)
					{
						legsAnimator.CrossFade("LegsJumpHigh", 0.1f);
					}
					else
					{
						legsAnimator.CrossFade("LegsJump", 0.1f);
					}

					timeInState = 0.0f;
					subState = 3;
				}

			}
			else if (subState == 3)
			{
				// Waits 0.25 s so the jump animation starts before the head lunge forces.
				timeInState += Time.deltaTime;
				if (timeInState > 0.25f)
				{
					timeInState = 0.0f;
					subState = 4;
				}
			}
			else if (subState == 4)
			{
				timeInState += Time.deltaTime;
				direction(1000.0f, 10);
				// In the first 0.2 s both pushes apply, 750 in total toward the target. From 0.2
				// to 0.5 s only the 150 push applies. After 1.5 s the ant goes back to substate 1
				// and runs again.
				if (timeInState < 0.2f)
				{
					actualHeadRigidBody.AddForce(Vector3.Normalize(motionTarget.transform.position - actualHeadRigidBody.transform.position) * 600.0f);
				}
				if (timeInState < 0.5f)
				{
					actualHeadRigidBody.AddForce(Vector3.Normalize(motionTarget.transform.position - actualHeadRigidBody.transform.position) * 150.0f);
				}
				if (timeInState > 1.5f)
				{
					subState = 1;
				}


			}
			else if (subState == 1000)
			{
				// Shaking: pulls the rear body toward the target until the bite stops piercing.
				assRigidBody.AddForce(Vector3.Normalize(motionTarget.transform.position - assRigidBody.transform.position) * 100.0f);

				if (!jawBite.isPiercing())
				{
					subState = 1;
				}
			}

			// The bite check runs after the substate step, so a piercing bite in any substate
			// switches to shaking. The != 1000 guard stops shakeInit from restarting the
			// crossfades on every call.
			if (subState != 1000 && jawBite.isPiercing())
			{
				shakeInit();
				subState = 1000;
			}
			giantBulldogAudio.processAttackSounds();
		}
		else {
			// Losing the enemy resets to substate 1 in the default idle mode.
			subState = 1;
			mode = defaultIdleState;
		}
	}

	protected override void processEscape()
	{
	}

	protected override void processForcedRunToDestinationState()
	{
		if (subState == 1)
		{
			runInit(0.3f, 8);
			subState = 2;
		}
		else if (subState == 2)
		{
			// Arrival needs both 1 m horizontal distance and sameFloor within 0.5, so reaching the
			// spot on another level keeps the ant running.
			if ((Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 1.0f)
			   && sameFloor(motionTarget.transform.position, 0.5f, 0.5f))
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
			walkInit(0.3f, 2);
			subState = 2;
		}
		else if (subState == 2)
		{
			if ((Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 1.0f)
			    && sameFloor(motionTarget.transform.position, 0.5f, 0.5f))
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}



	/// <summary>
	/// phade is the crossfade duration in seconds. Every init helper sets all three animators, so
	/// switching activity never leaves one animator on an old clip.
	/// </summary>
	private void idleInit(float phade)
	{
		activityMode = ActivityMode.IDLE;
		headRigidBody.drag = 0;
		legsAnimator.speed = 1.0f;
		jawsAnimator.CrossFade("JawsIdle", phade);
		torsoAnimator.CrossFade("TorsoIdle", phade);
		legsAnimator.CrossFade("LegsIdle", phade);
	}

	private void walkInit(float phade, float speed)
	{
		activityMode = ActivityMode.WALK;
		headRigidBody.drag = 0;
		legsAnimator.speed =speed;
		jawsAnimator.CrossFade("JawsIdle", phade);
		torsoAnimator.CrossFade("TorsoIdle", phade);
		legsAnimator.CrossFade("LegsWalk", phade);
	}

	private void runInit(float phade, float speed)
	{
		activityMode = ActivityMode.RUN;
		headRigidBody.drag = 0;
		legsAnimator.speed = speed;
		jawsAnimator.CrossFade("JawsIdle", phade);
		torsoAnimator.CrossFade("TorsoIdle", phade);
		legsAnimator.CrossFade("LegsRun", phade);
	}

	private void attackInit()
	{
		activityMode = ActivityMode.ATTACK;
		// Drag 2 on the head slows it during the jump; all the other helpers reset it to 0.
		headRigidBody.drag = 2;
		legsAnimator.speed = 1.0f;
		jawsAnimator.CrossFade("JawsAttack", 0.5f);
		torsoAnimator.CrossFade("TorsoIdle", 0.5f);
		legsAnimator.CrossFade("LegsIdle", 0.5f);
	}

	private void shakeInit()
	{
		activityMode = ActivityMode.ATTACK;
		headRigidBody.drag = 0;
		// The legs play LegsAttack at 7 times speed while shaking.
		legsAnimator.speed = 7.0f;
		jawsAnimator.CrossFade("JawsAttack", 0.5f);
		torsoAnimator.CrossFade("TorsoShake", 0.5f);
		legsAnimator.CrossFade("LegsAttack", 0.5f);
	}

	protected override float heightConsideredOffGround()
	{
		// Scales with the prop scale; for example, scale 0.5 gives 3.0.
		return 6.0f * getPropsOverride().getScale();
	}

	private void setLimbsSpeed(float speed)
	{

	}

	public override void increaseAliveCount()
	{
		++aliveCount;
	}

	public override void decreaseAliveCount()
	{
		--aliveCount;
	}

	protected override IJointStrengthControl getJointStrengthControl()
	{
		return jointStrengthControl;
	}

	public override float getPrice()
	{
		return 10.0f;
	}

	public override int getPrefabIndex()
	{
		return 45;
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 1.5f;
	}
}
