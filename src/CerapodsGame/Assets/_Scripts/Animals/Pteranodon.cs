/*
 * Runs a Pteranodon's flight and combat AI on top of AerialUnit2. Each physics step,
 * extraFixedUpdateProcessing tracks whether the body is off the ground and turns the jaw colliders
 * on or off to match. The per-mode handlers call fly and balancing with fixed tuning values.
 * processFightState is a substate machine: pick an enemy, circle to a flanking point, dive at the
 * target, swing the head at it, and climb while the jaw is piercing. The alive count is static,
 * shared by all Pteranodons, and sets PteranodonAudio's sound periods.
 */
using UnityEngine;

public class Pteranodon : AerialUnit2
{
	public PteranodonJointStrengthControl jointStrengthControl;

	public PteranodonAudio animAudio;

	public Rigidbody headRigidbody;

	public Transform headPullPos;

	public ClawHook jawBite;

	public Transform directioner;

	public Collider topJawCollider;

	public Collider bottomJawCollider;

	/// <summary>
	/// Picked once per instance in the range 7 to 11 so that several Pteranodons cruise at
	/// different heights. The fight substates halve it during a dive and use 1.5 times it while
	/// carrying prey.
	/// </summary>
	private float cruisingAltitudeAdj;

	private float minLiftForBalance = 185f;

	private bool airBorne;

	/// <summary>
	/// The ground position saved at the moment of take-off. It is the place to return to when no
	/// enemy remains and the ground below is 900 or more units away.
	/// </summary>
	private Vector3 lastKnownLandPoint;

	/// <summary>
	/// Static, so there is one count for all Pteranodon instances.
	/// </summary>
	private static int aliveCount;

	private float timeTillNextHeadMovement;

	private IAnimalInfo chosenEnemy;

	private Vector3 closestDamagePoint;

	private float distanceToTarget2D;

	private float distanceToEnemy2D;

	private float timeInState;

	private float piercingTime;

	private float initialHeight;

	private float dropHeight;

	protected override void extraStartProcessing()
	{
		backSpineRigidBody.maxAngularVelocity = 45f;
		cruisingAltitudeAdj = Random.Range(7f, 11f);
	}

	protected override void extraFixedUpdateProcessing()
	{
		// The 0.75 threshold sets the airBorne flag. The jaw colliders are switched off only at
		// the moment of take-off and back on only at landing, not on every step.
		if (distanceToGround > 0.75f)
		{
			if (!airBorne)
			{
				airBorne = true;
				topJawCollider.enabled = false;
				bottomJawCollider.enabled = false;
				lastKnownLandPoint = groundPos;
			}
		}
		else if (airBorne)
		{
			airBorne = false;
			topJawCollider.enabled = true;
			bottomJawCollider.enabled = true;
		}
	}

	protected override void processIdling()
	{
		balancing(120f, 120f, 5f, 5f);
	}

	protected override void processWalking()
	{
		balancing(120f, 120f, 5f, 5f);
	}

	protected override void processAttacking()
	{
		balancing(120f, 120f, 5f, 5f);
	}

	protected override void processFlying()
	{
		// The distance is measured in 2D. When both the target distance and the height are within
		// 1.5, the else branch levels the front spine and folds the wings instead of flying.
		float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
		if (distance > 1.5f || distanceToGround > 1.5f)
		{
			fly(13f, 100f, 1.8f, 0.5f, distance, 25f, 0f, cruisingAltitudeAdj, 0f, groundPos, motionTarget.transform.position, minLiftForBalance, 2f, 2f, 50f, 50f, 800f, 15f, 15f, 0f);
			if (distance > 3f || distanceToGround > 2.5f)
			{
				if (!legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("LegsFly"))
				{
					legsAnimator.Play("LegsFly");
				}
			}
			// Legs cross-fade to idle only when the target is under 3 units away and the height is
			// under 2.5. Between 1.5 and these limits, whichever leg animation was last set keeps
			// playing.
			if (distance < 3f && distanceToGround < 2.5f && !legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("LegsIdle"))
			{
				legsAnimator.CrossFade("LegsIdle", 0.3f);
			}
		}
		else
		{
			frontSpineRef.eulerAngles = new Vector3(0f, 0f, 0f);
			if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsIdle"))
			{
				wingsAnimator.Play("WingsIdle");
			}
		}
		balancing(120f, 120f, 5f, 5f);
	}

	protected override void processIdleState()
	{
		// The subState 1 setup runs only once per entry into idle. Finding an enemy resets
		// subState to 1, so the fight state starts from its first step.
		if (subState == 1)
		{
			idleInit(0.5f);
			frontSpineRef.localEulerAngles = new Vector3(0f, 0f, 0f);
			subState = 2;
		}
		if (enemySearcher.getClosestEnemy() != null)
		{
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);
			// Random.Range with integer arguments excludes the upper bound, so headMotion is 0 to
			// 4, and each value picks one of five head animations every 2 to 3 seconds.
			int headMotion = Random.Range(0, 5);
			if (headMotion == 0)
			{
				headAnimator.CrossFade("HeadLeft", 1f);
			}
			else if (headMotion == 1)
			{
				headAnimator.CrossFade("HeadRight", 1f);
			}
			else if (headMotion == 2)
			{
				headAnimator.CrossFade("HeadIdle", 1f);
			}
			else if (headMotion == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 1f);
			}
			else if (headMotion == 4)
			{
				headAnimator.CrossFade("HeadRight2", 1f);
			}
		}
		// An idle Pteranodon that is still airborne is sent to a point 3 units ahead of the ground
		// below it, so it keeps moving until it lands.
		if (airBorne)
		{
			forceAnimalToRunToDestination(groundPos + forwardDirection() * 3f);
		}
	}

	protected override void processEnemySearchState()
	{
		processIdleState();
	}

	protected override void processFightState()
	{
		if (enemySearcher.getClosestEnemy() != null)
		{
			// A missing or dead target resets to subState 1 before the dispatch below, so a new
			// enemy is picked in this same frame.
			if (chosenEnemy == null || !chosenEnemy.isAlive())
			{
				setSubstate(1);
			}
			if (subState == 1)
			{
				headAnimator.CrossFade("HeadIdle", 0.5f);
				legsAnimator.Play("LegsFly");
				attackInit();
				chosenEnemy = enemySearcher.getClosestEnemy();
				distanceToEnemy2D = Util.getDistance2D(backSpineRigidBody.transform.position, chosenEnemy.transform.position);
				// An enemy within 25 units 2D is too close to dive at directly. The target point
				// is set 35 units to one side of the enemy, scaled by Util.negOrPos(), and 21 to
				// 30 units against directioner's forward after LookAt, so the animal circles out
				// before attacking. A farther enemy goes straight to the dive in subState 3.
				if (distanceToEnemy2D < 25f)
				{
					directioner.LookAt(chosenEnemy.transform.position);
					motionTarget.transform.position = chosenEnemy.transform.position + Util.negOrPos() * directioner.right * 35f + directioner.forward * (float)Random.Range(-30, -20);
					setSubstate(2);
				}
				else
				{
					setSubstate(3);
				}
			}
			else if (subState == 2)
			{
				timeInState += Time.deltaTime;
				distanceToTarget2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
				distanceToEnemy2D = Util.getDistance2D(backSpineRigidBody.transform.position, chosenEnemy.transform.position);
				fly(13f, 100f, 2f, 0.5f, distanceToTarget2D, 0f, 0f, cruisingAltitudeAdj, 0f, groundPos, motionTarget.transform.position, minLiftForBalance, 2f, 2f, 50f, 50f, 800f, 17f, 0f, 0f);
				// The flanking leg ends on arrival within 5 units, when the enemy is beyond 25, or
				// after 4 seconds. A timeout also picks the closest enemy again.
				if (distanceToTarget2D < 5f || distanceToEnemy2D > 25f)
				{
					setSubstate(3);
				}
				else if (timeInState > 4f)
				{
					chosenEnemy = enemySearcher.getClosestEnemy();
					setSubstate(3);
				}
			}
			else if (subState == 3)
			{
				timeInState += Time.deltaTime;
				// The dive target is refreshed every frame from the enemy's current position. The
				// third fly argument is 4 + timeInState, so it grows during the dive, for example
				// to 6 after 2 seconds.
				motionTarget.transform.position = getTargetPoint(chosenEnemy);
				distanceToTarget2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
				fly(13f, 60f, 4f + timeInState, 1f, distanceToTarget2D, 25f, 8f, cruisingAltitudeAdj / 2f, 0f, groundPos, motionTarget.transform.position, minLiftForBalance, 2f, 4f, 100f, 50f, 1500f, 17f, 0f, 0f);
				if (timeInState > 4f)
				{
					setSubstate(1);
				}
				else if (distanceToTarget2D < 3.5f)
				{
					// When the target is within 3.5 units, motionTarget is moved 50 units ahead so
					// the animal flies on past, and subState 4 pulls the head toward the enemy.
					motionTarget.transform.position = backSpineRigidBody.transform.position + forwardDirection() * 50f;
					setSubstate(4);
				}
			}
			else if (subState == 4)
			{
				timeInState += Time.deltaTime;
				// A 200-unit force is applied at headPullPos, pointing from the head toward the
				// enemy's target point, for up to 1 second.
				headRigidbody.AddForceAtPosition(Vector3.Normalize(getTargetPoint(chosenEnemy) - headRigidbody.position) * 200f, headPullPos.position);
				fly(13f, 100f, 2f, 0.5f, 777f, 0f, 0f, 0f, 0f, groundPos, motionTarget.transform.position, minLiftForBalance, 2f, 2f, 50f, 50f, 1500f, 17f, 0f, 0f);
				if (timeInState > 1f)
				{
					setSubstate(1);
				}
			}
			else if (subState == 5)
			{
				timeInState += Time.deltaTime;
				fly(13f, 100f, 2f, 0.5f, 777f, 0f, 0f, cruisingAltitudeAdj * 1.5f, 0f, groundPos, motionTarget.transform.position, minLiftForBalance, 2f, 2f, 150f, 50f, 1500f, 17f, 0f, 0f);
				// While piercing, the animal climbs until piercingTime runs out or it has risen
				// more than dropHeight above the height where the bite began, then releases the
				// prey. If the jaw lets go by itself, it simply restarts at subState 1.
				if (timeInState > piercingTime || distanceToGround - initialHeight > dropHeight)
				{
					jawBite.stopPiercing();
					setSubstate(1);
				}
				else if (!jawBite.isPiercing())
				{
					setSubstate(1);
				}
			}
			// Checked after the dispatch in every substate except 5, so a bite that lands during
			// any step of the attack switches to the carry-and-climb substate. It picks 2.5 to 4
			// seconds of hold time and a climb of 4 to 6 units.
			if (subState != 5 && jawBite.isPiercing())
			{
				motionTarget.transform.position = backSpineRigidBody.transform.position + forwardDirection() * 50f;
				piercingTime = Random.Range(2.5f, 4f);
				dropHeight = Random.Range(4f, 6f);
				initialHeight = distanceToGround;
				setSubstate(5);
			}
		}
		else
		{
			enemySearcher.scanForEnemies();
			if (enemySearcher.getClosestEnemy() == null)
			{
				// With no enemy found even after a fresh scan, the animal heads to the ground
				// below it, or to the last take-off point if the ground is 900 or more units away.
				if (distanceToGround < 900f)
				{
					forceAnimalToRunToDestination(groundPos);
				}
				else
				{
					forceAnimalToRunToDestination(lastKnownLandPoint);
				}
			}
		}
		animAudio.processAttackSounds();
	}

	private Vector3 getTargetPoint(IAnimalInfo chosenEnemy)
	{
		// Enemies heavier than 300, or enemies with no body midpoint object, are aimed at their
		// closest damage point as seen from enemySearcher, using a range of 100000. Lighter
		// enemies are aimed at their body midpoint.
		if (chosenEnemy.getAnimalScript().getAnimalMass() > 300f || chosenEnemy.getBodyMidPointObject() == null)
		{
			return chosenEnemy.getClosestDamagePoint(enemySearcher.transform.position, 100000f).transform.position;
		}
		return chosenEnemy.getBodyMidPointObject().transform.position;
	}

	/// <summary>
	/// Every substate change goes through here, so timeInState always restarts at zero. The 4
	/// second and 1 second timeouts above depend on this.
	/// </summary>
	private void setSubstate(int newSubState)
	{
		timeInState = 0f;
		subState = newSubState;
	}

	protected override void processForcedRunToDestinationState()
	{
		if (subState == 1)
		{
			headAnimator.CrossFade("HeadIdle", 0.3f);
			flyInit();
			subState = 2;
		}
		else if (subState == 2 && Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 2f && sameFloor(motionTarget.transform.position, 0f, 1f) && !airBorne)
		{
			subState = 1;
			mode = defaultIdleState;
		}
	}

	protected override void processForcedWalkToDestinationState()
	{
		processForcedRunToDestinationState();
	}

	private void idleInit(float crossPhade)
	{
		activityMode = ActivityMode.IDLE;
		legsAnimator.CrossFade("LegsIdle", crossPhade);
		wingsAnimator.CrossFade("WingsIdle", crossPhade);
	}

	private void attackInit()
	{
		activityMode = ActivityMode.ATTACK;
		legsAnimator.CrossFade("LegsIdle", 0.2f);
	}

	private void flyInit()
	{
		activityMode = ActivityMode.FLY;
		legsAnimator.CrossFade("LegsFly", 0.2f);
	}

	protected override float heightConsideredOffGround()
	{
		return 10000f;
	}

	/// <summary>
	/// Each change passes the new shared count to PteranodonAudio, so all Pteranodons' sound
	/// periods follow the total number alive.
	/// </summary>
	public override void increaseAliveCount()
	{
		aliveCount++;
		PteranodonAudio.updatePeriodTimes(aliveCount);
	}

	public override void decreaseAliveCount()
	{
		aliveCount--;
		PteranodonAudio.updatePeriodTimes(aliveCount);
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
		return 16f;
	}

	public override int getPrefabIndex()
	{
		return 81;
	}
}
