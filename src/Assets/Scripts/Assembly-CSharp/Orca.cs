/*
 * Drives an orca swimmer, with movement tuning for idle, slow and fast swimming and a fight state
 * machine held in subState. While an enemy exists it chases the closest damage point. Up close it
 * either bites, pulling the head toward the target, or swings its tail, whose damage and sounds
 * two timed coroutines switch on and off. Once the jaw hook pierces, the fight moves to a shake or
 * to a hold-and-twist that ends in direct damage. Bite and swing cooldowns are absolute level
 * times, compared each call with Time.timeSinceLevelLoad.
 */
using System.Collections;
using UnityEngine;

public class Orca : Aquatic
{
	public Animator bodyAnimator;

	public Animator headAnimator;

	public Rigidbody headRigidBody;

	public ClawHook jawBite;

	public Transform pullPos1;

	public Transform pullPos2;

	public Transform pullRef;

	public DamageInflicter inflicter1;

	public DamageInflicter inflicter2;

	public DamageInflicter inflicter3;

	public DamageInflicter inflicter4;

	public DamageInflicter inflicter5;

	public DamageInflicter inflicter6;

	public DamageInflicter inflicter7;

	public DamageInflicter inflicter8;

	public DamageInflicter inflicter9;

	public DamageInflicter inflicter10;

	public DamageInflicter inflicter11;

	public GameObject soundTrigger1;

	public GameObject soundTrigger2;

	public GameObject soundTrigger3;

	public GameObject soundTrigger4;

	public GameObject soundTrigger5;

	public OrcaJointStrengthControl jointStrengthControl;

	/// <summary>
	/// Distance from the main body to the closest damage point, refreshed on each fight call; under
	/// 5 allows a bite or a swing.
	/// </summary>
	private float distanceToEnemy;

	/// <summary>
	/// Level time after which a new bite may start: 2–3 s ahead after a bite, 1–1.5 s ahead after a
	/// hold or shake ends.
	/// </summary>
	private float nextTimeCanBite;

	/// <summary>
	/// Level time after which a tail swing may start, set 6–10 s ahead on each swing.
	/// </summary>
	private float nextTimeCanSwing;

	/// <summary>
	/// Seconds spent in the current timed substate (2, 3 or 1004); zeroed on entry to each.
	/// </summary>
	private float timeInState;

	/// <summary>
	/// Value from Util.negOrPos that scales the 200000 yaw torque of a swing or a hold, picking the
	/// turn side.
	/// </summary>
	private float dir;

	protected override void extraStartProcessing()
	{
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		balancing(5000f, 5000f, 2f, 5f);
		// With the AI off, idling only balances and applies no run forces.
		if (isAIOn)
		{
			applyRunForces(2000f, 2000f, 3f);
		}
	}

	protected override void processWalking()
	{
		balancing(0f, 5000f, 0f, 5f);
		direction(8000f, 2.5f, 1000f, 2.5f);
		applyRunForces(4000f, 4000f, 5f);
	}

	protected override void processRunning()
	{
		balancing(0f, 8000f, 0f, 10f);
		direction(15000f, 4f, 10000f, 3f);
		applyRunForces(10000f, 10000f, 10f);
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
		if (!bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("SwimSlow"))
		{
			bodyAnimator.Play("SwimSlow");
		}
	}

	public void swimFast()
	{
		activityMode = ActivityMode.RUN;
		if (!bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Swim"))
		{
			bodyAnimator.Play("Swim");
		}
	}

	public void attack()
	{
		activityMode = ActivityMode.ATTACK;
	}

	protected override void processFightState()
	{
		if (enemySearcher.getClosestEnemy() != null)
		{
			motionTarget.position = enemySearcher.getClosestDamagePointPosition();
			distanceToEnemy = Vector3.Distance(mainRigidBody.position, enemySearcher.getClosestDamagePointPosition());
			jointStrengthControl.tailSwimJointStrength();
			// Substate 1 chases at speed. Within 5 units it bites if the bite cooldown has passed.
			// Otherwise it swings the tail if the swing cooldown has passed, and if neither has
			// passed it keeps chasing.
			if (subState == 1)
			{
				swimFast();
				if (distanceToEnemy < 5f)
				{
					if (!(Time.timeSinceLevelLoad > nextTimeCanBite))
					{
						if (Time.timeSinceLevelLoad > nextTimeCanSwing)
						{
							nextTimeCanSwing = Time.timeSinceLevelLoad + Util.rand(6f, 10f);
							bodyAnimator.CrossFade("Idle", 0.2f);
							dir = Util.negOrPos();
							// Pending tail coroutines are cancelled so an earlier activate or
							// deactivate cannot fire during this swing. With waits of 0.3 and 1.5
							// s, the tail deals damage from 0.3 s to 1.5 s, half a second past the
							// 1 s that substate 3 lasts.
							StopAllCoroutines();
							StartCoroutine(activateTail(0.3f));
							StartCoroutine(deactivateTail(1.5f));
							timeInState = 0f;
							subState = 3;
						}
					}
					else
					{
						nextTimeCanBite = Time.timeSinceLevelLoad + Util.rand(2f, 3f);
						headAnimator.CrossFade("HeadBite", 0.1f);
						timeInState = 0f;
						subState = 2;
					}
				}
			}
			else if (subState == 2)
			{
				attack();
				// Pulls the head along the unit vector from pullRef to the target with force
				// 20000. The force is applied at the midpoint of the two pull points and lasts 0.5
				// s.
				headRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - pullRef.position) * 20000f, (pullPos1.position + pullPos2.position) / 2f);
				timeInState += Time.deltaTime;
				if (timeInState > 0.5f)
				{
					subState = 1;
				}
			}
			else if (subState == 3)
			{
				attack();
				direction(15000f, 5f, 6000f, 5f);
				applyRunForces(30000f, 30000f, 15f);
				jointStrengthControl.tailNormalJointStrength();
				// Yaw torque toward the random side turns the body so the tail sweeps; the stiffer
				// normal tail drive is used here.
				mainRigidBody.AddRelativeTorque(new Vector3(0f, dir * 200000f, 0f));
				timeInState += Time.deltaTime;
				if (timeInState > 1f)
				{
					subState = 1;
				}
			}
			// Checked after the normal substates in the same call: any substate below 1000 with
			// the jaw piercing moves to a shake (1001) when Util.rand(0, 1) is below 0.6,
			// otherwise to a hold (1003).
			if (subState < 1000 && jawBite.isPiercing())
			{
				subState = ((Util.rand(0f, 1f) < 0.6f) ? 1001 : 1003);
			}
			if (subState == 1001)
			{
				headAnimator.CrossFade("HeadShake", 0.2f);
				bodyAnimator.CrossFade("Shake", 0.2f);
				// 1002 keeps shaking until the jaw lets go, which the final else branch handles.
				subState = 1002;
			}
			else if (subState != 1002)
			{
				if (subState == 1003)
				{
					headAnimator.CrossFade("HeadBiting", 0.2f);
					bodyAnimator.CrossFade("Idle", 0.2f);
					dir = Util.negOrPos();
					timeInState = 0f;
					subState = 1004;
				}
				else if (subState == 1004)
				{
					attack();
					jointStrengthControl.tailNormalJointStrength();
					timeInState += Time.deltaTime;
					// The body starts twisting after 0.5 s of holding. At 1.1 s the pierced target
					// takes 200 direct damage and the jaw releases. If the jaw lets go earlier,
					// the hold ends without that damage.
					if (timeInState > 0.5f)
					{
						mainRigidBody.AddRelativeTorque(new Vector3(0f, dir * 200000f, 0f));
					}
					if (timeInState > 1.1f)
					{
						jawBite.getPiercedDamageTaker().dealDirectDamage(200f, headRigidBody, this);
						jawBite.stopPiercing();
						nextTimeCanBite = Time.timeSinceLevelLoad + Util.rand(1f, 1.5f);
						subState = 1;
					}
					if (!jawBite.isPiercing())
					{
						nextTimeCanBite = Time.timeSinceLevelLoad + Util.rand(1f, 1.5f);
						subState = 1;
					}
				}
			}
			else
			{
				// Substate 1002: when the jaw stops piercing, set a 1–1.5 s bite cooldown and
				// resume the chase.
				attack();
				if (!jawBite.isPiercing())
				{
					nextTimeCanBite = Time.timeSinceLevelLoad + Util.rand(1f, 1.5f);
					subState = 1;
				}
			}
		}
		else
		{
			// No enemy: reset to the chase substate, return to the default idle mode and relax the
			// tail and head.
			subState = 1;
			mode = defaultIdleState;
			jointStrengthControl.tailNormalJointStrength();
			headAnimator.Play("HeadIdle");
		}
	}

	/// <summary>
	/// After waitTime, all eleven tail inflicters get 10 times the props damage multiplier (a
	/// multiplier of 1.5 gives each 15), and the five sound triggers turn on. deactivateTail later
	/// zeroes the inflicters and turns the triggers off.
	/// </summary>
	private IEnumerator activateTail(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		inflicter1.damageMultiplier = 10f * getPropsOverride().getDamageMultiplier();
		inflicter2.damageMultiplier = 10f * getPropsOverride().getDamageMultiplier();
		inflicter3.damageMultiplier = 10f * getPropsOverride().getDamageMultiplier();
		inflicter4.damageMultiplier = 10f * getPropsOverride().getDamageMultiplier();
		inflicter5.damageMultiplier = 10f * getPropsOverride().getDamageMultiplier();
		inflicter6.damageMultiplier = 10f * getPropsOverride().getDamageMultiplier();
		inflicter7.damageMultiplier = 10f * getPropsOverride().getDamageMultiplier();
		inflicter8.damageMultiplier = 10f * getPropsOverride().getDamageMultiplier();
		inflicter9.damageMultiplier = 10f * getPropsOverride().getDamageMultiplier();
		inflicter10.damageMultiplier = 10f * getPropsOverride().getDamageMultiplier();
		inflicter11.damageMultiplier = 10f * getPropsOverride().getDamageMultiplier();
		soundTrigger1.SetActive(value: true);
		soundTrigger2.SetActive(value: true);
		soundTrigger3.SetActive(value: true);
		soundTrigger4.SetActive(value: true);
		soundTrigger5.SetActive(value: true);
	}

	private IEnumerator deactivateTail(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		inflicter1.damageMultiplier = 0f;
		inflicter2.damageMultiplier = 0f;
		inflicter3.damageMultiplier = 0f;
		inflicter4.damageMultiplier = 0f;
		inflicter5.damageMultiplier = 0f;
		inflicter6.damageMultiplier = 0f;
		inflicter7.damageMultiplier = 0f;
		inflicter8.damageMultiplier = 0f;
		inflicter9.damageMultiplier = 0f;
		inflicter10.damageMultiplier = 0f;
		inflicter11.damageMultiplier = 0f;
		soundTrigger1.SetActive(value: false);
		soundTrigger2.SetActive(value: false);
		soundTrigger3.SetActive(value: false);
		soundTrigger4.SetActive(value: false);
		soundTrigger5.SetActive(value: false);
	}

	/// <summary>
	/// Fixed values returned to the base class: horizontal wonder range 7–14, vertical 0–8, time
	/// till next wonder 3–6, minimum distance to ground 6.
	/// </summary>
	public override float minWonderHozDistance()
	{
		return 7f;
	}

	public override float maxWonderHozDistance()
	{
		return 14f;
	}

	public override float minWonderVerDistance()
	{
		return 0f;
	}

	public override float maxWonderVerDistance()
	{
		return 8f;
	}

	public override float minDistanceToGround()
	{
		return 6f;
	}

	public override float escapeFromGroundMinDistance()
	{
		return 5f;
	}

	public override float escapeFromGroundMaxDistance()
	{
		return 8f;
	}

	public override float minTimeTillNextWonder()
	{
		return 3f;
	}

	public override float maxTimeTillNextWonder()
	{
		return 6f;
	}

	public override float targetReachedDistance()
	{
		return 2f;
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 1.5f;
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
		return 120f;
	}

	public override int getPrefabIndex()
	{
		return 148;
	}
}
