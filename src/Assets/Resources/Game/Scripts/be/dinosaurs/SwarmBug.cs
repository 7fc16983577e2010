/*
 * Runs a flying bug's AI in each state call, using `subState` numbers as steps and `timeInState`
 * as a per-step timer. In idle and search mode it rests near its hive. Every 5 seconds it measures
 * its distance to the hive, and if that is over 2 it flies to a point above the hive. Seeing any
 * closest enemy switches it to fight mode. Fight mode first climbs away from the hive, then
 * circles random points above the enemy and now and then dives at the enemy's damage point. Each
 * fixed update passes the wing animator's state to the audio component.
 */
using UnityEngine;

public class SwarmBug : Dinosaur
{
    public SwarmBugJointStrenthControl jointStrengthControl;
    public SwarmBugAudio animAudio;
    public Transform hive;
    public Transform pullPos;
    public Animator wingsAnimator;
    public ClawHook jawBite;

    /// <summary>
    /// Static, so one counter is shared by every `SwarmBug`; it changes only through
    /// `increaseAliveCount` and `decreaseAliveCount`.
    /// </summary>
    private static int aliveCount = 0;
    /// <summary>
    /// Upward force added on every flying tick; some steps add 20 more, for 34 in all.
    /// </summary>
    private Vector3 minLift = new Vector3(0, 14, 0);

    private float nextTimeToCheckForHive;
    private float distanceToHive;
    private float timeInState;
    private float nextTimeToAttack;
    private float distanceToTarget;

    protected override void extraStartProcessing()
    {
    }

    protected override void extraFixedUpdateProcessing()
    {
        // Sound follows the wing animation rather than the AI mode, so any step that plays
        // `WingsFlap` also starts the buzz.
        if (wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsFlap"))
        {
            animAudio.process(true);
        }
        else
        {
            animAudio.process(false);
        }
    }

    protected override void processIdling() { }

    protected override void processWalking() { }

    protected override void processRunning() { }

    protected override void processAttacking() { }

    protected override void processIdleState()
    {
        balancing(0.5f, 0.5f, 5, 5);

        // Step 1 rests with idle wings and checks the hive. Step 2 flies back toward a point above
        // the hive.
        if (subState == 1)
        {
            if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsIdle"))
            {
                wingsAnimator.Play("WingsIdle");
            }

            // Throttles the hive check to once every 5 seconds of level time.
            if (Time.timeSinceLevelLoad > nextTimeToCheckForHive)
            {
                nextTimeToCheckForHive = Time.timeSinceLevelLoad + 5;

                distanceToHive = Util.getDistance2D(backSpineRigidBody.position, hive.position);

                if (distanceToHive > 2)
                {
                    // The target sits 4 to 6 above the hive; with the hive at y=0 the bug aims for
                    // a height between 4 and 6.
                    motionTarget.position = hive.position + new Vector3(0, Util.rand(4, 6), 0);
                    timeInState = 0;
                    subState = 2;
                }
            }
        }
        else if (subState == 2)
        {
            timeInState += Time.deltaTime;

            if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsFlap"))
            {
                wingsAnimator.Play("WingsFlap");
            }

            // Gives a cycle of 15 s steering toward the hive, then 1.5 s of climbing only. After
            // that `timeInState` goes back to 0 and steering resumes.
            if (timeInState < 15)
            {

                direction(1, 5);

                distanceToHive = Util.getDistance2D(backSpineRigidBody.position, hive.position);

                // The last argument is the hive distance clamped to 0.5..15: a distance of 20
                // gives 15, and 0.3 gives 0.5.
                applyRunForces(25, 5, Util.clamp(distanceToHive, 0.5f, 15));

                backSpineRigidBody.AddForce(minLift);

                // Height error is clamped to ±3 and scaled by 10, so this force is at most ±30. A
                // target 2 above the body gives +20.
                backSpineRigidBody.AddForce(new Vector3(0, Util.clamp(motionTarget.position.y - backSpineRigidBody.position.y, -3, 3) * 10, 0));

                // Once within 0.5 it rests again; the next hive check waits until the 5 s timer
                // runs out.
                if (distanceToHive < 0.5)
                {
                    subState = 1;
                }
            }
            else
            {
                backSpineRigidBody.AddForce(minLift + new Vector3(0, 20, 0));

                if (timeInState > 16.5f)
                {
                    timeInState = 0;
                }
            }

        }

        // Checked after either step, so an enemy interrupts a flight home. Setting `subState` to 1
        // starts fight mode at its climb step.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }
    }

    protected override void processEnemySearchState()
    {
        // Search mode behaves exactly like idle mode.
        processIdleState();
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("WingsFlap"))
            {
                wingsAnimator.Play("WingsFlap");
            }

            balancing(0.5f, 0.5f, 5, 5);

            // Uses 3D distance here, unlike the idle check, so height above the hive counts.
            distanceToHive = Vector3.Distance(backSpineRigidBody.position, hive.position);

            // Coming within 2 of the hive sends any fight step, including a dive, back to the
            // climb.
            if (distanceToHive < 2)
            {
                subState = 1;
            }

            if (subState == 1)
            {
                // Climbs with 34 upward until more than 5 from the hive, then starts picking
                // points.
                backSpineRigidBody.AddForce(minLift + new Vector3(0, 20, 0));

                if (distanceToHive > 5)
                {
                    subState = 2;
                }
            }
            else if (subState == 2)
            {
                // Picks a point within ±5 sideways and 4 to 7 above the closest damage point. Step
                // 2 lasts a single tick.
                motionTarget.position = enemySearcher.getClosestDamagePointPosition() + new Vector3(Util.rand(-5, 5), Util.rand(4, 7), Util.rand(-5, 5));
                timeInState = 0;
                subState = 3;
            }
            else if (subState == 3)
            {
                timeInState += Time.deltaTime;

                direction(1, 5);

                applyRunForces(30, 5, 15);

                backSpineRigidBody.AddForce(minLift);

                backSpineRigidBody.AddForce(new Vector3(0, Util.clamp(motionTarget.position.y - backSpineRigidBody.position.y, -3, 3) * 10, 0));

                // After 3 s without attacking it picks a fresh point, so the bug keeps shifting
                // around the enemy.
                if (timeInState > 3)
                {
                    subState = 2;
                }

                // A dive starts only when the cooldown has passed and the bug is within 10 of the
                // damage point; the next dive is allowed 6 to 8 s later.
                if (Time.timeSinceLevelLoad > nextTimeToAttack && Vector3.Distance(backSpineRigidBody.position, enemySearcher.getClosestDamagePointPosition()) < 10)
                {
                    nextTimeToAttack = Time.timeSinceLevelLoad + Util.rand(6, 8);
                    timeInState = 0;
                    subState = 4;
                }
            }
            else if (subState == 4)
            {
                timeInState += Time.deltaTime;

                // The target is refreshed every tick, so the dive follows a moving enemy.
                motionTarget.position = enemySearcher.getClosestDamagePointPosition();

                direction(5, 15);

                applyRunForces(50, 60, 10);

                // Applies the pull at `pullPos` instead of the centre of mass, so it also turns
                // the body toward the target.
                backSpineRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - backSpineRigidBody.position) * 50, pullPos.position);

                if (timeInState > 3)
                {
                    subState = 2;
                }
            }
        }
        else
        {
            // Zeroing the timer makes the hive check run on the first idle tick.
            nextTimeToCheckForHive = 0;
            subState = 1;
            mode = defaultIdleState;
        }
    }

    protected override void processEscape()
    {
    }

    protected override void processForcedRunToDestinationState()
    {
    }

    protected override void processForcedWalkToDestinationState()
    {
    }

    private void idleInit()
    {
        activityMode = ActivityMode.IDLE;
    }

    private void walkInit()
    {
        activityMode = ActivityMode.WALK;
    }

    protected override void checkIfOffTheGround()
    {
        // There is no need to check if the animal is off the ground because this animal is always off the ground
    }

    /// <summary>
    /// A height of 10000 is treated as the off-ground threshold.
    /// </summary>
    protected override float heightConsideredOffGround()
    {
        return 10000;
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
        return 7.5f;
    }

    public override int getPrefabIndex()
    {
        return 0;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1.0f;
    }
}
