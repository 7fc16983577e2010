/*
 * Drives a shark built on the Aquatic base class. Per-mode process methods apply balancing,
 * steering and propulsion forces with tuned magnitudes, and idle, swim, swimFast and attack switch
 * activityMode and the body animation. processFightState runs a sub-state machine each call. It
 * chases the nearest damage point, then bites and drags the head toward the target for half a
 * second. Once the jaw pierces, it picks either a shake (1001–1002) or a roll (1003–1004) until
 * the jaw lets go. Joint strength presets are switched per sub-state through
 * GreatWhiteSharkJointStrengthControl.
 */
using UnityEngine.AI;
using UnityEngine;

public class GreatWhiteShark : Aquatic
{
    public Animator bodyAnimator;
    public Animator headAnimator;
    public Rigidbody headRigidBody;
    public ClawHook jawBite;
    public Transform pullPos1;
    public Transform pullPos2;
    public Transform pullRef;
    public GreatWhiteSharkJointStrengthControl jointStrengthControl;
    /// <summary>
    /// Distance from the enemy searcher to the closest damage point, refreshed each fight call.
    /// </summary>
    private float distanceToEnemy;
    /// <summary>
    /// Time.timeSinceLevelLoad before which no new bite may start.
    /// </summary>
    private float nextTimeCanBite;
    /// <summary>
    /// Seconds spent in sub-state 2, reset when a bite starts.
    /// </summary>
    private float timeInState;
    /// <summary>
    /// Value from Util.negOrPos that multiplies the roll torque; it is set once in 1003 so one roll
    /// keeps a single direction.
    /// </summary>
    private float dir;

    protected override void extraStartProcessing()
    {
        // Raises Unity's per-body angular speed cap, which defaults to 7 rad/s, for the main body.
        mainRigidBody.maxAngularVelocity = 15;
    }

    protected override void extraFixedUpdateProcessing()
    {

    }

	protected override void processIdling()
	{
		balancing(2000, 2000, 1.0F, 5f);

        // Propulsion while idle is applied only when the AI is on; balancing always runs.
        if (isAIOn)
        {
            applyRunForces(1200, 1200, 2f);
        }
	}

    protected override void processWalking()
    {
        balancing(0, 2000, 0.0F, 5f);
        direction(4000, 2f, 500, 2f);
        applyRunForces(2000, 2000, 4f);
    }

    protected override void processRunning()
    {
        balancing(00, 4000, 0.0F, 10f);
        direction(8000,4f, 4000, 2.5F);
        applyRunForces(6000, 6000, 10.5f);
    }

  	protected override void processAttacking()
    {
    	
    }

	public override void idle()
	{
		activityMode = ActivityMode.IDLE;
		// Checks layer 0's current state so Play is not reissued while the clip is already
		// running.
		if (!bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
		{
			bodyAnimator.Play("Idle");
		}
	}

    public override void swim()
    {
        activityMode = ActivityMode.WALK;
        if (!bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("SwimSlow"))
        {
            bodyAnimator.Play("SwimSlow");
        }
    }

	public void swimFast()
    {
        activityMode = ActivityMode.RUN;
        if (!bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("SwimFast"))
        {
            bodyAnimator.Play("SwimFast");
        }
    }

    public void attack()
    {
        activityMode = ActivityMode.ATTACK;
    }

    /// <summary>
    /// Sub-states below 1000 are chase (1) and bite-pull (2); 1001–1004 run only while the jaw is
    /// holding on.
    /// </summary>
    protected override void processFightState()
    {
        // With no enemy, the else branch resets the machine and leaves combat.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            // Measured from the searcher's transform, not from the shark's main body.
            distanceToEnemy = Vector3.Distance(enemySearcher.transform.position, enemySearcher.getClosestDamagePointPosition());
            if (subState == 1)
            {
                swimFast();
                jointStrengthControl.tailSwimJointStrength();
                // Example: at 2.0 units with the cooldown expired, the head bite starts and the
                // next bite waits 0.9–1.2 s.
                if (distanceToEnemy < 2.5 && Time.timeSinceLevelLoad > nextTimeCanBite)
                {
                    nextTimeCanBite = Time.timeSinceLevelLoad + Util.rand(0.9f, 1.2f);
                    headAnimator.CrossFade("HeadBite", 0.1F);
                    timeInState = 0;
                    subState = 2;
                }
            }
            else if (subState == 2)
            {
                attack();
                jointStrengthControl.tailSwimNeckBiteJointStrength();
                // This local Vector3 shadows the float field dir; the field is untouched here.
                Vector3 dir = Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - pullRef.position);
                // Pulls the head with 8000 units of force, applied midway between pullPos1 and
                // pullPos2, along the line from pullRef to the target.
                headRigidBody.AddForceAtPosition(dir * 8000f, (pullPos1.position + pullPos2.position) / 2.0f);
                timeInState += Time.deltaTime;
                // After 0.5 s of pulling, it returns to chasing whether or not the bite landed.
                if (timeInState > 0.5F)
                {
                    subState = 1;
                }
            }

            // This chain runs after the one above in the same call, so a pierce detected in
            // sub-state 1 or 2 takes over immediately; 66% of pierces lead to a shake and the rest
            // to a roll.
            if (subState < 1000 && jawBite.isPiercing())
            {
                if (Util.rand(0f, 1f) < 0.66F)
                {
                    subState = 1001;
                }           
                else
                {           
                    subState = 1003;
                }          
            }
            else if (subState == 1001)
            {
                // 1001 and 1003 each last one call; they start the crossfades once and then hand
                // off to their holding state.
                headAnimator.CrossFade("HeadShake", 0.2F);
                bodyAnimator.CrossFade("Shake", 0.2F);
                subState = 1002;
            }
            else if (subState == 1002)
            {
                attack();
                jointStrengthControl.shakeJointStrength();
                // When the jaw releases, a 1–1.3 s cooldown is set and the shark goes back to
                // chasing.
                if (!jawBite.isPiercing())
                {
                    nextTimeCanBite = Time.timeSinceLevelLoad + Util.rand(1f, 1.3f);
                    subState = 1;
                }
            }
            else if (subState == 1003)
            {
                headAnimator.CrossFade("HeadShake", 0.2F);
                bodyAnimator.CrossFade("Idle", 0.2F);
                dir = Util.negOrPos();
                subState = 1004;
            }
            else if (subState == 1004)
            {
                attack();
                // Rolls the main body about its local z axis with a torque of 30000 times dir.
                mainRigidBody.AddRelativeTorque(new Vector3(0, 0, dir * 30000f));
                if (!jawBite.isPiercing())
                {
                    nextTimeCanBite = Time.timeSinceLevelLoad + Util.rand(1f, 1.3f);
                    subState = 1;
                }
            }
        }
        else
        {
            // Resetting to 1 makes the next fight start with a chase; joints and head animation
            // return to their non-combat settings.
            subState = 1;
            mode = defaultIdleState;
            jointStrengthControl.restoreLimbsStrength();
            headAnimator.Play("HeadIdle");
        }
    }

    //Parameters

    public override float minWonderHozDistance()
    {
        return 3.0f;
    }

    public override float maxWonderHozDistance()
    {
        return 9.0f;
    }

    public override float minWonderVerDistance()
    {
        return 0.0f;
    }

    public override float maxWonderVerDistance()
    {
        return 2.0f;
    }

    public override float minDistanceToGround()
    {
        return 5.0f;
    }

    public override float escapeFromGroundMinDistance()
    {
        return 4.0f;
    }

    public override float escapeFromGroundMaxDistance()
    {
        return 6.0f;
    }

    public override float minTimeTillNextWonder()
    {
        return 2.5f;
    }

    public override float maxTimeTillNextWonder()
    {
        return 4.0f;
    }

    public override float targetReachedDistance()
    {
        return 1.0f;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1.0f;
    }

    protected override float heightConsideredOffGround()
    {
        return 10000;
    }


    //General information
    public override void increaseAliveCount()
    {

    }

    public override void decreaseAliveCount()
    {

    }

    public override float getPrice()
    {
        return 85.0f;
    }

    public override int getPrefabIndex()
    {
        // The enum value doubles as this animal's prefab index in WildAnimalManager.
        return (int)WildAnimalManager.Animal.GREAT_WHITE_SHARK;
    }
}
