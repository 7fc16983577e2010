/*
 * Drives a physics-ragdoll crab through an AI state machine. Each mode handler uses subState to
 * step through setup, moving and waiting, and fight mode also uses attackState to step through an
 * attack. The locomotion handlers apply balancing and movement forces only while the body is
 * stable both ways, but call checkBalance on every pass. Fight mode sorts the closest enemy by the
 * height of its highest point into one of three attack sets. It plays animator crossfades, presses
 * the back feet down while the attack plays and, for the lowest set, uses four piercing claw
 * hooks. A static count of living crabs is passed to AngryJoeAudio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Crab : Humans
{
	public CrabJointStrengthControl jointStrengthControl;

	public CrabAudio animAudio;

	/// <summary>
	/// Each back foot gets a 15000-unit downward force every frame while an attack's follow-up
	/// runs, pressing the rear of the body down during the arm animation.
	/// </summary>
	public Rigidbody backLeftFootRigidbody;

	public Rigidbody backRightFootRigidbody;

	/// <summary>
	/// The four claws are switched together by SetClawActive and polled together by isClawEnemy.
	/// </summary>
	public ClawHook2 leftClaw1;

	public ClawHook2 leftClaw2;

	public ClawHook2 rightClaw1;

	public ClawHook2 rightClaw2;

	/// <summary>
	/// Static, so one count is shared by every Crab instance and changed only through
	/// increaseAliveCount and decreaseAliveCount.
	/// </summary>
	private static int aliveCount;

	private float timeTillNextHeadMovement;

	private float timeTillNextSearchMove;

	private float timeWalking;

	private float distanceToTarget;

	/// <summary>
	/// Absolute time, compared with Time.timeSinceLevelLoad, before which no new attack may start;
	/// every attack set reads and sets it.
	/// </summary>
	private float nextTimeToHS;

	/// <summary>
	/// Step within one attack: 1 waits for range and cooldown, 2 holds the feet down for 1.2 s, 3
	/// waits before reclassifying, and 4 is the claw follow-up of the first set.
	/// </summary>
	private int attackState;

	/// <summary>
	/// Seconds spent in the current attackState, summed from Time.deltaTime and reset to 0 on each
	/// timed transition.
	/// </summary>
	private float timeInState;

	private float timeWalkingInVicinity;

	protected override void extraStartProcessing()
	{
		// Raised above Unity's default limit of 7 rad/s so the spine can turn faster under the
		// large balancing torques.
		upperSpineRigidBody.maxAngularVelocity = 25f;
		lowerSpineRigidBody.maxAngularVelocity = 25f;
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		// Balancing forces apply only while both stability checks pass; checkBalance below still
		// runs on every pass.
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
			// Walking uses 500/300 with 2, where running uses 2000/1000 with 4 and stronger
			// balance and direction values.
			applyRunForces(500f, 300f, 2f);
		}
		checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 7f, 0f);
	}

	protected override void processRunning()
	{
		if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
		{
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
		// subState 1 means setup has not run yet; it runs once and then moves to the waiting
		// substate 2.
		if (subState == 1)
		{
			idleInit(0.5f);
			subState = 2;
		}
		// Any enemy sends the crab to FIGHT with subState 1, so the fight begins with a stability
		// check and runInit.
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
		}
	}

	protected override void processEnemySearchState()
	{
		// Search loop: 1 goes idle and waits 0.5–3 s in 4, 2 picks a point and walks to it in 3,
		// then 4 waits 2–4 s before going back to 2.
		if (subState == 1)
		{
			idleInit(0.5f);
			timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.5f, 3f);
			subState = 4;
		}
		else if (subState == 2)
		{
			// Offsets the target along the flattened right and forward axes, each by 3.5–5 times
			// Util.negOrPos(). With both at 3.5 on a level body, the point lies about 4.95 m away
			// on a diagonal.
			motionTarget.transform.position = lowerSpineRigidBody.transform.position + new Vector3(lowerSpineRigidBody.transform.right.x, 0f, lowerSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(3.5f, 5f) * Util.negOrPos() + new Vector3(lowerSpineRigidBody.transform.forward.x, 0f, lowerSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(3.5f, 5f) * Util.negOrPos();
			walkInit(0.5f, 1.5f);
			timeWalking = 0f;
			subState = 3;
		}
		else if (subState == 3)
		{
			float distance2D = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// A walk ends on arrival within 0.5 m, or after 10 s, so an unreachable point cannot
			// hold the crab forever.
			if (distance2D < 0.5f || timeWalking > 10f)
			{
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
				subState = 4;
			}
		}
		else if (subState == 4 && Time.timeSinceLevelLoad > timeTillNextSearchMove)
		{
			subState = 2;
		}
		// This runs after the step above, so an enemy overrides any subState just set there.
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
		}
	}

	protected override void processFightState()
	{
		if (enemySearcher.getClosestEnemy() != null)
		{
			// The target follows the enemy's closest damage point on every frame, so distance
			// checks track a moving enemy.
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			if (subState == 1)
			{
				// A new attack waits for a stricter stability limit of 0.2, tighter than the 0.4
				// used for locomotion.
				if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
				{
					runInit(0.5f, 1f);
					float enemyH = enemyHeight();
					UnityEngine.Debug.Log("动物高度：" + enemyH);
					int attackType = 0;
					// Heights below 5.7 give set 0, heights from 5.7 up to but not including 7
					// give set 1, and 7 or more gives set 2. For example, 4.0 gives 0, 6.0 gives 1
					// and 7.5 gives 2.
					attackType = ((enemyH >= 5.7f) ? ((enemyH < 7f) ? 1 : ((!(enemyH >= 7f)) ? (-1) : 2)) : 0);
					switch (attackType)
					{
					case 0:
						subState = 2;
						attackState = 1;
						// Claws can pierce only in the first set; the others switch piercing off.
						SetClawActive(active: true);
						break;
					case 1:
						subState = 3;
						attackState = 1;
						SetClawActive(active: false);
						break;
					case 2:
						subState = 4;
						attackState = 1;
						SetClawActive(active: false);
						break;
					}
				}
			}
			else if (subState == 2)
			{
				switch (attackState)
				{
				case 1:
				{
					distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
					// If the target is not within 2.8 m, on the same floor or past the cooldown,
					// attackState stays 1 and the check repeats next frame.
					if (!(distanceToTarget < 2.8f) || !sameFloor(motionTarget.transform.position, 2.5f, 4f) || !(Time.timeSinceLevelLoad > nextTimeToHS))
					{
						break;
					}
					nextTimeToHS = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
					// The integer Random.Range excludes its upper bound, so this picks 0 or 1 with
					// equal odds.
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						SmallAnimalHS1();
					}
					else
					{
						SmallAnimalHS2();
					}
					attackState = 2;
					break;
				}
				case 2:
					timeInState += Time.deltaTime;
					backLeftFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
					backRightFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
					if (timeInState > 1.2f)
					{
						attackState = 3;
						timeInState = 0f;
					}
					break;
				case 3:
					timeInState += Time.deltaTime;
					// If a claw is piercing, PiKan plays and the reset to 0 makes the 1.2 s check
					// below fail on this frame. Otherwise, after 1.2 s subState 1 reclassifies the
					// enemy and starts running again.
					if (isClawEnemy().Count > 0)
					{
						attackState = 4;
						timeInState = 0f;
						PiKan();
					}
					if (timeInState > 1.2f)
					{
						subState = 1;
						timeInState = 0f;
					}
					break;
				case 4:
					timeInState += Time.deltaTime;
					backLeftFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
					backRightFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
					// From 0.5 s on, every claw still piercing is told to stop on each frame,
					// releasing the held enemy before the step ends at 1.2 s.
					if (timeInState > 0.5f)
					{
						List<ClawHook2> piercingClaws = isClawEnemy();
						for (int j = 0; j < piercingClaws.Count; j++)
						{
							piercingClaws[j].stopPiercing();
						}
					}
					if (timeInState > 1.2f)
					{
						subState = 1;
						timeInState = 0f;
					}
					break;
				}
			}
			else if (subState == 3)
			{
				switch (attackState)
				{
				case 1:
				{
					distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
					// The middle set reaches farther, to 3.5 m, than the 2.8 m of the other two.
					if (!(distanceToTarget < 3.5f) || !sameFloor(motionTarget.transform.position, 2.5f, 4f) || !(Time.timeSinceLevelLoad > nextTimeToHS))
					{
						break;
					}
					nextTimeToHS = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
					// Gives 0, 1 or 2, so each of the three attacks is equally likely.
					int randomAttack = UnityEngine.Random.Range(0, 3);
					if (randomAttack == 0)
					{
						Cha();
					}
					else if (randomAttack == 1)
					{
						BigAnimalHS2();
					}
					else if (randomAttack == 2)
					{
						BigAnimalHS1();
					}
					attackState = 2;
					break;
				}
				case 2:
					timeInState += Time.deltaTime;
					backLeftFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
					backRightFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
					if (timeInState > 1.2f)
					{
						attackState = 3;
						timeInState = 0f;
					}
					break;
				case 3:
					timeInState += Time.deltaTime;
					// This set has no claw check; it just waits 1.2 s and then reclassifies.
					if (timeInState > 1.2f)
					{
						subState = 1;
						timeInState = 0f;
					}
					break;
				}
			}
			else if (subState == 4)
			{
				switch (attackState)
				{
				case 1:
				{
					distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
					UnityEngine.Debug.Log("distanceToTarget: " + distanceToTarget);
					if (!(distanceToTarget < 2.8f) || !sameFloor(motionTarget.transform.position, 2.5f, 4f) || !(Time.timeSinceLevelLoad > nextTimeToHS))
					{
						break;
					}
					nextTimeToHS = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
					// Same draw as the middle set, except that 0 plays PiKan instead of Cha.
					int randomAttack = UnityEngine.Random.Range(0, 3);
					if (randomAttack == 0)
					{
						PiKan();
					}
					else if (randomAttack == 1)
					{
						BigAnimalHS2();
					}
					else if (randomAttack == 2)
					{
						BigAnimalHS1();
					}
					attackState = 2;
					break;
				}
				case 2:
					timeInState += Time.deltaTime;
					backLeftFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
					backRightFootRigidbody.AddForce(new Vector3(0f, -15000f, 0f));
					if (timeInState > 1.2f)
					{
						attackState = 3;
						timeInState = 0f;
					}
					break;
				case 3:
					timeInState += Time.deltaTime;
					if (timeInState > 1.2f)
					{
						subState = 1;
						timeInState = 0f;
					}
					break;
				}
			}
		}
		else
		{
			// When no enemy is left, the crab returns to the default idle mode with setup pending.
			subState = 1;
			mode = defaultIdleState;
		}
	}

	protected override void processEscape()
	{
	}

	protected override void processForcedRunToDestinationState()
	{
		// Runs once stable, switches to walking within 2 m on the same floor, then stops within
		// 0.5 m or after 5 s of walking.
		if (subState == 1)
		{
			if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
			{
				runInit(0.5f, 1f);
				subState = 2;
			}
		}
		else if (subState == 2)
		{
			if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 2f && sameFloor(motionTarget.transform.position, 0f, 2f))
			{
				walkInit(0.5f, 1.5f);
				timeWalking = 0f;
				subState = 3;
			}
		}
		else if (subState == 3)
		{
			float distance2D = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			if ((distance2D < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f)) || timeWalking > 5f)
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
			if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
			{
				walkInit(0.5f, 1.5f);
				timeWalkingInVicinity = 0f;
				subState = 2;
			}
		}
		else if (subState == 2)
		{
			float distance2D = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
			// Arrival needs 0.5 m on the same floor; time is counted only while within 5 m on the
			// same floor. The crab gives up after 6 such seconds, e.g. while it circles 3 m from
			// the target.
			if (distance2D < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f))
			{
				subState = 1;
				mode = defaultIdleState;
			}
			else if (distance2D < 5f && sameFloor(motionTarget.transform.position, 0f, 2f))
			{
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
		activityMode = ActivityMode.IDLE;
		// Both animators get the same transition time, so legs and arms change state together.
		legsAnimator.CrossFade("LegsIdle", crossPhade);
		armsAnimator.CrossFade("ArmsIdle", crossPhade);
		legsAnimator.speed = 1f;
		armsAnimator.speed = 1f;
	}

	private void walkInit(float crossPhade, float walkSpeed)
	{
		activityMode = ActivityMode.WALK;
		legsAnimator.CrossFade("LegsWalk", crossPhade);
		armsAnimator.CrossFade("ArmsIdle", crossPhade);
		legsAnimator.speed = walkSpeed;
		armsAnimator.speed = walkSpeed;
	}

	private void runInit(float crossPhade, float runSpeed)
	{
		activityMode = ActivityMode.RUN;
		legsAnimator.CrossFade("LegsRun", crossPhade);
		armsAnimator.CrossFade("ArmsIdle", crossPhade);
		legsAnimator.speed = runSpeed;
		armsAnimator.speed = runSpeed;
	}

	/// <summary>
	/// The two small-target attacks differ only in the arm state. Both set the legs stance, and
	/// their sound comes 0.5 s later through the coroutine.
	/// </summary>
	private void SmallAnimalHS1()
	{
		legsAnimator.CrossFade("LegsAttackStance", 0.3f);
		armsAnimator.CrossFade("ArmsHit5", 0.3f);
		legsAnimator.speed = 1f;
		armsAnimator.speed = 1f;
		StartCoroutine(attackSoundDelay(0.5f));
	}

	private void SmallAnimalHS2()
	{
		legsAnimator.CrossFade("LegsAttackStance", 0.3f);
		armsAnimator.CrossFade("ArmsHit6", 0.3f);
		legsAnimator.speed = 1f;
		armsAnimator.speed = 1f;
		StartCoroutine(attackSoundDelay(0.5f));
	}

	/// <summary>
	/// The large-target attacks change only the arms animator and leave the legs in their current
	/// state.
	/// </summary>
	private void BigAnimalHS1()
	{
		armsAnimator.CrossFade("ArmsHit1", 0.3f);
		legsAnimator.speed = 1f;
		armsAnimator.speed = 1f;
		StartCoroutine(attackSoundDelay(0.5f));
	}

	private void BigAnimalHS2()
	{
		armsAnimator.CrossFade("ArmsHit2", 0.3f);
		legsAnimator.speed = 1f;
		armsAnimator.speed = 1f;
		StartCoroutine(attackSoundDelay(0.5f));
	}

	/// <summary>
	/// PiKan and Cha start no attack sound, unlike the other four attacks.
	/// </summary>
	private void PiKan()
	{
		armsAnimator.CrossFade("ArmsHit3", 0.3f);
		legsAnimator.speed = 1f;
		armsAnimator.speed = 1f;
	}

	private void Cha()
	{
		armsAnimator.CrossFade("ArmsHit4", 0.3f);
		legsAnimator.speed = 1f;
		armsAnimator.speed = 1f;
	}

	/// <summary>
	/// Runs as a coroutine on this component, so the delayed sound is dropped if the object is
	/// destroyed or deactivated first.
	/// </summary>
	private IEnumerator attackSoundDelay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		animAudio.processAttackSounds();
	}

	private void SetClawActive(bool active)
	{
		leftClaw1.SetPiercingActive(active);
		leftClaw2.SetPiercingActive(active);
		rightClaw1.SetPiercingActive(active);
		rightClaw2.SetPiercingActive(active);
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 3f;
	}

	protected override float heightConsideredOffGround()
	{
		// Scales with the props scale: for example, a scale of 1.5 gives 12.
		return 8f * getPropsOverride().getScale();
	}

	private void setLimbsSpeed(float speed)
	{
		legsAnimator.speed = speed;
		armsAnimator.speed = speed;
	}

	/// <summary>
	/// Each change passes the new shared count to AngryJoeAudio.updatePeriodTimes.
	/// </summary>
	public override void increaseAliveCount()
	{
		aliveCount++;
		AngryJoeAudio.updatePeriodTimes(aliveCount);
	}

	public override void decreaseAliveCount()
	{
		aliveCount--;
		AngryJoeAudio.updatePeriodTimes(aliveCount);
	}

	protected override IJointStrengthControl getJointStrengthControl()
	{
		return jointStrengthControl;
	}

	public override float getPrice()
	{
		return 75f;
	}

	public override int getPrefabIndex()
	{
		return 179;
	}

	/// <summary>
	/// Returns the world y of the enemy's highest point, or 0 with no enemy, which the fight code
	/// classifies as set 0.
	/// </summary>
	private float enemyHeight()
	{
		if (enemySearcher.getClosestEnemy() != null)
		{
			return enemySearcher.getClosestEnemy().getHighestPoint().y;
		}
		return 0f;
	}

	/// <summary>
	/// Builds a new list on each call in the order leftClaw1, leftClaw2, rightClaw1, rightClaw2; it
	/// is empty when no claw is piercing.
	/// </summary>
	private List<ClawHook2> isClawEnemy()
	{
		List<ClawHook2> list = new List<ClawHook2>();
		if (leftClaw1.isPiercing())
		{
			list.Add(leftClaw1);
		}
		if (leftClaw2.isPiercing())
		{
			list.Add(leftClaw2);
		}
		if (rightClaw1.isPiercing())
		{
			list.Add(rightClaw1);
		}
		if (rightClaw2.isPiercing())
		{
			list.Add(rightClaw2);
		}
		return list;
	}

	/// <summary>
	/// Plays an attack by its number from 1 to 4; any other value does nothing.
	/// </summary>
	public void Debug(int action)
	{
		switch (action)
		{
		case 1:
			SmallAnimalHS1();
			break;
		case 2:
			SmallAnimalHS2();
			break;
		case 3:
			PiKan();
			break;
		case 4:
			Cha();
			break;
		}
	}
}
