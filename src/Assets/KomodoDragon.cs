/*
 * Drives one Komodo dragon through two layers. The activity routines (idling, walking, running)
 * keep the body balanced and steered. The AI-state routines (idle, enemy search, fight, forced
 * run, forced walk) step through numbered subState values. Every AI routine shares the subState
 * and mode fields and sets subState back to 1 before changing mode, so the next routine starts at
 * its init step. idleInit, walkInit and runInit switch activityMode and crossfade the leg and arm
 * animators together.
 */
using System;
using static SharedSwitches;
using static Util;
using UnityEngine;

public class KomodoDragon : Dinosaur
{
	public KomodoDragonJointStrengthControl jointStrengthControl;

	/// <summary>
	/// Receives the side-to-side shaking torque while the jaw holds (subState 1000); distance
	/// checks use the inherited backSpineRigidBody instead.
	/// </summary>
	public Rigidbody actualBackSpineRigidbody;

	public AudioClip sound1;

	public AudioClip sound2;

	public AudioClip sound3;

	/// <summary>
	/// The bite lunge force is applied at the midpoint of pullPos1 and pullPos2.
	/// </summary>
	public Transform pullPos1;

	public Transform pullPos2;

	/// <summary>
	/// Its isPiercing result starts and ends the jaw hold in processFightState.
	/// </summary>
	public ClawHook jawBite;


	/// <summary>
	/// Static, so it is shared by every KomodoDragon instance rather than kept per animal.
	/// </summary>
	private static int aliveCount;

	/// <summary>
	/// Absolute time in Time.timeSinceLevelLoad seconds after which the idle and search states pick
	/// a new head animation.
	/// </summary>
	private float timeTillNextHeadMovement;

	private float timeTillNextSearchMove;

	/// <summary>
	/// Seconds spent in the current walk step; reset to 0 when a walk step starts and used as a
	/// give-up timer.
	/// </summary>
	private float timeWalking;

	/// <summary>
	/// Absolute time before which no new bite starts; each bite sets it 0.8 to 1 s ahead.
	/// </summary>
	private float timeTillNextAttack;

	private float timeInState;

	/// <summary>
	/// Seconds spent within 6 units of a forced-walk target on the same floor; it is not reset when
	/// the animal leaves that range.
	/// </summary>
	private float timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
    }

    protected override void extraFixedUpdateProcessing()
    {
    }


    /// <summary>
    /// Balancing is applied only while both stability checks pass, but checkBalance runs on every
    /// call, with the same thresholds as walking and running.
    /// </summary>
    protected override void processIdling()
    {
		if (isSidewaysDirectionStable(0.3f) &&
			isFrontDirectionStable(0.5f))
		{
			balancing(50, 50, 5, 5);
		}

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 300f, 5f);
    }


    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(50, 50, 5, 5);
            direction(100f, 3f);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 300f, 5f);
    }


    /// <summary>
    /// Stiffer balancing and steering than walking, plus run forces, all skipped while the body is
    /// unstable.
    /// </summary>
    protected override void processRunning()
    {
		if (isSidewaysDirectionStable(0.3f) &&
			isFrontDirectionStable(0.5f))
		{
			balancing(100, 100, 7, 7);
			direction(300, 6f);
			applyRunForces(200,100,6);
		}

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 300f, 5f);
    }


    protected override void processAttacking()
    {
    }

    /// <summary>
    /// subState 1 runs the init once and moves to the waiting step 2. A found enemy switches to
    /// FIGHT with subState reset to 1, so the fight begins with runInit.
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
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);

            // With int arguments Random.Range excludes the upper bound, so headMotion is 0 to 4
            // and each of the five head clips is equally likely.
            int headMotion = UnityEngine.Random.Range(0,5);
            if (headMotion == 0) {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            } else if (headMotion == 1) {
                headAnimator.CrossFade("HeadRight", 0.5f);
            } else if (headMotion == 2) {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            } else if (headMotion == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            } else if (headMotion == 4) {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
		}   
    }

    /// <summary>
    /// Cycles 1 (stand) to 4 (pause) to 2 (pick target) to 3 (walk) and back to 4. The enemy check
    /// runs after the step logic, so a found enemy overrides whatever step was just set.
    /// </summary>
    protected override void processEnemySearchState()
    {
		if (subState == 1)
		{
			idleInit(0.5f);
			timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.0f, 3.0f);
			subState = 4;
		}
		else if (subState == 2)
		{
			// The target lies 4 to 6 units along the flattened right axis and 4 to 6 along the
			// flattened forward axis, each scaled by negOrPos(). The y parts are dropped without
			// renormalising, so the offsets shrink when the body is pitched or rolled.
			motionTarget.position = backSpineRigidBody.position 
                + new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(4.0f, 6.0f) * negOrPos()
                + new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(4.0f, 6.0f) * negOrPos();

			walkInit(0.5f, 2f);
			timeWalking = 0;
			subState = 3;
		}
		else if (subState == 3)
		{
			float distance = getDistance2D(backSpineRigidBody.position, motionTarget.position);
			timeWalking += Time.deltaTime;
			// The walk ends on arrival within 1 unit in 2D or after 10 s, so an unreachable target
			// cannot stall the search; a 4 to 7 s pause follows.
			if (distance < 1.0f
				|| timeWalking > 10.0f)
			{
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(4.0f, 7.0f);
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
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);

			int headMotion = UnityEngine.Random.Range(0, 5);
			if (headMotion == 0) {
				headAnimator.CrossFade("HeadLeft", 0.5f);
			} else if (headMotion == 1) {
				headAnimator.CrossFade("HeadRight", 0.5f);
			} else if (headMotion == 2) {
				headAnimator.CrossFade("HeadIdle", 0.5f);
			} else if (headMotion == 3) {
				headAnimator.CrossFade("HeadLeft2", 0.5f);
			} else if (headMotion == 4) {
				headAnimator.CrossFade("HeadRight2", 0.5f);
			}
		}    
    }

    /// <summary>
    /// Re-aims motionTarget at the closest enemy damage point every frame. Step 2 waits for range
    /// under 3 units and an expired cooldown, then step 3 lunges for 0.6 s and returns to 1, which
    /// re-runs runInit. Whenever the jaw hook pierces outside the hold, the dragon stops, plays
    /// HeadBiting and stays in step 1000 until the hook lets go.
    /// </summary>
    protected override void processFightState()
    {
    	if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.position = enemySearcher.getClosestDamagePointPosition();
			float dist = getDistance2D(backSpineRigidBody.position, motionTarget.position);

			if (subState == 1)
			{
				runInit(0.5f, 6);
				headAnimator.CrossFade("HeadIdle", 0.3f);
				subState = 2;
			}
			else if (subState == 2)
			{
				if (dist < 3.0f	&& Time.timeSinceLevelLoad > timeTillNextAttack)
				{
					timeTillNextAttack = Time.timeSinceLevelLoad + rand(0.8f, 1f);
					playOneOfThreeSounds(sound1, sound2, sound3, headRigidBody.position, 0.2f, 0.8f, "KomodoDragon", 0.15f);
					
					headAnimator.Play("HeadBite");
					timeInState = 0;
					subState = 3;
				}
			}
			else if (subState == 3)
			{

				timeInState += Time.deltaTime;
				// The head is pulled toward the target only during the first 0.3 s of the lunge;
				// at 0.45 s no force is added, but the step still waits until past 0.6 s.
				if (timeInState < 0.3f)
				{
					headRigidBody.AddForceAtPosition((motionTarget.position - headRigidBody.position).normalized * 500f, (pullPos1.position + pullPos2.position)/2);
				}

				if (timeInState > 0.6f)
				{
					subState = 1;
				}
			}


			if (subState < 1000)
			{
				if (jawBite.isPiercing())
				{
					idleInit(0.5f);
					headAnimator.Play("HeadBiting");
					timeInState = 0f;
					subState = 1000;
				}
			}
			else if (subState == 1000)
			{
				timeInState += Time.deltaTime;
				// Shakes once a second. At timeInState 1.2 the fraction is 0.2, giving positive
				// torque; at 1.6 it is 0.6, giving negative torque; at 1.4 it is 0.4, giving none.
				if (timeInState % 1f > 0 && timeInState % 1f < 0.3f)
				{
					actualBackSpineRigidbody.AddRelativeTorque(0, 500000f, 0);
				}
				if (timeInState % 1f > 0.5f && timeInState % 1f < 0.8f)
				{
					actualBackSpineRigidbody.AddRelativeTorque(0, -500000f, 0);
				}

				if (!jawBite.isPiercing())
				{
					subState = 1;
				}
			}
		}
		else
		{
			subState = 1;
			mode = defaultIdleState;
		}    
    }

    /// <summary>
    /// Runs until within 5 units on the same floor, then walks. It finishes within 1 unit on the
    /// same floor or after 5 s of walking; at 4 units on another floor it keeps running.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
		if (subState == 1)
		{
			headAnimator.CrossFade("HeadIdle", 0.3f);
			runInit(0.5f, 6);
			subState = 2;
		}
		else if (subState == 2)
		{
			if (getDistance2D(backSpineRigidBody.position, motionTarget.position) < 5.0f  && sameFloor(motionTarget.position))
			{
				walkInit(0.5f, 2f);
				timeWalking = 0;
				subState = 3;
			}
		}
		else if (subState == 3)
		{
			float distance = getDistance2D(backSpineRigidBody.position, motionTarget.position);
			timeWalking += Time.deltaTime;
			if ((distance < 1.0f && sameFloor(motionTarget.position))
				|| timeWalking > 5.0f)
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
    }

    /// <summary>
    /// Time spent far from the target or on another floor does not count toward the 6 s give-up
    /// limit.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
		if (subState == 1)
		{
			headAnimator.CrossFade("HeadIdle", 0.3f);
			walkInit(0.5f, 2f);
			timeWalkingInVicinity = 0;
			subState = 2;
		}
		else if (subState == 2)
		{
			float distance = getDistance2D(backSpineRigidBody.position, motionTarget.position);
			
			if (distance < 1.0f && sameFloor(motionTarget.position))
			{
				subState = 1;
				mode = defaultIdleState;
			}
			else if (distance < 6.0f && sameFloor(motionTarget.position))
			{
				timeWalkingInVicinity += Time.deltaTime;
			}

			if (timeWalkingInVicinity > 6.0f)
			{
                subState = 1;
                mode = defaultIdleState;
			}
		}
    }

    /// <summary>
    /// idleInit, walkInit and runInit set activityMode and crossfade legs and arms to the same
    /// gait. Animator.speed multiplies playback, so runInit(0.5f, 6) plays the run clips six times
    /// faster.
    /// </summary>
    void idleInit(float crossPhade)
    {
		activityMode = ActivityMode.IDLE;
		legsAnimator.CrossFade("BackIdle", crossPhade);
		armsAnimator.CrossFade("FrontIdle", crossPhade);
		legsAnimator.speed = 1f;
		armsAnimator.speed = 1f;
    }

    void walkInit(float crossPhade, float walkSpeed)
    {
		activityMode = ActivityMode.WALK;
		legsAnimator.CrossFade("BackWalk", crossPhade);
		armsAnimator.CrossFade("FrontWalk", crossPhade);
		legsAnimator.speed = walkSpeed;
		armsAnimator.speed = walkSpeed;
    }

    void runInit(float crossPhade, float runSpeed)
    {
		activityMode = ActivityMode.RUN;
		legsAnimator.CrossFade("BackRun", crossPhade);
		armsAnimator.CrossFade("FrontRun", crossPhade);
		legsAnimator.speed = runSpeed;
		armsAnimator.speed = runSpeed;
    }

    /// <summary>
    /// Scales with the animal's size; a scale of 2 gives 5.
    /// </summary>
    protected override float heightConsideredOffGround()
    {
        return 2.5f * getPropsOverride().getScale();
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

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 2.5f;
    }

    public override float getPrice()
    {
        return 25;
    }
    public override int getPrefabIndex()
    {
        return 84;
    }

}
