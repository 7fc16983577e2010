/*
 * Drives a physics-ragdoll creature. Each locomotion state applies balancing and steering forces
 * only while the body passes the tilt checks, and the activity methods switch leg and arm animator
 * clips. processFightState runs a frame-by-frame state machine keyed on subState. Shorter or
 * lighter enemies are chased into melee swings (2→3→4). Tall or heavy enemies go through 7 into an
 * approach (9), a leap (10→11) and a retreat (8) that loops back to 9. After the switch, a claw
 * holding prey overrides the state into a throw (6), a crush (5) or a release, and clawHook1
 * catching prey moves to a held state (100); timeInState, attackState and distanceToTarget2D carry
 * over between frames.
 */
using System;
using System.Collections;
using UnityEngine;

// Token: 0x02000475 RID: 1141
public class Cavecrawler : GenericAnimal
{
	// Token: 0x06002436 RID: 9270 RVA: 0x000EAA31 File Offset: 0x000E8C31
	protected override void extraStartProcessing()
	{
		// Raised well above Unity's default angular-velocity cap so large torques, such as the
		// 30000 yaw torque in the crush state, can actually spin the body.
		this.mainRigidBody.maxAngularVelocity = 50f;
	}

	// Token: 0x06002437 RID: 9271 RVA: 0x00002FDA File Offset: 0x000011DA
	protected override void extraFixedUpdateProcessing()
	{
	}

	// Token: 0x06002438 RID: 9272 RVA: 0x000EAA43 File Offset: 0x000E8C43
	protected override void processIdling()
	{
		// Balancing forces apply only when both tilt checks pass with the 0.4 tolerance, but
		// checkBalance runs every frame whether or not the body is stable.
		if (this.isSidewaysDirectionStable(0.4f) && this.isFrontDirectionStable(0.4f))
		{
			this.balancing(3000f, 3000f, 7f, 7f);
		}
		this.checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 1700f, 7f, 1f, 1.5f);
	}

	// Token: 0x06002439 RID: 9273 RVA: 0x000EAA83 File Offset: 0x000E8C83
	protected override void processWalking()
	{
		if (this.isSidewaysDirectionStable(0.4f) && this.isFrontDirectionStable(0.4f))
		{
			this.balancing(4000f, 4000f, 10f, 10f);
			// Walking steers with 1000 force at factor 7, while running uses factor 10 and adds
			// run forces, all inside the same stability gate.
			this.direction(1000f, 7f);
		}
		this.checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 1700f, 7f, 1f, 1.5f);
	}

	// Token: 0x0600243A RID: 9274 RVA: 0x000EAAC8 File Offset: 0x000E8CC8
	protected override void processRunning()
	{
		if (this.isSidewaysDirectionStable(0.4f) && this.isFrontDirectionStable(0.4f))
		{
			this.balancing(4000f, 4000f, 10f, 10f);
			this.direction(1000f, 10f);
			this.applyRunForces(1000f, 700f, 6f);
		}
		this.checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 1700f, 7f, 1f, 1.5f);
	}

	// Token: 0x0600243B RID: 9275 RVA: 0x00002FDA File Offset: 0x000011DA
	protected override void processAttacking()
	{
	}

	// Token: 0x0600243C RID: 9276 RVA: 0x000EAB1C File Offset: 0x000E8D1C
	public override void idle()
	{
		this.activityMode = ActivityMode.IDLE;
		// The helpers skip the call when the clip is already current, so idle() can be called
		// every frame without restarting the 0.3 s cross-fade.
		this.legsAnimatorPlay("LegsIdle", 0.3f, 1f);
		this.armsAnimatorPlay("ArmsIdle", 0.3f, 1f);
	}

	// Token: 0x0600243D RID: 9277 RVA: 0x000EAB4D File Offset: 0x000E8D4D
	public override void walk()
	{
		this.activityMode = ActivityMode.WALK;
		this.legsAnimatorPlay("LegsWalk", 0.3f, 1f);
		this.armsAnimatorPlay("ArmsWalk", 0.3f, 1f);
	}

	// Token: 0x0600243E RID: 9278 RVA: 0x000EAB7E File Offset: 0x000E8D7E
	public void walkFight()
	{
		this.activityMode = ActivityMode.WALK;
		this.legsAnimatorPlay("LegsWalk", 0.3f, 1f);
		this.armsAnimatorPlay("ArmsWalk", 0.3f, 1f);
	}

	// Token: 0x0600243F RID: 9279 RVA: 0x000EABAF File Offset: 0x000E8DAF
	public override void run()
	{
		this.activityMode = ActivityMode.RUN;
		// The legs clip plays at 5x speed here and at 4x in runFight, while the arms stay at
		// normal speed.
		this.legsAnimatorPlay("LegsRun", 0.3f, 5f);
		this.armsAnimatorPlay("ArmsRun", 0.3f, 1f);
	}

	// Token: 0x06002440 RID: 9280 RVA: 0x000EABE0 File Offset: 0x000E8DE0
	public void runFight()
	{
		this.activityMode = ActivityMode.RUN;
		this.legsAnimatorPlay("LegsRun", 0.3f, 4f);
		this.armsAnimatorPlay("ArmsRun", 0.3f, 1f);
	}

	// Token: 0x06002441 RID: 9281 RVA: 0x000EAC11 File Offset: 0x000E8E11
	private void legsAnimatorPlay(string anim, float crossPhade, float speed)
	{
		// Compares by clip name against the last clip this helper started. Clips started directly
		// with CrossFade elsewhere do not update this field, so a later call with the cached name
		// is skipped.
		if (this.legsAnimation != anim)
		{
			this.legsAnimation = anim;
			this.legsAnimator.CrossFade(anim, crossPhade);
			this.legsAnimator.speed = speed;
		}
	}

	// Token: 0x06002442 RID: 9282 RVA: 0x000EAC3E File Offset: 0x000E8E3E
	private void armsAnimatorPlay(string anim, float crossPhade, float speed)
	{
		if (this.armsAnimation != anim)
		{
			this.armsAnimation = anim;
			this.armsAnimator.CrossFade(anim, crossPhade);
			this.armsAnimator.speed = speed;
		}
	}

	// Token: 0x06002443 RID: 9283 RVA: 0x000EAC6A File Offset: 0x000E8E6A
	protected override void processFightState()
	{
		// With no enemy, the state machine resets to subState 1 and hands control back to the
		// default idle mode. It returns before any line that dereferences the enemy.
		if (this.enemySearcher.getClosestEnemy() == null)
		{
			this.jointStrengthControl.setArmsNormalStrength();
			this.subState = 1;
			this.mode = this.defaultIdleState;
			return;
		}
		// Every frame the target tracks the enemy's closest damage point, and the distance is
		// measured in 2D rather than by the 3D offset.
		this.motionTarget.position = this.enemySearcher.getClosestDamagePointPosition();
		this.distanceToTarget2D = Util.getDistance2D(this.mainRigidBody.position, this.motionTarget.position);
		switch (this.subState)
		{
		case 1:
		{
			// Worked classification: height 4 goes to 2 (melee). Height 6.2 with mass 250 goes to
			// 7, but with mass 150 it goes to 2. Height 8 goes to 7 whatever the mass. The height
			// is the world y of the enemy's highest point, not its size relative to this creature.
			float enemyH = this.enemyHeight();
			float animalMass = this.enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass();
			Debug.Log("动物高度：" + enemyH + ", 体重：" + animalMass);
			if (enemyH < 5.7f)
			{
				this.subState = 2;
			}
			else if (enemyH >= 5.7f && enemyH < 7f)
			{
				if (animalMass > 200f)
				{
					this.subState = 7;
				}
				else
				{
					this.subState = 2;
				}
			}
			else if (enemyH >= 7f)
			{
				this.subState = 7;
			}
			break;
		}
		case 2:
			this.runFight();
			this.jointStrengthControl.setArmsNormalStrength();
			// It enters melee range below 2 and only leaves above 3, so the 1-unit gap keeps it
			// from flipping between chase and melee at the boundary.
			if (this.distanceToTarget2D < 2f)
			{
				this.subState = 3;
			}
			break;
		case 3:
			this.walkFight();
			this.jointStrengthControl.setArmsNormalStrength();
			// The cooldown is 1 to 1.2 s. If the distance also exceeds 3 in this frame, subState
			// falls back to 2 after the attack was scheduled, so the swing is skipped even though
			// the cooldown already advanced.
			if (Time.timeSinceLevelLoad > this.timeTillNextAttack)
			{
				this.timeTillNextAttack = Time.timeSinceLevelLoad + Util.rand(1f, 1.2f);
				this.attackState = 1;
				this.subState = 4;
			}
			if (this.distanceToTarget2D > 3f)
			{
				this.subState = 2;
			}
			break;
		case 4:
			// attackState 1 starts an action and attackState 2 waits for it. A swing holds strong
			// arms for 0.9 s before returning to state 3.
			if (this.attackState == 1)
			{
				this.jointStrengthControl.setArmsStrongStrength();
				switch (Util.rand(1, 4))
				{
				case 1:
					this.armsAnimator.CrossFade("ArmsAttackL", 0.2f);
					break;
				case 2:
					this.armsAnimator.CrossFade("ArmsAttackR", 0.2f);
					break;
				case 3:
					this.armsAnimator.CrossFade("ArmsPunchDownL", 0.2f);
					break;
				case 4:
					this.armsAnimator.CrossFade("ArmsPunchDownR", 0.2f);
					break;
				}
				this.timeInState = 0f;
				this.attackState = 2;
			}
			else if (this.attackState == 2)
			{
				this.timeInState += Time.deltaTime;
				if (this.timeInState > 0.9f)
				{
					this.jointStrengthControl.setArmsNormalStrength();
					this.subState = 3;
				}
			}
			break;
		case 5:
			if (this.attackState == 1)
			{
				this.jointStrengthControl.setArmsStrongStrength();
				this.armsAnimator.CrossFade("CrushMediumSizedAnim", 0.3f);
				this.timeInState = 0f;
				this.attackState = 2;
			}
			else if (this.attackState == 2)
			{
				this.timeInState += Time.deltaTime;
				// For the whole crush, both forearm bodies are pulled down with 1000 force at
				// their pull points every frame.
				this.armL2Rigidbody.AddForceAtPosition(Vector3.down * 1000f, this.armLPullPos1.position);
				this.armR2Rigidbody.AddForceAtPosition(Vector3.down * 1000f, this.armRPullPos1.position);
				// After 0.7 s the crush adds strong balancing and yaw torque. At 1 s it deals 200
				// times the damage multiplier to the first claw found holding prey, checked in the
				// order L1, L2, R1, R2, and releases only that claw.
				if (this.timeInState > 0.7f)
				{
					this.balancing(8000f, 8000f, 10f, 10f);
					this.mainRigidBody.AddTorque(new Vector3(0f, 30000f, 0f));
				}
				if (this.timeInState > 1f)
				{
					float damage = 200f * this.getPropsOverride().getDamageMultiplier();
					// If no claw is still holding prey, the effect and sound are placed at the
					// world origin with red blood.
					Vector3 damagePos = new Vector3(default(float), 0f, 0f);
					BloodType type = BloodType.RED_BLOOD;
					if (this.piercerL1.isPiercing())
					{
						this.piercerL1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
						this.piercerL1.stopPiercing();
						damagePos = this.piercerL1.getPiercedRigidBody().position;
						type = this.piercerL1.getPiercedAnimalScript().damageProcessorScript.bloodType;
					}
					else if (this.piercerL2.isPiercing())
					{
						this.piercerL2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
						this.piercerL2.stopPiercing();
						damagePos = this.piercerL2.getPiercedRigidBody().position;
						type = this.piercerL2.getPiercedAnimalScript().damageProcessorScript.bloodType;
					}
					else if (this.piercerR1.isPiercing())
					{
						this.piercerR1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
						this.piercerR1.stopPiercing();
						damagePos = this.piercerR1.getPiercedRigidBody().position;
						type = this.piercerR1.getPiercedAnimalScript().damageProcessorScript.bloodType;
					}
					else if (this.piercerR2.isPiercing())
					{
						this.piercerR2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
						this.piercerR2.stopPiercing();
						damagePos = this.piercerR2.getPiercedRigidBody().position;
						type = this.piercerR2.getPiercedAnimalScript().damageProcessorScript.bloodType;
					}
					if (GameSettings.isGoreOn())
					{
						// The blood effect is parented to this creature's transform, so it moves
						// with the body.
						GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.crunchBloodExplosionPrefab, damagePos, Quaternion.identity);
						gameObject.GetComponent<BloodSingleExplosion>().bloodType = type;
						gameObject.transform.parent = base.transform;
					}
					AudioManager.addAudioJob(new AudioJob(this.crushSound, damagePos, 0.5f, 0.8f));
					this.subState = 3;
				}
			}
			break;
		case 6:
			if (this.attackState == 1)
			{
				this.jointStrengthControl.setArmsStrongStrength();
				// The integer overload of Random.Range excludes its maximum, so one of three throw
				// clips is picked: 0, 1 or 2.
				switch (UnityEngine.Random.Range(0, 3))
				{
				case 0:
					this.armsAnimator.CrossFade("ThrowInTheAir", 0.3f);
					break;
				case 1:
					this.armsAnimator.CrossFade("ThrowForward", 0.3f);
					break;
				case 2:
					this.armsAnimator.CrossFade("ThrowLeft", 0.3f);
					break;
				}
				this.timeInState = 0f;
				this.attackState = 2;
			}
			else if (this.attackState == 2)
			{
				this.timeInState += Time.deltaTime;
				// At 0.5 s each claw is handled on its own. A holding claw deals 50 times the
				// multiplier and releases. An empty claw is disabled for 0.5 s, so the throw does
				// not immediately re-grab.
				if (this.timeInState > 0.5f)
				{
					float damage = 50f * this.getPropsOverride().getDamageMultiplier();
					if (this.piercerL1.isPiercing())
					{
						this.piercerL1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
						this.piercerL1.stopPiercing();
					}
					else
					{
						this.piercerL1.disableTemporarily(0.5f);
					}
					if (this.piercerL2.isPiercing())
					{
						this.piercerL2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
						this.piercerL2.stopPiercing();
					}
					else
					{
						this.piercerL2.disableTemporarily(0.5f);
					}
					if (this.piercerR1.isPiercing())
					{
						this.piercerR1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
						this.piercerR1.stopPiercing();
					}
					else
					{
						this.piercerR1.disableTemporarily(0.5f);
					}
					if (this.piercerR2.isPiercing())
					{
						this.piercerR2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
						this.piercerR2.stopPiercing();
					}
					else
					{
						this.piercerR2.disableTemporarily(0.5f);
					}
					this.subState = 3;
				}
			}
			break;
		case 7:
			// This state starts running and moves straight to the approach state 9 in the same
			// frame.
			this.runFight();
			this.jointStrengthControl.setArmsNormalStrength();
			this.subState = 9;
			break;
		case 8:
			if (this.isSidewaysDirectionStable(0.2f) && this.isFrontDirectionStable(0.2f))
			{
				// The retreat timer only advances while the body is upright under the stricter 0.2
				// tolerance, so time spent toppled does not count.
				this.timeInState += Time.deltaTime;
			}
			this.run();
			// Mirrors the enemy through this body. For example, self at (0,0,0) and enemy at
			// (3,0,4) gives a target at (-3,0,-4), directly away at the same distance.
			this.motionTarget.transform.position = this.mainRigidBody.transform.position + (this.mainRigidBody.transform.position - this.enemySearcher.getClosestEnemy().transform.position);
			this.distanceToTarget2D = Util.getDistance2D(this.mainRigidBody.transform.position, this.enemySearcher.getClosestEnemy().transform.position);
			// The retreat ends only after more than 1 s of stable time, and then once the creature
			// is over 8 units away or 4 s have passed.
			if ((this.distanceToTarget2D > 8f || this.timeInState > 4f) && this.timeInState > 1f)
			{
				this.subState = 9;
			}
			break;
		case 9:
			this.motionTarget.transform.position = this.getTargetPoint();
			this.distanceToTarget2D = Util.getDistance2D(this.mainRigidBody.transform.position, this.motionTarget.transform.position);
			// Distance bands: under 9 it idles until stable, then goes to 10. From 9 to 14 it
			// either rushes with extra steering or just runs. From 14 to 25 it either walks or
			// runs, and beyond 25 it runs.
			if (this.distanceToTarget2D < 9f)
			{
				this.idle();
				if (this.isSidewaysDirectionStable(0.2f) && this.isFrontDirectionStable(0.2f))
				{
					this.subState = 10;
				}
			}
			else if (this.distanceToTarget2D < 14f)
			{
				// The cautious branch is chosen only when the enemy faces this creature, weighs
				// over 20 and is of a different prefab. Same-prefab or light enemies are simply
				// run at.
				if (this.isEnemyFacingYou(150f) && this.enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 20f && this.enemySearcher.getClosestEnemy().getAnimalScript().getPrefabIndex() != this.getPrefabIndex())
				{
					this.runFight();
					this.direction(500f, 10f);
				}
				else
				{
					this.run();
				}
			}
			else if (this.distanceToTarget2D < 25f)
			{
				if (this.isEnemyFacingYou(150f) && this.enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 20f && this.enemySearcher.getClosestEnemy().getAnimalScript().getPrefabIndex() != this.getPrefabIndex())
				{
					this.walk();
				}
				else
				{
					this.run();
				}
			}
			else
			{
				this.run();
			}
			break;
		case 10:
			this.motionTarget.transform.position = this.getTargetPoint();
			this.direction(1500f, 10f);
			this.balancing(4500f, 4500f, 10f, 10f);
			// The leap fires only when facing within 10° of the target and a downward ray of at
			// most 5 units hits ground closer than 1.9, so it needs the body near the ground.
			if (this.isFacingEnemy(10f) && Physics.Raycast(this.getHeightReferencePos(), Vector3.down, out this.hit, 5f, this.groundLayer) && this.hit.distance < 1.9f)
			{
				this.legsAnimator.speed = 1f;
				this.armsAnimator.CrossFade("ArmsAttackStance", 0.1f);
				this.legsAnimator.CrossFade("LegJump", 0.3f);
				// The claw collider is enabled for the leap, and a coroutine disables it 2 s later
				// whatever state the machine is in by then.
				this.clawHook1Collider.enabled = true;
				base.StartCoroutine(this.disableClawColliders(2f));
				this.timeInState = 0f;
				this.subState = 11;
			}
			break;
		case 11:
			this.timeInState += Time.deltaTime;
			this.motionTarget.transform.position = this.getTargetPoint();
			this.direction(1500f, 10f);
			// The first check has priority over the upward boost. Above 3.5 the body is pushed
			// down unless it is already falling faster than 1 unit/s.
			if (this.distanceToGround > 3.5f && this.mainRigidBody.velocity.y > -1f)
			{
				this.mainRigidBody.AddForce(new Vector3(0f, -4600f, 0f));
			}
			else if (this.timeInState > 0.2f && this.timeInState < 0.3f && this.motionTarget.transform.position.y > this.mainRigidBody.transform.position.y)
			{
				this.mainRigidBody.AddForce(new Vector3(0f, 1200f, 0f));
			}
			// Leap timeline: 0.2–0.3 s gives a 2800 forward push toward the target, 0.3–0.6 s
			// pulls at mainRigidPullPos with 2600, and after 1.2 s it moves to retreat (8).
			if (this.timeInState > 0.2f && this.timeInState < 0.3f)
			{
				this.mainRigidBody.AddForce(Vector3.Normalize(this.motionTarget.transform.position - this.mainRigidBody.position) * 2800f);
			}
			if (this.timeInState > 0.3f && this.timeInState < 0.6f)
			{
				this.mainRigidBody.AddForceAtPosition(Vector3.Normalize(this.motionTarget.transform.position - this.mainRigidBody.position) * 2600f, this.mainRigidPullPos.position);
			}
			if (this.timeInState > 1.2f)
			{
				this.timeInState = 0f;
				this.subState = 8;
			}
			break;
		}
		// This runs after the switch every frame, except during crush, throw, leap and the held
		// state. Its mass comes from the first claw found holding prey.
		if (this.subState != 5 && this.subState != 6 && this.subState != 100 && this.subState != 11 && (this.piercerL1.isPiercing() || this.piercerL2.isPiercing() || this.piercerR1.isPiercing() || this.piercerR2.isPiercing()))
		{
			float piercedAnimalMass = 0f;
			if (this.piercerL1.isPiercing())
			{
				piercedAnimalMass = this.piercerL1.getPiercedAnimalMass();
			}
			else if (this.piercerL2.isPiercing())
			{
				piercedAnimalMass = this.piercerL2.getPiercedAnimalMass();
			}
			else if (this.piercerR1.isPiercing())
			{
				piercedAnimalMass = this.piercerR1.getPiercedAnimalMass();
			}
			else if (this.piercerR2.isPiercing())
			{
				piercedAnimalMass = this.piercerR2.getPiercedAnimalMass();
			}
			// Worked thresholds: a held mass of 25 leads to a throw (6) and 50 leads to a crush
			// (5). At 120 it deals 45 times the multiplier and releases, and any claw not holding
			// is disabled for 0.5 s.
			if (piercedAnimalMass < 30f)
			{
				this.attackState = 1;
				this.subState = 6;
			}
			else if (piercedAnimalMass < 80f)
			{
				this.attackState = 1;
				this.subState = 5;
			}
			else
			{
				float damage = 45f * this.getPropsOverride().getDamageMultiplier();
				if (this.piercerL1.isPiercing())
				{
					this.piercerL1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
					this.piercerL1.stopPiercing();
				}
				else
				{
					this.piercerL1.disableTemporarily(0.5f);
				}
				if (this.piercerL2.isPiercing())
				{
					this.piercerL2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
					this.piercerL2.stopPiercing();
				}
				else
				{
					this.piercerL2.disableTemporarily(0.5f);
				}
				if (this.piercerR1.isPiercing())
				{
					this.piercerR1.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
					this.piercerR1.stopPiercing();
				}
				else
				{
					this.piercerR1.disableTemporarily(0.5f);
				}
				if (this.piercerR2.isPiercing())
				{
					this.piercerR2.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(damage);
					this.piercerR2.stopPiercing();
				}
				else
				{
					this.piercerR2.disableTemporarily(0.5f);
				}
			}
		}
		// When clawHook1 catches prey, subState becomes 100, which has no switch case, so only
		// this block drives it. timeInState is reused here as a 5 to 8 s countdown.
		if (this.subState != 100)
		{
			if (this.clawHook1.isPiercing())
			{
				this.legsAnimator.speed = 1f;
				this.legsAnimator.CrossFade("LegsAttack", 0.3f);
				this.armsAnimator.CrossFade("ArmsRun", 0.1f);
				this.jointStrengthControl.restoreLimbsStrength();
				this.timeInState = UnityEngine.Random.Range(5f, 8f);
				this.subState = 100;
			}
		}
		else if (this.subState == 100)
		{
			// The hold ends when the countdown runs out or the prey is lost. Then the claw is
			// released, the timer is cleared and the creature retreats (8).
			this.timeInState -= Time.deltaTime;
			if (this.timeInState < 0f || !this.clawHook1.isPiercing())
			{
				this.clawHook1.stopPiercing();
				this.timeInState = 0f;
				this.subState = 8;
			}
		}
		// This is called every fight frame, and the sound helper applies its own time gate.
		this.playAttackSound();
	}

	// Token: 0x06002444 RID: 9284 RVA: 0x000EB630 File Offset: 0x000E9830
	private Vector3 getTargetPoint()
	{
		this.enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass();
		return this.enemySearcher.getClosestEnemyMidPointPosition();
	}

	// Token: 0x06002445 RID: 9285 RVA: 0x000EB658 File Offset: 0x000E9858
	private bool isEnemyFacingYou(float angle)
	{
		// Measures the horizontal direction to the enemy against the enemy's forward vector. An
		// angle above the threshold means the enemy's forward points back toward this creature.
		Vector3 motionTargetDirection = this.getTargetPoint() - this.mainRigidBody.transform.position;
		motionTargetDirection = new Vector3(motionTargetDirection.x, 0f, motionTargetDirection.z);
		return Vector3.Angle(motionTargetDirection, this.enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection()) > angle;
	}

	// Token: 0x06002446 RID: 9286 RVA: 0x000EB6B8 File Offset: 0x000E98B8
	private bool isFacingEnemy(float angle)
	{
		// Returns true when this creature's forward is within the given angle of the horizontal
		// direction to the target.
		Vector3 motionTargetDirection = this.getTargetPoint() - this.mainRigidBody.transform.position;
		motionTargetDirection = new Vector3(motionTargetDirection.x, 0f, motionTargetDirection.z);
		return Vector3.Angle(motionTargetDirection, this.forwardDirection()) < angle;
	}

	// Token: 0x06002447 RID: 9287 RVA: 0x000EB706 File Offset: 0x000E9906
	private IEnumerator disableClawColliders(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Runs once after the delay, even if the claw hook was triggered and released in the
		// meantime.
		this.clawHook1Collider.enabled = false;
		yield break;
	}

	// Token: 0x06002448 RID: 9288 RVA: 0x000EB71C File Offset: 0x000E991C
	private void playAttackSound()
	{
		if (Time.timeSinceLevelLoad > this.nextTimeToPlaySound)
		{
			// Sounds are spaced by a random 2.5 to 4 s measured from level load.
			this.nextTimeToPlaySound = Time.timeSinceLevelLoad + Util.rand(2.5f, 4f);
			Util.playOneOfFiveSounds(this.sound1, this.sound2, this.sound3, this.sound4, this.sound5, this.mainRigidBody.position, 0.5f, 0.8f, "Cavecrawler", 0.5f);
		}
	}

	// Token: 0x06002449 RID: 9289 RVA: 0x000EB78E File Offset: 0x000E998E
	private float enemyHeight()
	{
		// Returning 0 with no enemy would classify as under 5.7 and send the creature into melee.
		if (this.enemySearcher.getClosestEnemy() != null)
		{
			return this.enemySearcher.getClosestEnemy().getHighestPoint().y;
		}
		return 0f;
	}

	// Token: 0x0600244A RID: 9290 RVA: 0x00005426 File Offset: 0x00003626
	public override float minWonderDistance()
	{
		return 5f;
	}

	// Token: 0x0600244B RID: 9291 RVA: 0x0000541C File Offset: 0x0000361C
	public override float maxWonderDistance()
	{
		return 8f;
	}

	// Token: 0x0600244C RID: 9292 RVA: 0x00006FD9 File Offset: 0x000051D9
	public override float minTimeTillHeadTurn()
	{
		return 1f;
	}

	// Token: 0x0600244D RID: 9293 RVA: 0x00006F54 File Offset: 0x00005154
	public override float maxTimeTillHeadTurn()
	{
		return 3f;
	}

	// Token: 0x0600244E RID: 9294 RVA: 0x00003D6C File Offset: 0x00001F6C
	public override float headTurnAnimPhade()
	{
		return 0.15f;
	}

	// Token: 0x0600244F RID: 9295 RVA: 0x00005120 File Offset: 0x00003320
	public override float targetReachedDistance()
	{
		return 1f;
	}

	// Token: 0x06002450 RID: 9296 RVA: 0x00006FD9 File Offset: 0x000051D9
	public override float walkAgainDistance()
	{
		return 5f;
	}

	// Token: 0x06002451 RID: 9297 RVA: 0x000774A1 File Offset: 0x000756A1
	public override float forcedMoveFinalDestinationSeparation()
	{
		return 2.5f;
	}

	// Token: 0x06002452 RID: 9298 RVA: 0x00018A1A File Offset: 0x00016C1A
	protected override float heightConsideredOffGround()
	{
		// The threshold scales with size. For example, a scale of 1.5 gives 12.
		return 8f * this.getPropsOverride().getScale();
	}

	// Token: 0x06002453 RID: 9299 RVA: 0x000E50FF File Offset: 0x000E32FF
	public override void increaseAliveCount()
	{
		// aliveCount is static, so every Cavecrawler instance shares a single counter.
		Cavecrawler.aliveCount++;
	}

	// Token: 0x06002454 RID: 9300 RVA: 0x000E510D File Offset: 0x000E330D
	public override void decreaseAliveCount()
	{
		Cavecrawler.aliveCount--;
	}

	// Token: 0x06002455 RID: 9301 RVA: 0x000EB7C7 File Offset: 0x000E99C7
	protected override IJointStrengthControl getJointStrengthControl()
	{
		return this.jointStrengthControl;
	}

	// Token: 0x06002456 RID: 9302 RVA: 0x000EB7CF File Offset: 0x000E99CF
	public override float getPrice()
	{
		return 70f;
	}

	// Token: 0x06002457 RID: 9303 RVA: 0x000EB7D6 File Offset: 0x000E99D6
	public override int getPrefabIndex()
	{
		// processFightState compares this index against the enemy's, so other Cavecrawlers are
		// never treated as the cautious case.
		return 180;
	}

	// Token: 0x04001D71 RID: 7537
	public CavecrawlerJointStrengthControl jointStrengthControl;

	// Token: 0x04001D72 RID: 7538
	public Animator legsAnimator;

	// Token: 0x04001D73 RID: 7539
	public Animator armsAnimator;

	// Token: 0x04001D74 RID: 7540
	private static int aliveCount;

	// Token: 0x04001D75 RID: 7541
	public Rigidbody armL2Rigidbody;

	// Token: 0x04001D76 RID: 7542
	public Rigidbody armL3Rigidbody;

	// Token: 0x04001D77 RID: 7543
	public Rigidbody armR2Rigidbody;

	// Token: 0x04001D78 RID: 7544
	public Rigidbody armR3Rigidbody;

	// Token: 0x04001D79 RID: 7545
	public Transform armLPullRef1;

	// Token: 0x04001D7A RID: 7546
	public Transform armLPullRef2;

	// Token: 0x04001D7B RID: 7547
	public Transform armRPullRef1;

	// Token: 0x04001D7C RID: 7548
	public Transform armRPullRef2;

	// Token: 0x04001D7D RID: 7549
	public Transform armLPullPos1;

	// Token: 0x04001D7E RID: 7550
	public Transform armLPullPos2;

	// Token: 0x04001D7F RID: 7551
	public Transform armRPullPos1;

	// Token: 0x04001D80 RID: 7552
	public Transform armRPullPos2;

	// Token: 0x04001D81 RID: 7553
	public Transform mainRigidPullPos;

	// Token: 0x04001D82 RID: 7554
	public ClawHook piercerL1;

	// Token: 0x04001D83 RID: 7555
	public ClawHook piercerL2;

	// Token: 0x04001D84 RID: 7556
	public ClawHook piercerR1;

	// Token: 0x04001D85 RID: 7557
	public ClawHook piercerR2;

	// Token: 0x04001D86 RID: 7558
	public GameObject crunchBloodExplosionPrefab;

	// Token: 0x04001D87 RID: 7559
	public AudioClip crushSound;

	// Token: 0x04001D88 RID: 7560
	private int attackState;

	// Token: 0x04001D89 RID: 7561
	private float timeInState;

	// Token: 0x04001D8A RID: 7562
	private float timeTillNextAttack;

	// Token: 0x04001D8B RID: 7563
	private float distanceToTarget2D;

	// Token: 0x04001D8C RID: 7564
	public Rigidbody footL1RigidBody;

	// Token: 0x04001D8D RID: 7565
	public Transform footL1PullPos;

	// Token: 0x04001D8E RID: 7566
	public Rigidbody footR1RigidBody;

	// Token: 0x04001D8F RID: 7567
	public Transform footR1PullPos;

	// Token: 0x04001D90 RID: 7568
	public Rigidbody footL2RigidBody;

	// Token: 0x04001D91 RID: 7569
	public Transform footL2PullPos;

	// Token: 0x04001D92 RID: 7570
	public Rigidbody footR2RigidBody;

	// Token: 0x04001D93 RID: 7571
	public Transform footR2PullPos;

	// Token: 0x04001D94 RID: 7572
	public Rigidbody footL3RigidBody;

	// Token: 0x04001D95 RID: 7573
	public Transform footL3PullPos;

	// Token: 0x04001D96 RID: 7574
	public Rigidbody footR3RigidBody;

	// Token: 0x04001D97 RID: 7575
	public Transform footR3PullPos;

	// Token: 0x04001D98 RID: 7576
	public AudioClip sound1;

	// Token: 0x04001D99 RID: 7577
	public AudioClip sound2;

	// Token: 0x04001D9A RID: 7578
	public AudioClip sound3;

	// Token: 0x04001D9B RID: 7579
	public AudioClip sound4;

	// Token: 0x04001D9C RID: 7580
	public AudioClip sound5;

	// Token: 0x04001D9D RID: 7581
	private float nextTimeToPlaySound;

	// Token: 0x04001D9E RID: 7582
	public ClawHook clawHook1;

	// Token: 0x04001D9F RID: 7583
	public BoxCollider clawHook1Collider;

	// Token: 0x04001DA0 RID: 7584
	private string legsAnimation = "";

	// Token: 0x04001DA1 RID: 7585
	private string armsAnimation = "";
}
