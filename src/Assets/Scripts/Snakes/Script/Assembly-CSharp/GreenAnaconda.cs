/*
 * Runs one anaconda's AI through mode handlers that each step an integer subState: the idle and
 * search modes wait or wander until the enemy searcher reports a closest enemy, and the fight mode
 * then runs toward that enemy, coils, lunges and holds a wrap while the jaw hook pierces. The
 * movement handlers apply balancing, steering and motion forces to the head rigidbody only while
 * it is grounded. The idleInit, walkInit and runInit helpers set activityMode, joint strength,
 * head drag and the animators together. A static count shared by every anaconda is raised and
 * lowered through the alive-count overrides.
 */
using UnityEngine;

public class GreenAnaconda : Snakes
{
	public GreenAnacondaJointStrengthControl jointStrengthControl;

	public AudioClip attackSound1;

	public AudioClip attackSound2;

	public AudioClip attackSound3;

	public Animator bodyAnimator;

	public Animator headAnimator;

	public Animator jawAnimator;

	public ClawHook jawBite;

	/// <summary>
	/// Static, so one count is shared across all anaconda instances; the damage processor lowers it
	/// on death.
	/// </summary>
	private static int aliveCount;

	/// <summary>
	/// An absolute time on the Time.timeSinceLevelLoad clock, not a duration.
	/// </summary>
	private float timeTillNextSearchMove;

	private float timeWalking;

	private float timeInState;

	private float distanceToTarget;

	protected override void extraStartProcessing()
	{
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		if (!isOffTheGround)
		{
			balancing(1000f, 2000f, 10f, 10f);
			// When grounded but tilted past the 0.3 stability threshold, an upward push of 100 is
			// added to the head each physics step until it is stable again.
			if (!isFrontDirectionStable(0.3f) || !isSidewaysDirectionStable(0.3f))
			{
				headRigidBody.AddForce(Vector3.up * 100f);
			}
		}
	}

	/// <summary>
	/// Identical to processRunning except for the last motion argument, 1.25 here against 3 there.
	/// Forward motion is applied only when both stability checks pass; otherwise the head is pushed
	/// up instead.
	/// </summary>
	protected override void processWalking()
	{
		if (!isOffTheGround)
		{
			balancing(1000f, 2000f, 10f, 10f);
			direction(1500f, 7f);
			if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
			{
				applyMotionForces(1000f, 500f, 1.25f);
			}
			else
			{
				headRigidBody.AddForce(Vector3.up * 100f);
			}
		}
	}

	protected override void processRunning()
	{
		if (!isOffTheGround)
		{
			balancing(1000f, 2000f, 10f, 10f);
			direction(1500f, 7f);
			if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
			{
				applyMotionForces(1000f, 500f, 3f);
			}
			else
			{
				headRigidBody.AddForce(Vector3.up * 100f);
			}
		}
	}

	protected override void processAttacking()
	{
	}

	protected override void processIdleState()
	{
		if (subState == 1)
		{
			idleInit(1f);
			subState = 2;
		}
		// The enemy check runs after the subState step in every frame, so finding an enemy
		// overrides whatever idle step just ran.
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
	}

	/// <summary>
	/// Wander loop: 1 idles and schedules a 3–5 s wait in 4; when that time passes, 4 moves to 2,
	/// which picks a point and walks to it in 3; reaching the point or walking for 10 s goes back
	/// to 4 with a 4–6 s wait.
	/// </summary>
	protected override void processEnemySearchState()
	{
		if (subState == 1)
		{
			idleInit(1f);
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(3f, 5f);
			subState = 4;
		}
		else if (subState == 2)
		{
			// The target is offset along the head's right and forward axes with their y zeroed, so
			// it stays level with the head. Each offset is 3.5–5 times a Util.negOrPos() factor.
			// For example, right (1,0,0), forward (0,0,1), draws 4 and 4.5 and factors -1 and +1
			// give head + (-4, 0, 4.5).
			motionTarget.transform.position = headRigidBody.transform.position + new Vector3(headRigidBody.transform.right.x, 0f, headRigidBody.transform.right.z) * Random.Range(3.5f, 5f) * Util.negOrPos() + new Vector3(headRigidBody.transform.forward.x, 0f, headRigidBody.transform.forward.z) * Random.Range(3.5f, 5f) * Util.negOrPos();
			walkInit(1f);
			timeWalking = 0f;
			subState = 3;
		}
		else if (subState == 3)
		{
			distanceToTarget = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// The 10 s limit ends a walk whose target cannot be reached within 0.5 horizontally.
			if (distanceToTarget < 0.5f || timeWalking > 10f)
			{
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(4f, 6f);
				idleInit(1f);
				subState = 4;
			}
		}
		else if (subState == 4 && Time.timeSinceLevelLoad > timeTillNextSearchMove)
		{
			subState = 2;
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
			// The target is refreshed every frame, so the run and lunge follow a moving enemy.
			motionTarget.transform.position = getTargetPoint();
			if (subState == 1)
			{
				runInit(1f);
				subState = 2;
			}
			else if (subState == 2)
			{
				if (Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 6f && sameFloor(motionTarget.transform.position, 4f, 4f))
				{
					// idleInit runs first, and the crossfades and wrap strength after it replace
					// its idle animations and restored strength; reversing the order would leave
					// the snake idle.
					idleInit(1f);
					timeInState = 0f;
					headAnimator.CrossFade("HeadBiting", 0.5f);
					bodyAnimator.CrossFade("BodyCoil", 0.2f);
					jawAnimator.CrossFade("JawOpen", 0.5f);
					jointStrengthControl.setLimbsWrapStrength();
					subState = 3;
				}
			}
			else if (subState == 3)
			{
				timeInState += Time.deltaTime;
				if (timeInState > 0.5f)
				{
					playAttackSound();
					jointStrengthControl.breakLimbsTemporarily();
					timeInState = 0f;
					subState = 4;
				}
			}
			else if (subState == 4)
			{
				timeInState += Time.deltaTime;
				// Lunge timeline: for the first 0.2 s the head gets 2000 + 500 = 2500 toward the
				// target, and from 0.2 to 0.5 s only 500. After 1 s a drag of 3 slows it, and
				// after 2 s it starts over at 1, where runInit resets the drag to 0.
				direction(5000f, 10f);
				if (timeInState < 0.2f)
				{
					headRigidBody.AddForce(Vector3.Normalize(motionTarget.transform.position - headRigidBody.transform.position) * 2000f);
				}
				if (timeInState < 0.5f)
				{
					headRigidBody.AddForce(Vector3.Normalize(motionTarget.transform.position - headRigidBody.transform.position) * 500f);
				}
				if (timeInState > 1f)
				{
					headRigidBody.drag = 3f;
				}
				if (timeInState > 2f)
				{
					subState = 1;
				}
			}
			else if (subState == 1000)
			{
				if (!jawBite.isPiercing())
				{
					idleInit(1f);
					timeInState = 0f;
					subState = 1001;
				}
			}
			else if (subState == 1001)
			{
				timeInState += Time.deltaTime;
				if (timeInState > 2f)
				{
					subState = 1;
				}
			}
			// Checked after the subState step, so a bite landing in any phase, including the 1001
			// cooldown, switches to the wrap within the same frame.
			if (subState != 1000 && jawBite.isPiercing())
			{
				jointStrengthControl.setLimbsWrapStrength();
				bodyAnimator.CrossFade("BodyWrap", 0.5f);
				jawAnimator.CrossFade("JawClose", 0.5f);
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
	/// Enemies heavier than 300 are aimed at their closest damage point, and lighter ones at their
	/// midpoint. This expects a non-null closest enemy, which processFightState checks before
	/// calling it.
	/// </summary>
	private Vector3 getTargetPoint()
	{
		if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 300f)
		{
			return enemySearcher.getClosestDamagePointPosition();
		}
		return enemySearcher.getClosestEnemyMidPointPosition();
	}

	protected override void processEscape()
	{
	}

	protected override void processForcedRunToDestinationState()
	{
		if (subState == 1)
		{
			runInit(1f);
			subState = 2;
		}
		else if (subState == 2 && Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 0.5f && sameFloor(motionTarget.transform.position, 0.5f, 0.5f))
		{
			subState = 1;
			mode = defaultIdleState;
		}
	}

	protected override void processForcedWalkToDestinationState()
	{
		if (subState == 1)
		{
			walkInit(1f);
			subState = 2;
		}
		else if (subState == 2 && Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position) < 0.5f && sameFloor(motionTarget.transform.position, 0.5f, 0.5f))
		{
			subState = 1;
			mode = defaultIdleState;
		}
	}

	/// <summary>
	/// Resets head drag to 0, undoing the 3 set late in a lunge. It restores limb strength, while
	/// walkInit and runInit break limbs temporarily instead.
	/// </summary>
	private void idleInit(float phade)
	{
		activityMode = ActivityMode.IDLE;
		jointStrengthControl.restoreLimbsStrength();
		headRigidBody.drag = 0f;
		setBodyAnimIdle(phade);
		headAnimator.CrossFade("HeadIdle", phade);
		jawAnimator.CrossFade("JawIdle", phade);
	}

	private void walkInit(float phade)
	{
		activityMode = ActivityMode.WALK;
		jointStrengthControl.breakLimbsTemporarily();
		headRigidBody.drag = 0f;
		bodyAnimator.CrossFade("BodyStraight", phade);
		headAnimator.CrossFade("HeadIdle", phade);
		jawAnimator.CrossFade("JawIdle", phade);
	}

	private void runInit(float phade)
	{
		activityMode = ActivityMode.RUN;
		jointStrengthControl.breakLimbsTemporarily();
		headRigidBody.drag = 0f;
		bodyAnimator.CrossFade("BodyStraight", phade);
		headAnimator.CrossFade("HeadIdle", phade);
		jawAnimator.CrossFade("JawIdle", phade);
	}

	private void setBodyAnimIdle(float phade)
	{
		// Random.Range with float bounds includes both ends, so each body idle animation is picked
		// about half the time.
		if (Random.Range(0f, 1f) > 0.5f)
		{
			bodyAnimator.CrossFade("BodyIdle1", phade);
		}
		else
		{
			bodyAnimator.CrossFade("BodyIdle2", phade);
		}
	}

	public void playAttackSound()
	{
		// The integer overload excludes its upper bound, so the index is 0, 1 or 2 with equal
		// chance.
		int soundIndex = Random.Range(0, 3);
		if (soundIndex == 0)
		{
			AudioManager.addAudioJob(new AudioJob(attackSound1, base.transform.position, 0.5f, 0.7f));
		}
		else if (soundIndex == 1)
		{
			AudioManager.addAudioJob(new AudioJob(attackSound2, base.transform.position, 0.5f, 0.7f));
		}
		else if (soundIndex == 2)
		{
			AudioManager.addAudioJob(new AudioJob(attackSound3, base.transform.position, 0.5f, 0.7f));
		}
	}

	protected override float heightConsideredOffGround()
	{
		// Scales with the prop's size; for example, a scale of 2 gives an off-ground height of 10.
		return 5f * getPropsOverride().getScale();
	}

	private void setLimbsSpeed(float speed)
	{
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

	public override float getPrice()
	{
		return 15f;
	}

	public override int getPrefabIndex()
	{
		return 36;
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 2f;
	}
}
