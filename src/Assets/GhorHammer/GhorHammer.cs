/*
 * Drives a hammer-carrying primate through idle, search, fight and forced-movement behaviours,
 * each one a small state machine keyed on subState and stepped once per call by the base class.
 * The per-mode process methods set balance and steering forces, and the state methods pick
 * animations through idleInit, walkInit, runInit and attackInit, which also set activityMode.
 * Fight logic chooses between melee punches and throwing the hammer, then walks back to pick it
 * up. motionTarget is the shared destination that every state writes and the movement forces steer
 * toward. Any state drops back to subState 1 whenever it changes mode.
 */
using UnityEngine;

public class GhorHammer : Primates
{
    public GhorHammerJointStrengthControl jointStrengthControl;

    public HammerThrowScript hammer;
    public AudioClip throwSound;

    /// <summary>
    /// Static, so it counts every living instance of this class together rather than per object.
    /// </summary>
    private static int aliveCount;

    protected override void extraStartProcessing()
    {
        upperSpineRigidBody.maxAngularVelocity = 30;
        lowerSpineRigidBody.maxAngularVelocity = 15;
    }

    /// <summary>
    /// Adds drag while the lower spine moves faster than 6, and otherwise clears it. The else
    /// branch sets drag to 0 whenever it is not already 0, so any other value, including 100, is
    /// cleared.
    /// </summary>
    protected override void extraFixedUpdateProcessing()
    {
        if (lowerSpineRigidBody.velocity.magnitude > 6 && lowerSpineRigidBody.drag != 100)
        {
            lowerSpineRigidBody.drag = 5f;
        }
        else
        {
            if (lowerSpineRigidBody.drag != 0)
            {
                lowerSpineRigidBody.drag = 0f;
            }
        }
    }

    protected override void processIdling()
    {
        // Balance forces are only applied while both tilt checks pass at 0.4, while checkBalance
        // runs every call with its own thresholds.
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(1000, 10);
        }
        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 4000, 7, 0f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(1000, 10);
            direction(400, 5);
        }
        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 4000, 7, 0f);
    }

    /// <summary>
    /// Running adds forward run forces on top of balancing and steering, but only while upright.
    /// </summary>
    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(1200, 10);
            direction(600, 7);
            applyRunForces(600, 350, 4);
        }
        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 4000, 7, 0f);
    }

    /// <summary>
    /// Attacking uses looser stability thresholds (0.6) and a stronger balancing force than the
    /// movement modes.
    /// </summary>
    protected override void processAttacking()
    {
        if (isSidewaysDirectionStable(0.6f) && isFrontDirectionStable(0.6f))
        {
            balancing(1500, 10);
            direction(600, 7);
        }
        checkBalance(0.6f, 0.6f, 0.2f, 0.2f, 4000, 7, 0f);
    }
    /// <summary>
    /// Level time at which the next random head animation may start. It is shared by the idle and
    /// search states.
    /// </summary>
    private float timeTillNextHeadMovement;

    /// <summary>
    /// SubState 1 runs setup once, then 2 just waits for an enemy. Finding an enemy moves the
    /// target to its closest damage point and switches to FIGHT with subState reset to 1.
    /// </summary>
    protected override void processIdleState()
    {
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setArmsNormalStrength();

            subState = 2;
        }

        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // Each pick is held for 2 to 4 seconds. Random.Range with int arguments excludes the
            // maximum, so i is 0 to 4 and each of the five head clips is equally likely.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);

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

    private float timeTillNextSearchMove;
    private float timeWalking;

    /// <summary>
    /// Wander loop: 1 sets up and waits 1 to 3 s in 4, 2 picks a point, 3 walks to it, 4 waits 3 to
    /// 6 s and then goes back to 2. The enemy check runs after this, so it overrides whatever
    /// substate was just set.
    /// </summary>
    protected override void processEnemySearchState()
    {
        if (subState == 1)
        {
            idleInit(0.5f);

            jointStrengthControl.setArmsNormalStrength();
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            subState = 4;
        }
        else if (subState == 2)
        {
            // The new point lies 2.5 to 4 units along the flattened right axis and 2.5 to 4 along
            // the flattened forward axis, each multiplied by Util.negOrPos(). The Y components are
            // zeroed so the offset stays horizontal.
            motionTarget.transform.position = lowerSpineRigidBody.transform.position + new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * Random.Range(2.5f, 4f) * Util.negOrPos() + new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * Random.Range(2.5f, 4f) * Util.negOrPos();

            walkInit(0.5f, 1.5f);
            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3)
        {
            float dist = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // A walk ends on arrival within 0.5 units or after 10 seconds, so an unreachable point
            // cannot stall the search.
            if (dist < 0.5f || timeWalking > 10)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(3f, 6f);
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

        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // Head glances come more often here (every 1 to 2.5 s) than in plain idle.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1f, 2.5f);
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

    private float distanceToTarget;
    private float nextTimeToPunch;
    private float timeInState;

    /// <summary>
    /// Fight sequence: 1 starts running, 2 chooses throw or melee, 3 closes in, 4 punches, 5 to 8
    /// throw the hammer, punch while it is away, then walk to it until it is back.
    /// </summary>
    protected override void processFightState()
    {
        // Leaving the fight is blocked while the hammer is thrown, so the hammer is always
        // recovered first. In that case motionTarget keeps its last value.
        if (enemySearcher.getClosestEnemy() == null && !hammer.isHammerThrown())
        {
            subState = 1;
            mode = defaultIdleState;
            return;
        }
        else if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
        }

        // Distance is measured in 2D from the enemy searcher, not from the spine.
        distanceToTarget = Util.getDistance2D(enemySearcher.transform.position, motionTarget.transform.position);

        // Called every call. The joint control skips the work when attack strength is already set.
        jointStrengthControl.setArmsAttackStrength();

        if (subState == 1)
        {
            runInit(0.2f, 3f);
            headAnimator.CrossFade("HeadIdle", 0.2f);

            subState = 2;
        }
        else if (subState == 2)
        {
            // At 18 units or more the state stays in 2 and keeps running. Examples: at 12 units
            // (over 10) it always tries to throw; at 6 units it throws half the time; at 3 units
            // it never throws and goes to 3. A throw that fails the stability check also falls
            // through to 3.
            if (distanceToTarget < 18)
            {
                if ((Random.Range(0f, 1f) > 0.5 && (distanceToTarget > 4)) || distanceToTarget > 10)
                {
                    if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
                    {
                        attackInit(0.2f, 1.5f);
                        subState = 5;
                        return;
                    }
                }
                subState = 3;
                return;
            }
        }
        else if (subState == 3) 
        {
            if (distanceToTarget < 2.5f)
            {
                attackInit(0.2f, 1.5f);
                subState = 4;
            }
        }
        else if (subState == 4)
        {
            balancing(3000, 10);
            direction(3000, 10);

            // Punches are at least 1.1 s apart and only land while upright.
            if (Time.timeSinceLevelLoad > nextTimeToPunch && isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                nextTimeToPunch = Time.timeSinceLevelLoad + 1.1f;

                int i;
                // A target no lower than 1.5 below the searcher gets a random one of three swings
                // (Range(1,4) gives 1 to 3). A lower target always gets ArmsHit5.
                if (motionTarget.transform.position.y > enemySearcher.transform.position.y - 1.5)
                {
                    i = Random.Range(1, 4);
                }
                else
                {
                    i = 3;
                }

                if (i == 1)
                {
                    armsAnimator.Play("ArmsHit1");
                }
                else if (i == 2)
                {
                    armsAnimator.Play("ArmsHit3");
                }
                else if (i == 3)
                {
                    armsAnimator.Play("ArmsHit5");
                }
            }

            // Melee is abandoned beyond 3.5 units, but only once the arms are back in the attack
            // stance, so a swing is not cut off mid-play.
            if (distanceToTarget > 3.5f)
            {
                if (armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsAttackStance"))
                {
                    subState = 1;
                }
            }
        }
        else if (subState == 5)
        {
            AudioManager.addAudioJob(new AudioJob(throwSound, this.transform.position, 1, 0.5f));
            armsAnimator.Play("ArmsThrow");
            timeInState = 0;
            subState = 6;
        }
        else if (subState == 6)
        {
            timeInState += Time.deltaTime;
            // The hammer is released 0.515 s into the throw animation. The first punch afterwards
            // is held back by 0.5 s.
            if (timeInState > 0.515f)
            {
                hammer.throwHammer(getTargetPoint());
                timeInState = 0;
                nextTimeToPunch = Time.timeSinceLevelLoad + 0.5f;
                subState = 7;
            }
        }
        else if (subState == 7)
        {
            timeInState += Time.deltaTime;
            if (Time.timeSinceLevelLoad > nextTimeToPunch && isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                nextTimeToPunch = Time.timeSinceLevelLoad + 1.1f;

                if (Random.Range(0f, 1f) > 0.5f)
                {
                    armsAnimator.Play("ArmsHit1");
                }
                else
                {
                    armsAnimator.Play("ArmsHit3");
                }
            }

            // Recovery starts once the hammer is within 15 units and at least a second has passed
            // since the release.
            if (Vector3.Distance(hammer.transform.position, enemySearcher.transform.position) < 15 && timeInState > 1)
            {
                armsAnimator.CrossFade("ArmsReachOut", 0.2f);
                subState = 8;
            }
        }
        else if (subState == 8)
        {
            // The creature walks toward the hammer itself until the hammer script reports it is no
            // longer thrown.
            motionTarget.transform.position = hammer.transform.position;

            if (!hammer.isHammerThrown())
            {
                subState = 1;
            }
        }
    }

    /// <summary>
    /// Aims 1 unit below either the closest damage point, for enemies heavier than 300 mass, or the
    /// enemy's midpoint for lighter ones. It assumes a closest enemy exists.
    /// </summary>
    private Vector3 getTargetPoint()
    {
        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 300)
        {
            return enemySearcher.getClosestDamagePointPosition() - new Vector3(0, 1, 0);
        }
        return enemySearcher.getClosestEnemyMidPointPosition() - new Vector3(0, 1, 0);
    }

    private float timeWalkingInVicinity;

    /// <summary>
    /// 1 waits until upright and holding the hammer, 2 runs until within 2 units on the same floor,
    /// 3 walks the rest until within 0.5 or for 5 seconds, then returns to the default idle mode.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f) && !hammer.isHammerThrown())
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                jointStrengthControl.setArmsNormalStrength();

                runInit(0.5f, 3);
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float dist = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            if (dist < 2f && sameFloor(motionTarget.transform.position, 0f, 2f))
            {
                walkInit(0.5f, 1.5f);
                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float dist = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;

            if ((dist < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f)) || timeWalking > 5)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Ends on arrival within 0.5 units, or once 6 seconds have been spent within 5 units without
    /// arriving, so circling near the goal cannot go on forever.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f) && !hammer.isHammerThrown())
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                jointStrengthControl.setArmsNormalStrength();

                walkInit(0.5f, 1.5f);
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float dist = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            if (dist < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2f))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (dist < 5f && sameFloor(motionTarget.transform.position, 0f, 2f))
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
    /// Each init sets activityMode, which selects which process method applies forces, and
    /// cross-fades legs and arms to match.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;

        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);

        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;

        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsWalk", crossPhade);

        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    /// <summary>
    /// Running reuses the walk clips and only raises the playback speed, for example 3 instead of
    /// 1.5.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;

        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsWalk", crossPhade);

        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    /// <summary>
    /// Legs keep walking at walkSpeed while the arms hold the attack stance at normal speed.
    /// </summary>
    private void attackInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.ATTACK;

        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsAttackStance", crossPhade);

        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = 1;
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the creature, for example 6 at scale 1.5.
        return 4f * getPropsOverride().getScale();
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
        return 140;
    }

    public override int getPrefabIndex()
    {
        return 53;
    }
}
