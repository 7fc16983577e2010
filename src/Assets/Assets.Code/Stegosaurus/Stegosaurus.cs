/*
 * Drives one physics-ragdoll stegosaurus through the AI modes of its Dinosaur base class, with
 * each mode split into numbered sub-states held in subState. The state handlers move motionTarget
 * and pick leg, arm and tail animations through the private *Init helpers, which also set
 * activityMode. The movement handlers apply balance and steering forces, and their force sizes
 * depend on which helper ran last. In a fight the body backs toward the enemy and steers with
 * reverseDirection about reverseBackSpine, so the tail swing faces the target. A static alive
 * counter shared by every instance is passed to StegosaurusAudio to space out sounds as the herd
 * grows.
 */
using UnityEngine;
using UnityEngine.AI;

public class Stegosaurus : Dinosaur
{
  /// <summary>
  /// Reference frame for reverseDirection; the target is measured in this transform's local space,
  /// not the back spine's.
  /// </summary>
  public Transform reverseBackSpine;
  public StegosaurusAudio dinoAudio;
  public StegosaurusJointStrengthControl jointStrengthControl;
  /// <summary>
  /// Shared by every Stegosaurus instance; it is changed only through increaseAliveCount and
  /// decreaseAliveCount, and each new value is handed to StegosaurusAudio.
  /// </summary>
  private static int aliveCount = 0;
  /// <summary>
  /// Absolute time on the Time.timeSinceLevelLoad clock; once the clock passes it, a new head
  /// animation is picked and this is pushed 2 to 4 seconds ahead.
  /// </summary>
  private float timeTillNextHeadMovement;
  /// <summary>
  /// Absolute time at which the enemy search stops waiting in sub-state 4 and picks a new point to
  /// walk to.
  /// </summary>
  private float timeTillNextSearchMove;
  /// <summary>
  /// Seconds spent on the current walk; reset when a walk starts and compared with 10 s in the
  /// search and 5 s in the forced run.
  /// </summary>
  private float timeWalking;
  private float distanceToTarget;
  /// <summary>
  /// Seconds the forced walk has spent within 6 units of its target on the same floor; over 6 s the
  /// walk is ended even if the 1 unit goal was never reached.
  /// </summary>
  private float timeWalkingInVicinity;

  protected override void extraStartProcessing()
  {
    // Rigidbody.maxAngularVelocity is in radians per second; raising the cap on both spine bodies
    // lets the large steering torques below turn them faster.
    backSpineRigidBody.maxAngularVelocity = 15f;
    frontSpineRigidBody.maxAngularVelocity = 15f;
  }

  protected override void extraFixedUpdateProcessing()
  {
  }

  protected override void processIdling()
  {
    // Balance forces are applied only while both stability checks pass, but checkBalance runs on
    // every call, including when the body is unstable.
    if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
    {
      balancing(1000f, 5000f, 7f, 7f);
    }
    checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 10000f, 5f);
  }

  protected override void processWalking()
  {
    if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
    {
      balancing(1200f, 5000f, 7f, 7f);
      // Walking adds steering with a small force (4000, speed 2); running uses 16000 and 4.
      direction(4000f, 2f);
    }
    checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 10000f, 5f);
  }

  protected override void processRunning()
  {
    if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
    {
      balancing(1500f, 5000f, 7f, 7f);
      direction(16000f, 4f);
      // Run forces are added only in this mode and, like the other forces, only while the body is
      // stable.
      applyRunForces(2500f, 1500f, 6f);
    }
    checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 10000f, 5f);
  }

  protected override void processAttacking()
  {
    if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
    {
      // Attack uses stronger balancing and steers with reverseDirection, so the rear rather than
      // the front turns to the target; checkBalance also gets 15000 here instead of 10000.
      balancing(5000f, 8000f, 10f, 10f);
      reverseDirection(20000f, 4f);
    }
    checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 15000f, 5f);
  }

  protected override void processIdleState()
  {
    // Sub-state 1 runs idleInit once and then moves to 2, so the crossfade is not restarted on
    // every call.
    if (subState == 1)
    {
      idleInit(0.5f);
      subState = 2;
    }
    // A found enemy ends idling from any sub-state; subState is reset to 1 so processFightState
    // starts with runInit.
    if (enemySearcher.getClosestEnemy() != null)
    {
      motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
      subState = 1;
      mode = AIMode.FIGHT;
    }
    if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
    {
      timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
      // The integer Random.Range excludes its upper bound, so this gives 0 to 4 and each of the
      // five head clips is equally likely.
      int headMotion = Random.Range(0, 5);
      if (headMotion == 0)
        headAnimator.CrossFade("HeadLeft", 0.5f);
      else if (headMotion == 1)
        headAnimator.CrossFade("HeadRight", 0.5f);
      else if (headMotion == 2)
        headAnimator.CrossFade("HeadIdle", 0.5f);
      else if (headMotion == 3)
        headAnimator.CrossFade("HeadLeft2", 0.5f);
      else if (headMotion == 4)
        headAnimator.CrossFade("HeadRight2", 0.5f);
    }
  }

  protected override void processEnemySearchState()
  {
    // Search cycle: 1 idles and schedules a wait, 4 waits, 2 picks a point, 3 walks until it
    // arrives or times out, and then the cycle returns to 4.
    if (subState == 1)
    {
      idleInit(0.5f);
      timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
      subState = 4;
    }
    else if (subState == 2)
    {
      // The new point is offset along the back spine's right and forward axes with their y parts
      // removed, each by a random 5.5 to 9 units times Util.negOrPos(). Example: with right
      // (1,0,0), forward (0,0,1), draws 6 and 8 and factors +1 and -1, the target is position +
      // (6,0,-8).
      motionTarget.transform.position = backSpineRigidBody.transform.position + new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * Random.Range(5.5f, 9f) * Util.negOrPos() + new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) * Random.Range(5.5f, 9f) * Util.negOrPos();
      walkInit(0.5f, 2f);
      timeWalking = 0f;
      subState = 3;
    }
    else if (subState == 3)
    {
      float distance2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
      timeWalking += Time.deltaTime;
      // The walk ends within 1 unit (2D) or after 10 s, so a point that cannot be reached does not
      // stall the search; the next wait is longer, 5 to 9 s.
      if (distance2D < 1f || timeWalking > 10f)
      {
        idleInit(0.5f);
        timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(5f, 9f);
        subState = 4;
      }
    }
    else if (subState == 4 && Time.timeSinceLevelLoad > timeTillNextSearchMove)
      subState = 2;
    // This check runs after the sub-state step, so an enemy found now overrides whatever sub-state
    // was just set.
    if (enemySearcher.getClosestEnemy() != null)
    {
      motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
      subState = 1;
      mode = AIMode.FIGHT;
    }
    // Same random head motion as in processIdleState.
    if (Time.timeSinceLevelLoad <= timeTillNextHeadMovement)
      return;
    timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
    int headMotion = Random.Range(0, 5);
    if (headMotion == 0)
      headAnimator.CrossFade("HeadLeft", 0.5f);
    else if (headMotion == 1)
      headAnimator.CrossFade("HeadRight", 0.5f);
    else if (headMotion == 2)
      headAnimator.CrossFade("HeadIdle", 0.5f);
    else if (headMotion == 3)
      headAnimator.CrossFade("HeadLeft2", 0.5f);
    else if (headMotion == 4)
      headAnimator.CrossFade("HeadRight2", 0.5f);
  }

  protected override void processFightState()
  {
    if (enemySearcher.getClosestEnemy() != null)
    {
      motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
      // The target is moved to the closest damage point on every call, so the distance follows a
      // moving enemy.
      distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
      if (subState == 1)
      {
        runInit(0.5f, 5f);
        headAnimator.CrossFade("HeadIdle", 0.5f);
        subState = 2;
      }
      else if (subState == 2)
      {
        // A charge becomes a backward attack within 10 units if the enemy is not running away, or
        // within 5 units in any case, and only on the same floor. Example: at 8 units with the
        // enemy fleeing, the charge goes on; at 4 units, the attack starts.
        if ((distanceToTarget < 10f && !isEnemyRunningAway() || distanceToTarget < 5f) && sameFloor(motionTarget.transform.position, 1f, 5f))
        {
          attackInitBackwards(0.5f, 3f);
          subState = 3;
        }
      }
      else if (subState == 3)
      {
        // While backing up, it switches to forward at under 4.5 units and goes back to charging
        // when the enemy is fleeing beyond 6, is beyond 12, or is on another floor.
        if (distanceToTarget < 4.5f && sameFloor(motionTarget.transform.position, 1f, 5f))
        {
          attackInitForwards(0.5f, 3f);
          subState = 4;
        }
        else if (distanceToTarget > 6f && isEnemyRunningAway() || distanceToTarget > 12f || !sameFloor(motionTarget.transform.position, 1f, 5f))
          subState = 1;
      }
      else if (subState == 4 && (distanceToTarget > 6.5f || !sameFloor(motionTarget.transform.position, 1f, 5f)))
      {
        // Forward movement turns back to backward past 6.5 units. The gap between 4.5 and 6.5
        // keeps it from flipping direction on every call near one threshold.
        attackInitBackwards(0.5f, 3f);
        subState = 3;
      }
      // Called on every fight call while an enemy exists, whatever the sub-state.
      dinoAudio.processAttackSounds(0.7f);
    }
    else
    {
      subState = 1;
      mode = defaultIdleState;
    }
  }

  private bool isEnemyRunningAway()
  {
    // Needs a non-null closest enemy; both callers are inside the branch where getClosestEnemy()
    // is non-null.
    Vector3 from = motionTarget.transform.position - backSpineRigidBody.transform.position;
    Vector3 to = new Vector3(from.x, 0.0f, from.z);
    // The enemy counts as fleeing when its forward direction is within 90 degrees of the flat
    // vector from this body to the target. Example: target due +z and enemy facing (0,0,1) gives 0
    // degrees, so it counts as running away.
    return Vector3.Angle(to, enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection()) < 90f;
  }

  protected void reverseDirection(float force, float speed)
  {
    // The target's local x on reverseBackSpine gives the side, and that side sets the sign of the
    // yaw rate to reach: angle*speed or -angle*speed.
    Vector3 position = reverseBackSpine.transform.InverseTransformPoint(motionTargetEffective.position);
    float angle = getAngle(position.x, position.z);
    float valueToReach;
    if (position.x > 0f)
      valueToReach = angle * speed;
    else
      valueToReach = -angle * speed;
    // Torque is applied about local y in whichever direction moves the current yaw rate toward
    // valueToReach, and its size is force scaled by differenceClamp of the two rates.
    if (backSpineRigidBody.angularVelocity.y > valueToReach)
      backSpineRigidBody.AddRelativeTorque(new Vector3(0f, -force * differenceClamp(backSpineRigidBody.angularVelocity.y, valueToReach, 5f), 0f));
    else
      backSpineRigidBody.AddRelativeTorque(new Vector3(0f, force * differenceClamp(backSpineRigidBody.angularVelocity.y, valueToReach, 5f), 0f));
  }

  protected override void processForcedRunToDestinationState()
  {
    if (subState == 1)
    {
      // The forced run does not start until both stability checks pass at 0.3, so a body that has
      // just been upset finishes settling first.
      if (!isSidewaysDirectionStable(0.3f) || !isFrontDirectionStable(0.3f))
        return;
      headAnimator.CrossFade("HeadIdle", 0.3f);
      runInit(0.5f, 5f);
      subState = 2;
    }
    else if (subState == 2)
    {
      // Within 4 units and on the same floor (using -1 and 4 rather than the fight's 1 and 5), the
      // run slows to a walk for the last stretch.
      if (Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) >= 4f || !sameFloor(motionTarget.transform.position, -1f, 4f))
        return;
      walkInit(0.5f, 2f);
      timeWalking = 0.0f;
      subState = 3;
    }
    else
    {
      if (subState != 3)
        return;
      float distance2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
      timeWalking += Time.deltaTime;
      // It finishes on reaching 1 unit on the same floor, or after 5 s of walking whatever the
      // distance.
      if ((distance2D >= 1f || !sameFloor(motionTarget.transform.position, -1f, 4f)) && timeWalking <= 5f)
        return;
      subState = 1;
      mode = defaultIdleState;
    }
  }

  protected override void processForcedWalkToDestinationState()
  {
    if (subState == 1)
    {
      if (!isSidewaysDirectionStable(0.3f) || !isFrontDirectionStable(0.3f))
        return;
      headAnimator.CrossFade("HeadIdle", 0.3f);
      walkInit(0.5f, 2f);
      // Reset here because this counter only grows within 6 units of the target and is never
      // cleared elsewhere.
      timeWalkingInVicinity = 0.0f;
      subState = 2;
    }
    else
    {
      if (subState != 2)
        return;
      float distance2D = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
      // Arrival sets the idle mode, but the vicinity timeout check below still runs on this call;
      // with subState already 1 it only sets the same values again.
      if (distance2D < 1f && sameFloor(motionTarget.transform.position, -1f, 4f))
      {
        subState = 1;
        mode = defaultIdleState;
      }
      else if (distance2D < 6f && sameFloor(motionTarget.transform.position, -1f, 4f))
        timeWalkingInVicinity += Time.deltaTime;
      if (timeWalkingInVicinity <= 6f)
        return;
      subState = 1;
      mode = defaultIdleState;
    }
  }

  private void idleInit(float crossPhade)
  {
    // Each *Init helper sets activityMode, which chooses the force routine, and crossfades all
    // three body animators together so legs, arms and tail stay in one gait.
    activityMode = ActivityMode.IDLE;
    legsAnimator.CrossFade("BackIdle", crossPhade);
    armsAnimator.CrossFade("FrontIdle", crossPhade);
    tailAnimator.CrossFade("TailIdle", crossPhade);
    legsAnimator.speed = 1f;
    armsAnimator.speed = 1f;
    tailAnimator.speed = 1f;
  }

  private void walkInit(float crossPhade, float walkSpeed)
  {
    activityMode = ActivityMode.WALK;
    legsAnimator.CrossFade("BackWalk", crossPhade);
    armsAnimator.CrossFade("FrontWalk", crossPhade);
    // The tail keeps its idle clip while walking, but its playback speed is still scaled with the
    // legs.
    tailAnimator.CrossFade("TailIdle", crossPhade);
    legsAnimator.speed = walkSpeed;
    armsAnimator.speed = walkSpeed;
    tailAnimator.speed = walkSpeed;
  }

  private void runInit(float crossPhade, float runSpeed)
  {
    activityMode = ActivityMode.RUN;
    legsAnimator.CrossFade("BackRun", crossPhade);
    armsAnimator.CrossFade("FrontRun", crossPhade);
    tailAnimator.CrossFade("TailIdle", crossPhade);
    legsAnimator.speed = runSpeed;
    armsAnimator.speed = runSpeed;
    tailAnimator.speed = runSpeed;
  }

  private void attackInitForwards(float crossPhade, float runSpeed)
  {
    activityMode = ActivityMode.ATTACK;
    legsAnimator.CrossFade("BackWalk", crossPhade);
    armsAnimator.CrossFade("FrontWalk", crossPhade);
    // Attack helpers play TailSwing at normal speed (1) while the legs and arms use runSpeed.
    tailAnimator.CrossFade("TailSwing", crossPhade);
    legsAnimator.speed = runSpeed;
    armsAnimator.speed = runSpeed;
    tailAnimator.speed = 1f;
  }

  private void attackInitBackwards(float crossPhade, float runSpeed)
  {
    activityMode = ActivityMode.ATTACK;
    legsAnimator.CrossFade("BackWalkBackwards", crossPhade);
    armsAnimator.CrossFade("FrontWalkBackwards", crossPhade);
    tailAnimator.CrossFade("TailSwing", crossPhade);
    legsAnimator.speed = runSpeed;
    armsAnimator.speed = runSpeed;
    tailAnimator.speed = 1f;
  }

  protected override float heightConsideredOffGround()
  {
    // Scales with the prop's scale; a scale of 2 gives 10 units.
    return 5f * (float) this.getPropsOverride().getScale();
  }

  /// <summary>
  /// The pre-increment passes the new count: with 4 alive, spawning one passes 5, the first value
  /// that lengthens the sound periods.
  /// </summary>
  public override void increaseAliveCount() => StegosaurusAudio.updatePeriodTimes((float) ++aliveCount);

  public override void decreaseAliveCount() => StegosaurusAudio.updatePeriodTimes((float) --aliveCount);

  protected override IJointStrengthControl getJointStrengthControl() => (IJointStrengthControl) jointStrengthControl;

  public override float forcedMoveFinalDestinationSeparation()
  {
    return 2.5f;
  }

  public override float getPrice()
  {
    return 80f;
  }

  public override int getPrefabIndex()
  {
    return 48;
  }
}
