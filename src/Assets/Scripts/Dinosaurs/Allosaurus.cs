/*
 * Gives a physics-driven predator its balance forces for each movement mode and its behavior for
 * each AI mode by overriding Dinosaur hooks. Each AI state method is a small state machine keyed
 * on subState. subState 1 is the entry step that sets animations and then moves on, and a method
 * hands control to another mode by setting mode and resetting subState to 1. In a fight, setMotion
 * picks a gait, the creature bites and claws at close range, and once the jaw pierces a victim it
 * picks a finishing move, subState 3 to 7, based on the victim's mass. Each finishing move runs a
 * setup step (attackState 1) and then a timed phase (attackState 2) before returning to subState
 * 1. A static alive count shared by all instances sets the sound timing in AllosaurusAudio.
 */
using UnityEngine;

public class Allosaurus : Dinosaur
{
		/// <summary>
		/// The head is pushed at headPullPos along the direction from headPullRef to the target, so
		/// the pair sets both where the force acts and where the aim is measured from.
		/// </summary>
		public Transform headPullPos;
		public Transform headPullRef;

		public Rigidbody leftFootRigidBody;
		public Rigidbody rightFootRigidBody;

		public Rigidbody leftArmRigidBody;
		public Transform leftArmPullPos;
		public Rigidbody rightArmRigidBody;
		public Transform rightArmPullPos;

		public AllosaurusAudio dinoAudio;
		public AllosaurusJointStrengthControl jointStrengthControl;

		public ClawHook clawHook1;
		public ClawHook clawHook2;
		public ClawHook jawBite;

		/// <summary>
		/// Static, so one count covers every Allosaurus in the scene, and it feeds the shared audio
		/// periods.
		/// </summary>
		private static int aliveCount = 0;

		private float timeTillNextHeadMovement = 0;

		/// <summary>
		/// 1 is run, 2 is walk and 3 is walk backwards; only setMotion reads or changes it.
		/// </summary>
		private int motionState = 1;

		private float timeTillNextSearchMove = 0;
		private float timeWalking = 0;

		private float timeInState = 0;
		private float distanceToTarget = 0;

		/// <summary>
		/// Set to 1 when the jaw pierces so the chosen finishing move runs its setup once, then 2
		/// for its timed phase.
		/// </summary>
		private int attackState = 0;

		private float throwTorque = 0;

		private int dragDir = 0;

		/// <summary>
		/// This and the other timeTill/timeTo fields hold absolute times compared against
		/// Time.timeSinceLevelLoad, not countdowns.
		/// </summary>
		private float timeTillNextArmAttack = 0;
		private float timeToArmAttackUntil = 0;

		private float timeTillNextAttack = 0;
		private float timeToAttackUntil = 0;

		private float timeWalkingInVicinity = 0;

    protected override void extraStartProcessing()
    {
				// Caps spine spin at 15, which leaves room for the large yaw torques of the side
				// throw and the shake.
				backSpineRigidBody.maxAngularVelocity = 15f;
				frontSpineRigidBody.maxAngularVelocity = 15f;
    }

    protected override void extraFixedUpdateProcessing()
    {
			
    }

    protected override void processIdling()
    {
			// The balance forces apply only while both directions are within tolerance, but
			// checkBalance runs every call either way.
			if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
			{
                balancing(20000f, 15000f, 10f, 10f);
			}
			checkBalance(0.3f, 0.5f, 0.2f, 0.3f, 8000f, 5f);
    }

    protected override void processWalking()
    {
				if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
				{
						balancing(20000f, 15000f, 10f, 10f);
						direction(10000f, 2f);
						applyRunForces(500f, 0f, 2f);
				}
				checkBalance(0.3f, 0.5f, 0.2f, 0.3f, 8000f, 5f);
    }

    protected override void processRunning()
    {
				if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
				{
						balancing(20000f, 15000f, 10f, 10f);
						direction(15000f, 2.5f);
						// The running values are several times the walking ones (6000/3000/4
						// against 500/0/2), and the turning strength rises from 10000 to 15000.
						applyRunForces(6000f, 3000f, 4f);
				}
				checkBalance(0.3f, 0.5f, 0.2f, 0.3f, 8000f, 5f);
    }

    protected override void processAttacking()
    {
			
    }

	protected override void processIdleState()
	{
			if (subState == 1)
			{
					idleInit(0.5f);
					armsAnimator.CrossFade("ArmsIdle", 0.3f);
					jointStrengthControl.setHeadNormalStrength();
					subState = 2;
			}

			// subState is reset to 1 so the fight state starts at its own entry step.
			if (enemySearcher.getClosestEnemy() != null)
			{
					subState = 1;
					mode = AIMode.FIGHT;
			}


			if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
			{
					timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
					// The integer overload of Random.Range excludes the upper bound, so r is 0 to
					// 4 and each of the five head poses is equally likely.
					int r = Random.Range(0, 5);
					if (r == 0)
					{
							headAnimator.CrossFade("HeadLeft", 0.3f);
					}
					else if (r == 1)
					{
							headAnimator.CrossFade("HeadRight", 0.3f);
					}
					else if (r == 2)
					{
							headAnimator.CrossFade("HeadIdle", 0.3f);
					}
					else if (r == 3)
					{
							headAnimator.CrossFade("HeadLeft2", 0.3f);
					}
					else if (r == 4)
					{
							headAnimator.CrossFade("HeadRight2", 0.3f);
					}
			}
	}

	protected override void processEnemySearchState()
	{
			if (subState == 1)
			{
					idleInit(0.5f);
					armsAnimator.CrossFade("ArmsIdle", 0.3f);
					jointStrengthControl.setHeadNormalStrength();
					timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
					// Skips straight to waiting (4), so the first search walk starts only after a
					// 1 to 3 delay.
					subState = 4;
			}
			else if (subState == 2)
			{
					// Offsets 8 to 12 along the flattened right axis and 8 to 12 along the
					// flattened forward axis, each with a random sign. For example, 10 right and
					// 10 forward puts the target about 14 away, diagonally.
					motionTarget.transform.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * Random.Range(8f, 12f) * Util.negOrPos() +
																						new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) * Random.Range(8f, 12f) * Util.negOrPos();
					walkInit(0.5f, 1.5f);
					timeWalking = 0;
					subState = 3;
			}
			else if (subState == 3)
			{
					float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
					timeWalking += Time.deltaTime;
					// Stops on arrival within 1 or after 10 of walking, so an unreachable target
					// cannot keep it walking forever.
					if (distance < 1f || timeWalking > 10f)
					{
							idleInit(0.5f);
							timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(5f, 9f);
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



			// Checked after the sub-state step, so a sighted enemy overrides whatever that step
			// chose this frame.
			if (enemySearcher.getClosestEnemy() != null)
			{
					subState = 1;
					mode = AIMode.FIGHT;
			}

			// Head animation
			if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
			{
					timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
					int r = Random.Range(0, 5);
					if (r == 0)
					{
							headAnimator.CrossFade("HeadLeft", 0.3f);
					}
					else if (r == 1)
					{
							headAnimator.CrossFade("HeadRight", 0.3f);
					}
					else if (r == 2)
					{
							headAnimator.CrossFade("HeadIdle", 0.3f);
					}
					else if (r == 3)
					{
							headAnimator.CrossFade("HeadLeft2", 0.3f);
					}
					else if (r == 4)
					{
							headAnimator.CrossFade("HeadRight2", 0.3f);
					}
			}
	}

	protected override void processFightState()
	{
			// Motion target is the enemy's closest damage point
			// Distance to target is the distance to current motion target
			if (enemySearcher.getClosestEnemy() != null)
			{
					// The target follows the enemy's closest damage point every frame, so
					// distanceToTarget measures to that point rather than to the enemy's body.
					motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
					distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			}
			else
			{
					// When the enemy is gone, claws holding more than 50 mass are released, while
					// lighter prey stays held.
					stopPiercingIfTooHeavy(clawHook1);
					stopPiercingIfTooHeavy(clawHook2);
					subState = 1;
					mode = defaultIdleState;
			}

			// Arms animation
			if (clawHook1.isPiercing() || clawHook2.isPiercing())
			{
					// Play runs only when the pose differs, so the clip is not restarted every
					// frame.
					if (!armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsOut"))
					{
							armsAnimator.Play("ArmsOut");
					}
			}
			else
			{
					if (!armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsIdle"))
					{
							armsAnimator.Play("ArmsIdle");
					}
			}


			// Balance is maintained by the phases
			if (enemySearcher.getClosestEnemy() != null)
			{
					// 1 - head animation init
					if (subState == 1)
					{
							headAnimator.CrossFade("HeadIdle", 0.5f);
							subState = 2;
					}

					// 2 - main loop (stand)
					else if (subState == 2)
					{
							setMotion();

							jointStrengthControl.setHeadNormalStrength();

							// Bites and claws only within 5; from 5 to 12 the head is just drawn
							// toward the target with a light force of 500.
							if (distanceToTarget < 5f)
							{
									jawAttack();
									armsAttack();
							}

							if (distanceToTarget < 12f)
							{
									headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headPullRef.position) * 500f, headPullPos.position);
							}

							if (jawBite.isPiercing())
							{
									attackState = 1;
									if (jawBite.getPiercedAnimalMass() > 250f)
									{
											// The upper bounds are exclusive, so a victim over 250
											// gets move 6 or 7, one over 50 gets 5 or 6, and a
											// lighter one gets 3, 4 or 5. For example, mass 100
											// picks the side throw or the backward drag.
											subState = Random.Range(6, 8);
									}
									else if (jawBite.getPiercedAnimalMass() > 50f)
									{
											subState = Random.Range(5, 7);
									}
									else
									{
											subState = Random.Range(3, 6);
									}
							}
					}

					// Lower jaw and throw the victim 
					else if (subState == 3)
					{
							if (attackState == 1)
							{
									// Claws release and stay disabled for 2, so only the jaw holds
									// the victim during the throw.
									backLegAnimatorPlay("LegsCrouch", 0.5f);
									headAnimator.CrossFade("HeadThrowUp", 0.3f);

									clawHook1.stopPiercing();
									clawHook2.stopPiercing();
									clawHook1.disableTemporarily(2f);
									clawHook2.disableTemporarily(2f);

									timeInState = 0f;
									attackState = 2;
							}
							else if (attackState == 2)
							{
									timeInState += Time.deltaTime;

									leftFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));
									rightFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));

									if (timeInState > 0.5f && timeInState < 0.9f)
									{
											// Lifts the head harder for heavier prey. A 40-mass
											// victim gets 40 × 10 + 5000 = 5400 each frame between
											// 0.5 and 0.9.
											headRigidBody.AddForceAtPosition(Vector3.up * (jawBite.getPiercedAnimalMass() * 10f + 5000f), headPullPos.position);
									}
									else if (timeInState > 0.9f && timeInState < 1f)
									{
											jawBite.stopPiercing();
									}
									else if (timeInState > 1.2f)
									{
											// From 1.0 to 1.2 nothing is applied, which gives the
											// release time to separate before the fight loop
											// resumes.
											subState = 1;
									}
							}
					}

					// Holding in mouth while standing stablely
					else if (subState == 4)
					{
							if (attackState == 1)
							{
									jointStrengthControl.setHeadAttackStrength();
									backLegAnimatorPlay("LegsCrouch", 0.5f);
									headAnimator.CrossFade("HeadShake", 0.3f);
									// A countdown of 1.5 to 2 of shaking, after which 300 damage
									// goes through the victim's own damage processor.
									timeInState = Random.Range(1.5f, 2f);
									attackState = 2;
							}
							else if (attackState == 2)
							{
									timeInState -= Time.deltaTime;

									armsAttack();

									if (timeInState < 0)
									{
											jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(300f, Random.Range(0, 1000), this);
											// The jaw is not released here, so if it still pierces
											// when the loop reaches subState 2 again, a new
											// finishing move is picked.
											subState = 1;
									}
							}
					}

					// throw while running to the side (dmg)
					else if (subState == 5)
					{
							if (attackState == 1)
							{
									backLegAnimatorPlay("LegsCrouch", 0.5f);
									headAnimator.CrossFade("HeadIdle", 0.3f);

									clawHook1.stopPiercing();
									clawHook2.stopPiercing();
									clawHook1.disableTemporarily(2f);
									clawHook2.disableTemporarily(2f);

									// The spin direction is a coin flip, and its sign is kept in
									// throwTorque for the whole twist window.
									if (Random.Range(0f, 1f) > 0.5f)
									{
											throwTorque = 100000f;
									}
									else
									{
											throwTorque = -100000f;
									}

									timeInState = 0f;
									attackState = 2;
							}
							else if (attackState == 2)
							{
									timeInState += Time.deltaTime;

									if (timeInState > 0.5f && timeInState < 1.1f)
									{
											// Applies yaw torque from 0.5 to 1.1, lets go from 1.1
											// to 1.2, and applies the damage after 1.5.
											backSpineRigidBody.AddTorque(new Vector3(0f, throwTorque, 0f));
									}
									else if (timeInState > 1.1f && timeInState < 1.2f)
									{
											jawBite.stopPiercing();
									}
									else if (timeInState > 1.5f)
									{
											jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(300f, Random.Range(0, 1000), this);
											subState = 1;
									}
							}
					}

					// running backwards (dmg)
					else if (subState == 6)
					{
							if (attackState == 1)
							{
									walkBackwardsInit(0.4f, 3f);
									headAnimator.CrossFade("HeadDrag", 0.3f);

									// Random.Range(0, 2) gives 0 or 1, which picks the side the
									// drag steers toward.
									dragDir = Random.Range(0, 2);

									timeInState = Random.Range(2.5f, 3.5f);
									attackState = 2;
							}
							else if (attackState == 2)
							{
									timeInState -= Time.deltaTime;

									armsAttack();

									// The target is reset 10 units to one side every frame, so the
									// direction forces keep turning the body that way while it
									// backs up.
									if (dragDir == 1)
										motionTarget.transform.position = backSpineRigidBody.transform.position + backSpineRigidBody.transform.right * 10f;
									else
										motionTarget.transform.position = backSpineRigidBody.transform.position - backSpineRigidBody.transform.right * 10f;

									headRigidBody.AddForceAtPosition(new Vector3(0f, -3000f, 0f), headPullPos.position);

									// Ends when the 2.5 to 3.5 countdown runs out or when the
									// victim slips off the jaw.
									if (timeInState < 0 || !jawBite.isPiercing())
									{
											jawBite.stopPiercing();
											subState = 1;
									}
							}
					}

					// running backwards while shaking (dmg)
					else if (subState == 7)
					{
							if (attackState == 1)
							{
									walkBackwardsInit(0.4f, 1f);
									jointStrengthControl.setHeadAttackStrength();
									headAnimator.CrossFade("HeadIdle", 0.3f);

									timeInState = Random.Range(2f, 3.5f);
									attackState = 2;
							}
							else if (attackState == 2)
							{
									timeInState -= Time.deltaTime;

									armsAttack();

									// Repeats every 0.9. The countdown runs each residue from 0.9
									// down to 0, so each cycle first twists negatively (0.7 to
									// 0.5) and then positively (0.2 to 0). For example,
									// timeInState 1.85 gives a residue of 0.05, which is the
									// positive twist.
									if (timeInState % 0.9f > 0f && timeInState % 0.9f < 0.2f)
									{
											backSpineRigidBody.AddTorque(new Vector3(0f, 125000f, 0f));
									}
									else if (timeInState % 0.9f > 0.5f && timeInState % 0.9f < 0.7f)
									{
											backSpineRigidBody.AddTorque(new Vector3(0f, -125000f, 0f));
									}

									if (timeInState < 0 || !jawBite.isPiercing())
									{
											subState = 1;
									}
							}
					}
			}


			// Runs every fight frame, whether or not an enemy is present.
			dinoAudio.processAttackSounds(0.5f);
	}

	//===================================================================================================================

	private void stopPiercingIfTooHeavy(ClawHook clawHook)
	{
			// Uses the same 50-mass line that separates the lightest finishing moves from the
			// rest.
			if (clawHook.isPiercing() && clawHook.getPiercedAnimalMass() > 50)
			{
					clawHook.stopPiercing();
			}
	}

	//===================================================================================================================

	private void armsAttack()
	{
			if (clawHook1.isPiercing() || clawHook2.isPiercing())
			{
					// While holding prey, the arms pull toward each other at 800 each to squeeze
					// it.
					leftArmRigidBody.AddForceAtPosition(Vector3.Normalize(rightArmPullPos.position - leftArmPullPos.position) * 800f, leftArmPullPos.position);

					rightArmRigidBody.AddForceAtPosition(Vector3.Normalize(leftArmPullPos.position - rightArmPullPos.position) * 800f, rightArmPullPos.position);
			}
			else
			{
					if (Time.timeSinceLevelLoad > timeTillNextArmAttack)
					{
							timeTillNextArmAttack = Time.timeSinceLevelLoad + Random.Range(1f, 1.25f);
							// A 0.3 swipe window opens every 1 to 1.25, and a push toward the
							// target is applied only while the target point is below the enemy
							// searcher.
							timeToArmAttackUntil = Time.timeSinceLevelLoad + 0.3f;
					}
					if (timeToArmAttackUntil > Time.timeSinceLevelLoad)
					{
							if (getTargetPoint().y < enemySearcher.transform.position.y)
							{
									leftArmRigidBody.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - leftArmPullPos.position) * 3000, leftArmPullPos.position);
									rightArmRigidBody.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - rightArmPullPos.position) * 3000, rightArmPullPos.position);
							}
					}
			}
	}

	//===================================================================================================================

	private void jawAttack()
	{
			if (Time.timeSinceLevelLoad > timeTillNextAttack)
			{
					// Starts one of three bite animations at random every 1 to 1.25, then drives
					// the head toward the target at 4000 for 0.6.
					timeTillNextAttack = Time.timeSinceLevelLoad + Random.Range(1f, 1.25f);
					int r = Random.Range(0, 3);
					if (r == 0)
					{
							headAnimator.Play("HeadBite1");
					}
					else if (r == 1)
					{
							headAnimator.Play("HeadBite2");
					}
					else if (r == 2)
					{
							headAnimator.Play("HeadBite3");
					}
					timeToAttackUntil = Time.timeSinceLevelLoad + 0.6f;
			}
			if (timeToAttackUntil > Time.timeSinceLevelLoad)
			{
					headRigidBody.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - headPullRef.position) * 4000, headPullPos.position);
			}
	}

	//===================================================================================================================

	private Vector3 getTargetPoint()
	{
			// For enemies over 200 mass it aims at the closest damage point; for lighter ones it
			// aims at the body midpoint. It needs a closest enemy, and its callers reach it only
			// inside that check in processFightState.
			if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200f)
			{
					return motionTarget.transform.position;
			}
			else
			{
					return enemySearcher.getClosestEnemyMidPointPosition();
			}
	}

	//===================================================================================================================

	private void setMotion()
	{
			// The thresholds leave gaps to avoid flip-flopping: run to walk below 8, walk to run
			// above 8.5, walk to backing below 2, and backing to walk above 3. At 8.2 it keeps
			// whichever gait it already has.
			if (motionState == 1)
			{
					runInit(0.4f, 3f);

					// Keeps running while the enemy flees, even when it is close.
					if (distanceToTarget < 8f && sameFloor(motionTarget.transform.position, 2.5f, 3f) && !isEnemyRunningAway())
					{
							motionState = 2;
					}
			}
			else if (motionState == 2)
			{
					walkInit(0.4f, 2f);

					if (distanceToTarget > 8.5f || !sameFloor(motionTarget.transform.position, 2.5f, 3f))
					{
							motionState = 1;
					}
					else if (distanceToTarget < 2f && sameFloor(motionTarget.transform.position, 2.5f, 3f))
					{
							motionState = 3;
					}
			}
			else if (motionState == 3)
			{
					walkBackwardsInit(0.4f, 2f);

					if (distanceToTarget > 3f || !sameFloor(motionTarget.transform.position, 2.5f, 3f))
					{
							motionState = 2;
					}
			}
	}

	//===================================================================================================================

	private bool isEnemyRunningAway()
	{
			if (enemySearcher.getClosestEnemy() != null)
			{
					// Facing directions less than 90 degrees apart mean the enemy faces away from
					// this creature, which counts as fleeing; no enemy returns false.
					if (Vector3.Angle(enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection(), forwardDirection()) < 90f)
					{
							return true;
					}
			}
			return false;
	}

	//===================================================================================================================

	protected override void processForcedRunToDestinationState()
	{
			if (subState == 1)
			{
					jointStrengthControl.setHeadNormalStrength();
					headAnimator.CrossFade("HeadIdle", 0.3f);
					armsAnimator.CrossFade("ArmsIdle", 0.3f);

					runInit(0.5f, 3f);
					subState = 2;
			}
			else if (subState == 2)
			{
					// Switches from running to walking within 5 on the same floor. The walk then
					// ends on arrival within 1 or after 5, so a target it cannot reach still
					// releases the forced run.
					if (Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 5f && sameFloor(motionTarget.transform.position, -1f, 3f))
					{
							walkInit(0.5f, 1.5f);
							timeWalking = 0;
							subState = 3;
					}
			}
			else if (subState == 3)
			{
					float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
					timeWalking += Time.deltaTime;
					if ((distance < 1f && sameFloor(motionTarget.transform.position, -1f, 3f)) || timeWalking > 5f)
					{
							subState = 1;
							mode = defaultIdleState;
					}
			}
	}

	//===================================================================================================================

	protected override void processForcedWalkToDestinationState()
	{
			if (subState == 1)
			{
					jointStrengthControl.setHeadNormalStrength();
					headAnimator.CrossFade("HeadIdle", 0.3f);
					armsAnimator.CrossFade("ArmsIdle", 0.3f);

					walkInit(0.5f, 1.5f);
					timeWalkingInVicinity = 0f;

					subState = 2;
			}
			else if (subState == 2)
			{
					float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
					if (distance < 1f && sameFloor(motionTarget.transform.position, -1f, 3f))
					{
							subState = 1;
							mode = defaultIdleState;
					}
					else if (distance < 6f && sameFloor(motionTarget.transform.position, -1f, 3f))
					{
							// The timer grows only while the creature is within 6 on the same
							// floor, so a long approach from far away never triggers the 6-second
							// give-up.
							timeWalkingInVicinity += Time.deltaTime;
					}

					if (timeWalkingInVicinity > 6f)
					{
							subState = 1;
							mode = defaultIdleState;
					}
			}
	}

	//===================================================================================================================

	private void idleInit(float crossPhade)
	{
		// Restarts the clip only when the mode or clip differs, so calling this every frame does
		// not re-trigger the crossfade.
		if (activityMode != ActivityMode.IDLE || backLegAnimation != "LegsIdle")
		{
				activityMode = ActivityMode.IDLE;
				backLegAnimatorPlay("LegsIdle", crossPhade);
                legsAnimator.speed = 1f;
		}


	}
		
	private void walkInit(float crossPhade, float walkSpeed)
	{
			// Also compares speed, so a call with a new speed reapplies it even when the creature
			// is already walking.
			if (activityMode != ActivityMode.WALK || backLegAnimation != "LegsWalk" || legsAnimator.speed != walkSpeed)
			{
					activityMode = ActivityMode.WALK;
					backLegAnimatorPlay("LegsWalk", crossPhade);
					legsAnimator.speed = walkSpeed;
			}
	}

	private void walkBackwardsInit(float crossPhade, float walkSpeed)
	{
			// Uses the WALK mode too; only the clip name separates backing from walking forward.
			if (activityMode != ActivityMode.WALK || backLegAnimation != "LegsWalkBackwards" || legsAnimator.speed != walkSpeed)
			{
					activityMode = ActivityMode.WALK;
					backLegAnimatorPlay("LegsWalkBackwards", crossPhade);
					legsAnimator.speed = walkSpeed;
			}
	}
	
	private void runInit(float crossPhade, float runSpeed)
	{
			if (activityMode != ActivityMode.RUN || backLegAnimation != "LegsRun" || legsAnimator.speed != runSpeed)
			{
					activityMode = ActivityMode.RUN;
					backLegAnimatorPlay("LegsRun", crossPhade);
					legsAnimator.speed = runSpeed;
			}
	}

	//===================================================================================================================

	protected override float heightConsideredOffGround()
	{
		// Scales with the creature's size, so a scale of 2 gives 9.
		return 4.5f * getPropsOverride().getScale();
	}

	public override void increaseAliveCount()
	{
			aliveCount++;
			// Every spawn and death rescales the shared sound periods for the new population.
			AllosaurusAudio.updatePeriodTimes(aliveCount);
	}

	public override void decreaseAliveCount()
	{
			aliveCount--;
			AllosaurusAudio.updatePeriodTimes(aliveCount);
	}

	protected override IJointStrengthControl getJointStrengthControl()
	{
			return jointStrengthControl;
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 2f;
	}

	public override float getPrice()
	{
		return 80f;
	}

	public override int getPrefabIndex()
	{
		return 22;
	}
}
