/*
 * Drives a Deinonychus through the per-mode hooks of Dinosaur. Each process…State method runs a
 * small sub-state machine keyed on subState, with 1 as its entry step. Finding an enemy through
 * enemySearcher switches mode to FIGHT, and losing it returns mode to defaultIdleState. The
 * idleInit, walkInit, crawlInit, runInit and attackInit helpers set activityMode and the leg clip
 * and speed, while processIdling, processWalking and processRunning add balance, steering and run
 * forces. In the fight machine the animal approaches, crouches, jumps with extra forces, then
 * latches with its claw hooks and twists its body until a timer runs out or the hooks release. A
 * static alive count scales the sound periods in DeinonychusAudio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Deinonychus : Dinosaur
{

    /// <summary>
    /// Shared by every Deinonychus instance. It is changed only by increaseAliveCount and
    /// decreaseAliveCount, and each change is passed to DeinonychusAudio.updatePeriodTimes.
    /// </summary>
    private static int aliveCount;

    public DeinonychusAudio dinoAudio;

    public DeinonychusJointStrengthControl jointStrengthControl;

    /// <summary>
    /// Point on the head where the pull toward the enemy's damage point is applied while latched
    /// (subState 100).
    /// </summary>
    public Transform headPullPos;

    /// <summary>
    /// The foot bodies and their pull points are used only between 0.3 s and 0.6 s into the jump
    /// (subState 5).
    /// </summary>
    public Rigidbody footLRigidBody;

    public Transform footLPullPos;

    public Rigidbody footRRigidBody;

    public Transform footRPullPos;

    /// <summary>
    /// Released here only when it pierces while neither claw hook does.
    /// </summary>
    public ClawHook jawBite;

    public ClawHook clawHook1;

    public ClawHook clawHook2;

    /// <summary>
    /// These colliders are switched on only at jump start, and disableClawColliders switches them
    /// off 1 s later.
    /// </summary>
    public BoxCollider clawHook1Collider;

    public BoxCollider clawHook2Collider;

    /// <summary>
    /// Absolute Time.timeSinceLevelLoad value after which the next random head clip is chosen.
    /// </summary>
    private float timeTillNextHeadMovement;

    /// <summary>
    /// Absolute level time at which the search idle (subState 4) moves on to pick a new walk point.
    /// </summary>
    private float timeTillNextSearchMove;

    /// <summary>
    /// Seconds spent in the current walk leg. It caps the search walk at 10 s and the forced-run
    /// vicinity phase at 5 s.
    /// </summary>
    private float timeWalking;

    /// <summary>
    /// Reused with different meanings. It counts up while fleeing (subState 2) and jumping
    /// (subState 5), and counts down the remaining hold time while latched (subState 100).
    /// </summary>
    private float timeInState;

    private float distanceToTarget;

    /// <summary>
    /// Grows only while within 5 m of the destination on the same floor, and ends the forced walk
    /// once it passes 6 s.
    /// </summary>
    private float timeWalkingInVicinity;



    protected override void extraStartProcessing()
    {
        // Raises both spine bodies above Unity's default angular velocity cap of 7 rad/s, so the
        // ±2000 twisting torques used while latched can spin them faster.
        backSpineRigidBody.maxAngularVelocity = 15f;
        frontSpineRigidBody.maxAngularVelocity = 15f;
        
    }



    protected override void extraFixedUpdateProcessing()
    {
    }



    protected override void processIdling()
    {
        // Balancing runs only while sideways tilt stays within 0.3 and front tilt within 0.5.
        // checkBalance is called on every frame, even when those tests fail.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(500f, 500f, 10f, 10f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 500f, 10f);
    }



    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(500f, 500f, 10f, 10f);
            // Walking steers gently at (100, 3); running below uses (400, 10).
            direction(100f, 3f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 500f, 10f);
    }



    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(600f, 600f, 10f, 10f);
            direction(400f, 10f);
            // Run forces need a tighter 0.2/0.2 stability window than balancing does. A body that
            // is slightly off balance still balances and steers, but it is not pushed forward.
            if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
            {
                applyRunForces(250f, 250f, 7f);
            }
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 500f, 10f);
    }



    /// <summary>
    /// Left empty because the latch forces and torques are applied directly in processFightState
    /// subState 100.
    /// </summary>
    protected override void processAttacking()
    {

    }



    protected override void processIdleState()
    {
        // initialization
        if (subState == 1)
        {
            // subState 1 runs this setup once and then parks at 2. No branch handles 2, so later
            // frames only check for enemies and move the head.
            idleInit(0.5f);
            armsAnimator.CrossFade("ArmsIdle", 0.3f);
            subState = 2;
        }

        // flips to another state
        if (enemySearcher.getClosestEnemy() != null)
        {
            // Resetting to 1 makes the fight machine start at its entry step.
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // this busies the head movement
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // A new head clip is chosen every 1.5–3 s. The integer Random.Range excludes 5, so
            // randomPick is 0–4 and each of the five clips is equally likely.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1.5f, 3f);
            int randomPick = Random.Range(0, 5);
            if (randomPick == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.15f);
            }
            else if (randomPick == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.15f);
            }
            else if (randomPick == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.15f);
            }
            else if (randomPick == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.15f);
            }
            else if (randomPick == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.15f);
            }
        }
    }



    protected override void processEnemySearchState()
    {
        // initialization
        if (subState == 1)
        {
            idleInit(0.5f);
            armsAnimator.CrossFade("ArmsIdle", 0.3f);
            // Entry goes straight to waiting (subState 4), so the first search walk begins 1–3 s
            // after the state starts. The cycle is then 4 → 2 → 3 → 4.
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            subState = 4;
        }

        // targeting
        else if (subState == 2)
        {
            // Picks a point 4–7 m along each horizontal axis of the back spine, with the y
            // components dropped. Each axis is scaled by its own Util.negOrPos() factor. For
            // example, random values 5 and 6 with both factors equal to 1 give 5·right + 6·forward
            // from the current position.
            motionTarget.transform.position = backSpineRigidBody.transform.position
                + new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) * Random.Range(4f, 7f) * Util.negOrPos()
                + new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) * Random.Range(4f, 7f) * Util.negOrPos();
            walkInit(0.5f, 2f);
            timeWalking = 0f;
            subState = 3;
        }

        // walking
        else if (subState == 3)
        {
            // flips
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking = timeWalking + Time.deltaTime;
            // The walk stops within 1 m of the point or after 10 s. Either way the animal idles
            // for 4–6 s before picking the next point.
            if (distance < 1f || timeWalking > 10f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(4f, 6f);
                subState = 4;
            }
        }

        // idling
        else if (subState == 4)
        {
            // flips
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }

        // flips to another state
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // this busies the head movement
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // Same random head motion as in processIdleState, also running while the search walks.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1.5f, 3f);
            int randomPick = Random.Range(0, 5);
            if (randomPick == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.15f);
            }
            else if (randomPick == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.15f);
            }
            else if (randomPick == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.15f);
            }
            else if (randomPick == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.15f);
            }
            else if (randomPick == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.15f);
            }
        }
    }



    /// <summary>
    /// Fight sub-states: 1 is entry, 2 flees, 3 approaches using a gait chosen by distance, 4
    /// crouches and aims, 5 jumps, and 100 holds a latch. Every branch depends on getClosestEnemy
    /// being non-null, which the outer test guarantees. Without an enemy the animal returns to
    /// defaultIdleState.
    /// </summary>
    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // initialization
            if (subState == 1)
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                armsAnimator.CrossFade("ArmsIdle", 0.3f);
                // Entry skips the fleeing step and starts with the approach.
                subState = 3;
            }

            // running initialization
            else if (subState == 2)
            {
                if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
                {
                    // Fleeing time accumulates only while the body is within the 0.2/0.2 stability
                    // window.
                    timeInState = timeInState + Time.deltaTime;
                }

                // initialization
                runInit(0.5f, 5f);
                // Mirrors the enemy through the animal's own position so it runs directly away.
                // Self at (0,0,0) and enemy at (3,0,4) give a target of (-3,0,-4).
                motionTarget.transform.position = backSpineRigidBody.transform.position + (backSpineRigidBody.transform.position - enemySearcher.getClosestEnemy().transform.position);
                distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, enemySearcher.getClosestEnemy().transform.position);
                // Fleeing ends only after more than 1 s of stable running, and then once the enemy
                // is over 8 m away or more than 4 s have passed. For example, 2 s at 9 m switches
                // to subState 3, while 0.8 s at 10 m keeps fleeing.
                if ((distanceToTarget > 8f || timeInState > 4f) && timeInState > 1f)
                {
                    subState = 3;
                }
            }

            // moving to the target initialization
            else if (subState == 3)
            {
                // assumes that damage is being processed
                motionTarget.transform.position = getTargetPoint();
                distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                // Distance bands: under 9 m it crouches and waits for stability before aiming,
                // 9–14 m it crawls or runs, 14–25 m it walks at speed 4 or runs, and beyond 25 m
                // it always runs.
                if (distanceToTarget < 9f)
                {
                    // initialization
                    idleInit(0.5f);
                    backLegAnimatorPlay("LegsCrouch", 0.2f);

                    // checking
                    if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
                    {
                        subState = 4;
                    }
                }
                else if (distanceToTarget < 14f)
                {
                    // initialization
                    if (isEnemyFacingYou(150f) && enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 20f
                        && enemySearcher.getClosestEnemy().getAnimalScript().getPrefabIndex() != getPrefabIndex())
                    {
                        // The cautious crawl applies only when the enemy faces this animal, weighs
                        // over 20 and has a different prefab index. Other Deinonychus therefore
                        // never trigger it.
                        crawlInit(0.5f, 1f);
                        direction(500f, 10f);
                    }
                    else
                    {
                        runInit(0.5f, 5f);
                    }
                }
                else if (distanceToTarget < 25f)
                {
                    // initialization
                    if (isEnemyFacingYou(150f) && enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 20f
                        && enemySearcher.getClosestEnemy().getAnimalScript().getPrefabIndex() != getPrefabIndex())
                    {
                        walkInit(0.5f, 4f);
                    }
                    else
                    {
                        runInit(0.5f, 5f);
                    }
                }
                else
                {
                    runInit(0.5f, 5f);
                }
            }

            // legs positioning
            else if (subState == 4)
            {
                // initialization
                motionTarget.transform.position = getTargetPoint();
                // While crouched it keeps steering toward the target point and balancing.
                direction(500f, 10f);
                // The jump fires only when the animal faces within 10° of the target and the
                // downward ray (up to 5 m on groundLayer) finds ground within 0.9 m of the height
                // reference.
                balancing(500f, 500f, 10f, 10f);

                // measurements
                if (isFacingEnemy(10f) && Physics.Raycast(getHeightReferencePos(), Vector3.down, out hit, 5f, groundLayer) && hit.distance < 0.9f)
                {
                    // setting the animation and the board
                    backLegAnimatorPlay("LegsJump", 0.1f);
                    headAnimator.CrossFade("HeadFly", 0.1f);
                    // Resets the speed left at 1, 4 or 5 by crawling, walking or running, so the
                    // jump clip plays at its normal rate.
                    legsAnimator.speed = 1f;

                    // enabling the claw hooks which have been disabled to prevent them from colliding with objects (the map) meantime
                    clawHook1Collider.enabled = true;
                    clawHook2Collider.enabled = true;
                    StartCoroutine(disableClawColliders(1f));

                    // switching forward to the next state
                    timeInState = 0f;
                    // Jump timing starts from 0 here and is read against the 0.3, 0.6 and 1.2 s
                    // marks in subState 5.
                    subState = 5;
                }
            }

            // jumping initialization
            else if (subState == 5)
            {
                // Jump timeline: pushing and optional lift up to 0.3 s, foot pulls from 0.3 to 0.6
                // s, and a return to fleeing after 1.2 s.
                timeInState = timeInState + Time.deltaTime;

                // jump target updating
                motionTarget.transform.position = getTargetPoint();
                direction(500f, 10f);

                // force far from the ground reinforcing
                if (distanceToGround > 3.5f && backSpineRigidBody.velocity.y > -1f)
                {
                    // When more than 3.5 m above ground and not falling faster than 1 m/s, the
                    // body is pressed down. Because of the else-if below, this check takes
                    // precedence over the upward lift.
                    backSpineRigidBody.AddForce(new Vector3(0f, -600f, 0f));
                }

                // jump reinforcing
                else if (timeInState < 0.3f && motionTarget.transform.position.y > footLRigidBody.transform.position.y)
                {
                    // Lift is applied only in the first 0.3 s and only when the target is higher
                    // than the left foot.
                    backSpineRigidBody.AddForce(new Vector3(0f, 300f, 0f));
                }

                // legs pushing reinforcing
                if (timeInState < 0.3f)
                {
                    // A constant 1200 push along the unit direction toward the target, regardless
                    // of how far away it is.
                    backSpineRigidBody.AddForce(Vector3.Normalize(motionTarget.transform.position - backSpineRigidBody.position) * 1200f);
                }

                // legs pulling reinforcing (to help them matching the climbing position and to add some dynamic effect)
                if (timeInState > 0.3f && timeInState < 0.6f)
                {
                    // Each foot is pulled at its own pull point toward the target with a force of
                    // 600.
                    footLRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - footLPullPos.position) * 600f, footLPullPos.position);
                    footRRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - footRPullPos.position) * 600f, footRPullPos.position);
                }

                // switching
                if (timeInState > 1.2f)
                {
                    // initialization
                    timeInState = 0f;

                    // switching
                    subState = 2;
                }
            }

            ////////////////////////////////////////////////////////// biting //////////////////////////

            // switching among attack modes
            if (jawBite.isPiercing() && clawHook1.isPiercing() == false && clawHook2.isPiercing() == false)
            {
                // The jaw cannot hold a latch alone. A jaw hit without either claw piercing is
                // released.
                jawBite.stopPiercing();
            }

            // chewing initialization
            if (subState != 100)
            {
                // Any claw piercing in subStates 1–5 starts a latch.
                if (clawHook1.isPiercing() || clawHook2.isPiercing())
                {
                    // initialization
                    attackInit(0.2f);
                    headAnimator.CrossFade("HeadAttack", 0.3f);
                    armsAnimator.CrossFade("ArmsAttack", 0.3f);

                    // surpasses their limbs strength
                    jointStrengthControl.restoreLimbsStrength();

                    // deciding for how much keeping the capture
                    timeInState = Random.Range(5f, 8f);
                    // The hold lasts a random 5–8 s, counted down in subState 100.
                    subState = 100;
                }
            }

            // attack
            else if (subState == 100)
            {
                // time
                timeInState = timeInState - Time.deltaTime;

                // pulling the animal towards where the damage was detected
                headRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestDamagePoint().transform.position - headRigidBody.position) * 120f, headPullPos.position);

                // rotating the body periodically in quick turns
                if (timeInState % 1f < 0.2f)
                {
                    // The fractional part of the countdown drives the twist. At 0.0–0.2 the body
                    // yaws +2000, and at 0.6–0.8 it yaws −2000. For example, 6.15 gives +2000 and
                    // 5.7 gives −2000, so it twists back and forth about once per second.
                    backSpineRigidBody.AddRelativeTorque(new Vector3(0f, 2000f, 0f));
                }
                else if (timeInState % 1f > 0.6f && timeInState % 1f < 0.8f)
                {
                    backSpineRigidBody.AddRelativeTorque(new Vector3(0f, -2000f, 0f));
                }

                // time out checking or hooks unhooking
                if (timeInState < 0f || (clawHook1.isPiercing() == false && clawHook2.isPiercing() == false))
                {
                    // initialization
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    armsAnimator.CrossFade("ArmsIdle", 0.3f);
                    // Ending the latch releases all three hooks and goes back to fleeing.
                    clawHook1.stopPiercing();
                    clawHook2.stopPiercing();
                    jawBite.stopPiercing();

                    // switching
                    timeInState = 0f;
                    subState = 2;
                }
            }

            // sounds
            dinoAudio.processAttackSounds();
        }
        else
        {
            // Without an enemy the animal resets to the entry step and leaves for its default idle
            // mode.
            subState = 1;
            mode = defaultIdleState;
        }
    }



    /// <summary>
    /// Waits waitTime seconds, then switches both claw colliders off again.
    /// </summary>
    private IEnumerator disableClawColliders(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        clawHook1Collider.enabled = false;
        clawHook2Collider.enabled = false;
        
    }



    /// <summary>
    /// Enemies heavier than 200 are aimed at their closest damage point, and lighter ones at their
    /// midpoint. This requires getClosestEnemy to be non-null, which holds for every caller, since
    /// all of them run inside processFightState's non-null guard.
    /// </summary>
    private Vector3 getTargetPoint()
    {
        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200f)
        {
            return enemySearcher.getClosestDamagePointPosition();
        }
        else
        {
            return enemySearcher.getClosestEnemyMidPointPosition();
        }
    }



    /// <summary>
    /// Measures the angle between the horizontal direction from this back spine to the target point
    /// and the enemy's forward direction. A result over `angle` (150°) means the enemy points back
    /// toward this animal within 30°. For example, a target along +z with the enemy facing −z gives
    /// 180°, which is true.
    /// </summary>
    private bool isEnemyFacingYou(float angle)
    {
        Vector3 motionTargetDirection = getTargetPoint() - backSpineRigidBody.transform.position;
        motionTargetDirection = new Vector3(motionTargetDirection.x, 0f, motionTargetDirection.z);
        return Vector3.Angle(motionTargetDirection, enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection()) > angle;
    }



    /// <summary>
    /// True when this animal's own forward direction lies within `angle` of the flattened direction
    /// to the target point.
    /// </summary>
    private bool isFacingEnemy(float angle)
    {
        Vector3 motionTargetDirection = getTargetPoint() - backSpineRigidBody.transform.position;
        motionTargetDirection = new Vector3(motionTargetDirection.x, 0f, motionTargetDirection.z);
        return Vector3.Angle(motionTargetDirection, forwardDirection()) < angle;
    }



    /// <summary>
    /// Runs toward the destination until within 3 m on the same floor, then walks. It returns to
    /// defaultIdleState within 1 m on the same floor, or after 5 s of walking.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        // initizalization
        if (subState == 1)
        {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            armsAnimator.CrossFade("ArmsIdle", 0.3f);
            runInit(0.5f, 5f);
            subState = 2;
        }

        // approach waiting
        else if (subState == 2)
        {
            // flipping
            if (Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 3f
                && sameFloor(motionTarget.transform.position, 0f, 2f))
            {
                // initialization
                walkInit(0.5f, 2f);
                timeWalking = 0f;
                subState = 3;
            }
        }

        // vicinity waiting
        else if (subState == 3)
        {
            // flips
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking = timeWalking + Time.deltaTime;
            if ((distance < 1f && sameFloor(motionTarget.transform.position, 0f, 2f))
                || timeWalking > 5f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }



    /// <summary>
    /// Walks until within 1 m on the same floor. It also gives up after 6 s spent within 5 m on the
    /// same floor, so a destination it cannot quite reach still ends the move.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
        // initizalization
        if (subState == 1)
        {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            armsAnimator.CrossFade("ArmsIdle", 0.3f);
            walkInit(0.5f, 2f);
            timeWalkingInVicinity = 0f;
            subState = 2;
        }

        // vicinity waiting
        else if (subState == 2)
        {
            // flipping
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            if (distance < 1f && sameFloor(motionTarget.transform.position, 0f, 2f))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (distance < 5f && sameFloor(motionTarget.transform.position, 0f, 2f))
            {
                timeWalkingInVicinity = timeWalkingInVicinity + Time.deltaTime;
            }
            if (timeWalkingInVicinity > 6f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }



    private void idleInit(float crossPhade)
    {
        // This guard lets callers run every frame without restarting the crossfade. The clip
        // changes only when the mode or current clip differs.
        if (activityMode != ActivityMode.IDLE || backLegAnimation != "LegsIdle")
        {
            activityMode = ActivityMode.IDLE;
            backLegAnimatorPlay("LegsIdle", crossPhade);
            legsAnimator.speed = 1f;
        }
    }



    private void walkInit(float crossPhade, float walkSpeed)
    {
        // Speed is part of the test, so a change from speed 2 to 4 restarts LegsWalk even when the
        // clip is already playing.
        if (activityMode != ActivityMode.WALK || backLegAnimation != "LegsWalk" || legsAnimator.speed != walkSpeed)
        {
            activityMode = ActivityMode.WALK;
            backLegAnimatorPlay("LegsWalk", crossPhade);
            legsAnimator.speed = walkSpeed;
        }
    }



    private void crawlInit(float crossPhade, float crawlSpeed)
    {
        // Crawling shares ActivityMode.WALK with walking; only the clip and speed differ.
        if (activityMode != ActivityMode.WALK || backLegAnimation != "LegsCrawl" || legsAnimator.speed != crawlSpeed)
        {
            activityMode = ActivityMode.WALK;
            backLegAnimatorPlay("LegsCrawl", crossPhade);
            legsAnimator.speed = crawlSpeed;
        }
    }



    private void runInit(float crossPhade, float runSpeed)
    {
        if (activityMode != ActivityMode.RUN || backLegAnimation != "LegsRun" || legsAnimator.speed != runSpeed)
        {
            activityMode = ActivityMode.RUN;
            backLegAnimatorPlay("LegsRun", crossPhade);
            legsAnimator.speed = runSpeed;
        }
    }



    private void attackInit(float crossPhade)
    {
        // The latch pose keeps legs at speed 1 and replaces any movement clip.
        if (activityMode != ActivityMode.ATTACK || backLegAnimation != "LegsLatch")
        {
            activityMode = ActivityMode.ATTACK;
            backLegAnimatorPlay("LegsLatch", crossPhade);
            legsAnimator.speed = 1f;
        }
    }



    override protected float heightConsideredOffGround()
    {
        // Scales with the prefab's scale override; for example, a scale of 0.5 gives 3.
        return 6f * getPropsOverride().getScale();
    }



    public override void increaseAliveCount()
    {
        // Each change in the shared count recomputes the sound periods for all Deinonychus.
        aliveCount++;
        DeinonychusAudio.updatePeriodTimes(aliveCount);
    }



    public override void decreaseAliveCount()
    {
        aliveCount--;
        DeinonychusAudio.updatePeriodTimes(aliveCount);
    }



    override protected IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }



    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1f;
    }



    public override float getPrice()
    {
        return 16.0f;
    }



    /// <summary>
    /// Compared with the enemy's prefab index in processFightState, so a different species is
    /// needed before the cautious crawl or walk approach is used.
    /// </summary>
    public override int getPrefabIndex()
    {
        return 19;
    }

}
