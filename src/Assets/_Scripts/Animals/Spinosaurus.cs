/*
 * Drives one Spinosaurus. The Dinosaur overrides choose the locomotion forces for idling, walking
 * and running. The per-mode state methods run small state machines keyed on subState and switch
 * leg clips through idleInit, walkInit, walkBackwardsInit and runInit. Idle and search modes
 * wander and glance around until enemySearcher reports an enemy, which flips mode to FIGHT.
 * Fighting chases the closest damage point, grabs and bites, and once jawBite pierces prey it
 * either crushes small prey on a fixed timeline or shakes larger prey for repeated damage, with
 * setSubstate resetting the shared phase counters on every transition.
 */
using UnityEngine;
using UnityEngine.AI;

public class Spinosaurus : Dinosaur {

	public int prefabIndex;
	
	public GameObject crunchBloodExplosionPrefab;

	public AudioClip crushSound;

	public Rigidbody leftFootRigidBody;
	public Rigidbody rightFootRigidBody;
	public Rigidbody leftHandRigidBody;
	public Rigidbody rightHandRigidBody;
	
	public Transform leftHandPullPos;
	public Transform rightHandPullPos;
	public Transform headTwistPos;
	public Transform headPullPos1;
	public Transform headPullPos2;
	public Transform headPullRef;
	public Transform frontSpinePullPos;

	public SpinosaurusAudio dinoAudio;
	public SpinosaurusJointStrengthControl jointStrengthControl;
	public ClawHook jawBite;
	public ClawHook leftClawHook;
	public ClawHook rightClawHook;

	private float damageMultiplier;

    /// <summary>
    /// Static, so it is shared by every Spinosaurus. increaseAliveCount and decreaseAliveCount keep
    /// it and SpinosaurusAudio's shared periods in step.
    /// </summary>
    private static int aliveCount;

	protected override void extraStartProcessing() {
		// Caps the spin of both spine bodies at 15 rad/s, the unit Unity uses for
		// maxAngularVelocity, so large torques such as the 160000 shake torque below cannot spin
		// the torso arbitrarily fast.
		backSpineRigidBody.maxAngularVelocity = 15f;
		frontSpineRigidBody.maxAngularVelocity = 15f;
	}
	
	protected override void extraFixedUpdateProcessing() {}

	protected override void processIdling() {
		// Balancing forces are applied only while both stability checks pass, at 0.3 sideways and
		// 0.5 frontal. checkBalance runs on every call, so it still acts after the body has tipped
		// past those limits.
		if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
			balancing(40000f, 30000f, 10f, 7f);
		}

		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 25000f, 5f);
	}

	protected override void processWalking() {
		if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
			balancing(60000f, 40000f, 10f, 7f);
			// Walking and running share the thresholds and balancing arguments. They differ only
			// in steering (20000 against 35000) and in the run-force arguments (2500/1500/2
			// against 4600/2000/4).
			direction(20000f, 1.5f);
			applyRunForces(2500f, 1500f, 2f);
		}
		
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 25000f, 5f);
	}

	protected override void processRunning() {
		if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
			balancing(60000f, 40000f, 10f, 7f);
			direction(35000f, 2.5f);
			applyRunForces(4600f, 2000f, 4f);
		}
		
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 25000f, 5f);
	}
	
	protected override void processAttacking() {}

	/// <summary>
	/// Chase gait in fight mode: 1 runs and 2 walks, and setMotion switches between them.
	/// </summary>
	private int motionState = 1;

	/// <summary>
	/// These are absolute deadlines compared against Time.timeSinceLevelLoad.
	/// </summary>
	private float timeTillNextHeadMovement;
	private float timeTillNextSearchMove;
	private float timeWalking;

	/// <summary>
	/// attackState steps through timed phases inside fight substates 3 and 4. timeInState counts up
	/// in substate 3 but serves as a countdown in substate 4.
	/// </summary>
	private int attackState;
	private float timeInState;
	private float distanceToTarget;
	private float swingForce;
	private float turnDir;

	/// <summary>
	/// grab and bite each keep a deadline for the next cycle and another for the end of a 0.5 s
	/// force window.
	/// </summary>
	private float timeTillNextGrab;
	private float timeToGrabUntil;

	private float timeTillNextBite;
	private float timeToBiteUntil;

	private float timeWalkingInVicinity;

	protected override void processIdleState() {
		// subState 1 initialises once, after which 2 simply idles.
		if(subState == 1) {
			idleInit(0.2f);
			jointStrengthControl.setHeadNormalStrength();
			subState = 2;
		}
		
		// check for any potential enemies
		if(enemySearcher.getClosestEnemy() != null) {
			subState = 1;
			mode = AIMode.FIGHT;
		}

		// Every 2 to 4 s one of five head glances is picked. Random.Range with int arguments
		// excludes the upper bound, so randomMotion runs from 0 to 4 and every branch is
		// reachable.
		if(Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
			
			int randomMotion = Random.Range(0, 5);
			
			if(randomMotion == 0) {
				headAnimator.CrossFade("HeadLeft", 0.6f);
			}
			
			else if(randomMotion == 1) {
				headAnimator.CrossFade("HeadRight", 0.6f);
			}
			
			else if(randomMotion == 2) {
				headAnimator.CrossFade("HeadIdle", 0.6f);
			}
			
			else if(randomMotion == 3) {
				headAnimator.CrossFade("HeadLeft2", 0.6f);
			}
			
			else if(randomMotion == 4) {
				headAnimator.CrossFade("HeadRight2", 0.6f);
			}
		}
	}

	protected override void processEnemySearchState() {
		// The search cycle works as follows. State 1 initialises and goes straight to 4 with a 1
		// to 3 s wait. State 4 waits for the deadline, 2 picks a wander point, 3 walks to it, and
		// then it returns to 4 with a 6 to 11 s wait.
		if(subState == 1) {
			idleInit(0.2f);
			jointStrengthControl.setHeadNormalStrength();
			
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
			
			subState = 4;
		}
		
		else if(subState == 2) {
			// The offset is 6 to 11 units along the flattened right axis plus 6 to 11 units along
			// the flattened forward axis, each with a random sign, so the point lands in one of
			// four diagonal quadrants. For example, right (1,0,0), forward (0,0,1), draws of 8 and
			// 7 and signs + and − give (8,0,−7), about 10.6 units away. The flattened axes are not
			// renormalised, so a tilted spine gives a shorter offset.
			motionTarget.transform.position = 
				backSpineRigidBody.transform.position
				+
				new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * Random.Range(6f, 11f) * Util.negOrPos()
				+
				new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) * Random.Range(6f, 11f) * Util.negOrPos();
					
			walkInit(0.3f, 1f);
				
			timeWalking = 0f;

			subState = 3;
		}
			
		else if(subState == 3) {
			float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
				
			timeWalking += Time.deltaTime;
				
			// The walk ends on arrival within 1 unit in 2D, or after 10 s so that an unreachable
			// point cannot stall the search.
			if(distance < 1f || timeWalking > 10f) {
				idleInit(0.5f);
					
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(6f, 11f);
					
				subState = 4;
			}
		}
			
		else if(subState == 4) {
			if(Time.timeSinceLevelLoad > timeTillNextSearchMove) {
				subState = 2;
			}
		}
		
		// check for any potential enemies
		if(enemySearcher.getClosestEnemy() != null) {
			subState = 1;
			mode = AIMode.FIGHT;
		}

		if(Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
			
			int randomMotion = Random.Range(0, 5);
			
			if(randomMotion == 0) {
				headAnimator.CrossFade("HeadLeft", 0.6f);
			}
			
			else if(randomMotion == 1) {
				headAnimator.CrossFade("HeadRight", 0.6f);
			}
			
			else if(randomMotion == 2) {
				headAnimator.CrossFade("HeadIdle", 0.6f);
			}
			
			else if(randomMotion == 3) {
				headAnimator.CrossFade("HeadLeft2", 0.6f);
			}
			
			else if(randomMotion == 4) {
				headAnimator.CrossFade("HeadRight2", 0.6f);
			}
		}
	}

	protected override void processFightState() {
		// Each frame that has an enemy, the motion target snaps to the enemy's closest damage
		// point and the 2D distance is refreshed. Without an enemy, distanceToTarget keeps its
		// last value.
		if(enemySearcher.getClosestEnemy() != null) {		
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			
			distanceToTarget = 
				Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
		}
		
		// Fight substates: 1 sets the attack head pose, 2 chases, grabs and bites, 3 crushes small
		// pierced prey, and 4 shakes larger pierced prey.
		if(subState == 1) {
			headAnimator.CrossFade("HeadAttack", 0.5f);

			setSubstate(2);
		}
		
		else if(subState == 2) {
			jointStrengthControl.setHeadAttackStrength();

			setMotion();
			
			// Grab and bite fire only within 9 units, which lies inside the 10-unit threshold
			// where setMotion switches to walking.
			if(enemySearcher.getClosestEnemy() != null && distanceToTarget < 9f) {
				grab();
			
				bite();
			}
			
			// The guard matters because getTargetPoint dereferences the closest enemy.
			if(enemySearcher.getClosestEnemy() != null)
			headRigidBody.AddForceAtPosition(
				(Vector3.Normalize(getTargetPoint() - headPullRef.position) * 2000f), 
				headPullPos1.position);
				
			if(jawBite.isPiercing()) {
				// Prey counts as small only if its mass is below 250 and its initial health is
				// below 1000. For example, prey with mass 200 and initial health 1200 goes to the
				// shake branch.
				if(jawBite.getPiercedAnimalMass() < 250f && jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth() < 1000f) {
					setSubstate(3);
				}
				
				else {
					setSubstate(4);
				}
			}
		}
		
		else if(subState == 3) {
			// The crush timeline runs on timeInState from entry: crush pose at 0 s, sound at 0.6
			// s, kill at 0.8 s, twist until 0.95 s, horizontal swing from 1.4 to 1.9 s, release at
			// 1.9 s, and a return to substate 1 at 2.2 s.
			timeInState += Time.deltaTime;
			
			if(attackState == 1) {
				idleInit(0.5f);
				jointStrengthControl.setHeadNormalStrength();
				
				headAnimator.CrossFade("HeadCrush", 0.5f);
				
				attackState = 2;
			}
			
			else if(attackState == 2) {
				if(timeInState > 0.6f) {
					AudioManager.addAudioJob(new AudioJob(crushSound, headPullRef.position, 0.5f, 0.7f));
					
					attackState = 3;
				}
			}
		
			else if(attackState == 3) {
				if(timeInState > 0.8f) {
					if(GameSettings.isGoreOn()) {
						GameObject temp = 
							Instantiate(crunchBloodExplosionPrefab, jawBite.getPiercedRigidBody().transform.position, Quaternion.identity);
						temp.GetComponent<BloodSingleExplosion>().bloodType = jawBite.getPiercedAnimalScript().getDamageProcessor().getBloodType();
						temp.transform.parent = transform;
					}
				
					jawBite.getPiercedAnimalScript().kill();
					
					// The sign is drawn once per kill and reused in both the twist and the swing
					// phases.
					swingForce = 10000f * Util.negOrPos();
					
					attackState = 4;
				}
			}
		
			else if(attackState == 4) {
				jointStrengthControl.setHeadAttackStrength();
			
				if(timeInState < 0.95f) {
					// The twist pushes along the head's own forward axis at the twist point with
					// the opposite sign, at a magnitude of 15000 (1.5 × 10000).
					headRigidBody.AddForceAtPosition(
						headRigidBody.transform.forward * swingForce * (-1.5f), 
						headTwistPos.position);
				}
				
				if(timeInState > 1.4f) {
					attackState = 5;
				}
			}
			
			else if(attackState == 5) {
				headRigidBody.AddForceAtPosition(
					Vector3.Normalize(new Vector3(headRigidBody.transform.forward.x, 0f, headRigidBody.transform.forward.z)) * swingForce, 
					headPullPos1.position);
				
				if(timeInState > 1.9f) {
					jawBite.stopPiercing();

					attackState = 6;
				}
			}
		
			// Losing the grip before the sound (attackState 1 or 2) aborts to substate 1. After
			// the kill, the sequence runs on to 2.2 s even though the jaw is released at 1.9 s.
			if(!jawBite.isPiercing() && attackState <= 2) {
				setSubstate(1);
			}
			
			else if(timeInState > 2.2f) {
				setSubstate(1);
			}
		}
		
		else if(subState == 4) {
			// Each shake cycle works as follows. attackState 1 picks a move and starts a 1.5 to
			// 1.9 s countdown; when the countdown runs out, damage is dealt and the cycle restarts
			// at 1. Held prey therefore takes a hit every 1.5 to 1.9 s.
			if(attackState == 1) {
				headAnimator.CrossFade("HeadCrush", 0.2f);
				jointStrengthControl.setHeadNormalStrength();
				
				// About 65% of cycles stand and shake in place; the rest walk backwards while
				// turning to one side.
				if(Util.rand(0f, 1f) > 0.35f) {
					idleInit(0.5f);
				
					timeInState = Util.rand(1.5f, 1.9f);
					
					attackState = 2;
				}
				
				else {
					walkBackwardsInit(0.3f, 1.5f);
				
					turnDir = Util.negOrPos();
					
					timeInState = Util.rand(1.5f, 1.9f);
					
					attackState = 3;
				}
			}
			
			else if(attackState == 2) {
				timeInState -= Time.deltaTime;
				
				leftFootRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
				rightFootRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
				
				// The remainder of the countdown modulo 0.8 gives alternating yaw pulses: 0 to 0.2
				// twists one way and 0.4 to 0.6 the other. For example, 1.7 leaves 0.1 (positive
				// torque) and 1.3 leaves 0.5 (negative torque).
				if(timeInState % 0.8f > 0f && timeInState % 0.8f < 0.2f) {
					backSpineRigidBody.AddRelativeTorque(new Vector3(0f, 160000f, 0f));
				}
				
				else if(timeInState % 0.8f > 0.4f && timeInState % 0.8f < 0.6f) {
					backSpineRigidBody.AddRelativeTorque(new Vector3(0f, -160000f, 0f));
				}
				
				if(timeInState < 0f) {
					// Damage is 260 × damageMultiplier, and that field stays 0 until
					// setDamageMultiplier is called.
					jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(260f * damageMultiplier, Random.Range(0, 10000), this);

					attackState = 1;
				}
			}
			
			else if(attackState == 3) {
				timeInState -= Time.deltaTime;
			
				// This overrides the damage-point target set at the top of the method this frame,
				// steering toward a point 10 units to the turnDir side while the legs play the
				// backwards walk.
				motionTarget.position = backSpineRigidBody.position + backSpineRigidBody.transform.right * turnDir * 10f;
				
				if(timeInState < 0f) {
					jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(260f * damageMultiplier, Random.Range(0, 10000), this);

					attackState = 1;
				}
			}
			
			// A lost grip or dead prey ends the shake. Dead prey is released explicitly because
			// the jaw still reports piercing.
			if(!jawBite.isPiercing()) {
				setSubstate(1);
			}
			
			else if(!jawBite.getPiercedAnimalScript().isAlive()) {
				jawBite.stopPiercing();

				setSubstate(1);
			}
		}

		// Leaving fight requires no enemy and not being in substate 3, so the crush sequence can
		// finish even when no enemy remains.
		if(enemySearcher.getClosestEnemy() == null && subState != 3) {
			subState = 1;
			mode = defaultIdleState;
		}

		dinoAudio.processAttackSounds();
	}

	/// <summary>
	/// Every substate change goes through here, so timed phases always start at attackState 1 with
	/// timeInState at 0.
	/// </summary>
	private void setSubstate(int state) {
		subState = state;
		timeInState = 0f;
		attackState = 1;
	}

	private void grab() {
		// Only enemies under 200 mass are grabbed. Every 1.5 to 2 s a 0.5 s window pulls both
		// hands toward the target with a force of 1000 each. Callers must ensure that a closest
		// enemy exists.
		if(enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 200f) {
			if(Time.timeSinceLevelLoad > timeTillNextGrab) {
				timeTillNextGrab = Time.timeSinceLevelLoad + Random.Range(1.5f, 2f);
				timeToGrabUntil = Time.timeSinceLevelLoad + 0.5f;
			}
		
			if(timeToGrabUntil > Time.timeSinceLevelLoad) {
				leftHandRigidBody.AddForceAtPosition(
					(Vector3.Normalize(getTargetPoint() - leftHandRigidBody.position) * 1000f), 
					leftHandPullPos.position);
				rightHandRigidBody.AddForceAtPosition(
					(Vector3.Normalize(getTargetPoint() - rightHandRigidBody.position) * 1000f), 
					rightHandPullPos.position);
			}
		}
	}
	
	private void bite() {
		// Every 1.3 to 1.5 s, Play starts one of three bite clips at once. For the next 0.5 s the
		// head is pulled toward the target with a force of 7000, applied at the midpoint of the
		// two pull points.
		if(Time.timeSinceLevelLoad > timeTillNextBite) {
			timeTillNextBite = Time.timeSinceLevelLoad + Random.Range(1.3f, 1.5f);
			timeToBiteUntil = Time.timeSinceLevelLoad + 0.5f;
			
			int biteMotion = Random.Range(0, 3);
		
			if(biteMotion == 0) {
				headAnimator.Play("HeadBite");
			}
			
			else if(biteMotion == 1) {
				headAnimator.Play("HeadBite2");
			}
			
			else if(biteMotion == 2) {
				headAnimator.Play("HeadBite3");
			}
		}

		if(timeToBiteUntil > Time.timeSinceLevelLoad) {
			headRigidBody.AddForceAtPosition(
				(Vector3.Normalize(getTargetPoint() - headPullRef.position) * 7000f), 
				(headPullPos1.position + headPullPos2.position) / 2);
		}
	}

	private void setMotion() {
		// Hysteresis: the gait switches to walking inside 10 units on the same floor while the
		// enemy is not fleeing, and back to running beyond 11 units or off that floor. The 1-unit
		// gap stops it flipping at the boundary.
		if(motionState == 1) {
			runInit(0.2f, 1.6f);
		
			if(distanceToTarget < 10f && sameFloor(motionTarget.transform.position, 2f, 6f) && !isEnemyRunningAway()) {
				motionState = 2;
			}
		}
		
		else if(motionState == 2) {
			walkInit(0.3f, 1f);
		
			if(distanceToTarget > 11f || !sameFloor(motionTarget.transform.position, 2f, 6f)) {
				motionState = 1;
			}
		}
	}

	private Vector3 getTargetPoint() {
		// Enemies over 200 mass are aimed at by their closest damage point and the rest by their
		// midpoint; at exactly 200 the midpoint is used, so grab always uses the midpoint. The
		// method dereferences the closest enemy, so callers must check for null.
		if(enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200f) {
			return enemySearcher.getClosestDamagePointPosition();
		}
			
		return enemySearcher.getClosestEnemyMidPointPosition();
	}

	private bool isEnemyRunningAway() {
		// The enemy counts as fleeing when its forward direction is within 90° of this animal's,
		// meaning both face roughly the same way.
		return 
			enemySearcher.getClosestEnemy() != null 
			&& 
			Vector3.Angle(enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection(), forwardDirection()) < 90f;
	}

	protected override void processForcedRunToDestinationState() {	
		// Waits until the body is upright before running. It switches to walking within 5 units on
		// the same floor and finishes within 1 unit, or after 5 s of walking, then returns to the
		// default idle mode.
		if(subState == 1) {	
			if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
				headAnimator.CrossFade("HeadIdle", 0.3f);
			
				jointStrengthControl.setHeadNormalStrength();
			
				runInit(0.5f, 1.6f);
			
				subState = 2;
			}
		}
		
		else if(subState == 2) {
			if(Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 5f
				&& sameFloor(motionTarget.transform.position, -2f, 6f)) {
			
				walkInit(0.5f, 1f);

				timeWalking = 0f;
			
				subState = 3;
			}		
		}
		
		else if(subState == 3) {
			float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			
			timeWalking += Time.deltaTime;
			
			if((distance < 1f && sameFloor(motionTarget.transform.position, -2f, 6f)) || timeWalking > 5f) {
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	protected override void processForcedWalkToDestinationState() {	
		// Finishes within 1 unit on the same floor. Time is counted only while within 5 units on
		// the same floor, so it gives up after 6 s spent near the target, however long the
		// approach took.
		if(subState == 1) {	
			if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
				headAnimator.CrossFade("HeadIdle", 0.3f);
			
				walkInit(0.5f, 1f);
				
				jointStrengthControl.setHeadNormalStrength();
				
				timeWalkingInVicinity = 0f;
				
				subState = 2;
			}
		}
		
		else if(subState == 2) {
			float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			
			if(distance < 1f && sameFloor(motionTarget.transform.position, -2f, 6f)) {
				subState = 1;
				mode = defaultIdleState;
			}
			
			else if(distance < 5f && sameFloor(motionTarget.transform.position, -2f, 6f)) {
				timeWalkingInVicinity += Time.deltaTime;
			}
			
			if(timeWalkingInVicinity > 6f) {
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	private void idleInit(float crossPhade) {
		// These init helpers replay the leg clip only when the mode, clip name or speed differs,
		// so calling them every frame keeps a single crossfade going instead of restarting it.
		// Backwards walking shares ActivityMode.WALK and is told apart by its clip name.
		if(activityMode != ActivityMode.IDLE
			||
			backLegAnimation != "LegsIdle"
			) {
			activityMode = ActivityMode.IDLE;
			
			backLegAnimatorPlay("LegsIdle", crossPhade);
			
			legsAnimator.speed = 1f;
		}
	}

	private void walkInit(float crossPhade, float walkSpeed) {
		if(activityMode != ActivityMode.WALK
			||
			backLegAnimation != "LegsWalk"
			||
			legsAnimator.speed != walkSpeed
			) {
			activityMode = ActivityMode.WALK;
			
			backLegAnimatorPlay("LegsWalk", crossPhade);
			
			legsAnimator.speed = walkSpeed;	
		}
	}

	private void walkBackwardsInit(float crossPhade, float walkSpeed) {
		if(activityMode != ActivityMode.WALK
			||
			backLegAnimation != "LegsWalkBackwards"
			||
			legsAnimator.speed != walkSpeed
			) {
			activityMode = ActivityMode.WALK;
			
			backLegAnimatorPlay("LegsWalkBackwards", crossPhade);
			
			legsAnimator.speed = walkSpeed;	
		}
	}

	private void runInit(float crossPhade, float runSpeed) {
		if(activityMode != ActivityMode.RUN
			||
			backLegAnimation != "LegsRun"
			||
			legsAnimator.speed != runSpeed
			) {
			activityMode = ActivityMode.RUN;
			
			backLegAnimatorPlay("LegsRun", crossPhade);
			
			legsAnimator.speed = runSpeed;	
		}
	}
	
	protected override float heightConsideredOffGround() {
		// Scales with the prop scale: 6 at scale 1 and 9 at scale 1.5.
		return 6f * getPropsOverride().getScale();
	}

	public override void increaseAliveCount() {
		aliveCount++;
		SpinosaurusAudio.updatePeriodTimes(aliveCount);
	}
	
	public override void decreaseAliveCount() {
		aliveCount--;
		SpinosaurusAudio.updatePeriodTimes(aliveCount);
	}

	public void setDamageMultiplier(float value) {
		damageMultiplier = value;
	}

	protected override IJointStrengthControl getJointStrengthControl() {
		return jointStrengthControl;
	}

	public override float forcedMoveFinalDestinationSeparation() {
		return 3f;
	}

	public override float getPrice() {
		return 150f;
	}

	public override int getPrefabIndex() {
		return prefabIndex;
	}

}
