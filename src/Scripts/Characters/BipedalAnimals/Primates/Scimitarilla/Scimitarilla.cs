/*
 * Drives a scimitar-carrying primate's AI. Per-activity methods apply balance and steering forces,
 * and per-mode state methods pick animations and step through numbered subStates. Idle and search
 * modes switch to fight as soon as an enemy is found. Fight mode closes in by running, or from mid
 * range fires a hook and attacks once it holds, and returns to the default idle mode when the
 * enemy is lost. Forced run and walk modes head to motionTarget and go back to idle on arrival or
 * timeout.
 */
using UnityEngine;

public class Scimitarilla : Primates {

	public ScimitarillaJointStrengthControl jointStrengthControl;
	public ScimitarillaHook hook;

	/// <summary>
	/// These hold absolute times in Time.timeSinceLevelLoad; starting at 0 makes the first head
	/// movement fire on the first update.
	/// </summary>
	private float timeTillNextHeadMovement = 0;
	private float timeTillNextSearchMove = 0;
	
	private float timeWalking = 0;
	private float distanceToTarget;
	private float timeInState;
	private float timeWalkingInVicinity;

	/// <summary>
	/// Static, so a single count is shared by every Scimitarilla instance.
	/// </summary>
	private static int aliveCount = 0;

	protected override void extraStartProcessing() {
		upperSpineRigidBody.maxAngularVelocity = 15;
		lowerSpineRigidBody.maxAngularVelocity = 15;
	}

	protected override void extraFixedUpdateProcessing () {}

	/**
	 * balancing -> keep balance
	 */
	protected override void processIdling() {
		// Balance forces are applied only while both tilt checks pass with tolerance 0.4;
		// checkBalance runs on every call regardless.
		if (isSidewaysDirectionStable (0.4f) && isFrontDirectionStable (0.4f)) {
			balancing(900, 10);
		}

		checkBalance (0.5f, 0.5f, 0.2f, 0.2f, 4000, 7, 0);
	}
	
	protected override void processWalking() {
		if (isSidewaysDirectionStable (0.4f) && isFrontDirectionStable (0.4f)) {
			balancing(900, 10);
			direction(250, 4);
		}
		
		checkBalance (0.5f, 0.5f, 0.2f, 0.2f, 4000, 7, 0);
	}
	
	protected override void processRunning() {
		if (isSidewaysDirectionStable (0.4f) && isFrontDirectionStable (0.4f)) {
			balancing(1200, 10);
			direction(400, 7);
			applyRunForces(500, 300, 4);
		}
		
		checkBalance (0.5f, 0.5f, 0.2f, 0.2f, 4000, 7, 0);
	}
	
	protected override void processAttacking() {
		if (isSidewaysDirectionStable (0.6f) && isFrontDirectionStable (0.6f)) {
			balancing(1500, 10);
			direction(400, 7);
		}

		checkBalance (0.6f, 0.6f, 0.2f, 0.2f, 4000, 7, 0);
	}
	
	/**
	 * Idling around 
	 * */
	protected override void processIdleState() {
		// subState 1 does one-time setup and then moves to 2, where only the enemy check and head
		// movement run.
		if (subState == 1) {
			idleInit(0.5f);
			// Make sure to always detache the hook here
			hook.reset ();
			jointStrengthControl.setArmsNormalStrength ();
			subState = 2;
		}

		// Initially the search state may change to fight state 
		if (enemySearcher.getClosestEnemy () != null) {
			// On finding an enemy, aims motionTarget at its damage point and resets subState to 1,
			// so fight mode starts from its distance check.
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}

		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range (2.0f, 4.0f);
			// Random.Range with int bounds excludes the upper bound, so values 0 to 4 pick one of
			// five head animations with equal odds. The next pick comes 2 to 4 seconds later.
			int animationSelect = Random.Range (0, 5);
			if (animationSelect == 0) {
				headAnimator.CrossFade ("HeadLeft", 0.3f);
			} else if (animationSelect == 1) {
				headAnimator.CrossFade ("HeadRight", 0.3f);
			} else if (animationSelect == 2) {
				headAnimator.CrossFade ("HeadIdle", 0.3f);
			} else if (animationSelect == 3) {
				headAnimator.CrossFade ("HeadLeft2", 0.3f);
			} else if (animationSelect == 4) {
				headAnimator.CrossFade ("HeadRight2", 0.3f);
			}
		}
	}
	
	protected override void processEnemySearchState() {

		// subState cycle: 1 sets up and jumps to 4 to wait; 4 waits for the timer, then goes to 2;
		// 2 picks a walk target and goes to 3; 3 walks until close or timed out, then returns to
		// 4.
		if (subState == 1) {
			idleInit(0.5f);
			// Make sure to always detache the hook here
			hook.reset ();
			jointStrengthControl.setArmsNormalStrength ();

			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range (1.0f, 3.0f);

			subState = 4;
		} else if (subState == 2) {
			// The target is offset 2.5 to 4 m along the body's right axis and 2.5 to 4 m along its
			// forward axis, each multiplied by Util.negOrPos(). For example, 3 times -1 and 2.5
			// times 1 puts it 3 m against right and 2.5 m ahead. Zeroed Y components keep the
			// offset horizontal.
			motionTarget.transform.position = lowerSpineRigidBody.transform.position +
				new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * Random.Range(2.5f, 4.0f) * Util.negOrPos() +
					new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * Random.Range(2.5f, 4.0f) * Util.negOrPos();
			walkInit(0.5f, 1.5f);
			timeWalking = 0;
			subState = 3;
		} else if (subState == 3) {
			float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// Stops on arrival within 0.5 m or after 10 s of walking, so an unreachable target
			// cannot stall the search.
			if (distanceToTarget < 0.5f || timeWalking > 10) {
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range (3.0f, 6.0f);
				subState = 4;
			}
		} else if (subState == 4) {
			if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
				subState = 2;
			}
		}
		
		// Initially the search state may change to fight state 
		if (enemySearcher.getClosestEnemy () != null) {
			// This check runs after the subState block, so it overrides any subState set earlier
			// in the same call.
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
		
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
			// The 1 to 2.5 s interval is shorter than idle's 2 to 4 s, so the head moves more
			// often while searching.
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range (1.0f, 2.5f);
			int animationSelect = Random.Range (0, 5);
			if (animationSelect == 0) {
				headAnimator.CrossFade ("HeadLeft", 0.3f);
			} else if (animationSelect == 1) {
				headAnimator.CrossFade ("HeadRight", 0.3f);
			} else if (animationSelect == 2) {
				headAnimator.CrossFade ("HeadIdle", 0.3f);
			} else if (animationSelect == 3) {
				headAnimator.CrossFade ("HeadLeft2", 0.3f);
			} else if (animationSelect == 4) {
				headAnimator.CrossFade ("HeadRight2", 0.3f);
			}
		}
	}
	
	protected override void processFightState() {
		if (enemySearcher.getClosestEnemy () != null) {
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

			// Distance is measured in 3D from the enemy searcher's position, unlike the 2D
			// distances used by the other modes.
			distanceToTarget = Vector3.Distance (enemySearcher.transform.position, motionTarget.transform.position);
			jointStrengthControl.setArmsAttackStrength();
			// subState 1 chooses by distance: over 25 m it runs and waits (2); over 8 up to 25 m
			// it stands and aims the hook (3); otherwise it runs straight in (6).
			if (subState == 1) {
				// check distance
				if (distanceToTarget > 25) {
					runInit(0.2f, 2.7f);
					headAnimator.CrossFade("HeadIdle", 0.2f);
					subState = 2;
				} else if (distanceToTarget > 8) {
					// slowly approach untill 8m
					idleInit(0.2f);
					armsAnimator.CrossFade("ArmsAim", 0.3f);
					headAnimator.CrossFade("HeadAim", 0.2f);
					timeInState = 0;
					subState = 3;
				} else {
					runInit(0.2f, 2.7f);
					headAnimator.CrossFade("HeadIdle", 0.2f);
					subState = 6;
				}
			} else if (subState == 2) {
				// wait here untill 24m
				if (distanceToTarget < 24) {
					// Leaving at 24 rather than 25 means subState 1 next picks aiming, so the
					// choice does not flip back and forth right at 25 m.
					subState = 1;
				}
			} else if (subState == 3) {
				// balanced here and aim the base of weapon to take 
				balancing(2000, 10);
				direction(1000, 7);
				
				timeInState += Time.deltaTime;
				// The hook is fired only after 0.7 s of aiming and once the body is upright within
				// tolerance 0.3.
				if (timeInState > 0.7f && isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
					hook.shootHook(getTargetPoint());
					timeInState = 0;
					subState = 4;
				}
			} else if (subState == 4) {
				balancing(2000, 10);
				direction(1000, 7);
				
				timeInState += Time.deltaTime;
				// Waits up to 1 s for the hook to attach. On timeout the hook is reset and the
				// creature runs in for close attack instead.
				if (hook.isHooked()) {
					attackInit(0.2f, 1.5f);
					armsAnimator.CrossFade("ArmsAttackStance2", 0.3f);
					headAnimator.CrossFade("HeadIdle", 0.2f);
					subState = 5;
				} else if (timeInState > 1) {
					runInit(0.2f, 2.7f);
					hook.reset ();
					headAnimator.CrossFade("HeadIdle", 0.2f);
					subState = 6;
				}
			} else if (subState == 5) {
				balancing(2000, 10);
				direction(1000, 7);

				// ArmAttack3 is started only when it is not already playing and the target is
				// under 4 m, so a swing is not restarted midway.
				if (!armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmAttack3")) {
					if (distanceToTarget < 4.0f) {
						armsAnimator.Play("ArmAttack3");
					}
				}

				// Once the hook releases, subState 1 runs the distance choice again.
				if (!hook.isHooked()) {
					subState = 1;
				}
			} else if (subState == 6) {
				// Starting the attack at 3 m but leaving it (in subState 7) only beyond 4 m keeps
				// the two states from toggling.
				if (distanceToTarget < 3) {
					attackInit(0.2f, 1.5f);
					subState = 7;
				}
			} else if (subState == 7) {

				// try a random attack
				if (armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsAttackStance")) {
					// Random.Range(0, 1f) over 0.6 gives ArmAttack1 about 40% of the time and
					// ArmAttack2 otherwise. A new pick is made each time the stance state plays
					// again.
					if (Random.Range(0, 1f) > 0.6f) {
						armsAnimator.Play("ArmAttack1");
					} else {
						armsAnimator.Play("ArmAttack2");
					}
				}

				// balancing after sometime in attack mode, depend on timing in the actual animation
				if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1.0f > 0.3f && armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1.0f < 0.7f) {
					// normalizedTime % 1 is the progress within the current loop of the arm
					// animation, so the strong balancing applies only between 30% and 70% of each
					// cycle.
					balancing(6000, 20);
				}

				// take a twist when attacking from right to left
				if (armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmAttack2") &&
				    isSidewaysDirectionStable (0.5f) &&
				    isFrontDirectionStable (0.5f)) {
					if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1.0f > 0.3f && armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1.0f < 0.6f) {
						// During 30% to 60% of ArmAttack2, a fixed torque about the vertical axis
						// twists the lower spine. Outside that window, direction() steers strongly
						// instead.
						lowerSpineRigidBody.AddTorque(new Vector3(0, 5000, 0));
					} else {
						direction(6000, 20);
					}
				}

				if (distanceToTarget > 4.0f) {
					runInit(0.2f, 2.7f);
					subState = 6;
				}
			}
		} else {
			// lost target
			subState = 1;
			// On losing the enemy, resets subState so the next mode starts at its setup step.
			mode = defaultIdleState;
		}
	}

	private Transform getTargetPoint() {
		// Enemies of mass up to 300 are targeted at their midpoint; heavier ones are targeted at
		// their closest damage point.
		if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() <= 300) {
			return enemySearcher.getEnemyMidPoint().transform;
		} 
		return enemySearcher.getClosestDamagePoint().transform;
	}

	protected override void processForcedRunToDestinationState() {
		if (subState == 1) {
			// First needs to stabilize body
			if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f)) {
				headAnimator.CrossFade("HeadIdle", 0.3f);
				hook.reset ();
				runInit(0.5f, 2.7f);
				jointStrengthControl.setArmsNormalStrength();
				subState = 2;
			}
		} else if (subState == 2) {
			// Wait for reaching target
			if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 2 && sameFloor(motionTarget.transform.position, 0, 2)) {
				// Switches from running to walking within 2 m on the same floor, so the last
				// stretch is covered slowly.
				walkInit(0.5f, 1.5f);
				timeWalking = 0;
				subState = 3;
			}
		} else if (subState == 3) {
			// Give up after some time
			float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// Finishes within 0.5 m on the same floor, or after 5 s of walking whatever the
			// distance.
			if ((distanceToTarget < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) || timeWalking > 5) {
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}
	
	protected override void processForcedWalkToDestinationState() {
		if (subState == 1) {
			// First needs to stabilize body
			if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f)) {
				headAnimator.CrossFade("HeadIdle", 0.3f);
				hook.reset ();
				walkInit(0.5f, 1.5f);
				jointStrengthControl.setArmsNormalStrength();
				// Counts only time spent within 5 m on the same floor, so a long approach does not
				// trigger the 6 s give-up.
				timeWalkingInVicinity = 0;
				subState = 2;
			}
		} else if (subState == 2) {
			// Give up after walking in vicinity of target for 6 seconds
			float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
			if (distanceToTarget < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) {
				subState = 1;
				mode = defaultIdleState;
			} else if (distanceToTarget < 5 && sameFloor(motionTarget.transform.position, 0, 2)) {
				timeWalkingInVicinity += Time.deltaTime;
			}
			if (timeWalkingInVicinity > 6) {
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	/// <summary>
	/// Each init helper sets activityMode and crossfades legs and arms to matching states, using
	/// crossPhade as the normalized transition duration.
	/// </summary>
	private void idleInit(float crossPhade) {
		activityMode = ActivityMode.IDLE;
		legsAnimator.CrossFade("LegsIdle", crossPhade);
		armsAnimator.CrossFade("ArmsIdle", crossPhade);
		// just in case
		legsAnimator.speed = 1;
		armsAnimator.speed = 1;
	}
	
	private void walkInit(float crossPhade, float walkSpeed) {
		activityMode = ActivityMode.WALK;
		legsAnimator.CrossFade("LegsWalk", crossPhade);
		armsAnimator.CrossFade("ArmsWalk", crossPhade);
		legsAnimator.speed = walkSpeed;
		armsAnimator.speed = walkSpeed;
	}
	
	private void runInit(float crossPhade, float runSpeed) {
		activityMode = ActivityMode.RUN;
		legsAnimator.CrossFade("LegsRun", crossPhade);
		armsAnimator.CrossFade("ArmsWalk", crossPhade);
		legsAnimator.speed = runSpeed;
		armsAnimator.speed = runSpeed;
	}
	
	/// <summary>
	/// Legs keep the walk cycle at walkSpeed while the arms play the attack stance at normal speed.
	/// </summary>
	private void attackInit(float crossPhade, float walkSpeed) {
		activityMode = ActivityMode.ATTACK;
		legsAnimator.CrossFade("LegsWalk", crossPhade);
		armsAnimator.CrossFade("ArmsAttackStance", crossPhade);
		legsAnimator.speed = walkSpeed;
		armsAnimator.speed = 1;
	}

    protected override float heightConsideredOffGround() {
        // Scales with the creature's size; for example, a scale of 2 gives 7.
        return 3.5f * getPropsOverride().getScale();
    }

	private void setLimbsSpeed(float speed) {
		legsAnimator.speed = speed;
		armsAnimator.speed = speed;
	}

	public override void increaseAliveCount() {
		aliveCount++;
	}
	
	public override void decreaseAliveCount() {
		aliveCount--;
	}

	protected override IJointStrengthControl getJointStrengthControl() {
		return jointStrengthControl;
	}

	public override float getPrice() {
		return 60;
	}

	public override int getPrefabIndex() {
		return 51;
	}
}
