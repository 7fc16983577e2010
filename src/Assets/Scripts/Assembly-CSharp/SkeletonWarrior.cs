/*
 * Drives the skeleton warrior's AI and locomotion on top of Humans. The mode handlers for idle,
 * enemy search, fight, forced run and forced walk advance a numbered subState on each call. Every
 * switch of mode also sets subState to 1, so the next handler starts at its setup step. Handlers
 * choose an activity through idleInit, walkInit, runInit and attackInit. The activity handlers
 * apply balance, turning and run forces only while the body is stable, then check balance. A
 * static count of living warriors is shared by all instances and fed to the audio timing.
 */
using UnityEngine;

public class SkeletonWarrior : Humans
{
    /// <summary>
    /// Static, so it counts living warriors across all instances rather than per object.
    /// </summary>
    private static int aliveCount = 0;

    public SkeletonWarriorJointStrengthControl jointStrengthControl;
    public SkeletionWarriorAudio audioScript;

    /// <summary>
    /// Time since level load at which the head next picks a look animation; starting at 0 makes the
    /// first check pass at once.
    /// </summary>
    private float timeTillNextHeadMovement = 0.0f;
    private float timeTillNextSearchMove = 0.0f;
    /// <summary>
    /// Seconds spent in the current walk, used as the timeout by enemy search (10 s) and forced run
    /// (5 s).
    /// </summary>
    private float timeWalking = 0.0f;
    private float nextTimeCanStrike = 0.0f;
    private float distanceToTarget = 0.0f;
    /// <summary>
    /// Seconds spent within 5 m of a forced-walk target; past 6 s the walk is abandoned.
    /// </summary>
    private float timeWalkingInVicinity = 0.0f;

    protected override void extraStartProcessing()
    {
        // Caps the spin speed of the two spine bodies in radians per second, the upper at twice
        // the lower.
        upperSpineRigidBody.maxAngularVelocity = 50.0f;
        lowerSpineRigidBody.maxAngularVelocity = 25.0f;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    /// <summary>
    /// Uses weaker balance forces than walking (100 against 150, 8 against 10). checkBalance sits
    /// outside the stability test, so it still runs on frames where the forces are skipped.
    /// </summary>
    protected override void processIdling()
    {
        //如果在感知平面上是双向平衡的
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            //建立应有的平衡力
            balancing(100.0f, 100.0f, 8.0f, 8.0f);
        }

        //检查是否平衡，如果失去平衡，则会倒地
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 200, 5, 0);
    }

    /// <summary>
    /// Balances like running but turns with 30,5 and pushes with 20,10,2.5, well below running's
    /// 50,7 and 80,80,5.
    /// </summary>
    protected override void processWalking()
    {
        //如果在感知平面上是双向平衡的
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            //建立应有的平衡力
            balancing(150.0f, 150.0f, 10.0f, 10.0f);

            //建立转向力
            direction(30.0f, 5.0f);

            //建立目标运动力
            applyRunForces(20.0f, 10.0f, 2.5f);
        }

        //检查是否平衡，如果失去平衡，则会倒地
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 200, 5, 0);
    }

    protected override void processRunning()
    {
        //如果在感知平面上是双向平衡的
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            //建立应有的平衡力
            balancing(150.0f, 150.0f, 10.0f, 10.0f);

            //建立转向力
            direction(50.0f, 7.0f);

            //建立目标运动力
            applyRunForces(80.0f, 80.0f, 5.0f);
        }

        //检查是否平衡，如果失去平衡，则会倒地
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 200, 5, 0);
    }

    /// <summary>
    /// Tolerates more tilt than the other activities (0.4 against 0.3) and turns harder than
    /// running (150,10 against 50,7). It also passes 3.5 in place of running's 5 as the last run
    /// argument.
    /// </summary>
    protected override void processAttacking()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(150.0f, 150.0f, 10.0f, 10.0f);
            direction(150, 10);
            applyRunForces(80.0f, 80.0f, 3.5f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 200, 5, 0);
    }

    protected override void processIdleState()
    {
        // Setup runs once per entry into idle: step 1 sets idle animations and normal joint
        // strength, then the state rests at step 2.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setJointNormalStrength();

            subState = 2;
        }

        // Checked on every call after setup, so an enemy seen on the first frame goes straight to
        // fight at step 1.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // Every 2 to 3 s picks one of five head animations. Random.Range with ints excludes the
        // top value, so 0 to 4 map to the five branches.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2.0f, 3.0f);
            int random = Random.Range(0, 5);
            if (random == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (random == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (random == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (random == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (random == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // The cycle is 1 (setup), then 4 (wait 0.5 to 3 s), 2 (pick a spot) and 3 (walk), then
        // back to 4 with a 2 to 4 s wait.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setJointNormalStrength();
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(0.5f, 3.0f);

            subState = 4;
        }
        else if (subState == 2)
        {
            // The target lies 3 to 5 m along the body's flattened right axis and 3 to 5 m along
            // its flattened forward axis, each scaled by Util.negOrPos. These axes are not
            // normalised, so a tilted body gives a shorter offset.
            motionTarget.transform.position = lowerSpineRigidBody.transform.position
                + new Vector3(lowerSpineRigidBody.transform.right.x, 0.0f, lowerSpineRigidBody.transform.right.z) * Random.Range(3.0f, 5.0f) * Util.negOrPos()
                + new Vector3(lowerSpineRigidBody.transform.forward.x, 0.0f, lowerSpineRigidBody.transform.forward.z) * Random.Range(3.0f, 5.0f) * Util.negOrPos();

            walkInit(0.5f, 1.2f);
            timeWalking = 0.0f;

            subState = 3;
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;
            // Stops within 0.5 m or after 10 s of walking, so an unreachable spot cannot hold the
            // warrior in step 3.
            if (distance < 0.5f || timeWalking > 10.0f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2.0f, 4.0f);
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

        // Runs after the step logic, so spotting an enemy overrides any step, even mid-walk.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2.0f, 3.0f);
            int random = Random.Range(0, 5);
            if (random == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (random == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (random == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (random == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (random == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processFightState()
    {
        // With no enemy the warrior returns to defaultIdleState. With one, the motion target
        // follows the closest damage point on every call.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            if (subState == 1)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                subState = 2;
            }
            else if (subState == 2)
            {
                // Attacks when within 2 m and sameFloor with 1.5, 1.5 holds. Otherwise it runs at
                // speed 5 with normal joint strength toward the target.
                if (distanceToTarget < 2.0f && sameFloor(motionTarget.transform.position, 1.5f, 1.5f))
                {
                    attackInit(0.5f, 3.5f);
                    jointStrengthControl.setJointAttackStrength();
                    // This 100 N downward push is applied on every call in range, not only when a
                    // strike starts.
                    lowerSpineRigidBody.AddForce(new Vector3(0.0f, -100.0f, 0.0f));

                    // Strikes are spaced 0.7 to 0.85 s apart; a strike at 10 s allows the next one
                    // between 10.7 and 10.85 s.
                    if (Time.timeSinceLevelLoad > nextTimeCanStrike)
                    {
                        nextTimeCanStrike = Time.timeSinceLevelLoad + Random.Range(0.7f, 0.85f);
                        // Mathf.RoundToInt(4) is 4, so random is 0 to 3, one value per strike
                        // animation.
                        int random = Random.Range(0, Mathf.RoundToInt(4));

                        if (random == 0)
                        {
                            armsAnimator.Play("ArmsSwordStrike1");
                        }
                        else if (random == 1)
                        {
                            armsAnimator.Play("ArmsSwordStrike2");
                        }
                        else if (random == 2)
                        {
                            armsAnimator.Play("ArmsSwordStrike3");
                        }
                        else if (random == 3)
                        {
                            armsAnimator.Play("ArmsSwordStrike4");
                        }
                    }
                }
                else
                {
                    runInit(0.5f, 5.0f);
                    jointStrengthControl.setJointNormalStrength();
                }
            }

            // Attack sounds are processed on every call while an enemy exists, including while
            // running toward it.
            audioScript.processAttackSounds();
        }
        else
        {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    protected override void processEscape()
    {
    }

    protected override void processForcedRunToDestinationState()
    {
        // Waits for a stable body before starting the run, so a warrior still recovering stays in
        // step 1.
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                jointStrengthControl.setJointNormalStrength();
                runInit(0.5f, 5.0f);

                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            // Switches to a 1.2 speed walk once within 4 m on the same floor; this step has no
            // timeout.
            if (distance < 4.0f && sameFloor(motionTarget.transform.position))
            {
                walkInit(0.5f, 1.2f);
                timeWalking = 0.0f;

                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;
            // Ends within 0.5 m on the same floor, or after 5 s of walking whatever the distance.
            if ((distance < 0.5f && sameFloor(motionTarget.transform.position)) || timeWalking > 5.0f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                jointStrengthControl.setJointNormalStrength();
                walkInit(0.5f, 1.2f);
                timeWalkingInVicinity = 0.0f;

                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            if (distance < 0.5f && sameFloor(motionTarget.transform.position))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (distance < 5.0f && sameFloor(motionTarget.transform.position))
            {
                // Time only accumulates while within 5 m and is never cleared by moving away. For
                // example, 4 s near the target, then leaving, then 2.1 s near again exceeds 6 s
                // and ends the walk.
                timeWalkingInVicinity += Time.deltaTime;
            }

            //如果长时间都在目标附近徘徊，却无法接近目标，这说明骷髅战士被卡住了
            //按常规AI处理就是继续休眠
            if (timeWalkingInVicinity > 6.0f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    private void idleInit(float crossPhade)
    {
        // Replays the idle animations only when the activity or either animation differs, so
        // calling this every frame does not restart the cross-fade.
        if (activityMode != ActivityMode.IDLE || legsAnimation != "LegsIdle" || armsAnimation != "ArmsIdle")
        {
            activityMode = ActivityMode.IDLE;
            legsAnimatorPlay("LegsIdle", 0.3f);
            armsAnimatorPlay("ArmsIdle", 0.3f);
            legsAnimator.speed = 1.0f;
            armsAnimator.speed = 1.0f;
        }
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        // Also compares speed, so a call with a new walkSpeed reapplies the walk even when already
        // walking.
        if (activityMode != ActivityMode.WALK || legsAnimation != "LegsWalk" || armsAnimation != "ArmsWalk" || legsAnimator.speed != walkSpeed)
        {
            activityMode = ActivityMode.WALK;
            legsAnimatorPlay("LegsWalk", 0.3f);
            armsAnimatorPlay("ArmsWalk", 0.3f);
            legsAnimator.speed = walkSpeed;
            armsAnimator.speed = walkSpeed;
        }
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        if (activityMode != ActivityMode.RUN || legsAnimation != "LegsRun" || armsAnimation != "ArmsRun" || legsAnimator.speed != runSpeed)
        {
            activityMode = ActivityMode.RUN;
            legsAnimatorPlay("LegsRun", 0.3f);
            armsAnimatorPlay("ArmsRun", 0.3f);
            legsAnimator.speed = runSpeed;
            armsAnimator.speed = runSpeed;
        }
    }

    private void attackInit(float crossPhade, float runSpeed)
    {
        // Leaves the arms animation alone so strikes played in processFightState are not replaced.
        // It sets arm speed to 1 so strikes play at normal rate while the legs run at runSpeed.
        if (activityMode != ActivityMode.ATTACK || legsAnimation != "LegsRun" || legsAnimator.speed != runSpeed)
        {
            activityMode = ActivityMode.ATTACK;
            legsAnimatorPlay("LegsRun", 0.3f);
            legsAnimator.speed = runSpeed;
            armsAnimator.speed = 1.0f;
        }
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the creature's size; a scale of 2 gives 5.
        return 2.5f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        // Each change is pushed to SkeletionWarriorAudio, so a sixth living warrior raises the
        // shared idle range to 3.6 to 8.4 s.
        aliveCount++;
        SkeletionWarriorAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
        SkeletionWarriorAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 22.0f;
    }

    public override int getPrefabIndex()
    {
        return 79;
    }
}
