/*
 * Controls one physically simulated four-legged ragdoll. Each mode method (idle, enemy search,
 * fight, forced run or walk to a destination) steps through integer subStates, moves the shared
 * motionTarget and switches leg and head animations. A mode method starts at subState 1, which
 * sets that mode up, and it hands control on by setting mode with subState 1 again.
 * processActivityMode applies balancing and steering forces each time it runs, and checkBalance
 * makes the body go limp when it tips over. Joint stiffness goes through jointStrengthControl and
 * sounds through elephantAudio.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class ElephantMA : Quadripeds
{
	public int prefabIndex;

	public float price;

	public Animator headAnimator;

	public Animator frontLegsAnimator;

	public Animator backLegsAnimator;

	public Rigidbody backSpineRigidBody;

	public Rigidbody frontSpineRigidBody;

	public Rigidbody neckRigidBody;

	public Transform frontRef;

	public Transform front2Ref;

	public Transform headPullRef;

	public Transform backSpineNormalCOG;

	public Transform frontSpineNormalCOG;

	public Transform backSpineRunCOG;

	public Transform frontSpineRunCOG;

	public NavMeshAgent navMeshAgent;

	public MissileLauncher missileLauncher;

	public ElephantMAJointStrengthControl1 jointStrengthControl;

	public ElephantMAAudio elephantAudio;

	public MAEarthQuake MAEarthQuake1;

	public MAEarthQuake MAEarthQuake2;

	/// <summary>
	/// Shared by every ElephantMA instance. increaseAliveCount and decreaseAliveCount change it and
	/// pass the new total to ElephantAudio.updatePeriodTimes.
	/// </summary>
	private static int elephantsAliveCount;

	public Transform frontSpinePullPos;

	public Rigidbody backLeftFootRigidbody;

	public Rigidbody backRightFootRigidbody;

	public Rigidbody frontLeftFootRigidbody;

	public Rigidbody frontRightFootRigidbody;

	/// <summary>
	/// Goes false when checkBalance makes the body go limp. It turns true again the first time the
	/// get-up time has passed, so the partial limb restore happens only once per fall.
	/// </summary>
	private bool spineRestored = true;

	/// <summary>
	/// Seconds spent in the current jump-attack phase (fight subStates 5 and 6), reset to 0 on
	/// entering each phase.
	/// </summary>
	private float timeInState;

	private IAnimal chosenEnemy;

	private bool isJumping;

	private float timeTillNextHeadMovement;

	private float timeTillNextSearchMove;

	private float timeWalking;

	private float timeTillHeadAttackChange;

	/// <summary>
	/// Level time before which another jump attack can't start; it is set 10 s ahead each time a
	/// jump begins.
	/// </summary>
	private float jumpCD;

	private float timeWalkingInVicinity;

	/// <summary>
	/// True while the limbs are limp after tipping over. timeToStartGettingUp is when balancing
	/// resumes, and extraBalancingTime keeps balancing applied for one more second after recovery.
	/// </summary>
	private bool isOffBalance;

	private float timeToStartGettingUp;

	private float extraBalancingTime;

	/// <summary>
	/// Peak back-spine speed since leaving the ground, later turned into damage by
	/// hitTheGroundExtraProcessing.
	/// </summary>
	private float maxFallSpeed;

	protected override void extraStartProcessing()
	{
		// Unity caps rigidbody angular velocity at 7 rad/s by default; this raises the back
		// spine's cap to 15.
		backSpineRigidBody.maxAngularVelocity = 15f;
	}

	protected override void extraFixedUpdateProcessing()
	{
	}
    public void OnEnable()
    {
    }

    protected override void processActivityMode()
	{
		// At zero or lower health no balancing or steering forces are applied, so the body stays a
		// ragdoll.
		if (!(damageProcessorScript.getHealth() <= 0f))
		{
			if (activityMode == ActivityMode.IDLE)
			{
				// Forces are applied only while upright, but checkBalance runs on every call, so a
				// tipped body is detected and later stood back up.
				if (isUpright())
				{
					balancing(30000f, 5f);
				}
				checkBalance(0.3f);
			}
			else if (activityMode == ActivityMode.WALK)
			{
				if (isUpright())
				{
					balancing(30000f, 5f);
					// With the NavMeshAgent enabled the last direction argument is larger: 1
					// instead of 0.5 when walking, and 3 instead of 2.5 when running.
					if (navMeshAgent.enabled)
					{
						direction(15000f, 10000f, 1f);
					}
					else
					{
						direction(15000f, 10000f, 0.5f);
					}
				}
				checkBalance(0.3f);
			}
			else if (activityMode == ActivityMode.RUN)
			{
				if (isUpright())
				{
					// Running balances harder than walking and idling (40000 and 7 instead of
					// 30000 and 5).
					balancing(40000f, 7f);
					if (navMeshAgent.enabled)
					{
						direction(15000f, 20000f, 3f);
					}
					else
					{
						direction(15000f, 20000f, 2.5f);
					}
				}
				checkBalance(0.3f);
			}
		}
	}

	/// <summary>
	/// Running reuses the walk clips. It differs from walkInit only in the mode it sets and the leg
	/// speed it is given, which is 3 in every call here.
	/// </summary>
	private void runInit(float crossPhade, float runSpeed)
	{
		activityMode = ActivityMode.RUN;
		frontLegsAnimator.CrossFade("FrontWalk", crossPhade);
		backLegsAnimator.CrossFade("BackWalk", crossPhade);
		frontLegsAnimator.speed = runSpeed;
		backLegsAnimator.speed = runSpeed;

		// All three init methods put both spines' centres of mass at the normal reference points,
		// so each mode change starts from the same mass layout.
		backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
		frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
	}

	private void walkInit(float crossPhade, float walkSpeed)
	{
		activityMode = ActivityMode.WALK;
		frontLegsAnimator.CrossFade("FrontWalk", crossPhade);
		backLegsAnimator.CrossFade("BackWalk", crossPhade);
		frontLegsAnimator.speed = walkSpeed;
		backLegsAnimator.speed = walkSpeed;

		backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
		frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
	}

	private void idleInit(float crossPhade)
	{
		activityMode = ActivityMode.IDLE;
		frontLegsAnimator.CrossFade("FrontIdle", crossPhade);
		backLegsAnimator.CrossFade("BackIdle", crossPhade);
		frontLegsAnimator.speed = 1f;
		backLegsAnimator.speed = 1f;

		backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
		frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
	}

	protected override void processIdleState()
	{
		// subState 1 runs once on entry. After that, each call only checks for enemies, turns the
		// head and plays idle sounds.
		if (subState == 1) {
			idleInit(0.5f);
			jointStrengthControl.restoreNeckStrength();
			subState = 2;
		}
		// Any enemy found hands control to FIGHT at subState 1, after aiming motionTarget at the
		// closest damage point.
		if (enemySearcher.getClosestEnemy() != null) {
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			subState = 1;
			mode = AIMode.FIGHT;
		}
		// The head animation changes at random intervals of 3 to 6 seconds.
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 6f);
			int headRand = UnityEngine.Random.Range(0, 5);
			headRand = 2;
			if (headRand == 0) {
				headAnimator.CrossFade("HeadLeft", 1f);
			}
			else if (headRand == 1) {
				headAnimator.CrossFade("HeadRight", 1f);
			}
			else if (headRand == 2) {
				headAnimator.CrossFade("HeadIdle", 1f);
			}
			else if (headRand == 3) {
				headAnimator.CrossFade("HeadLeft2", 1f);
			}
			else if (headRand == 4) {
				headAnimator.CrossFade("HeadRight2", 1f);
			}
		}
		elephantAudio.processIdleSounds();
	}

	protected override void processEnemySearchState()
	{
		// Search cycle: 1 sets up and waits 1–3 s in subState 4; 2 picks a nearby point; 3 walks
		// to it; then 4 waits 2–5 s and returns to 2. headAnimator runs at double speed while
		// searching and is set back to 1 when an enemy is found.
		if (subState == 1) {
			headAnimator.speed = 2f;
			idleInit(0.5f);
			jointStrengthControl.restoreNeckStrength();
			timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
			subState = 4;
		}
		else if (subState == 2) {
			// The point is offset by 3–5 units along the back spine's right axis and 3–5 along its
			// up axis, with y dropped from each. The axes are not renormalised after dropping y,
			// so a tilted spine gives a shorter offset.
			motionTarget.transform.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(3f, 5f) * Util.negOrPos() + new Vector3(backSpineRigidBody.transform.up.x, 0f, backSpineRigidBody.transform.up.z) * UnityEngine.Random.Range(3f, 5f) * Util.negOrPos();
			walkInit(0.5f, 0.5f);
			timeWalking = 0f;
			subState = 3;
		}
		else if (subState == 3) {
			float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// Stops at 0.5 units or after 10 s of walking, so an unreachable point can't stall the
			// search.
			if (distance < 0.5f || timeWalking > 10f) {
				idleInit(0.5f);
				timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 5f);
				subState = 4;
			}
			else if (distance < 2f) {
				// Within 2 units the leg speed comes from the distance: 2 gives 1.5, 1 gives 1.25
				// and 0.5 gives 1.125.
				setLimbsSpeed(distance / 4f + 1f);
			}
		}
		else if (subState == 4 && Time.timeSinceLevelLoad > timeTillNextSearchMove) {
			subState = 2;
		}
		if (enemySearcher.getClosestEnemy() != null) {
			motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
			headAnimator.speed = 1f;
			subState = 1;
			mode = AIMode.FIGHT;
		}
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
			int headRand = UnityEngine.Random.Range(0, 5);
			if (headRand == 0) {
				headAnimator.CrossFade("HeadLeft", 1f);
			}
			else if (headRand == 1) {
				headAnimator.CrossFade("HeadRight", 1f);
			}
			else if (headRand == 2) {
				headAnimator.CrossFade("HeadIdle", 1f);
			}
			else if (headRand == 3) {
				headAnimator.CrossFade("HeadLeft2", 1f);
			}
			else if (headRand == 4) {
				headAnimator.CrossFade("HeadRight2", 1f);
			}
		}
		elephantAudio.processIdleSounds();
	}

	protected override void processFightState()
	{
		// Fight subStates: 1 starts running; 2 chases the closest enemy and attacks within 3
		// units; 5 rears up for 1.2 s; 6 slams down for 1.5 s and then returns to
		// defaultIdleState.
		if (subState == 1) {
			timeTillHeadAttackChange = 0f;
			runInit(0.5f, 3f);
			subState = 2;
		}
		else if (subState == 2) {
			if (enemySearcher.getClosestEnemy() != null) {
				chosenEnemy = enemySearcher.getClosestEnemy().getAnimalScript();
				motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
				// Distance is measured from the enemy searcher's transform. It also gates the
				// missile launcher, which fires below 30 units.
				float distance = Vector3.Distance(enemySearcher.transform.position, motionTarget.transform.position);
				if (distance < 3f) {
					// timeTillHeadAttackChange spaces out attacks: 2 s after a jump and 1.5–2 s
					// after a head strike. It is zeroed when out of range, so the next approach
					// attacks at once.
					if (Time.timeSinceLevelLoad > timeTillHeadAttackChange) {
						// Below half health the head animations play at double speed.
						bool enraged = damageProcessorScript.getHealthRatio() < 0.5;
						headAnimator.speed = (enraged ? 2 : 1);
						// A jump needs an enemy whose top is more than 1.5 units below the back
						// spine, no jump already in progress and an expired 10 s cooldown.
						if (isJumpAttack() && !isJumping && Time.timeSinceLevelLoad > jumpCD) {
							timeTillHeadAttackChange = Time.timeSinceLevelLoad + 2f;
							jumpCD = Time.timeSinceLevelLoad + 10f;
							subState = 5;
							timeInState = 0f;
							isJumping = true;
							frontLegsAnimator.speed = 1f;
							jointStrengthControl.stiffenNeckStrength();
							frontLegsAnimator.CrossFade("FrontAttack", 0.2f);
						}
						else {
							timeTillHeadAttackChange = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.5f, 2f);
							int headRand = UnityEngine.Random.Range(0, 2);
							if (headRand > 0) {
								headAnimator.CrossFade("HeadAttack2", 0.5f);
							}
							else {
								headAnimator.CrossFade("HeadAttack", 0.5f);
							}
							// Turns toward the target, and HeadAttackForce pulls the neck 0.1 s
							// later, once the head animation has started.
							direction(50000f, 0f, 10f);
							Invoke("HeadAttackForce", 0.1f);
							jointStrengthControl.stiffenNeckStrength();
						}
					}
				}
				else {
					timeTillHeadAttackChange = 0f;
					// Out of range, any head state other than idle or the two attacks is replaced
					// with idle; a running attack is left to finish.
					if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadIdle") && 
                        !headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttack") && 
                        !headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttack2")) {
						headAnimator.Play("HeadIdle");
						jointStrengthControl.restoreNeckStrength();
					}
					// Switches back to running without runInit, so the back-leg clip, leg speed
					// and centres of mass stay as they were.
					if (activityMode != ActivityMode.RUN) {
						frontLegsAnimator.Play("FrontWalk");
						activityMode = ActivityMode.RUN;
					}
				}
				if (distance < 30f && missileLauncher != null) {
					missileLauncher.shoot(motionTarget.transform);
				}
			}
			else {
				// With no enemy left the fight ends and both earthquake objects, which subState 6
				// turns on, are switched off.
				subState = 1;
				mode = defaultIdleState;
				MAEarthQuake1.gameObject.SetActive(false);
				MAEarthQuake2.gameObject.SetActive(false);
			}
		}
		else if (subState == 5) {
			timeInState += Time.deltaTime;
			// Rear-up phase: for 1.2 s the back feet are pushed down and the front spine is lifted
			// at frontSpinePullPos. Balancing and steering run here whether or not the body is
			// upright.
			backLegsAnimator.CrossFade("BackIdle", 0.2f);
			if (timeInState < 1.2f) {
				backLeftFootRigidbody.AddForce(new Vector3(0f, -25000f, 0f));
				backRightFootRigidbody.AddForce(new Vector3(0f, -25000f, 0f));
				frontSpineRigidBody.AddForceAtPosition(new Vector3(0f, 30000f, 0f), frontSpinePullPos.position);
			}
			balancing(50000f, 10f);
			direction(50000f, 0f, 10f);
			if (timeInState > 1.2f) {
				timeInState = 0f;
				idleInit(0.5f);
				jointStrengthControl.restoreNeckStrength();
				subState = 6;
			}
		}
		else if (subState == 6) {
			// Slam phase: the front is pushed down for 1.5 s while the earthquake objects are
			// active. The JT sound is requested on every call, and processJTSound throttles it.
			timeInState += Time.deltaTime;
			frontSpineRigidBody.AddForceAtPosition(new Vector3(0f, -20000f, 0f), frontSpinePullPos.position);
			frontLeftFootRigidbody.AddForce(new Vector3(0f, -25000f, 0f));
			frontRightFootRigidbody.AddForce(new Vector3(0f, -25000f, 0f));
			MAEarthQuake1.gameObject.SetActive(true);
			MAEarthQuake2.gameObject.SetActive(true);
			elephantAudio.processJTSound();
			// Only the no-enemy branch of subState 2 switches the earthquake objects off again.
			if (timeInState > 1.5f) {
				subState = 1;
				mode = defaultIdleState;
				isJumping = false;
			}
		}
		elephantAudio.processAttackSounds();
	}

	protected override void processForcedRunToDestinationState()
	{
		// A tipped body stays in subState 1 until it is upright, and only then starts running.
		if (subState == 1) {
			if (isUpright()) {
				headAnimator.CrossFade("HeadIdle", 0.3f);
				jointStrengthControl.restoreNeckStrength();
				runInit(0.5f, 3f);
				subState = 2;
			}
		}
		else if (subState == 2) {
			float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			// Slows to a walk within 3 units on the same floor (sameFloor with -1 and 4), then
			// walks the last part.
			if (distance < 3f && sameFloor(motionTarget.transform.position, -1f, 4f)) {
				walkInit(0.5f, 0.5f);
				timeWalking = 0f;
				subState = 3;
			}
		}
		else if (subState == 3) {
			float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			timeWalking += Time.deltaTime;
			// Finishes at 0.5 units on the same floor, or after 5 s of walking whatever the
			// distance.
			if ((distance < 0.5f && sameFloor(motionTarget.transform.position, -1f, 4f)) || timeWalking > 5f) {
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	protected override void processForcedWalkToDestinationState()
	{
		if (subState == 1) {
			if (isUpright()) {
				headAnimator.CrossFade("HeadIdle", 0.3f);
				jointStrengthControl.restoreNeckStrength();
				walkInit(0.5f, 0.5f);
				timeWalkingInVicinity = 0f;
				subState = 2;
			}
		}
		else if (subState == 2) {
			float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
			// Finishes at 0.5 units on the same floor. Time spent within 5 units on the same floor
			// also adds up, and the walk ends once that passes 6 s, so circling near the target
			// can't go on indefinitely.
			if (distance < 0.5f && sameFloor(motionTarget.transform.position, -1f, 4f)) {
				subState = 1;
				mode = defaultIdleState;
			}
			else if (distance < 5f && sameFloor(motionTarget.transform.position, -1f, 4f)) {
				timeWalkingInVicinity += Time.deltaTime;
			}
			if (timeWalkingInVicinity > 6f) {
				subState = 1;
				mode = defaultIdleState;
			}
		}
	}

	/// <summary>
	/// While off balance, the limbs stay limp until timeToStartGettingUp, then get partial strength
	/// and balancing. Once upright and a further second has passed, full strength returns, with one
	/// extra second of balancing. Otherwise the back spine's axes are tested for a fall.
	/// </summary>
	private void checkBalance(float forwardAngleMax)
	{
		if (isOffBalance) {
			if (isUpright() && Time.timeSinceLevelLoad > timeToStartGettingUp + 1f) {
				isOffBalance = false;
				jointStrengthControl.restoreLimbsStrength();
				extraBalancingTime = Time.timeSinceLevelLoad + 1f;
			}
			if (Time.timeSinceLevelLoad > timeToStartGettingUp) {
				if (!spineRestored) {
					spineRestored = true;
					jointStrengthControl.restoreLimbsStrengthPartial();
				}
				balancing(40000f, 3f);
			}
		}
		else if (extraBalancingTime > Time.timeSinceLevelLoad) {
			balancing(40000f, 3f);
		}
		else if (Mathf.Abs(backSpineRigidBody.transform.up.y) > 0.3f || Mathf.Abs(forwardDirection().y) > forwardAngleMax || (backSpineRigidBody.transform.forward.y < 0f || backSpineRigidBody.transform.right.y > 0.6f)) {
			jointStrengthControl.breakLimbsTemporarily();
			isOffBalance = true;
			spineRestored = false;
			// The get-up delay is 4–6 s minus twice the health ratio. With a random roll of 1,
			// full health gives 3 s and a health ratio of 0.25 gives 4.5 s.
			timeToStartGettingUp = Time.timeSinceLevelLoad + 4f + UnityEngine.Random.Range(0f, 2f) - damageProcessorScript.getHealthRatio() * 2f;
		}
	}

	private void setLimbsSpeed(float speed)
	{
		frontLegsAnimator.speed = speed;
		backLegsAnimator.speed = speed;
	}

	public override Vector3 forwardDirection()
	{
		// Points from the front spine toward frontRef; its y component measures how steeply the
		// front is tilted.
		return (frontRef.position - frontSpineRigidBody.transform.position).normalized;
	}

	protected override Rigidbody getRigidBodyForBalancing()
	{
		return backSpineRigidBody;
	}

	protected override Rigidbody getRigidBodyForRunning()
	{
		return frontSpineRigidBody;
	}

	public override bool isUpright()
	{
		// Upright means the back spine's up axis and the front direction are within 0.4 of
		// horizontal and the spine's forward axis points upward.
		return Mathf.Abs(backSpineRigidBody.transform.up.y) < 0.4f && Mathf.Abs(forwardDirection().y) < 0.4f && backSpineRigidBody.transform.forward.y > 0f;
	}

	public override Vector3 getHeightReferencePos()
	{
		return backSpineRigidBody.position;
	}

	public override Transform getHeightReference()
	{
		return backSpineRigidBody.transform;
	}

	protected override float heightConsideredOffGround()
	{
		// Scales with the props override: a scale of 2 gives 20.6.
		return 10.3f * getPropsOverride().getScale();
	}

	protected override void offTheGroundExtraProcessing()
	{
		// The limbs go limp for the fall and the peak-speed tracker starts again from 0.
		jointStrengthControl.breakLimbsTemporarily();
		maxFallSpeed = 0f;
	}

	protected override void processingFallingExtraProcessing()
	{
		if (backSpineRigidBody.velocity.magnitude > maxFallSpeed) {
			maxFallSpeed = backSpineRigidBody.velocity.magnitude;
		}
	}

	protected override void hitTheGroundExtraProcessing()
	{
		// Fall damage is peak speed squared over 100, times the default initial health. A peak
		// speed of 5 deals 0.25 of that health, and 10 deals all of it.
		damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 100f * damageProcessorScript.getDefaultInitHealth());
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 3f;
	}

	public override void increaseAliveCount()
	{
		elephantsAliveCount++;
		ElephantAudio.updatePeriodTimes(elephantsAliveCount);
	}

	public override void decreaseAliveCount()
	{
		elephantsAliveCount--;
		ElephantAudio.updatePeriodTimes(elephantsAliveCount);
	}

	private void HeadAttackForce()
	{
		// When getTargetPoint falls back to headPullRef itself, Vector3.Normalize of a zero vector
		// gives zero and no force is applied.
		neckRigidBody.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - headPullRef.position) * 100000f, headPullRef.position);
	}

	private Vector3 getTargetPoint()
	{
		// Targets heavier than 200 are aimed at their closest damage point and lighter ones at
		// their mid point. Any exception, such as no enemy when the delayed invoke fires, falls
		// back to headPullRef.
		try {
			if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200f) {
				return enemySearcher.getClosestDamagePointPosition();
			}
			return enemySearcher.getClosestEnemyMidPointPosition();
		}
		catch (Exception) {
			return headPullRef.position;
		}
	}

	public override float getPrice()
	{
		return price;
	}

	public override int getPrefabIndex()
	{
		return prefabIndex;
	}

	private bool isJumpAttack()
	{
		// For example, a back spine at y 4 and an enemy top at y 2 give -2, which is below -1.5,
		// so a jump is chosen. chosenEnemy is set only in fight subState 2.
		if (chosenEnemy != null) {
			if (chosenEnemy.animalInfo.getHighestPoint().y - backSpineRigidBody.position.y < -1.5f) {
				return true;
			}
			return false;
		}
		return false;
	}
	/// <summary>
	/// Action 1 returns to idle and turns the AI on. Actions 2 and 3 only change animations and
	/// activity mode without touching the AI mode. Other values do nothing.
	/// </summary>
	public void Debug(int action)
	{
		if (action == 1) {
			idleInit(0.5f);
			mode = AIMode.IDLE;
			turnOnAI();
		}
		else if (action == 2) {
			walkInit(0.5f, 1f);
		}
		else if (action == 3) {
			runInit(0.5f, 3f);
		}
	}
}
