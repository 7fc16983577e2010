/*
 * Runs the AI for a physics-driven dragon enemy. The per-state handlers inherited from DragonUnit
 * steer the body through fly and balancing calls with tuned arguments. processFightState is a
 * numbered subState machine for grab and bite attack runs, and headAction runs beside it on each
 * fight frame as its own headState machine that picks fire, a close bite or a roar. airBorne and
 * lastKnownLandPoint are kept up to date in fixed update so that idle and fight can send the
 * dragon back down to land. The animation helpers cross-fade only when the requested clip changes,
 * so handlers can call them on every frame.
 */
using UnityEngine;
using System;

public class Dragon: DragonUnit {

	public DragonJointStrengthControl jointStrengthControl;
	public AudioClip sound1;
	public AudioClip sound2;
	public AudioClip sound3;
	public ClawHook jawBite;
	public ClawHook footLClaw;
	public ClawHook footRClaw;
	public Rigidbody leftFootRigidBody;
	public Rigidbody rightFootRigidBody;
	public Rigidbody headRigidBody;
	public Transform neckPos;
	public Transform headPullRef;
	public Transform headPullPos1;
	public Transform headPullPos2;
	public Transform leftFootPullPos;
	public Transform rightFootPullPos;
	public Transform directioner;
	public DragonFire dragonFire;
	public Transform dragonFireTrans;
	public Transform dragonFireRefPos;
	public Transform dragonFirePullPos;
	public Transform dragonFireTargetDir;
	public int prefabIndex;
	
	protected override void extraStartProcessing ()
	{
		// The fire range grows with the prop scale; a scale of 2 gives a range of 76 to 82.
		cruisingAltitudeAdj = Util.rand (14f, 17f);
		distanceToFire = Util.rand (38f, 41f) * getPropsOverride().getScale();
	}
	
	private float nextTimeCanFire;
	private float nextTimeCanBite;
	private float nextTimeCanSound;
	private float distanceToFire;
	/// <summary>
	/// This is static, so it is shared by every dragon and spaces roars from all of them by 2 to 3
	/// seconds.
	/// </summary>
	private static float nextTimeCanSoundGlobal;
	private float cruisingAltitudeAdj;
	/// <summary>
	/// This value is passed to every fly call in this class.
	/// </summary>
	private float minLiftForBalance = 5380;
	
	protected override void turnOnAIExtra()
	{
		// The first roar can come 2 to 6 seconds after the AI starts.
		nextTimeCanSound = Time.timeSinceLevelLoad + Util.rand (2f, 6f);
	}
	
	bool airBorne;
	Vector3 lastKnownLandPoint;
	
	protected override void extraFixedUpdateProcessing ()
	{
		// The land point is stored only on the frame the dragon climbs above 4, so it keeps the
		// ground position under the takeoff spot until the dragon comes back down to 4 or lower.
		if (distanceToGround > 4) {
			if (!airBorne) {
				airBorne = true;
				lastKnownLandPoint = groundPos;
			}
		}
		else {
			airBorne = false;
		}
	}
	
	protected override void processIdling ()
	{
		balancing (5000, 5000, 7, 7);
	}
	
	protected override void processWalking ()
	{
		balancing (5000, 5000, 7, 7);
	}
	
	protected override void processAttacking ()
	{
		balancing (5000, 5000, 7, 7);
	}
	
	protected override void processFlying ()
	{
		float distSep2D = Util.getDistance2D (backSpineRigidBody.position, motionTarget.position);
		fly (16, 25f, 50000, 0.55f, 0.5f, distSep2D, 35, 0, cruisingAltitudeAdj, 0f, groundPos, motionTarget.position, minLiftForBalance, 3f, 1.5f, 500, 1200, 12000f, 20f, 25f);
		// When the dragon is within 8 horizontally of its target and within 6 of the ground, it
		// switches to the idle leg pose for landing.
		if (distSep2D < 8 && distanceToGround < 6) {
			legsAnimatorPlay ("LegsIdle", 0.5f);
		}
		else {
			legsAnimatorPlay ("LegsFly", 0.5f);
		}
		balancing (5000, 5000, 7, 7);
	}
	
	protected override void processIdleState ()
	{
		// Sub-state 1 does the one-time idle setup and then moves to 2.
		if (subState == 1) {
			idleInit (0.5f);
			frontSpineRef.localEulerAngles = new Vector3(0,0,0);
			subState = 2;
		}
		
		// Seeing an enemy switches to FIGHT with subState reset to 1, so the fight begins with the
		// approach. The rest of this method still runs on this frame.
		if (enemySearcher.getClosestEnemy () != null) {	
			subState = 1;
			mode = AIMode.FIGHT;
		}
		
		// Every 2 to 3 seconds a random head animation is picked.
		if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
			timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range (2f, 3f);
			int actionType = Util.rand (1, 5);
			if (actionType == 1) {
				headAnimatorPlay ("HeadLeft1", 0.7f);
			}
			else if (actionType == 2) {
				headAnimatorPlay ("HeadRight1", 0.7f);
			}
			else if (actionType == 3) {
				headAnimatorPlay ("HeadIdle", 0.7f);
			}
			else if (actionType == 4) {
				headAnimatorPlay ("HeadLeft2", 0.7f);
			}
			else if (actionType == 5) {
				headAnimatorPlay ("HeadRight2", 0.7f);
			}
		}
		// An idle dragon still in the air is forced to run to a point 5 ahead of its ground
		// position. That state ends within 2.5 horizontally and below 3.5, which brings it down.
		if (airBorne) {
			forceAnimalToRunToDestination (groundPos + forwardDirection () * 5f);
		}
	}
	
	protected override void processEnemySearchState()
	{
		processIdleState ();
	}
	
	IAnimalInfo chosenEnemy;
	Vector3 closestDamagePoint;
	/// <summary>
	/// timeInState counts up in some sub-states and down in others; attackState holds the step
	/// inside sub-states 7 and 8.
	/// </summary>
	float distanceToTarget2D, distanceToEnemy, timeInState;
	int attackState;
	float timeInHeadState;
	
	/// <summary>
	/// Sub-state path: 1 approach; then 2 (claws) or 5 (jaw); 2 leads to 3 (grab window), then 4
	/// (carry) or 8; 5 leads to 6 (bite window), then 7 (hold and throw) or 8; 8 is the retreat
	/// cooldown, which goes back to 1.
	/// </summary>
	protected override void processFightState ()
	{
		if (enemySearcher.getClosestEnemy () != null) {
			headAction ();
			if (subState == 1) {
				activityMode = ActivityMode.ATTACK;
				jointStrengthControl.setLegsNormalStrength ();
				motionTarget.position = enemySearcher.getClosestDamagePointPosition ();
				distanceToTarget2D = Util.getDistance2D (backSpineRigidBody.position, motionTarget.position);
				legsAnimatorPlay ("LegsFly", 0.3f);
				fly (16, 25f, 50000, 0.8f, 0.5f, 100, 35, 0, cruisingAltitudeAdj / 1.5f, cruisingAltitudeAdj / 1.5f, groundPos, motionTarget.position, minLiftForBalance, 3f, 1.5f, 500, 1200, 25000f, 20f, 0);
				// Within 40 units, targets heavier than 50 mass are taken with the foot claws and
				// lighter ones with the jaw.
				if (distanceToTarget2D < 40) {
					chosenEnemy = enemySearcher.getClosestEnemy ();
					if (chosenEnemy.getAnimalScript ().getAnimalMass () > 50) {
						subState = 2;
					}
					else {
						subState = 5;
					}
				}
			}
			else if (subState == 2) {
				motionTarget.position = enemySearcher.getClosestDamagePointPosition ();
				distanceToTarget2D = Util.getDistance2D (backSpineRigidBody.position, motionTarget.position);
				// Sub-state 2 closes in with stronger fly settings and shows the grab leg pose
				// from 20 units.
				fly (16, 30f, 80000, 1f, 0.5f, distanceToTarget2D, 40, 10, cruisingAltitudeAdj / 2, 2f, groundPos, motionTarget.position, minLiftForBalance, 3f, 3f, 3000, 1200, 50000f, 20f, 0);
				if (distanceToTarget2D < 20) {
					legsAnimatorPlay ("LegsGrab", 0.3f);
				}
				if (distanceToTarget2D < 10) {
					{
						// The target is pushed 50 units ahead so the dragon sweeps through the
						// enemy rather than stopping on it.
						motionTarget.position = motionTarget.position + forwardDirection () * 50;
						timeInState = 0;
						subState = 3;
					}
				}
			}
			else if (subState == 3) {
				// Sub-state 3 is a grab window of up to 1 second, with each foot pulled toward the
				// damage point at 3000 force.
				jointStrengthControl.setLegsGrabStrength ();
				fly (16, 999f, 120000, 1.5f, 0.5f, 100, 40, 6, 2, 2, groundPos, motionTarget.position, minLiftForBalance, 3f, 1.5f, 3000, 1200, 50000f, 20f, 0);
				leftFootRigidBody.AddForceAtPosition (Vector3.Normalize (enemySearcher.getClosestDamagePointPosition () - leftFootRigidBody.position) * 3000, leftFootPullPos.position);
				rightFootRigidBody.AddForceAtPosition (Vector3.Normalize (enemySearcher.getClosestDamagePointPosition () - rightFootRigidBody.position) * 3000, rightFootPullPos.position);
				timeInState += Time.deltaTime;
				// The piercing check comes after the timeout, so a claw that hooks on the timeout
				// frame still leads to carrying (4), not retreat.
				if (timeInState > 1) {
					attackState = 1;
					subState = 8;
				}
				if (footLClaw.isPiercing () || footRClaw.isPiercing ()) {
					{
						// The carry heads 200 units forward, and timeInState becomes a 3 to 4
						// second countdown.
						motionTarget.position = backSpineRigidBody.position + forwardDirection () * 200;
						timeInState = Util.rand (3f, 4f);
						subState = 4;
					}
				}
			}
			else if (subState == 4) {
				jointStrengthControl.setLegsNormalStrength ();
				fly (16, 999f, 50000, 0.55f, 0.5f, 100, 40, 6, cruisingAltitudeAdj / 2, cruisingAltitudeAdj / 2, groundPos, motionTarget.position, minLiftForBalance, 3f, 1.5f, 3000, 1200, 12000f, 20f, 0);
				timeInState -= Time.deltaTime;
				// The carry ends when the countdown runs out or both claws have let go; both claws
				// are then released before the retreat.
				if (timeInState < 0 || (!footLClaw.isPiercing () && !footRClaw.isPiercing ())) {
					footLClaw.stopPiercing ();
					footRClaw.stopPiercing ();
					attackState = 1;
					subState = 8;
				}
			}
			else if (subState == 5) {
				motionTarget.position = enemySearcher.getClosestDamagePointPosition ();
				distanceToTarget2D = Util.getDistance2D (backSpineRigidBody.position, motionTarget.position);
				fly (16, 30f, 80000, 1f, 0.5f, distanceToTarget2D, 40, 12, cruisingAltitudeAdj / 2, 1f, groundPos, motionTarget.position, minLiftForBalance, 3f, 3f, 3000, 1200, 50000f, 20f, 0);
				// Sub-state 5 is the jaw approach, which closes to 12 units instead of 10.
				if (distanceToTarget2D < 12) {
					{
						motionTarget.position = motionTarget.position + forwardDirection () * 50;
						timeInState = 0;
						subState = 6;
					}
				}
			}
			else if (subState == 6) {
				fly (16, 999f, 120000, 1.5f, 0.5f, 100, 40, 6, 1f, 1f, groundPos, motionTarget.position, minLiftForBalance, 3f, 1.5f, 3000, 1200, 50000f, 20f, 0);
				timeInState += Time.deltaTime;
				if (timeInState > 1) {
					attackState = 1;
					subState = 8;
				}
				// As in sub-state 3, a hook on the timeout frame overrides the retreat.
				if (jawBite.isPiercing ()) {
					{
						motionTarget.position = backSpineRigidBody.position + forwardDirection () * 200;
						attackState = 1;
						subState = 7;
					}
				}
			}
			else if (subState == 7) {
				fly (16, 999f, 50000, 0.55f, 0.5f, 100, 40, 6, cruisingAltitudeAdj / 2, cruisingAltitudeAdj / 2, groundPos, motionTarget.position, minLiftForBalance, 3f, 1.5f, 3000, 1200, 12000f, 20f, 0);
				// In sub-state 7 the dragon holds for 2 to 3 seconds, plays a random throw
				// animation, and then lets go 1 second later.
				if (attackState == 1) {
					timeInState = Util.rand (2f, 3f);
					attackState = 2;
				}
				else if (attackState == 2) {
					timeInState -= Time.deltaTime;
					if (timeInState < 0) {
						int headAction = Util.rand (1, 4);
						if (headAction == 1) {
							headAnimatorPlay ("HeadThrowLeft", 0.2f);
						}
						else if (headAction == 2) {
							headAnimatorPlay ("HeadThrowRight", 0.2f);
						}
						else if (headAction == 3) {
							headAnimatorPlay ("HeadThrowUp", 0.2f);
						}
						else if (headAction == 4) {
							headAnimatorPlay ("HeadThrowDown", 0.2f);
						}
						timeInState = 0;
						attackState = 3;
					}
				}
				else if (attackState == 3) {
					timeInState += Time.deltaTime;
					if (timeInState > 1) {
						jawBite.stopPiercing ();
						attackState = 1;
						subState = 8;
					}
				}
				// This check runs after the steps above, so a bite that comes loose at any point
				// sends the dragon into the retreat.
				if (!jawBite.isPiercing ()) {
					attackState = 1;
					subState = 8;
				}
			}
			else if (subState == 8) {
				distanceToTarget2D = Util.getDistance2D (backSpineRigidBody.position, enemySearcher.getClosestDamagePointPosition ());
				legsAnimatorPlay ("LegsFly", 0.3f);
				fly (16, 999f, 50000, 0.55f, 0.5f, 100, 40, 10, cruisingAltitudeAdj / 1.5f, cruisingAltitudeAdj / 1.5f, groundPos, groundPos, minLiftForBalance, 3f, 1.5f, 500, 1200, 12000f, 20f, 0);
				// On entry, all hooks are released and a cooldown of 3.5 to 4.5 seconds starts.
				// The approach starts again when the cooldown ends or the target is more than 50
				// units away horizontally.
				if (attackState == 1) {
					timeInState = Util.rand (3.5f, 4.5f);
					jawBite.stopPiercing ();
					footLClaw.stopPiercing ();
					footRClaw.stopPiercing ();
					motionTarget.position = backSpineRigidBody.position + forwardDirection () * 200;
					attackState = 2;
				}
				else if (attackState == 2) {
					timeInState -= Time.deltaTime;
					if (timeInState < 0 || distanceToTarget2D > 50) {
						subState = 1;
					}
				}
			}
		}
		else {
			// With no enemy left after a rescan, fire is switched off, joint strengths are reset,
			// and the dragon flies back to its last takeoff point.
			enemySearcher.scanForEnemies ();
			if (enemySearcher.getClosestEnemy () == null) {
				dragonFire.enabled = false;
				jointStrengthControl.setNeckNormalStrength ();
				jointStrengthControl.setLegsNormalStrength ();
				forceAnimalToRunToDestination (lastKnownLandPoint);
			}
		}
	}
	
	int headState = 1;
	string headAnimation = "";
	string legsAnimation = "";
	
	/// <summary>
	/// In state 1 the head chooses, in priority order, fire (10 to 12 second cooldown, lasts 2 to
	/// 2.5 seconds), bite (1.5 to 2 second cooldown, lasts 0.6 seconds), then roar (lasts 1.2
	/// seconds). It only chooses while the jaw is not hooked.
	/// </summary>
	void headAction ()
	{
		if (headState == 1) {
			headAnimatorPlay ("HeadIdle", 0.1f);
			jointStrengthControl.setNeckNormalStrength ();
			if (!jawBite.isPiercing ()) {
				// Fire range is measured from headPullRef, while the bite range of 5 is measured
				// from neckPos.
				if (Time.timeSinceLevelLoad > nextTimeCanFire && Vector3.Distance (enemySearcher.getClosestDamagePointPosition (), headPullRef.position) < distanceToFire) {
					nextTimeCanFire = Time.timeSinceLevelLoad + Util.rand (10f, 12f);
					//Dragon Fire Attack
					dragonFire.enabled = true;
					timeInHeadState = Util.rand (2f, 2.5f);
					headState = 2;
				}
				else if (Time.timeSinceLevelLoad > nextTimeCanBite && Vector3.Distance (enemySearcher.getClosestDamagePointPosition (), neckPos.position) < 5) {
					nextTimeCanBite = Time.timeSinceLevelLoad + Util.rand (1.5f, 2);
					timeInHeadState = 0;
					headState = 3;
				}
				else if (Time.timeSinceLevelLoad > nextTimeCanSound && Time.timeSinceLevelLoad > nextTimeCanSoundGlobal) {
					nextTimeCanSound = Time.timeSinceLevelLoad + Util.rand (5, 8);
					nextTimeCanSoundGlobal = Time.timeSinceLevelLoad + Util.rand (2, 3);
					Util.playOneOfThreeSounds (sound1, sound2, sound3, headRigidBody.position, 0.5f, 0.8f);
					headAnimatorPlay ("HeadSound", 0.1f);
					timeInHeadState = 0;
					headState = 4;
				}
			}
		}
		else if (headState == 2) {
			headAnimatorPlay ("HeadOpenMouth", 0.1f);
			jointStrengthControl.setNeckFireStrength ();
			// The head is pulled toward the target, and the aim is kept within 0.2 rad of the
			// reference forward. The fire transform then turns toward that aim at up to 2 rad per
			// second, which is 0.04 rad per frame at 50 fps.
			headRigidBody.AddForceAtPosition (Vector3.Normalize (enemySearcher.getClosestDamagePointPosition () - dragonFireRefPos.position) * 3000, dragonFirePullPos.position);
			Vector3 faceDir = Vector3.RotateTowards (dragonFireRefPos.forward, enemySearcher.getClosestDamagePointPosition () - dragonFireRefPos.position, 0.2f, 0);
			dragonFireTargetDir.rotation = Quaternion.LookRotation (faceDir);
			faceDir = Vector3.RotateTowards (dragonFireTrans.forward, dragonFireTargetDir.forward, 2 * Time.deltaTime, 0);
			dragonFireTrans.rotation = Quaternion.LookRotation (faceDir);
			timeInHeadState -= Time.deltaTime;
			if (timeInHeadState < 0) {
				dragonFire.enabled = false;
				headState = 1;
			}
		}
		else if (headState == 3) {
			headAnimatorPlay ("HeadOpenMouth", 0.1f);
			jointStrengthControl.setNeckBiteStrength ();
			// The bite pull acts at the midpoint of the two head pull points.
			headRigidBody.AddForceAtPosition (Vector3.Normalize (enemySearcher.getClosestDamagePointPosition () - headPullRef.position) * 4000, (headPullPos1.position + headPullPos2.position) / 2);
			timeInHeadState += Time.deltaTime;
			if (timeInHeadState > 0.6f) {
				headState = 1;
			}
		}
		else if (headState == 4) {
			timeInHeadState += Time.deltaTime;
			if (timeInHeadState > 1.2f) {
				headState = 1;
			}
		}
	}
	
	protected override void processForcedRunToDestinationState ()
	{
		// Sub-state 1 enters fly mode. Sub-state 2 waits until the dragon is within 2.5
		// horizontally and below 3.5, then returns to the default idle state.
		if (subState == 1) {
			headAnimatorPlay ("HeadIdle", 0.3f);
			flyInit ();
			subState = 2;
		}
		else if (subState == 2) {
			if (Util.getDistance2D (backSpineRigidBody.position, motionTarget.position) < 2.5f && distanceToGround < 3.5f) {
				subState = 1;
				mode = defaultIdleState;
			}
		}
		
		// Spotting an enemy overrides the forced move and starts a fight.
		if (enemySearcher.getClosestEnemy () != null) {	
			subState = 1;
			mode = AIMode.FIGHT;
		}
	}
	
	protected override void processForcedWalkToDestinationState ()
	{
		processForcedRunToDestinationState ();
	}
	
	void idleInit (float crossPhade)
	{
		activityMode = ActivityMode.IDLE;
		legsAnimatorPlay ("LegsIdle", crossPhade);
		wingsAnimatorPlay ("WingsIdle", crossPhade, 1);
	}
	
	void flyInit () 
	{
		activityMode = ActivityMode.FLY;
	}
	
	/// <summary>
	/// headAnimation starts empty, so the first call always plays. Repeated calls with the same
	/// clip on every frame do not restart the fade.
	/// </summary>
	public void headAnimatorPlay (String anim, float crossPhade)
	{
		if (headAnimation != anim) {
			headAnimation = anim;
			headAnimator.CrossFade (anim, crossPhade);
		}
	}
	
	void legsAnimatorPlay (String anim, float crossPhade)
	{
		if (legsAnimation != anim) {
			legsAnimation = anim;
			legsAnimator.CrossFade (anim, crossPhade);
		}
	}
	
	
	float timeTillNextHeadMovement;
	
	/// <summary>
	/// This applies the same aiming as fire head state 2 but does not enable the fire or use any
	/// timer. With no damage point, it rescans and aims on a later call.
	/// </summary>
	public void FireRide ()
	{
		if (enemySearcher.getClosestDamagePoint () == null) {
			enemySearcher.scanForEnemies ();
			return;
		}
		headRigidBody.AddForceAtPosition (Vector3.Normalize (enemySearcher.getClosestDamagePointPosition () - dragonFireRefPos.position) * 3000, dragonFirePullPos.position);
		Vector3 faceDir = Vector3.RotateTowards (dragonFireRefPos.forward, enemySearcher.getClosestDamagePointPosition () - dragonFireRefPos.position, 0.2f, 0);
		dragonFireTargetDir.rotation = Quaternion.LookRotation (faceDir);
		faceDir = Vector3.RotateTowards (dragonFireTrans.forward, dragonFireTargetDir.forward, 2 * Time.deltaTime, 0);
		dragonFireTrans.rotation = Quaternion.LookRotation (faceDir);
	}
	
	public void overrideDirection (float force, float speed)
	{
		// This passes a fixed third argument of 0.5 to direction.
		direction (force, speed, 0.5f);
	}
	
	public void overrideBalacing (float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
	{
		balancing (forwardBalancingForce, sidewaysBalancingForce, forwardBalancingSpeed, sidewaysBalancingSpeed);
	}
	
	protected override float heightConsideredOffGround ()
	{
		return 10000;
	}
	
	/// <summary>
	/// This count is static, shared by all dragons, and changed only by callers of the two methods
	/// below.
	/// </summary>
	static int aliveCount = 0;
	
	public override void increaseAliveCount ()
	{
		aliveCount++;
	}
	
	public override void decreaseAliveCount ()
	{
		aliveCount--;
	}

	protected override IJointStrengthControl getJointStrengthControl ()
	{
		return jointStrengthControl;
	}
	
	public override float forcedMoveFinalDestinationSeparation ()
	{
		return 4;
	}
	
	public override float getPrice () 
	{
		return 400;
	}
	
	public override int getPrefabIndex ()
	{
		return prefabIndex;
	}
}
