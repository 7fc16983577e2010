/*
 * Runs the emperor scorpion's AI as a set of modes (idle, enemy search, fight, forced run, forced
 * walk), each split into numbered subState steps. Per-mode handlers move the motionTarget, switch
 * leg and arm animations, and change mode when they detect an enemy or arrive at the target.
 * Separate per-activity handlers apply balance, steering and motion forces, but only while the
 * body is stable. Every tick they also apply restoreSideBalance to keep the scorpion upright. In
 * fight mode the scorpion closes in and plays an arm attack, then fires timed stings that enable
 * the venom collider, stiffen the tail and pull the sting toward the target for a short window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EmperorScorpion : Snakes
{
    public EmperorScorpionJointStrengthControl jointStrengthControl;
    public Animator legsAnimator;
    public Animator armsAnimator;
    public Rigidbody stingRigidBody;
    public Transform stingPullPosition;
    public Collider venomInjectorCollider;
    public ClawHook jawBite1;
    public ClawHook jawBite2;

    /// <summary>
    /// This count is static, so every scorpion instance shares it. increaseAliveCount and
    /// decreaseAliveCount are the only code here that change it.
    /// </summary>
    private static int aliveCount = 0;
    /// <summary>
    /// timeTillNextSearchMove, nextTimeCanSting and timeUntilToApplyStingForce are absolute times
    /// on the Time.timeSinceLevelLoad clock. timeWalking is a running total in seconds.
    /// </summary>
    private float timeTillNextSearchMove;
    private float timeWalking;
    private float nextTimeCanSting;
    private float timeUntilToApplyStingForce;

    protected override void extraStartProcessing()
    {
        headRigidBody.maxAngularVelocity = 15f;
        // The venom collider starts off and is switched on only during a sting, from sting() until
        // the setTailNormalStrength coroutine runs.
        venomInjectorCollider.enabled = false;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balancing runs only when both stability checks pass. restoreSideBalance runs every tick
        // anyway, so a scorpion that has tipped over still gets righted.
        if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
        {
            balancing(400f, 400f, 5f, 5f);
        }
        restoreSideBalance();
    }

    protected override void processWalking()
    {
        if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
        {
            balancing(400f, 400f, 5f, 5f);
            direction(400f, 5f);
            applyMotionForces(350f, 200f, 1.4f);
        }
        restoreSideBalance();
    }

    protected override void processRunning()
    {
        if (isFrontDirectionStable(0.3f) && isSidewaysDirectionStable(0.3f))
        {
            balancing(400f, 400f, 5f, 5f);
            // Running steers harder than walking (700/10 against 400/5) and uses larger motion
            // values (600, 300, 4.2 against 350, 200, 1.4).
            direction(700f, 10f);
            applyMotionForces(600f, 300f, 4.2f);
        }
        restoreSideBalance();
    }

    protected override void processAttacking()
    {
    }

    // Force for side to be up (otherwise scorpion flips)
    private void restoreSideBalance()
    {
        // When up.y is below 0 the body is upside down: it gets an upward push of 300 plus a roll
        // torque of ±1000 whose sign follows right.y. When the body is upright, torque is applied
        // only once the roll is steep, with right.y beyond ±0.8. Example: right.y = 0.9 gives
        // -1000 about the local z axis, while anything between -0.8 and 0.8 gets nothing.
        if (headRigidBody.transform.up.y < 0f)
        {
            headRigidBody.AddForce(Vector3.up * 300f);
            if (headRigidBody.transform.right.y > 0f)
            {
                headRigidBody.AddRelativeTorque(0f, 0f, -1000f);
            }
            else
            {
                headRigidBody.AddRelativeTorque(0f, 0f, 1000f);
            }
        }
        else
        {
            if (headRigidBody.transform.right.y > 0.8f)
            {
                headRigidBody.AddRelativeTorque(0f, 0f, -1000f);
            }
            else
            {
                if (headRigidBody.transform.right.y < -0.8f)
                {
                    headRigidBody.AddRelativeTorque(0f, 0f, 1000f);
                }
            }
        }
    }

    protected override void processIdleState()
    {
        if (subState == 1)
        {
            // subState 1 runs idleInit once and then moves to 2, so the animations are not
            // cross-faded again on every call.
            idleInit(0.5f);
            subState = 2;
        }

        // On finding an enemy, subState goes back to 1 so that processFightState starts from its
        // run-init step.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }
    }

    /// <summary>
    /// The steps cycle 1 → 4 (wait 1–3 s) → 2 (pick a target) → 3 (walk) → 4 (wait 3–5 s) → 2, and
    /// so on.
    /// </summary>
    protected override void processEnemySearchState()
    {
        if (subState == 1)
        {
            idleInit(0.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
            subState = 4;
        }
        else if (subState == 2)
        {
            // The new target is offset from the head along its right and forward directions,
            // flattened onto the ground plane. Each offset is a random 5–7 units scaled by
            // Util.negOrPos().
            motionTarget.transform.position = headRigidBody.transform.position
                                              + new Vector3(headRigidBody.transform.right.x, 0f,
                                                  headRigidBody.transform.right.z) * UnityEngine.Random.Range(5f, 7f) *
                                              Util.negOrPos()
                                              + new Vector3(headRigidBody.transform.forward.x, 0f,
                                                  headRigidBody.transform.forward.z) * UnityEngine.Random.Range(5f, 7f) *
                                              Util.negOrPos();
            walkInit(0.5f, 2f);
            timeWalking = 0f;
            subState = 3;
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;

            // Walking ends when the scorpion is within 1 unit of the target or has walked for more
            // than 10 s, so an unreachable target cannot trap it.
            if (distance < 1f || timeWalking > 10f)
            {
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 5f);
                idleInit(0.5f);
                subState = 4;
            }
        }
        else if (subState == 4)
        {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }

        // This check comes after the step logic, so an enemy takes over whatever step ran during
        // the same call.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // The target is moved to the closest damage point on every call, so the scorpion keeps
            // following a moving enemy.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            if (subState == 1)
            {
                runInit(0.5f, 6f);
                subState = 2;
            }
            else
            {
                if (subState == 2)
                {
                    float distance = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
                    // The attack starts within 4 units but stops only beyond 5 units. This 1-unit
                    // gap keeps the state from flipping back and forth near the edge.
                    if (distance < 4f && sameFloor(motionTarget.transform.position, 3f, 1f))
                    {
                        armsAnimator.CrossFade("ArmsAttack", 0.5f);
                        subState = 3;
                    }
                }
                else
                {
                    if (subState == 3)
                    {
                        float distance = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
                        // sting runs on every call in subState 3, but it fires only when its own
                        // cooldown, facing and distance checks pass.
                        sting(distance, motionTarget.transform.position);
                        if (distance > 5f || !sameFloor(motionTarget.transform.position, 3f, 1f))
                        {
                            subState = 1;
                        } 
                    }
                }
            }
        }
        else
        {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// A sting fires only when three checks pass: the cooldown is over, the target is in front of
    /// the head (positive local z), and the target is closer than 3. Example: firing at t=10 pulls
    /// the sting until 10.3, disables the venom collider and restores the tail at 10.5, and allows
    /// the next sting after 12.1–12.6.
    /// </summary>
    private void sting(float distance, Vector3 attackPoint)
    {
        if (Time.timeSinceLevelLoad > nextTimeCanSting && headRigidBody.transform.InverseTransformPoint(attackPoint).z > 0f && distance < 3)
        {
            nextTimeCanSting = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2.1f, 2.6f);
            timeUntilToApplyStingForce = Time.timeSinceLevelLoad + 0.3f;

            venomInjectorCollider.enabled = true;
            jointStrengthControl.setTailStingStrength();
            StartCoroutine(setTailNormalStrength(0.5f));
        }

        // While the 0.3 s window is open, each call adds a force of 1000 at stingPullPosition,
        // pointing from that position toward the attack point.
        if (timeUntilToApplyStingForce > Time.timeSinceLevelLoad)
        {
            stingRigidBody.AddForceAtPosition(Vector3.Normalize(attackPoint - stingPullPosition.position) * 1000f, stingPullPosition.position);
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so slowing the game also slows how long the venom collider
    /// stays enabled.
    /// </summary>
    private IEnumerator setTailNormalStrength(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        venomInjectorCollider.enabled = false;
        jointStrengthControl.setTailNormalStrength();
    }
    

    protected override void processEscape()
    {
    }
    
    protected override void processForcedRunToDestinationState()
    {
        // These forced modes never set motionTarget themselves; they head for its current
        // position.
        if (subState == 1)
        {
            runInit(0.5f, 6f);
            subState = 2;
        }
        else
        {
            if (subState == 2)
            {
                float distance = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
                // Arrival needs the target within 1 unit and the sameFloor check with 0 and 1 to
                // pass. The mode then returns to defaultIdleState with subState reset.
                if (distance < 1f && sameFloor(motionTarget.transform.position, 0f, 1f))
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
            } 
        }
    }

    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)
        {
            walkInit(0.5f, 2f);
            subState = 2;
        }
        else
        {
            if (subState == 2)
            {
                float distance = Util.getDistance2D(headRigidBody.transform.position, motionTarget.transform.position);
                if (distance < 1f && sameFloor(motionTarget.transform.position, 0f, 1f))
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
            } 
        }
    }
    
    /// <summary>
    /// phade is the normalized CrossFade transition time. The leg speed goes back to 1 because
    /// walkInit and runInit change it.
    /// </summary>
    private void idleInit(float phade)
    {
        activityMode = ActivityMode.IDLE;

        legsAnimator.speed = 1f;
        armsAnimator.CrossFade("ArmsIdle", phade);
        legsAnimator.CrossFade("LegsIdle", phade);
    }

    private void walkInit(float phade, float speed)
    {
        activityMode = ActivityMode.WALK;
        
        legsAnimator.speed = speed;
        // Cross-fading the arms back to ArmsIdle also replaces any ArmsAttack clip left over from
        // a fight.
        armsAnimator.CrossFade("ArmsIdle", phade);
        legsAnimator.CrossFade("LegsWalk", phade);
    }

    private void runInit(float phade, float speed)
    {
        activityMode = ActivityMode.RUN;
        
        legsAnimator.speed = speed;
        armsAnimator.CrossFade("ArmsIdle", phade);
        legsAnimator.CrossFade("LegsRun", phade);
    }

    protected override float heightConsideredOffGround()
    {
        // Example: a props scale of 2 gives an off-ground height of 6.
        return 3 * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed)
    {
    }

    public override void increaseAliveCount()
    {
        aliveCount++;
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 45f;
    }

    public override int getPrefabIndex()
    {
        return 47;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1.5f;
    }
}
