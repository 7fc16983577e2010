/*
 * Drives a three-headed creature on top of the Dinosaur base class. The body and center head
 * follow the shared mode and subState machine (idle, enemy search, fight, forced run and walk).
 * The left and right heads each run their own fight machine, with their own enemy searcher,
 * substate, timers and cooldowns, advanced from the fixed-update hook. Every head follows one
 * pattern: pull its rigidbody toward the target, bite on a random cooldown with stiffer joints,
 * and switch to a head-shake substate 1000 while its jaw hook is piercing. Body locomotion forces
 * apply only while the center head lives, and the creature counts as alive while any of its three
 * damage processors has health above zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Hydra : Dinosaur {
	public int prefabIndex;
	public AudioClip chumpSound1;
	public AudioClip chumpSound2;
	public AudioClip chumpSound3;
	public AudioClip chumpSound4;
	public AudioClip attackBigSound1;
	public AudioClip attackBigSound2;
	public AudioClip attackBigSound3;
	public AudioClip attackSound1;
	public AudioClip attackSound2;
	public AudioClip attackSound3;
	public AudioClip attackSound4;
	/// <summary>
	/// Each side head finds enemies through its own searcher, apart from the body's enemySearcher,
	/// which drives the center head and the body mode.
	/// </summary>
	public EnemySearcher leftEnemySearcher;
	public EnemySearcher rightEnemySearcher;
	public ClawHook jawBiteCenter;
	public ClawHook jawBiteLeft;
	public ClawHook jawBiteRight;
	/// <summary>
	/// A head's pull force points from its PosRef transform toward the target but is applied at its
	/// PullPosition transform, so the aim is measured from one point and the tug lands on another.
	/// </summary>
	public Transform centerHeadPullPosition;
	public Transform leftHeadPullPosition;
	public Transform rightHeadPullPosition;
	public Transform centerHeadPosRef;
	public Transform leftHeadPosRef;
	public Transform rightHeadPosRef;
	public Rigidbody leftHeadRigidBody;
	public Rigidbody rightHeadRigidBody;
	public Animator leftHeadAnimator;
	public Animator rightHeadAnimator;
	public HydraHeadDamageProcessor leftHeadDamageProcessor;
	public HydraHeadDamageProcessor rightHeadDamageProcessor;
	public AnimalStats leftHeadAnimalStats;
	public AnimalStats rightHeadAnimalStats;
	public HydraJointStrengthControl jointStrengthControl;
	/// <summary>
	/// These flags start true and only the kill methods below clear them; nothing in this class
	/// sets them back to true.
	/// </summary>
	private bool leftHeadAlive = true;
	private bool rightHeadAlive = true;
	private bool centerHeadAlive = true;
	/// <summary>
	/// Static, so a single counter is shared by every Hydra instance rather than kept per creature.
	/// </summary>
	private static int aliveCount = 0;
	/// <summary>
	/// Absolute deadlines in Time.timeSinceLevelLoad; because they start at 0, each head's first
	/// idle glance happens on the first check.
	/// </summary>
	private float timeTillNextCenterHeadMovement;
	private float timeTillNextLeftHeadMovement;
	private float timeTillNextRightHeadMovement;
	private float timeTillNextSearchMove;
	private float timeWalking;
	private float timeInStateCenter;
	/// <summary>
	/// Side-head substates use the center head's numbering: 1 reset, 2 approach, 3 in range, 4
	/// biting, 1000 shaking a pierced enemy. Starting at 1 makes the first sighting initialize the
	/// head.
	/// </summary>
	private int leftSubState = 1;
	/// <summary>
	/// Each head keeps its own bite cooldown deadline, so the three heads bite on independent
	/// timers.
	/// </summary>
	private float nextTimeCanAttackCenter;
	private float nextTimePlayChumpingSound;
	private Vector3 leftEnemyPosition;
	private float timeInStateLeft;
	private float nextTimeCanAttackLeft;
	private int rightSubState = 1;
	private Vector3 rightEnemyPosition;
	private float timeInStateRight;
	private float nextTimeCanAttackRight;
	private float timeWalkingInVicinity;

	/// <summary>
	/// Raises the spine rigidbodies' angular speed cap to 15. It then gives each side head's
	/// AnimalStats the main script, this animal and that head's damage processor, so each side head
	/// is wired as a separate damageable part of this creature.
	/// </summary>
	protected override void extraStartProcessing() {
		backSpineRigidBody.maxAngularVelocity = 15;
		frontSpineRigidBody.maxAngularVelocity = 15;
			
		leftHeadAnimalStats.setMainScript(pathFindingScript.getMainScript());
		leftHeadAnimalStats.setAnimalScript(this);
		leftHeadAnimalStats.setDamageProcessor(leftHeadDamageProcessor);
		rightHeadAnimalStats.setMainScript(pathFindingScript.getMainScript());
		rightHeadAnimalStats.setAnimalScript(this);
		rightHeadAnimalStats.setDamageProcessor(rightHeadDamageProcessor);
	}

	/// <summary>
	/// Both side heads are stepped on every call, left before right. They share only the body
	/// position used for distances and centerHeadAlive, which decides whether they sway.
	/// </summary>
	protected override void extraFixedUpdateProcessing() {
		processLeftHead();
		processRightHead();
	}
		
	public bool isLeftHeadAlive() {
		return leftHeadAlive;
	}
		
	public bool isRightHeadAlive() {
		return rightHeadAlive;
	}
		
	public bool isCenterHeadAlive() {
		return centerHeadAlive;
	}
		
	public void killLeftHead() {
		leftHeadAlive = false;
	}
		
	public void killRightHead() {
		rightHeadAlive = false;
	}
		
	public void killCenterHead() {
		centerHeadAlive = false;
	}

	/// <summary>
	/// Every locomotion override does nothing once the center head is dead. Balancing forces apply
	/// only when both stability checks pass (0.4 sideways, 0.5 front), while checkBalance runs on
	/// each call with the same thresholds.
	/// </summary>
	protected override void processIdling() {
		if(centerHeadAlive) {	
			if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.5f)) {
				balancing(3000f, 3000f, 5f, 5f);
			}
			checkBalance(0.4f, 0.5f, 0.2f, 0.2f, 25000f, 5f);
		}
	}

	/// <summary>
	/// Walking uses the idle pattern with larger balance gains (7000/12000 instead of 3000/3000)
	/// and adds a steering force of 25000.
	/// </summary>
	protected override void processWalking() {
		if(centerHeadAlive) {
			if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.5f)) {
				balancing(7000f, 12000f, 5f, 7f);
				direction(25000f, 2f);
			}
			checkBalance(0.4f, 0.5f, 0.2f, 0.2f, 25000f, 5f);
		}
	}

	/// <summary>
	/// Running raises the gains again (balancing 10000/20000, steering 35000) and adds
	/// applyRunForces, while the checkBalance call stays identical to walking and idling.
	/// </summary>
	protected override void processRunning() {
		if(centerHeadAlive) {
			if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.5f)) {
				balancing(10000f, 20000f, 5f, 7f);
				direction(35000f, 3f);
				applyRunForces(5000f, 5000f, 3f);
			}
			checkBalance(0.4f, 0.5f, 0.2f, 0.2f, 25000f, 5f);
		}
	}
		
	protected override void processAttacking() {
	}

	/// <summary>
	/// Idle state: substate 1 initializes and substate 2 just holds. On each call any sighted enemy
	/// switches the mode to FIGHT, and each living head picks a random glance on its own timer.
	/// </summary>
	protected override void processIdleState() {
		if(!centerHeadAlive) {
			mode = AIMode.NONE;
		}

		// One-shot init: legs and arms go to idle, every living head's joint strength is restored,
		// and subState moves to 2, where only the glances and the enemy check run.
		if(subState == 1) {
			idleInit(0.5f);
			if(centerHeadAlive) {
				jointStrengthControl.restoreStrengthCenterHead();
			}
			if(leftHeadAlive) {
				jointStrengthControl.restoreStrengthLeftHead();
			}
			if(rightHeadAlive) {
				jointStrengthControl.restoreStrengthRightHead();
			}
			subState = 2;
		}

		// This runs after the init, so a sighting in the same call still wins. The target is the
		// closest damage point, and resetting subState to 1 lets the fight state run its own init.
		if(enemySearcher.getClosestEnemy() != null) {
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}

		if(centerHeadAlive) {
			if(Time.timeSinceLevelLoad > timeTillNextCenterHeadMovement) {

				// The deadline is pushed 2–4 s ahead before a clip is chosen, so a head changes
				// pose at most once per window.
				timeTillNextCenterHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
						
				// Random.Range with int arguments excludes the upper bound, so randInt is 0–5 and
				// each of the six head clips has an equal chance; the blend takes 1 s.
				int randInt = Random.Range(0, 6);
				if(randInt == 0) {
					headAnimator.CrossFade("HeadLeft", 1f);
				} else if(randInt == 1) {
					headAnimator.CrossFade("HeadRight", 1f);
				} else if(randInt == 2) {
					headAnimator.CrossFade("HeadIdle", 1f);
				} else if(randInt == 3) {
					headAnimator.CrossFade("HeadIdle2", 1f);
				} else if(randInt == 4) {
					headAnimator.CrossFade("HeadLeft2", 1f);
				} else if(randInt == 5) {
					headAnimator.CrossFade("HeadRight2", 1f);
				}
			}
		}

		// The left and right heads repeat the same random glance with their own animators and
		// deadlines, so they look around out of step with the center head.
		if(leftHeadAlive) {
			if(Time.timeSinceLevelLoad > timeTillNextLeftHeadMovement) {

				timeTillNextLeftHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);

				int randInt = Random.Range(0, 6);
				if(randInt == 0) {
					leftHeadAnimator.CrossFade("HeadLeft", 1f);
				} else if(randInt == 1) {
					leftHeadAnimator.CrossFade("HeadRight", 1f);
				} else if(randInt == 2) {
					leftHeadAnimator.CrossFade("HeadIdle", 1f);
				} else if(randInt == 3) {
					leftHeadAnimator.CrossFade("HeadIdle2", 1f);
				} else if(randInt == 4) {
					leftHeadAnimator.CrossFade("HeadLeft2", 1f);
				} else if(randInt == 5) {
					leftHeadAnimator.CrossFade("HeadRight2", 1f);
				}
			}
		}
				
		if(rightHeadAlive) {
			if(Time.timeSinceLevelLoad > timeTillNextRightHeadMovement) {

				timeTillNextRightHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);

				int randInt = Random.Range(0, 6);
				if(randInt == 0) {
					rightHeadAnimator.CrossFade("HeadLeft", 1f);
				} else if(randInt == 1) {
					rightHeadAnimator.CrossFade("HeadRight", 1f);
				} else if(randInt == 2) {
					rightHeadAnimator.CrossFade("HeadIdle", 1f);
				} else if(randInt == 3) {
					rightHeadAnimator.CrossFade("HeadIdle2", 1f);
				} else if(randInt == 4) {
					rightHeadAnimator.CrossFade("HeadLeft2", 1f);
				} else if(randInt == 5) {
					rightHeadAnimator.CrossFade("HeadRight2", 1f);
				}
			}
		}
	}

	/// <summary>
	/// Search cycles 1 → 4 → 2 → 3 → 4: an init with a 1–3 s wait, then it repeatedly picks a
	/// random nearby point, walks there and rests 6–9 s.
	/// </summary>
	protected override void processEnemySearchState() {
		if(!centerHeadAlive) {
			mode = AIMode.NONE;
		}

		if(subState == 1) {
			idleInit(0.5f);
			if(centerHeadAlive) {
				jointStrengthControl.restoreStrengthCenterHead();
			}
			if(leftHeadAlive) {
				jointStrengthControl.restoreStrengthLeftHead();
			}
			if(rightHeadAlive) {
				jointStrengthControl.restoreStrengthRightHead();
			}
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
			subState = 4;
		}
		else if(subState == 2) {
			// The point is offset 7–12 units along the body's right axis and 7–12 along its
			// forward axis, both flattened to y = 0, each multiplied by Util.negOrPos(). For
			// example, 8 right and 10 forward lands about 12.8 units away.
			motionTarget.transform.position = backSpineRigidBody.transform.position + 
				new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * Random.Range(7f, 12f) * Util.negOrPos() +
				new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * Random.Range(7f, 12f) * Util.negOrPos();
			walkInit(0.5f, 2f);
			timeWalking = 0f;
			subState = 3;
		}
		else if(subState == 3) {
			float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// The walk ends within 1.5 units or after 10 s, whichever comes first, so an
			// unreachable point still leads back to resting.
			if(dist < 1.5f || timeWalking > 10f) {
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(6f, 9f);
				subState = 4;
			}
		}
		else if(subState == 4) {
			if(Time.timeSinceLevelLoad > timeTillNextSearchMove) {
				subState = 2;
			}
		}

		// This enemy check is the same as in the idle state and runs after the substate step, so a
		// sighting overrides any search phase.
		if(enemySearcher.getClosestEnemy() != null) {
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
				
		if(centerHeadAlive) {
			if(Time.timeSinceLevelLoad > timeTillNextCenterHeadMovement) {

				timeTillNextCenterHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
						
				int randInt = Random.Range(0, 6);
				if(randInt == 0) {
					headAnimator.CrossFade("HeadLeft", 1f);
				} else if(randInt == 1) {
					headAnimator.CrossFade("HeadRight", 1f);
				} else if(randInt == 2) {
					headAnimator.CrossFade("HeadIdle", 1f);
				} else if(randInt == 3) {
					headAnimator.CrossFade("HeadIdle2", 1f);
				} else if(randInt == 4) {
					headAnimator.CrossFade("HeadLeft2", 1f);
				} else if(randInt == 5) {
					headAnimator.CrossFade("HeadRight2", 1f);
				}
			}
		}
				
		if(leftHeadAlive) {
			if(Time.timeSinceLevelLoad > timeTillNextLeftHeadMovement) {

				timeTillNextLeftHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);

				int randInt = Random.Range(0, 6);
				if(randInt == 0) {
					leftHeadAnimator.CrossFade("HeadLeft", 1f);
				} else if(randInt == 1) {
					leftHeadAnimator.CrossFade("HeadRight", 1f);
				} else if(randInt == 2) {
					leftHeadAnimator.CrossFade("HeadIdle", 1f);
				} else if(randInt == 3) {
					leftHeadAnimator.CrossFade("HeadIdle2", 1f);
				} else if(randInt == 4) {
					leftHeadAnimator.CrossFade("HeadLeft2", 1f);
				} else if(randInt == 5) {
					leftHeadAnimator.CrossFade("HeadRight2", 1f);
				}
			}
		}
				
		if(rightHeadAlive) {
			if(Time.timeSinceLevelLoad > timeTillNextRightHeadMovement) {

				timeTillNextRightHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);

				int randInt = Random.Range(0, 6);
				if(randInt == 0) {
					rightHeadAnimator.CrossFade("HeadLeft", 1f);
				} else if(randInt == 1) {
					rightHeadAnimator.CrossFade("HeadRight", 1f);
				} else if(randInt == 2) {
					rightHeadAnimator.CrossFade("HeadIdle", 1f);
				} else if(randInt == 3) {
					rightHeadAnimator.CrossFade("HeadIdle2", 1f);
				} else if(randInt == 4) {
					rightHeadAnimator.CrossFade("HeadLeft2", 1f);
				} else if(randInt == 5) {
					rightHeadAnimator.CrossFade("HeadRight2", 1f);
				}
			}
		}
	}

	// subState1000 == headShake
	protected override void processFightState() {
		if(!centerHeadAlive) {
			mode = AIMode.NONE;
		}

		// The target is refreshed from the closest damage point on each call, and distance is
		// measured flat from the back spine, not from the head.
		if(enemySearcher.getClosestEnemy() != null) {
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

			// Init: run at animator speed 3.5, put the center head in its idle pose, and set
			// normal joint strength.
			if(subState == 1) {
				runInit(0.5f, 3.5f);
				headAnimator.CrossFade("HeadIdle", 0.5f);
				jointStrengthControl.restoreStrengthCenterHead();
				subState = 2;
			}
			else if(subState == 2) {
				// Approach: the head is pulled toward the target with 2000 while running. Getting
				// in range needs under 7 units and sameFloor(target, 6, 4), and then the run slows
				// to 2.5.
				headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - centerHeadPosRef.position) * 2000f, centerHeadPullPosition.position);
				if(distance < 7f && sameFloor(motionTarget.transform.position, 6f, 4f)) {
					runInit(0.5f, 2.5f);
					subState = 3;
				}
			}
			else if(subState == 3) {
				headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - centerHeadPosRef.position) * 2000f, centerHeadPullPosition.position);
				// Once the cooldown has passed, the head bites: the next bite is allowed 2–2.5 s
				// later, the joints stiffen, HeadAttack restarts, a big attack sound plays, and
				// substate 4 starts with a zeroed timer.
				if(Time.timeSinceLevelLoad > nextTimeCanAttackCenter) {
					nextTimeCanAttackCenter = Time.timeSinceLevelLoad + Random.Range(2f, 2.5f);
					jointStrengthControl.setAttackStrengthCenterHead();
					headAnimator.Play("HeadAttack");
					playBigAttackSound();
					timeInStateCenter = 0f;
					subState = 4;
				}
				// Leaving range needs over 8 units, so distances from 7 to 8 keep the current
				// substate rather than flipping each frame; for example, 7.5 stays in range.
				if(distance > 8f || !sameFloor(motionTarget.transform.position, 6f, 4f)) {
					subState = 1;
				}
			}
			else if(subState == 4) {
				// During the bite the pull rises to 5000. After 1 s the joints return to normal
				// and the head goes back to 3, where the cooldown set at bite time is already
				// counting.
				headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - centerHeadPosRef.position) * 5000f, centerHeadPullPosition.position);
				timeInStateCenter += Time.deltaTime;
				if(timeInStateCenter > 1f) {
					jointStrengthControl.restoreStrengthCenterHead();
					subState = 3;
				}
			} else if(subState == 1000) {
				timeInStateCenter += Time.deltaTime;
				// Each 0.6 s cycle is split into halves: at 0.45 s the remainder 0.45 > 0.3 pushes
				// along +right, and at 0.7 s the remainder 0.1 pushes along −right, so the head
				// whips side to side.
				if(timeInStateCenter % 0.6f > 0.3f) {
					headRigidBody.AddForceAtPosition(new Vector3(headRigidBody.transform.right.x, 0, headRigidBody.transform.right.z) * 6000f, centerHeadPullPosition.position);
				}
				else {
					headRigidBody.AddForceAtPosition(new Vector3(headRigidBody.transform.right.x, 0, headRigidBody.transform.right.z) * -6000f, centerHeadPullPosition.position);
				}

				// Called every frame while shaking; the sound method throttles itself.
				playChumpingSound();

				// When the jaw lets go, the next bite waits a shorter 1–1.5 s, the head blends to
				// idle, and it returns to substate 3.
				if(!jawBiteCenter.isPiercing()) {
					nextTimeCanAttackCenter = Time.timeSinceLevelLoad + Random.Range(1f, 1.5f);
					headAnimator.CrossFade("HeadIdle", 0.5f);
					subState = 3;
				}
			}

			// This is checked after the substate step in any substate except 1000, so piercing
			// during approach or mid-bite jumps straight to shaking. Restoring strength here
			// undoes the attack stiffness.
			if(subState != 1000) {
				if(jawBiteCenter.isPiercing()) {
					jointStrengthControl.restoreStrengthCenterHead();
					headAnimator.Play("HeadShake");
					timeInStateCenter = 0f;
					subState = 1000;
				}
			}
		} else {
			// With no enemy, the fight resets to substate 1 and hands over to defaultIdleState.
			subState = 1;
			mode = defaultIdleState;
		}
	}
		
	/// <summary>
	/// randInt is drawn on every call but used only when the cooldown has passed. Then one of four
	/// clips plays, and the next one waits 1.4–1.8 s.
	/// </summary>
	public void playChumpingSound() {
		int randInt = Random.Range(0, 4);
		if(Time.timeSinceLevelLoad > nextTimePlayChumpingSound) {

			nextTimePlayChumpingSound = Time.timeSinceLevelLoad + Random.Range(1.4f, 1.8f);

			if(randInt == 0) {
				AudioManager.addAudioJob(new AudioJob(chumpSound1, transform.position, 0.5f, 0.7f));
			} else if(randInt == 1) {
				AudioManager.addAudioJob(new AudioJob(chumpSound2, transform.position, 0.5f, 0.7f));
			} else if(randInt == 2) {
				AudioManager.addAudioJob(new AudioJob(chumpSound3, transform.position, 0.5f, 0.7f));
			} else if(randInt == 3) {
				AudioManager.addAudioJob(new AudioJob(chumpSound4, transform.position, 0.5f, 0.7f));
			}
		}
	}
		
	/// <summary>
	/// randInt 0–2 picks one of three clips. There is no cooldown; the center head calls this once
	/// per bite.
	/// </summary>
	public void playBigAttackSound() {
		int randInt = Random.Range(0, 3);
		if(randInt == 0) {
			AudioManager.addAudioJob(new AudioJob(attackBigSound1, transform.position, 0.5f, 0.7f));
		} else if(randInt == 1) {
			AudioManager.addAudioJob(new AudioJob(attackBigSound2, transform.position, 0.5f, 0.7f));
		} else if(randInt == 2) {
			AudioManager.addAudioJob(new AudioJob(attackBigSound3, transform.position, 0.5f, 0.7f));
		}
	}

	// subState1000 == headShake
	void processLeftHead() {

		// Mirrors the center fight machine, but runs only while this head is alive and isAIOn,
		// never changes the body mode or locomotion, and uses wider ranges (in under 10, out over
		// 11). It also pulls with 4000 when biting and shaking and plays the regular attack
		// sounds.
		if(leftHeadAlive && isAIOn) {
			if(leftEnemySearcher.getClosestEnemy() != null) {
				// The position is kept in a field, but distance is still measured from the back
				// spine, so reach is judged by the body's position, not the head's.
				leftEnemyPosition = leftEnemySearcher.getClosestDamagePoint().transform.position;
				float distance = Util.getDistance2D(backSpineRigidBody.transform.position, leftEnemyPosition);

				// Init does no locomotion; it only blends to the idle pose and restores normal
				// joint strength.
				if(leftSubState == 1) {
					leftHeadAnimator.CrossFade("HeadIdle", 0.5f);
					jointStrengthControl.restoreStrengthLeftHead();
					leftSubState = 2;
				}
				else if(leftSubState == 2) {
					leftHeadRigidBody.AddForceAtPosition(Vector3.Normalize(leftEnemyPosition - leftHeadPosRef.position) * 2000f, leftHeadPullPosition.position);
					if(distance < 10f && sameFloor(leftEnemyPosition, 6f, 4f)) {
						leftSubState = 3;
					}
				}
				else if(leftSubState == 3) {
					leftHeadRigidBody.AddForceAtPosition(Vector3.Normalize(leftEnemyPosition - leftHeadPosRef.position) * 2000f, leftHeadPullPosition.position);
					if(Time.timeSinceLevelLoad > nextTimeCanAttackLeft) {
						nextTimeCanAttackLeft = Time.timeSinceLevelLoad + Random.Range(2f, 2.5f);
						jointStrengthControl.setAttackStrengthLeftHead();
						leftHeadAnimator.Play("HeadAttack");
						playAttackSound();
						timeInStateLeft = 0f;
						leftSubState = 4;
					}
					if(distance > 11f || !sameFloor(leftEnemyPosition, 6f, 4f)) {
						leftSubState = 1;
					}
				}
				else if(leftSubState == 4) {
					leftHeadRigidBody.AddForceAtPosition(Vector3.Normalize(leftEnemyPosition - leftHeadPosRef.position) * 4000f, leftHeadPullPosition.position);
					timeInStateLeft += Time.deltaTime;
					if(timeInStateLeft > 1f) {
						jointStrengthControl.restoreStrengthLeftHead();
						leftSubState = 3;
					}
				} else if(leftSubState == 1000) {
					timeInStateLeft += Time.deltaTime;
					if(timeInStateLeft % 0.6f > 0.3f) {
						leftHeadRigidBody.AddForceAtPosition(new Vector3(leftHeadRigidBody.transform.right.x, 0, leftHeadRigidBody.transform.right.z) * 4000f, leftHeadPullPosition.position);
					} else {
						leftHeadRigidBody.AddForceAtPosition(new Vector3(leftHeadRigidBody.transform.right.x, 0, leftHeadRigidBody.transform.right.z) * -4000f, leftHeadPullPosition.position);
					}

					if(!jawBiteLeft.isPiercing()) {
						nextTimeCanAttackLeft = Time.timeSinceLevelLoad + Random.Range(1f, 1.5f);
						leftHeadAnimator.CrossFade("HeadIdle", 0.5f);
						leftSubState = 3;
					}
				}

				if(leftSubState != 1000) {
					if(jawBiteLeft.isPiercing()) {
						jointStrengthControl.restoreStrengthLeftHead();
						leftHeadAnimator.Play("HeadShake");
						timeInStateLeft = 0f;
						leftSubState = 1000;
					}
				}
			} else {
				// With no enemy, the head resets to 1 so the next sighting reinitializes it. If
				// the center head is dead, it sways, and checking the current state name first
				// keeps HeadSway from restarting every step.
				leftSubState = 1;
				if(!centerHeadAlive) {
					if(!leftHeadAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadSway")) {
						leftHeadAnimator.Play("HeadSway");
					}
				}
			}
		}
	}

	// subState1000 == headShake
	void processRightHead() {

		// Same machine as processLeftHead, run on the right head's searcher, rigidbody, animator,
		// jaw hook, timers and substate.
		if(rightHeadAlive && isAIOn) {
			if(rightEnemySearcher.getClosestEnemy() != null) {
				rightEnemyPosition = rightEnemySearcher.getClosestDamagePoint().transform.position;
				float distance = Util.getDistance2D(backSpineRigidBody.transform.position, rightEnemyPosition);

				if(rightSubState == 1) {
					rightHeadAnimator.CrossFade("HeadIdle", 0.5f);
					jointStrengthControl.restoreStrengthRightHead();
					rightSubState = 2;
				}
				else if(rightSubState == 2) {
					rightHeadRigidBody.AddForceAtPosition(Vector3.Normalize(rightEnemyPosition - rightHeadPosRef.position) * 2000f, rightHeadPullPosition.position);
					if(distance < 10f && sameFloor(rightEnemyPosition, 6f, 4f)) {
						rightSubState = 3;
					}
				}
				else if(rightSubState == 3) {
					rightHeadRigidBody.AddForceAtPosition(Vector3.Normalize(rightEnemyPosition - rightHeadPosRef.position) * 2000f, rightHeadPullPosition.position);
					if(Time.timeSinceLevelLoad > nextTimeCanAttackRight) {
						nextTimeCanAttackRight = Time.timeSinceLevelLoad + Random.Range(2f, 2.5f);
						jointStrengthControl.setAttackStrengthRightHead();
						rightHeadAnimator.Play("HeadAttack");
						playAttackSound();
						timeInStateRight = 0f;
						rightSubState = 4;
					}
					if(distance > 11f || !sameFloor(rightEnemyPosition, 6f, 4f)) {
						rightSubState = 1;
					}
				}
				else if(rightSubState == 4) {
					rightHeadRigidBody.AddForceAtPosition(Vector3.Normalize(rightEnemyPosition - rightHeadPosRef.position) * 4000f, rightHeadPullPosition.position);
					timeInStateRight += Time.deltaTime;
					if(timeInStateRight > 1f) {
						jointStrengthControl.restoreStrengthRightHead();
						rightSubState = 3;
					}
				} else if(rightSubState == 1000) {
					timeInStateRight += Time.deltaTime;
					if(timeInStateRight % 0.6f > 0.3f) {
						rightHeadRigidBody.AddForceAtPosition(new Vector3(rightHeadRigidBody.transform.right.x, 0, rightHeadRigidBody.transform.right.z) * 4000f, rightHeadPullPosition.position);
					} else {
						rightHeadRigidBody.AddForceAtPosition(new Vector3(rightHeadRigidBody.transform.right.x, 0, rightHeadRigidBody.transform.right.z) * -4000f, rightHeadPullPosition.position);
					}

					if(!jawBiteRight.isPiercing()) {
						nextTimeCanAttackRight = Time.timeSinceLevelLoad + Random.Range(1f, 1.5f);
						rightHeadAnimator.CrossFade("HeadIdle", 0.5f);
						rightSubState = 3;
					}
				}

				if(rightSubState != 1000) {
					if(jawBiteRight.isPiercing()) {
						jointStrengthControl.restoreStrengthRightHead();
						rightHeadAnimator.Play("HeadShake");
						timeInStateRight = 0f;
						rightSubState = 1000;
					}
				}
			} else {
				rightSubState = 1;
				if(!centerHeadAlive) {
					if(!rightHeadAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadSway")) {
						rightHeadAnimator.Play("HeadSway");
					}
				}
			}
		}
	}

	/// <summary>
	/// One of four clips, played by the side heads, with 0.3 as the third AudioJob argument where
	/// the center-head sounds use 0.5.
	/// </summary>
	public void playAttackSound() {
		int randInt = Random.Range(0, 4);
		if(randInt == 0) {
			AudioManager.addAudioJob(new AudioJob(attackSound1, transform.position, 0.3f, 0.7f));
		} else if(randInt == 1) {
			AudioManager.addAudioJob(new AudioJob(attackSound2, transform.position, 0.3f, 0.7f));
		} else if(randInt == 2) {
			AudioManager.addAudioJob(new AudioJob(attackSound3, transform.position, 0.3f, 0.7f));
		} else if(randInt == 3) {
			AudioManager.addAudioJob(new AudioJob(attackSound4, transform.position, 0.3f, 0.7f));
		}
	}

	/// <summary>
	/// Forced run waits in substate 1 until both stability checks pass, so it never starts while
	/// tipping. Then every head blends to idle, living heads get normal strength, and the run
	/// starts at speed 3.5.
	/// </summary>
	protected override void processForcedRunToDestinationState() {
		if(centerHeadAlive) {

			if(subState == 1) {
				if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.5f)) {
					headAnimator.CrossFade("HeadIdle", 0.3f);
					leftHeadAnimator.CrossFade("HeadIdle", 0.3f);
					rightHeadAnimator.CrossFade("HeadIdle", 0.3f);
					if(centerHeadAlive) {
						jointStrengthControl.restoreStrengthCenterHead();
					}
					if(leftHeadAlive) {
						jointStrengthControl.restoreStrengthLeftHead();
					}
					if(rightHeadAlive) {
						jointStrengthControl.restoreStrengthRightHead();
					}
					runInit(0.5f, 3.5f);
					subState = 2;
				}
			} else if(subState == 2) {
				float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
				// Drops to a walk within 5 units, using sameFloor with -1 as its second argument,
				// where the fight checks use 6.
				if(distance < 5f && sameFloor(motionTarget.transform.position, -1f, 4f)) {
					walkInit(0.5f, 2f);
					timeWalking = 0f;
					subState = 3;
				}
			} else if(subState == 3) {
				float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
				timeWalking += Time.deltaTime;
				// Finishes within 1.5 units on the same floor, or after 5 s of walking, then
				// returns to defaultIdleState.
				if((distance < 1.5f && sameFloor(motionTarget.transform.position, -1f, 4f)) || timeWalking > 5f) {
					subState = 1;
					mode = defaultIdleState;
				}
			}
		} else {
			// With the center head dead, forced moves are dropped and the mode becomes NONE.
			mode = AIMode.NONE;
		}
	}

	/// <summary>
	/// Forced walk goes all the way at speed 2. It ends within 1.5 units, or after 6 s counted only
	/// while within 5 units; for example, circling at 3 units ends it after 6 s, and time far away
	/// never counts.
	/// </summary>
	protected override void processForcedWalkToDestinationState() {
		if(centerHeadAlive) {

			if(subState == 1) {
				if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.5f)) {
					headAnimator.CrossFade("HeadIdle", 0.3f);
					leftHeadAnimator.CrossFade("HeadIdle", 0.3f);
					rightHeadAnimator.CrossFade("HeadIdle", 0.3f);
					if(centerHeadAlive) {
						jointStrengthControl.restoreStrengthCenterHead();
					}
					if(leftHeadAlive) {
						jointStrengthControl.restoreStrengthLeftHead();
					}
					if(rightHeadAlive) {
						jointStrengthControl.restoreStrengthRightHead();
					}
					timeWalkingInVicinity = 0.0f;
					walkInit(0.5f, 2f);
					subState = 2;
				}
			} else if(subState == 2) {
				float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
				if(distance < 1.5f && sameFloor(motionTarget.transform.position, -1f, 4f)) {
					subState = 1;
					mode = defaultIdleState;
				} else if(distance < 5f && sameFloor(motionTarget.transform.position, -1f, 4f)) {
					timeWalkingInVicinity += Time.deltaTime;
				}

				if(timeWalkingInVicinity > 6f) {
					subState = 1;
					mode = defaultIdleState;
				}
			}
		} else {
			mode = AIMode.NONE;
		}
	}
		
	/// <summary>
	/// Idle resets both animators to speed 1, undoing any walk or run speed.
	/// </summary>
	void idleInit(float crossPhade) {
		activityMode = ActivityMode.IDLE;
		legsAnimator.CrossFade("BackIdle", crossPhade);
		armsAnimator.CrossFade("FrontIdle", crossPhade);
		legsAnimator.speed = 1f;
		armsAnimator.speed = 1f;
	}

	void walkInit(float crossPhade, float walkSpeed) {
		activityMode = ActivityMode.WALK;
		legsAnimator.CrossFade("BackWalk", crossPhade);
		armsAnimator.CrossFade("FrontWalk", crossPhade);
		legsAnimator.speed = walkSpeed;
		armsAnimator.speed = walkSpeed;
	}

	/// <summary>
	/// Running reuses the walk clips; it differs from walkInit only in ActivityMode.RUN and the
	/// speed passed, 3.5 or 2.5 here against 2 for walking.
	/// </summary>
	void runInit(float crossPhade, float runSpeed) {
		activityMode = ActivityMode.RUN;
		legsAnimator.CrossFade("BackWalk", crossPhade);
		armsAnimator.CrossFade("FrontWalk", crossPhade);
		legsAnimator.speed = runSpeed;
		armsAnimator.speed = runSpeed;
	}
		
	/// <summary>
	/// Any single part with health above 0 keeps the creature alive, so the center and both side
	/// heads must all reach 0 for it to count as dead.
	/// </summary>
	public override bool isAlive() {
		if(damageProcessorScript.getHealth() > 0f || 
			leftHeadDamageProcessor.getHealth() > 0f || 
			rightHeadDamageProcessor.getHealth() > 0f) {
			return true;
		} else {
			return false;
		}
	}
		
	public override void kill() {
		// Sends 100000000 extra damage to each of the three processors, matching isAlive, which
		// checks all three.
		damageProcessorScript.processDamageExtra(100000000f);
		leftHeadDamageProcessor.processDamageExtra(100000000f);
		rightHeadDamageProcessor.processDamageExtra(100000000f);
	}

	/// <summary>
	/// Only the two side heads' processors are damaged here. Each gets the same damage, a fresh
	/// random int 0–999999 as its second argument, and the inflicter.
	/// </summary>
	public override void processExplosionOrVenomDamageExtra(float damage, IAnimal inflicterAnimal) {
		leftHeadDamageProcessor.processDamage(damage, Random.Range(0, 1000000), inflicterAnimal);
		rightHeadDamageProcessor.processDamage(damage, Random.Range(0, 1000000), inflicterAnimal);
	}
		
	protected override void hitTheGroundExtraProcessing() {
		// Fall damage for each part is maxFallSpeed² / 100 of that part's default initial health:
		// a speed of 5 gives 25 / 100 = 0.25 of full health, and a speed of 10 gives one full
		// health's worth.
		leftHeadDamageProcessor.processDamageExtra(maxFallSpeed * maxFallSpeed / 100f * leftHeadDamageProcessor.getDefaultInitHealth());
		rightHeadDamageProcessor.processDamageExtra(maxFallSpeed * maxFallSpeed / 100f * rightHeadDamageProcessor.getDefaultInitHealth());
		damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 100f * damageProcessorScript.getDefaultInitHealth());
	}
		
	protected override float heightConsideredOffGround() {
		// Scales with the props scale: scale 1 gives 7 and scale 1.5 gives 10.5.
		return 7 * getPropsOverride().getScale();
	}
		
	public override void increaseAliveCount() {
		// Changes the static count shared by all Hydra instances, not a per-creature value.
		aliveCount++;
	}
		
	public override void decreaseAliveCount() {
		aliveCount--;
	}
		
	protected override IJointStrengthControl getJointStrengthControl() {
		return jointStrengthControl;
	}

	public override float forcedMoveFinalDestinationSeparation() {
		return 4f;
	}

	public override float getPrice() {
		return 200f;
	}

	public override int getPrefabIndex(){
		return prefabIndex;
	}
}
