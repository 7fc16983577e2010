using UnityEngine;

/// <summary>
/// Flail gorilla. Fills in the per-animal hooks of Primates: balance gains for each activity, the
/// idle, search, fight and forced-move state machines stepped through subState, and the animator
/// setup.
/// </summary>
public class FlailGorilla : Primates
{
	// Unique body part components.
	public FlailGorillaJointStrengthControl jointStrengthControl;
	
	// Class level variables.
	private static int aliveCount = 0;
	/// <summary>
	/// These are absolute times compared with Time.timeSinceLevelLoad, so a value of 0 makes the
	/// first check fire at once.
	/// </summary>
	private float timeTillNextHeadMovement = 0f;
	private float timeTillNextSearchMove = 0f;
	/// <summary>
	/// Seconds spent in the current walk. It is reset whenever a walk starts, so the 10 s and 5 s
	/// limits count from that start.
	/// </summary>
	private float timeWalking = 0f;
	private float distanceToTarget = 0f;
	/// <summary>
	/// Only grows while within 5 units of the destination on the same floor. After 6 s of that the
	/// forced walk ends.
	/// </summary>
	private float timeWalkingInVicinity = 0f;
	
	
	
	// Some of the functions we use are generalized in the Primate class. 
	// However some parts are unique to each individual animal. We thus use these
	// abstract methods in the Primates class to perform functions unique to the animal.
	
	// Performs any extra start up processing specific to the animal.
	protected override void extraStartProcessing()
	{
		// Increase the maximum angular velocity to prevent weird spikes on animals.
		upperSpineRigidBody.maxAngularVelocity = 15f;
		lowerSpineRigidBody.maxAngularVelocity = 15f;
	}
	
	// Performs any extra fixed update processing specific to the animal.
	protected override void extraFixedUpdateProcessing()
	{		
		
	}
	
	// This function performs everything we need to do when the animal is in idle mode. This also sets the
	// appropriate limb animations.
	protected override void processIdling()
	{
		// Balance.
		if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
		{
			balancing(1000f, 10f);
		}
		
		// checkBalance runs every frame, even when the stability test above fails.
		checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 4000f, 7f, 0f);
	}
	
	// This function performs everything we need to do when the animal is walking. This also sets the
	// appropriate limb animations.
	protected override void processWalking()
	{
		// Balance.
		if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
		{
			balancing(1000f, 10f);
			direction(250f, 4f);
		}
		
		checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 4000f, 7f, 0f);
	}
	
	// This function performs everything we need to do when the animal is running. This also sets the
	// appropriate limb animations.
	protected override void processRunning()
	{
		// Balance.
		if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
		{
			balancing(1200f, 10f);
			direction(400f, 7f);
			// Run forces are added only while both stability tests pass, like balancing and
			// steering.
			applyRunForces(600f, 350f, 4f);
		}
		
		
		checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 4000f, 7f, 0f);
	}
	
	// This function does everything we need to do when the animal is attacking.
	protected override void processAttacking()
	{
		// Balance and attempt to face towards the direction the animal is running at.
		if(isSidewaysDirectionStable(0.6f) && isFrontDirectionStable(0.6f))
		{
			balancing(1500f, 10f);
			direction(400f, 7f);
		}
		
		// Attacking uses 0.6 for the stability tests where idling, walking and running use 0.4.
		checkBalance(0.6f, 0.6f, 0.2f, 0.2f, 4000f, 7f, 0f);
	}
	
	// Controls the idle state.
	protected override void processIdleState()
	{
		// Initializing the idle state.
		if(subState == 1)
		{
			idleInit(0.5f);			
			
			// Sub-state 1 runs once. If it did not move on to 2, the idle crossfade would restart
			// every frame.
			subState = 2;
		}
		
		
		// If we find an enemy so soon as we are finished setting everything up in the idle state,
		// move onto the fight state.
		if(enemySearcher.getClosestEnemy() != null)
		{
			// Set the target the agent will run towards to.
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			
			// Reset the substate to 1.
			subState = 1;
			
			// Change current state to FIGHT.
			mode = AIMode.FIGHT;
		}
		
		
		// Every few seconds make the animal move it's head around.
		if(Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			// The float Random.Range includes both ends, so the next head move comes 2 to 4 s from
			// now.
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
						
			// 0 is HeadLeft, 1 is HeadRight, 2 is HeadIdle, 3 is HeadLeft2, 4 is HeadRight2.
			int posIndex = Random.Range(0, 5);
			// The integer Random.Range excludes its max, so posIndex is 0 to 4 and exactly one
			// branch runs.
			if(posIndex == 0)
			{
				headAnimator.CrossFade("HeadLeft", 0.3f);
			}
			else if(posIndex == 1)
			{
				headAnimator.CrossFade("HeadRight", 0.3f);
			}
			else if(posIndex == 2)
			{
				headAnimator.CrossFade("HeadIdle", 0.3f);
			}
			else if(posIndex == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 0.3f);
			}
			else if(posIndex == 4)
			{
				headAnimator.CrossFade("HeadRight2", 0.3f);
			}
		}
	}
	
	// Controls the enemy search state.
	protected override void processEnemySearchState()
	{
		// Initializing the idle state.
		if(subState == 1)
		{
			idleInit(0.5f);			
			
			// The first walk starts 1 to 3 s after entering search. Waits after later walks are 3
			// to 6 s.
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
			
			// Skips 2 and 3 so the animal waits first. The loop is then 4, 2, 3, 4.
			subState = 4;
		}
		// Initialize walking state.
		else if(subState == 2)
		{
			// Target is a random 2.5 to 4 units along the body's right and the same along its
			// forward, each scaled by Util.negOrPos(). The y parts are dropped so the offset stays
			// on the ground plane. With 3 and 3 on an upright body the point is about 4.2 units
			// away.
			motionTarget.transform.position = lowerSpineRigidBody.transform.position 
											+ new Vector3(lowerSpineRigidBody.transform.right.x, 0f, lowerSpineRigidBody.transform.right.z)
											* Random.Range(2.5f, 4f)
											* Util.negOrPos()
											+ new Vector3(lowerSpineRigidBody.transform.forward.x, 0f, lowerSpineRigidBody.transform.forward.z)
											* Random.Range(2.5f, 4f)
											* Util.negOrPos();
			
			// Set leg state to walking,
			walkInit(0.5f, 1.2f);
			
			// Reset timer.
			timeWalking = 0f;
			
			subState = 3;
		}	
		// Walking state.
		else if(subState == 3)
		{
			float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
			
			// The 10 s limit ends the walk even if the target is never reached.
			timeWalking += Time.deltaTime;
			
			// If we have reached our target or if we have spent more than X seconds walking.
			if(distance < 0.5f || timeWalking > 10f)
			{
				// Go to the idle state.
				idleInit(0.5f);
				
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(3f, 6f);
				
				subState = 4;
			}
		}
		// Waiting state.
		else if(subState == 4)
		{
			// If we are done waiting, go to the walk state.
			if(Time.timeSinceLevelLoad > timeTillNextSearchMove)
			{
				subState = 2;
			}
		}
		
		
		// If we find an enemy, move onto the fight state.
		if(enemySearcher.getClosestEnemy() != null)
		{
			// Set the target the agent will run towards to.
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			
			// Reset the substate to 1.
			subState = 1;
			
			// Change current state to FIGHT.
			mode = AIMode.FIGHT;
		}
				
		
		
		// Every few seconds make the animal move it's head around.
		if(Time.timeSinceLevelLoad > timeTillNextHeadMovement)
		{
			// Shorter interval than idle (1 to 2.5 s). This uses the same timer field as the idle
			// state.
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1f, 2.5f);
			
			// 0 is HeadLeft, 1 is HeadRight, 2 is HeadIdle, 3 is HeadLeft2, 4 is HeadRight2.
			int posIndex = Random.Range(0, 5);
			if(posIndex == 0)
			{
				headAnimator.CrossFade("HeadLeft", 0.3f);
			}
			else if(posIndex == 1)
			{
				headAnimator.CrossFade("HeadRight", 0.3f);
			}
			else if(posIndex == 2)
			{
				headAnimator.CrossFade("HeadIdle", 0.3f);
			}
			else if(posIndex == 3)
			{
				headAnimator.CrossFade("HeadLeft2", 0.3f);
			}
			else if(posIndex == 4)
			{
				headAnimator.CrossFade("HeadRight2", 0.3f);
			}
		}
		
	}
	
	// Controls the fight state.
	protected override void processFightState()
	{
		// Continously get the position of the player.
		if(enemySearcher.getClosestEnemy() != null)
		{
			// Set the target the agent will run towards to.
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			
			
			// Get distance to the player.
			distanceToTarget = Util.getDistance2D(enemySearcher.transform.position, motionTarget.transform.position);
			
			
			// Initializing.
			if(subState == 1)
			{
				// Every return to sub-state 1 restarts the run, including after leaving an attack.
				runInit(0.2f, 2.5f);
				// Layer 0 and normalizedTime 0 restart the head clip from its start.
				headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
				
				subState = 2;
			}
			// Running to the player
			else if(subState == 2)
			{
				// The attack starts within 3 units but only ends beyond 4. The gap keeps it from
				// switching back and forth near the edge.
				if(distanceToTarget < 3f 
				&& sameFloor(motionTarget.transform.position, 2.5f, 2f))
				{
					attackInit(0.2f, 1.2f);				

					armsAnimator.CrossFade("ArmsHit1", 0.1f);
					
					subState = 3;
				}
			}
			// Attack player.
			else if(subState == 3)
			{
				// normalizedTime % 1 is progress within the current loop of the arm clip, for
				// example 2.45 gives 0.45.
				if(armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1f > 0.2f
				&& armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1f < 0.7f)
				{
					// Extra balancing between 20% and 70% of each swing.
					balancing(6000f, 20f);
				}
				
				if(isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
				{				
					// We need a force to make it swing the weapon around.
					if(armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1f > 0.3f
					&& armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1f < 0.6f)
					{
						// Between 30% and 60% a fixed yaw torque spins the body to swing the
						// flail. Steering runs only outside that window.
						lowerSpineRigidBody.AddTorque(new Vector3(0f, -5000f, 0f));
					}
					else 
					{
						direction(6000f, 20f);
					}
				}
				
				if(distanceToTarget > 4f 
				|| !sameFloor(motionTarget.transform.position, 2.5f, 2f))
				{
					// Back to 1 so runInit runs again and the chase resumes.
					subState = 1;
				}
			}
		}
		// If the player is out of range, go back to idle state.
		else 
		{
			subState = 1;
			// Losing the enemy in any sub-state resets to sub-state 1 in the default idle mode.
			mode = defaultIdleState;
		}
		
	}
	
	// This controls the state where the player can force an animal to go to a certain position.
	protected override void processForcedRunToDestinationState()
	{
		if(subState == 1)
		{
			// Stays in sub-state 1 until the body is stable, then starts running.
			if(isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
			{
				headAnimator.CrossFade("HeadIdle", 0.3f);
				runInit(0.5f, 2.5f);
				
				subState = 2;
			}
		}
		else if(subState == 2)
		{
			// Within 2 units on the same floor it drops to a walk for the last stretch.
			if(Util.getDistance2D(lowerSpineRigidBody.transform.position,
								  motionTarget.transform.position) < 2f
			&& sameFloor(motionTarget.transform.position, 0f, 2f))
			{
				walkInit(0.5f, 1.2f);
				
				timeWalking = 0f;
				
				subState = 3;
			}
		}
		else if(subState == 3)
		{
			float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
			
			timeWalking += Time.deltaTime;
			
			// Ends on arrival within 0.5 units, or after 5 s of walking regardless of distance.
			if((distance < 0.5f
			&& sameFloor(motionTarget.transform.position, 0f, 2f))
			|| timeWalking > 5f)
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}
	
	// This controls the state where the player can force an animal to go to a certain position slowly.
	protected override void processForcedWalkToDestinationState()
	{
		if(subState == 1)
		{
			if(isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
			{
				headAnimator.CrossFade("HeadIdle", 0.3f);

				walkInit(0.5f, 1.2f);
				
				timeWalkingInVicinity = 0f;
				
				subState = 2;
			}
		}
		else if(subState == 2)
		{
			float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
			
			
			if(distance < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f))
			{
				subState = 1;
				mode = defaultIdleState;
			}
			else if(distance < 5f && sameFloor(motionTarget.transform.position, 0f, 2f))
			{
				timeWalkingInVicinity += Time.deltaTime;
			}
			
			if(timeWalkingInVicinity > 6f)
			{
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}
	
	// Set the mode of the animal to idling.
	private void idleInit(float crossPhade)
	{		
		activityMode = ActivityMode.IDLE;
		
		legsAnimator.CrossFade("LegsIdle", crossPhade);		
		armsAnimator.CrossFade("ArmsIdle", crossPhade);
		
		legsAnimator.speed = 1f;
		armsAnimator.speed = 1f;
	}
	
	// Set the mode of the animal to walking.
	private void walkInit(float crossPhade, float walkSpeed)
	{		
		activityMode = ActivityMode.WALK;
		
		legsAnimator.CrossFade("LegsWalk", crossPhade);		
		armsAnimator.CrossFade("ArmsWalk", crossPhade);
		
		legsAnimator.speed = walkSpeed;
		armsAnimator.speed = walkSpeed;
	}
	
	// Set the mode of the animal to running.
	private void runInit(float crossPhade, float runSpeed)
	{
		activityMode = ActivityMode.RUN;
		
		legsAnimator.CrossFade("LegsWalk", crossPhade);		
		armsAnimator.CrossFade("ArmsWalk", crossPhade);
		
		legsAnimator.speed = runSpeed;
		armsAnimator.speed = runSpeed;
	}
	
	// Set the mode of the animal to attacking.
	private void attackInit(float crossPhade, float walkSpeed)
	{
		activityMode = ActivityMode.ATTACK;
		
		legsAnimator.CrossFade("LegsWalk", crossPhade);		
		armsAnimator.CrossFade("ArmsAttackStance", crossPhade);
		
		legsAnimator.speed = walkSpeed;
		// Arms stay at speed 1 so the fight state's swing windows follow the clip's own timing,
		// while the legs use walkSpeed.
		armsAnimator.speed = 1f;
	}
	
	// Get the vertical y distance a ray should travel to be considered off ground.
	protected override float heightConsideredOffGround()
	{
		// Scales with the animal's size, for example scale 2 gives 7.
		return 3.5f * getPropsOverride().getScale();
	}
	
	// Set the speed for both legs and arms animator.
	private void setLimbsSpeed(float speed)
	{
		legsAnimator.speed = speed;
		armsAnimator.speed = speed;
	}
	
	// This function increases the number of alive instances of this animal.
	public override void increaseAliveCount()
	{
		aliveCount = aliveCount + 1;
	}
	
	
	// This function decreases the number of alive instances of this animal.
	public override void decreaseAliveCount()
	{
		aliveCount = aliveCount - 1;
	}
		
	// Gets the joint strength control object attached to the animal.
	protected override IJointStrengthControl getJointStrengthControl()
	{
		return jointStrengthControl;
	}
	
	// This actually returns the spawn cost of the animal.
	public override float getPrice()
	{
		return 60f;
	}
	
	public override int getPrefabIndex()
	{
		return 50;
	}
}
