/*
 * Drives a physics-ragdoll archer through the AI modes it overrides: idle, enemy search, fight,
 * and forced run or walk to a destination. Each process*State method is a small state machine
 * keyed on subState, with 1 as the entry step. Any method that switches mode also resets subState
 * to 1, so the next state starts from its entry step. The fight machine moves motionTarget toward
 * or away from the closest enemy and points palmRAngleTarget at it. rotatePalmR turns the real
 * palm toward that target each physics step, and processShooting fires the Bow once the two line
 * up.
 */
using UnityEngine;
using UnityEngine.AI;

public class ArchieTheArcher : Humans {

	public ArchieTheArcherJointStrengthControl jointStrengthControl;
	public Bow bow;

	/// <summary>
	/// Both feet must be higher than the enemy's enemySearcher transform for archerAboveEnemy to
	/// return true.
	/// </summary>
	public Transform foot1;
	public Transform foot2;

	/// <summary>
	/// Desired right-palm orientation. Fight states point it at the enemy with LookAt, and
	/// rotatePalmR turns palmR toward it gradually.
	/// </summary>
	public Transform palmRAngleTarget;
	public Transform palmR;
	/// <summary>
	/// Starting local angles of palmRAngleTarget. Idle, search and forced-move entry steps restore
	/// them to return the arm to rest.
	/// </summary>
	private Vector3 initPalmREulerAngles;

	/// <summary>
	/// Static, so one count is shared by every archer; only increaseAliveCount and
	/// decreaseAliveCount change it.
	/// </summary>
	private static int aliveCount = 0;
	private float timeTillNextHeadMovement = 0f;
	private float timeTillNextSearchMove = 0f;
	private float timeWalking = 0f;
	/// <summary>
	/// Level time before which processShooting will not fire. It is set to a 1 to 1.5 second delay
	/// when entering standing aim from the chase and when resuming backward walking.
	/// </summary>
	private float initAimingTimeDelay = 0f;
	private float distanceToTarget = 0f;
	/// <summary>
	/// Shot cooldown deadline, pushed 1.5 to 2 seconds ahead only by a successful shot.
	/// </summary>
	private float nextTimeCanShoot = 0f;
	/// <summary>
	/// Grows only while within 5 units of a forced-walk destination on the same floor, so the walk
	/// gives up after 6 seconds near it.
	/// </summary>
	private float timeWalkingInVicinity = 0f;

	protected override void extraStartProcessing() {
		this.upperSpineRigidBody.maxAngularVelocity = 25f;
		this.lowerSpineRigidBody.maxAngularVelocity = 25f;
		// Captured at start before any state rewrites the target's angles, so later states can
		// restore the rest pose.
		this.initPalmREulerAngles = this.palmRAngleTarget.localEulerAngles;
	}

	/// <summary>
	/// Runs in the physics step, so rotatePalmR advances by the fixed time step.
	/// </summary>
	protected override void extraFixedUpdateProcessing() {
		this.rotatePalmR();
	}

	protected override void processIdling() {
		// balancing runs only while both stability checks pass with 0.2; checkBalance runs on
		// every call regardless. The other motion methods follow the same pattern.
		if (this.isSidewaysDirectionStable(0.2f) && this.isFrontDirectionStable (0.2f)) {
			this.balancing (50f, 50f, 10f, 7f);
		}
		this.checkBalance (0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
	}

	protected override void processWalking() {
		if (this.isSidewaysDirectionStable (0.2f) && this.isFrontDirectionStable (0.2f)) {
			this.balancing (50f, 50f, 10f, 7f);
			this.direction (25f, 5f);
		}
		this.checkBalance (0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
	}

	protected override void processRunning() {
		if (this.isSidewaysDirectionStable (0.2f) && this.isFrontDirectionStable (0.2f)) {
			this.balancing (50f, 50f, 10f, 7f);
			this.direction (25f, 5f);
			// Run forces are added only on stable frames, after balancing and steering.
			this.applyRunForces (15f, 50f, 3f);
		}
		this.checkBalance (0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
	}

	protected override void processAttacking() {
		if (this.isSidewaysDirectionStable (0.2f) && this.isFrontDirectionStable (0.2f)) {
			this.balancing (50f, 50f, 10f, 7f);
			this.direction (25f, 5f);
		}
		this.checkBalance (0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
	}

	protected override void processIdleState() {
		// First call sets idle animation, normal joint strength and the rest palm angle, then
		// parks in subState 2, where only enemy detection and head glances run.
		if (this.subState == 1) {
			this.idleInit (0.5f);
			this.jointStrengthControl.setJointNormalStrength ();
			this.palmRAngleTarget.localEulerAngles = this.initPalmREulerAngles;
			this.subState = 2;
		}

		// Seeing any enemy aims motionTarget at its closest damage point and hands over to FIGHT
		// at its entry step.
		if (this.enemySearcher.getClosestEnemy () != null) {
			this.motionTarget.transform.position = this.enemySearcher.getClosestDamagePoint().transform.position;
			this.subState = 1;
			this.mode = AIMode.FIGHT;
		}

		if (Time.timeSinceLevelLoad > this.timeTillNextHeadMovement) {
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range (2f, 3f);
			// The int overload of Random.Range excludes 5, so index is 0 to 4 and every value
			// picks one of the five head clips.
			int index = Random.Range (0, 5);
			if (index == 0) {
				this.headAnimator.CrossFade ("HeadLeft", 0.4f);
			} else if (index == 1) {
				this.headAnimator.CrossFade ("HeadRight", 0.4f);
			} else if (index == 2) {
				this.headAnimator.CrossFade ("HeadIdle", 0.4f);
			} else if (index == 3) {
				this.headAnimator.CrossFade ("HeadLeft2", 0.4f);
			} else if (index == 4) {
				this.headAnimator.CrossFade ("HeadRight2", 0.4f);
			}
		}
	}

	protected override void processEnemySearchState() {
		// Search cycle: 1 initialises and waits in 4. When timeTillNextSearchMove passes, 4 goes
		// to 2, which picks a point and walks to it in 3. 3 then returns to 4 with a new 2 to 4
		// second pause.
		if (this.subState == 1) {
			this.idleInit (0.5f);
			this.jointStrengthControl.setJointNormalStrength ();
			this.palmRAngleTarget.localEulerAngles = this.initPalmREulerAngles;
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range (0.5f, 3f);
			this.subState = 4;
		} else if (this.subState == 2) {
			// New point is offset 3.5 to 5 units along the body's horizontal right axis and 3.5 to
			// 5 along its horizontal forward axis, each scaled by Util.negOrPos(). Dropping the y
			// components keeps the offset level.
			this.motionTarget.transform.position = this.lowerSpineRigidBody.transform.position + 
				new Vector3 (this.lowerSpineRigidBody.transform.right.x, 0f, this.lowerSpineRigidBody.transform.right.z) * Random.Range (3.5f, 5f) * Util.negOrPos() +
				new Vector3 (this.lowerSpineRigidBody.transform.forward.x, 0f, this.lowerSpineRigidBody.transform.forward.z) * Random.Range (3.5f, 5f) * Util.negOrPos();
			this.walkInit (0.5f, 1.5f);
			this.timeWalking = 0f;
			this.subState = 3;
		} else if (this.subState == 3) {
			float distance = Util.getDistance2D (this.lowerSpineRigidBody.transform.position, this.motionTarget.transform.position);
			this.timeWalking = this.timeWalking + Time.deltaTime;
			// Either arriving within 0.5 units horizontally or walking for more than 10 seconds
			// ends the leg, so an unreachable point cannot stall the search.
			if (distance < 0.5f || this.timeWalking > 10f) {
				this.idleInit (0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range (2f, 4f);
				this.subState = 4;
			}
		} else if (this.subState == 4) {
			if (Time.timeSinceLevelLoad > this.timeTillNextSearchMove) {
				this.subState = 2;
			}
		}

		if (this.enemySearcher.getClosestEnemy () != null) {
			this.motionTarget.transform.position = this.enemySearcher.getClosestDamagePoint().transform.position;
			this.subState = 1;
			this.mode = AIMode.FIGHT;
		}

		if (Time.timeSinceLevelLoad > this.timeTillNextHeadMovement) {
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range (2f, 3f);
			int index = Random.Range (0, 5);
			if (index == 0) {
				this.headAnimator.CrossFade ("HeadLeft", 0.4f);
			} else if (index == 1) {
				this.headAnimator.CrossFade ("HeadRight", 0.4f);
			} else if (index == 2) {
				this.headAnimator.CrossFade ("HeadIdle", 0.4f);
			} else if (index == 3) {
				this.headAnimator.CrossFade ("HeadLeft2", 0.4f);
			} else if (index == 4) {
				this.headAnimator.CrossFade ("HeadRight2", 0.4f);
			}
		}
	}

	/// <summary>
	/// Fight substates: 1 waits for stability and starts running, 2 chases, 3 stands and shoots, 4
	/// shoots while backing off, and 5 runs away. Thresholds overlap so states do not flicker. An
	/// enemy at 10 units sends 3 to 4, and it must pass 12 to return to 3. Closing to 4 units sends
	/// 4 to 5, and the archer flees until past 9 before backing and shooting again. Guards never
	/// leave 3 for 4 or fall back to 1.
	/// </summary>
	protected override void processFightState() {
		if (this.enemySearcher.getClosestEnemy () != null) {
			// Full 3D distance, unlike the 2D checks in the movement states, so height differences
			// count toward every threshold below.
			this.distanceToTarget = Vector3.Distance (this.lowerSpineRigidBody.transform.position, this.enemySearcher.getClosestDamagePoint ().transform.position);
			if (this.subState == 1) {
				if (this.isSidewaysDirectionStable(0.2f) && this.isFrontDirectionStable (0.2f)) {
					this.runInit (0.5f, 3f);
					this.jointStrengthControl.setJointNormalStrength ();
					this.headAnimator.CrossFade ("HeadIdle", 0.3f);
					this.subState = 2;
				}
			} else if (this.subState == 2) {
				this.motionTarget.transform.position = this.enemySearcher.getClosestDamagePoint().transform.position;
				// Guards start aiming at once regardless of range.
				if (distanceToTarget < 24f || this.isGuard()) {
					this.attackWhileStandingInit (0.5f);
					this.initAimingTimeDelay = Time.timeSinceLevelLoad + Random.Range (1f, 1.5f);
					this.subState = 3;
				}
			} else if (this.subState == 3) {
				this.motionTarget.transform.position = this.enemySearcher.getClosestDamagePoint().transform.position;
				// Only the target turns instantly. palmR follows it in rotatePalmR, and
				// processShooting waits until they agree within 5 degrees.
				this.palmRAngleTarget.LookAt (this.motionTarget.transform.position);

				// Beyond 25 units no shot is taken, the same distance at which non-guards cancel
				// and chase again.
				if (distanceToTarget < 25f) {
					this.processShooting (getTargetPoint());
				}

				// Set every frame; setJointAttackStrength skips the work when the attack drive is
				// already applied.
				this.jointStrengthControl.setJointAttackStrength ();
				// Backing off is skipped while both feet are above the enemy, so the archer keeps
				// standing and shooting.
				if (distanceToTarget < 11f && !this.archerAboveEnemy() && !this.isGuard()) {
					this.attackWhileWalkingBackwardsInit (0.5f, 1.5f);
					this.subState = 4;
				} else if (distanceToTarget > 25f && !this.isGuard()) {
					bow.cancelShot ();
					this.subState = 1;
				}
			} else if (this.subState == 4) {
				this.motionTarget.transform.position = this.enemySearcher.getClosestDamagePoint().transform.position;
				this.palmRAngleTarget.LookAt (this.motionTarget.transform.position);
				this.processShooting (getTargetPoint());
				this.jointStrengthControl.setJointAttackStrength ();
				if (distanceToTarget < 5f && !this.archerAboveEnemy ()) {
					this.runInit (0.5f, 3f);
					bow.cancelShot ();
					this.headAnimator.CrossFade ("HeadIdle", 0.3f);
					this.subState = 5;
				} else if (distanceToTarget > 12f || this.archerAboveEnemy()) {
					this.attackWhileStandingInit (0.5f);
					this.subState = 3;
				}
			} else if (this.subState == 5) {
				// Flee point is 25 units from the lower spine, directly away from the enemy. y is
				// zeroed before normalising, so height difference does not shorten or tilt the
				// horizontal direction.
				Vector3 direction = this.lowerSpineRigidBody.transform.position - this.enemySearcher.getClosestDamagePoint ().transform.position;
				direction = new Vector3 (direction.x, 0f, direction.z);
				this.motionTarget.transform.position = this.lowerSpineRigidBody.transform.position + Vector3.Normalize (direction) * 25f;
				if (distanceToTarget > 9f || this.archerAboveEnemy()) {
					this.attackWhileWalkingBackwardsInit (0.5f, 1.5f);
					this.initAimingTimeDelay = Time.timeSinceLevelLoad + Random.Range (1f, 1.5f);
					this.subState = 4;
				}
			}
		} else {
			// Losing every enemy returns to the default idle mode at its entry step.
			this.subState = 1;
			this.mode = this.defaultIdleState;
		}
	}

	private bool isGuard() {
		return this.getPropsOverride ().getAIOverride () == 2;
	}

	/// <summary>
	/// Needs a closest enemy to exist; processFightState reaches it only inside its non-null
	/// branch.
	/// </summary>
	private bool archerAboveEnemy() {
		return this.foot1.position.y > this.enemySearcher.getClosestEnemy ().getAnimalScript ().enemySearcher.transform.position.y && 
			this.foot2.position.y > this.enemySearcher.getClosestEnemy ().getAnimalScript ().enemySearcher.transform.position.y;
	}

	/// <summary>
	/// Enemies heavier than 300 are aimed at their closest damage point, and lighter ones at the
	/// enemy mid point.
	/// </summary>
	private GameObject getTargetPoint () {
		if (this.enemySearcher.getClosestEnemy ().getAnimalScript ().getAnimalMass () > 300f) {
			return this.enemySearcher.getClosestDamagePoint ();
		} else {
			return this.enemySearcher.getEnemyMidPoint ();
		}
	}

	/// <summary>
	/// Three gates must all pass: the cooldown since the last shot, the aim-in delay, and palmR
	/// pointing within 5 degrees of palmRAngleTarget.
	/// </summary>
	private void processShooting(GameObject target) {
		if (Time.timeSinceLevelLoad > this.nextTimeCanShoot) {
			if (Time.timeSinceLevelLoad > this.initAimingTimeDelay) {
				if (Vector3.Angle (this.palmR.forward, this.palmRAngleTarget.forward) < 5f) {
					this.nextTimeCanShoot = Time.timeSinceLevelLoad + Random.Range (1.5f, 2f);
					this.bow.shoot (target);
				}
			}
		}
	}

	protected override void processEscape() {
	}

	/// <summary>
	/// Runs until within 2 units horizontally on the same floor, then walks the rest. The walk ends
	/// within 0.5 units on the same floor or after 5 seconds, back in the default idle mode.
	/// </summary>
	protected override void processForcedRunToDestinationState() {
		if (this.subState == 1) {
			if (this.isSidewaysDirectionStable(0.2f) && this.isFrontDirectionStable (0.2f)) {
				this.headAnimator.CrossFade ("HeadIdle", 0.3f);
				this.palmRAngleTarget.localEulerAngles = this.initPalmREulerAngles;
				this.runInit (0.5f, 3f);
				this.jointStrengthControl.setJointNormalStrength ();
				this.subState = 2;
			}
		} else if (this.subState == 2) {
			float distance = Util.getDistance2D (this.lowerSpineRigidBody.transform.position, this.motionTarget.transform.position);
			if (distance < 2f && this.sameFloor(this.motionTarget.transform.position, 0f, 2f)) {
				this.walkInit (0.5f, 1.5f);
				this.timeWalking = 0f;
				this.subState = 3;
			}
		} else if (this.subState == 3) {
			float distance = Util.getDistance2D (this.lowerSpineRigidBody.transform.position, this.motionTarget.transform.position);
			this.timeWalking = this.timeWalking + Time.deltaTime;
			if ((distance < 0.5f && this.sameFloor(this.motionTarget.transform.position, 0f, 2f)) || this.timeWalking > 5f) {
				this.subState = 1;
				this.mode = this.defaultIdleState;
			}
		}
	}

	protected override void processForcedWalkToDestinationState() {
		if (this.subState == 1) {
			if (this.isSidewaysDirectionStable(0.2f) && this.isFrontDirectionStable (0.2f)) {
				this.headAnimator.CrossFade ("HeadIdle", 0.3f);
				this.palmRAngleTarget.localEulerAngles = this.initPalmREulerAngles;
				this.walkInit (0.5f, 1.5f);
				this.jointStrengthControl.setJointNormalStrength ();
				this.timeWalkingInVicinity = 0f;
				this.subState = 2;
			}
		} else if (this.subState == 2) {
			float distance = Util.getDistance2D (this.lowerSpineRigidBody.transform.position, this.motionTarget.transform.position);
			// Arrival within 0.5 units on the same floor ends the walk at once; otherwise time
			// spent within 5 units is counted.
			if (distance < 0.5f && this.sameFloor(this.motionTarget.transform.position, 0f, 2f)) {
				this.subState = 1;
				this.mode = this.defaultIdleState;
			} else if (distance < 5f && this.sameFloor(this.motionTarget.transform.position, 0f, 2f)) {
				this.timeWalkingInVicinity = this.timeWalkingInVicinity + Time.deltaTime;
			}
			if (this.timeWalkingInVicinity > 6f) {
				this.subState = 1;
				this.mode = this.defaultIdleState;
			}
		}	
	}

	/// <summary>
	/// Each *Init helper sets activityMode and crossfades legs and arms. Animator speed is a
	/// playback multiplier, so walkSpeed 1.5 plays the clips at one and a half times normal rate.
	/// The two attack helpers also turn the head.
	/// </summary>
	private void idleInit (float crossPhade) {
		this.activityMode = ActivityMode.IDLE;
		this.legsAnimator.CrossFade ("LegsIdle", crossPhade);
		this.armsAnimator.CrossFade ("ArmsIdle", crossPhade);
		this.legsAnimator.speed = 1f;
		this.armsAnimator.speed = 1f;
	}

	private void walkInit (float crossPhade, float walkSpeed) {
		this.activityMode = ActivityMode.WALK;
		this.legsAnimator.CrossFade ("LegsWalk", crossPhade);
		this.armsAnimator.CrossFade ("ArmsIdle", crossPhade);
		this.legsAnimator.speed = walkSpeed;
		this.armsAnimator.speed = walkSpeed;
	}

	private void attackWhileWalkingBackwardsInit (float crossPhade, float walkSpeed) {
		this.activityMode = ActivityMode.WALK;
		this.legsAnimator.CrossFade ("LegsWalkBackwards", crossPhade);
		this.armsAnimator.CrossFade ("ArmsAim", crossPhade);
		this.headAnimator.CrossFade ("HeadRight", crossPhade);
		this.legsAnimator.speed = walkSpeed;
		this.armsAnimator.speed = walkSpeed;
	}

	private void runInit (float crossPhade, float runSpeed) {
		this.activityMode = ActivityMode.RUN;
		this.legsAnimator.CrossFade ("LegsRun", crossPhade);
		this.armsAnimator.CrossFade ("ArmsRun", crossPhade);
		this.legsAnimator.speed = runSpeed;
		this.armsAnimator.speed = runSpeed;
	}

	private void attackWhileStandingInit (float crossPhade) {
		this.activityMode = ActivityMode.ATTACK;
		this.legsAnimator.CrossFade ("LegsIdleAttack", crossPhade);
		this.armsAnimator.CrossFade ("ArmsAim", crossPhade);
		this.headAnimator.CrossFade ("HeadRight", crossPhade);
		this.legsAnimator.speed = 1f;
		this.armsAnimator.speed = 1f;
	}

	/// <summary>
	/// Scales with the prop override: at scale 1.5 the threshold is 3.
	/// </summary>
	protected override float heightConsideredOffGround() {
		return 2f * this.getPropsOverride ().getScale ();
	}

	private void setLimbsSpeed(float speed) {
		this.legsAnimator.speed = speed;
		this.armsAnimator.speed = speed;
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
		return 10f;
	}

	public override int getPrefabIndex () {
		return 29;
	}

	/// <summary>
	/// Turns palmR toward the target by at most 2 radians per second, since RotateTowards takes its
	/// angular step in radians. A 90 degree gap of about 1.57 radians closes in about 0.8 seconds,
	/// and the 0 magnitude step leaves vector length unchanged.
	/// </summary>
	private void rotatePalmR() {
		if (this.palmR.forward != this.palmRAngleTarget.forward) {
			Vector3 rotation = Vector3.RotateTowards (this.palmR.forward, this.palmRAngleTarget.forward, 2f * Time.deltaTime, 0f);
			this.palmR.rotation = Quaternion.LookRotation (rotation);
		}
	}
}
