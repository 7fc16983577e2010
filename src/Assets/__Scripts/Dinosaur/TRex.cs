/*
 * Runs an AI creature through modes (idle, enemy search, fight, forced run or walk), each a small
 * machine stepped by subState. Fight substates add a second step counter, attackState. Movement
 * handlers apply balancing, steering and running forces only while the body is stable. The fight
 * state picks running, walking or backing off by distance, bites and body-slams, and hands off to
 * a kill or maul sequence once jawBite pierces prey. Leg animation changes go through the *Init
 * helpers, which restart only when something differs. A static alive count drives shared sound
 * periods in TRexAudio.
 */
using System.Collections;
using UnityEngine;

public class TRex : Dinosaur
{
	/// <summary>
	/// Movement sub-mode used by setMotion: 1 runs toward the target, 2 walks, 3 walks backwards.
	/// </summary>
	private int motionState = 1;

	public int prefabIndex;

	public GameObject crunchBloodExplosionPrefab;

	public GameObject swingSound;

	public AudioClip crushSound;

	public Rigidbody leftFootRigidBody;

	public Rigidbody rightFootRigidBody;

	public Transform headPullRef;

	public Transform headPullPos1;

	public Transform headPullPos2;

	public Transform spinePullPos;

	public TRexAudio dinoAudio;

	public TRexJointStrengthControl jointStrengthControl;

	public ClawHook jawBite;

	/// <summary>
	/// Scales the fixed 300-point damage dealt in fight substates 5 and 6. It is set only through
	/// setDamageMultiplier.
	/// </summary>
	private float damageMultiplier;

	/// <summary>
	/// Static, so it is shared by every instance and counts all of them.
	/// </summary>
	private static int aliveCount = 0;

	private float timeTillNextHeadMovement;

	private float timeTillNextSearchMove;

	private float timeWalking;

	/// <summary>
	/// Step within the current fight substate. setSubstate resets it to 1, so each substate's first
	/// branch acts as its setup.
	/// </summary>
	private int attackState;

	/// <summary>
	/// Seconds since setSubstate was called. Substate 6 reuses it as a countdown instead.
	/// </summary>
	private float timeInState;

	private float distanceToTarget;

	/// <summary>
	/// Signed yaw torque whose sign picks the swing side. It is set by bodySlam or by substate 5
	/// and read again by substate 7.
	/// </summary>
	private float swingForce;

	private Rigidbody enemyBackSpine;

	private float nextTimeToMaybeBodySlam;

	private float timeTillNextBite;

	private float timeToBiteUntil;

	private float timeWalkingInVicinity;

	public bool UserUseBite;

	/// <summary>
	/// These player-bite timers are separate fields from the AI bite timers, so the two bite paths
	/// keep independent cooldowns.
	/// </summary>
	private float timeToBiteUntilFPS;

	private float timeTillNextBiteFPS;

	private float timeInStateFPS;

	private bool isStartAttack = false;

	protected override void extraStartProcessing()
	{
		// Raises the spin cap above Unity's default of 7 rad/s so the large yaw torques used in
		// fighting can actually turn the body.
		backSpineRigidBody.maxAngularVelocity = 15f;
		frontSpineRigidBody.maxAngularVelocity = 15f;
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		// Force steps run only while the body is within its stability thresholds. checkBalance
		// runs every frame regardless.
		if (isSidewaysDirectionStable(0.3f)
			&& isFrontDirectionStable(0.5f))
		{
			balancing(60000f, 30000f, 10f, 7f);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 30000f, 5f);
	}

	protected override void processWalking()
	{
		if (isSidewaysDirectionStable(0.3f)
			&& isFrontDirectionStable(0.5f))
		{
			balancing(60000f, 40000f, 10f, 7f);
			direction(20000f, 1.5f);
			applyRunForces(3000f, 2000f, 3f);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 30000f, 5f);
	}

	protected override void processRunning()
	{
		if (isSidewaysDirectionStable(0.3f)
			&& isFrontDirectionStable(0.5f))
		{
			balancing(60000f, 40000f, 10f, 7f);
			direction(35000f, 2f);
			// Running differs from walking only in stronger steering and run forces (5000 against
			// 3000).
			applyRunForces(5000f, 2000f, 4f);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 30000f, 5f);
	}

	protected override void processAttacking()
	{
	}

	protected override void processIdleState()
	{
		// subState 1 is a one-frame setup. Seeing an enemy switches to FIGHT with subState reset
		// to 1, so the fight starts from its own setup.
		if (subState == 1)
		{
			idleInit(0.5f);
			subState = 2;
		}
		if (enemySearcher.getClosestEnemy() != null)
		{
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
			// Integer Random.Range excludes its maximum, so 0 to 4 maps to exactly one of five
			// head clips, chosen every 2 to 4 seconds.
			int randomMotion = Random.Range(0, 5);
			if (randomMotion == 0)
			{
				headAnimator.CrossFade("HeadLeft", 0.3f);
			}
			else if (randomMotion == 1)
			{
				headAnimator.CrossFade("HeadRight", 0.3f);
			}
			else if (randomMotion == 2)
			{
				headAnimator.CrossFade("HeadIdle", 0.3f);
			}
			else if (randomMotion == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 0.3f);
			}
			else if (randomMotion == 4)
			{
				headAnimator.CrossFade("HeadRight2", 0.3f);
			}
		}
		dinoAudio.processIdleSounds();
	}

	protected override void processEnemySearchState()
	{
		// Search cycle: 1 sets up and waits 1 to 3 s, then 4 waits, 2 picks a point, 3 walks
		// there, and control returns to 4 for 6 to 9 s.
		if (subState == 1)
		{
			idleInit(1f);
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
			subState = 4;
		}
		else if (subState == 2)
		{
			// The point lies 6 to 11 units along the flattened right axis and 6 to 11 along the
			// flattened forward axis, each with a random sign. For example, it could land 8 to the
			// left and 7 behind.
			motionTarget.transform.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * Random.Range(6f, 11f) * Util.negOrPos() + new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) * Random.Range(6f, 11f) * Util.negOrPos();
			walkInit(0.2f, 1f);
			timeWalking = 0f;
			subState = 3;
		}
		else if (subState == 3)
		{
			float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// The walk ends on arrival within 1 unit or after 10 seconds, so an unreachable point
			// cannot stall the search.
			if (distance < 1f || timeWalking > 10f)
			{
				idleInit(1f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(6f, 9f);
				subState = 4;
			}
		}
		else if (subState == 4 && Time.timeSinceLevelLoad > timeTillNextSearchMove)
		{
			subState = 2;
		}
		if (enemySearcher.getClosestEnemy() != null)
		{
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
			int randomMotion = Random.Range(0, 5);
			if (randomMotion == 0)
			{
				headAnimator.CrossFade("HeadLeft", 0.3f);
			}
			else if (randomMotion == 1)
			{
				headAnimator.CrossFade("HeadRight", 0.3f);
			}
			else if (randomMotion == 2)
			{
				headAnimator.CrossFade("HeadIdle", 0.3f);
			}
			else if (randomMotion == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 0.3f);
			}
			else if (randomMotion == 4)
			{
				headAnimator.CrossFade("HeadRight2", 0.3f);
			}
		}
		dinoAudio.processIdleSounds();
	}

	protected override void processFightState()
	{
		if (enemySearcher.getClosestEnemy() != null)
		{
			// The target is refreshed every frame while an enemy exists. Otherwise
			// distanceToTarget keeps its last value.
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
		}
		// Fight substates: 1 resets the head; 2 approaches and attacks; 3 shakes; 4 crunches; 5
		// swings and releases; 6 holds and mauls; 7 body-slams.
		if (subState == 1)
		{
			headAnimator.CrossFade("HeadIdle", 0.5f);
			setSubstate(2);
		}
		else if (subState == 2)
		{
			setMotion();
			headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headPullRef.position) * 1000f, headPullPos1.position);
			// Both checks can pass in the same frame. bodySlam is tried first and can switch to
			// substate 7 before the bite is applied.
			if (distanceToTarget < 4.5f && enemySearcher.getClosestEnemy() != null)
			{
				bodySlam();
			}
			if (distanceToTarget < 8f && enemySearcher.getClosestEnemy() != null)
			{
				bite();
			}
			if (jawBite.isPiercing())
			{
				// Prey lighter than 250 with initial health below 1200 goes to the kill sequences
				// (3 or 4). Anything else goes to the damage sequences (5 or 6).
				if (jawBite.getPiercedAnimalMass() < 250f && jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth() < 1200f)
				{
					setSubstate(Util.rand(3, 4));
				}
				else
				{
					setSubstate(Util.rand(5, 6));
				}
			}
		}
		else if (subState == 3)
		{
			timeInState += Time.deltaTime;
			if (attackState == 1)
			{
				idleInit(0.2f);
				headAnimator.CrossFade("HeadShake", 0.2f);
				attackState = 2;
			}
			else if (attackState == 2)
			{
				// Within each 0.6 s cycle, torque is positive from 0 to 0.2 s and negative from
				// 0.3 to 0.5 s, with gaps in between. For example, t=1.35 gives 0.15 (positive)
				// and t=1.45 gives 0.25 (no torque).
				if (timeInState % 0.6f > 0f && timeInState % 0.6f < 0.2f)
				{
					backSpineRigidBody.AddRelativeTorque(new Vector3(0f, 100000f, 0f));
				}
				else if (timeInState % 0.6f > 0.3f && timeInState % 0.6f < 0.5f)
				{
					backSpineRigidBody.AddRelativeTorque(new Vector3(0f, -100000f, 0f));
				}
			}
			if (!jawBite.isPiercing())
			{
				setSubstate(1);
			}
			else if (timeInState > 2f)
			{
				setSubstate(1);
				jawBite.getPiercedAnimalScript().kill();
			}
		}
		else if (subState == 4)
		{
			timeInState += Time.deltaTime;
			headRigidBody.AddForceAtPosition(new Vector3(0f, -2000f, 0f), headPullPos1.position);
			if (attackState == 1)
			{
				idleInit(0.2f);
				backLegAnimatorPlay("LegsCrouch", 0.5f);
				headAnimator.CrossFade("HeadDownBite", 0.5f);
				attackState = 2;
			}
			else if (attackState == 2)
			{
				// Crunch timeline: sound at 0.8 s, blood and kill at 1 s, head pressed down
				// afterwards, exit at 1.5 s.
				if (timeInState > 0.8f)
				{
					AudioManager.addAudioJob(new AudioJob(crushSound, headPullRef.position, 0.5f, 0.7f));
					attackState = 3;
				}
			}
			else if (attackState == 3)
			{
				if (timeInState > 1f)
				{
					// The blood burst takes the prey's blood type and is parented to this
					// creature's transform.
					if (GameSettings.isGoreOn())
					{
						GameObject obj = Object.Instantiate(crunchBloodExplosionPrefab, jawBite.getPiercedRigidBody().transform.position, Quaternion.identity);
						obj.GetComponent<BloodSingleExplosion>().bloodType = jawBite.getPiercedAnimalScript().getDamageProcessor().getBloodType();
						obj.transform.parent = base.transform;
					}
					jawBite.getPiercedAnimalScript().kill();
					attackState = 4;
				}
			}
			else if (attackState == 4)
			{
				headRigidBody.AddForce(new Vector3(0f, -20000f, 0f));
			}
			// Losing the grip before the crunch sound (attackState 2 or lower) aborts the
			// sequence. After that point it always runs to 1.5 s.
			if (!jawBite.isPiercing() && attackState <= 2)
			{
				setSubstate(1);
			}
			else if (timeInState > 1.5f)
			{
				setSubstate(1);
			}
		}
		else if (subState == 5)
		{
			timeInState += Time.deltaTime;
			if (attackState == 1)
			{
				idleInit(0.2f);
				headAnimator.CrossFade("HeadBiting", 0.2f);
				// A target on the local right (positive x) yields a negative, leftward swing.
				if (backSpineRigidBody.transform.InverseTransformPoint(motionTarget.position).x > 0f)
				{
					swingForce = -300000f;
				}
				else
				{
					swingForce = 300000f;
				}
				enemyBackSpine = jawBite.getPiercedAnimalScript().animalInfo.GetComponent<Rigidbody>();
				attackState = 2;
			}
			else if (attackState == 2 && timeInState > 0.5f && timeInState < 0.8f)
			{
				backSpineRigidBody.AddRelativeTorque(new Vector3(0f, swingForce, 0f));
				if (enemyBackSpine != null && Mathf.Abs(enemyBackSpine.angularVelocity.z) < 5f)
				{
					enemyBackSpine.AddRelativeTorque(new Vector3(0f, 0f, swingForce / 5f));
				}
			}
			if (!jawBite.isPiercing())
			{
				setSubstate(1);
			}
			else if (timeInState > 0.9f)
			{
				jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(300f * damageMultiplier, Random.Range(0, 10000), this);
				jawBite.stopPiercing();
				setSubstate(1);
			}
		}
		else if (subState == 6)
		{
			// This substate loops until the grip is lost. attackState 2 repeatedly chooses a press
			// (3) or a shake (4), each lasting a 1.5 to 1.9 s countdown and ending in 300 times
			// damageMultiplier damage.
			if (attackState == 1)
			{
				headAnimator.CrossFade("HeadBiting", 0.2f);
				attackState = 2;
			}
			else if (attackState == 2)
			{
				if (Random.Range(0f, 1f) > 0.5f)
				{
					timeInState = Random.Range(1.5f, 1.9f);
					attackState = 3;
				}
				else
				{
					timeInState = Random.Range(1.5f, 1.9f);
					attackState = 4;
				}
			}
			else if (attackState == 3)
			{
				timeInState -= Time.deltaTime;
				// The front spine is pushed down during the lower half of each counted-down
				// second. For example, a countdown from 1.7 pushes between 1.5 and 1.0, then again
				// below 0.5.
				if (timeInState % 1f < 0.5f)
				{
					frontSpineRigidBody.AddForceAtPosition(new Vector3(0f, -45000f, 0f), spinePullPos.position);
				}
				if (timeInState < 0f)
				{
					jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(300f * damageMultiplier, Random.Range(0, 10000), this);
					attackState = 2;
				}
			}
			else if (attackState == 4)
			{
				timeInState -= Time.deltaTime;
				// Within each 0.8 s period of the countdown, torque is +250000 from 0 to 0.2 s and
				// -250000 from 0.4 to 0.6 s.
				if (timeInState % 0.8f > 0f && timeInState % 0.8f < 0.2f)
				{
					backSpineRigidBody.AddRelativeTorque(new Vector3(0f, 250000f, 0f));
				}
				else if (timeInState % 0.8f > 0.4f && timeInState % 0.8f < 0.6f)
				{
					backSpineRigidBody.AddRelativeTorque(new Vector3(0f, -250000f, 0f));
				}
				if (timeInState < 0f)
				{
					jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(300f * damageMultiplier, Random.Range(0, 10000), this);
					attackState = 2;
				}
			}
			if (!jawBite.isPiercing())
			{
				setSubstate(1);
			}
		}
		else if (subState == 7)
		{
			// Body slam: crouch, wind up against the swing for 0.3 s, swap the head's side at 0.5
			// s, then swing with full torque until 0.9 s. It exits at 1 s or as soon as the jaw
			// pierces something.
			timeInState += Time.deltaTime;
			if (attackState == 1)
			{
				idleInit(0.2f);
				backLegAnimatorPlay("LegsCrouchLow", 0.2f);
				if (swingForce > 0f)
				{
					headAnimator.CrossFade("HeadLeft2Low", 0.2f);
				}
				else
				{
					headAnimator.CrossFade("HeadRight2Low", 0.2f);
				}
				attackState = 2;
			}
			else if (attackState == 2)
			{
				if (timeInState < 0.3f)
				{
					backSpineRigidBody.AddRelativeTorque(new Vector3(0f, -swingForce / 4f, 0f));
				}
				if (timeInState > 0.5f)
				{
					if (swingForce < 0f)
					{
						headAnimator.CrossFade("HeadLeft2Low", 0.2f);
					}
					else
					{
						headAnimator.CrossFade("HeadRight2Low", 0.2f);
					}
					// Both coroutines start in the same frame, so the swing sound is on from 0.2 s
					// to 0.6 s after the swing begins.
					StartCoroutine(activateSwingSound(0.2f));
					StartCoroutine(deactivateSwingSound(0.6f));
					attackState = 3;
				}
			}
			else if (attackState == 3)
			{
				leftFootRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
				rightFootRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
				headRigidBody.AddForceAtPosition(new Vector3(0f, -4000f, 0f), headPullPos1.position);
				if (timeInState < 0.9f)
				{
					backSpineRigidBody.AddRelativeTorque(new Vector3(0f, swingForce, 0f));
				}
			}
			if (timeInState > 1f || jawBite.isPiercing())
			{
				setSubstate(1);
			}
		}
		// Substate 4 is exempt from this check, so losing the enemy cannot cut its crunch sequence
		// short.
		if (enemySearcher.getClosestEnemy() == null && subState != 4)
		{
			subState = 1;
			mode = defaultIdleState;
		}
		dinoAudio.processAttackSounds(0.6f);
	}

	private IEnumerator activateSwingSound(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		swingSound.SetActive(value: true);
	}

	private IEnumerator deactivateSwingSound(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		swingSound.SetActive(value: false);
	}

	/// <summary>
	/// Resetting timeInState and attackState here is what makes each substate's setup branch run
	/// exactly once.
	/// </summary>
	private void setSubstate(int state)
	{
		subState = state;
		timeInState = 0f;
		attackState = 1;
	}

	/// <summary>
	/// The slam is considered at most once per second. It needs an enemy lighter than 200, a roll
	/// above 0.5, no current grip, and a target more than 1.5 units ahead. On success the next try
	/// waits 3 seconds.
	/// </summary>
	private void bodySlam()
	{
		if (Time.timeSinceLevelLoad > nextTimeToMaybeBodySlam)
		{
			nextTimeToMaybeBodySlam = Time.timeSinceLevelLoad + 1f;
			if (!(enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() >= 200f) && !(Util.rand(0f, 1f) <= 0.5f) && !jawBite.isPiercing())
			{
				Vector3 localMotionTarget = backSpineRigidBody.transform.InverseTransformPoint(motionTarget.position);
				if (localMotionTarget.z > 1.5f)
				{
					if (localMotionTarget.x > 0f)
					{
						swingForce = 200000f;
					}
					else
					{
						swingForce = -200000f;
					}
					nextTimeToMaybeBodySlam = Time.timeSinceLevelLoad + 3f;
					setSubstate(7);
				}
			}
		}
	}

	public void bite()
	{
		// A new bite clip starts every 0.9 to 1.1 s. For 0.5 s after each start, the head is
		// pulled with force 10000 toward getTargetPoint, applied midway between the two pull
		// points.
		if (Time.timeSinceLevelLoad > timeTillNextBite)
		{
			timeTillNextBite = Time.timeSinceLevelLoad + Random.Range(0.9f, 1.1f);
			int biteMotion = Random.Range(0, 3);
			if (biteMotion == 0)
			{
				headAnimator.Play("HeadBite1");
			}
			else if (biteMotion == 1)
			{
				headAnimator.Play("HeadBite2");
			}
			else if (biteMotion == 2)
			{
				headAnimator.Play("HeadBite3");
			}
			timeToBiteUntil = Time.timeSinceLevelLoad + 0.5f;
		}
		if (timeToBiteUntil > Time.timeSinceLevelLoad)
		{
			headRigidBody.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - headPullRef.position) * 10000f, (headPullPos1.position + headPullPos2.position) / 2f);
		}
	}

	/// <summary>
	/// Enemies heavier than 200 are aimed at by their damage point and lighter ones by their
	/// midpoint. The caller must ensure an enemy exists.
	/// </summary>
	private Vector3 getTargetPoint()
	{
		if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200f)
		{
			return motionTarget.transform.position;
		}
		return enemySearcher.getClosestEnemyMidPointPosition();
	}

	private void setMotion()
	{
		// The thresholds overlap to prevent flicker: running drops to walking under 9, but walking
		// returns to running only over 10. Backing off starts under 3.5 and stops over 4.5. At
		// 9.5, whichever state is current stays.
		if (motionState == 1)
		{
			runInit(0.2f, 1.6f);
			if (distanceToTarget < 9f && sameFloor(motionTarget.transform.position, 2f, 6f) && !isEnemyRunningAway())
			{
				motionState = 2;
			}
		}
		else if (motionState == 2)
		{
			walkInit(0.2f, 1f);
			if (distanceToTarget > 10f || !sameFloor(motionTarget.transform.position, 2f, 6f))
			{
				motionState = 1;
			}
			else if (distanceToTarget < 3.5f && sameFloor(motionTarget.transform.position, 2f, 6f))
			{
				motionState = 3;
			}
		}
		else if (motionState == 3)
		{
			walkBackwardsInit(0.2f, 1f);
			if (distanceToTarget > 4.5f || !sameFloor(motionTarget.transform.position, 2f, 6f))
			{
				motionState = 2;
			}
		}
	}

	/// <summary>
	/// An enemy counts as fleeing when its forward direction is within 90 degrees of ours, meaning
	/// both face roughly the same way.
	/// </summary>
	private bool isEnemyRunningAway()
	{
		if (enemySearcher.getClosestEnemy() == null)
		{
			return false;
		}
		if (Vector3.Angle(enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection(), forwardDirection()) >= 90f)
		{
			return false;
		}
		return true;
	}

	protected override void processForcedRunToDestinationState()
	{
		if (subState == 1)
		{
			headAnimator.CrossFade("HeadIdle", 0.3f);
			runInit(0.2f, 1.6f);
			subState = 2;
		}
		else if (subState == 2)
		{
			// The creature runs until within 9 units on the same floor, then walks. It finishes
			// within 1 unit or after 5 seconds of walking.
			if (Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 9f && sameFloor(motionTarget.transform.position, -2f, 5f))
			{
				walkInit(0.2f, 1f);
				timeWalking = 0f;
				subState = 3;
			}
		}
		else if (subState == 3)
		{
			float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			if ((distance < 1f && sameFloor(motionTarget.transform.position, -2f, 5f)) || timeWalking > 5f)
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
			headAnimator.CrossFade("HeadIdle", 0.3f);
			walkInit(0.2f, 1f);
			timeWalkingInVicinity = 0f;
			subState = 2;
		}
		else if (subState == 2)
		{
			float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			if (distance < 1f && sameFloor(motionTarget.transform.position, -2f, 5f))
			{
				subState = 1;
				mode = defaultIdleState;
			}
			else if (distance < 6f && sameFloor(motionTarget.transform.position, -2f, 5f))
			{
				// Time near the target accumulates and is never reset on leaving, so 6 seconds
				// spent within 6 units ends the order even if the creature never reaches 1 unit.
				timeWalkingInVicinity += Time.deltaTime;
			}
			if (timeWalkingInVicinity > 6f)
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	private void idleInit(float crossPhade)
	{
		// Each *Init helper restarts the leg clip only when the mode, the clip (as compared
		// against backLegAnimation) or the speed differs. This makes it safe to call every frame
		// without restarting the crossfade.
		if (activityMode != ActivityMode.IDLE || backLegAnimation != "LegsIdle")
		{
			activityMode = ActivityMode.IDLE;
			backLegAnimatorPlay("LegsIdle", crossPhade);
			legsAnimator.speed = 1f;
		}
	}

	private void walkInit(float crossPhade, float walkSpeed)
	{
		if (activityMode != ActivityMode.WALK || backLegAnimation != "LegsWalk" || legsAnimator.speed != walkSpeed)
		{
			activityMode = ActivityMode.WALK;
			backLegAnimatorPlay("LegsWalk", crossPhade);
			legsAnimator.speed = walkSpeed;
		}
	}

	private void walkBackwardsInit(float crossPhade, float walkSpeed)
	{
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

	public void overrideDirection(float force, float speed)
	{
		direction(force, speed);
	}

	public void overrideBalacing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
	{
		balancing(forwardBalancingForce, sidewaysBalancingForce, forwardBalancingSpeed, sidewaysBalancingSpeed);
	}

	public void processFightStateInFPS()
	{
		BiteInFps();
	}

	/// <summary>
	/// UserUseBite is a one-shot request that is consumed on the next call. It opens a 1.1 s bite
	/// window that uses the same bite logic with its own timers, and the window ends early if no
	/// enemy is found.
	/// </summary>
	public void BiteInFps()
	{
		if (UserUseBite)
		{
			if (!isStartAttack)
			{
				isStartAttack = true;
			}

			UserUseBite = false;
		}

		if (isStartAttack)
		{
			if (enemySearcher.getClosestEnemy() == null)
			{
				isStartAttack = false;
				return;
			}

			timeInStateFPS += Time.deltaTime;

			if (Time.timeSinceLevelLoad > timeTillNextBiteFPS)
			{
				timeTillNextBiteFPS = Time.timeSinceLevelLoad + Random.Range(0.9f, 1.1f);
				int biteMotion = Random.Range(0, 3);
				if (biteMotion == 0)
				{
					headAnimator.Play("HeadBite1");
				}
				else if (biteMotion == 1)
				{
					headAnimator.Play("HeadBite2");
				}
				else if (biteMotion == 2)
				{
					headAnimator.Play("HeadBite3");
				}
				timeToBiteUntilFPS = Time.timeSinceLevelLoad + 0.5f;
			}
			if (timeToBiteUntilFPS > Time.timeSinceLevelLoad)
			{
				headRigidBody.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - headPullRef.position) * 10000f, (headPullPos1.position + headPullPos2.position) / 2f);
			}

			if (timeInStateFPS > 1.1f)
			{
				timeInStateFPS = 0;
				isStartAttack = false;
			}
		}
	}

	protected override float heightConsideredOffGround()
	{
		// The 6.5 base is multiplied by the override scale, so a scale of 2 gives 13.
		return 6.5f * getPropsOverride().getScale();
	}

	public override void increaseAliveCount()
	{
		// Each change rescales the shared sound periods used by every instance.
		aliveCount++;
		TRexAudio.updatePeriodTimes(aliveCount);
	}

	public override void decreaseAliveCount()
	{
		aliveCount--;
		TRexAudio.updatePeriodTimes(aliveCount);
	}

	public void setDamageMultiplier(float value)
	{
		damageMultiplier = value;
	}

	protected override IJointStrengthControl getJointStrengthControl()
	{
		return jointStrengthControl;
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 3f;
	}

	public override float getPrice()
	{
		return 165f;
	}

	public override int getPrefabIndex()
	{
		return prefabIndex;
	}
}
