/*
 * Drives a physics-balanced primate by overriding the movement and AI-mode hooks of Primates: the
 * activity hooks (idling, walking, running) apply balancing torques, and the mode hooks run small
 * state machines keyed on the inherited subState, where 1 always means "enter this mode" and the
 * init branch then moves subState on. Mode changes set mode and reset subState to 1 so the next
 * mode starts with its own init branch. idleInit, walkInit and runInit pair an activityMode with
 * matching leg and arm animations. The static alive count is shared by all instances and pushed to
 * KingKhungAudio whenever it changes, so sound timing depends on how many are alive.
 */
using UnityEngine;

public class KingKhung : Primates
{
    public KingKhungAudio gorillaAudio;

    public KingKhungJointStrengthControl jointStrengthControl;

    /// <summary>
    /// Shared by every KingKhung; changed only in increaseAliveCount and decreaseAliveCount, each
    /// of which passes the new value to KingKhungAudio.updatePeriodTimes.
    /// </summary>
    private static int aliveCount = 0;

    /// <summary>
    /// The two "timeTill" fields hold absolute deadlines on the Time.timeSinceLevelLoad clock,
    /// while the two walking timers add up Time.deltaTime from zero.
    /// </summary>
    private float timeTillNextHeadMovement = 0;
    private float timeTillNextSearchMove = 0;
    private float timeWalking = 0;
    private float timeWalkingInVicinity = 0;

    /// <summary>
    /// Name of the last arm animation started in the fight state, compared against the animator
    /// state names so that each one is started once instead of being restarted on every call.
    /// </summary>
    private string armState = "";


    protected override void extraStartProcessing()
    {
        // Raises Unity's default angular velocity cap on both spine bodies, so the large torques
        // applied to them are not clipped to a slow spin.
        upperSpineRigidBody.maxAngularVelocity = 250;
        lowerSpineRigidBody.maxAngularVelocity = 250;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balancing only runs while both stability checks pass, but checkBalance runs on every
        // call either way.
        if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
        {
            balancing(2000, 5);
        }
        checkBalance(0.5f,0.5f,0.2f,0.2f,3000,10,0);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
        {
            balancing(2000, 5);
            direction(500,5);
        }
        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 3000, 10, 0);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
        {
            balancing(2000, 5);
            direction(500, 10);
            // Running adds applyRunForces to walking's balancing and steering, and passes 10
            // instead of 5 as the second direction argument.
            applyRunForces(1000, 500, 4f);
        }
        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 3000, 10, 0);
    }
    
    protected override void processIdleState()
    {
        if (subState == 1)
        {
            // Entry step: the idle animations start once, and then subState 2 does nothing more in
            // this method.
            idleInit(0.5f);
            subState = 2;
        }

        // Checked on every call: it aims motionTarget at the nearest damage point and hands over
        // to FIGHT with subState 1, so the fight state runs its init branch.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(3, 6.0f);

            // The integer Random.Range excludes its maximum, so i is 0 to 4 and each of the five
            // head clips has an equal chance.
            int i = Random.Range(0, 5);
            if (i == 0)
            {
                headAnimator.CrossFade("HeadLeft",0.3f);
            }
            else if (i == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (i == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            }
            else if (i == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (i == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // The search loop runs 1 → 4 (wait) → 2 (pick a point) → 3 (walk) → 4, and repeats until
        // an enemy is found.
        if (subState == 1)
        {
            // The head animates at double speed while searching; the speed goes back to 1 only
            // when an enemy sends the creature to FIGHT.
            headAnimator.speed = 2;
            idleInit(0.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1, 3.0f);
            subState = 4;
        }
        else if (subState == 2)
        {
            // Picks a point 2.5–4 units along the spine's flattened right axis and 2.5–4 units
            // along its flattened forward axis, each multiplied by Util.negOrPos(). The flattened
            // axes are not renormalised, so a tilted spine shortens the offset.
            motionTarget.transform.position = lowerSpineRigidBody.transform.position + new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * Random.Range(2.5f, 4) * Util.negOrPos() + new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * Random.Range(2.5f, 4) * Util.negOrPos();
            walkInit(0.5f, 1.5f);
            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // The walk ends on arrival within 0.5 units (2D) or after 10 s, whichever comes first,
            // and then waits 3–6 s before the next move.
            if (distance < 0.5f || timeWalking > 10f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(3, 6.0f);
                subState = 4;
            }
            else
            {
                if (distance < 2)
                {
                    // Slows the limbs when near the target, in step with walkInit's 1.5 at
                    // distance 2: a distance of 1.6 gives 1.4, and 0.6 gives 1.15.
                    setLimbsSpeed(distance/4 + 1);
                }
            }
        }
        else if (subState == 4)
        {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }


        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            headAnimator.speed = 1;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // The head moves more often while searching (every 1–2.5 s) than while idle (every 3–6
            // s).
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1, 2.5f);

            int i = Random.Range(0, 5);
            if (i == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (i == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (i == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            }
            else if (i == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (i == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    protected override void processFightState()
    {
        // The fight only continues while an enemy exists; otherwise it falls back to
        // defaultIdleState with subState 1.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            if (subState == 1)
            {
                runInit(0.5f,3);
                armState = "HandsWalk";
                headAnimator.CrossFade("HeadIdle",0.2f);
                subState = 2;
            }
            else if (subState == 2)
            {
                // Unlike the other states, distance here is measured from enemySearcher's
                // transform, not from the lower spine.
                float distance = Util.getDistance2D(enemySearcher.transform.position,motionTarget.transform.position);

                if (distance < 3.5f)
                {
                    balancingFrontOnly();
                }

                
             
                // Distance bands: under 2 punches, 3–13 prepares and over 14 walks. Between 2 and
                // 3 and between 13 and 14 the arm state is left as it is, so the arms do not
                // flicker at a boundary.
                if (distance < 2 &&  sameFloor(motionTarget.transform.position,3,2) && isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
                {
                    armsAnimator.speed = 1;
                    {
                        // Height choice: a target above the searcher gives "high", a target up to
                        // 1 unit below gives "low", and anything lower gives "very low". With the
                        // searcher at y=5, a target at 4.5 gives low (5 < 5.5), and a target at
                        // 3.8 gives very low.
                        if (enemySearcher.transform.position.y < motionTarget.transform.position.y)
                        {
                            if (armState != "HandsPunchHigh")
                            {
                                // Switching between punch variants waits for readyforPunchChange,
                                // so a running punch is not cut off midway.
                                if (readyforPunchChange())
                                {
                                    armState = "HandsPunchHigh";
                                    // Punches use Play, which starts at once, while the
                                    // preparation poses below blend in over 1 s with CrossFade.
                                    armsAnimator.Play("HandsPunchHigh");
                                }
                            }
                        }
                        else if (enemySearcher.transform.position.y < motionTarget.transform.position.y+1)
                        {
                            if (armState != "HandsPunchLow")
                            {
                                if (readyforPunchChange())
                                {
                                    armState = "HandsPunchLow";
                                    armsAnimator.Play("HandsPunchLow");
                                }
                            }
                        }
                        else
                        {
                            if (armState != "HandsPunchVeryLow")
                            {
                                if (readyforPunchChange())
                                {
                                    armState = "HandsPunchVeryLow";
                                    armsAnimator.Play("HandsPunchVeryLow");
                                }
                            }
                        }
                    }
                }
                else if (distance > 3 && distance < 13 && isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
                {
                    armsAnimator.speed = 1.5f;
                    {
                        if (enemySearcher.transform.position.y < motionTarget.transform.position.y)
                        {
                            if (armState != "HandsPreparePunchHigh")
                            {
                                armState = "HandsPreparePunchHigh";
                                armsAnimator.CrossFade("HandsPreparePunchHigh",1);
                            }
                        }
                        else if (enemySearcher.transform.position.y < motionTarget.transform.position.y+1)
                        {
                            if (armState != "HandsPreparePunchLow")
                            {
                                armState = "HandsPreparePunchLow";
                                armsAnimator.CrossFade("HandsPreparePunchLow", 1);
                            }
                        }
                        else
                        {
                            if (armState != "HandsPreparePunchVeryLow")
                            {
                                armState = "HandsPreparePunchVeryLow";
                                armsAnimator.CrossFade("HandsPreparePunchVeryLow", 1);
                            }
                        }
                    }
                }
                else if (distance > 14)
                {
                    if (armState != "HandsWalk")
                    {
                        armState = "HandsWalk";
                        armsAnimator.speed = 3;
                        armsAnimator.CrossFade("HandsWalk",1);
                    }
                }
            }

            // Attack sounds are processed on every fight call while an enemy exists, not only when
            // punching.
            gorillaAudio.processAttackSounds();
        }
        else
        {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// Returns true when no punch is playing; during a punch it returns true only once the layer-0
    /// state's normalizedTime passes 0.95, which is near the end of its first play-through.
    /// </summary>
    private bool readyforPunchChange()
    {
        if (armState != "HandsPunchHigh" && armState != "HandsPunchLow" && armState != "HandsPunchVeryLow")
        {
            return true;
        }
        return armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f;
    }

    /// <summary>
    /// Pushes the lower spine's local x angular velocity toward forward.y × 10 with a torque of
    /// 2000 × the gap, with the gap capped at 10. Example: forward.y = 0.1 gives a target of 1;
    /// angVel.x = 4 gives a torque of −6000, and angVel.x = 15 gives the capped −20000.
    /// </summary>
    protected void balancingFrontOnly()
    {
        Vector3 angVel = lowerSpineRigidBody.transform.InverseTransformDirection(lowerSpineRigidBody.angularVelocity);
        float angle = (lowerSpineRigidBody.transform.forward.y) * 10;
        if (angVel.x > angle)
        {
            lowerSpineRigidBody.AddRelativeTorque(new Vector3(-2000 * differenceClamp(angVel.x,angle, 10), 0, 0));
        }
        else
        {
            lowerSpineRigidBody.AddRelativeTorque(new Vector3(2000 * differenceClamp(angVel.x, angle, 10), 0, 0));
        }
    }

    /// <summary>
    /// Returns the absolute difference capped at clamp, so it is never negative; the caller chooses
    /// the sign of the torque.
    /// </summary>
    private float differenceClamp(float num1, float num2,float clamp)
    {
        float ret = Mathf.Abs(num1-num2);
        if (ret > clamp)
        {
            ret = clamp;
        }

        return ret;
    }

    protected override void processForcedRunToDestinationState()
    {
        // Forced run: wait until stable, then run; switch to walking within 2 units on the same
        // floor; finish within 0.5 units on the same floor or after 5 s of walking.
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
            {
                headAnimator.CrossFade("HeadIdle",0.3f);
                runInit(0.5f,3);
                subState = 2;
            }
        }
        else if(subState == 2)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            if (distance < 2 && sameFloor(motionTarget.transform.position,0,2))
            {
                walkInit(0.5f,1.5f);
                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            if ((distance < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) || timeWalking > 5 )
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState()
    {
        // Forced walk ends on arrival, or after 6 s spent within 5 units on the same floor. Time
        // spent farther away is not counted, so a far target has no timeout.
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                walkInit(0.5f,1.5f);
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            if (distance < 0.5f && sameFloor(motionTarget.transform.position, 0, 2))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if(distance < 5 && sameFloor(motionTarget.transform.position, 0, 2))
            {
                timeWalkingInVicinity += Time.deltaTime;

            }

            if (timeWalkingInVicinity > 6)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("HandsIdle", crossPhade);
        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    private void walkInit(float crossPhade,float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("HandsWalk", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    /// <summary>
    /// Running reuses the walk clips and differs from walkInit only in activityMode and the speed
    /// passed in.
    /// </summary>
    private void runInit(float crossPhade,float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("HandsWalk", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    protected override float heightConsideredOffGround()
    {
        // The off-ground height scales with the override's scale: a scale of 2 gives 7 units.
        return 3.5f * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed)
    {
        legsAnimator.speed = speed;
        armsAnimator.speed = speed;
    }
    public override void increaseAliveCount()
    {
        aliveCount++;
        KingKhungAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
        KingKhungAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 40.0f;
    }

    public override int getPrefabIndex()
    {
        return 13;
    }
}
