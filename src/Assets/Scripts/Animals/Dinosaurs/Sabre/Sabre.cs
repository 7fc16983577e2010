/*
 * Drives a ragdoll creature through the AI states of its Dinosaur base class, using separate
 * front-leg, back-leg and head animators. Each state method is a small machine keyed on subState.
 * Its steps call the *Init helpers, which crossfade the leg animators, set their speed and move
 * the spine centres of mass. The process* movement methods apply balancing and direction forces
 * while the body is stable. In a fight the creature approaches and bites, then shakes light prey
 * or throws heavier prey. Peak fall speed is tracked from leaving the ground to landing and is
 * turned into damage.
 */
using UnityEngine;
using System.Collections;

public class Sabre : Dinosaur {

	public Animator frontLegsAnimator;
	public Animator backLegsAnimator;
	public Transform torsoMid;
	public Transform backSpineNormalCOG;
	public Transform frontSpineNormalCOG;
	public Transform backSpineRunCOG;
	public Transform frontSpineRunCOG;
	public Transform headPullRef;
	public SabreJointStrengthControl jointStrengthControl;
	public SabreJointAngleCopy SabreJointAngleCopy;
	public SabreAudio sabreAudio;	
	public ClawHook jawBite;
	/// <summary>
	/// Shared by every Sabre instance; increaseAliveCount and decreaseAliveCount change it and pass
	/// the new total to SabreAudio.updatePeriodTimes.
	/// </summary>
	static int tigersAliveCount;

	/// <summary>
	/// This field and the other timeTillNext fields hold absolute times on the
	/// Time.timeSinceLevelLoad clock; each action fires once the clock passes its time.
	/// </summary>
	private float timeTillNextHeadMovement;
	private float timeTillNextSearchMove;
	private float timeWalking;
	private float timeInState;
	/// <summary>
	/// Inner step of the throw in fight substate 5: 1 picks a torque and resets timeInState, 2 runs
	/// the timed throw.
	/// </summary>
	private int attackState; 
	/// <summary>
	/// Yaw torque for the throw, +100000 or -100000 picked at random so the throw direction varies.
	/// </summary>
	private float throwTorque;
	private float distanceToTarget;
	private float timeTillNextBite;
	private float timeToBiteUntil;
	private float timeTillNextPawStrike;
	private float timeWalkingInVicinity;

	public Transform TargetTest;
	public Rigidbody FrontFoot1;
	public Rigidbody FrontFoot2;
	public Rigidbody BackFoot1;
	public Rigidbody BackFoot2;

	protected override void extraStartProcessing(){
		
	}

	protected override void extraFixedUpdateProcessing(){

	}

	/// <summary>
	/// Balancing forces apply only while both stability checks pass; checkBalance runs on each call
	/// regardless.
	/// </summary>
	protected override void processIdling ()
	{
		if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(5000f, 5500f, 10f, 7);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 1500, 5);
	}

	protected override void processWalking ()
	{
		if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(5000f, 5500f, 10f, 7);
			direction(5000, 3);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000, 5);
	}

	/// <summary>
	/// Running uses larger balancing and direction values than walking (10 and 8 against 7 and 3)
	/// and adds applyRunForces, all behind the same stability checks.
	/// </summary>
	protected override void processRunning ()
	{
		if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(5000f, 5500f, 10f, 10);
			direction(5000, 8);
			applyRunForces(3200f, 1500f, 8);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000, 5);
	}
		
	/// <summary>
	/// Attacking lowers the first two balancing values to 3000 and 2500, against 5000 and 5500 in
	/// the other modes.
	/// </summary>
	protected override void processAttacking ()
	{
		if(isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
		{
			balancing(3000f, 2500f, 10f, 7);
		}
		checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 5000, 5);
	}

	void walkInit(float crossPhade, float walkSpeed){
		activityMode = ActivityMode.WALK;
		jointStrengthControl.restoreLimbsStrength();
		frontLegsAnimator.CrossFade("FrontWalk", crossPhade);
		backLegsAnimator.CrossFade("BackWalk", crossPhade);
		frontLegsAnimator.speed = walkSpeed;
		backLegsAnimator.speed = walkSpeed;
		backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
		frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
	}

	void idleInit(float crossPhade){
		activityMode = ActivityMode.IDLE;
		jointStrengthControl.restoreLimbsStrength();
		frontLegsAnimator.CrossFade("FrontIdle", crossPhade);
		backLegsAnimator.CrossFade("BackIdle", crossPhade);
		frontLegsAnimator.speed = 1.0f;
		backLegsAnimator.speed = 1.0f;
		backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
		frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
	}

	/// <summary>
	/// Running also returns the head to HeadIdle and uses the run centre-of-mass references instead
	/// of the normal ones.
	/// </summary>
	void runInit(float crossPhade, float runSpeed){
		activityMode = ActivityMode.RUN;
		jointStrengthControl.restoreLimbsStrength();
		frontLegsAnimator.CrossFade("FrontRun", crossPhade);
		backLegsAnimator.CrossFade("BackRun", crossPhade);

		headAnimator.CrossFade("HeadIdle", crossPhade);

		frontLegsAnimator.speed = runSpeed;
		backLegsAnimator.speed = runSpeed;

		backSpineRigidBody.centerOfMass = backSpineRunCOG.localPosition;
		frontSpineRigidBody.centerOfMass = frontSpineRunCOG.localPosition;
	}

	/// <summary>
	/// Re-initializes only when not already walking with the LegsWalkBack clip, so repeated calls
	/// do not restart the crossfade; both leg animators play that same clip.
	/// </summary>
	void walkBackwardsInit(float crossPhade, float walkSpeed){
		if(activityMode != ActivityMode.WALK || backLegAnimation != "LegsWalkBack") {
			activityMode = ActivityMode.WALK;
			frontLegsAnimator.CrossFade("LegsWalkBack", crossPhade);
			backLegsAnimator.CrossFade("LegsWalkBack", crossPhade);
			frontLegsAnimator.speed = walkSpeed;
			backLegsAnimator.speed = walkSpeed;
			backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
			frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
		}
	}

	/// <summary>
	/// Bite pose: the front legs grab and the back legs attack, both at normal speed with the
	/// normal centres of mass.
	/// </summary>
	void biteInit(float crossPhade){
		activityMode = ActivityMode.ATTACK;
		jointStrengthControl.restoreLimbsStrength();
		frontLegsAnimator.CrossFade("FrontGrab", crossPhade);
		backLegsAnimator.CrossFade("BackAttack", crossPhade);

		frontLegsAnimator.speed = 1.0f;
		backLegsAnimator.speed = 1.0f;
		backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
		frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
	}

	/// <summary>
	/// subState 1 sets up the idle pose once and moves to 2, which just waits. Finding any enemy
	/// switches to FIGHT with subState 1, so the fight machine starts from its init step.
	/// </summary>
	protected override void processIdleState(){
		if(subState == 1){
			idleInit(0.5f);
			subState = 2;
		} else if(subState == 2){

		}

		if(enemySearcher.getClosestEnemy() != null){
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}

		// Every 3 to 6 seconds picks one of five head clips; Random.Range with int arguments
		// excludes the upper bound, so s is 0 to 4.
		if(Time.timeSinceLevelLoad > timeTillNextHeadMovement){
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(3.0f, 6.0f);
			int s = Random.Range(0, 5);
			if(s == 0){
				headAnimator.CrossFade("HeadLeft", 0.5f);
			} else if(s == 1){
				headAnimator.CrossFade("HeadRight", 0.5f);
			} else if(s == 2){
				headAnimator.CrossFade("HeadIdle", 0.5f);
			} else if(s == 3){
				headAnimator.CrossFade("HeadLeft2", 0.5f);
			} else if(s == 4){
				headAnimator.CrossFade("HeadRight2", 0.5f);
			}
		}
			
		sabreAudio.processIdleSounds();
	}

	/// <summary>
	/// Wander loop: 1 idles and schedules a move, 4 waits for that time, 2 picks a nearby point and
	/// starts walking, 3 walks until it arrives or times out, then back to 4.
	/// </summary>
	protected override void processEnemySearchState(){
		if(subState == 1){
			headAnimator.speed = 1.0f;
			idleInit(0.5f);
			timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1.0f, 3.0f);
			subState = 4;
		} else if(subState == 2){
			// The target is offset 2 to 3.5 units along the body's right axis and 2 to 3.5 units
			// along its forward axis, each multiplied by Util.negOrPos(); zeroing the y components
			// keeps the offset horizontal.
			motionTarget.transform.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * Random.Range(2.0f, 3.5f) * Util.negOrPos() + new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * Random.Range(2.0f, 3.5f) * Util.negOrPos();
			walkInit(0.5f, 2.0f);
			timeWalking = 0;
			subState = 3;
		} else if(subState == 3){
			
			float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// The walk ends within 0.5 units of the target or after 10 seconds, so a blocked walk
			// still finishes.
			if(dist < 0.5f || timeWalking > 10f){
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2.0f, 5.0f);
				subState = 4;
			} else if(dist < 1.5f){
				setLimbsSpeed(dist + 0.5f);
			}
		} else if(subState == 4){
			if(Time.timeSinceLevelLoad > timeTillNextSearchMove){
				subState = 2;
			}
		}

		if(enemySearcher.getClosestEnemy() != null){
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			headAnimator.speed = 1.0f;
			subState = 1;
			mode = AIMode.FIGHT;
		}

		// Head glances come more often here than in idle, every 1 to 3 seconds.
		if(Time.timeSinceLevelLoad > timeTillNextHeadMovement){
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1.0f, 3.0f);
			int s = Random.Range(0, 5);
			if(s == 0){
				headAnimator.CrossFade("HeadLeft", 0.5f);
			} else if(s == 1){
				headAnimator.CrossFade("HeadRight", 0.5f);
			} else if(s == 2){
				headAnimator.CrossFade("HeadIdle", 0.5f);
			} else if(s == 3){
				headAnimator.CrossFade("HeadLeft2", 0.5f);
			} else if(s == 4){
				headAnimator.CrossFade("HeadRight2", 0.5f);
			}
		}

		sabreAudio.processIdleSounds();
	}

	/// <summary>
	/// Fight flow: 1 starts running, 2 picks a tactic by prey mass, 3 and 4 bite within 3 units, 10
	/// holds a shaking bite on light prey, 5 throws heavier prey.
	/// </summary>
	protected override void processFightState(){
		// Refreshes the target to the closest enemy's damage point; with no enemy,
		// distanceToTarget keeps its previous value.
		if(enemySearcher.getClosestEnemy() != null){
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
		}

		if(subState == 1){
			runInit(0.5f, 2.0f);
			subState = 2;
		} else if(subState == 2 && enemySearcher.getClosestEnemy() != null){
			// Prey lighter than 50 is bitten and shaken (3); prey of 50 or more is bitten and
			// thrown (4). Example: mass 40 goes to 3, mass 120 to 4.
			if(enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 50){
				subState = 3;
			} else {
				subState = 4;
			}
		} else if(subState == 3){
			if(distanceToTarget < 3){
				bite();
			}
		} else if(subState == 4){
			if(distanceToTarget < 3){
				bite();
			}
		} else if(subState == 5){
			// Throw timeline on timeInState: from 1.5 to 2.1 s yaw torque is applied to the back
			// spine, from 2.1 to 2.2 s piercing stops, and past 2.5 s the pierced animal takes 300
			// damage with a random second argument from 0 to 999 before the machine restarts at 1.
			if(attackState == 1) {
				if (Random.Range (0f, 1f) > 0.5f) {
					throwTorque = 100000;
				} else {
					throwTorque = -100000;
				}
				timeInState = 0;
				attackState = 2;
			} else if(attackState == 2){
				timeInState += Time.deltaTime;
				if(timeInState > 1.5f && timeInState < 2.1f) {
						backSpineRigidBody.AddTorque(new Vector3 (0, throwTorque, 0));
				} else if(timeInState > 2.1f && timeInState < 2.2f){
					jawBite.stopPiercing();
				} else if(timeInState > 2.5f){
					jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(300, Random.Range(0, 1000), this);
					subState = 1;
				}
			}
		} else if(subState == 10){
			// Leaves the shake once the jaw no longer pierces or its pierced collider is gone.
			if(!jawBite.isPiercing() || jawBite.getPiercedCollider() == null){
				subState = 1;
			}
		}

		// Runs after the substate step; the subState 10 guard keeps a shake that is already
		// running from starting again.
		if(subState != 10 && jawBite.isPiercing()){
			if(subState == 3){
				biteInit(0.5f);
				headAnimator.CrossFade("HeadShake", 0.5f);
				subState = 10;
			} else if(subState == 4){
				subState = 5;
				attackState = 1;
				walkBackwardsInit(0.5f, 2);
			}
		}

		// With no enemy left, the machine resets to subState 1 and returns to defaultIdleState.
		if(enemySearcher.getClosestEnemy() == null){
			subState = 1;
			headAnimator.CrossFade("Idle", 0.5f);
			mode = defaultIdleState;
		} else {
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
		}
			
		sabreAudio.processAttackSounds();
	}

	/// <summary>
	/// Starts one of three bite clips at random, at most once every 3.9 to 5.9 seconds. For 0.5
	/// seconds after that it pulls the head toward getTargetPoint with a force of 3000 applied at
	/// headPullRef.
	/// </summary>
	private void bite(){
		if(Time.timeSinceLevelLoad > timeTillNextBite){
			timeTillNextBite = Time.timeSinceLevelLoad + Random.Range(3.9f, 5.9f);
			int s = Random.Range(0, 3);
			if(s == 0){
				headAnimator.Play("HeadBite1");
			} else if(s == 1){
				headAnimator.Play("HeadBite2");
			} else if(s == 2){
				headAnimator.Play("HeadBite3");
			}
			timeToBiteUntil = Time.timeSinceLevelLoad + 0.5f;
		}

		if(timeToBiteUntil > Time.timeSinceLevelLoad){
			headRigidBody.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - headPullRef.position) * 3000, headPullRef.position);
		}
	}

	private void pawStrike(){
		if(Time.timeSinceLevelLoad > timeTillNextPawStrike){
			timeTillNextPawStrike = Time.timeSinceLevelLoad + 1.5f;
			frontLegsAnimator.Play("FrontAttack");
			backLegsAnimator.Play("BackIdle");
			StartCoroutine(ResetFrontAttackAngle(2));
		}
	}

	IEnumerator ResetFrontAttackAngle(float s){
		yield return new WaitForSeconds(s);
		subState = 1;
	}

	/// <summary>
	/// Prey heavier than 200 is aimed at the damage point held in motionTarget and lighter prey at
	/// its mid-point; TargetTest is used when there is no enemy. Example: mass 100 is thrown by the
	/// fight logic but aimed at its mid-point.
	/// </summary>
	private Vector3 getTargetPoint(){
		if(enemySearcher.getClosestEnemy() != null){
			if(enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200){
				return motionTarget.transform.position;
			} else {
				return enemySearcher.getClosestEnemyMidPointPosition();
			}
		} else {
			return TargetTest.position;
		}
	}

	/// <summary>
	/// Runs until within 4 units on the same floor, then walks. It finishes within 0.5 units on the
	/// same floor or after 5 seconds of walking, and returns to defaultIdleState.
	/// </summary>
	protected override void processForcedRunToDestinationState(){
		if(subState == 1){
			headAnimator.CrossFade("HeadIdle", 0.3f);
			runInit(0.5f, 2.0f);
			subState = 2;
		} else if(subState == 2){
			if(Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 4 && sameFloor(motionTarget.transform.position, 0, 2)){
				walkInit(0.5f, 2);
				timeWalking = 0;
				subState = 3;
			}
		} else if(subState == 3){
			float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			if((dist < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) || timeWalking > 5){
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	/// <summary>
	/// Finishes within 0.5 units on the same floor. Time spent within 5 units on the same floor
	/// adds up, and once it passes 6 seconds the walk ends in defaultIdleState.
	/// </summary>
	protected override void processForcedWalkToDestinationState(){
		if(subState == 1){
			headAnimator.CrossFade("HeadIdle", 0.3f);
			walkInit(0.5f, 2.0f);
			timeWalkingInVicinity = 0;
			subState = 2;
		} else if(subState == 2){
			float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			if(dist < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)){
				subState = 1;
				mode = defaultIdleState;
			} else if(dist < 5 && sameFloor(motionTarget.transform.position, 0, 2)){
				timeWalkingInVicinity += Time.deltaTime;
			}

			if(timeWalkingInVicinity > 6){
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	private void setLimbsSpeed(float speed){
		frontLegsAnimator.speed = speed;
		backLegsAnimator.speed = speed;
	}

	public override Vector3 forwardDirection(){
		return (torsoMid.position - frontSpineRigidBody.transform.position).normalized;
	}

	public override Vector3 getHeightReferencePos(){
		return backSpineRigidBody.transform.position;
	}

	/// <summary>
	/// Scaled by the props override scale: at scale 2 the threshold is 13.
	/// </summary>
	protected override float heightConsideredOffGround(){
		return 6.5f * getPropsOverride().getScale();
	}
	
	/// <summary>
	/// Leaving the ground weakens the limbs and resets the peak speed that
	/// processingFallingExtraProcessing tracks.
	/// </summary>
	protected override void offTheGroundExtraProcessing()
	{
		jointStrengthControl.breakLimbsTemporarily();
		maxFallSpeed = 0.0f;
	}
	
	protected override void processingFallingExtraProcessing()
	{
		if(backSpineRigidBody.velocity.magnitude > maxFallSpeed)
		{
			maxFallSpeed = backSpineRigidBody.velocity.magnitude;
		}
	}
	
	/// <summary>
	/// Damage grows with the square of the peak fall speed, as a share of default health: a peak of
	/// 10 gives 100/200 = 0.5 times default health, a peak of 20 gives 2 times.
	/// </summary>
	protected override void hitTheGroundExtraProcessing()
	{
		damageProcessorScript.processDamageExtra((maxFallSpeed * maxFallSpeed) / 200.0f * damageProcessorScript.getDefaultInitHealth());
	}

	public override float forcedMoveFinalDestinationSeparation(){
		return 1.5f;
	}

	public override void increaseAliveCount(){
		tigersAliveCount++;
		SabreAudio.updatePeriodTimes(tigersAliveCount);
	}
	
	public override void decreaseAliveCount(){
		tigersAliveCount--;
		SabreAudio.updatePeriodTimes(tigersAliveCount);
	}

	public override float getPrice(){
		return 70.0f;
	}

	public override int getPrefabIndex(){
		return 163;
	}
		
	protected override IJointStrengthControl getJointStrengthControl()
	{
		return jointStrengthControl;
	}

	/// <summary>
	/// Actions 1 to 5 call the idle, walk, run, bite and walk-backwards init helpers; only action 1
	/// also sets AIMode.IDLE and turns the AI on, and other values do nothing.
	/// </summary>
	public void Debug(int action){
		if(action == 1){
			idleInit(0.5f);
			mode = AIMode.IDLE;
			turnOnAI();
		} else if(action == 2){
			walkInit(0.5f, 2.0f);
		} else if(action == 3){
			runInit(0.5f, 2.0f);
		} else if(action == 4){
			biteInit(0.5f);
		} else if(action == 5){
			walkBackwardsInit(0.5f, 1.0f);
		}
	}
}
