/*
 * Drives a polar bear's AI and body physics on top of the Dinosaur base. Each AI mode handler is a
 * small state machine on subState: step 1 runs one setup through walkInit, idleInit, runInit or
 * biteInit, and later steps poll distance, timers or the enemy searcher. Every mode change made
 * here also resets subState to 1. processIdling, processWalking and processRunning add balancing,
 * steering and run forces only while the torso is stable. A static alive count feeds
 * PolarBearAudio's sound periods, and the peak speed between leaving and hitting the ground sets
 * landing damage.
 */
using UnityEngine;

public class PolarBear : Dinosaur
{
	public Animator frontLegsAnimator;
	public Animator backLegsAnimator;
	public Animator jawAnimator;
	public Transform headContainerRef;
	public Transform headContainerDirTarget;
	public Transform headContainer;
	public Transform torsoMid;
	public Transform backSpineNormalCOG;
	public Transform frontSpineNormalCOG;
	public Transform backSpineRunCOG;
	public Transform frontSpineRunCOG;
	public PolarBearJointStrengthControl jointStrengthControl;
	public PolarBearAudio polarBearAudio;
	public ClawHook jawBite;
	/// <summary>
	/// The field is static, so one count covers every polar bear. Each change is pushed to
	/// PolarBearAudio.
	/// </summary>
	private static int polarBearsAliveCount = 0;
	/// <summary>
	/// These two hold absolute times, compared with Time.timeSinceLevelLoad, at which the next head
	/// turn and the next search walk happen.
	/// </summary>
	private float timeTillNextHeadMovement;
	private float timeTillNextSearchMove;
	/// <summary>
	/// Accumulated seconds: timeWalking limits one walk leg, and timeWalkingInVicinity counts time
	/// spent within 4 units of a forced-walk target.
	/// </summary>
	private float timeWalking = 0;
	private float timeWalkingInVicinity = 0;

	protected override void extraStartProcessing()
	{
		backSpineRigidBody.maxAngularVelocity = 15;
	}

	protected override void extraFixedUpdateProcessing()
	{
		directHeadToTarget();
	}

	protected override void processIdling()
	{
		// Balancing is applied only while both tilt checks pass, but checkBalance runs in every
		// case.
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(600, 400, 7, 7);
		}

		checkBalance(0.3f, 0.4f, 0.2f, 0.2f, 1200, 4);
	}

	protected override void processWalking()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(600, 400, 7, 7);
			direction(800, 5);
		}

		checkBalance(0.3f, 0.4f, 0.2f, 0.2f, 1200, 4);
	}

	protected override void processRunning()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(900, 900, 7, 10);
			direction(1600, 7);
			applyRunForces(650, 450, 6);
		}

		checkBalance(0.3f, 0.4f, 0.2f, 0.2f, 1200, 4);
	}

	protected override void processAttacking()
	{

	}

	/// <summary>
	/// Turns the head toward its target at up to 180 degrees per second of Time.deltaTime, so a
	/// 90-degree gap closes in half a second.
	/// </summary>
	private void directHeadToTarget()
	{
		if (headContainer.rotation != headContainerDirTarget.rotation)
		{
			headContainer.rotation = Quaternion.RotateTowards(headContainer.rotation, headContainerDirTarget.rotation, Time.deltaTime * 180);
		}
	}

	/// <summary>
	/// Each movement setup sets the activity mode, restores limb strength, cross-fades and sets the
	/// speed of both leg animators, and resets the spine centres of mass. Running uses the run
	/// points and the others use the normal points. It also recentres the head target on its
	/// reference.
	/// </summary>
	private void walkInit(float crossPhade, float walkSpeed)
	{
		activityMode = ActivityMode.WALK;
		jointStrengthControl.restoreLimbsStrength();
		frontLegsAnimator.CrossFade("Walk", crossPhade);
		backLegsAnimator.CrossFade("Walk", crossPhade);
		frontLegsAnimator.speed = walkSpeed;
		backLegsAnimator.speed = walkSpeed;
		backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
		frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
		headContainerDirTarget.localEulerAngles = headContainerRef.localEulerAngles;
	}

	private void idleInit(float crossPhade)
	{
		activityMode = ActivityMode.IDLE;
		jointStrengthControl.restoreLimbsStrength();
		frontLegsAnimator.CrossFade("Idle", crossPhade);
		backLegsAnimator.CrossFade("Idle", crossPhade);
		frontLegsAnimator.speed = 1;
		backLegsAnimator.speed = 1;
		backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
		frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
		headContainerDirTarget.localEulerAngles = headContainerRef.localEulerAngles;
	}

	private void runInit(float crossPhade, float runSpeed)
	{
		activityMode = ActivityMode.RUN;
		jointStrengthControl.restoreLimbsStrength();
		frontLegsAnimator.CrossFade("Run", crossPhade);
		backLegsAnimator.CrossFade("Run", crossPhade);
		frontLegsAnimator.speed = runSpeed;
		backLegsAnimator.speed = runSpeed;
		backSpineRigidBody.centerOfMass = backSpineRunCOG.localPosition;
		frontSpineRigidBody.centerOfMass = frontSpineRunCOG.localPosition;
		headContainerDirTarget.localEulerAngles = headContainerRef.localEulerAngles;
	}

	/// <summary>
	/// Limb strength is restored before the partial break and the neck stiffening, so both start
	/// from the normal drives. The head target is left unchanged so the head keeps following the
	/// bite.
	/// </summary>
	private void biteInit(float crossPhade)
	{
		activityMode = ActivityMode.BITING;
		jointStrengthControl.restoreLimbsStrength();
		jointStrengthControl.breakSomeLimbsTemporarily();
		jointStrengthControl.stiffenNeckAndHeadStrength();
		frontLegsAnimator.CrossFade("Idle", crossPhade, 0, 0);
		backLegsAnimator.CrossFade("BackUp", crossPhade, 0, 0);
		frontLegsAnimator.speed = 1;
		backLegsAnimator.speed = 1;
		backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
		frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
	}

	protected override void processIdleState()
	{
		if (subState == 1)
		{
			jawAnimator.CrossFade("JawIdle", 0.5f);
			idleInit(0.5f);
			subState = 2;
		}
		else if (subState == 2)
		{

		}

		// When an enemy is found, the bear switches to FIGHT aimed at the enemy's closest damage
		// point. The head and sound code below still runs this frame.
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}

		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(3f, 6f);
			// The integer Random.Range excludes its upper bound, so rand runs from 0 to 4 and each
			// of the five clips is equally likely.
			int rand = Random.Range(0, 5);
			if (rand == 0)
			{
				headAnimator.CrossFade("HeadLeft", 1f);
			}
			else if (rand == 1)
			{
				headAnimator.CrossFade("HeadRight", 1f);
			}
			else if (rand == 2)
			{
				headAnimator.CrossFade("Idle", 1f);
			}
			else if (rand == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 1f);
			}
			else if (rand == 4)
			{
				headAnimator.CrossFade("HeadRight2", 1f);
			}
		}

		polarBearAudio.processIdleSounds();
	}

	protected override void processEnemySearchState()
	{
		// The search cycles through its steps: 1 sets up and waits, 4 waits out the timer, 2 picks
		// a nearby point and starts walking, and 3 walks until arrival or timeout, then returns to
		// 4.
		if (subState == 1)
		{
			headAnimator.speed = 1.5f;
			jawAnimator.CrossFade("JawIdle", 0.5f);
			idleInit(0.5f);
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
			subState = 4;
		}
		else if (subState == 2)
		{
			// The offset is 2 to 3.5 units along the spine's right axis and again along its
			// forward axis, each multiplied by Util.negOrPos(). Zeroing y keeps the offset
			// horizontal.
			motionTarget.transform.position = backSpineRigidBody.transform.position
				+ new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * Random.Range(2f, 3.5f) * Util.negOrPos() +
				new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) * Random.Range(2f, 3.5f) * Util.negOrPos();
			walkInit(0.5f, 2f);
			timeWalking = 0;
			subState = 3;
		}
		else if (subState == 3)
		{
			float distFromDest = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// This check comes first, so the slowdown below covers only distances from 0.5 to 1.5
			// units.
			if (distFromDest < 0.5f || timeWalking > 10f)
			{
				idleInit(0.5f);

				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 5f);
				subState = 4;
			}
			else if (distFromDest < 1.5f)
			{
				// Leg speed eases down from the walk speed of 2: at 1.2 units it is 1.7, and at
				// 0.6 units it is 1.1.
				setLimbsSpeed(distFromDest + 0.5f);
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
			headAnimator.speed = 1;
			subState = 1;
			mode = AIMode.FIGHT;
		}

		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
			int rand = Random.Range(0, 5);
			if (rand == 0)
			{
				headAnimator.CrossFade("HeadLeft", 1f);
			}
			else if (rand == 1)
			{
				headAnimator.CrossFade("HeadRight", 1f);
			}
			else if (rand == 2)
			{
				headAnimator.CrossFade("Idle", 1f);
			}
			else if (rand == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 1f);
			}
			else if (rand == 4)
			{
				headAnimator.CrossFade("HeadRight2", 1f);
			}
		}

		polarBearAudio.processIdleSounds();
	}

	protected override void processFightState()
	{
		if (subState == 1)
		{
			runInit(0.5f, 2.5f);
			// The head pose depends on the target's height relative to the enemySearcher. Beyond
			// 0.5 units the '2' clips play, beyond 0.25 the single clips play, and otherwise Idle
			// plays, so a target 0.3 above selects HeadAttackUp. The 0.5 tests must come first.
			if (motionTarget.transform.position.y > enemySearcher.transform.position.y + 0.5f)
			{
				headAnimator.CrossFade("HeadAttackUp2", 0.5f);
			}
			else if (motionTarget.transform.position.y > enemySearcher.transform.position.y + 0.25f)
			{
				headAnimator.CrossFade("HeadAttackUp", 0.5f);
			}
			else if (motionTarget.transform.position.y < enemySearcher.transform.position.y - 0.5f)
			{
				headAnimator.CrossFade("HeadAttackDown2", 0.5f);
			}
			else if (motionTarget.transform.position.y < enemySearcher.transform.position.y - 0.25f)
			{
				headAnimator.CrossFade("HeadAttackDown", 0.5f);
			}
			else
			{
				headAnimator.CrossFade("Idle", 0.5f);
			}
			jawAnimator.CrossFade("JawOpen", 0.2f);

			subState = 2;
		}
		else if (subState == 2)
		{
			setHeadContainerDirTarget(motionTarget.transform.position);
		}
		else if (subState == 10)
		{//pierced
			if (jawBite.isPiercing())
			{
				setHeadContainerDirTarget(jawBite.getPiercedCollider().bounds.center);
			}
			else
			{
				subState = 1;
			}
		}

		// This runs after the steps, so a bite that lands this frame switches to step 10 at once.
		if (subState != 10 && jawBite.isPiercing())
		{
			biteInit(0.5f);
			headAnimator.CrossFade("HeadShake", 0.5f);
			subState = 10;
		}

		if (enemySearcher.getClosestEnemy() == null)
		{
			subState = 1;
			headAnimator.CrossFade("Idle", 0.5f);
			mode = defaultIdleState;
		}
		else
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
		}

		polarBearAudio.processAttackSounds();
	}

	private void setHeadContainerDirTarget(Vector3 target)
	{
		// When the look rotation is more than 60 degrees from headContainerRef, it is pulled back.
		// At 90 degrees the lerp factor is 60/90 ≈ 0.67, leaving roughly 60 degrees.
		headContainerDirTarget.LookAt(target);

		//limit angle between ctarget and cref
		float angle = Quaternion.Angle(headContainerDirTarget.rotation, headContainerRef.rotation);
		if (angle > 60f)
		{
			headContainerDirTarget.rotation = Quaternion.Lerp(headContainerRef.rotation, headContainerDirTarget.rotation, 60f / angle);
		}
	}

	protected override void processForcedRunToDestinationState()
	{
		if (subState == 1)
		{
			headAnimator.CrossFade("Idle", 0.3f);
			runInit(0.5f, 2.5f);
			subState = 2;
		}
		else if (subState == 2)
		{
			float distFromDest = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

			// The bear slows to a walk within 3 units only when sameFloor also holds.
			if (distFromDest < 3.0f && sameFloor(motionTarget.transform.position, 0, 2))
			{
				walkInit(0.5f, 2f);
				timeWalking = 0;
				subState = 3;
			}
		}
		else if (subState == 3)
		{
			float distFromDest = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// The walk leg ends on arrival within 0.5 units on the same floor, or after 5 s of
			// walking.
			if ((distFromDest < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) || timeWalking > 5)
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
			headAnimator.CrossFade("Idle", 0.3f);
			walkInit(0.5f, 2f);
			timeWalkingInVicinity = 0;
			subState = 2;
		}
		else if (subState == 2)
		{
			float distFromDest = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

			if (distFromDest < 0.5f && sameFloor(motionTarget.transform.position, 0, 2))
			{
				subState = 1;
				mode = defaultIdleState;
			}
			else if (distFromDest < 4 && sameFloor(motionTarget.transform.position, 0, 2))
			{
				timeWalkingInVicinity += Time.deltaTime;
			}
			// Time near the target is never reset in this step, so 6 s within 4 units in total
			// ends the walk even without arrival.
			if (timeWalkingInVicinity > 6)
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	private void setLimbsSpeed(float speed)
	{
		frontLegsAnimator.speed = speed;
		backLegsAnimator.speed = speed;
	}

	public override Vector3 forwardDirection()
	{
		return (torsoMid.position - frontSpineRigidBody.transform.position).normalized;
	}

	public override Vector3 getHeightReferencePos()
	{
		return backSpineRigidBody.transform.position;
	}

	protected override float heightConsideredOffGround()
	{
		// The threshold scales with the bear: at scale 0.5 it is 1.75 units.
		return 3.5f * getPropsOverride().getScale();
	}

	protected override void offTheGroundExtraProcessing()
	{
		jointStrengthControl.breakLimbsTemporarily();
		// Resetting the peak makes each fall measure its own maximum speed.
		maxFallSpeed = 0f;
	}

	protected override void processingFallingExtraProcessing()
	{
		if (backSpineRigidBody.velocity.magnitude > maxFallSpeed)
		{
			maxFallSpeed = backSpineRigidBody.velocity.magnitude;
		}
	}

	protected override void hitTheGroundExtraProcessing()
	{
		// Damage grows with the square of the peak fall speed: at 10 units per second it equals
		// the default initial health, and at 5 it is a quarter of that.
		damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 100f * damageProcessorScript.getDefaultInitHealth());
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 2f;
	}

	public override void increaseAliveCount()
	{
		polarBearsAliveCount++;

		PolarBearAudio.updatePeriodTimes(polarBearsAliveCount);
	}

	public override void decreaseAliveCount()
	{
		polarBearsAliveCount--;

		PolarBearAudio.updatePeriodTimes(polarBearsAliveCount);
	}

	public override float getPrice()
	{
		return 15;
	}

	public override int getPrefabIndex()
	{
		return 2;
	}

	protected override IJointStrengthControl getJointStrengthControl()
	{
		return jointStrengthControl;
	}
}
