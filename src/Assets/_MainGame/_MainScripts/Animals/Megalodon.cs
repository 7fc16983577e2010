/*
 * Gives a swimming creature built on Aquatic its per-state forces and a fight routine. The idle,
 * walk and run hooks apply balancing, steering and thrust, with gains that rise from idle to run.
 * processFightState is a five-step sub-state machine keyed on subState: 1 chooses, 2 raises the
 * spikes while spinning, 3 and 4 lunge the head and tongue, and 5 munches while the tongue hook
 * pierces. Coroutines pair each spike show with a hide and each tongue release with a pull-back.
 * Cooldowns are absolute times compared with Time.timeSinceLevelLoad.
 */
using System.Collections;
using UnityEngine;

public class Megalodon : Aquatic
{
	public Animator tailAnimator;
	public Animator frontAnimator;

	public ConfigurableJoint tongueJoint;
	public Rigidbody tongueBone;
	public Rigidbody headRigidBody;

	public Animator spike1Animator;
	public Animator spike2Animator;
	public Animator spike3Animator;
	public Animator spike4Animator;
	public Animator spike5Animator;
	public Animator spike6Animator;
	public Animator spike7Animator;
	public Animator spike8Animator;
	public Animator spike9Animator;
	public Animator spike10Animator;
	public Animator spike11Animator;
	public Animator spike12Animator;
	public Animator spike13Animator;
	public Animator spike14Animator;
	public Animator spike15Animator;
	public ClawHook spike1Bite;
	public ClawHook spike2Bite;
	public ClawHook spike3Bite;
	public ClawHook spike4Bite;
	public ClawHook spike5Bite;
	public ClawHook spike6Bite;
	public ClawHook spike7Bite;
	public ClawHook spike8Bite;
	public ClawHook spike9Bite;
	public ClawHook spike10Bite;
	public ClawHook spike11Bite;
	public ClawHook spike12Bite;
	public ClawHook spike13Bite;
	public ClawHook spike14Bite;
	public ClawHook spike15Bite;
	public ClawHook tongueBite;
	public Transform pullPos;
	public Transform pullRef;

	public MegalodonJointStrengthControl jointStrengthControl;
	
	/// <summary>
	/// Holds the last state name passed to setMouthAnim, so a repeated request does not restart the
	/// cross-fade.
	/// </summary>
	private string mouthAnim = "";

	/// <summary>
	/// Recomputed on every fight tick that finds an enemy, from the searcher's position to the
	/// closest damage point.
	/// </summary>
	private float distanceToEnemy = 0f;
	/// <summary>
	/// nextTimeCanBite and nextTimeCanSpike are absolute times; an attack is allowed only once
	/// Time.timeSinceLevelLoad passes them.
	/// </summary>
	private float nextTimeCanBite = 0f;
	private float nextTimeCanSpike = 0f;
	/// <summary>
	/// Counts down in sub-state 2 but counts up from zero in sub-states 3 and 4.
	/// </summary>
	private float timeInState = 0f;

	protected override void extraStartProcessing()
	{
		// Raises the angular velocity cap from Unity's default of 7 rad/s, so the roll torque in
		// sub-state 2 can spin the body faster.
		mainRigidBody.maxAngularVelocity = 15f;
	}


	protected override void extraFixedUpdateProcessing()
    {
    }
    
    protected override void processIdling()
	{
		balancing(12000f, 12000f, 1f, 5f);
		
		// While idling, thrust is applied only under AI control; balancing runs either way.
		if (isAIOn)
		{
			applyRunForces(5000f, 5000f, 2f);
		}
	}
	
	protected override void processWalking()
	{
		balancing(0f, 12000f, 0f, 5f);
		direction(15000f, 2f, 3000f, 2f);
		applyRunForces(10000f, 10000f, 4f);
	}
    
    protected override void processRunning()
	{
		balancing(0f, 12000f, 0f, 5f);
		// Same balancing as walking, but with stronger steering and more than twice the thrust.
		direction(50000f, 5f, 30000f, 3f);
		applyRunForces(20000f, 20000f, 8.5f);
	}
    
    protected override void processAttacking()
    {
    }
    
    public override void idle()
	{
		activityMode = ActivityMode.IDLE;
		
		// Fight sub-state 1 calls swimFast every tick, so these guards keep the tail animator from
		// being asked for a clip it is already playing.
		if (!tailAnimator.GetCurrentAnimatorStateInfo(0).IsName("TailIdle"))
		{
			tailAnimator.Play("TailIdle");
		}
	}
	
	public override void swim()
	{
		activityMode = ActivityMode.WALK;
		
		if (!tailAnimator.GetCurrentAnimatorStateInfo(0).IsName("TailSwimSlow"))
		{
			tailAnimator.Play("TailSwimSlow");
		}
	}
	
	public void swimFast()
	{
		activityMode = ActivityMode.RUN;
		
		if (!tailAnimator.GetCurrentAnimatorStateInfo(0).IsName("TailSwimFast"))
		{
			tailAnimator.Play("TailSwimFast");
		}
	}
	
	public void attack()
	{
	}
	
	/// <summary>
	/// Runs once per fight tick. With no enemy it resets to sub-state 1 and returns to
	/// defaultIdleState.
	/// </summary>
	protected override void processFightState()
	{
		if (enemySearcher.getClosestEnemy() != null)
		{
			// The motion target follows the closest damage point on every tick, so steering keeps
			// tracking a moving enemy.
			motionTarget.position = enemySearcher.getClosestDamagePointPosition();
			distanceToEnemy = Vector3.Distance(enemySearcher.transform.position, enemySearcher.getClosestDamagePointPosition());
		
			if (subState == 1)
			{
				jointStrengthControl.restoreLimbsStrength();
				
				setMouthAnim("FrontIdle", 0.3f);

				swimFast();

				// A tongue that is already piercing takes priority over starting a spike or bite
				// attack.
				if (tongueBite.isPiercing())
				{
					subState = 5;
				}
				else if (distanceToEnemy < 12f && Time.timeSinceLevelLoad > nextTimeCanSpike)
				{
					// A coin flip. On a win at t = 20, spikes are allowed again between 32 and 35,
					// and they stay out for 4 to 5 s. On a loss the next try is at t = 23.
					if (Util.rand(0f, 1f) > 0.5f)
					{
						nextTimeCanSpike = Time.timeSinceLevelLoad + Util.rand(12f, 15f);
						timeInState = Util.rand(4f, 5f);
						
						showSpikes();
						// The hide coroutine waits the same timeInState that sub-state 2 counts
						// down, so the spikes retract as the state ends.
						StartCoroutine(hideSpikes(timeInState));
						
						subState = 2;
					}
					else
					{
						nextTimeCanSpike = Time.timeSinceLevelLoad + 3f;
					}
				}
				else if (distanceToEnemy < 10f && Time.timeSinceLevelLoad > nextTimeCanBite)
				{
					nextTimeCanBite = Time.timeSinceLevelLoad + Util.rand(2f, 2.5f);

					setMouthAnim("FrontMouthOpen", 0.3f);
					
					// Reset to zero because sub-state 3 counts up to 0.3 s.
					timeInState = 0f;
					subState = 3;
				}
			}
			else if (subState == 2)
			{
				jointStrengthControl.setBodyStrongStrength();

				activityMode = ActivityMode.ATTACK;

				direction(50000f, 6f, 30000f, 4f);
				applyRunForces(20000f, 20000f, 8.5f);
				// Besides full run thrust, adds a constant roll torque about the local z axis for
				// as long as the spikes are out.
				mainRigidBody.AddRelativeTorque(new Vector3(0f, 0f, 100000f));
				
				// For example, with timeInState = 4.5 and 0.02 s steps, the count crosses zero
				// after about 225 steps and control returns to sub-state 1.
				timeInState = timeInState - Time.deltaTime;
				if (timeInState < 0f)
				{
					subState = 1;
				}
			}
			else if (subState == 3)
			{
				jointStrengthControl.setFrontWeakStrength();
				
				// Pulls the head toward the damage point with a fixed 5000 force. The direction is
				// measured from pullRef, and the force is applied at pullPos.
				headRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - pullRef.position) * 5000f, pullPos.position);
				
				timeInState += Time.deltaTime;
				// After 0.3 s of pulling, the tongue joint is loosened, and a pull-back is
				// scheduled 0.4 s later.
				if (timeInState > 0.3f)
				{
					releaseTongue();
					StartCoroutine(pullBackTongue(0.4f));
					
					timeInState = 0f;
					subState = 4;
				}
			}
			else if (subState == 4)
			{
				jointStrengthControl.setFrontWeakStrength();
				
				headRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - pullRef.position) * 5000f, pullPos.position);
				
				// The tongue bone is driven at the target only during the first 0.4 s, the same
				// span in which the coroutine keeps the joint limit loose.
				if (timeInState < 0.4f)
				{
					tongueBone.AddForce(Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - tongueBone.position) * 5000f);
				}
				
				timeInState += Time.deltaTime;
				// Gives up after 1 s. The piercing check below runs afterwards, so a hit in the
				// same tick still wins and leads to sub-state 5.
				if (timeInState > 1f)
				{
					subState = 1;
				}

				if (tongueBite.isPiercing())
				{
					subState = 5;
				}
			}
			else if (subState == 5)
			{
				jointStrengthControl.setFrontStrongStrength();

				setMouthAnim("FrontMouthMunch", 0.3f);
				
				if (!tongueBite.isPiercing())
				{
					// Once the tongue lets go, a new bite may follow after only 0.5 to 0.7 s,
					// instead of the usual 2 to 2.5 s.
					nextTimeCanBite = Time.timeSinceLevelLoad + Util.rand(0.5f, 0.7f);
					subState = 1;
				}
			}
		}
		else
		{
			subState = 1;
			mode = defaultIdleState;
			setMouthAnim("FrontIdle", 0.3f);
			jointStrengthControl.restoreLimbsStrength();
		}
	}

	/// <summary>
	/// Cross-fades the front animator only when the requested state differs from the cached one. A
	/// call on every tick therefore costs nothing once that state has been requested.
	/// </summary>
	private void setMouthAnim(string animation, float phade)
	{
		if (mouthAnim != animation)
		{
			mouthAnim = animation;
			frontAnimator.CrossFade(animation, phade);
		}
	}
	
	private void releaseTongue()
	{
		// Widens the tongue joint's linear limit to 6 so the tongue bone can stretch out.
		// pullBackTongue later restores a limit of 0.5.
		SoftJointLimit sjl = new SoftJointLimit();
		sjl.limit = 6f;
		sjl.bounciness = 0f;
		sjl.contactDistance = 0f;
		tongueJoint.linearLimit = sjl;
	}
	
	/// <summary>
	/// The public coroutine overload waits, then calls the private overload of the same name.
	/// StartCoroutine with a float argument selects this one.
	/// </summary>
	public IEnumerator pullBackTongue(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		pullBackTongue();
	}
	
	private void pullBackTongue()
	{
		SoftJointLimit sjl = new SoftJointLimit();
		sjl.limit = 0.5f;
		sjl.bounciness = 0f;
		sjl.contactDistance = 0f;
		tongueJoint.linearLimit = sjl;
	}
	
	private void showSpikes()
	{
		spike1Animator.CrossFade("SpikeShow", 0.3f);
		spike2Animator.CrossFade("SpikeShow", 0.3f);
		spike3Animator.CrossFade("SpikeShow", 0.3f);
		spike4Animator.CrossFade("SpikeShow", 0.3f);
		spike5Animator.CrossFade("SpikeShow", 0.3f);
		spike6Animator.CrossFade("SpikeShow", 0.3f);
		spike7Animator.CrossFade("SpikeShow", 0.3f);
		spike8Animator.CrossFade("SpikeShow", 0.3f);
		spike9Animator.CrossFade("SpikeShow", 0.3f);
		spike10Animator.CrossFade("SpikeShow", 0.3f);
		spike11Animator.CrossFade("SpikeShow", 0.3f);
		spike12Animator.CrossFade("SpikeShow", 0.3f);
		spike13Animator.CrossFade("SpikeShow", 0.3f);
		spike14Animator.CrossFade("SpikeShow", 0.3f);
		spike15Animator.CrossFade("SpikeShow", 0.3f);
	}

	public IEnumerator hideSpikes(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		hideSpikes();
	}

	/// <summary>
	/// Besides fading out all 15 spikes, calls stopPiercing on every spike hook.
	/// </summary>
	private void hideSpikes()
	{
		spike1Animator.CrossFade("SpikeHide", 0.3f);
		spike2Animator.CrossFade("SpikeHide", 0.3f);
		spike3Animator.CrossFade("SpikeHide", 0.3f);
		spike4Animator.CrossFade("SpikeHide", 0.3f);
		spike5Animator.CrossFade("SpikeHide", 0.3f);
		spike6Animator.CrossFade("SpikeHide", 0.3f);
		spike7Animator.CrossFade("SpikeHide", 0.3f);
		spike8Animator.CrossFade("SpikeHide", 0.3f);
		spike9Animator.CrossFade("SpikeHide", 0.3f);
		spike10Animator.CrossFade("SpikeHide", 0.3f);
		spike11Animator.CrossFade("SpikeHide", 0.3f);
		spike12Animator.CrossFade("SpikeHide", 0.3f);
		spike13Animator.CrossFade("SpikeHide", 0.3f);
		spike14Animator.CrossFade("SpikeHide", 0.3f);
		spike15Animator.CrossFade("SpikeHide", 0.3f);
		
		spike1Bite.stopPiercing();
		spike2Bite.stopPiercing();
		spike3Bite.stopPiercing();
		spike4Bite.stopPiercing();
		spike5Bite.stopPiercing();
		spike6Bite.stopPiercing();
		spike7Bite.stopPiercing();
		spike8Bite.stopPiercing();
		spike9Bite.stopPiercing();
		spike10Bite.stopPiercing();
		spike11Bite.stopPiercing();
		spike12Bite.stopPiercing();
		spike13Bite.stopPiercing();
		spike14Bite.stopPiercing();
		spike15Bite.stopPiercing();
	}
	
	/// <summary>
	/// The wander ranges are fixed values: 5 to 15 horizontally, 0 to 6 vertically, and 4 to 6
	/// between wanders.
	/// </summary>
	public override float minWonderHozDistance()
	{
		return 5f;
	}
	
	public override float maxWonderHozDistance()
	{
		return 15f;
	}
	
	public override float minWonderVerDistance()
	{
		return 0f;
	}
	
	public override float maxWonderVerDistance()
	{
		return 6f;
	}
	
	public override float minDistanceToGround()
	{
		return 10f;
	}
	
	public override float escapeFromGroundMinDistance()
	{
		return 10f;
	}
	
	public override float escapeFromGroundMaxDistance()
	{
		return 15f;
	}
	
	public override float minTimeTillNextWonder()
	{
		return 4f;
	}
	
	public override float maxTimeTillNextWonder()
	{
		return 6f;
	}
	
	public override float targetReachedDistance()
	{
		return 1f;
	}
	
	public override float forcedMoveFinalDestinationSeparation()
	{
		return 3f;
	}
	
	/// <summary>
	/// A very large value compared with minDistanceToGround's 10.
	/// </summary>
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
		return 220f;
	}

    public override int getPrefabIndex()
    {
        return 153;
    }
}
