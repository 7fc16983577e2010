/*
 * Runs a pike-and-sword soldier on top of the shared Humans locomotion. Per-mode handlers step
 * through integer subState values, with subState 1 marking a fresh entry to initialise. Idle and
 * search keep polling the enemy searcher and switch to FIGHT as soon as an enemy is found. Fight
 * closes in, levels and thrusts the pike, and once the target is within 1.5 drops the pike for
 * good and switches to sword strikes. Forced run and walk modes head for motionTarget and fall
 * back to defaultIdleState on arrival or timeout, and hasPike picks which arm animations each init
 * method plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//controls the direction, strength, and on/off of motion
public class Hoplite : Humans
{
    /// <summary>
    /// Cleared only in processFightState and never set back in this class, so the switch from pike
    /// to sword is one-way.
    /// </summary>
    private bool hasPike = true;

    /// <summary>
    /// Static, so shared by all hoplites and separate from GenericHuman's count.
    /// </summary>
    private static int aliveCount = 0;
    public HopliteJointStrengthControl jointStrengthControl;

    public GameObject fightSword;
    public GameObject sideSword;

    public Rigidbody pikeRigidBody;
    public Transform pikePullPos;
    public BoxCollider pikeCollider;
    public HoplitePike pike;

    /// <summary>
    /// Range at which the pike is levelled; randomised per hoplite in extraStartProcessing.
    /// </summary>
    float pikeDownDistance = 0;

    /// <summary>
    /// timeTillNextHeadMovement, timeTillNextSearchMove and nextTimeCanStrike are absolute times on
    /// Time.timeSinceLevelLoad; timeWalking, timeInState and timeWalkingInVicinity accumulate
    /// Time.deltaTime.
    /// </summary>
    float timeTillNextHeadMovement;
    float timeTillNextSearchMove;
    float timeWalking;
    float timeInState;
    float nextTimeCanStrike;
    float distanceToTarget;
    float timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
        // Raising the spine's angular velocity caps above Unity's default lets the balancing
        // torques turn the torso faster.
        upperSpineRigidBody.maxAngularVelocity = 50.0f;
        lowerSpineRigidBody.maxAngularVelocity = 25.0f;

        // For example, 11.2 means the pike stance starts once the target is within 11.2 units.
        pikeDownDistance = Random.Range(11.0f, 11.5f);

        // The pike collider stays off for 0.2 s after start and is then enabled by the coroutine.
        pikeCollider.enabled = false;
        StartCoroutine(enablePikeCollider(0.2f)); 
    }

    protected override void extraFixedUpdateProcessing()
    {

    }

    IEnumerator enablePikeCollider(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        pikeCollider.enabled = true;
    }

    protected override void processIdling()
    {
        // Uses tighter 0.3 thresholds and stronger balancing than GenericHuman; checkBalance
        // always runs.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(50, 50, 10, 10);
        }

        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 30);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(60, 60, 10, 10);

            // Steering happens only while upright.
            direction(20, 5);
        }

        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 30);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(80, 80, 10, 10);

            direction(30, 7);

            // Like steering, run forces are added only when both stability checks pass.
            applyRunForces(30, 50, 4.0f);
        }

        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 30);
    }

    protected override void processAttacking()
    {

    }

    protected override void processIdleState()
    {
        if (subState == 1)
        {
            // The arms go to the pike or the sword idle pose depending on hasPike.
            idleInit(0.5f);
            jointStrengthControl.setJointNormalStrength();
            subState = 2;
        }

        // Runs every frame, even on the init frame, so an enemy already in range sends the hoplite
        // straight to FIGHT with subState reset to 1.
        if (enemySearcher.getClosestEnemy()!=null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad>timeTillNextHeadMovement)
        {
            // A new glance every 2 to 3 s. The int Random.Range excludes 5, so type is 0 to 4 and
            // every branch is reachable.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2.0f, 3.0f);

            int type = Random.Range(0, 5);
            if (type == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (type == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (type == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (type == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (type == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // The cycle: 1 initialises and goes to 4, 4 waits out the timer and goes to 2, 2 picks a
        // target and starts walking (3), and 3 walks until within 0.5 or 10 s, then returns to 4
        // with a 2–4 s pause.
        if (subState == 1)
        {
            idleInit(0.5f);

            jointStrengthControl.setJointNormalStrength();

            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(0.5f, 3.0f);
            subState = 4;
        }
        else if (subState == 2)
        {
            // The new target is offset 3 to 5 units along the flattened right axis and 3 to 5
            // along the flattened forward axis, each multiplied by Util.negOrPos().
            motionTarget.transform.position = lowerSpineRigidBody.transform.position +
                new Vector3(lowerSpineRigidBody.transform.right.x, 0, lowerSpineRigidBody.transform.right.z) *
                Random.Range(3.0f, 5.0f)* Util.negOrPos() + new Vector3(lowerSpineRigidBody.transform.forward.x, 0, lowerSpineRigidBody.transform.forward.z) * 
                Random.Range(3.0f, 5.0f) * Util.negOrPos();

            walkInit(0.5f, 1.5f);
            timeWalking = 0;

            subState = 3;
        }
        else if (subState ==3)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // The 10 s cap ends a walk toward a point that cannot be reached.
            if (distance < 0.5f || timeWalking > 10.0f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2.0f, 4.0f);
                subState = 4;
            }
        }
        else if (subState ==4)
        {
            if ( Time.timeSinceLevelLoad> timeTillNextSearchMove)
            {
                subState = 2;
            }
        }

        // Checked after the substate work, so it overrides whatever subState was just set.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2.0f, 3.0f);

            int type = Random.Range(0, 5);
            if (type == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (type == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (type == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (type == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (type == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // The target follows the nearest damage point each frame, so distanceToTarget is
            // current for every branch below.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            if (subState == 1)
            {
                // Runs with LegsWalk at speed 4. It is re-entered after each retreat from strike
                // range and after the sword is drawn, when hasPike selects the sword arms.
                runInit(0.5f, 4.0f);

                jointStrengthControl.setJointNormalStrength();
                headAnimator.CrossFade("HeadIdle", 0.3f);

                subState = 2;
            }
            else if (subState == 2)
            {
                if (hasPike)
                {
                    // Inside pikeDownDistance the stance plays (Play is skipped if already in it,
                    // so the clip is not restarted) and the pike is pulled toward the target with
                    // force 40 at pikePullPos every frame.
                    if (distanceToTarget < pikeDownDistance)
                    {
                        if (!armsAnimator.GetCurrentAnimatorStateInfo(0).IsName("ArmsAttackStancePike"))
                        {
                            armsAnimator.Play("ArmsAttackStancePike");
                        }
                        //closer apply more force
                        pikeRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestDamagePoint().transform.position - pikePullPos.position)
                            * 40,
                            pikePullPos.position);
                    }

                    // A pike strike starts inside 3 units on the same floor; without the pike the
                    // sword needs 2.
                    if (distanceToTarget < 3.0f && sameFloor(motionTarget.transform.position, 1.5f, 1.5f))
                    {
                        //attack
                        walkInit(0.5f, 2.0f);
                        armsAnimator.CrossFade("ArmsPikeStrike", 0.5f);
                        subState = 3;
                    }
                }
                else
                {
                    if (distanceToTarget < 2.0f && sameFloor(motionTarget.transform.position, 1.5f, 1.5f))
                    {
                        //attack
                        walkInit(0.5f, 2.0f);
                        subState = 3;
                    }
                }
            }
            else if (subState == 3)
            {
                balancing(50, 50, 10, 10);

                if (hasPike)
                {
                    jointStrengthControl.setJointNormalStrength();
                    // normalizedTime % 1 is the progress within the current loop of the strike
                    // clip, and the extra thrust of 60 applies only between 0.33 and 0.65. For
                    // example, 2.5 gives 0.5 and pushes, while 1.8 gives 0.8 and does not.
                    if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1.0f > 0.33f)
                    {
                        if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1.0f < 0.65f)
                        {

                            pikeRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestDamagePoint().transform.position - pikePullPos.position)
                            * 60,
                            pikePullPos.position);
                        }
                    }

                    // Leaving at 3.5 rather than the entry distance of 3.0 leaves a 0.5 band, so
                    // small distance changes do not flip between approach and strike.
                    if (distanceToTarget > 3.5f
                                || !sameFloor(motionTarget.transform.position, 1.5f, 1.5f))
                    {
                        subState = 1;
                    }
                }
                else
                {
                    jointStrengthControl.setJointAttackStrength();
                    // At most one strike every 0.9 s, picked at random among three clips.
                    if (Time.timeSinceLevelLoad>nextTimeCanStrike)
                    {
                        nextTimeCanStrike = Time.timeSinceLevelLoad + 0.9f;

                        int attackType = Random.Range(0, 3);
                        if (attackType == 0)
                        {
                            armsAnimator.Play("ArmsSwordStrike1");
                        }
                        else if (attackType == 1)
                        {
                            armsAnimator.Play("ArmsSwordStrike2");
                        }
                        else if (attackType == 2)
                        {
                            armsAnimator.Play("ArmsSwordStrike3");
                        }
                    }

                    // Sword retreat uses 3.0 against an entry distance of 2.0.
                    if (distanceToTarget > 3.0f
                                || !sameFloor(motionTarget.transform.position, 1.5f, 1.5f))
                    {
                        subState = 1;
                    }
                }

            }
            else if (subState == 1000)
            {
                // Pauses 0.5 s while the sword is drawn; returning to 1 re-runs runInit with the
                // sword animations.
                timeInState += Time.deltaTime;
                if (timeInState > 0.5f)
                {
                    subState = 1;
                }
            }

            // Checked after every substate, including 3 and 1000. The first frame the target is
            // under 1.5 drops the pike, plays the reach, and swaps the swords 0.5 s later through
            // takeSword.
            if (hasPike && distanceToTarget < 1.5f)
            {
                hasPike = false;
                pike.detach();
                armsAnimator.CrossFade("ArmsReachSword", 0.25f);
                StartCoroutine(takeSword(0.5f));

                timeInState = 0;
                subState = 1000;
            }
        }
        else
        {
            // With no enemy the hoplite leaves FIGHT for defaultIdleState, entering it at subState
            // 1.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    IEnumerator takeSword(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Hides the sheathed sword and shows the one in hand.
        sideSword.SetActive(false);
        fightSword.SetActive(true);
    }

    protected override void processEscape()
    {

    }

    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            // Waits here until upright before starting to run.
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);

                jointStrengthControl.setJointNormalStrength();

                runInit(0.5f, 4.0f);
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            // Both forced modes use sameFloor with 0 and 2 for their arrival checks; near the
            // target the run slows to a walk at speed 1.5.
            if (distance < 3.0f && sameFloor(motionTarget.transform.position, 0, 2))
            {
                walkInit(0.5f, 1.5f);
                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // Gives up after 5 s of walking even if not arrived.
            if ((distance < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) || timeWalking>5.0f)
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

                walkInit(0.5f, 1.5f);
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            // Arrival within 0.5 units ends the order.
            if (distance < 0.5f && sameFloor(motionTarget.transform.position, 0, 2))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (distance < 5.0f && sameFloor(motionTarget.transform.position, 0, 2))
            {
                // Time only accumulates within 5 units on the same floor, so 6 s near the target
                // counts as arrival, while a walk from far away has no timeout.
                timeWalkingInVicinity += Time.deltaTime;
            }

            if (timeWalkingInVicinity>6.0f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    //animation inits
    private void idleInit(float crossPhade)
    {
        // Only legsAnimator.speed is reset; the arms keep their current speed.
        activityMode = ActivityMode.IDLE;
        if (hasPike)
        {
            legsAnimator.CrossFade("LegsIdle", crossPhade);

            armsAnimator.CrossFade("ArmsIdlePike", crossPhade);
        }
        else
        {
            legsAnimator.CrossFade("LegsIdle", crossPhade);
            armsAnimator.CrossFade("ArmsIdleSword", crossPhade);
        }
        legsAnimator.speed = 1.0f;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        if (hasPike)
        {
            legsAnimator.CrossFade("LegsWalk", crossPhade);

            armsAnimator.CrossFade("ArmsWalkPike", crossPhade);
        }
        else
        {
            legsAnimator.CrossFade("LegsWalk", crossPhade);
            armsAnimator.CrossFade("ArmsWalkSword", crossPhade);
        }
        legsAnimator.speed = walkSpeed;
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        if (hasPike)
        {
            // Running reuses LegsWalk and the walking arm clips; only the higher legs speed passed
            // in (4.0 from its callers) makes it a run.
            legsAnimator.CrossFade("LegsWalk", crossPhade);

            armsAnimator.CrossFade("ArmsWalkPike", crossPhade);
        }
        else
        {
            legsAnimator.CrossFade("LegsWalk", crossPhade);
            armsAnimator.CrossFade("ArmsWalkSword", crossPhade);
        }
        legsAnimator.speed = runSpeed;
    }

    //**********************AnimControl implementation
    protected override float heightConsideredOffGround()
    {
        // Lower than GenericHuman's 5; for example, 2 at scale 1.
        return 2.0f * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed)
    {
        legsAnimator.speed = speed;
        armsAnimator.speed = speed;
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
        // Price 14, against 0 for GenericHuman.
        return 14;
    }

    public override int getPrefabIndex()
    {
        return (int)sceneObjectType.HOPLITE;
    }
}
