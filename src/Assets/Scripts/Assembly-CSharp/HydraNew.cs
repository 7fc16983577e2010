/*
 * Drives a five-headed, four-legged physics animal in which each head has its own stats, damage
 * processor, jaw hook, rigidbodies and animator, and the body counts as alive while any head
 * lives. At start, each head's stats are wired to the shared main script and to that head's own
 * damage processor. The idle, walk and run handlers apply balancing and steering forces, while
 * idle(), walk() and run() swap the leg animations. In a fight, processFightState steers the body
 * toward the closest enemy and then runs headAttack once per head, each head with its own bite
 * timer and state passed by reference. Damage from kills, explosions, venom and falls is spread
 * over all five head processors.
 */
using System;
using UnityEngine;

public class HydraNew : GenericAnimal
{
	protected override void extraStartProcessing()
	{
		// Every head gets the same main script (taken from the path-finding script) and this
		// animal, but is paired with its own damage processor. The five blocks differ only in
		// which head they wire.
		this.left2HeadAnimalStats.setMainScript(this.pathFindingScript.getMainScript());
		this.left2HeadAnimalStats.setAnimalScript(this);
		this.left2HeadAnimalStats.setDamageProcessor(this.left2HeadDamageProcessor);
		this.left1HeadAnimalStats.setMainScript(this.pathFindingScript.getMainScript());
		this.left1HeadAnimalStats.setAnimalScript(this);
		this.left1HeadAnimalStats.setDamageProcessor(this.left1HeadDamageProcessor);
		this.middleHeadAnimalStats.setMainScript(this.pathFindingScript.getMainScript());
		this.middleHeadAnimalStats.setAnimalScript(this);
		this.middleHeadAnimalStats.setDamageProcessor(this.middleHeadDamageProcessor);
		this.right1HeadAnimalStats.setMainScript(this.pathFindingScript.getMainScript());
		this.right1HeadAnimalStats.setAnimalScript(this);
		this.right1HeadAnimalStats.setDamageProcessor(this.right1HeadDamageProcessor);
		this.right2HeadAnimalStats.setMainScript(this.pathFindingScript.getMainScript());
		this.right2HeadAnimalStats.setAnimalScript(this);
		this.right2HeadAnimalStats.setDamageProcessor(this.right2HeadDamageProcessor);
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	protected override void processIdling()
	{
		// Balancing forces are applied only while both the sideways and the front stability checks
		// pass at 0.4. checkBalance runs on every call, so it still runs when those checks fail.
		if (base.isSidewaysDirectionStable(0.4f) && base.isFrontDirectionStable(0.4f))
		{
			base.balancing(25000f, 15000f, 7f, 7f);
		}
		base.checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 40000f, 5f, 2f, 3f);
	}

	protected override void processWalking()
	{
		if (base.isSidewaysDirectionStable(0.4f) && base.isFrontDirectionStable(0.4f))
		{
			// Walking uses stronger balancing than idling (30000/20000 against 25000/15000) and
			// adds steering at 40000.
			base.balancing(30000f, 20000f, 7f, 7f);
			base.direction(40000f, 2.5f);
		}
		base.checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 40000f, 5f, 2f, 3f);
	}

	protected override void processRunning()
	{
		if (base.isSidewaysDirectionStable(0.4f) && base.isFrontDirectionStable(0.4f))
		{
			// Running keeps the walking balance gains but raises the last two arguments from 7 to
			// 10. It also steers harder (60000, 3) and adds run forces, all only while stable.
			base.balancing(30000f, 20000f, 10f, 10f);
			base.direction(60000f, 3f);
			base.applyRunForces(5000f, 5000f, 4f);
		}
		base.checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 40000f, 5f, 2f, 3f);
	}

	protected override void processAttacking()
	{
	}

	public override void idle()
	{
		this.activityMode = ActivityMode.IDLE;
		// The leg helpers skip the crossfade when the clip name is unchanged, so idle, walk and
		// run can be called every frame. Their playback speeds are 1, 2 and 4.
		this.backLegsAnimatorPlay("BackIdle", 0.3f, 1f);
		this.frontLegsAnimatorPlay("FrontIdle", 0.3f, 1f);
	}

	public override void walk()
	{
		this.activityMode = ActivityMode.WALK;
		this.backLegsAnimatorPlay("BackWalk", 0.3f, 2f);
		this.frontLegsAnimatorPlay("FrontWalk", 0.3f, 2f);
	}

	public override void run()
	{
		this.activityMode = ActivityMode.RUN;
		this.backLegsAnimatorPlay("BackRun", 0.3f, 4f);
		this.frontLegsAnimatorPlay("FrontRun", 0.3f, 4f);
	}

	protected override void processFightState()
	{
		// Rescans only when no enemy is held. If the scan finds none either, the heads go back to
		// idle, subState resets to 1 and mode falls back to the default idle state, so the next
		// fight starts again at the stance step.
		if (this.enemySearcher.getClosestEnemy() == null)
		{
			this.enemySearcher.scanForEnemies();
		}
		if (this.enemySearcher.getClosestEnemy() != null)
		{
			this.playAttackSound();
			this.motionTarget.position = this.enemySearcher.getClosestDamagePointPosition();
			this.distance = Vector3.Distance(this.mainRigidBody.position, this.motionTarget.position);
			// subState 1 runs once after each reset to 1. All heads crossfade to the attack stance
			// and every head state is set to 1, which clears any lunge or latch left over, and
			// then subState moves to 2.
			if (this.subState == 1)
			{
				this.headL2Animator.CrossFade("HeadAttackStance", 0.5f);
				this.headL1Animator.CrossFade("HeadAttackStance", 0.5f);
				this.headAnimator.CrossFade("HeadAttackStance", 0.5f);
				this.headR1Animator.CrossFade("HeadAttackStance", 0.5f);
				this.headR2Animator.CrossFade("HeadAttackStance", 0.5f);
				this.headStateL2 = 1;
				this.headStateL1 = 1;
				this.headStateMiddle = 1;
				this.headStateR1 = 1;
				this.headStateR2 = 1;
				this.subState = 2;
			}
			else if (this.subState == 2)
			{
				// subState 2 runs toward the target until it is within 8, then subState 3 walks
				// and steers until the target is beyond 9. The gap between 8 and 9 stops run and
				// walk from flipping each frame; for example, at 8.5 the body stays in whichever
				// substate it already has.
				this.run();
				if (this.distance < 8f)
				{
					this.subState = 3;
				}
			}
			else if (this.subState == 3)
			{
				base.direction(30000f, 3f);
				this.walk();
				if (this.distance > 9f)
				{
					this.subState = 2;
				}
			}
			// Every head runs its attack step on each fight frame, whatever the subState. The
			// middle head uses the body's main enemy searcher and the others use their own. Heads
			// act independently because each has its own timer, time in state and head state
			// passed by ref.
			this.headAttack(this.headL2Animator, this.pullRefL2, this.pullPosL2, this.neck1RigidBodyL2, this.neck3RigidBodyL2, this.headRigidBodyL2, this.jawBiteL2, this.enemySearcherL2, this.left2HeadDamageProcessor, ref this.nextTimeCanBiteL2, ref this.timeInStateL2, ref this.headStateL2);
			this.headAttack(this.headL1Animator, this.pullRefL1, this.pullPosL1, this.neck1RigidBodyL1, this.neck3RigidBodyL1, this.headRigidBodyL1, this.jawBiteL1, this.enemySearcherL1, this.left1HeadDamageProcessor, ref this.nextTimeCanBiteL1, ref this.timeInStateL1, ref this.headStateL1);
			this.headAttack(this.headAnimator, this.pullRefMiddle, this.pullPosMiddle, this.neck1RigidBodyMiddle, this.neck3RigidBodyMiddle, this.headRigidBodyMiddle, this.jawBiteMiddle, this.enemySearcher, this.middleHeadDamageProcessor, ref this.nextTimeCanBiteMiddle, ref this.timeInStateMiddle, ref this.headStateMiddle);
			this.headAttack(this.headR1Animator, this.pullRefR1, this.pullPosR1, this.neck1RigidBodyR1, this.neck3RigidBodyR1, this.headRigidBodyR1, this.jawBiteR1, this.enemySearcherR1, this.right1HeadDamageProcessor, ref this.nextTimeCanBiteR1, ref this.timeInStateR1, ref this.headStateR1);
			this.headAttack(this.headR2Animator, this.pullRefR2, this.pullPosR2, this.neck1RigidBodyR2, this.neck3RigidBodyR2, this.headRigidBodyR2, this.jawBiteR2, this.enemySearcherR2, this.right2HeadDamageProcessor, ref this.nextTimeCanBiteR2, ref this.timeInStateR2, ref this.headStateR2);
			return;
		}
		this.headL2Animator.CrossFade("HeadIdle", 0.2f);
		this.headL1Animator.CrossFade("HeadIdle", 0.2f);
		this.headAnimator.CrossFade("HeadIdle", 0.2f);
		this.headR1Animator.CrossFade("HeadIdle", 0.2f);
		this.headR2Animator.CrossFade("HeadIdle", 0.2f);
		this.subState = 1;
		this.mode = this.defaultIdleState;
	}

	private void playAttackSound()
	{
		// Throttles the chomp sound: once one plays, the next one waits a random 2.5 to 4 seconds
		// of level time.
		if (Time.timeSinceLevelLoad > this.nextTimeTillAttackSound)
		{
			this.nextTimeTillAttackSound = Time.timeSinceLevelLoad + Util.rand(2.5f, 4f);
			Util.playOneOfFiveSounds(this.chumpSound1, this.chumpSound2, this.chumpSound3, this.chumpSound4, this.chumpSound1, this.pullPosMiddle.position, 1f, 0.8f, "HydraNew", 0.3f);
		}
	}

	/// <summary>
	/// Per-head bite state machine, skipped entirely while that head's processor is not alive,
	/// which freezes its state. State 1 is ready, 2 is a lunge lasting just over 0.8 s, and 1000 is
	/// latched while the jaw pierces. From state 1, a bite starts once the cooldown has passed and
	/// neck1 is within 7 of the closest damage point; the next cooldown is a random 1.8 to 2.5 s.
	/// Example: a bite at t=10 with a roll of 2.1 allows the next bite after t=12.1.
	/// </summary>
	private void headAttack(Animator headAnimator, Transform pullRef, Transform pullPos, Rigidbody neck1RigidBody, Rigidbody neck3RigidBody, Rigidbody headRigidBody, ClawHook jawBite, EnemySearcher enemySearcher, IDamageTakerProcessor damageProcessor, ref float nextTimeCanBite, ref float timeInState, ref int headState)
	{
		if (damageProcessor.isAlive())
		{
			if (headState == 1)
			{
				if (Time.timeSinceLevelLoad > nextTimeCanBite && Vector3.Distance(neck1RigidBody.position, enemySearcher.getClosestDamagePointPosition()) < 7f)
				{
					nextTimeCanBite = Time.timeSinceLevelLoad + Util.rand(1.8f, 2.5f);
					Util.playOneOfFiveSounds(this.attackSound1, this.attackSound2, this.attackSound3, this.attackSound4, this.attackSound5, this.pullPosMiddle.position, 1f, 0.8f, "HydraNewAttack", 0.1f);
					headAnimator.Play("HeadAttack");
					timeInState = 0f;
					headState = 2;
				}
			}
			else if (headState == 2)
			{
				timeInState += Time.deltaTime;
				// During the lunge the head is pulled with force 4000 along the unit direction
				// from pullRef to the target. The force is applied at pullPos, so off-centre
				// application also adds torque.
				headRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - pullRef.position) * 4000f, pullPos.position);
				if (timeInState > 0.8f)
				{
					headState = 1;
				}
			}
			// The pierce check runs after the state step, so a head can enter 1000 on the same
			// frame it starts or continues a lunge. While in 1000, neither branch above runs, so
			// there is no pull and no new bite until the jaw stops piercing and the state returns
			// to 1.
			if (headState != 1000)
			{
				if (jawBite.isPiercing())
				{
					headState = 1000;
					return;
				}
			}
			else if (!jawBite.isPiercing())
			{
				headState = 1;
			}
		}
	}

	private void backLegsAnimatorPlay(string anim, float crossPhade, float speed)
	{
		// Acts only when the requested clip differs from the last one played, so repeat calls
		// neither restart the crossfade nor reset the speed. The empty initial name means the
		// first call always plays.
		if (this.backLegsAnimation != anim)
		{
			this.backLegsAnimation = anim;
			this.backLegsAnimator.CrossFade(anim, crossPhade);
			this.backLegsAnimator.speed = speed;
		}
	}

	private void frontLegsAnimatorPlay(string anim, float crossPhade, float speed)
	{
		if (this.frontLegsAnimation != anim)
		{
			this.frontLegsAnimation = anim;
			this.frontLegsAnimator.CrossFade(anim, crossPhade);
			this.frontLegsAnimator.speed = speed;
		}
	}

	public override float minWonderDistance()
	{
		return 6f;
	}

	public override float maxWonderDistance()
	{
		return 10f;
	}

	public override float minTimeTillHeadTurn()
	{
		return 2000f;
	}

	public override float maxTimeTillHeadTurn()
	{
		return 3000f;
	}

	public override float headTurnAnimPhade()
	{
		return 0.5f;
	}

	public override float targetReachedDistance()
	{
		return 1.5f;
	}

	public override float walkAgainDistance()
	{
		return 5f;
	}

	public override bool isAlive()
	{
		// The body counts as alive while at least one head's processor reports alive, so all five
		// must die before it is dead.
		return this.left2HeadDamageProcessor.isAlive() || this.left1HeadDamageProcessor.isAlive() || this.middleHeadDamageProcessor.isAlive() || this.right1HeadDamageProcessor.isAlive() || this.right2HeadDamageProcessor.isAlive();
	}

	public override void kill()
	{
		// Kills by dealing 1E+09 extra damage through each head's own processor rather than
		// through a single body health.
		this.left2HeadDamageProcessor.processDamageExtra(1E+09f);
		this.left1HeadDamageProcessor.processDamageExtra(1E+09f);
		this.middleHeadDamageProcessor.processDamageExtra(1E+09f);
		this.right1HeadDamageProcessor.processDamageExtra(1E+09f);
		this.right2HeadDamageProcessor.processDamageExtra(1E+09f);
	}

	public override void processExplosionOrVenomDamageExtra(float damage, IAnimal inflicterAnimal)
	{
		// Damage is split evenly over the five heads, each call with its own random int id from 0
		// to 999999, because the int Range upper bound is exclusive. Example: 100 damage gives 20
		// to each head.
		this.left2HeadDamageProcessor.processDamage(damage / 5f, UnityEngine.Random.Range(0, 1000000), inflicterAnimal);
		this.left1HeadDamageProcessor.processDamage(damage / 5f, UnityEngine.Random.Range(0, 1000000), inflicterAnimal);
		this.middleHeadDamageProcessor.processDamage(damage / 5f, UnityEngine.Random.Range(0, 1000000), inflicterAnimal);
		this.right1HeadDamageProcessor.processDamage(damage / 5f, UnityEngine.Random.Range(0, 1000000), inflicterAnimal);
		this.right2HeadDamageProcessor.processDamage(damage / 5f, UnityEngine.Random.Range(0, 1000000), inflicterAnimal);
	}

	protected override void hitTheGroundExtraProcessing()
	{
		// Fall damage for each head scales with the square of maxFallSpeed and with that head's
		// default starting health. A speed of 10 gives 100/200 = 0.5, which is half the default
		// health; at about 14.1 the damage equals the full default health.
		this.left2HeadDamageProcessor.processDamageExtra(this.maxFallSpeed * this.maxFallSpeed / 200f * this.left2HeadDamageProcessor.getDefaultInitHealth());
		this.left1HeadDamageProcessor.processDamageExtra(this.maxFallSpeed * this.maxFallSpeed / 200f * this.left1HeadDamageProcessor.getDefaultInitHealth());
		this.middleHeadDamageProcessor.processDamageExtra(this.maxFallSpeed * this.maxFallSpeed / 200f * this.middleHeadDamageProcessor.getDefaultInitHealth());
		this.right1HeadDamageProcessor.processDamageExtra(this.maxFallSpeed * this.maxFallSpeed / 200f * this.right1HeadDamageProcessor.getDefaultInitHealth());
		this.right2HeadDamageProcessor.processDamageExtra(this.maxFallSpeed * this.maxFallSpeed / 200f * this.right2HeadDamageProcessor.getDefaultInitHealth());
	}

	public override float forcedMoveFinalDestinationSeparation()
	{
		return 4f;
	}

	protected override float heightConsideredOffGround()
	{
		// Scales with the prop override's scale, so at scale 2 the off-ground height is 12.
		return 6f * base.getPropsOverride().getScale();
	}

	public override void increaseAliveCount()
	{
		// aliveCount is static and is shared by every HydraNew instance, so calls to increase and
		// decrease must stay paired.
		HydraNew.aliveCount++;
	}

	public override void decreaseAliveCount()
	{
		HydraNew.aliveCount--;
	}

	protected override IJointStrengthControl getJointStrengthControl()
	{
		return this.jointStrengthControl;
	}

	public override float getPrice()
	{
		return 200f;
	}

	public override int getPrefabIndex()
	{
		return 109;
	}

	public AudioClip chumpSound1;

	public AudioClip chumpSound2;

	public AudioClip chumpSound3;

	public AudioClip chumpSound4;

	public AudioClip attackSound1;

	public AudioClip attackSound2;

	public AudioClip attackSound3;

	public AudioClip attackSound4;

	public AudioClip attackSound5;

	public EnemySearcher enemySearcherL2;

	public EnemySearcher enemySearcherL1;

	public EnemySearcher enemySearcherR1;

	public EnemySearcher enemySearcherR2;

	public ClawHook jawBiteL2;

	public ClawHook jawBiteL1;

	public ClawHook jawBiteMiddle;

	public ClawHook jawBiteR1;

	public ClawHook jawBiteR2;

	public Animator headL2Animator;

	public Animator headL1Animator;

	public Animator headMiddleAnimator;

	public Animator headR1Animator;

	public Animator headR2Animator;

	public Transform pullRefL2;

	public Transform pullRefL1;

	public Transform pullRefMiddle;

	public Transform pullRefR1;

	public Transform pullRefR2;

	public Transform pullPosL2;

	public Transform pullPosL1;

	public Transform pullPosMiddle;

	public Transform pullPosR1;

	public Transform pullPosR2;

	public Rigidbody neck1RigidBodyL2;

	public Rigidbody neck1RigidBodyL1;

	public Rigidbody neck1RigidBodyMiddle;

	public Rigidbody neck1RigidBodyR1;

	public Rigidbody neck1RigidBodyR2;

	public Rigidbody neck3RigidBodyL2;

	public Rigidbody neck3RigidBodyL1;

	public Rigidbody neck3RigidBodyMiddle;

	public Rigidbody neck3RigidBodyR1;

	public Rigidbody neck3RigidBodyR2;

	public Rigidbody headRigidBodyL2;

	public Rigidbody headRigidBodyL1;

	public Rigidbody headRigidBodyMiddle;

	public Rigidbody headRigidBodyR1;

	public Rigidbody headRigidBodyR2;

	public HydraNewJointStrengthControl jointStrengthControl;

	public HydraNewDamageProcessor left2HeadDamageProcessor;

	public HydraNewDamageProcessor left1HeadDamageProcessor;

	public HydraNewDamageProcessor middleHeadDamageProcessor;

	public HydraNewDamageProcessor right1HeadDamageProcessor;

	public HydraNewDamageProcessor right2HeadDamageProcessor;

	public Animator backLegsAnimator;

	public Animator frontLegsAnimator;

	public AnimalStats left2HeadAnimalStats;

	public AnimalStats left1HeadAnimalStats;

	public AnimalStats middleHeadAnimalStats;

	public AnimalStats right1HeadAnimalStats;

	public AnimalStats right2HeadAnimalStats;

	private static int aliveCount;

	/// <summary>
	/// Head states start at 1 (ready) so each head can bite on its first fight frame.
	/// </summary>
	private int headStateL2 = 1;

	private int headStateL1 = 1;

	private int headStateMiddle = 1;

	private int headStateR1 = 1;

	private int headStateR2 = 1;

	/// <summary>
	/// Names of the last leg clips played; they start empty so the first play always goes through.
	/// </summary>
	private string backLegsAnimation = "";

	private string frontLegsAnimation = "";

	/// <summary>
	/// Distance from the body to the current target damage point, refreshed on every fight frame
	/// while an enemy exists and read by the substate switches.
	/// </summary>
	private float distance;

	/// <summary>
	/// Level times after which each head may bite again. They start at zero, which lets the first
	/// bite happen as soon as the head is in range.
	/// </summary>
	private float nextTimeCanBiteL2;

	private float nextTimeCanBiteL1;

	private float nextTimeCanBiteMiddle;

	private float nextTimeCanBiteR1;

	private float nextTimeCanBiteR2;

	/// <summary>
	/// Seconds spent in the current lunge, reset to 0 when a bite starts and compared against 0.8.
	/// </summary>
	private float timeInStateL2;

	private float timeInStateL1;

	private float timeInStateMiddle;

	private float timeInStateR1;

	private float timeInStateR2;

	/// <summary>
	/// Level time before which no new chomp sound plays.
	/// </summary>
	private float nextTimeTillAttackSound;
}
