/*
 * Drives a small piranha swimmer. Walking and running share one movement tuning, and the fight is
 * a three-step loop held in subState. The fish chases the closest damage point until its jaw hook
 * pierces, plays the attack while attached, then swims away briefly before chasing again. The jaw
 * bite animation keeps playing for as long as an enemy exists.
 */
using UnityEngine;

public class Piranha : Aquatic
{
	public Animator bodyAnimator;

	public Animator jawAnimator;

	public ClawHook jawBite;

	/// <summary>
	/// Seconds left in the current retreat: set to 0.7–1 s when the jaw lets go, counted down in
	/// substate 3.
	/// </summary>
	private float timeRetreating;

	protected override void extraStartProcessing()
	{
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		balancing(10f, 5f, 2f, 5f);
	}

	protected override void processWalking()
	{
		// There is no separate slow swim; walking uses the same forces as running.
		processRunning();
	}

	protected override void processRunning()
	{
		balancing(0f, 5f, 0f, 5f);
		direction(60f, 6f);
		applyRunForces(120f, 120f, 12f);
	}

	protected override void processAttacking()
	{
	}

	public override void idle()
	{
		activityMode = ActivityMode.IDLE;
		if (!bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
		{
			bodyAnimator.Play("Idle");
		}
	}

	public override void swim()
	{
		activityMode = ActivityMode.WALK;
		if (!bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Swim"))
		{
			bodyAnimator.Play("Swim");
		}
	}

	public void attack()
	{
		activityMode = ActivityMode.ATTACK;
		if (!bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
		{
			bodyAnimator.Play("Attack");
		}
	}

	protected override void processFightState()
	{
		if (enemySearcher.getClosestEnemy() != null)
		{
			if (!jawAnimator.GetCurrentAnimatorStateInfo(0).IsName("JawBite"))
			{
				jawAnimator.Play("JawBite");
			}
			if (subState == 1)
			{
				motionTarget.position = enemySearcher.getClosestDamagePointPosition();
				swim();
				// Substate 1 keeps steering toward the target and moves on only once the jaw hook
				// reports piercing.
				if (jawBite.isPiercing())
				{
					subState = 2;
				}
			}
			else if (subState == 2)
			{
				attack();
				if (!jawBite.isPiercing())
				{
					timeRetreating = Util.rand(0.7f, 1f);
					subState = 3;
				}
			}
			else if (subState == 3)
			{
				swim();
				// The retreat target lies one unit from the body, directly away from the enemy,
				// because the normalized difference has length 1. Below 2 units above ground, a
				// downward target is flattened to the current height so the fish does not dive
				// toward the floor.
				motionTarget.position = mainRigidBody.position + Vector3.Normalize(mainRigidBody.position - enemySearcher.getClosestDamagePointPosition());
				if (distanceToGround < minDistanceToGround() && motionTarget.position.y < mainRigidBody.position.y)
				{
					motionTarget.position = new Vector3(motionTarget.position.x, mainRigidBody.position.y, motionTarget.position.z);
				}
				timeRetreating -= Time.deltaTime;
				if (timeRetreating < 0f)
				{
					subState = 1;
				}
			}
			return;
		}
		// No enemy: reset to substate 1, fall back to the default idle mode and stop the jaw bite
		// loop.
		subState = 1;
		mode = defaultIdleState;
		jawAnimator.Play("JawIdle");
	}

	/// <summary>
	/// Fixed values returned to the base class: horizontal wonder range 1–6, vertical 0–1, time
	/// till next wonder 1–3, target reached within 1.
	/// </summary>
	public override float minWonderHozDistance()
	{
		return 1f;
	}

	public override float maxWonderHozDistance()
	{
		return 6f;
	}

	public override float minWonderVerDistance()
	{
		return 0f;
	}

	public override float maxWonderVerDistance()
	{
		return 1f;
	}

	public override float minDistanceToGround()
	{
		return 2f;
	}

	public override float escapeFromGroundMinDistance()
	{
		return 3f;
	}

	public override float escapeFromGroundMaxDistance()
	{
		return 5f;
	}

	public override float minTimeTillNextWonder()
	{
		return 1f;
	}

	public override float maxTimeTillNextWonder()
	{
		return 3f;
	}

	public override float targetReachedDistance()
	{
		return 1f;
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 0.3f;
	}

	protected override float heightConsideredOffGround()
	{
		return 10000f;
	}

	public override void increaseAliveCount()
	{
	}

	public override void decreaseAliveCount()
	{
	}

	public override float getPrice()
	{
		return 12f;
	}

	public override int getPrefabIndex()
	{
		return 147;
	}
}
