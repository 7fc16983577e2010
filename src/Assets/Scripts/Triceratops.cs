/*
 * Drives a physics-driven triceratops by overriding hooks of the Dinosaur base class. The methods
 * pick leg animations, balancing forces and steering forces, and they run an AI state machine
 * keyed on mode and subState. In that machine, fight sub-states chase the closest damage point,
 * swing the head, and react to a horn pierce with a toss, a twisting swing that damages or kills,
 * or a sideways bulldoze, then back off before trying again. A separate latch-driven routine lets
 * a player trigger the same swing-and-toss attack. The static aliveCount is shared by all
 * triceratops and rescales the static sound periods in TriceratopsAudio.
 * TriceratopsDamageProcessor turns a dead animal into a ragdoll in steps timed by coroutines.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Every AI state method here treats subState 1 as a one-time entry step that sets animations
/// before moving on. Every switch of mode first resets subState to 1, so the next state starts at
/// its own entry step.
/// </summary>
public class Triceratops : Dinosaur
{
    protected override void extraStartProcessing()
    {
        // Caps both spine bodies at 15 rad/s, which bounds spin under large torques such as the
        // 200000 yaw torque applied in fight sub-state 5.
        backSpineRigidBody.maxAngularVelocity = 15f;
        frontSpineRigidBody.maxAngularVelocity = 15f;
        // Drawn once per instance, so each animal keeps its own limit on how long fight sub-state
        // 2 keeps poking before backing off.
        maxTimeTryingToPoke = Util.rand(4f, 6f);
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balancing forces are applied only when both stability tests pass with these thresholds.
        // checkBalance runs on every call, stable or not.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(20000f, 20000f, 7f, 7f);
        }

        // Passes the same 0.3 and 0.5 thresholds used in the stability test above; walking and
        // running repeat this exact call.
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 15000f, 5f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(20000f, 20000f, 10f, 7f);
            // Walking adds steering toward the target; running below doubles the steering force
            // and raises its speed to 4.
            direction(15000f, 2.5f);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 15000f, 5f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(30000f, 20000f, 10f, 7f);
            direction(30000f, 4f);
            // Only running adds applyRunForces; fight sub-state 3 calls it with a negative first
            // value while backing up.
            applyRunForces(3000f, 5000f, 3f);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 15000f, 5f);
    }

    /// <summary>
    /// Left empty; all horn attacks are sequenced by the sub-states of processFightState.
    /// </summary>
    protected override void processAttacking()
    {
        
    }

    protected override void processIdleState()
    {
        // Entry step: sets the idle legs and normal head strength once, then stays in sub-state 2,
        // which does nothing but the checks below.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setHeadNormalStrength();
            subState = 2;
        }

        if (enemySearcher.getClosestEnemy() != null)
        {
            // Resetting to 1 makes processFightState start at its HeadCharge entry step.
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // Schedules the next glance 2 to 4 seconds ahead. The int Range(0, 5) excludes 5, so
            // each of the five branches is reachable.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
            var headMotion = UnityEngine.Random.Range(0, 5);
            if (headMotion == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            }
            else if (headMotion == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.5f);
            }
            else if (headMotion == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            }
            else if (headMotion == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            }
            else if (headMotion == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
        }
    }

    /// <summary>
    /// Wander cycle: 1 sets idle and a short wait, then 4 waits, 2 picks a nearby target, 3 walks
    /// to it, and control returns to 4.
    /// </summary>
    protected override void processEnemySearchState()
    {
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setHeadNormalStrength();
            // The first pause is 1 to 3 seconds; pauses after a walk (set below) are 6 to 10
            // seconds.
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(1f, 3f);
            subState = 4;
        }
        else if (subState == 2)
        {
            // Builds the target from the back spine position plus offsets along its right and
            // forward axes. Y is zeroed in both, so the offset is purely horizontal, 5 to 8 units
            // along each axis, each scaled by Util.negOrPos().
            motionTarget.transform.position = backSpineRigidBody.transform.position +
                                              new Vector3(backSpineRigidBody.transform.right.x, 0f,
                                                  backSpineRigidBody.transform.right.z) *
                                              UnityEngine.Random.Range(5f, 8f) * Util.negOrPos() +
                                              new Vector3(backSpineRigidBody.transform.forward.x, 0f,
                                                  backSpineRigidBody.transform.forward.z) *
                                              UnityEngine.Random.Range(5f, 8f) * Util.negOrPos();
            walkInit(0.5f, 2f);
            timeWalking = 0f;
            subState = 3;
        }
        else if (subState == 3)
        {
            var distance2d = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // Ends the walk within 1 unit in 2D or after 10 seconds, so a target that can't be
            // reached doesn't hold the animal in sub-state 3.
            if (distance2d < 1f || timeWalking > 10f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(6f, 10f);
                subState = 4;
            }
        }
        else if (subState == 4 && Time.timeSinceLevelLoad > timeTillNextSearchMove)
        {
            // Pause over: the next call picks a new target.
            subState = 2;
        }

        // Runs after the sub-state step, so spotting an enemy overrides whatever subState was set
        // earlier in the same call.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
            var headMotion = UnityEngine.Random.Range(0, 5);
            if (headMotion == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.5f);
            }
            else if (headMotion == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.5f);
            }
            else if (headMotion == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.5f);
            }
            else if (headMotion == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.5f);
            }
            else if (headMotion == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.5f);
            }
        }
    }

    /// <summary>
    /// Sub-states: 1 enters, 2 chases and pokes, 3 backs off, 4 tosses, 5 twists and damages, 6
    /// bulldozes. Sub-states 4, 5 and 6 use attackState as their inner step counter.
    /// </summary>
    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // The target is re-aimed at the closest damage point on every call, so the distance
            // below is measured to the point currently closest.
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            var distance2d = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            if (subState == 1)
            {
                headAnimator.CrossFade("HeadCharge", 0.5f);
                timeTryingToPoke = 0f;
                subState = 2;
            }
            else if (subState == 2)
            {
                // Within 7 units and on the same floor, the animal slows its run to speed 4 and
                // stiffens the head for the swing. Otherwise the else branch chases at speed 5.
                if (distance2d < 7f && sameFloor(motionTarget.transform.position, 2f, 3f))
                {
                    runInit(0.5f, 4f);
                    jointStrengthControl.setHeadAttackStrength();
                    // Enemies heavier than 250 get the high swing, others the low one. Play is
                    // called only when the head is not already in that state.
                    if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 250f)
                    {
                        if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadSwingHigh"))
                        {
                            headAnimator.Play("HeadSwingHigh");
                        }
                    }
                    else if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadSwingLow"))
                    {
                        headAnimator.Play("HeadSwingLow");
                    }

                    // The poke timer grows only while in range and is cleared in the else branch.
                    // Once it passes maxTimeTryingToPoke (4 to 6 s), the animal backs off for 1.5
                    // to 2 s.
                    timeTryingToPoke += Time.deltaTime;
                    if (timeTryingToPoke > maxTimeTryingToPoke)
                    {
                        headAnimator.CrossFade("HeadCharge", 0.5f);
                        timeInState = Util.rand(1.5f, 2f);
                        subState = 3;
                    }

                    // Checked after the timeout, so a pierce in the same call overwrites subState
                    // 3. attackState is re-armed to 1 here because sub-states 4 to 6 end with it
                    // at 2 or 4.
                    if (horn1.isPiercing() || horn2.isPiercing())
                    {
                        attackState = 1;
                        // Util.rand(4, 6) picks the follow-up; the handled values are 4 (toss), 5
                        // (twist) and 6 (bulldoze).
                        subState = Util.rand(4, 6);
                    }
                }
                else
                {
                    // Out of range or on another floor: chase faster and drop the poke progress.
                    runInit(0.5f, 5f);
                    jointStrengthControl.setHeadNormalStrength();
                    timeTryingToPoke = 0f;
                    if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadCharge"))
                    {
                        headAnimator.Play("HeadCharge");
                    }
                }
            }
            else if (subState == 3)
            {
                // timeInState counts down here; sub-states 2 and 6 load it before entering.
                walkBackwardsInit(0.5f, 4f);
                // A negative first value to applyRunForces pushes the animal back while the
                // backwards leg animation plays.
                applyRunForces(-2000f, 1000f, 3f);
                timeInState -= Time.deltaTime;
                if (timeInState < 0f)
                {
                    timeTryingToPoke = 0f;
                    subState = 2;
                }
            }
            else if (subState == 4)
            {
                if (attackState == 1)
                {
                    // Toss: a fast 0.1 s fade to HeadThrowUp; timeInState then counts up.
                    headAnimator.CrossFade("HeadThrowUp", 0.1f);
                    timeInState = 0f;
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    timeInState += Time.deltaTime;
                    if (timeInState > 0.3f)
                    {
                        // After 0.3 s, each call pushes the pierced body up with 10 times the
                        // larger of its mass and 200. A 150 mass gets 2000 and a 400 mass gets
                        // 4000. horn1 wins if both horns pierce.
                        if (horn1.isPiercing())
                        {
                            horn1.getPiercedRigidBody()
                                .AddForce(Vector3.up * Util.max(horn1.getPiercedAnimalMass(), 200f) * 10f);
                        }
                        else if (horn2.isPiercing())
                        {
                            horn2.getPiercedRigidBody()
                                .AddForce(Vector3.up * Util.max(horn2.getPiercedAnimalMass(), 200f) * 10f);
                        }
                    }

                    // Releases the victim at 0.6 s; at 1.5 s control returns to the chase with a
                    // fresh poke timer.
                    if (timeInState > 0.6f)
                    {
                        horn1.stopPiercing();
                        horn2.stopPiercing();
                    }

                    if (timeInState > 1.5f)
                    {
                        timeTryingToPoke = 0f;
                        subState = 2;
                    }
                }
            }
            else if (subState == 5)
            {
                // Twist: keeps the victim on the horn with normal head strength for 0.5 s, then
                // switches to idle legs and picks the twist direction.
                if (attackState == 1)
                {
                    headAnimator.CrossFade("HeadCharge", 0.3f);
                    jointStrengthControl.setHeadNormalStrength();
                    timeInState = 0f;
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    timeInState += Time.deltaTime;
                    if (timeInState > 0.5f)
                    {
                        idleInit(0f);
                        swingForce = 200000f * Util.negOrPos();
                        timeInState = 0f;
                        attackState = 3;
                    }
                }
                else if (attackState == 3)
                {
                    timeInState += Time.deltaTime;
                    // Balancing is called directly because the idle legs don't drive
                    // processIdling's forces here.
                    balancing(20000f, 20000f, 10f, 7f);
                    if (timeInState < 0.3f)
                    {
                        // Applies yaw torque about the spine's local up axis for the first 0.3 s
                        // only.
                        backSpineRigidBody.AddRelativeTorque(new Vector3(0f, swingForce, 0f));
                    }

                    if (timeInState > 0.35f)
                    {
                        ClawHook clawHook = null;
                        if (horn1.isPiercing())
                        {
                            clawHook = horn1;
                        }

                        // Checked after horn1, so horn2 takes precedence when both horns are
                        // piercing.
                        if (horn2.isPiercing())
                        {
                            clawHook = horn2;
                        }

                        if (clawHook != null)
                        {
                            // Victims over 150 mass take 150 damage through their damage
                            // processor. Lighter ones are killed outright.
                            if (clawHook.getPiercedAnimalMass() > 150f)
                            {
                                IDamageTakerProcessor damageProcessor = clawHook.getPiercedAnimalScript()
                                    .getDamageProcessor();
                                damageProcessor.processDamage(150f, Util.rand(0, 10000), this);
                            }
                            else
                            {
                                clawHook.getPiercedAnimalScript().kill();
                            }
                        }

                        horn1.stopPiercing();
                        horn2.stopPiercing();
                        // Both horns are released and disabled for 1 s, so the victim is not
                        // hooked again right away. attackState 4 then waits 0.6 s.
                        horn1.disableTemporarily(1f);
                        horn2.disableTemporarily(1f);
                        timeInState = 0f;
                        attackState = 4;
                    }
                }
                else if (attackState == 4)
                {
                    timeInState += Time.deltaTime;
                    if (timeInState > 0.6f)
                    {
                        timeTryingToPoke = 0f;
                        subState = 2;
                    }
                }
            }
            else if (subState == 6)
            {
                // Bulldoze: walks while holding the victim and fades the head to HeadBulldoze, for
                // 3 to 4 seconds.
                if (attackState == 1)
                {
                    walkInit(0.5f, 4f);
                    headAnimator.CrossFade("HeadBulldoze", 0.3f);
                    bulldozeDir = Util.negOrPos();
                    timeInState = Util.rand(3f, 4f);
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    timeInState -= Time.deltaTime;
                    // Moves the target 10 units to one side of the spine on every call, so the
                    // animal keeps turning sideways in the direction set by bulldozeDir.
                    motionTarget.position = backSpineRigidBody.position + backSpineRigidBody.transform.right * 10f *
                                            bulldozeDir;
                    // When the timer runs out, the horns release and are disabled for 1 s, then
                    // the animal backs off for 1 to 1.25 s in sub-state 3.
                    if (timeInState < 0f)
                    {
                        horn1.stopPiercing();
                        horn2.stopPiercing();
                        horn1.disableTemporarily(1f);
                        horn2.disableTemporarily(1f);
                        headAnimator.CrossFade("HeadCharge", 0.5f);
                        timeInState = Util.rand(1f, 1.25f);
                        subState = 3;
                    }
                }
            }

            // Attack sounds run on every call while an enemy exists, whatever the sub-state.
            dinoAudio.processAttackSounds();
        }
        else
        {
            // No enemy left: reset to the entry step and return to the default idle mode.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// Runs toward motionTarget, switches to walking within 5 units on the same floor, then
    /// finishes within 1 unit or after 5 s of walking.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            jointStrengthControl.setHeadNormalStrength();
            runInit(0.5f, 5f);
            subState = 2;
        }
        else if (subState == 2)
        {
            if (Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 5f &&
                sameFloor(motionTarget.transform.position, -1f, 4f))
            {
                walkInit(0.5f, 2f);
                timeWalking = 0f;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            var distance2d = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // && binds tighter than ||, so the 5 s timeout ends the move even on a different
            // floor.
            if (distance2d < 1f && sameFloor(motionTarget.transform.position, -1f, 4f) || timeWalking > 5f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Walks to motionTarget. Finishes within 1 unit on the same floor, or after 6 s spent within 6
    /// units without arriving.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)
        {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            jointStrengthControl.setHeadNormalStrength();
            walkInit(0.5f, 2f);
            timeWalkingInVicinity = 0f;
            subState = 2;
        }
        else if (subState == 2)
        {
            var distance2d = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            if (distance2d < 1f && sameFloor(motionTarget.transform.position, -1f, 4f))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (distance2d < 6f && sameFloor(motionTarget.transform.position, -1f, 4f))
            {
                // The vicinity timer grows only while near the target on the same floor; time
                // spent farther away does not count toward the 6 s limit.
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
    /// Guarded so that calling it on every frame does not restart the cross-fade; it acts only when
    /// the mode or either leg animation differs.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        if (activityMode != ActivityMode.IDLE || backLegAnimation != "BackIdle" ||
            frontLegAnimation != "FrontIdle")
        {
            activityMode = ActivityMode.IDLE;
            backLegAnimatorPlay("BackIdle", crossPhade);
            frontLegAnimatorPlay("FrontIdle", crossPhade);
            legsAnimator.speed = 1f;
            armsAnimator.speed = 1f;
        }
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        // Speed is part of the guard, so calling with a new speed re-plays the walk. Speeds set
        // from the same literal compare equal, which keeps repeated calls from re-playing.
        if (activityMode != ActivityMode.WALK || backLegAnimation != "BackWalk" ||
            frontLegAnimation != "FrontWalk" || legsAnimator.speed != walkSpeed || armsAnimator.speed != walkSpeed)
        {
            activityMode = ActivityMode.WALK;
            backLegAnimatorPlay("BackWalk", crossPhade);
            frontLegAnimatorPlay("FrontWalk", crossPhade);
            legsAnimator.speed = walkSpeed;
            armsAnimator.speed = walkSpeed;
        }
    }

    private void walkBackwardsInit(float crossPhade, float walkSpeed)
    {
        // Shares ActivityMode.WALK with walkInit, so only the animation names tell forward and
        // backward walking apart in the guard.
        if (activityMode != ActivityMode.WALK || backLegAnimation != "BackWalkBackwards" ||
            frontLegAnimation != "FrontWalkBackwards" || legsAnimator.speed != walkSpeed ||
            armsAnimator.speed != walkSpeed)
        {
            activityMode = ActivityMode.WALK;
            backLegAnimatorPlay("BackWalkBackwards", crossPhade);
            frontLegAnimatorPlay("FrontWalkBackwards", crossPhade);
            legsAnimator.speed = walkSpeed;
            armsAnimator.speed = walkSpeed;
        }
    }

    /// <summary>
    /// Same guard pattern as walkInit. The fight state switches between speed 4 and speed 5 through
    /// this guard.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed)
    {
        if (activityMode != ActivityMode.RUN || backLegAnimation != "BackRun" || frontLegAnimation != "FrontRun" ||
            legsAnimator.speed != runSpeed || armsAnimator.speed != runSpeed)
        {
            activityMode = ActivityMode.RUN;
            backLegAnimatorPlay("BackRun", crossPhade);
            frontLegAnimatorPlay("FrontRun", crossPhade);
            legsAnimator.speed = runSpeed;
            armsAnimator.speed = runSpeed;
        }
    }

    /// <summary>
    /// Public wrappers that let outside code apply the base class's protected steering and
    /// balancing forces.
    /// </summary>
    public void overrideDirection(float force, float speed)
    {
        direction(force, speed);
    }

    public void overrideBalacing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed,
        float sidewaysBalancingSpeed)
    {
        balancing(forwardBalancingForce, sidewaysBalancingForce, forwardBalancingSpeed, sidewaysBalancingSpeed);
    }

    /// <summary>
    /// Entry for the player-driven attack; all logic is in FireInFPS.
    /// </summary>
    public void processFightStateInFPS()
    {
        FireInFPS();
    }

    /// <summary>
    /// stateFps steps: 0 waits out the cooldown and starts a swing, 1 swings for up to 2 s, 2
    /// starts the toss, 3 runs the toss and ends after 1 s.
    /// </summary>
    private void FireInFPS()
    {
        // UserUseBite is a one-shot request, cleared on every call where it is set. isStartAttack
        // latches until the sequence ends or the enemy is lost.
        if (UserUseBite)
        {
            if (!isStartAttack)
            {
                isStartAttack = true;
            }

            UserUseBite = false;
        }

        if (isStartAttack)
        {
            // Losing the enemy drops the latch, and the next bite request is needed to resume.
            if (enemySearcher.getClosestEnemy() == null)
            {
                isStartAttack = false;
                return;
            }

            // Before the 2 to 2.2 s cooldown ends, stateFps 0 falls through to the else branch,
            // where neither 2 nor 3 matches, so the call does nothing.
            if (Time.timeSinceLevelLoad > timeTillNextFireFPS && stateFps == 0)
            {
                jointStrengthControl.setHeadAttackStrength();
                if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 250f)
                {
                    if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadSwingHigh"))
                    {
                        headAnimator.Play("HeadSwingHigh");
                    }
                }
                else if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadSwingLow"))
                {
                    headAnimator.Play("HeadSwingLow");
                }

                stateFps = 1;
                timeTillNextFireFPS = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 2.2f);
                return;
            }

            if (stateFps == 1)
            {
                timeInStateFPS += Time.deltaTime;
                // A swing with no pierce within 2 s ends the sequence and restores the idle head.
                if (timeInStateFPS > 2f)
                {
                    timeInStateFPS = 0f;
                    stateFps = 0;
                    isStartAttack = false;
                    headAnimator.CrossFade("HeadIdle", 0.2f);
                    jointStrengthControl.setHeadNormalStrength();
                }

                if (horn1.isPiercing() || horn2.isPiercing())
                {
                    stateFps = 2;
                    return;
                }
            }
            else
            {
                if (stateFps == 2)
                {
                    headAnimator.CrossFade("HeadThrowUp", 0.1f);
                    timeInStateFPS = 0f;
                    stateFps = 3;
                    return;
                }

                if (stateFps == 3)
                {
                    timeInStateFPS += Time.deltaTime;
                    // Same lift as fight sub-state 4: 10 times the larger of the mass and 200,
                    // applied after 0.3 s, with horn1 first.
                    if (timeInStateFPS > 0.3f)
                    {
                        if (horn1.isPiercing())
                        {
                            horn1.getPiercedRigidBody()
                                .AddForce(Vector3.up * Util.max(horn1.getPiercedAnimalMass(), 200f) * 10f);
                        }
                        else if (horn2.isPiercing())
                        {
                            horn2.getPiercedRigidBody()
                                .AddForce(Vector3.up * Util.max(horn2.getPiercedAnimalMass(), 200f) * 10f);
                        }
                    }

                    if (timeInStateFPS > 0.6f)
                    {
                        horn1.stopPiercing();
                        horn2.stopPiercing();
                    }

                    // The whole sequence ends at 1 s here, compared with 1.5 s in fight sub-state
                    // 4.
                    if (timeInStateFPS > 1f)
                    {
                        timeInStateFPS = 0f;
                        stateFps = 0;
                        isStartAttack = false;
                        headAnimator.CrossFade("HeadIdle", 0.2f);
                        jointStrengthControl.setHeadNormalStrength();
                    }
                }
            }
        }
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the prop scale; a scale of 2 gives 9.
        return 4.5f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        // aliveCount is static, so every spawn and death rescales the sound periods shared by all
        // triceratops.
        aliveCount++;
        TriceratopsAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
        TriceratopsAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 2.5f;
    }

    public override float getPrice()
    {
        return 100f;
    }

    public override int getPrefabIndex()
    {
        return prefabIndex;
    }

    /// <summary>
    /// Returned by getPrefabIndex.
    /// </summary>
    public int prefabIndex;

    /// <summary>
    /// Horns use ClawHook; their piercing state drives the fight transitions and both FPS toss
    /// steps.
    /// </summary>
    public ClawHook horn1;

    public ClawHook horn2;

    public TriceratopsAudio dinoAudio;

    public TriceratopsJointStrengthControl jointStrengthControl;

    private static int aliveCount;

    private float timeTillNextHeadMovement;

    private float timeTillNextSearchMove;

    private float timeWalking;

    /// <summary>
    /// Used as a count-down timer in sub-states 3 and 6, and as a count-up timer in sub-states 4
    /// and 5.
    /// </summary>
    private float timeInState;

    /// <summary>
    /// Cleared whenever the chase resumes, so each attempt gets the full maxTimeTryingToPoke.
    /// </summary>
    private float timeTryingToPoke;

    private float maxTimeTryingToPoke;

    private float swingForce;

    /// <summary>
    /// Set from Util.negOrPos() at the start of the bulldoze; multiplies the 10 unit side offset.
    /// </summary>
    private float bulldozeDir;

    private float timeWalkingInVicinity;

    /// <summary>
    /// Set by outside code to request a player attack; consumed by FireInFPS.
    /// </summary>
    public bool UserUseBite;

    private float timeTillNextFireFPS;

    private float timeInStateFPS;

    private int stateFps;

    private bool isStartAttack;

    /// <summary>
    /// Starts at 1 and is set back to 1 on each pierce, before sub-states 4 to 6 read it.
    /// </summary>
    private int attackState = 1;
}

/// <summary>
/// Supplies triceratops attack clips and the sound periods that the base audio class reads through
/// the getters.
/// </summary>
public class TriceratopsAudio : IAnimalAudio
{
    public override void startExtraProcessing()
    {
        // Adds all six inspector clips to the base attackSounds list.
        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
        attackSounds.Add(attackSound5);
        attackSounds.Add(attackSound6);
    }

    /// <summary>
    /// Fewer than 15 alive keeps the base periods; from 15 up they grow linearly. At 15 the scaled
    /// values equal the base ones. At 30: idle 6 to 14 s, attack 4 to 8 s. The fields are static,
    /// so the change applies to every instance.
    /// </summary>
    public static void updatePeriodTimes(float aliveCount)
    {
        if (aliveCount < 15f)
        {
            minPeriodForIdleSound = 3f;
        }
        else
        {
            minPeriodForIdleSound = 3f * aliveCount / 15f;
        }

        if (aliveCount < 15f)
        {
            maxPeriodForIdleSound = 7f;
        }
        else
        {
            maxPeriodForIdleSound = 7f * aliveCount / 15f;
        }

        if (aliveCount < 15f)
        {
            minPeriodForAttackSound = 2f;
        }
        else
        {
            minPeriodForAttackSound = 2f * aliveCount / 15f;
        }

        if (aliveCount < 15f)
        {
            maxPeriodForAttackSound = 4f;
        }
        else
        {
            maxPeriodForAttackSound = 4f * aliveCount / 15f;
        }
    }

    public override float getMinPeriodForIdleSound()
    {
        return minPeriodForIdleSound;
    }

    public override float getMaxPeriodForIdleSound()
    {
        return maxPeriodForIdleSound;
    }

    public override float getMinPeriodForAttackSound()
    {
        return minPeriodForAttackSound;
    }

    public override float getMaxPeriodForAttackSound()
    {
        return maxPeriodForAttackSound;
    }

    public AudioClip attackSound1;

    public AudioClip attackSound2;

    public AudioClip attackSound3;

    public AudioClip attackSound4;

    public AudioClip attackSound5;

    public AudioClip attackSound6;

    /// <summary>
    /// Initial values match the fewer-than-15 branch of updatePeriodTimes.
    /// </summary>
    private static float minPeriodForIdleSound = 3f;

    private static float maxPeriodForIdleSound = 7f;

    private static float minPeriodForAttackSound = 2f;

    private static float maxPeriodForAttackSound = 4f;
}

/// <summary>
/// Gives the triceratops 2200 starting health and turns the body into a ragdoll on death.
/// </summary>
public class TriceratopsDamageProcessor : IDamageTakerProcessor
{
    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 2200f;
    }

    /// <summary>
    /// Lowers the alive count, then destroys the horn pierce objects, the joint angle copier and
    /// the 41 damage-taker objects. It fades every animator to idle, breaks all limbs, and starts
    /// the timed ragdoll steps.
    /// </summary>
    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
        Destroy(hornPierce1);
        Destroy(hornPierce2);
        Destroy(jointAngleCopy);
        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        Destroy(damageTaker5);
        Destroy(damageTaker6);
        Destroy(damageTaker7);
        Destroy(damageTaker8);
        Destroy(damageTaker9);
        Destroy(damageTaker10);
        Destroy(damageTaker11);
        Destroy(damageTaker12);
        Destroy(damageTaker13);
        Destroy(damageTaker14);
        Destroy(damageTaker15);
        Destroy(damageTaker16);
        Destroy(damageTaker17);
        Destroy(damageTaker18);
        Destroy(damageTaker19);
        Destroy(damageTaker20);
        Destroy(damageTaker21);
        Destroy(damageTaker22);
        Destroy(damageTaker23);
        Destroy(damageTaker24);
        Destroy(damageTaker25);
        Destroy(damageTaker26);
        Destroy(damageTaker27);
        Destroy(damageTaker28);
        Destroy(damageTaker29);
        Destroy(damageTaker30);
        Destroy(damageTaker31);
        Destroy(damageTaker32);
        Destroy(damageTaker33);
        Destroy(damageTaker34);
        Destroy(damageTaker35);
        Destroy(damageTaker36);
        Destroy(damageTaker37);
        Destroy(damageTaker38);
        Destroy(damageTaker39);
        Destroy(damageTaker40);
        Destroy(damageTaker41);
        backLegsAnimator.CrossFade("BackIdle", 0.2f);
        frontLegsAnimator.CrossFade("FrontIdle", 0.2f);
        tailAnimator.CrossFade("TailIdle", 0.2f);
        headAnimator.CrossFade("HeadIdle", 0.2f);
        jointStrengthControl.breakAllLimbs();
        // After 1 s, masses drop and the animators are destroyed, so the idle cross-fades have
        // time to play first. The blood pool follows at 3 s.
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Ragdoll masses: leg bones 0.3, feet 1, neck and tail bones 0.3, tail tip 1, head 1.5,
        // spines 2.
        rigidBodyControl.backTibiaL.mass = 0.3f;
        rigidBodyControl.backFibulaL.mass = 0.3f;
        rigidBodyControl.backFootL.mass = 1f;
        rigidBodyControl.backTibiaR.mass = 0.3f;
        rigidBodyControl.backFibulaR.mass = 0.3f;
        rigidBodyControl.backFootR.mass = 1f;
        rigidBodyControl.frontTibiaL.mass = 0.3f;
        rigidBodyControl.frontFibulaL.mass = 0.3f;
        rigidBodyControl.frontFootL.mass = 1f;
        rigidBodyControl.frontTibiaR.mass = 0.3f;
        rigidBodyControl.frontFibulaR.mass = 0.3f;
        rigidBodyControl.frontFootR.mass = 1f;
        rigidBodyControl.neck.mass = 0.3f;
        rigidBodyControl.head.mass = 1.5f;
        rigidBodyControl.backSpine.mass = 2f;
        rigidBodyControl.frontSpine.mass = 2f;
        rigidBodyControl.tail1.mass = 0.3f;
        rigidBodyControl.tail2.mass = 0.3f;
        rigidBodyControl.tail3.mass = 0.3f;
        rigidBodyControl.tail4.mass = 0.3f;
        rigidBodyControl.tail5.mass = 1f;
        // Recomputed after the edits so that the total reflects the new per-body masses.
        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        // Waits so that the idle cross-fades started in processDeathExtra can run before the
        // animators are removed.
        yield return new WaitForSeconds(waitTime);
        Destroy(backLegsAnimator);
        Destroy(frontLegsAnimator);
        Destroy(tailAnimator);
        Destroy(headAnimator);
    }

    public TriceratopsJointStrengthControl jointStrengthControl;

    public CerapodsJointAngleCopy jointAngleCopy;

    public CerapodsRigidBodyControl rigidBodyControl;

    public Animator backLegsAnimator;

    public Animator frontLegsAnimator;

    public Animator tailAnimator;

    public Animator headAnimator;

    /// <summary>
    /// Horn pierce objects, destroyed on death so that the dead body no longer pierces.
    /// </summary>
    public GameObject hornPierce1;

    public GameObject hornPierce2;

    /// <summary>
    /// damageTaker1 to damageTaker41 are the objects destroyed one by one in processDeathExtra.
    /// </summary>
    public GameObject damageTaker1;

    public GameObject damageTaker2;

    public GameObject damageTaker3;

    public GameObject damageTaker4;

    public GameObject damageTaker5;

    public GameObject damageTaker6;

    public GameObject damageTaker7;

    public GameObject damageTaker8;

    public GameObject damageTaker9;

    public GameObject damageTaker10;

    public GameObject damageTaker11;

    public GameObject damageTaker12;

    public GameObject damageTaker13;

    public GameObject damageTaker14;

    public GameObject damageTaker15;

    public GameObject damageTaker16;

    public GameObject damageTaker17;

    public GameObject damageTaker18;

    public GameObject damageTaker19;

    public GameObject damageTaker20;

    public GameObject damageTaker21;

    public GameObject damageTaker22;

    public GameObject damageTaker23;

    public GameObject damageTaker24;

    public GameObject damageTaker25;

    public GameObject damageTaker26;

    public GameObject damageTaker27;

    public GameObject damageTaker28;

    public GameObject damageTaker29;

    public GameObject damageTaker30;

    public GameObject damageTaker31;

    public GameObject damageTaker32;

    public GameObject damageTaker33;

    public GameObject damageTaker34;

    public GameObject damageTaker35;

    public GameObject damageTaker36;

    public GameObject damageTaker37;

    public GameObject damageTaker38;

    public GameObject damageTaker39;

    public GameObject damageTaker40;

    public GameObject damageTaker41;
}
