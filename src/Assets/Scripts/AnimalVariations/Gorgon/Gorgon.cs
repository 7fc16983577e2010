/*
 * Drives a physically balanced creature through an AI of modes and numbered sub-states. Each
 * process*State method advances its subState switch and calls the init helpers. These set
 * activityMode, crossfade the back and front animators and set their speed. The processIdling,
 * processWalking, processRunning and processAttacking methods apply per-activity balancing,
 * steering and run forces, and checkBalance runs every step. subState must be reset to 1 whenever
 * mode changes, so the next state starts at its init case. A separate first-person path, driven by
 * the UserUseBite flag, plays head attacks without the AI fight machine.
 */
using System;
using UnityEngine;

public class Gorgon : Dinosaur{
	
	public int prefabIndex;
	public GorgonFumes fumes;
	public Transform headPullPosition;
	public GorgonAudio animAudio;
	public GorgonJointStrengthControl jointStrengthControl;
	/// <summary>
	/// Rolled once at start to between 10 and 11 units. It is the distance below which the fight
	/// state may switch to the fumes sequence.
	/// </summary>
	private float maxDistanceForFumes;
	/// <summary>
	/// Static, so one count is shared by every Gorgon. It feeds the shared GorgonAudio sound
	/// periods.
	/// </summary>
	private static int aliveCount = 0;
	private float timeTillNextHeadMovement;
	private float timeTillNextSearchMove = 0;
	private float timeWalking;
	private float distanceToTarget;
	private float nextTimeToChangeHeadHit;
	private float nextTimeCanBlowFumes;
	private float timeInState;
	private float timeWalkingInVicinity;
	public bool UserUseBite = false;
	private float timeTillNextFireFPS = 0;
	private float timeInStateFPS= 0;
	private int stateFps = 0;
	private bool isStartAttack= false;

	protected override void extraStartProcessing() {
		backSpineRigidBody.maxAngularVelocity = 15;
		frontSpineRigidBody.maxAngularVelocity = 15;
		// Random per instance, so Gorgons in the same fight start their fumes at slightly
		// different ranges.
		maxDistanceForFumes = UnityEngine.Random.Range(10f, 11f);
	}

	protected override void extraFixedUpdateProcessing() {
		// A constant downward push on the back spine, added on every physics step in every
		// activity.
		backSpineRigidBody.AddForce(Vector3.down * 1000);
	}

	protected override void processIdling() {
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            // A moving body gets balancing forces of 2000; one nearly at rest gets only 300.
            if (backSpineRigidBody.velocity.magnitude > 0.5f){
                balancing(2000, 2000, 5, 5);
			}
            else{
                balancing(300, 300, 5, 5);
			}
		}
		// Runs even when the stability checks above fail.
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000, 5);
	}

	protected override void processWalking() {
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
			balancing(1000, 1000, 5, 5);
			direction(2500, 2);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000, 5);
	}

	protected override void processRunning() {
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
			balancing(2000, 2500, 10, 10);
			direction(4000, 3.5f);
			applyRunForces(2000, 1000, 5.5f);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000, 5);
	}
	
	protected override void processAttacking() {
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
			balancing(2000, 2500, 10, 10);
			direction(5000, 9);
			applyRunForces(2000, 1500, 3);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000, 5);
	}
	
	protected override void processIdleState() {
		switch(subState) {
			case 1:
				idleInit(0.5f);
				jointStrengthControl.setHeadNormalStrength();
				subState = 2;
				break;
			case 2:
				break;
		}
		// Checked after the switch, so a visible enemy overrides whatever sub-state was just set
		// and sends the AI to FIGHT from case 1.
		if (enemySearcher.getClosestEnemy() != null) {
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
			// Unity's integer Range excludes the maximum, so this yields 0 to 4, one value per
			// head clip below.
			int animationIndex = UnityEngine.Random.Range(0, 5);
			if (animationIndex == 0) {
				headAnimator.CrossFade("HeadLeft", 0.5f);
			} else if (animationIndex == 1) {
				headAnimator.CrossFade("HeadRight", 0.5f);
			} else if (animationIndex == 2) {
				headAnimator.CrossFade("HeadIdle", 0.5f);
			} else if (animationIndex == 3) {
				headAnimator.CrossFade("HeadLeft2", 0.5f);
			} else if (animationIndex == 4) {
				headAnimator.CrossFade("HeadRight2", 0.5f);
			}
		}
	}
	
	/// <summary>
	/// The sub-state cycle is 1 → 4 (wait 1–3 s) → 2 (pick a point) → 3 (walk) → 4 (wait 4–7 s) →
	/// 2, and so on.
	/// </summary>
	protected override void processEnemySearchState() {
		switch(subState) {
			case 1:
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
				jointStrengthControl.setHeadNormalStrength();
				subState = 4;
				break;
			case 2:
				// Picks a point 5–8 units along the flattened right axis and 5–8 along the
				// flattened forward axis, each with a random sign, so it lands in one of four
				// diagonal quadrants.
				motionTarget.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(5f, 8f) * Util.negOrPos() + new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(5f, 8f) * Util.negOrPos();
				walkInit(0.5f, 1.5f);
				timeWalking = 0;
				subState = 3;
				break;
			case 3:
				float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.position);
				timeWalking += Time.deltaTime;
				// The walk ends on arrival within 1 unit in 2D or after 10 s, so an unreachable
				// point cannot stall the search.
				if (distance < 1 || timeWalking > 10) {
					idleInit(0.5f);
					timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(4f, 7f);
					subState = 4;
				}
				break;
			case 4:
				if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
					subState = 2;
				}
				break;
		}
		if (enemySearcher.getClosestEnemy() != null) {
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
			int animationIndex = UnityEngine.Random.Range(0, 5);
			if (animationIndex == 0) {
				headAnimator.CrossFade("HeadLeft", 0.5f);
			} else if (animationIndex == 1) {
				headAnimator.CrossFade("HeadRight", 0.5f);
			} else if (animationIndex == 2) {
				headAnimator.CrossFade("HeadIdle", 0.5f);
			} else if (animationIndex == 3) {
				headAnimator.CrossFade("HeadLeft2", 0.5f);
			} else if (animationIndex == 4) {
				headAnimator.CrossFade("HeadRight2", 0.5f);
			}
		}
	}
	
	/// <summary>
	/// Case 1 runs toward the target. Case 2 switches to attacking below 5 units. Case 3 alternates
	/// the head attacks and returns to 1 beyond 6 units; the 5/6 gap keeps it from flickering.
	/// Cases 4–6 are the fumes sequence.
	/// </summary>
	protected override void processFightState() {
		if (enemySearcher.getClosestEnemy() != null) {
			// The target is re-read every frame, so the chase follows the closest damage point as
			// it moves.
			motionTarget.position = enemySearcher.getClosestDamagePoint().transform.position;
			distanceToTarget = Vector3.Distance(backSpineRigidBody.transform.position, motionTarget.position);
			jointStrengthControl.setHeadAttackStrength();
			switch(subState) {
				case 1:
					runInit(0.5f, 4);
					headAnimator.CrossFade("HeadAttackInit", 0.5f);
					nextTimeToChangeHeadHit = 0;
					subState = 2;
					break;
				case 2:
					if (distanceToTarget < 5) {
						attackInit(0.5f, 4);
						subState = 3;
					}
					break;
				case 3:
					if (Time.timeSinceLevelLoad > nextTimeToChangeHeadHit) {
						nextTimeToChangeHeadHit = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 5f);
						// Toggles between the two attack clips, re-chosen every 3–5 s.
						if (headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttack")) {
							headAnimator.CrossFade("HeadAttack2", 0.5f);
						} else {
							headAnimator.CrossFade("HeadAttack", 0.5f);
						}
					}
					if (distanceToTarget > 6) {
						subState = 1;
					}
					break;
				case 4:
					walkInit(0.5f, 2);
					// Starts the fumes sequence: a slow walk and the head clip. Case 5 then pulls
					// the head toward the enemy for 0.5 s before the fumes are blown.
					headAnimator.CrossFade("HeadFumes", 0.3f);
					timeInState = 0;
					subState = 5;
					break;
				case 5:
					timeInState += Time.deltaTime;
					balancing(5000, 2500, 10, 10);
					jointStrengthControl.setHeadWeakStrength();
					// Weakened head joints plus a 1000-unit force at headPullPosition aim the head
					// at the enemy's midpoint.
					headRigidBody.AddForceAtPosition((Vector3.Normalize(enemySearcher.getClosestEnemyMidPointPosition() - headPullPosition.position) * 1000), headPullPosition.position);
					if (timeInState > 0.5f) {
						fumes.blowFumes();
						// The 7–8.5 s cooldown starts when the fumes are blown, not when case 6
						// ends.
						nextTimeCanBlowFumes = Time.timeSinceLevelLoad + UnityEngine.Random.Range(7f, 8.5f);
						timeInState = 0;
						subState = 6;
					}
					break;
				case 6:
					timeInState += Time.deltaTime;
					balancing(5000, 2500, 10, 10);
					jointStrengthControl.setHeadWeakStrength();
					headRigidBody.AddForceAtPosition((Vector3.Normalize(enemySearcher.getClosestEnemyMidPointPosition() - headPullPosition.position) * 1000), headPullPosition.position);
					// Case 6 holds the aim for 1 s after blowing, then restarts the chase at case
					// 1.
					if (timeInState > 1) {
						subState = 1;
					}
					break;
				default:
					break;
			}
			// The subState < 4 test keeps an active fumes sequence from being restarted.
			// nextTimeCanBlowFumes starts at 0, so the first fumes are available as soon as the
			// target is within range, even while still running in case 1 or 2.
			if (subState < 4 && distanceToTarget < maxDistanceForFumes && Time.timeSinceLevelLoad > nextTimeCanBlowFumes) {
				subState = 4;
			}
			animAudio.processAttackSounds(0.6f);
		} else {
			subState = 1;
			mode = defaultIdleState;
		}
	}
	
	protected override void processForcedRunToDestinationState() {
		switch(subState) {
			case 1:
				// The run only starts once the body is stable both sideways and frontally, within
				// 0.3.
				if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
					headAnimator.CrossFade("HeadIdle", 0.3f);
					jointStrengthControl.setHeadNormalStrength();
					runInit(0.5f, 4);
					subState = 2;
				}
				break;
			case 2:
				// Within 3 units in 2D and on the same floor, it slows to a walk for the final
				// approach.
				if (Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.position) < 3 && sameFloor(motionTarget.transform.position, -0.5f, 2.5f)) {
					walkInit(0.5f, 1.5f);
					timeWalking = 0;
					subState = 3;
				}
				break;
			case 3:
				float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.position);
				timeWalking += Time.deltaTime;
				// Because && binds tighter than ||, the 5 s timeout alone also ends the move,
				// whatever the floor.
				if (distance < 1 && sameFloor(motionTarget.transform.position, -0.5f, 2.5f) || timeWalking > 5) {
					subState = 1;
					mode = defaultIdleState;
				}
				break;
		}
	}
	
	/// <summary>
	/// Case 1 starts walking once the body is stable. Case 2 finishes on arrival within 1 unit on
	/// the same floor.
	/// </summary>
	protected override void processForcedWalkToDestinationState() {
		switch(subState) {
			case 1:
				if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
					headAnimator.CrossFade("HeadIdle", 0.3f);
					jointStrengthControl.setHeadNormalStrength();
					walkInit(0.5f, 1.5f);
					timeWalkingInVicinity = 0;
					subState = 2;
				}
				break;
			case 2:
				float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.position);
				if (distance < 1 && sameFloor(motionTarget.transform.position, -0.5f, 2.5f)) {
					subState = 1;
					mode = defaultIdleState;
				} else if (distance < 6 && sameFloor(motionTarget.transform.position, -0.5f, 2.5f)) {
					// Time only accumulates while within 6 units on the same floor. After more
					// than 6 s there, it gives up and idles, so circling near the target cannot
					// loop forever.
					timeWalkingInVicinity += Time.deltaTime;
				}
				if (timeWalkingInVicinity > 6) {
					subState = 1;
					mode = defaultIdleState;
				}
				break;
		}
	}

	/// <summary>
	/// The four init helpers share this shape. Only activityMode, the clip names and the animator
	/// speed differ.
	/// </summary>
	private void idleInit(float crossPhade) {
		activityMode = ActivityMode.IDLE;
		legsAnimator.CrossFade("BackIdle", crossPhade);
		armsAnimator.CrossFade("FrontIdle", crossPhade);
		legsAnimator.speed = 1;
		armsAnimator.speed = 1;
	}
	
	private void walkInit(float crossPhade, float walkSpeed) {
		activityMode = ActivityMode.WALK;
		legsAnimator.CrossFade("BackWalk", crossPhade);
		armsAnimator.CrossFade("FrontWalk", crossPhade);
		legsAnimator.speed = walkSpeed;
		armsAnimator.speed = walkSpeed;
	}

	private void runInit(float crossPhade, float runSpeed) {
		activityMode = ActivityMode.RUN;
		legsAnimator.CrossFade("BackRun", crossPhade);
		armsAnimator.CrossFade("FrontRun", crossPhade);
		legsAnimator.speed = runSpeed;
		armsAnimator.speed = runSpeed;
	}

	/// <summary>
	/// Same run clips as runInit; only activityMode differs, which selects processAttacking's
	/// stronger steering.
	/// </summary>
	private void attackInit(float crossPhade, float runSpeed) {
		activityMode = ActivityMode.ATTACK;
		legsAnimator.CrossFade("BackRun", crossPhade);
		armsAnimator.CrossFade("FrontRun", crossPhade);
		legsAnimator.speed = runSpeed;
		armsAnimator.speed = runSpeed;
	}

	// Called by animation event.
	public void overrideDirection(float force, float speed) {
		direction(force, speed);
	}
	
	// Called by animation event.
	public void overrideBalacing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed) {
		balancing(forwardBalancingForce, sidewaysBalancingForce, forwardBalancingSpeed, sidewaysBalancingSpeed);
	}

    /// <summary>
    /// Entry point for the first-person bite. Each call advances the state by one step, so it has
    /// to be called every frame.
    /// </summary>
    public void processFightStateInFPS()
    {
	    FireInFPS();
	}

	private void FireInFPS()
	{
		// UserUseBite is a one-shot request: it is consumed here and only arms isStartAttack.
		if (UserUseBite)
		{
			if (!isStartAttack)
			{
				isStartAttack = true;
			}
			
			UserUseBite = false;
		}
		
		if(isStartAttack)
		{
			// With no enemy in sight, the armed bite is cancelled without playing.
			if (enemySearcher.getClosestEnemy() == null)
			{
				isStartAttack = false;
			}
			else
			{
				// stateFps 0 means ready to strike once the 1.5–1.6 s cooldown has passed;
				// stateFps 1 means a strike is playing.
				if (Time.timeSinceLevelLoad > timeTillNextFireFPS && stateFps == 0)
				{
					if (headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttack"))
					{
						headAnimator.CrossFade("HeadAttack2", 0.2f);
					}
					else
					{
						headAnimator.CrossFade("HeadAttack", 0.2f);
					}
					stateFps = 1;
					timeTillNextFireFPS = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.5f,1.6f);
				}
				else if(stateFps == 1)
				{
					// After 1.5 s the strike ends, the head returns to idle and the bite disarms,
					// so each UserUseBite request gives at most one strike.
					timeInStateFPS += Time.deltaTime;
					if (timeInStateFPS > 1.5f)
					{
						timeInStateFPS = 0;
						stateFps = 0;
						isStartAttack = false;
						headAnimator.CrossFade("HeadIdle", 0.2f);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Scales with the creature: at scale 2, being 6 units up counts as off the ground.
	/// </summary>
	protected override float heightConsideredOffGround() {
		return 3 * getPropsOverride().getScale();
	}

	/// <summary>
	/// Every change to the shared count rescales the audio periods for all Gorgons.
	/// </summary>
	public override void increaseAliveCount() {
		aliveCount++;
		GorgonAudio.updatePeriodTimes(aliveCount);
	}
	
	public override void decreaseAliveCount() {
		aliveCount--;
		GorgonAudio.updatePeriodTimes(aliveCount);
	}

	protected override IJointStrengthControl getJointStrengthControl() {
		return jointStrengthControl;
	}

	public override float forcedMoveFinalDestinationSeparation() {
		return 2.5f;
	}

	public override float getPrice() {
		return 60;
	}

	public override int getPrefabIndex() {
		return prefabIndex;
	}

}
