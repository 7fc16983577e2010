/*
 * Drives a physics-ragdoll fighter by choosing animations and pushing its rigidbodies with forces
 * and torques, through overrides of hooks declared by Humans. The mode and subState fields select
 * the behaviour. Idle and search states watch for an enemy and switch to FIGHT. The fight state
 * chases the closest damage point, then picks an attack from the enemy's mass and height. Each
 * attack starts animations and uses coroutines to enable collider windows and flames, then runs a
 * numbered sub-state that applies timed forces. Every attack ends back in subState 2 with a
 * cooldown in timeTillNextAction.
 */
using System.Collections;
using UnityEngine;

public class Demon : Humans
{
	/// <summary>
	/// Returned by getJointStrengthControl; fight sub-states switch arm strength through it between
	/// normal and attack levels.
	/// </summary>
	public DemonJointStrengthControl jointStrengthControl;

	/// <summary>
	/// In the fight state the neck is pulled toward the target. The force acts at neckPullPos, with
	/// its direction taken from neckPullRef.
	/// </summary>
	public Rigidbody neckRigidBody;

	public Transform neckPullPos;

	public Transform neckPullRef;

	public Rigidbody footLRigidBody;

	public Transform footLPullPos;

	public Collider footLKickSoundCollider;

	public Rigidbody footRRigidBody;

	public Transform footRPullPos;

	public Collider footRKickSoundCollider;

	/// <summary>
	/// Enabled from 0.7 s to 1.5 s into the roundhouse kick, which is attack 5.
	/// </summary>
	public Collider footRFlameKickSoundCollider;

	public ParticleSystem footRFlame;

	public Rigidbody palmLRigidBody;

	public Transform palmLPunchPullRef;

	public Transform palmLGrabPullRef;

	public Collider palmLPunchSoundCollider;

	public ParticleSystem palmLFlame;

	/// <summary>
	/// Enabled in a window while the grab and grab-to-stab attacks run; palmLGrabHook reports
	/// whether anything has been pierced.
	/// </summary>
	public Collider palmLGrabHookCollider;

	public ClawHook palmLGrabHook;

	public Transform palmLGrabPullPos;

	public Rigidbody palmRRigidBody;

	public Transform palmRPunchPullRef;

	public Collider palmRPunchSoundCollider;

	public Collider palmRPowerfulPunchSoundCollider;

	public ParticleSystem palmRFlame;

	public AudioClip pop1;

	public AudioClip pop2;

	public AudioClip pop3;

	public AudioClip fire1;

	public AudioClip fire2;

	public AudioClip fire3;

	public GameObject crunchBloodExplosionPrefab;

	/// <summary>
	/// Checked in sub-state 8 so that damage only lands when it pierces the same animal that
	/// palmLGrabHook is holding.
	/// </summary>
	public ClawHook bonePiercer;

	public Collider boneCollider;

	public Transform bonePiercerPullPos;

	public Transform bonePiercerPullRef;

	/// <summary>
	/// Enabled from 0.5 s to 1.5 s after the jump-to-punch-down attack starts.
	/// </summary>
	public Collider shockWaveCollider;

	/// <summary>
	/// Static, so it is shared by every Demon; increaseAliveCount and decreaseAliveCount change it.
	/// </summary>
	private static int aliveCount;

	private float timeTillNextHeadMovement;

	private float timeTillNextSearchMove;

	private float timeWalking;

	/// <summary>
	/// Counts seconds since the current attack began; it is reset to 0 before every attack and
	/// before the chained sub-states 6 and 8.
	/// </summary>
	private float timeInState;

	/// <summary>
	/// Horizontal distance to the target, refreshed only while an enemy exists, so it keeps its
	/// last value otherwise.
	/// </summary>
	private float distanceToTarget;

	/// <summary>
	/// Cooldown deadline in level time; subState 2 starts no attack before it passes.
	/// </summary>
	private float timeTillNextAction;

	private float timeWalkingInVicinity;

	/// <summary>
	/// Chase gait used by setMotion: 1 means running, 2 means walking near the target.
	/// </summary>
	private int motionState = 1;

	protected override void extraStartProcessing()
	{
		// A higher cap lets the large yaw torques in the punch and roundhouse attacks spin the
		// spine faster.
		upperSpineRigidBody.maxAngularVelocity = 25f;
		lowerSpineRigidBody.maxAngularVelocity = 25f;
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		// Balancing forces are applied only while both stability checks pass within 0.4, but
		// checkBalance below runs on every call.
		if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
		{
			balancing(8000f, 8000f, 10f, 10f);
		}
		checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 7f, 0f);
	}

	protected override void processWalking()
	{
		if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
		{
			balancing(8000f, 8000f, 10f, 10f);
			direction(2000f, 7f);
			applyRunForces(500f, 300f, 2f);
		}
		checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 7f, 0f);
	}

	protected override void processRunning()
	{
		if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
		{
			// Running uses larger balancing, direction and run-force values than walking
			// (12000/3000/2000 against 8000/2000/500).
			balancing(12000f, 12000f, 10f, 10f);
			direction(3000f, 10f);
			applyRunForces(2000f, 1000f, 4f);
		}
		checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 7f, 0f);
	}

	protected override void processAttacking()
	{
		if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
		{
			balancing(12000f, 12000f, 10f, 10f);
		}
		checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 7f, 0f);
	}

	protected override void processIdleState()
	{
		// Init runs once: subState 1 goes to 2, so the idle animation and arm strength are not
		// reset every frame.
		if (subState == 1)
		{
			idleInit(0.5f);
			jointStrengthControl.setArmsNormalStrength();
			subState = 2;
		}
		// Resetting subState to 1 before switching to FIGHT makes the fight state begin at its own
		// first step.
		if (enemySearcher.getClosestEnemy() != null)
		{
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2.5f, 4.5f);
			// The int overload of Random.Range excludes its maximum, so headMove is 0 to 4, one
			// value per head clip; each return just skips the remaining checks.
			int headMove = Random.Range(0, 5);
			if (headMove == 0)
			{
				headAnimator.CrossFade("HeadLeft", 0.4f);
				return;
			}
			if (headMove == 1)
			{
				headAnimator.CrossFade("HeadRight", 0.4f);
				return;
			}
			if (headMove == 2)
			{
				headAnimator.CrossFade("HeadIdle", 0.4f);
				return;
			}
			if (headMove == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 0.4f);
				return;
			}
			if (headMove != 4)
			{
				return;
			}
			headAnimator.CrossFade("HeadRight2", 0.4f);
		}
	}

	protected override void processEnemySearchState()
	{
		// Search cycle: 1 initialises and waits (4), 4 waits until the timer passes and then picks
		// a point (2), 2 starts walking (3), and 3 returns to waiting on arrival or timeout.
		if (subState == 1)
		{
			idleInit(0.5f);
			jointStrengthControl.setArmsNormalStrength();
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(0.5f, 3f);
			subState = 4;
		}
		else if (subState == 2)
		{
			// The new target is offset on the ground plane along the body's right and forward
			// axes, each by 5 to 9 units and scaled by Util.negOrPos(). For example, 7 to one side
			// plus 6 ahead puts it about 9.2 units away.
			motionTarget.transform.position = lowerSpineRigidBody.transform.position + new Vector3(lowerSpineRigidBody.transform.right.x, 0f, lowerSpineRigidBody.transform.right.z) * Random.Range(5f, 9f) * Util.negOrPos() + new Vector3(lowerSpineRigidBody.transform.forward.x, 0f, lowerSpineRigidBody.transform.forward.z) * Random.Range(5f, 9f) * Util.negOrPos();
			walkInit(0.5f, 1f);
			timeWalking = 0f;
			subState = 3;
		}
		else if (subState == 3)
		{
			float distance2D = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// Arriving within 1 unit or walking for more than 10 seconds both end the walk, so an
			// unreachable point cannot stall the search.
			if (distance2D < 1f || timeWalking > 10f)
			{
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(3f, 5f);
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
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2.5f, 4.5f);
			int headMove = Random.Range(0, 5);
			if (headMove == 0)
			{
				headAnimator.CrossFade("HeadLeft", 0.4f);
				return;
			}
			if (headMove == 1)
			{
				headAnimator.CrossFade("HeadRight", 0.4f);
				return;
			}
			if (headMove == 2)
			{
				headAnimator.CrossFade("HeadIdle", 0.4f);
				return;
			}
			if (headMove == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 0.4f);
				return;
			}
			if (headMove != 4)
			{
				return;
			}
			headAnimator.CrossFade("HeadRight2", 0.4f);
		}
	}

	protected override void processFightState()
	{
		// Runs before the sub-state logic, so the target, the distance and the neck pull are
		// updated every frame while an enemy exists.
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
			neckRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - neckPullRef.position) * 500f, neckPullPos.position);
		}
		if (subState == 1)
		{
			headAnimator.CrossFade("HeadIdle", 0.3f);
			subState = 2;
		}
		else if (subState == 2)
		{
			setMotion();
			jointStrengthControl.setArmsNormalStrength();
			// An attack starts only when the enemy is within 2.5 units, on the same floor, the
			// body is stable, and the cooldown has expired.
			if (distanceToTarget < 2.5f && sameFloor(motionTarget.transform.position, 3.5f, 3.5f) && isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f) && enemySearcher.getClosestEnemy() != null && Time.timeSinceLevelLoad > timeTillNextAction)
			{
				int attackType;
				// Light enemies (under 50 mass) get the ground punch about 30% of the time, the
				// grab about 47% (0.7 × 0.67), and otherwise a kick (2 or 3).
				if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 50f)
				{
					if (Random.Range(0f, 1f) > 0.7f)
					{
						attackType = 0;
					}
					else if (Random.Range(0f, 1f) > 0.33f)
					{
						attackType = 1;
					}
					else
					{
						attackType = Random.Range(2, 4);
					}
				}
				else if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 200f)
				{
					if (Random.Range(0f, 1f) > 0.33f)
					{
						attackType = 4;
					}
					else
					{
						attackType = Random.Range(2, 4);
					}
				}
				else if (enemySearcher.transform.position.y - enemySearcher.getClosestEnemy().getHighestPoint().y > 1.3f)
				{
					attackType = Random.Range(6, 9);
				}
				else
				{
					attackType = Random.Range(5, 9);
				}
				// Reset here so that each attack sub-state measures its timings from the moment
				// the attack was chosen.
				timeInState = 0f;
				if (attackType == 0)
				{
					legsAnimatorPlay("LegsJumpToPunchDown", 0.1f);
					armsAnimatorPlay("ArmsPunchDown", 0.2f);
					// Both coroutines are started on the same frame, so their delays are offsets
					// from attack start. Here the collider is live from 0.5 s to 1.5 s.
					StartCoroutine(activateCollider(0.5f, shockWaveCollider));
					StartCoroutine(deactivateCollider(1.5f, shockWaveCollider));
					activityMode = ActivityMode.ATTACK;
					subState = 9;
				}
				else if (attackType == 1)
				{
					armsAnimatorPlay("ArmsGrab", 0.2f);
					StartCoroutine(activateCollider(0.1f, palmLGrabHookCollider));
					StartCoroutine(deactivateCollider(0.9f, palmLGrabHookCollider));
					subState = 5;
				}
				else if (attackType == 2)
				{
					legsAnimatorPlay("LegsLeftKick", 0.2f);
					StartCoroutine(activateCollider(0.5f, footLKickSoundCollider));
					StartCoroutine(deactivateCollider(0.9f, footLKickSoundCollider));
					subState = 3;
				}
				else if (attackType == 3)
				{
					legsAnimatorPlay("LegsRightKick", 0.2f);
					StartCoroutine(activateCollider(0.5f, footRKickSoundCollider));
					StartCoroutine(deactivateCollider(0.9f, footRKickSoundCollider));
					subState = 4;
				}
				else if (attackType == 4)
				{
					legsAnimatorPlay("LegsCrouch", 0.2f);
					armsAnimatorPlay("ArmsGrabToStab", 0.3f);
					StartCoroutine(activateCollider(0.1f, palmLGrabHookCollider));
					StartCoroutine(deactivateCollider(0.9f, palmLGrabHookCollider));
					subState = 7;
				}
				else if (attackType == 5)
				{
					legsAnimatorPlay("LegsRoundHouseKick", 0.2f);
					armsAnimatorPlay("ArmsRoundHouseKick", 0.2f);
					StartCoroutine(activateCollider(0.7f, footRFlameKickSoundCollider));
					StartCoroutine(deactivateCollider(1.5f, footRFlameKickSoundCollider));
					StartCoroutine(showFlame(0.7f, footRFlame));
					activityMode = ActivityMode.ATTACK;
					subState = 10;
				}
				else if (attackType == 6)
				{
					armsAnimatorPlay("ArmsLeftPunch", 0.1f);
					StartCoroutine(activateCollider(0.5f, palmLPunchSoundCollider));
					StartCoroutine(deactivateCollider(0.9f, palmLPunchSoundCollider));
					StartCoroutine(showFlame(0.4f, palmLFlame));
					subState = 11;
				}
				else if (attackType == 7)
				{
					legsAnimatorPlay("LegsCrouchForPunch", 0.1f);
					armsAnimatorPlay("ArmsPowerfulPunch", 0.1f);
					StartCoroutine(activateCollider(0.7f, palmRPowerfulPunchSoundCollider));
					StartCoroutine(deactivateCollider(1.1f, palmRPowerfulPunchSoundCollider));
					StartCoroutine(showFlame(0.6f, palmRFlame));
					subState = 14;
				}
				else if (attackType == 8)
				{
					armsAnimatorPlay("ArmsStab", 0.1f);
					StartCoroutine(activateCollider(0.7f, boneCollider));
					StartCoroutine(deactivateCollider(1.1f, boneCollider));
					subState = 13;
				}
				else if (attackType == 9)
				{
					armsAnimatorPlay("ArmsRightPunch", 0.1f);
					StartCoroutine(activateCollider(0.5f, palmRPunchSoundCollider));
					StartCoroutine(deactivateCollider(0.9f, palmRPunchSoundCollider));
					StartCoroutine(showFlame(0.4f, palmRFlame));
					subState = 12;
				}
			}
		}
		else
		{
			// Attack sub-states follow. Each one adds Time.deltaTime to timeInState, usually
			// presses the feet down to anchor the body, and applies its strike force only inside a
			// time window. Each returns to subState 2 and sets a fresh cooldown.
			if (subState == 3)
			{
				timeInState += Time.deltaTime;
				footRRigidBody.AddForce(new Vector3(0f, -2000f, 0f));
				// The kicking foot is driven toward the target only between 0.5 s and 0.7 s, while
				// the other foot is held down the whole time.
				if (timeInState > 0.5f && timeInState < 0.7f)
				{
					footLRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - footLRigidBody.position) * 10000f, footLPullPos.position);
				}
				if (timeInState > 1.2f)
				{
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.8f, 1f);
					subState = 2;
				}
			}
			else if (subState == 4)
			{
				timeInState += Time.deltaTime;
				footLRigidBody.AddForce(new Vector3(0f, -2000f, 0f));
				if (timeInState > 0.5f && timeInState < 0.7f)
				{
					footRRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - footRRigidBody.position) * 10000f, footRPullPos.position);
				}
				if (timeInState > 1.2f)
				{
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.8f, 1f);
					subState = 2;
				}
			}
			else if (subState == 5)
			{
				timeInState += Time.deltaTime;
				footLRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
				footRRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
				jointStrengthControl.setLeftArmAttackStrength();
				// The left palm is pulled toward the target until the hook pierces something or
				// one second passes.
				palmLRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - palmLGrabPullRef.position) * 3000f, palmLGrabPullPos.position);
				if (palmLGrabHook.isPiercing())
				{
					armsAnimatorPlay("ArmsLiftUp", 0.2f);
					// Resetting timeInState here also keeps the 1 s timeout below from sending the
					// demon back to subState 2 on the same frame.
					timeInState = 0f;
					subState = 6;
				}
				if (timeInState > 1f)
				{
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.8f, 1f);
					subState = 2;
				}
			}
			else if (subState == 6)
			{
				timeInState += Time.deltaTime;
				footLRigidBody.AddForce(new Vector3(0f, -500f, 0f));
				footRRigidBody.AddForce(new Vector3(0f, -500f, 0f));
				jointStrengthControl.setArmsNormalStrength();
				if (palmLGrabHook.isPiercing())
				{
					// Lifts the pierced body with a force of mass × 10 + 200; a 30-mass animal
					// gets 500 upward.
					palmLGrabHook.getPiercedRigidBody().AddForce(new Vector3(0f, palmLGrabHook.getPiercedAnimalMass() * 10f + 200f, 0f));
				}
				else
				{
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.8f, 1f);
					subState = 2;
				}
				// If the hold lasts past 1.5 s, the held animal is killed, a pop sound plays, and
				// a blood burst is spawned when gore is enabled.
				if (timeInState > 1.5f)
				{
					Util.playOneOfThreeSounds(pop1, pop2, pop3, palmLGrabPullRef.position, 1f, 0.7f);
					palmLGrabHook.getPiercedAnimalScript().kill();
					if (GameSettings.isGoreOn())
					{
						GameObject bloodExplosion = Object.Instantiate<GameObject>(crunchBloodExplosionPrefab, palmLGrabPullRef.position, Quaternion.identity);
						bloodExplosion.GetComponent<BloodSingleExplosion>().bloodType = palmLGrabHook.getPiercedAnimalScript().getDamageProcessor().getBloodType();
						// The blood effect is parented to this demon, so it moves with the body.
						bloodExplosion.transform.parent = transform;
					}
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.8f, 1f);
					subState = 2;
				}
			}
			else if (subState == 7)
			{
				timeInState += Time.deltaTime;
				footLRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
				footRRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
				jointStrengthControl.setLeftArmAttackStrength();
				palmLRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - palmLGrabPullRef.position) * 3000f, palmLGrabPullPos.position);
				if (palmLGrabHook.isPiercing())
				{
					armsAnimatorPlay("ArmsHoldDownAndStab", 0.2f);
					// Same approach as sub-state 5, but a successful grab chains into a stab. The
					// bone collider is then live from 0.5 s to 0.9 s.
					StartCoroutine(activateCollider(0.5f, boneCollider));
					StartCoroutine(deactivateCollider(0.9f, boneCollider));
					timeInState = 0f;
					subState = 8;
				}
				if (timeInState > 1f)
				{
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.8f, 1f);
					subState = 2;
				}
			}
			else if (subState == 8)
			{
				timeInState += Time.deltaTime;
				footLRigidBody.AddForce(new Vector3(0f, -500f, 0f));
				footRRigidBody.AddForce(new Vector3(0f, -500f, 0f));
				jointStrengthControl.setArmsNormalStrength();
				jointStrengthControl.setRightArmAttackStrength();
				palmLRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
				// The right palm is raised for 0.6 s and then driven toward the held animal's body
				// midpoint until 0.9 s.
				if (timeInState < 0.6f)
				{
					palmRRigidBody.AddForce(new Vector3(0f, 500f, 0f));
				}
				else if (timeInState > 0.6f && timeInState < 0.9f)
				{
					palmRRigidBody.AddForceAtPosition(Vector3.Normalize(palmLGrabHook.getPiercedAnimalScript().animalInfo.getBodyMidPointObjectSafe().transform.position - bonePiercerPullRef.position) * 15000f, bonePiercerPullPos.position);
				}
				// Damage of 800 times the damage multiplier is dealt only when the bone piercer
				// and the grab hook hold the same animal, and the grab is then released.
				if (bonePiercer.isPiercing() && bonePiercer.getPiercedAnimalScript().gameObject == palmLGrabHook.getPiercedAnimalScript().gameObject)
				{
					bonePiercer.getPiercedAnimalScript().getDamageProcessor().processDamage(800f * getPropsOverride().getDamageMultiplier(), Util.rand(0, 10000), this);
					if (GameSettings.isGoreOn())
					{
						GameObject bloodExplosion = Object.Instantiate<GameObject>(crunchBloodExplosionPrefab, bonePiercerPullRef.position, Quaternion.identity);
						bloodExplosion.GetComponent<BloodSingleExplosion>().bloodType = bonePiercer.getPiercedAnimalScript().getDamageProcessor().getBloodType();
						bloodExplosion.transform.parent = transform;
					}
					palmLGrabHook.stopPiercing();
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.8f, 1f);
					subState = 2;
				}
				// A 2-second limit or a lost grip also releases the hook and ends the attack.
				if (timeInState > 2f || !palmLGrabHook.isPiercing())
				{
					palmLGrabHook.stopPiercing();
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.8f, 1f);
					subState = 2;
				}
			}
			else if (subState == 9)
			{
				timeInState += Time.deltaTime;
				// During the first second the right palm is raised. After that the feet are
				// pressed down and the palm is slammed with -12000 until 1.25 s, then with -2000.
				if (timeInState < 1f)
				{
					palmRRigidBody.AddForce(new Vector3(0f, 500f, 0f));
				}
				else
				{
					footLRigidBody.AddForce(new Vector3(0f, -500f, 0f));
					footRRigidBody.AddForce(new Vector3(0f, -500f, 0f));
					if (timeInState < 1.25f)
					{
						palmRRigidBody.AddForceAtPosition(new Vector3(0f, -12000f, 0f), bonePiercerPullPos.position);
					}
					else
					{
						palmRRigidBody.AddForceAtPosition(new Vector3(0f, -2000f, 0f), bonePiercerPullPos.position);
					}
				}
				if (timeInState > 2f)
				{
					// Heavier attacks (9, 10 and 14) use longer cooldowns than the 0.8 to 1 s used
					// elsewhere.
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(1.4f, 1.6f);
					subState = 2;
				}
			}
			else if (subState == 10)
			{
				timeInState += Time.deltaTime;
				// Roundhouse phases: press down until 0.3 s, apply a strong yaw torque until 0.8
				// s, then turn back toward the target with direction().
				if (timeInState < 0.3f)
				{
					lowerSpineRigidBody.AddForce(new Vector3(0f, -2000f, 0f));
					footLRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
					footRRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
				}
				else if (timeInState < 0.8f)
				{
					lowerSpineRigidBody.AddTorque(new Vector3(0f, 40000f, 0f));
				}
				else
				{
					direction(3000f, 10f);
				}
				if (timeInState > 2f)
				{
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(1.4f, 1.6f);
					subState = 2;
				}
			}
			else if (subState == 11)
			{
				timeInState += Time.deltaTime;
				footLRigidBody.AddForce(new Vector3(0f, -500f, 0f));
				footRRigidBody.AddForce(new Vector3(0f, -500f, 0f));
				// Left punch: a yaw wind-up for 0.5 s, then from 0.5 s to 0.8 s a counter-torque
				// with strong balancing while the left palm is thrown at the target. Sub-state 12
				// mirrors this for the right side.
				if (timeInState < 0.5f)
				{
					lowerSpineRigidBody.AddTorque(new Vector3(0f, -8000f, 0f));
				}
				else if (timeInState > 0.5f && timeInState < 0.8f)
				{
					balancing(15000f, 15000f, 10f, 10f);
					lowerSpineRigidBody.AddTorque(new Vector3(0f, 8000f, 0f));
					palmLRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - palmLPunchPullRef.position) * 20000f, palmLRigidBody.position);
				}
				if (timeInState > 1.2f)
				{
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.8f, 1f);
					subState = 2;
				}
			}
			else if (subState == 12)
			{
				timeInState += Time.deltaTime;
				footLRigidBody.AddForce(new Vector3(0f, -500f, 0f));
				footRRigidBody.AddForce(new Vector3(0f, -500f, 0f));
				if (timeInState < 0.5f)
				{
					lowerSpineRigidBody.AddTorque(new Vector3(0f, 8000f, 0f));
				}
				else if (timeInState > 0.5f && timeInState < 0.8f)
				{
					balancing(15000f, 15000f, 10f, 10f);
					lowerSpineRigidBody.AddTorque(new Vector3(0f, -8000f, 0f));
					palmRRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - palmRPunchPullRef.position) * 20000f, palmRRigidBody.position);
				}
				if (timeInState > 1.2f)
				{
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.8f, 1f);
					subState = 2;
				}
			}
			else if (subState == 13)
			{
				timeInState += Time.deltaTime;
				footLRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
				footRRigidBody.AddForce(new Vector3(0f, -1000f, 0f));
				// After 0.7 s the bone piercer on the right palm is driven toward the target until
				// the attack ends at 1.2 s.
				if (timeInState > 0.7f)
				{
					palmRRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - bonePiercerPullRef.position) * 15000f, bonePiercerPullPos.position);
				}
				if (timeInState > 1.2f)
				{
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(0.8f, 1f);
					subState = 2;
				}
			}
			else if (subState == 14)
			{
				timeInState += Time.deltaTime;
				// Powerful punch: 0.6 s of wind-up torque, then feet anchored with -5000 while
				// balancing and facing the target. From 0.75 s to 1 s the right palm is driven at
				// the enemy midpoint with 40000.
				if (timeInState < 0.6f)
				{
					lowerSpineRigidBody.AddTorque(new Vector3(0f, 8000f, 0f));
				}
				else
				{
					footLRigidBody.AddForce(new Vector3(0f, -5000f, 0f));
					footRRigidBody.AddForce(new Vector3(0f, -5000f, 0f));
					balancing(15000f, 15000f, 10f, 10f);
					direction(5000f, 10f);
				}
				if (timeInState > 0.75f && timeInState < 1f)
				{
					palmRRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestEnemyMidPointPosition() - palmRPunchPullRef.position) * 40000f, palmRRigidBody.position);
				}
				if (timeInState > 1.5f)
				{
					timeTillNextAction = Time.timeSinceLevelLoad + Random.Range(1.2f, 1.4f);
					subState = 2;
				}
			}
		}
		// Sub-state 9 is exempt, so a ground punch runs to its end even after the enemy
		// disappears. The check then fires once the attack has returned to subState 2.
		if (enemySearcher.getClosestEnemy() == null && subState != 9)
		{
			subState = 1;
			mode = defaultIdleState;
		}
	}

	/// <summary>
	/// Chooses the chase gait with hysteresis: it switches to walking under 4 units and back to
	/// running over 5 units, so small distance changes near 4 to 5 do not flip the gait every
	/// frame. A change of floor or an enemy running away also forces running.
	/// </summary>
	private void setMotion()
	{
		if (motionState == 1)
		{
			// Called every frame, but runInit restarts the animation only when something has
			// changed.
			runInit(0.5f, 2f);
			if (distanceToTarget < 4f && sameFloor(motionTarget.transform.position, 3.5f, 3.5f) && !isEnemyRunningAway())
			{
				motionState = 2;
				return;
			}
		}
		else if (motionState == 2)
		{
			walkInit(0.5f, 1f);
			balancing(10000f, 10000f, 10f, 10f);
			if (distanceToTarget > 5f || !sameFloor(motionTarget.transform.position, 3.5f, 3.5f) || isEnemyRunningAway())
			{
				motionState = 1;
			}
		}
	}

	/// <summary>
	/// True when the enemy's forward direction is within 90° of this demon's forward, meaning both
	/// face roughly the same way. It is false when there is no enemy.
	/// </summary>
	private bool isEnemyRunningAway()
	{
		return enemySearcher.getClosestEnemy() != null && Vector3.Angle(enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection(), forwardDirection()) < 90f;
	}

	/// <summary>
	/// Enables the collider after waitTime seconds; paired with deactivateCollider, the two set an
	/// active window.
	/// </summary>
	private IEnumerator activateCollider(float waitTime, Collider coll)
	{
		yield return new WaitForSeconds(waitTime);
		coll.enabled = true;
		yield break;
	}

	private IEnumerator deactivateCollider(float waitTime, Collider coll)
	{
		yield return new WaitForSeconds(waitTime);
		coll.enabled = false;
		yield break;
	}

	/// <summary>
	/// After the delay, plays one of three fire sounds at the particle system's position and starts
	/// its particles.
	/// </summary>
	private IEnumerator showFlame(float waitTime, ParticleSystem particleSystem)
	{
		yield return new WaitForSeconds(waitTime);
		Util.playOneOfThreeSounds(fire1, fire2, fire3, particleSystem.transform.position, 1f, 0.7f);
		particleSystem.Play();
		yield break;
	}

	protected override void processEscape()
	{
	}

	protected override void processForcedRunToDestinationState()
	{
		if (subState == 1)
		{
			// The run starts only once the body is stable; until then the method stays in subState
			// 1.
			if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
			{
				headAnimator.CrossFade("HeadIdle", 0.3f);
				jointStrengthControl.setArmsNormalStrength();
				runInit(0.5f, 2f);
				subState = 2;
				return;
			}
		}
		else
		{
			if (subState == 2)
			{
				// Within 4 units on the same floor, the run becomes a walk for the final approach.
				if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 4f && sameFloor(motionTarget.transform.position, 0f, 3.5f))
				{
					walkInit(0.5f, 1f);
					timeWalking = 0f;
					subState = 3;
					return;
				}
			}
			else if (subState == 3)
			{
				float distance2D = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
				timeWalking += Time.deltaTime;
				// Finishing within 1 unit on the same floor, or after 5 seconds of walking,
				// returns the demon to defaultIdleState.
				if ((distance2D < 1f && sameFloor(motionTarget.transform.position, 0f, 3.5f)) || timeWalking > 5f)
				{
					subState = 1;
					mode = defaultIdleState;
				}
			}
		}
	}

	protected override void processForcedWalkToDestinationState()
	{
		if (subState == 1)
		{
			if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
			{
				headAnimator.CrossFade("HeadIdle", 0.3f);
				jointStrengthControl.setArmsNormalStrength();
				walkInit(0.5f, 1f);
				timeWalkingInVicinity = 0f;
				subState = 2;
				return;
			}
		}
		else if (subState == 2)
		{
			float distance2D = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
			// Arrival within 1 unit ends the walk. Time spent within 5 units is accumulated, and
			// after 6 seconds near the target the walk is abandoned anyway.
			if (distance2D < 1f && sameFloor(motionTarget.transform.position, 0f, 3.5f))
			{
				subState = 1;
				mode = defaultIdleState;
			}
			else if (distance2D < 5f && sameFloor(motionTarget.transform.position, 0f, 3.5f))
			{
				timeWalkingInVicinity += Time.deltaTime;
			}
			if (timeWalkingInVicinity > 6f)
			{
				subState = 1;
				mode = defaultIdleState;
				return;
			}
		}
	}

	/// <summary>
	/// Replays the idle clips only when the activity mode or either clip differs, so calling it
	/// every frame does not restart the crossfade.
	/// </summary>
	private void idleInit(float crossPhade)
	{
		if (activityMode != ActivityMode.IDLE || legsAnimation != "LegsIdle" || armsAnimation != "ArmsIdle")
		{
			activityMode = ActivityMode.IDLE;
			legsAnimatorPlay("LegsIdle", 0.3f);
			armsAnimatorPlay("ArmsIdle", 0.3f);
			legsAnimator.speed = 1f;
			armsAnimator.speed = 1f;
		}
	}

	/// <summary>
	/// Speed is part of the check, so calling again with a different walkSpeed reapplies the clips
	/// at the new speed.
	/// </summary>
	private void walkInit(float crossPhade, float walkSpeed)
	{
		if (activityMode != ActivityMode.WALK || legsAnimation != "LegsWalk" || armsAnimation != "ArmsWalk" || legsAnimator.speed != walkSpeed)
		{
			activityMode = ActivityMode.WALK;
			legsAnimatorPlay("LegsWalk", 0.3f);
			armsAnimatorPlay("ArmsWalk", 0.3f);
			legsAnimator.speed = walkSpeed;
			armsAnimator.speed = walkSpeed;
		}
	}

	private void runInit(float crossPhade, float runSpeed)
	{
		if (activityMode != ActivityMode.RUN || legsAnimation != "LegsRun" || armsAnimation != "ArmsRun" || legsAnimator.speed != runSpeed)
		{
			activityMode = ActivityMode.RUN;
			legsAnimatorPlay("LegsRun", 0.3f);
			armsAnimatorPlay("ArmsRun", 0.3f);
			legsAnimator.speed = runSpeed;
			armsAnimator.speed = runSpeed;
		}
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 3f;
	}

	protected override float heightConsideredOffGround()
	{
		// Scales with the prop scale; for example a scale of 1.5 gives 12.
		return 8f * getPropsOverride().getScale();
	}

	private void setLimbsSpeed(float speed)
	{
		legsAnimator.speed = speed;
		armsAnimator.speed = speed;
	}

	public override void increaseAliveCount()
	{
		aliveCount++;
	}

	public override void decreaseAliveCount()
	{
		aliveCount--;
	}

	protected override IJointStrengthControl getJointStrengthControl()
	{
		return jointStrengthControl;
	}

	public override float getPrice()
	{
		return 150f;
	}

	public override int getPrefabIndex()
	{
		return 76;
	}
}
