/*
 * Controls a swimming fish in one of two roles chosen by isHero. A hero in a fight cycles between
 * charging the closest enemy damage point and briefly swimming away from it, using the stronger
 * attack forces. A non-hero flees from the closest enemy and resets its enemy searcher once the
 * enemy is more than 20 units away. Both keep a flee or retreat target from pointing downward
 * while too close to the ground, and both return to the default idle mode when the searcher has no
 * enemy.
 */
using System;
using UnityEngine;

public class Salmon : Aquatic
{
    /// <summary>
    /// Shared by all Salmon instances and changed only through increaseAliveCount and
    /// decreaseAliveCount.
    /// </summary>
    private static int aliveCount;
    public bool isHero;
    public int prefabIndex;

    public Animator bodyAnimator;

    private float distanceToTarget;
    private float distanceToEnemy;
    private float timeCharging;
    private float timeRetreating;

    protected override void extraStartProcessing()
    {
        // Only non-heroes get the shorter detection range of 12.
        if (!isHero) {
            enemySearcher.setDetectionRange(12);
        }
    }

    protected override void extraFixedUpdateProcessing()
    {

    }

    protected override void processIdling()
    {
        balancing(10, 5, 2, 5);
    }

    /// <summary>
    /// Walking and swimming share the running forces.
    /// </summary>
    protected override void processWalking()
    {
        processRunning();
    }

    protected override void processRunning()
    {
        balancing(0, 5, 0, 5);
        direction(50, 5);
        applyRunForces(60, 60, 7);
    }

    /// <summary>
    /// Uses the same balancing and steering as running but larger forces: 100/100/12 instead of
    /// 60/60/7.
    /// </summary>
    protected override void processAttacking()
    {
        balancing(0, 5, 0, 5);
        direction(50, 5);
        applyRunForces(100, 100, 12);
    }

    public override void idle()
    {
        activityMode = ActivityMode.IDLE;
        // Checking the current state name keeps Play from restarting the clip every frame.
        if (!bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
            bodyAnimator.Play("Idle");
        }
    }

    public override void swim()
    {
        activityMode = ActivityMode.WALK;
        if (!bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Swim")) {
            bodyAnimator.Play("Swim");
        }
    }

    /// <summary>
    /// Plays the same Swim clip as swim() but marks ATTACK mode instead of WALK.
    /// </summary>
    public void attack()
    {
        activityMode = ActivityMode.ATTACK;
        if (!bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Swim")) {
            bodyAnimator.Play("Swim");
        }
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            if (isHero)
            {
                attack();
                if (subState == 1)
                {
                    // subState 1 only draws the first charge time of 2.5 to 3.5 seconds and
                    // returns.
                    timeCharging = Util.rand(2.5f, 3.5f);
                    subState = 2;
                    return;
                }
                else if (subState == 2)
                {
                    motionTarget.position = enemySearcher.getClosestDamagePointPosition();
                    distanceToTarget = Vector3.Distance(mainRigidBody.position, motionTarget.position);

                    // The charge timer runs only within 10 units, so a distant enemy is chased for
                    // as long as it takes to get close.
                    if (distanceToTarget < 10)
                    {
                        timeCharging -= Time.deltaTime;
                    }
                    if (timeCharging < 0)
                    {
                        timeRetreating = Util.rand(0.5f, 0.8f);
                        subState = 3;
                        return;
                    }
                }
                else if (subState == 3)
                {
                    // The retreat target is one unit straight away from the enemy damage point and
                    // is refreshed every frame.
                    motionTarget.position = mainRigidBody.position + Vector3.Normalize(mainRigidBody.position - enemySearcher.getClosestDamagePointPosition());

                    // Near the ground, a target below the fish is raised to the fish's own height,
                    // so the retreat does not steer it downward.
                    if (distanceToGround < minDistanceToGround() && motionTarget.position.y < mainRigidBody.position.y)
                    {
                        motionTarget.position = new Vector3(motionTarget.position.x, mainRigidBody.position.y, motionTarget.position.z);
                    }

                    timeRetreating -= Time.deltaTime;
                    // After 0.5 to 0.8 seconds of retreat, a new charge time is drawn and the
                    // cycle repeats.
                    if (timeRetreating < 0)
                    {
                        timeCharging = Util.rand(2.5f, 3.5f);
                        subState = 2;
                        return;
                    }
                }
            }
            else
            {
                // Non-heroes flee from the enemy's midpoint rather than from its damage point.
                distanceToEnemy = Vector3.Distance(mainRigidBody.position, enemySearcher.getClosestEnemyMidPointPosition());
                Vector3 dirToEnemy = mainRigidBody.position - enemySearcher.getClosestEnemyMidPointPosition();
                motionTarget.position = mainRigidBody.position + Vector3.Normalize(dirToEnemy);

                if (distanceToGround < minDistanceToGround() && motionTarget.position.y < mainRigidBody.position.y)
                {
                    motionTarget.position = new Vector3(motionTarget.position.x, mainRigidBody.position.y, motionTarget.position.z);
                }

                swim();

                // Beyond 20 units, the searcher is reset and the frame ends early.
                if (distanceToEnemy > 20)
                {
                    enemySearcher.reset();
                    return;
                }
            }
        }
        else //player is detected but then loses track.
        {
            // Resetting subState means the next hero fight starts by drawing a fresh charge time.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    public override float minWonderHozDistance()
    {
        return 3;
    }

    public override float maxWonderHozDistance()
    {
        return 5;
    }

    public override float minWonderVerDistance()
    {
        return 0;
    }

    public override float maxWonderVerDistance()
    {
        return 1;
    }

    public override float minDistanceToGround()
    {
        return 4;
    }

    public override float escapeFromGroundMinDistance()
    {
        return 4;
    }

    public override float escapeFromGroundMaxDistance()
    {
        return 8;
    }

    public override float minTimeTillNextWonder()
    {
        return 1;
    }

    public override float maxTimeTillNextWonder()
    {
        return 3;
    }

    public override float targetReachedDistance()
    {
        return 1;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 0.3f;
    }

    protected override float heightConsideredOffGround()
    {
        return 10000f;
    }

    public override void increaseAliveCount()
    {
        aliveCount++;
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
    }

    public override float getPrice()
    {
        return 2;
    }

    /// <summary>
    /// The index comes from the inspector field rather than a constant, so each prefab variant can
    /// report its own.
    /// </summary>
    public override int getPrefabIndex()
    {
        return prefabIndex;
    }
}
