/*
 * Drives a physics-ragdoll crocodile in two layers. The movement handlers apply balancing,
 * steering and run forces, then a righting torque. The AI handlers step through numbered subState
 * values to idle, wander, chase, bite and shake, or to force-move to a target. All AI handlers
 * share the inherited subState and mode fields, and a handler that switches mode resets subState
 * to 1 so the next handler starts at its init step. The idleInit, walkInit and runInit helpers set
 * activityMode together with matching animator clips and speeds. A static alive count, shared by
 * every crocodile, rescales the audio timing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SaltwaterCrocodile : Dinosaur {
	public SaltwaterCrocodileJointStrengthControl jointStrengthControl;
	public SaltwaterCrocodileAudio animAudio;

	public ClawHook jawBite;

	//everything that will be done before any Update method is called
	protected override void extraStartProcessing ()  {
		// Raising both spine limits to 45 rad/s, above Unity's default of 7, lets the large
		// torques from bodyShake and restoreSideBalance spin the body instead of being clamped.
		backSpineRigidBody.maxAngularVelocity = 45f;
		frontSpineRigidBody.maxAngularVelocity = 45f;
	}

	//everything that will be done before any FixedUpdate method is called
	protected override void extraFixedUpdateProcessing () {

	}

	protected override void processIdling() {
		// Balancing is skipped while the body is tipped, but restoreSideBalance below still runs,
		// so a fallen crocodile keeps being rolled upright.
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
			balancing(500f, 500f, 5f, 5f);
		}

		restoreSideBalance();
	}

	protected override void processWalking() {
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
			balancing(500f, 500f, 5f, 5f);
			direction(1000f, 2f);
			applyRunForces(600f, 200f, 3f);
		}

		restoreSideBalance();
	}

	protected override void processRunning() {
		// Same gating as walking, with larger steering and run-force gains.
		if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
			balancing(500f, 500f, 5f, 5f);
			direction(1200f, 9f);
			applyRunForces(1200f, 400f, 5f);
		}

		restoreSideBalance();
	}

	protected override void processAttacking() {

	}

	/// <summary>
	/// When the back spine's up axis points down, the body is on its back, and a 1000 roll torque
	/// is always applied, with its sign taken from which way the front spine's right axis tilts.
	/// When upright, torque is added only once right.y passes ±0.8, a roll of about 53°, so normal
	/// sway is left alone.
	/// </summary>
	private void restoreSideBalance() {
		//ROTATE
		if (backSpineRigidBody.transform.up.y < 0) {
			//IF ON BACK
			if (frontSpineRigidBody.transform.right.y > 0f) {
				frontSpineRigidBody.AddRelativeTorque(0f, 0f, -1000f);
			} else {
				frontSpineRigidBody.AddRelativeTorque(0f, 0f, 1000f);
			}

		} else {
			if (frontSpineRigidBody.transform.right.y > 0.8f) {
				frontSpineRigidBody.AddRelativeTorque(0f, 0f, -1000f);
			} else if (frontSpineRigidBody.transform.right.y < -0.8f) {
				frontSpineRigidBody.AddRelativeTorque(0f, 0f, 1000f);
			}
		}
	}

	protected override void processIdleState() {

		// subState 1 plays the idle animations once, and subState 2 then just waits for an enemy.
		if (subState == 1) {
			idleInit(0.5f);
			subState = 2;
		}

		if (enemySearcher.getClosestEnemy() != null) {
			// This relies on getClosestDamagePoint returning an object whenever getClosestEnemy
			// does.
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}

	}

	/// <summary>
	/// Wander loop: 1 goes idle and waits 2–4 s, 2 picks a point, 3 walks until within 1 unit or 10
	/// s of accumulated frame time, and 4 waits 6–9 s before returning to 2. The enemy check after
	/// the switch overrides whichever step ran.
	/// </summary>
	protected override void processEnemySearchState() {

		if (subState == 1) {
			idleInit(0.5f);
			timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
			subState = 4;
		} else if (subState == 2) {
			// The target is offset along the back spine's right and forward axes with y zeroed,
			// each scaled by a random 6–9 and by Util.negOrPos(). Because the flattened axes are
			// not renormalised, a tilted body gets a slightly shorter offset.
			motionTarget.transform.position = backSpineRigidBody.transform.position
				+ new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(6f, 9f) * Util.negOrPos()
				+ new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(6f, 9f) * Util.negOrPos();

			walkInit(0.5f, 2f);
			timeWalking = 0f;
			subState = 3;
		} else if (subState == 3) {
			float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;

			if (dist < 1f || timeWalking > 10f) {
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(6f, 9f);
				subState = 4;
			}
		} else if (subState == 4) {
			if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
				subState = 2;
			}
		}

		if (enemySearcher.getClosestEnemy() != null) {
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
	}

	protected override void processFightState() {
		if (enemySearcher.getClosestEnemy() != null) {
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			// dist is taken from the head, not the spine, because the head delivers the bite.
			float dist = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);

			if (subState == 1) {
				runInit(0.5f, 5f);
				subState = 2;
			} else if (subState == 2) {
				// Attack starts inside 4 units but is only abandoned beyond 5, so the gap keeps
				// the state from flickering at one distance.
				if (dist < 4f && sameFloor(motionTarget.transform.position, 1f, 1f)) {
					headAnimator.CrossFade("HeadAttackPose", 0.5f);
					subState = 3;
				}
			} else if (subState == 3) {
				if (headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttackPose")) {

					// The integer Random.Range excludes its upper bound, so this yields 0, 1 or 2.
					int headAttack = UnityEngine.Random.Range(0, 3);

					if (headAttack == 0) {
						headAnimator.Play("HeadAttackStraight");
					} else if (headAttack == 1) {
						headAnimator.Play("HeadAttackLeftTilt");
					} else if (headAttack == 2) {
						headAnimator.Play("HeadAttackRightTilt");
					}

				}
				if (dist > 5f || !sameFloor(motionTarget.transform.position, 1f, 1f)) {
					subState = 1;
				}

			} else if (subState == 1000) {
				// Prey counts as heavy when the pierced body is over a tenth of the animal's mass.
				// For example, 8 of 50 gives 0.16, so a random shake pattern is chosen.
				bodyShake(jawBite.getPiercedRigidBodyMass() / jawBite.getPiercedAnimalMass() > 0.1f);
				if (!jawBite.isPiercing()) {
					subState = 1;
				}
			}

			// Entering the bite stops the run with idleInit and sets bodyShakeState to 1, so the
			// first bodyShake call resets its timer and picks a pattern.
			if (subState != 1000 && jawBite.isPiercing()) {
				idleInit(0.5f);
				bodyShakeState = 1;
				subState = 1000;
			}

			animAudio.processAttackSounds(0.5f);
		} else {
			// With no enemy left, the crocodile returns to its default idle mode with subState
			// reset.
			subState = 1;
			mode = defaultIdleState;
		}
	}

	int bodyShakeState;
	float timeInBodyShakeState;

	/// <summary>
	/// In state 1 the timer resets and a pattern is chosen: Random.Range(2, 5) gives 2, 3 or 4, and
	/// light prey always gets 2. State 2 applies ±50000 yaw torque in 0.25 s windows every 0.5 s
	/// (three left-right pairs) and repeats after 3.5 s. States 3 and 4 roll one way for 2 s and
	/// repeat after 3 s. The timer advances at the end of each call.
	/// </summary>
	private void bodyShake(bool boneHeavyEnough) {
		if (bodyShakeState == 1) {
			timeInBodyShakeState = 0;

			if (boneHeavyEnough) {
				bodyShakeState = UnityEngine.Random.Range(2, 5);
			} else {
				bodyShakeState = 2;
			}
		} else if (bodyShakeState == 2) {
			if (timeInBodyShakeState < 0.25f) {
				frontSpineRigidBody.AddTorque(new Vector3(0, 50000f, 0));
			} else if (timeInBodyShakeState > 0.5f && timeInBodyShakeState < 0.75f) {
				frontSpineRigidBody.AddTorque(new Vector3(0, -50000f, 0));
			} else if (timeInBodyShakeState > 1f && timeInBodyShakeState < 1.25f) {
				frontSpineRigidBody.AddTorque(new Vector3(0, 50000f, 0));
			} else if (timeInBodyShakeState > 1.5f && timeInBodyShakeState < 1.75f) {
				frontSpineRigidBody.AddTorque(new Vector3(0, -50000f, 0));
			} else if (timeInBodyShakeState > 2f && timeInBodyShakeState < 2.25f) {
				frontSpineRigidBody.AddTorque(new Vector3(0, 50000f, 0));
			} else if (timeInBodyShakeState > 2.5f && timeInBodyShakeState < 2.75f) {
				frontSpineRigidBody.AddTorque(new Vector3(0, -50000f, 0));
			}

			if (timeInBodyShakeState > 3.5f) {
				bodyShakeState = 1;
			}
		} else if (bodyShakeState == 3) {
			if (timeInBodyShakeState < 2f) {
				frontSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, 10000f));
			}

			if (timeInBodyShakeState > 3f) {
				bodyShakeState = 1;
			}
		} else if (bodyShakeState == 4) {
			if (timeInBodyShakeState < 2f) {
				frontSpineRigidBody.AddRelativeTorque(new Vector3(0, 0, -10000f));
			}

			if (timeInBodyShakeState > 3f) {
				bodyShakeState = 1;
			}
		}

		timeInBodyShakeState += Time.deltaTime;
	}

	protected override void processForcedRunToDestinationState() {
		if (subState == 1) {

			// Running starts only once the body is stable, so a tipped crocodile rights itself
			// first.
			if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
				runInit(0.5f, 5f);
				subState = 2;
			}

		} else if (subState == 2) {
			float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			// The run slows to a walk within 3 units, then the walk ends within 1 unit or after 5
			// s, giving back the default idle mode.
			if (dist < 3f && sameFloor(motionTarget.transform.position, 0f, 1f)) {
				walkInit(0.5f, 2f);
				timeWalking = 0f;
				subState = 3;
			}
		} else if (subState == 3) {
			float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;

			if ((dist < 1f && sameFloor(motionTarget.transform.position, 0f, 1f)) || timeWalking > 5f) {
				subState = 1;
				mode = defaultIdleState;
			}

		}

	}

	protected override void processForcedWalkToDestinationState() {

		if (subState == 1) {

			if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
				walkInit(0.5f, 2f);
				timeWalkingInVicinity = 0;
				subState = 2;
			}
		} else if (subState == 2) {

			// timeWalkingInVicinity grows only while within 4 units on the same floor, so the 6 s
			// cutoff stops endless circling near a target that cannot be reached exactly.
			float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

			if (dist < 1f && sameFloor(motionTarget.transform.position, 0f, 1f)) {
				subState = 1;
				mode = defaultIdleState;
			} else if (dist < 4f && sameFloor(motionTarget.transform.position, 0f, 1f)) {
				timeWalkingInVicinity += Time.deltaTime;
			}

			if (timeWalkingInVicinity > 6f) {
				subState = 1;
				mode = defaultIdleState;
			}
		}

	}

	/// <summary>
	/// The arms crossfade starts at normalised time 0.5 while the legs start at 0, so the front and
	/// back idle cycles run half a cycle apart. The head animator's speed is left unchanged.
	/// </summary>
	private void idleInit(float crossPhade) {
		activityMode = ActivityMode.IDLE;
		jointStrengthControl.restoreLimbsStrength();
		legsAnimator.CrossFade("BackIdle", crossPhade, 0, 0f);
		armsAnimator.CrossFade("FrontIdle", crossPhade, 0, 0.5f);
		tailAnimator.CrossFade("TailIdle", crossPhade);
		headAnimator.CrossFade("HeadIdle", crossPhade);

		legsAnimator.speed = 1;
		armsAnimator.speed = 1;
		tailAnimator.speed = 1;
	}

	private void walkInit(float crossPhade, float walkSpeed) {
		activityMode = ActivityMode.WALK;
		jointStrengthControl.restoreLimbsStrength();
		legsAnimator.CrossFade("BackWalk", crossPhade);
		armsAnimator.CrossFade("FrontWalk", crossPhade);
		tailAnimator.CrossFade("TailIdle", crossPhade);
		headAnimator.CrossFade("HeadIdle", crossPhade);

		// Animator speed multiplies playback, so a walkSpeed of 2 plays the walk clips at double
		// rate.
		legsAnimator.speed = walkSpeed;
		armsAnimator.speed = walkSpeed;
		tailAnimator.speed = walkSpeed;
	}

	private void runInit(float crossPhade, float runSpeed) {
		activityMode = ActivityMode.RUN;
		jointStrengthControl.restoreLimbsStrength();

		legsAnimator.CrossFade("BackRun", crossPhade);
		armsAnimator.CrossFade("FrontRun", crossPhade);
		tailAnimator.CrossFade("TailIdle", crossPhade);
		headAnimator.CrossFade("HeadIdle", crossPhade);

		legsAnimator.speed = runSpeed;
		armsAnimator.speed = runSpeed;
		tailAnimator.speed = runSpeed;
	}

	protected override float heightConsideredOffGround() {
		// The threshold scales with body size: a scale of 2 gives 6.
		return 3f * getPropsOverride().getScale();
	}

	/// <summary>
	/// aliveCount is static, so it counts every living crocodile; each change pushes new sound
	/// periods to the shared audio settings.
	/// </summary>
	private static int aliveCount;
	public override void increaseAliveCount() {
		aliveCount++;
		SaltwaterCrocodileAudio.updatePeriodTimes(aliveCount);
	}
	public override void decreaseAliveCount() {
		aliveCount--;
		SaltwaterCrocodileAudio.updatePeriodTimes(aliveCount);
	}

	protected override IJointStrengthControl getJointStrengthControl() {
		return jointStrengthControl;
	}

	private float timeTillNextSearchMove;
	private float timeWalking;

	private float timeWalkingInVicinity;

	public override float forcedMoveFinalDestinationSeparation() {
		return 2f;
	}

	public override float getPrice() {
		return 22f;
	}

	public override int getPrefabIndex() {
		return 38;
	}
}
