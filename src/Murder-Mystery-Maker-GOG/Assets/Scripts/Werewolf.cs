/*
 * Drives a werewolf ragdoll as a state machine built on Primates. Each per-frame process*State
 * method reads and advances the shared subState counter and switches mode when an enemy appears or
 * a goal is reached. It calls idleInit, walkInit and crawlInit to swap the limb animations and set
 * activityMode. The movement methods apply balancing and steering only while the body reports a
 * stable stance, and checkBalance runs every frame. Arm stiffness is raised through
 * jointStrengthControl during fighting and forced running, and lowered again otherwise. A static
 * count of live werewolves is passed to WerewolfAudio so that sound periods grow with the crowd.
 */
using UnityEngine;

public class Werewolf : Primates
{
    public WerewolfAudio animAudio;
    public WerewolfJointStrengthControl jointStrengthControl;
    public Rigidbody leftFist;
    public Rigidbody rightFist;
    public ClawHook hook1;
    public ClawHook hook2;
    public Transform headPullPosition;

    /// <summary>
    /// This count is shared by every werewolf instance. increaseAliveCount and decreaseAliveCount
    /// change it and pass each new value to WerewolfAudio.updatePeriodTimes.
    /// </summary>
    private static int aliveCount = 0;

    /// <summary>
    /// The next-move fields hold Time.timeSinceLevelLoad deadlines. timeWalking, timeInState and
    /// timeWalkingInVicinity add up Time.deltaTime and are reset when the step that uses them
    /// begins.
    /// </summary>
    float timeTillNextHeadMovement = 0;
    float timeTillNextSearchMove = 0;
    float timeWalking = 0;
    float distanceToTarget = 0;
    float timeInState = 0;
    float timeWalkingInVicinity = 0;

    protected override void extraStartProcessing()
    {
        // Unity measures maxAngularVelocity in radians per second, so both spine bodies are capped
        // at 15 rad/s.
        upperSpineRigidBody.maxAngularVelocity = 15;
        lowerSpineRigidBody.maxAngularVelocity = 15;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balancing is applied only when both axes report stable within 0.5. checkBalance below
        // runs every frame regardless.
        if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
        {
            balancing(600, 10);
        }

        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 2000, 10, 0);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
        {
            // Walking balances harder than idling (800 against 600) and adds steering toward the
            // motion target.
            balancing(800, 10);
            direction(1000, 4);
        }

        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 2000, 10, 0);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
        {
            // Running raises balancing and steering to 1500 and adds run forces on top.
            balancing(1500, 10);
            direction(1500, 7);
            applyRunForces(1000, 300, 6);
        }

        checkBalance(0.6f, 0.6f, 0.2f, 0.2f, 2000, 10, 0);
    }

    protected override void processAttacking()
    {

    }

    protected override void processIdleState()
    {
        // Step 1 is the entry step. It resets the limbs to idle with normal arm strength once,
        // then parks in step 2 so the setup is not repeated every frame.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setArmsNormalStrength();
            subState = 2;
        }

        // An enemy in range overrides idling. The target is placed on the enemy's closest damage
        // point, and subState is reset to 1 so the fight state starts at its crawl step.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;

            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // The next head glance comes 2 to 4 seconds from now.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2.0f, 4.0f);

            // Range with int arguments excludes the upper bound, so the values 0 to 4 each select
            // one of the five head animations.
            int randomNumber = UnityEngine.Random.Range(0, 5);

            if (randomNumber == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            } else if (randomNumber == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            } else if (randomNumber == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            } else if (randomNumber == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            } else if (randomNumber == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // The search cycles through step 4 (wait), step 2 (pick a point) and step 3 (walk to it),
        // then back to 4. Step 1 runs once on entry and waits 1 to 3 s before the first move.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setArmsNormalStrength();
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.0f, 3.0f);

            subState = 4;
        }
        else if (subState == 2)
        {
            // The target is the hip position plus 2.5 to 4 units along the flattened right vector
            // and 2.5 to 4 units along the flattened forward vector, each multiplied by
            // Util.negOrPos(). The y components are zeroed so the offset stays horizontal.
            motionTarget.transform.position = lowerSpineRigidBody.transform.position +
                                                 new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(2.5f, 4.0f) * Util.negOrPos() +
                                                 new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(2.5f, 4.0f) * Util.negOrPos();

            walkInit(0.5f, 1.5f);
            timeWalking = 0;
            subState = 3;
        }
        else if(subState == 3)
        {
            float distanceToPositionTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // A walk ends within 0.5 units in the ground plane or after 10 s. The werewolf then
            // waits 3 to 6 s before picking another point.
            if (distanceToPositionTarget < 0.5f || timeWalking > 10)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3.0f, 6.0f);

                subState = 4;
            }
        }
        else if (subState == 4)
        {
            if(Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }

        // This check runs after the step logic, so an enemy found on this frame overrides whatever
        // subState the search just set.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;

            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // Searching glances more often than idling, every 1 to 2.5 s.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1.0f, 2.5f);

            int randomNumber = UnityEngine.Random.Range(0, 5);

            if (randomNumber == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.3f);
            }
            else if (randomNumber == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.3f);
            }
            else if (randomNumber == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
            }
            else if (randomNumber == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            }
            else if (randomNumber == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.3f);
            }
        }
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // The target is re-aimed at the closest enemy's damage point every frame.
            // distanceToTarget is the horizontal distance from the enemySearcher's position to
            // that point.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            distanceToTarget = Util.getDistance2D(enemySearcher.transform.position, motionTarget.transform.position);


            // This is called every frame. WerewolfJointStrengthControl skips the reassignment once
            // the arms already have attack strength.
            jointStrengthControl.setArmsAttackStrength();

            // The fight sequence runs: 1 crawl, 2 wait for an opening, 3 crouch, 4 leap, 6 back
            // off, then 1 again. Step 5 is forced from any step while a claw hook pierces.
            if (subState == 1)
            {
                crawlInit(0.2f, 4);
                headAnimator.CrossFade("HeadCrawl", 0.2f);
                subState = 2;
            }
            else if (subState == 2)
            {
                // The leap starts only when the target is within 7 units horizontally,
                // sameFloor(…, 5, 5) holds, and the target lies within 30 degrees of forward.
                if (distanceToTarget < 7 && 
                    sameFloor(motionTarget.transform.position, 5, 5) &&
                    Util.angleBetweenForwardDirAndAnimToTargetDir(forwardDirection(), enemySearcher.transform.position, motionTarget.transform.position) < 30)
                {
                    idleInit(0.2f);
                    legsAnimator.CrossFade("LegsPrepareJump", 0.2f);
                    armsAnimator.CrossFade("ArmsPrepareJump", 0.2f);
                    timeInState = 0;
                    subState = 3;
                }
            }
            else if (subState == 3)
            {
                timeInState += Time.deltaTime;

                // The crouch lasts at least 0.4 s and also waits for a stable stance before the
                // jump plays.
                if (timeInState > 0.4f && isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
                {
                    legsAnimator.Play("LegsJump");
                    armsAnimator.Play("ArmsJump");
                    timeInState = 0;
                    subState = 4;
                }
            }
            else if (subState == 4)
            {
                timeInState += Time.deltaTime;

                direction(2000, 7);

                // The fists are pulled along a normalized direction, so the force does not depend
                // on distance. The pull is 5000 for the first 0.25 s, 1000 until 0.6 s, and none
                // after that. After 1 s the werewolf crawls into its retreat.
                if (timeInState < 0.25f)
                {
                    leftFist.AddForce(Vector3.Normalize(motionTarget.transform.position - leftFist.transform.position) * 5000);
                    rightFist.AddForce(Vector3.Normalize(motionTarget.transform.position - rightFist.transform.position) * 5000);
                }
                else if (timeInState < 0.6f)
                {
                    leftFist.AddForce(Vector3.Normalize(motionTarget.transform.position - leftFist.transform.position) * 1000);
                    rightFist.AddForce(Vector3.Normalize(motionTarget.transform.position - rightFist.transform.position) * 1000);
                }

                if (timeInState > 1)
                {
                    crawlInit(0.2f, 4);
                    headAnimator.CrossFade("HeadCrawl", 0.2f);
                    timeInState = 0;
                    subState = 6;
                }
            }
            else if (subState == 5)
            {
                // normalizedTime % 1 is the fraction through the head animation's current loop.
                // The head is pulled only in the first 40% of each loop: 2.3 gives 0.3 and pulls,
                // while 2.7 gives 0.7 and does not.
                if (headAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 < 0.4f)
                {
                    headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headPullPosition.position) * 1000, headPullPosition.position);
                }

                // Once neither hook holds, step 5 ends in the same retreat as a finished leap.
                if (!(hook1.isPiercing() || hook2.isPiercing()))
                {
                    crawlInit(0.2f, 4);
                    headAnimator.CrossFade("HeadCrawl", 0.2f);
                    timeInState = 0;
                    subState = 6;
                }
            }
            else if(subState == 6)
            {
                // The retreat point sits 10 units from the werewolf on the side away from the
                // enemy. With the searcher at (0,0,0) and the damage point at (3,0,4), it is
                // (−6,0,−8). The target is re-aimed at the enemy earlier in each frame, so this
                // point moves as the enemy moves.
                motionTarget.transform.position = enemySearcher.transform.position + Vector3.Normalize(enemySearcher.transform.position - motionTarget.transform.position) * 10;

                timeInState += Time.deltaTime;

                balancing(1500, 10);

                if (timeInState > 1.5f)
                {
                    subState = 1;
                }
            }

            // This runs after the step logic each frame, so a piercing hook pulls the sequence
            // into step 5 from any step and plays the attack states on all three animators.
            if (hook1.isPiercing() || hook2.isPiercing())
            {
                subState = 5;
                legsAnimator.Play("LegsAttack");
                armsAnimator.Play("ArmsAttack");
                headAnimator.Play("HeadAttack");
            }

            animAudio.processAttackSounds();
        }
        else
        {
            // When no enemy remains, the fight ends in defaultIdleState with subState reset for
            // that state's entry step.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    protected override void processForcedRunToDestinationState()
    {
        // Forced running waits for a stable stance before crawling toward the target.
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
            {
                headAnimator.CrossFade("HeadCrawl", 0.3f);
                crawlInit(0.2f, 4);
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distanceToPositionTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            // The attack strength is re-applied every crawl frame. The setter does nothing once
            // the arms already have it.
            jointStrengthControl.setArmsAttackStrength();

            // Within 2 units on the same floor, the crawl slows to a walk with normal arms for the
            // final approach.
            if (distanceToPositionTarget < 2 &&
                sameFloor(motionTarget.transform.position, 0, 2))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);

                walkInit(0.5f, 1.5f);

                jointStrengthControl.setArmsNormalStrength();
                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float distanceToPositionTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // The 5 s cap ends the approach even if the exact point is never reached.
            if ((distanceToPositionTarget < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) || timeWalking > 5)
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
            if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                walkInit(0.5f, 1.5f);
                jointStrengthControl.setArmsNormalStrength();
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distanceToPositionTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            // Arriving within 0.5 units on the same floor ends the walk. The 6 s vicinity timer
            // only adds up while within 5 units on the same floor, so farther away the walk never
            // times out.
            if (distanceToPositionTarget < 0.5f && sameFloor(motionTarget.transform.position, 0, 2))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (distanceToPositionTarget < 5 && sameFloor(motionTarget.transform.position, 0, 2))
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

    /// <summary>
    /// Each init helper sets activityMode, cross-fades the legs and arms to matching states over
    /// crossPhade seconds, and sets both animators' playback speed. crawlInit is the RUN mode used
    /// for fighting and forced running.
    /// </summary>
    void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);

        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;

        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsWalk", crossPhade);

        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    void crawlInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;

        legsAnimator.CrossFade("LegsCrawl", crossPhade);
        armsAnimator.CrossFade("ArmsCrawl", crossPhade);

        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    void attackInit(float crossPhade)
    {
        activityMode = ActivityMode.ATTACK;
        legsAnimator.CrossFade("LegsAttack", crossPhade);
        armsAnimator.CrossFade("ArmsAttack", crossPhade);

        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    protected override float heightConsideredOffGround()
    {
        // The height scales with the props scale: 9 at scale 1, 18 at scale 2.
        return 9 * getPropsOverride().getScale();
    }

    void setLimbsSpeed(float speed)
    {
        legsAnimator.speed = speed;
        armsAnimator.speed = speed;
    }

    public override void increaseAliveCount()
    {
        // Each change immediately recomputes the audio periods shared by all werewolves.
        aliveCount++;
        WerewolfAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
        WerewolfAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 40;
    }

    public override int getPrefabIndex()
    {
        return 61;
    }
}
