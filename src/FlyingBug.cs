/*
 * Runs a flying bug's AI and flight on top of AerialUnit3. The state handlers (idle, enemy search,
 * fight, forced run and forced walk) change mode and subState and move the shared motionTarget.
 * The activity handlers (idling, walking, flying, attacking) call fly and balancing with tuned
 * constants. Fighting is a substate machine: choose the nearest enemy, swing wide past it when
 * close, close in on its damage point, grab with the fist, then carry off whatever the claw
 * pierces. A static count of living bugs rescales how often every bug makes sounds.
 */
using UnityEngine;
using System.Collections;

public class FlyingBug : AerialUnit3 {

	/// <summary>
	/// Constant upward force that every fly call adds before the proportional lift term.
	/// </summary>
	public float minLiftForBalance = 300;
	public FlyingBugJointStrengthControl jointStrengthControl;
	public FlyingBugAudio animAudio;
	public Animator headAnimator;
	public Animator fistAnimator;
	public Rigidbody fistRigidbody;
	public Transform fistPullPos;
	/// <summary>
	/// Extra cruising height for normal flight and for carrying, drawn once per bug from 10 to 15.
	/// </summary>
	float cruisingAltitudeAdj;
	public float hoverForce;
	/// <summary>
	/// Position captured at start; idling and walking hover over it.
	/// </summary>
	public Vector3 hoverPos;
	public Transform directioner;
	public float price;
	public int prefabIndex;
	/// <summary>
	/// Shared by every FlyingBug; the alive-count overrides change it and pass it to
	/// FlyingBugAudio.
	/// </summary>
	private static int aliveCount = 0;
	private RaycastHit hit2;

	/// <summary>
	/// Raises the angular velocity cap to 45, which lets the steering torques turn the body
	/// quickly, then picks this bug's cruising height and fixes its hover point.
	/// </summary>
	protected override void extraStartProcessing()
	{
		frontSpineRigidBody.maxAngularVelocity = 45;
		cruisingAltitudeAdj = Random.Range(10f, 15f);
		hoverPos = frontSpineRigidBody.gameObject.transform.position;
	}

	public ClawHook claw1;
	/// <summary>
	/// airBorne switches at 2.5 units above ground. lastKnownLandPoint is the ground point read on
	/// the tick the bug first rises past that height, and it serves as home and as the height
	/// reference for carrying.
	/// </summary>
	private bool airBorne = false;
	private Vector3 lastKnownLandPoint;

	protected override void extraFixedUpdateProcessing()
	{

		if (distanceToGround > 2.5f)
		{
			if (!airBorne)
			{
				lastKnownLandPoint = groundPos;
			}
			airBorne = true;
		}
		else
		{
			airBorne = false;
		}
	}



	/// <summary>
	/// Outside a battle the body is kinematic, which freezes its physics. During one it hovers back
	/// over hoverPos with adj and min altitude 0, so the height held is exactly the higher of
	/// hoverPos.y and lastKnownLandPoint.y.
	/// </summary>
	protected override void processIdling()
	{

		if (!SandboxMainScript.BATTLE_IN_PROGRESS)
		{
			frontSpineRigidBody.isKinematic = true;
		}
		else
		{
			frontSpineRigidBody.isKinematic = false;
		}

		float distanceToTarget2D = Util.getDistance2D(frontSpineRigidBody.transform.position, hoverPos);
		if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsFlap"))
		{
			wingsAnimator.Play("WingsFlap");
		}
		// Argument order: steer force, yaw gain, distance, descent 24, min distance 1, adj, min
		// altitude, two height references, lift clamp 2, lift gain 2, lift force 150, drive 50,
		// side damping 200, top speed 15, brake from 16, stop at 0.
		fly(hoverForce, 1f, distanceToTarget2D, 24f, 1f, 0, 0, hoverPos, lastKnownLandPoint, minLiftForBalance, 2f, 2f, 150f, 50f, 200, 15, 16, 0);
		balancing(120f, 120f, 5f, 5f);
	}

	/// <summary>
	/// Same hover as idling, but hoverPos is the only height reference and the kinematic flag is
	/// left as it is.
	/// </summary>
	protected override void processWalking()
	{
		float distanceToTarget2D = Util.getDistance2D(frontSpineRigidBody.transform.position, hoverPos);

		fly(hoverForce, 1f, distanceToTarget2D, 24f, 1f, 0, 0, hoverPos, hoverPos, minLiftForBalance, 2f, 2f, 150f, 50f, 200, 15, 16, 0);

		balancing(120f, 120f, 5f, 5f);
	}

	/// <summary>
	/// Flies toward motionTarget at cruisingAltitudeAdj above the reference: full height beyond 24
	/// units, ramping to zero at 1, top speed 7. Within 1.5 units horizontally and 1.5 above
	/// ground, fly is not called and only balancing torque acts.
	/// </summary>
	protected override void processFlying()
	{
		float distanceToTarget2D = Util.getDistance2D(frontSpineRigidBody.transform.position, motionTarget.transform.position);

		if (distanceToTarget2D > 1.5f || distanceToGround > 1.5f)
		{
			if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsFlap"))
			{
				wingsAnimator.Play("WingsFlap");
			}
			fly(100f, 1f, distanceToTarget2D, 24f, 1f, cruisingAltitudeAdj, 0f, groundPos, motionTarget.transform.position, minLiftForBalance, 2f, 2f, 150f, 50f, 200, 7, 16, 0);
		}
		else
		{
			if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsIdle"))
			{
				wingsAnimator.Play("WingsIdle");
			}
		}

		balancing(120f, 120f, 5f, 5f);
	}

	/// <summary>
	/// No fly call here: movement during a fight comes from processFightState. FistFly plays unless
	/// the grab clip is running.
	/// </summary>
	protected override void processAttacking()
	{
		balancing(120f, 120f, 5f, 5f);

		if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsFlap"))
		{
			wingsAnimator.Play("WingsFlap");
		}

		if (!fistAnimator.GetCurrentAnimatorStateInfo(0).IsName("FistGrab"))
		{
			fistAnimator.Play("FistFly");
		}
	}

	/// <summary>
	/// Substate 1 enters idle once. Any visible enemy switches mode to FIGHT, and an airborne bug
	/// is forced to fly down to a point 3 units ahead on the ground.
	/// </summary>
	protected override void processIdleState()
	{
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
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1.5f, 3f);
			// The int overload excludes the upper bound, so 0 to 4 each pick one head pose.
			int number = Random.Range(0, 5);
			if (number == 0)
			{
				headAnimator.CrossFade("HeadLeft", 0.5f);
			}
			else if (number == 1)
			{
				headAnimator.CrossFade("HeadRight", 0.5f);
			}
			else if (number == 2)
			{
				headAnimator.CrossFade("HeadIdle", 0.5f);
			}
			else if (number == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 0.5f);
			}
			else if (number == 4)
			{
				headAnimator.CrossFade("HeadRight2", 0.5f);
			}
		}

		if (airBorne)
		{
			forceAnimalToRunToDestination(groundPos + forwardDirection() * 3);
		}

	}

	float timeTillNextHeadMovement;
	float timeTillNextSearchMove;
	float timeWalking;

	/// <summary>
	/// Patrol cycle: 1 initializes and waits; 2 picks a point 5–8 units to either side and 5–8
	/// ahead or behind; 3 walks until within 1 unit or 10 s; 4 waits 4–7 s and then returns to 2,
	/// which runs on the next call.
	/// </summary>
	protected override void processEnemySearchState()
	{
		if (subState == 1)
		{
			idleInit(0.5f);
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
			subState = 4;
		}
		else if (subState == 2)
		{
			motionTarget.transform.position = frontSpineRigidBody.transform.position
				+ new Vector3(frontSpineRigidBody.transform.right.x, 0, frontSpineRigidBody.transform.right.z) * Random.Range(5f, 8f) * Util.negOrPos()
				+ new Vector3(frontSpineRigidBody.transform.forward.x, 0, frontSpineRigidBody.transform.forward.z) * Random.Range(5f, 8f) * Util.negOrPos();
			walkInit(0.5f, 1.5f);
			timeWalking = 0;
			subState = 3;
		}
		else if (subState == 3)
		{
			float distanceToTarget = Util.getDistance2D(frontSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			if (distanceToTarget < 1f || timeWalking > 10f)
			{
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(4f, 7f);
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

		if (enemySearcher.getClosestEnemy() != null)
		{
			subState = 1;
			mode = AIMode.FIGHT;
		}

		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1.5f, 3f);
			int number = Random.Range(0, 5);
			if (number == 0)
			{
				headAnimator.CrossFade("HeadLeft", 0.5f);
			}
			else if (number == 1)
			{
				headAnimator.CrossFade("HeadRight", 0.5f);
			}
			else if (number == 2)
			{
				headAnimator.CrossFade("HeadIdle", 0.5f);
			}
			else if (number == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 0.5f);
			}
			else if (number == 4)
			{
				headAnimator.CrossFade("HeadRight2", 0.5f);
			}
		}

		if (airBorne)
		{
			forceAnimalToRunToDestination(groundPos + forwardDirection() * 3);
		}

	}

	IAnimalInfo chosenEnemy;
	Vector3 closestDamagePoint;
	float distanceToTarget2D, distanceToEnemy;
	int attackState;
	float timeInState;
	float timeTillNextTargetChange;

	/// <summary>
	/// Each branch adds to timeInState and leaves through setSubstate, which resets it. Losing the
	/// chosen enemy, or never having one, forces substate 1 at the top of each call.
	/// </summary>
	protected override void processFightState()
	{

		if (enemySearcher.getClosestEnemy() != null)
		{
			if (chosenEnemy == null || !chosenEnemy.isAlive())
			{
				setSubstate(1);
			}
			if (subState == 1)
			{
				headAnimator.CrossFade("HeadIdle", 0.5f);
				attackInit();
				chosenEnemy = enemySearcher.getClosestEnemy();
				distanceToTarget2D = Util.getDistance2D(frontSpineRigidBody.transform.position, chosenEnemy.transform.position);
				// Within 15 units the bug first swings out: directioner faces the enemy, and the
				// point is 35 units to a random side plus a whole-number offset of −15 to 14 along
				// the line.
				if (distanceToTarget2D < 15)
				{
					directioner.LookAt(chosenEnemy.transform.position);
					motionTarget.transform.position = chosenEnemy.transform.position + Util.negOrPos() * directioner.right * 35 + directioner.forward * Random.Range(-15, 15);
					setSubstate(2);

				}
				else
				{
					setSubstate(3); //depends on the distance to the enemy
				}

			}
			else if (subState == 2)
			{
				timeInState += Time.deltaTime;

				distanceToTarget2D = Util.getDistance2D(frontSpineRigidBody.transform.position, motionTarget.transform.position);

				distanceToEnemy = Util.getDistance2D(frontSpineRigidBody.transform.position, chosenEnemy.transform.position);

				// Beyond 2 units from the swing point the height is ground Y plus the point's Y
				// plus 2, which keeps the pass above the enemy.
				fly(100f, 4f, distanceToTarget2D, 2f, 0f, motionTarget.transform.position.y, 2f, groundPos, groundPos, minLiftForBalance, 2f, 2f, 150f, 50f, 200, 7, 0, 0);
				// Moves on to the approach when near the swing point or more than 15 units from
				// the enemy; after 5 s it re-picks the nearest enemy first.
				if (distanceToTarget2D < 5 || distanceToEnemy > 15)
				{
					setSubstate(3);
				}
				else if (timeInState > 5)
				{
					chosenEnemy = enemySearcher.getClosestEnemy();
					setSubstate(3);
				}

			}
			else if (subState == 3)
			{
				timeInState += Time.deltaTime;

				// Refreshed every tick to the enemy's damage point nearest the enemy searcher, so
				// the target follows a moving enemy.
				motionTarget.transform.position = chosenEnemy.getClosestDamagePoint(enemySearcher.transform.position, 100000).transform.position;

				distanceToTarget2D = Util.getDistance2D(frontSpineRigidBody.transform.position, motionTarget.transform.position);

				// Break and stop distances of 0 keep the drive at top speed 7 while any horizontal
				// gap remains. Height example, point Y 2 over ground at 0: beyond 40 units 2 + 2 +
				// 1 = 5, inside 8 units 2 + 1 = 3.
				fly(100f, 4f, distanceToTarget2D, 40f, 8, motionTarget.transform.position.y, 1f, groundPos, motionTarget.transform.position, minLiftForBalance, 3f, 3f, 300f, 50f, 200, 7, 0, 0);

				// Re-picks after 6 s; within 1.5 units it begins a grab.
				if (timeInState > 6)
				{
					setSubstate(1);
				}
				else if (distanceToTarget2D < 1.5f)
				{
					setSubstate(4);
					attackState = 1;
				}

			}
			else if (subState == 4)
			{
				timeInState += Time.deltaTime;

				closestDamagePoint = chosenEnemy.getClosestDamagePoint(enemySearcher.transform.position, 100000).transform.position;

				motionTarget.transform.position = chosenEnemy.getClosestDamagePoint(enemySearcher.transform.position, 100000).transform.position;

				distanceToTarget2D = Util.getDistance2D(frontSpineRigidBody.transform.position, motionTarget.transform.position);

				distanceToEnemy = Util.getDistance2D(frontSpineRigidBody.transform.position, closestDamagePoint);

				// Adj −2 and min altitude 2 cancel while any gap remains, so the height is the
				// higher of ground and damage point; top speed 1 and steering force 20 keep the
				// hover slow.
				fly(20f, 4f, distanceToTarget2D, 0, 0, -2, 2f, groundPos, motionTarget.transform.position, minLiftForBalance, 2f, 2f, 150f, 50f, 200, 1, 0, 0);

				// attackState 1 starts the grab animation once and schedules its sound 0.6 s
				// later. The grab ends after 2.5 s, after 8 s, or when the point drifts more than
				// 3.5 units away.
				if (attackState == 1)
				{
					fistAnimator.CrossFade("FistGrab", 0f);
					StartCoroutine(attackSoundDelay(0.6f));
					attackState = 2;
				}
				else if (attackState == 2 && timeInState > 2.5f)
				{
					setSubstate(1);
					attackState = 1;
				}

				if (timeInState > 8)
				{
					setSubstate(1);
				}

				if (distanceToTarget2D > 3.5f)
				{
					setSubstate(1);
				}
			}
			else if (subState == 5)
			{
				timeInState += Time.deltaTime;

				closestDamagePoint = chosenEnemy.getClosestDamagePoint(enemySearcher.transform.position, 100000).transform.position;

				// A fixed distance of 50 exceeds descent 0, so the bug always climbs
				// cruisingAltitudeAdj above the higher of ground and the current wander point.
				fly(100f, 1f, 50f, 0f, 0f, cruisingAltitudeAdj, 0f, groundPos, motionTarget.transform.position, minLiftForBalance, 3f, 3f, 300f, 50f, 200f, 7, 0, 0);

				// Every 3–5 s it picks a new point 20–30 units ahead or behind and up to 20 to
				// either side, at the landing point's height.
				if (Time.timeSinceLevelLoad > timeTillNextTargetChange)
				{
					timeTillNextTargetChange = Time.timeSinceLevelLoad + Random.Range(3f, 5f);
					motionTarget.transform.position = new Vector3(frontSpineRigidBody.transform.position.x, lastKnownLandPoint.y, frontSpineRigidBody.transform.position.z) + Util.negOrPos() * forwardDirection() * Random.Range(20f, 30f) + frontSpineRigidBody.transform.right * Random.Range(-20f, 20f);
				}

				// Carrying lasts at most 5 s before the claw releases; if the claw lets go first,
				// the cycle restarts sooner.
				if (timeInState > 5)
				{
					if (claw1.isPiercing())
					{
						claw1.stopPiercing();
					}
					setSubstate(1);
				}
				else if (!claw1.isPiercing())
				{
					setSubstate(1);
				}
			}


			// A piercing claw outside substate 5 makes the pierced animal the chosen enemy, aims
			// 100 units ahead at landing height and starts carrying, with the first wander
			// retarget 1–2.5 s later.
			if (subState != 5)
			{
				if (claw1.isPiercing())
				{
					if (claw1.isPiercing())
					{
						chosenEnemy = claw1.getPiercedAnimalScript().animalInfo;
					}
					//dispose of the target and then fly up to the cruising altitude

					timeTillNextTargetChange = Time.timeSinceLevelLoad + Random.Range(1, 2.5f);
					motionTarget.transform.position = new Vector3(frontSpineRigidBody.transform.position.x, lastKnownLandPoint.y, frontSpineRigidBody.transform.position.z) + forwardDirection() * 100;
					setSubstate(5);
					return;
				}
			}




		}
		else
		{
			// With no enemy in view it rescans, and if there is still none it flies back to where
			// it took off.
			enemySearcher.scanForEnemies();

			if (enemySearcher.getClosestEnemy() == null)
			{
				forceAnimalToRunToDestination(lastKnownLandPoint);
			}
		}
	}

	/// <summary>
	/// Every fight substate change goes through here, so timeInState restarts at 0 and the head
	/// returns to idle; the log prints the new number.
	/// </summary>
	void setSubstate(int newSubState)
	{
		Debug.Log("改变状态：" + newSubState);
		headAnimator.CrossFade("HeadIdle", 0.5f);
		timeInState = 0;
		subState = newSubState;
	}

	/// <summary>
	/// Targets heavier than 300, or without a midpoint object, are aimed at their nearest damage
	/// point; all others at their body midpoint.
	/// </summary>
	Vector3 getTargetPoint(IAnimalInfo chosenEnemy)
	{
		if (chosenEnemy.getAnimalScript().getAnimalMass() > 300 || chosenEnemy.getBodyMidPointObject() == null)
		{
			return chosenEnemy.getClosestDamagePoint(enemySearcher.transform.position, 100000).transform.position;
		}
		else
		{
			return chosenEnemy.getBodyMidPointObject().transform.position;
		}

	}

	/// <summary>
	/// Substate 1 switches to FLY. The trip ends in the default idle mode once the bug is within 3
	/// units, on the same floor and no longer airborne.
	/// </summary>
	protected override void processForcedRunToDestinationState()
	{
		if (subState == 1)
		{
			headAnimator.CrossFade("HeadIdle", 0.3f);
			flyInit();
			subState = 2;
		}
		else if (subState == 2)
		{
			float distanceToTarget = Util.getDistance2D(frontSpineRigidBody.transform.position, motionTarget.transform.position);

			if (distanceToTarget < 3f && sameFloor(motionTarget.transform.position, 0f, 2.5f) && !airBorne)
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	float timeWalkingInVicinity;

	/// <summary>
	/// Ends within 1 unit on the same floor, or after 6 s of total time spent within 6 units.
	/// Leaving the ground hands the same target to a forced run.
	/// </summary>
	protected override void processForcedWalkToDestinationState()
	{
		if (subState == 1)
		{
			headAnimator.CrossFade("HeadIdle", 0.3f);
			walkInit(0.5f, 1.5f);
			timeWalkingInVicinity = 0;
			subState = 2;
		}
		else if (subState == 2)
		{
			float distanceToTarget = Util.getDistance2D(frontSpineRigidBody.transform.position, motionTarget.transform.position);

			if (distanceToTarget < 1f && sameFloor(motionTarget.transform.position, 0f, 2.5f))
			{
				subState = 1;
				mode = defaultIdleState;
			}
			else if (distanceToTarget < 6f && sameFloor(motionTarget.transform.position, 0f, 2.5f))
			{
				timeWalkingInVicinity += Time.deltaTime;
			}

			if (timeWalkingInVicinity > 6f)
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}

		if(airBorne)
		{
			forceAnimalToRunToDestination(motionTarget.transform.position);
		}
	}

	/// <summary>
	/// These helpers set activityMode and reset the wing animation speed to 1, which fly later
	/// overrides.
	/// </summary>
	void idleInit(float crossPhade)
	{
		activityMode = ActivityMode.IDLE;
		wingsAnimator.CrossFade("WingsIdle", crossPhade);
		wingsAnimator.speed = 1;
	}

	void walkInit(float crossPhade, float walkSpeed)
	{
		activityMode = ActivityMode.WALK;
		wingsAnimator.CrossFade("WingsWalk", crossPhade);
		wingsAnimator.speed = 1;
	}

	void flyInit()
	{
		activityMode = ActivityMode.FLY;
		wingsAnimator.speed = 1;
	}

	void attackInit()
	{
		activityMode = ActivityMode.ATTACK;
		wingsAnimator.speed = 1;
	}

	/// <summary>
	/// Delays the attack sound so it plays after the grab animation has started.
	/// </summary>
	IEnumerator attackSoundDelay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		animAudio.processAttackSounds();
	}

	/// <summary>
	/// 10000 is above the 1000 units the ground check records on a miss.
	/// </summary>
	protected override float heightConsideredOffGround()
	{
		return 10000f;
	}

	public override void increaseAliveCount()
	{
		// Each change recomputes the shared sound periods for every bug.
		aliveCount++;
		FlyingBugAudio.updatePeriodTimes(aliveCount);
	}

	public override void decreaseAliveCount()
	{
		aliveCount--;
		FlyingBugAudio.updatePeriodTimes(aliveCount);
	}

	protected override IJointStrengthControl getJointStrengthControl()
	{
		return jointStrengthControl;
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 2;
	}

	public override float getPrice()
	{
		return price;
	}

	public override int getPrefabIndex()
	{
		return prefabIndex;
	}
}
