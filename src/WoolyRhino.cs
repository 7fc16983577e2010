/*
 * Steers a physics-driven rhino through the hooks of its Dinosaur base class. The idling, walking
 * and running hooks apply balance, heading and run forces only while the body is stable and always
 * end with a balance check, while the AI state hooks pick animations and move motionTarget. Each
 * AI state treats subState 1 as its entry step, does its setup and moves on; every switch of mode
 * resets subState to 1 so the next state sets itself up. Falls weaken the joints and turn peak
 * fall speed into damage, and a static count shared by all rhinos feeds RhinoAudio.
 */
using UnityEngine;

public class WoolyRhino : Dinosaur {
	public int prefabIndex;
	public float price;

	//for walk and run animation
	public Animator frontLegsAnimator;
	public Animator backLegsAnimator;

	public Transform headPullRef;

	public Rigidbody FrontFoot1;
	public Rigidbody FrontFoot2;
	public Rigidbody BackFoot1;
	public Rigidbody BackFoot2;

	public Transform torsoMid;

	public WoolyRhinoJointStrengthControl jointStrengthControl;
	
	public WoolyRhinoAudio rhinoAudio;

	public SteelRhinoSpike spikes;
	
	public UnityEngine.AI.NavMeshAgent navMeshAgent;

	/// <summary>
	/// Set during a charge dash in the fight state; it freezes motionTarget and raises the run
	/// force from 2000 to 2500, and is cleared by CloseSpurtState after 3 s or once the enemy is
	/// over 6 units away.
	/// </summary>
	private bool isSpurt;

	/// <summary>
	/// Absolute times on the Time.timeSinceLevelLoad clock; this one is shared by the idle and
	/// search states, so a head move scheduled in one carries over to the other.
	/// </summary>
	private float timeTillNextHeadMovement;
	private float timeTillNextSearchMove;
	/// <summary>
	/// Seconds spent in the current walk sub-state, used as a timeout: 10 s in search, 5 s in the
	/// forced run.
	/// </summary>
	private float timeWalking;
	private float timeTillHeadAttackChange;
	/// <summary>
	/// Grows only while within 5 units of the target on the same floor, so a forced walk far from
	/// its target never times out.
	/// </summary>
	private float timeWalkingInVicinity;
	
	private static int rhinosAliveCount;

    protected override void extraStartProcessing()
    {
        backSpineRigidBody.maxAngularVelocity = 15f;
    }

    protected override void extraFixedUpdateProcessing()
    {

    }
	
	protected override void processIdling() {
		// Balance and heading forces are skipped while the body fails either stability check, but
		// checkBalance still runs every time.
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
			balancing(2000.0f, 2000.0f, 7.0f, 7.0f);
		}
		
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000.0f, 5.0f);
	}

	protected override void processWalking()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
			balancing(4000.0f, 4000.0f, 7.0f, 7.0f);
			direction(2000.0f, 2f);
		}
		
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000.0f, 5.0f);
	}

	protected override void processRunning()
	{
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
		    balancing(2400.0f, 2400.0f, 10.0f, 10.0f);
		    // The second direction argument is 7 while the nav mesh agent is enabled and 5
		    // otherwise.
		    if (navMeshAgent.enabled)
		    {
		        direction(4000.0f, 7f);
		    }
		    else
		    {
		        direction(4000.0f, 5f);
		    }

		    if (isSpurt)
		    {
		        applyRunForces(2500.0f, 1400.0f, 6.0f);
		    }
		    else
		    {
		        applyRunForces(2000.0f, 1400.0f, 6.0f);
		    }

		    rhinoAudio.processChargeSounds(2f);
		}
		
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000.0f, 5.0f);
	}

	protected override void processAttacking()
	{}
	
	
	
	private void walkInit(float crossPhade, float walkSpeed) {
		activityMode = ActivityMode.WALK;
		
		// Animator.CrossFade takes a normalized transition duration rather than seconds; speed
		// then scales playback of both leg animators alike.
		frontLegsAnimator.CrossFade("Walk", crossPhade);
		backLegsAnimator.CrossFade("Walk", crossPhade);
		
		frontLegsAnimator.speed = walkSpeed;
		backLegsAnimator.speed = walkSpeed;
	}
	
	private void idleInit(float crossPhade) {
		
		activityMode = ActivityMode.IDLE;
		
		frontLegsAnimator.CrossFade("Idle", crossPhade);
		backLegsAnimator.CrossFade("Idle", crossPhade);
		
		frontLegsAnimator.speed = 1.0f;
		backLegsAnimator.speed = 1.0f;

		
	}
	
	private void runInit(float crossPhade, float runSpeed) {
		
		
		activityMode = ActivityMode.RUN;
		
		frontLegsAnimator.CrossFade("Run", crossPhade);
		backLegsAnimator.CrossFade("Run", crossPhade);
		
		frontLegsAnimator.speed = runSpeed;
		backLegsAnimator.speed = runSpeed;
	}
	
	protected override void processIdleState() {
		if (subState == 1) {
			idleInit(0.5f);
			jointStrengthControl.restoreHeadStrength();
			subState = 2;
		}
		
		// An enemy switches straight to FIGHT and aims motionTarget at its closest damage point,
		// resetting subState so the fight entry step runs next.
		if (enemySearcher.getClosestEnemy() != null) {
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
		
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(3f, 6f);
			// Integer Random.Range excludes the upper bound, so m is 0 to 4 and exactly one of the
			// five head clips is chosen every 3 to 6 s.
			int m = Random.Range(0, 5);
			if (m == 0) {
				headAnimator.CrossFade("HeadLeft", 1);
			} else if (m == 1) {
				headAnimator.CrossFade("HeadRight", 1);
			} else if (m == 2) {
				headAnimator.CrossFade("HeadIdle", 1);
			} else if (m == 3) {
				headAnimator.CrossFade("HeadLeft2", 1);
			} else if (m == 4) {
				headAnimator.CrossFade("HeadRight2", 1);
			}
		}
		
		rhinoAudio.processIdleSounds();
	}
	
	protected override void processEnemySearchState() {
		
		// Sub-states run 1, then 4, 2, 3, 4, 2 and so on: 4 waits until timeTillNextSearchMove, 2
		// picks a nearby point, 3 walks to it.
		if (subState == 1) {
			headAnimator.speed = 1.5f;
			idleInit(0.5f);
			jointStrengthControl.restoreHeadStrength();
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
			subState = 4;
		} else if (subState == 2) {
			// The target is offset 2 to 3.5 units along the flattened right and forward axes, each
			// scaled by Util.negOrPos(); the axes are not renormalized after zeroing y, so a
			// tilted body gets a shorter horizontal offset.
			motionTarget.transform.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * Random.Range(2.0f, 3.5f) * Util.negOrPos()
				+ new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * Random.Range(2.0f, 3.5f) * Util.negOrPos();
			walkInit(0.5f, 2f);
			timeWalking = 0f;
			subState = 3;
		} else if (subState == 3) {
			
			float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			
			// Stops on arrival within 0.5 or after 10 s; inside 1.5 the legs slow with distance,
			// e.g. 1.0 gives speed 1.5, below the walk speed of 2.
			if (dist < 0.5f || timeWalking > 10f) {
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 5f);
				subState = 4;
			} else if (dist < 1.5f) {
    		    setLimbsSpeed(dist + 0.5f);
			}
			
		} else if (subState == 4) {
			if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
				subState = 2;
			}
		}
		
		if (enemySearcher.getClosestEnemy() != null) {
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			headAnimator.speed = 1.0f;
			subState = 1;
			mode = AIMode.FIGHT;
		}
		
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
			int m = Random.Range(0, 5);
			if (m == 0) {
				headAnimator.CrossFade("HeadLeft", 1);
			} else if (m == 1) {
				headAnimator.CrossFade("HeadRight", 1);
			} else if (m == 2) {
				headAnimator.CrossFade("HeadIdle", 1);
			} else if (m == 3) {
				headAnimator.CrossFade("HeadLeft2", 1);
			} else if (m == 4) {
				headAnimator.CrossFade("HeadRight2", 1);
			}
		}
		
		rhinoAudio.processIdleSounds();
	}
	
	protected override void processFightState() {
		if (subState == 1) {
			timeTillHeadAttackChange = 0.0f;
			runInit(0.5f, 2.5f);
			subState = 2;
		} else if (subState == 2) {
			if (enemySearcher.getClosestEnemy() != null) {
				if (!isSpurt) {
					motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
				}

				// Distance is measured from the enemySearcher transform, not the body; at exactly
				// 4 or 6 no dash starts or ends.
				float distance = Util.getDistance2D(enemySearcher.transform.position, enemySearcher.getClosestDamagePoint().transform.position);

				if (distance < 6.0f && distance > 4.0f && !isSpurt) {
					isSpurt = true;
					// Mirrors the searcher past the target so the dash runs through it: searcher
					// at (0,0,0) and target at (5,0,0) give (10,0,0), keeping the target's height.
					Vector3 overshoot = motionTarget.transform.position + (motionTarget.transform.position - enemySearcher.transform.position);
					motionTarget.transform.position = new Vector3(overshoot.x, motionTarget.position.y, overshoot.z);
					Invoke("CloseSpurtState", 3f);
				} else if (distance > 6.0f && isSpurt) {
					isSpurt = false;
					CancelInvoke("CloseSpurtState");
				}
				if (distance < 5.0f && spikes != null)
					spikes.spikeHit(motionTarget.transform.position);
				
				
				// Within 1.5 a head attack starts every 2 to 4 s, with its push delayed 0.8 s by
				// HeadAttackForce; between 1.5 and 10 the head is pulled down instead.
				if (distance < 1.5f) {
					if (Time.timeSinceLevelLoad > timeTillHeadAttackChange) {
						timeTillHeadAttackChange = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
						headAnimator.CrossFade("HeadAttack", 0.5f);
						Invoke("HeadAttackForce", 0.8f);
						jointStrengthControl.stiffenHeadStrength();
						
					}
				} else if (distance < 10f && distance > 1.5f) {
					headRigidBody.AddForceAtPosition(-Vector3.up * 6000.0f, headPullRef.position);
				} else {
					// At 10 or more, and at exactly 1.5, the head returns to idle and the timer
					// resets so the next close approach attacks at once; only the front legs are
					// forced back to Run.
					timeTillHeadAttackChange = 0.0f;
					if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadIdle")) {
						headAnimator.Play("HeadIdle");
						jointStrengthControl.restoreHeadStrength();
					}
					
					if (activityMode != ActivityMode.RUN) {
						frontLegsAnimator.Play("Run");
						activityMode = ActivityMode.RUN;
					}
				}

				// Pushes both back feet down on every call while an enemy exists, whichever
				// distance branch ran.
				BackFoot1.AddForce(new Vector3(0, -1800.0f, 0));
				BackFoot2.AddForce(new Vector3(0, -1800.0f, 0));
			} else {
				subState = 1;
				mode = defaultIdleState;
			}
		}
		
		rhinoAudio.processAttackSounds();
	}

	private void CloseSpurtState()
	{
	    isSpurt = false;
	}
	
	protected override void processForcedRunToDestinationState() {
		if (subState == 1) {
			headAnimator.CrossFade("HeadIdle", 0.3f);
			runInit(0.5f, 2.5f);
			jointStrengthControl.restoreHeadStrength();
			subState = 2;
			return;
		}
		
		if (subState == 2) {
			// Within 4 units on the same floor the run drops to a walk for the final approach.
			if (Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 4f && sameFloor(motionTarget.transform.position, 0.0f, 2.5f)) {
				walkInit(0.5f, 2f);
				timeWalking = 0f;
				subState = 3;
				return;
			}
		} else if (subState == 3){
			float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			if ((dist < 0.5f && sameFloor(motionTarget.transform.position, 0.0f, 2.5f)) || timeWalking > 5f) {
				subState = 1;
				mode = defaultIdleState;
			}
		}
		
	}

	protected override void processForcedWalkToDestinationState() {
		if (subState == 1) {
			headAnimator.CrossFade("HeadIdle", 0.3f);

			walkInit(0.5f, 2.0f);
			
			jointStrengthControl.restoreHeadStrength();

			timeWalkingInVicinity = 0f;
			subState = 2;
			return;
		}
		
		if (subState == 2) {
			float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			if ((dist < 0.5f && sameFloor(motionTarget.transform.position, 0.0f, 2.5f))) {
				subState = 1;
				mode = defaultIdleState;
			} else if (dist < 5 && sameFloor(motionTarget.transform.position, 0.0f, 2.5f)) {
				timeWalkingInVicinity += Time.deltaTime;
			}
			if (timeWalkingInVicinity > 6f) {
                subState = 1;
                mode = defaultIdleState;				
			}
		}
	}
	
	private void setLimbsSpeed(float speed) {
		frontLegsAnimator.speed = speed;
		backLegsAnimator.speed = speed;
	}

	public override Vector3 getHeightReferencePos()
	{
		return backSpineRigidBody.transform.position;
	}
	
	protected override float heightConsideredOffGround() {
		return 6.5f * getPropsOverride().getScale();
	}
	
	protected override void offTheGroundExtraProcessing() {
		// Joints go near limp for the fall, and maxFallSpeed is reset so only this fall's speed is
		// measured.
		jointStrengthControl.breakLimbsTemporarily();
		maxFallSpeed = 0.0f;
	}
	
	protected override void processingFallingExtraProcessing() {
		if (backSpineRigidBody.velocity.magnitude > maxFallSpeed)
			maxFallSpeed = backSpineRigidBody.velocity.magnitude;
	}
	
	protected override void hitTheGroundExtraProcessing()
	{
		// The value grows with the square of the peak fall speed: 10 gives the full default
		// initial health, 5 gives a quarter.
		float newHealth = maxFallSpeed * maxFallSpeed / 100.0f * damageProcessorScript.getDefaultInitHealth();
		
		damageProcessorScript.processDamageExtra(newHealth);
	}
	
	public override float forcedMoveFinalDestinationSeparation() {
		return 2.0f;
	}

	public override void increaseAliveCount ()
	{
		rhinosAliveCount++;
		RhinoAudio.updatePeriodTimes(rhinosAliveCount);
	}
	
	public override void decreaseAliveCount ()
	{
		rhinosAliveCount--;
		RhinoAudio.updatePeriodTimes(rhinosAliveCount);
	}
	
	
	public override float getPrice() {
		return price;
	}

	public override int getPrefabIndex ()
	{
		return prefabIndex;
	}

	private void HeadAttackForce()
	{
		// Pushes the head with 20000 along the unit vector from headPullRef to the target; with
		// the fallback target the vector is zero, and Vector3.Normalize then returns zero, so no
		// force is applied.
		headRigidBody.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - headPullRef.position) * 20000.0f, headPullRef.position);
	}

	private Vector3 getTargetPoint()
	{
		try
		{
			// Enemies over 200 mass are aimed at their closest damage point, lighter ones at their
			// midpoint; any exception, such as getClosestEnemy returning null, falls back to
			// headPullRef.
			if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200)
				return enemySearcher.getClosestDamagePointPosition();
			else
				return enemySearcher.getClosestEnemyMidPointPosition();
		}
		catch (System.Exception)
		{
			return headPullRef.position;
		}
	}
	protected override IJointStrengthControl getJointStrengthControl ()
	{
		return jointStrengthControl;
	}
}
