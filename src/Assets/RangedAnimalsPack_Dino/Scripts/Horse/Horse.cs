/*
 * Drives a horse's AI and balance physics on top of Dinosaur. Activity handlers for idle, walk,
 * run and attack apply balancing, steering and run forces only while both stability checks pass,
 * and run checkBalance every time. Mode handlers are small state machines keyed by subState, where
 * 1 is the entry step and every switch of mode resets it to 1. The init helpers set activityMode
 * and cross-fade legsAnimator (Back* states) and armsAnimator (Front* states) together. In a fight
 * the horse runs at the nearest damage point, then backs up and kicks; a static alive count shared
 * by all horses feeds HorseAudio's sound periods.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class Horse : Dinosaur
{
    public HorseAudio animAudio;

    public HorseJointStrengthControl jointStrengthControl;

    /// <summary>
    /// Reference frame for reverseDirection, which steers by the target's position as seen from
    /// this transform while the horse backs up.
    /// </summary>
    public Transform reverseBackSpine;

    /// <summary>
    /// While true, seeing an enemy does not start a fight and forceAnimalToAttackChosenEnemy does
    /// nothing; processFightState itself does not check it.
    /// </summary>
    public bool mounted;

    /// <summary>
    /// Shared by every Horse and changed only by increaseAliveCount and decreaseAliveCount.
    /// </summary>
    private static int aliveCount;

    /// <summary>
    /// Absolute time on the Time.timeSinceLevelLoad clock; starting at 0, the first head move fires
    /// on the first idle or search frame.
    /// </summary>
    private float timeTillNextHeadMovement;

    private float timeTillNextSearchMove;

    /// <summary>
    /// Seconds spent in the current walk, summed from Time.deltaTime; it caps the search walk at 10
    /// s and the forced run's final walk at 5 s.
    /// </summary>
    private float timeWalking;

    private float distanceToTarget;

    /// <summary>
    /// Absolute time of the next allowed kick; its initial 0 lets the first kick come as soon as
    /// the horse is stable.
    /// </summary>
    private float nextTimeCanKick;

    /// <summary>
    /// Seconds summed only while within 5 units of the target on the same floor; it is not reset on
    /// leaving that radius.
    /// </summary>
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
        // Caps each spine half's spin at 15 rad/s.
        backSpineRigidBody.maxAngularVelocity = 15f;
        frontSpineRigidBody.maxAngularVelocity = 15f;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            balancing(600f, 600f, 7f, 7f);
        }

        // checkBalance runs whatever the stability result, with the same arguments in all four
        // activity handlers.
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 2000, 5f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            balancing(600f, 600f, 7f, 7f);
            direction(500f, 2.5f);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 2000, 5f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            // Running raises balancing to 900 and doubles the steering force to 1000 compared with
            // walking.
            balancing(900f, 900f, 7f, 7f);
            direction(1000f, 4f);
            applyRunForces(500f, 500f, 9.5f);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 2000, 5f);
    }

    protected override void processAttacking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            balancing(600f, 600f, 7f, 7f);
            // Steers through reverseDirection and passes a negative first force to applyRunForces,
            // matching the backwards-walk states attackInit plays.
            reverseDirection(500f, 4f);
            applyRunForces(-200f, 200f, 4f);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 2000, 5f);
    }

    protected override void processIdleState()
    {
        // The entry step runs once; subState 2 then has no work, so idle only waits for an enemy
        // or the next head move.
        if (subState == 1) {
            idleInit(0.5f);
            subState = 2;
        }

        // Checked after the entry step, so a horse that sees an enemy on its first idle frame
        // still cross-fades to idle once before fighting.
        if (enemySearcher.getClosestEnemy() != null && !mounted) {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
            // The int overload of Random.Range excludes its maximum, so 0 to 4 are drawn and each
            // of the five branches can run; a new pick comes every 2 to 4 s.
            int headMotion = UnityEngine.Random.Range(0, 5);

            if (headMotion == 0) {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            } else if (headMotion == 1) {
                headAnimator.CrossFade("HeadRight", 0.5f);
            } else if (headMotion == 2) {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            } else if (headMotion == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            } else if (headMotion == 4) {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // Cycle: 1 idles and sets a 1–3 s wait, 4 waits it out, 2 picks a point and starts
        // walking, 3 walks until within 1 unit or 10 s, then idles 4–7 s and returns to 4.
        if (subState == 1) {
            idleInit(0.5f);
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
            subState = 4;

        } else if (subState == 2) {
            // The offset uses the back spine's right and forward vectors with y dropped, each
            // scaled by 4–6 and a Util.negOrPos factor; with right (1,0,0), forward (0,0,1) and
            // both draws 5 it is (5,0,5) times those factors. Dropping y without renormalizing
            // shortens the offset when the spine is tilted.
            motionTarget.transform.position =
                    backSpineRigidBody.transform.position +
                    new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) *
                    UnityEngine.Random.Range(4f, 6f) * Util.negOrPos() +
                    new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) *
                    UnityEngine.Random.Range(4f, 6f) * Util.negOrPos();

            walkInit(0.5f, 1.3f);
            timeWalking = 0f;
            subState = 3;

        } else if (subState == 3) {
            float distanceToTargetPosition =
                Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            // The 10 s cap ends the walk even if the point is never reached.
            timeWalking += Time.deltaTime;

            if (distanceToTargetPosition < 1f || timeWalking > 10f) {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(4f, 7f);
                subState = 4;
            }

        } else if (subState == 4) {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
                subState = 2;
            }
        }

        // Runs after the step logic, so it overrides whatever subState that step just set.
        if (enemySearcher.getClosestEnemy() != null && !mounted) {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
            int headMotion = UnityEngine.Random.Range(0, 5);

            if (headMotion == 0) {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            } else if (headMotion == 1) {
                headAnimator.CrossFade("HeadRight", 0.5f);
            } else if (headMotion == 2) {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            } else if (headMotion == 3) {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            } else if (headMotion == 4) {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
        }
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null) {
            // The target follows the closest damage point every frame, so the distance below
            // always uses the current enemy position.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            if (subState == 1) {
                // Runs at animator speed 5 toward the target while the head returns to its idle
                // state.
                runInit(0.5f, 5f);
                headAnimator.CrossFade("HeadIdle", 0.5f);
                subState = 2;

            } else if (subState == 2) {
                // Backing up starts within 6 units but only ends beyond 7, so between 6 and 7 the
                // horse keeps its current step instead of switching back and forth.
                if (distanceToTarget < 6 && sameFloor(motionTarget.transform.position, 1f, 2.5f)) {
                    attackInit(0.5f, 4f);
                    subState = 3;
                }

            } else if (subState == 3) {
                // A kick needs the cooldown passed and tighter front stability, 0.3 instead of
                // 0.5; each kick sets the next one 0.7–1.1 s ahead.
                if (Time.timeSinceLevelLoad > nextTimeCanKick) {
                    if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
                        nextTimeCanKick = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.7f, 1.1f);
                        legsAnimator.Play("BackKick");
                    }
                }

                // While layer 0 is in BackKick, a torque of 1500 about the back spine's local x
                // axis is added every frame.
                if (legsAnimator.GetCurrentAnimatorStateInfo(0).IsName("BackKick")) {
                    backSpineRigidBody.AddRelativeTorque(new Vector3(1500f, 0f, 0f));
                }

                if (distanceToTarget > 7 || !sameFloor(motionTarget.transform.position, 1f, 2.5f)) {
                    subState = 1;
                }
            }

            // Runs on every fight frame that has an enemy, whatever the step.
            animAudio.processAttackSounds(0.7f);

        } else {
            // With no enemy left the horse returns to the default idle mode at its entry step.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    protected override void processForcedRunToDestinationState()
    {
        // Reads motionTarget but never sets it. Step 1 waits for stability before running, 2 slows
        // to a walk within 3 units on the same floor, 3 ends within 1 unit on the same floor or
        // after 5 s of walking.
        if (subState == 1) {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                runInit(0.5f, 5f);
                subState = 2;
            }

        } else if (subState == 2) {
            float distanceToTargetPosition =
                Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            if (distanceToTargetPosition < 3f && sameFloor(motionTarget.transform.position, 1f, 2.5f)) {
                walkInit(0.5f, 1.3f);
                timeWalking = 0f;
                subState = 3;
            }

        } else if (subState == 3) {
            float distanceToTargetPosition =
                Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            if ((distanceToTargetPosition < 1f && sameFloor(motionTarget.transform.position, 1f, 2.5f)) || timeWalking > 5f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }

        animAudio.processAttackSounds();
    }

    protected override void processForcedWalkToDestinationState()
    {
        // Step 1 waits for stability then walks; step 2 finishes within 1 unit on the same floor,
        // or once 5 s have been spent within 5 units, e.g. circling 3 units away for 5 s ends it.
        if (subState == 1) {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f)) {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                walkInit(0.5f, 1.3f);
                timeWalkingInVicinity = 0f;
                subState = 2;
            }

        } else if (subState == 2) {
            float distanceToTargetPosition =
                Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            if (distanceToTargetPosition < 1f && sameFloor(motionTarget.transform.position, 1f, 2.5f)) {
                subState = 1;
                mode = defaultIdleState;

            } else if (distanceToTargetPosition < 5f && sameFloor(motionTarget.transform.position, 1f, 2.5f)) {
                timeWalkingInVicinity += Time.deltaTime;
            }

            if (timeWalkingInVicinity > 5f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected void reverseDirection(float force, float speed)
    {
        // Turns toward motionTargetEffective, not motionTarget.
        Vector3 localPositionOfTargetReverse = reverseBackSpine.transform.InverseTransformPoint(motionTargetEffective.position);
        float angleDifference = getAngle(localPositionOfTargetReverse.x, localPositionOfTargetReverse.z);
        float desiredAngularVelocity;

        // The desired yaw rate is angleDifference times speed, signed by which side of the reverse
        // frame the target lies on; angleDifference 0.5 and speed 4 with the target on the +x side
        // gives 2.
        if (localPositionOfTargetReverse.x > 0) {
            desiredAngularVelocity = angleDifference * speed;
        } else {
            desiredAngularVelocity = -angleDifference * speed;
        }

        // Torque about local y pushes the current yaw rate toward the desired one, scaled by
        // differenceClamp with limit 5; at rate 3 against desired 2 the first branch applies a
        // negative torque.
        if (backSpineRigidBody.angularVelocity.y > desiredAngularVelocity) {
            backSpineRigidBody.AddRelativeTorque(new Vector3(0,
                -force * differenceClamp(backSpineRigidBody.angularVelocity.y, desiredAngularVelocity, 5), 0f));
        } else {
            backSpineRigidBody.AddRelativeTorque(new Vector3(0,
                force * differenceClamp(backSpineRigidBody.angularVelocity.y, desiredAngularVelocity, 5), 0f));
        }
    }

    /// <summary>
    /// Both animators get the same cross-fade time and speed, so back and front legs stay in step.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("BackIdle", crossPhade);
        armsAnimator.CrossFade("FrontIdle", crossPhade);
        legsAnimator.speed = 1f;
        armsAnimator.speed = 1f;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("BackWalk", crossPhade);
        armsAnimator.CrossFade("FrontWalk", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("BackRun", crossPhade);
        armsAnimator.CrossFade("FrontRun", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    /// <summary>
    /// Despite the parameter name, this plays the backwards-walk states at the given speed; the
    /// fight passes 4.
    /// </summary>
    private void attackInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.ATTACK;
        legsAnimator.CrossFade("BackWalkBackwards", crossPhade);
        armsAnimator.CrossFade("FrontWalkBackwards", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    public override void forceAnimalToAttackChosenEnemy(IAnimalInfo chosenEnemy)
    {
        // Ignored while mounted.
        if (!mounted) {
            // Sets the target at once; processFightState then replaces it each frame with the
            // closest damage point.
            motionTarget.position = chosenEnemy.transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
            enemySearcher.overrideEnemy(chosenEnemy);
        }
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the prop scale: 4 units at scale 1, 6 at 1.5.
        return 4f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        // Every change recomputes the shared audio periods; HorseDamageProcessor calls the
        // decrease on death, so each increase needs one matching decrease.
        aliveCount++;
        HorseAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
        HorseAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 2f;
    }

    /// <summary>
    /// Fixed values: price 0 and prefab index 0.
    /// </summary>
    public override float getPrice()
    {
        return 0;
    }

    public override int getPrefabIndex()
    {
        return 0;
    }
}
