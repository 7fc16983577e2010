/*
 * Drives a physics ragdoll giant through idle, search, fight and forced-movement states. Each
 * state is a small machine keyed on the inherited subState counter, and the state changes by
 * setting mode. The per-state methods pick animations through idleInit, walkInit, runInit and
 * attackInit. The processIdling/Walking/Running/Attacking methods apply balance and steering
 * forces for the current activity. In combat the right-hand claw hook links a grab attempt to
 * follow-up throws, smashes and headbutts, each timed by timeInState and ending in
 * goToInitFightingState. Every state method sets subState to 1 before changing mode, so the next
 * state begins at its setup step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoroTheGiant : Primates
{
    /// <summary>
    /// Switched between attack, grab and restored strength presets as the fight sub-states change,
    /// and handed to the base class by getJointStrengthControl.
    /// </summary>
    public GoroTheGiantJointStrengthControl jointStrengthControl;
    public GoroTheGiantAudio gorillaAudio;
    public Rigidbody leftFootRigidBody;
    public Rigidbody rightFootRigidBody;
    public Rigidbody rightPalmRigidBody;
    public Rigidbody leftPalmRigidBody;
    /// <summary>
    /// Point on the right palm where the grab force is applied; the pull direction is measured from
    /// here toward the enemy's midpoint.
    /// </summary>
    public Transform rightPalmPullPositionForGrab;
    /// <summary>
    /// Its isPiercing result decides whether a grab attempt succeeded, and stopPiercing is how each
    /// follow-up attack lets go.
    /// </summary>
    public ClawHook rightHandClawHook;
    /// <summary>
    /// Off at start and enabled for one second only, during a grab attempt.
    /// </summary>
    public Collider rightHandGrabCollider;
    /// <summary>
    /// Shared by all instances and changed only through increaseAliveCount and decreaseAliveCount.
    /// </summary>
    private static int aliveCount;
    /// <summary>
    /// Absolute Time.timeSinceLevelLoad after which the next random head glance may start.
    /// </summary>
    private float timeTillNextHeadMovement;
    float timeTillNextSearchMove;
    float timeWalking;
    float distanceToTarget;
    /// <summary>
    /// Earliest level time at which the next attack may be chosen; goToInitFightingState sets it
    /// 0.2 s ahead.
    /// </summary>
    float nextTimeCanAction;
    /// <summary>
    /// Seconds since the current timed attack sub-state began; reset to 0 on entry and advanced by
    /// Time.deltaTime on each call.
    /// </summary>
    float timeInState;
    /// <summary>
    /// Level time after which the grab-and-smash loop may swap between its two animations.
    /// </summary>
    float timeToChangePunchingStyle;
    /// <summary>
    /// Point 10 units ahead of the body, captured when the throw-behind starts so the steering
    /// target stays fixed during it.
    /// </summary>
    Vector3 tempMotionTargetLock;
    /// <summary>
    /// Body held by the claw when the headbutt starts; it is pulled toward the head during
    /// sub-state 8.
    /// </summary>
    Rigidbody grabbedRigidBody;
    /// <summary>
    /// Seconds spent within 5 units of a forced-walk destination; only this time counts toward
    /// giving up.
    /// </summary>
    float timeWalkingInVicinity;

    /// <summary>
    /// Raises the spine bodies' angular speed cap to 30 rad/s, above Unity's default of 7, so the
    /// large spine torques used in throws can spin them faster. The grab collider starts off so the
    /// hand hooks only during a grab.
    /// </summary>
    protected override void extraStartProcessing()
    {
        upperSpineRigidBody.maxAngularVelocity = 30f;
        lowerSpineRigidBody.maxAngularVelocity = 30f;

        rightHandGrabCollider.enabled = false;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balance forces apply only while both the sideways and the front tilt are within 0.4;
        // checkBalance runs on every call whether or not the body is stable.
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(10000f, 10f);
        }
        
        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 15000f, 7f, 0f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(12000f, 10f);
            // Walking adds steering toward the target on top of balancing, under the same
            // stability gate.
            direction(6000f, 5f);
        }

        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 15000f, 7f, 0f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(15000f, 10f);
            direction(10000f, 7f);
            // Running adds applyRunForces on top of balance and steering, again only while stable.
            applyRunForces(3000f, 1500f, 5f);
        }

        checkBalance(0.5f, 0.5f, 0.2f, 0.2f, 15000f, 7f, 0f);
    }

    protected override void processAttacking()
    {
        // Attacking uses wider 0.6 stability limits than the other activities, so balance and
        // steering keep acting through larger sways.
        if (isSidewaysDirectionStable(0.6f) && isFrontDirectionStable(0.6f))
        {
            balancing(15000f, 10f);
            direction(15000f, 7f);
        }

        checkBalance(0.6f, 0.6f, 0.2f, 0.2f, 15000f, 7f, 0f);
    }

    protected override void processIdleState()
    {
        // On the first call after entering, idle animations and restored joint strength are
        // applied once, then the state holds at sub-state 2.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.restoreLimbsStrength();
            subState = 2;
        }
        // Seeing an enemy aims motionTarget at its closest damage point and hands over to the
        // fight state at its setup step.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // Every 2 to 4 seconds one of five head animations is picked. The integer Random.Range
        // excludes its upper bound, so r is 0 to 4 and each branch has a one-in-five chance.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
            int r = UnityEngine.Random.Range(0, 5);
            if (r == 0)
            {
                headAnimator.CrossFade("HeadLeft", 1f);
            }
            else if (r == 1)
            {
                headAnimator.CrossFade("HeadRight", 1f);
            }
            else if (r == 2)
            {
                headAnimator.CrossFade("HeadIdle", 1f);
            }
            else if (r == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 1f);
            }
            else if (r == 4)
            {
                headAnimator.CrossFade("HeadRight2", 1f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // Sub-states cycle 1 → 4 → 2 → 3 → 4 → 2 and so on: setup, wait, pick a wander point, walk
        // to it, then wait again.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.restoreLimbsStrength();
            // The first pause is 1 to 3 seconds; the pauses after each walk are 3 to 6.
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
            subState = 4;
        }
        else if (subState == 2)
        {
            // The point lies 5 to 7 units along the body's right axis and 5 to 7 along its forward
            // axis, each scaled by Util.negOrPos(). The axes have y zeroed but are not
            // renormalised, so the offset shrinks when the spine tilts. With flat axes, picks of 6
            // and factors of magnitude 1, the point is about 8.5 units away diagonally.
            motionTarget.transform.position = lowerSpineRigidBody.transform.position + new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(5f, 7f) * Util.negOrPos() + new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(5f, 7f) * Util.negOrPos();
            walkInit(0.5f, 1.5f);
            timeWalking = 0f;
            subState = 3;
        }
        else if (subState == 3)
        {
            float dis = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;

            // The walk ends on arrival within 1 unit or after 10 seconds, so an unreachable point
            // cannot stall the search.
            if (dis < 1f || timeWalking > 10f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(3f, 6f);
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

        // This check runs after the sub-state step, so a found enemy overrides whatever the search
        // did on this call.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // Glances come faster while searching, every 1 to 2.5 seconds.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 2.5f);
            int r = UnityEngine.Random.Range(0, 5);
            if (r == 0)
            {
                headAnimator.CrossFade("HeadLeft", 1f);
            }
            else if (r == 1)
            {
                headAnimator.CrossFade("HeadRight", 1f);
            }
            else if (r == 2)
            {
                headAnimator.CrossFade("HeadIdle", 1f);
            }
            else if (r == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 1f);
            }
            else if (r == 4)
            {
                headAnimator.CrossFade("HeadRight2", 1f);
            }
        }
    }

    /// <summary>
    /// Sub-states: 1 sets up a run, 2 closes in, 3 holds the attack stance and chooses a move, 4 is
    /// the grab attempt, 5 to 9 are follow-ups while the claw holds, 10 and 11 are punches, and 12
    /// is a two-handed smash. Each move returns to 3 through goToInitFightingState.
    /// </summary>
    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            // Distance is measured in 2D from the enemy searcher, not from the spine.
            distanceToTarget = Util.getDistance2D(enemySearcher.transform.position, motionTarget.transform.position);

            if (subState == 1)
            {
                runInit(0.2f, 3f);
                jointStrengthControl.restoreLimbsStrength();
                headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
                subState = 2;
            }
            else if (subState == 2)
            {
                // Within 3 units on the same floor, the run ends and the attack stance begins.
                if (distanceToTarget < 3f && sameFloor(motionTarget.transform.position, 7f, 3f))
                {
                    goToInitFightingState();
                }
            }
            else if (subState == 3)
            {
                // Reapplied on every call while waiting to strike.
                jointStrengthControl.setSpineAttackStrength();
                // A move is chosen only after the 0.2 s cooldown, within 4 units, and while stable
                // within 0.4.
                if (Time.timeSinceLevelLoad > nextTimeCanAction && distanceToTarget < 4f
                    && isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
                {
                    // An enemy under mass 50 gets only the grab (0) or the smash down (1). A
                    // heavier one may also get the right (2) or left (3) punch. Each option is
                    // equally likely within its range.
                    int r = 1;
                    if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 50f)
                    {
                        r = UnityEngine.Random.Range(0, 2);
                    }
                    else
                    {
                        r = UnityEngine.Random.Range(0, 4);
                    }

                    if (r == 0)
                    {
                        armsAnimator.CrossFade("RightArmGrab", 0.2f);
                        // The collider is live for one second; the coroutine turns it off whether
                        // or not the grab hits.
                        rightHandGrabCollider.enabled = true;
                        StartCoroutine(setCollider(1f, rightHandGrabCollider, false));
                        timeInState = 0f;
                        subState = 4;
                    }
                    else if (r == 1)
                    {
                        idleInit(0.2f);
                        armsAnimator.CrossFade("ArmsSmashDown", 0.1f);
                        timeInState = 0f;
                        subState = 12;
                    }
                    else if (r == 2)
                    {
                        idleInit(0.2f);
                        armsAnimator.CrossFade("ArmsRightPunch", 0.1f);
                        timeInState = 0f;
                        subState = 10;
                    }
                    else if (r == 3)
                    {
                        idleInit(0.2f);
                        armsAnimator.CrossFade("ArmsLeftPunch", 0.1f);
                        timeInState = 0f;
                        subState = 11;
                    }
                }

                // If the target is over 10 units away or on another floor, the state goes back to
                // running at it.
                if (distanceToTarget > 10f || !sameFloor(motionTarget.transform.position, 7f, 3f))
                {
                    subState = 1;
                }
            }
            else if (subState == 4)
            {
                // Grab attempt: each call pulls the right palm toward the enemy midpoint with
                // force 10000. Success is the claw piercing; failure is one second without
                // piercing.
                timeInState += Time.deltaTime;
                jointStrengthControl.setArmsGrabStrength();
                jointStrengthControl.setSpineGrabStrength();
                rightPalmRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestEnemyMidPointPosition() - rightPalmPullPositionForGrab.position) * 10000f, rightPalmPullPositionForGrab.position);
                if (rightHandClawHook.isPiercing())
                {
                    // Prey under mass 200 is smashed on the floor (5) or thrown (6), with even
                    // odds.
                    if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 200f)
                    {
                        idleInit(0.3f);
                        float r = UnityEngine.Random.Range(0f, 1f);
                        if (r > 0.5f)
                        {
                            armsAnimator.speed = 1f;
                            armsAnimator.CrossFade("ArmsSmashAnimalOnTheFloor", 0.2f);
                            jointStrengthControl.restoreLimbsStrength();
                            timeInState = 0f;
                            subState = 5;
                        }
                        else
                        {
                            armsAnimator.speed = 1f;
                            armsAnimator.CrossFade("ArmsThrowAnimal", 0.2f);
                            jointStrengthControl.restoreLimbsStrength();
                            timeInState = 0f;
                            subState = 6;
                        }
                    }
                    else
                    {
                        int r;
                        // From 200 to under 600, all three follow-ups are possible. At 600 or
                        // more, the throw behind (2) is excluded, leaving grab-and-smash or
                        // headbutt.
                        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 600f)
                        {
                            r = UnityEngine.Random.Range(0, 3);
                        }
                        else
                        {
                            r = UnityEngine.Random.Range(0, 2);
                        }
                        if (r == 0)
                        {
                            legsAnimator.CrossFade("LegsIdle", 0.2f);
                            float r2 = UnityEngine.Random.Range(0f, 1f);
                            if (r2 > 0.5f)
                            {
                                armsAnimator.CrossFade("ArmsGrabAndSmash", 0.2f);
                            }
                            else
                            {
                                armsAnimator.CrossFade("ArmsGrabAndSmash3", 0.2f);
                            }
                            // This loop has no timer of its own; it lasts until the claw lets go.
                            timeToChangePunchingStyle = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3.5f);
                            jointStrengthControl.restoreLimbsStrength();
                            subState = 7;
                        }
                        else if (r == 1)
                        {
                            legsAnimator.CrossFade("LegsIdle", 0.2f);
                            headAnimator.CrossFade("HeadHeadButt", 0.2f);
                            armsAnimator.CrossFade("ArmsHeadButt", 0.2f);
                            // Captured now because sub-state 8 later pulls this body toward the
                            // head.
                            grabbedRigidBody = rightHandClawHook.getPiercedRigidBody();
                            jointStrengthControl.restoreLimbsStrength();
                            timeInState = 0f;
                            subState = 8;
                        }
                        else if (r == 2)
                        {
                            legsAnimator.CrossFade("LegsIdle", 0.2f);
                            armsAnimator.CrossFade("ArmsThrowBehind", 0.2f);
                            // Locks the target 10 units ahead at the start, so steering in
                            // sub-state 9 keeps facing one fixed way.
                            tempMotionTargetLock = lowerSpineRigidBody.transform.position + lowerSpineRigidBody.transform.forward * 10f;
                            jointStrengthControl.restoreLimbsStrength();
                            timeInState = 0f;
                            subState = 9;
                        }
                    }
                }
                else if (timeInState > 1f)
                {
                    goToInitFightingState();
                }
            }
            else if (subState == 5)
            {
                // Timeline: up to 0.6 s the palm lifts with 10 × prey mass + 5000 while the hips
                // press down. From 0.7 to 1.2 s the palm slams down with 100 × mass. The claw
                // releases after 1 s and the state ends after 1.5 s. For prey of mass 100, the
                // lift is 6000 and the slam 10000.
                jointStrengthControl.setSpineAttackStrength();
                jointStrengthControl.setArmsAndHandPunchStrength();
                balancing(12000f, 10f);
                timeInState += Time.deltaTime;
                if (timeInState < 0.6f)
                {
                    lowerSpineRigidBody.AddForce(Vector3.down * 10000f);
                    rightPalmRigidBody.AddForce(Vector3.up * enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() * 10f + Vector3.up * 5000f);
                }
                if (timeInState > 0.7f && timeInState < 1.2f)
                {
                    balancing(25000f, 10f);
                    lowerSpineRigidBody.AddForce(Vector3.down * 20000f);
                    rightPalmRigidBody.AddForce(Vector3.down * enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() * 100f);
                }

                if (timeInState > 1f && rightHandClawHook.isPiercing())
                {
                    rightHandClawHook.stopPiercing();
                }

                if (timeInState > 1.5f)
                {
                    goToInitFightingState();
                }
            }
            else if (subState == 6)
            {
                // Timeline: the hips twist one way with 10000 for 0.5 s, then whip back with
                // -50000 until 0.8 s. The claw releases after 0.75 s, inside the whip, and the
                // state ends after 1.5 s.
                jointStrengthControl.setSpineAttackStrength();
                jointStrengthControl.setArmsAndHandPunchStrength();
                balancing(12000f, 10f);
                timeInState += Time.deltaTime;
                if (timeInState < 0.5f)
                {
                    lowerSpineRigidBody.AddTorque(new Vector3(0, 10000f, 0));
                }
                if (timeInState > 0.5f && timeInState < 0.8f)
                {
                    lowerSpineRigidBody.AddTorque(new Vector3(0, -50000f, 0));
                }

                if (timeInState > 0.75f && rightHandClawHook.isPiercing())
                {
                    rightHandClawHook.stopPiercing();
                }

                if (timeInState > 1.5f)
                {
                    goToInitFightingState();
                }
            }
            else if (subState == 7)
            {
                // Repeats while the claw holds, with steering kept on the target.
                jointStrengthControl.setSpineAttackStrength();
                jointStrengthControl.setArmsAndHandPunchStrength();
                jointStrengthControl.setHeadPunchStrength();
                balancing(12000f, 10f);
                direction(10000f, 5f);

                // normalizedTime % 1 is the position within the current loop. For normalizedTime
                // 2.3 the phase is 0.3, so the left palm is pushed at the target during the first
                // 40 % of each cycle.
                if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1f < 0.4f)
                {
                    leftPalmRigidBody.AddForce(Vector3.Normalize(motionTarget.transform.position - leftPalmRigidBody.transform.position) * 20000f);
                }

                if (Time.timeSinceLevelLoad > timeToChangePunchingStyle)
                {
                    // The swap waits for a cycle start (phase under 0.1) so the crossfade begins
                    // at a loop boundary; the timer is rearmed only when the swap happens.
                    if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1f < 0.1f)
                    {
                        timeToChangePunchingStyle = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3.5f);
                        if (armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsGrabAndSmash"))
                        {
                            armsAnimator.CrossFade("ArmsGrabAndSmash3", 0.2f);
                        }
                        else
                        {
                            armsAnimator.CrossFade("ArmsGrabAndSmash", 0.2f);
                        }
                    }
                }

                if (!rightHandClawHook.isPiercing())
                {
                    goToInitFightingState();
                }
            }
            else if (subState == 8)
            {

                // Headbutt: from 0.5 to 0.9 s the feet press down, the head is driven forward with
                // 50000, and the held body is pulled toward the head with 50000. The claw lets go
                // after 0.6 s and the state ends at 1.2 s.
                timeInState += Time.deltaTime;
                jointStrengthControl.setSpineAttackStrength();
                jointStrengthControl.setArmsAndHandPunchStrength();
                jointStrengthControl.setHeadPunchStrength();
                balancing(15000f, 10f);

                if (timeInState > 0.5 && timeInState < 0.9f)
                {
                    leftFootRigidBody.AddForce(new Vector3(0, -40000f, 0));
                    rightFootRigidBody.AddForce(new Vector3(0, -40000f, 0));
                    headRigidBody.AddForce(lowerSpineRigidBody.transform.forward * 50000f);
                    leftPalmRigidBody.AddForce(Vector3.Normalize(rightPalmRigidBody.transform.position - leftPalmRigidBody.transform.position) * 10000f);
                }

                if (timeInState > 0.5 && timeInState < 0.9f)
                {
                    grabbedRigidBody.AddForce(Vector3.Normalize(headRigidBody.transform.position - grabbedRigidBody.transform.position) * 50000f);
                }

                if (timeInState > 0.6f && rightHandClawHook.isPiercing())
                {
                    rightHandClawHook.stopPiercing();
                }

                if (timeInState > 1.2f)
                {
                    goToInitFightingState();
                }
            }
            else if (subState == 9)
            {
                // Steering follows the locked point on every call, and the left palm is pulled
                // toward the right palm throughout.
                timeInState += Time.deltaTime;
                jointStrengthControl.setSpineAttackStrength();
                jointStrengthControl.setArmsAndHandPunchStrength();
                jointStrengthControl.setHeadPunchStrength();

                motionTarget.transform.position = tempMotionTargetLock;
                balancing(15000f, 10f);
                direction(10000f, 5f);

                leftPalmRigidBody.AddForce(Vector3.Normalize(rightPalmRigidBody.transform.position - leftPalmRigidBody.transform.position) * 10000f);
                if (timeInState > 1f && timeInState < 2f)
                {
                    // Relative torque of -300000 about the body's local x acts from 1 to 2 s. The
                    // feet stay pinned until 2.5 s, the claw releases after 2 s, and the state
                    // ends at 3 s.
                    lowerSpineRigidBody.AddRelativeTorque(new Vector3(-300000f, 0, 0));
                }

                if (timeInState > 1f && timeInState < 2.5f)
                {
                    leftFootRigidBody.AddForce(new Vector3(0, -40000f, 0));
                    rightFootRigidBody.AddForce(new Vector3(0, -40000f, 0));
                }


                if (timeInState > 2f && rightHandClawHook.isPiercing())
                {
                    rightHandClawHook.stopPiercing();
                }

                if (timeInState > 3f)
                {
                    goToInitFightingState();
                }
            }
            else if (subState == 10)
            {
                // Right punch: each foot is pinned with 10000, and the right palm is driven at the
                // target with 80000 from 0.33 to 0.6 s; the punch ends after 1 s. Sub-state 11
                // mirrors this with the left palm.
                timeInState += Time.deltaTime;
                jointStrengthControl.setSpineAttackStrength();
                jointStrengthControl.setArmsAndHandPunchStrength();
                jointStrengthControl.setHeadPunchStrength();
                balancing(25000f, 10f);
                direction(10000f, 5f);
                leftFootRigidBody.AddForce(new Vector3(0, -10000f, 0));
                rightFootRigidBody.AddForce(new Vector3(0, -10000f, 0));
                if (timeInState > 0.33f && timeInState < 0.6f)
                {
                    rightPalmRigidBody.AddForce(Vector3.Normalize(motionTarget.transform.position - rightPalmRigidBody.transform.position) * 80000f);
                }

                if (timeInState > 1f)
                {
                    goToInitFightingState();
                }
            }
            else if (subState == 11)
            {
                timeInState += Time.deltaTime;
                jointStrengthControl.setSpineAttackStrength();
                jointStrengthControl.setArmsAndHandPunchStrength();
                jointStrengthControl.setHeadPunchStrength();
                balancing(25000f, 10f);
                direction(10000f, 5f);
                leftFootRigidBody.AddForce(new Vector3(0, -10000f, 0));
                rightFootRigidBody.AddForce(new Vector3(0, -10000f, 0));
                if (timeInState > 0.33f && timeInState < 0.6f)
                {
                    leftPalmRigidBody.AddForce(Vector3.Normalize(motionTarget.transform.position - leftPalmRigidBody.transform.position) * 80000f);
                }

                if (timeInState > 1f)
                {
                    goToInitFightingState();
                }
            }
            else if (subState == 12)
            {
                // Both palms are pushed straight down with 20000 in the same 0.33 to 0.6 s window,
                // the feet are pinned harder at 20000, and the smash ends after 1.2 s.
                timeInState += Time.deltaTime;
                jointStrengthControl.setSpineAttackStrength();
                jointStrengthControl.setArmsAndHandPunchStrength();
                jointStrengthControl.setHeadPunchStrength();
                balancing(25000f, 10f);
                direction(10000f, 5f);
                leftFootRigidBody.AddForce(new Vector3(0, -20000f, 0));
                rightFootRigidBody.AddForce(new Vector3(0, -20000f, 0));
                if (timeInState > 0.33f && timeInState < 0.6f)
                {
                    leftPalmRigidBody.AddForce(Vector3.down * 20000f);
                    rightPalmRigidBody.AddForce(Vector3.down * 20000f);
                }

                if (timeInState > 1.2f)
                {
                    goToInitFightingState();
                }
            }
            // Runs on every fight call while an enemy is known, whatever the sub-state.
            gorillaAudio.processAttackSounds();

        } else {
            // With no enemy, any sub-state returns to setup and the default idle state.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// Common exit of every move: attack stance with legs at speed 2, restored joint strength, head
    /// down, a 0.2 s pause before the next choice, then sub-state 3.
    /// </summary>
    void goToInitFightingState()
    {
        attackInit(0.2f, 2f);
        jointStrengthControl.restoreLimbsStrength();
        headAnimator.CrossFade("HeadDown", 0.2f, 0, 0f);
        nextTimeCanAction = Time.timeSinceLevelLoad + 0.2f;
        subState = 3;
    }
    /// <summary>
    /// Waits waitTime seconds, then sets the collider's enabled flag to flag.
    /// </summary>
    IEnumerator setCollider(float waitTime, Collider collider, bool flag)
    {

        yield return new WaitForSeconds(waitTime);
        collider.enabled = flag;
    }

    protected override void processForcedRunToDestinationState()
    {
        // The run starts only once the body is stable within 0.5. It continues until within 3
        // units on the same floor, then the giant walks the rest. It returns to idle within 1 unit
        // or after 5 seconds of walking.
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                runInit(0.5f, 3f);
                jointStrengthControl.restoreLimbsStrength();
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 3f && sameFloor(motionTarget.transform.position, 0f, 3f))
            {
                walkInit(0.5f, 1.5f);
                timeWalking = 0f;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float dis = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;

            if ((dis < 1f && sameFloor(motionTarget.transform.position, 0, 3f)) || timeWalking > 5f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState()
    {

        // The walk starts once stable. It finishes within 1 unit on the same floor, or after 6
        // seconds in total spent within 5 units; time spent farther away does not count.
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.5f) && isFrontDirectionStable(0.5f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                walkInit(0.5f, 1.5f);
                jointStrengthControl.restoreLimbsStrength();
                timeWalkingInVicinity = 0f;
                subState = 2;
            }
        }

        else if (subState == 2)
        {
            float dis = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            if (dis < 1f && sameFloor(motionTarget.transform.position, 0f, 3f))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (dis < 5f && sameFloor(motionTarget.transform.position, 0f, 3f))
            {
                timeWalkingInVicinity += Time.deltaTime;
            }

            if (timeWalkingInVicinity > 6f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Each init helper sets activityMode and crossfades the legs and arms animators together over
    /// crossPhade seconds; the idle helper resets both speeds to 1.
    /// </summary>
    void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = 1f;
        armsAnimator.speed = 1f;
    }

    /// <summary>
    /// Both animators play at walkSpeed, so 1.5 plays the walk cycle at one and a half times its
    /// normal rate.
    /// </summary>
    void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsWalk", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    /// <summary>
    /// Both animators play at runSpeed; the fight state uses 3.
    /// </summary>
    void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("LegsRun", crossPhade);
        armsAnimator.CrossFade("ArmsRun", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    /// <summary>
    /// Only the legs take walkSpeed; the arms stay at 1 so the attack animations play at their
    /// normal rate.
    /// </summary>
    void attackInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.ATTACK;
        legsAnimator.CrossFade("LegsWalkUpright", crossPhade);
        armsAnimator.CrossFade("ArmsAttackStance", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = 1f;
    }

    /// <summary>
    /// Scales with the prop's scale: at scale 1.5 the height is 9.
    /// </summary>
    protected override float heightConsideredOffGround()
    {
        return 6f * getPropsOverride().getScale();
    }

    /// <summary>
    /// Counts all live instances in the shared static field.
    /// </summary>
    public override void increaseAliveCount()
    {
        aliveCount++;
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
    }

    /// <summary>
    /// Exposes the public jointStrengthControl to the base class through its interface.
    /// </summary>
    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 180f;
    }

    public override int getPrefabIndex()
    {
        return 54;
    }
}
