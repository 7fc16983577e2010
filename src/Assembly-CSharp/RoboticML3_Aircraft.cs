/*
 * Controls a flying drone with substate machines. When idle, every 5 seconds it checks its
 * distance to the launcher. If it is more than 2 away, it flies to a point above the launcher for
 * 15 seconds, climbs for 1.5 seconds, then flies again. In a fight it climbs away from the
 * launcher and keeps picking random points around the nearest enemy's damage point. Within 10
 * units, and no more often than every 6 to 8 seconds, it dives at that point for 3 seconds. If its
 * hook pierces, it breaks limbs, shows an explosion and sets substate 100. The alive count is
 * shared by every instance.
 */
using UnityEngine;

public class RoboticML3_Aircraft : Dinosaur
{
    /// <summary>
    /// Static, so every aircraft shares it. The aircraft damage processor lowers it on death.
    /// </summary>
    static int aliveCount;
    public RoboticML3AircrafJointStrenthControl jointStrengthControl;
    public Transform aircraftLauncher;
    public Transform pullPos;
    public Animator wingsAnimator;
    public GameObject torso;
    public GameObject mesh;
    public ClawHook hock;
    public GameObject explosion;
    public ParticleSystem vfxUAVJetFlame;
    private float nextTimeToCheckForHive;
    private float distanceToHive;
    private float timeInState;
    private float nextTimeToAttack;
    private float distanceToTarget;
    /// <summary>
    /// Basic upward force added in the flying substates. The climbing branches add 20 more, for 34
    /// in total.
    /// </summary>
    private Vector3 minLift = new Vector3(0, 14f, 0);

    protected override void extraStartProcessing()
    {
        torso.SetActive(false);
        mesh.SetActive(true);
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
    }

    protected override void processWalking()
    {
    }

    protected override void processRunning()
    {
    }

    protected override void processAttacking()
    {
    }

    protected override void processIdleState()
    {
        // Balancing runs on every idle call, in every substate.
        balancing(0.5f, 0.5f, 5f, 5f);
        switch (subState)
        {
            case 1:
                // nextTimeToCheckForHive starts at 0, and the fight state resets it to 0 on exit,
                // so the first check happens at once. After that, checks come every 5 seconds.
                if (Time.timeSinceLevelLoad > nextTimeToCheckForHive)
                {
                    nextTimeToCheckForHive = Time.timeSinceLevelLoad + 5f;
                    // Idle uses Util.getDistance2D, while the fight state uses Vector3.Distance
                    // for the same launcher distance.
                    distanceToHive = Util.getDistance2D(backSpineRigidBody.position, aircraftLauncher.position);
                    if (distanceToHive > 2f)
                    {
                        // Hover target 4 to 6 units above the launcher. timeInState is reset so
                        // the 15-second flight window starts here.
                        motionTarget.position = aircraftLauncher.position + new Vector3(0, Util.rand(4f, 6f), 0);
                        timeInState = 0;
                        subState = 2;
                    }
                }
                break;
            case 2:
                timeInState += Time.deltaTime;
                if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("machine_fly"))
                {
                    wingsAnimator.Play("machine_fly");
                }
                // Speed limit is the launcher distance clamped to 0.5–15: 8 units away gives 8, 30
                // away gives 15. Vertical force is the height gap clamped to ±3, times 10: 5 below
                // gives +30, 1 above gives −10.
                if (timeInState < 15f)
                {
                    direction(1f, 5);
                    distanceToHive = Util.getDistance2D(backSpineRigidBody.position, aircraftLauncher.position);
                    applyRunForces(25f, 5, Util.clamp(distanceToHive, 0.5f, 15f));
                    backSpineRigidBody.AddForce(minLift);
                    backSpineRigidBody.AddForce(new Vector3(0, Util.clamp(motionTarget.position.y - backSpineRigidBody.position.y, -3f, 3f) * 10, 0));

                    // Reaching within 0.5 of the launcher ends the flight, and the 5-second check
                    // resumes.
                    if (distanceToHive < 0.5f)
                    {
                        subState = 1;
                    }
                }
                else
                {
                    // After 15 seconds of flying without arriving, it climbs with 34 upward force.
                    // At 16.5 seconds the timer resets and the flight branch runs again.
                    backSpineRigidBody.AddForce(minLift + new Vector3(0, 20, 0));
                    if (timeInState > 16.5f)
                    {
                        timeInState = 0;
                    }
                }
                break;
        }
        // Checked after the switch. subState 1 is also the climb-off case of the fight state.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }
    }

    protected override void processEnemySearchState()
    {
        // Enemy search behaves exactly like idle, including the check that switches to fight.
        processIdleState();
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            vfxUAVJetFlame.gameObject.SetActive(true);
            vfxUAVJetFlame.Play();
            // Play is called only when the clip is not already machine_fly, so the clip is not
            // restarted every call.
            if (!wingsAnimator.GetCurrentAnimatorStateInfo(0).IsName("machine_fly"))
            {
                wingsAnimator.Play("machine_fly");
            }
            balancing(0.5f, 0.5f, 5f, 5f);
            distanceToHive = Vector3.Distance(backSpineRigidBody.position, aircraftLauncher.position);
            // Within 2 units of the launcher the substate is always forced back to 1, even during
            // an attack. Case 1 climbs until it is more than 5 away.
            if (distanceToHive < 2f)
            {
                subState = 1;
            }
            switch (subState)
            {
                case 1:
                    backSpineRigidBody.AddForce(minLift + new Vector3(0, 20, 0));
                    if (distanceToHive > 5f)
                    {
                        subState = 2;
                    }
                    break;
                case 2:
                    // A one-step substate: it picks a point up to 5 units to each side and 4 to 7
                    // units above the nearest damage point, resets the timer and moves to 3.
                    motionTarget.position = enemySearcher.getClosestDamagePointPosition() + new Vector3(Util.rand(-5f, 5f), Util.rand(4f, 7f), Util.rand(-5f, 5f));
                    timeInState = 0;
                    subState = 3;
                    break;
                case 3:
                    timeInState += Time.deltaTime;
                    direction(1f, 5);
                    applyRunForces(30f, 5, 15);
                    backSpineRigidBody.AddForce(minLift);
                    backSpineRigidBody.AddForce(new Vector3(0, Util.clamp(motionTarget.position.y - backSpineRigidBody.position.y, -3f, 3f) * 10, 0));

                    // Picks a new point every 3 seconds, so the drone keeps circling around the
                    // enemy.
                    if (timeInState > 3f)
                    {
                        subState = 2;
                    }

                    if (Time.timeSinceLevelLoad > nextTimeToAttack)
                    {
                        if (Vector3.Distance(backSpineRigidBody.position, enemySearcher.getClosestDamagePointPosition()) < 10f)
                        {
                            // The 6–8 second cooldown is set when the dive starts, so the time
                            // spent diving counts toward it.
                            nextTimeToAttack = Time.timeSinceLevelLoad + Util.rand(6f, 8f);
                            timeInState = 0;
                            subState = 4;
                        }
                    }
                    break;
                case 4:
                    timeInState += Time.deltaTime;
                    motionTarget.position = enemySearcher.getClosestDamagePointPosition();
                    direction(5f, 15f);
                    applyRunForces(50f, 60, 10);
                    // Pulls with a force of 50 toward the target, applied at pullPos rather than
                    // the center of mass, which also turns the body.
                    backSpineRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - backSpineRigidBody.position) * 50f, pullPos.position);
                    if (timeInState > 3f)
                    {
                        subState = 2;
                    }
                    break;
            }
            // Once subState is 100, this block is skipped, and no switch case matches 100. Only
            // balancing and the flight effects keep running, until the launcher-distance reset
            // above changes the substate.
            if (subState != 100 && hock.isPiercing() == true)
            {
                jointStrengthControl.breakAllLimbs();
                explosion.transform.parent = transform.parent;
                explosion.SetActive(true);
                subState = 100;
            }
        }
        else
        {
            // Resetting the timer makes idle check the launcher at once. subState 1 is the waiting
            // case there.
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
    }

    /// <summary>
    /// Ground detection is already turned off by the empty checkIfOffTheGround. This returns 10000
    /// for any base code that reads the threshold.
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
        return 0;
    }

    public override int getPrefabIndex()
    {
        return 0;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1f;
    }
}
