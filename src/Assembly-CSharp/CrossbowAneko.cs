/*
 * Runs the AI of a physics-driven crossbow shooter. Each mode handler is a small state machine
 * keyed on subState, and each one moves motionTarget and the timers it compares against
 * Time.timeSinceLevelLoad. Handlers that hand over to another mode reset subState to 1, so the
 * next handler starts with its own one-time setup. In a fight the character runs in, stands to
 * aim, backs off or flees depending on distance, and fires. For aiming, palmRAngleTarget is
 * pointed at the enemy, rotatePalmR turns palmR towards it in bounded steps, and processShooting
 * fires only once the two are within 5 degrees.
 */
using UnityEngine;
using System;
using UnityEngine.Rendering.PostProcessing;

public class CrossbowAneko : Humans
{

    public CrossbowAnekoJointStrengthControl jointStrengthControl;
    public Crossbow crossbow;
    public Transform foot1, foot2;
    public Transform palmRAngleTarget, palmR;
    private Vector3 initPalmREulerAngles;
    private static int aliveCount;
    private float timeTillNextHeadMovement;

    private float timeTillNextSearchMove, timeWalking, initAimingTimeDelay, distanceToTarget, nextTimeCanShoot, timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
        // Raises both spine bodies above Unity's default angular-velocity cap of 7 rad/s, so the
        // torso can be spun up to 25 rad/s.
        upperSpineRigidBody.maxAngularVelocity = 25f;
        lowerSpineRigidBody.maxAngularVelocity = 25f;
        // Rest orientation of the aim target; the idle, search and forced-move states put it back
        // so the hand stops tracking an old enemy.
        initPalmREulerAngles = palmRAngleTarget.localEulerAngles;
    }

    protected override void extraFixedUpdateProcessing()
    {
        // Steps the right palm towards palmRAngleTarget on the fixed-update hook; the shot gate in
        // processShooting depends on this having caught up.
        rotatePalmR();
    }

    protected override void processIdling()
    {
        // balancing and direction are applied only while both stability checks pass at 0.2;
        // checkBalance is called every time, stable or not.
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
        {
            balancing(50f, 50f, 10f, 7f);
        }
        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
        {
            balancing(50f, 50f, 10f, 7f);
            direction(25f, 5f);
        }
        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
        {
            balancing(50f, 50f, 10f, 7f);
            direction(25f, 5f);
            // Running is the only movement handler that adds applyRunForces, still inside the same
            // stability gate.
            applyRunForces(15f, 50f, 3f);
        }
        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
    }

    protected override void processAttacking()
    {
        if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
        {
            balancing(50f, 50f, 10f, 7f);
            direction(25f, 5f);
        }
        checkBalance(0.2f, 0.2f, 0.2f, 0.2f, 100f, 5f, 35f);
    }

    protected override void processIdleState()
    {
        // subState 1 is a one-time setup, after which subState 2 only waits for an enemy and moves
        // the head.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setJointNormalStrength();
            palmRAngleTarget.localEulerAngles = initPalmREulerAngles;
            subState = 2;
        }

        // Seeing an enemy switches to FIGHT at subState 1 with motionTarget on the enemy's damage
        // point; the head code below still runs in this same call.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        //Head rotation
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // Next glance comes 2 to 3 s later; the integer Random.Range(0, 5) excludes 5, so
            // indices 0 to 4 each pick one of the five clips with equal chance.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
            int randomAnimationIndex = UnityEngine.Random.Range(0, 5);
            if (randomAnimationIndex == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (randomAnimationIndex == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (randomAnimationIndex == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (randomAnimationIndex == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (randomAnimationIndex == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // Cycle is 1 (setup) then 4 (wait), 2 (pick a spot), 3 (walk), and back to 4.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setJointNormalStrength();
            palmRAngleTarget.localEulerAngles = initPalmREulerAngles;
            // The first search move comes 0.5 to 3 s after setup.
            timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.5f, 3f);
            subState = 4;
        }
        else if (subState == 2)
        {
            // Offsets from the lower spine along its right and forward axes with y zeroed, each
            // scaled by a random 3.5 to 5 and by Util.negOrPos(). For example, right (1,0,0),
            // forward (0,0,1), factors 4 and 3.5 and both negOrPos results 1 give a point (4, 0,
            // 3.5) away. The flattened axes are not renormalised, so a tilted body gets a shorter
            // offset.
            motionTarget.transform.position = lowerSpineRigidBody.transform.position +
               new Vector3(lowerSpineRigidBody.transform.right.x, 0f, lowerSpineRigidBody.transform.right.z) * UnityEngine.Random.Range(3.5f, 5f) * Util.negOrPos() +
               new Vector3(lowerSpineRigidBody.transform.forward.x, 0f, lowerSpineRigidBody.transform.forward.z) * UnityEngine.Random.Range(3.5f, 5f) * Util.negOrPos();
            walkInit(0.5f, 1.5f);
            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // The walk ends within 0.5 horizontal units of the spot, or after 10 s, so an
            // unreachable spot cannot hold the search in subState 3; a 2 to 4 s pause follows.
            if (distance < 0.5f || timeWalking > 10f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 4f);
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

        // This enemy check runs after the substate logic and overrides whatever the search just
        // chose.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT;
        }

        //Head rotation
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2f, 3f);
            int randomAnimationIndex = UnityEngine.Random.Range(0, 5);
            if (randomAnimationIndex == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (randomAnimationIndex == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (randomAnimationIndex == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (randomAnimationIndex == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (randomAnimationIndex == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // Straight 3D distance from the lower spine to the closest damage point, refreshed
            // every call before any substate logic. The handler also sets mode back to the idle
            // default when no enemy is left.
            distanceToTarget = Vector3.Distance(lowerSpineRigidBody.transform.position, enemySearcher.getClosestDamagePoint().transform.position);
            if (subState == 1) //Approaching target
            {
                // Waits in subState 1 until the body is stable before starting the run, so a
                // toppled shooter does not run.
                if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
                {
                    runInit(0.5f, 3f);
                    jointStrengthControl.setJointNormalStrength();
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    subState = 2;
                }
            }
            else if (subState == 2)
            {
                motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
                // Switches to standing aim below 30 units, or at once for a guard (AI override 2).
                // Firing is then held back by a random 0.5 to 1 s aiming delay.
                if (distanceToTarget < 30 || isGuard())
                {
                    attackWhileStandingInit(0.5f);
                    initAimingTimeDelay = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.5f, 1f);
                    subState = 3;
                }
            }
            else if (subState == 3)
            {
                motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
                palmRAngleTarget.LookAt(motionTarget.transform.position);

                // Fires only below 30 units. Between 30 and 32 it keeps aiming without shooting,
                // and past 32 a non-guard cancels and goes back to approaching, so there is a gap
                // between the two thresholds.
                if (distanceToTarget < 30f)
                {
                    processShooting(getTargetPoint());
                }

                // Called every call; it only rewrites joint drives when they are not already at
                // attack strength.
                jointStrengthControl.setJointAttackStrength();
                // Below 15 units it walks backwards while still aiming, unless it stands above the
                // enemy or is a guard; guards never back off.
                if (distanceToTarget < 15f && !shooterAboveEnemy() && !isGuard()) //Too close
                {
                    attackWhileWalkingBackwardsInit(0.5f, 1.5f);
                    subState = 4;
                }
                else if (distanceToTarget > 32f && !isGuard()) //Too far away
                {
                    //Cancel shot
                    crossbow.cancelShot();
                    subState = 1;
                }
            }
            else if (subState == 4)
            {
                motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
                palmRAngleTarget.LookAt(motionTarget.transform.position);
                // While backing off it fires at any distance. It goes back to standing aim past 20
                // units, or once both feet are above the enemy.
                processShooting(getTargetPoint());

                jointStrengthControl.setJointAttackStrength();
                // Below 9 units it cancels the shot and runs away. Example: backing off at 14, the
                // enemy closes to 8 (flee, subState 5), distance grows to 12.5 (back to subState 4
                // with a new aiming delay).
                if (distanceToTarget < 9)
                {
                    runInit(0.5f, 3f);
                    crossbow.cancelShot();
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    subState = 5;
                }
                else if (distanceToTarget > 20 || shooterAboveEnemy())
                {
                    attackWhileStandingInit(0.5f);
                    subState = 3;
                }
            }
            else if (subState == 5)
            {
                // The flee point is 25 units from the body along the horizontal direction away
                // from the enemy. If the two positions coincide horizontally, Vector3.Normalize
                // returns zero and the point is the body's own position.
                Vector3 awayDir = lowerSpineRigidBody.transform.position - enemySearcher.getClosestDamagePoint().transform.position;
                awayDir = new Vector3(awayDir.x, 0f, awayDir.z);
                motionTarget.transform.position = lowerSpineRigidBody.transform.position + Vector3.Normalize(awayDir) * 25;

                // Fleeing stops above 12, not at 9, so the shooter does not switch back and forth
                // around one distance.
                if (distanceToTarget > 12)
                {
                    attackWhileWalkingBackwardsInit(0.5f, 1.5f);
                    initAimingTimeDelay = Time.timeSinceLevelLoad + UnityEngine.Random.Range(0.5f, 1f);
                    subState = 4;
                }
            }

        }
        else
        {
            // Once no enemy is found, the fight ends and control returns to defaultIdleState with
            // subState 1.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    private bool isGuard()
    {
        // Guard behaviour is selected when the props override reports AI override value 2.
        return getPropsOverride().getAIOverride() == 2;
    }

    private bool shooterAboveEnemy()
    {
        // Expects a closest enemy to exist; it is called only inside processFightState's non-null
        // branch.
        float footYPos1 = foot1.position.y;
        float footYPos2 = foot2.position.y;
        float enemyYPos = enemySearcher.getClosestEnemy().getAnimalScript().enemySearcher.transform.position.y;
        // True only when both feet are higher than the y of the enemy's own enemySearcher
        // transform.
        return footYPos1 > enemyYPos && footYPos2 > enemyYPos;
    }

    private GameObject getTargetPoint()
    {
        // Enemies with a mass above 300 are aimed at their closest damage point, lighter ones at
        // getEnemyMidPoint.
        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 300f)
        {
            return enemySearcher.getClosestDamagePoint();
        }
        else
        {
            return enemySearcher.getEnemyMidPoint();
        }
    }

    private void processShooting(GameObject target)
    {
        // Three conditions must all hold: the cooldown has run out, the aiming delay has run out,
        // and the palm is within 5 degrees of its target orientation.
        if (Time.timeSinceLevelLoad > nextTimeCanShoot &&
            Time.timeSinceLevelLoad > initAimingTimeDelay &&
            Vector3.Angle(palmR.forward, palmRAngleTarget.forward) < 5f)
        {
            // After each shot the next one is allowed 2.7 to 3.2 s later.
            nextTimeCanShoot = Time.timeSinceLevelLoad + UnityEngine.Random.Range(2.7f, 3.2f);
            crossbow.shoot(target);
        }
    }
    protected override void processEscape()
    {

    }

    protected override void processForcedRunToDestinationState()
    {
        // motionTarget is not set here; the run goes to whatever destination it already holds.
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                palmRAngleTarget.localEulerAngles = initPalmREulerAngles;
                jointStrengthControl.setJointNormalStrength();
                runInit(0.5f, 3f);
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            // Switches from running to walking within 2 horizontal units, and only when sameFloor
            // agrees, so a point directly above or below does not count.
            if (Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position) < 2f && sameFloor(motionTarget.transform.position, 0f, 2))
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
            // Ends on arrival within 0.5 units on the same floor, or after 5 s of walking.
            if ((distance < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2)) || timeWalking > 5f)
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
            if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                palmRAngleTarget.localEulerAngles = initPalmREulerAngles;
                jointStrengthControl.setJointNormalStrength();
                walkInit(0.5f, 1.5f);
                timeWalkingInVicinity = 0f;
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            // Finishes on arrival within 0.5 units on the same floor.
            if (distance < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (distance < 5f && sameFloor(motionTarget.transform.position, 0f, 2))
            {
                // Only time spent within 5 units on the same floor is counted; time farther away
                // adds nothing.
                timeWalkingInVicinity += Time.deltaTime;
            }

            // More than 6 s counted near the target ends the walk even without reaching it.
            if (timeWalkingInVicinity > 6f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    //--Basic Setup-- 
    private void idleInit(float crossPhade)
    {
        // Each setup method sets activityMode, crossfades the legs and arms clips over crossPhade
        // seconds, and sets both animators' playback speed.
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = 1f;
        armsAnimator.speed = 1f;
    }
    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        // The arms stay on the idle clip while the legs play the walk.
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    private void attackWhileWalkingBackwardsInit(float crossPhade, float walkSpeed)
    {
        // Uses activity mode WALK, not ATTACK, while the arms play the aiming clip.
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("LegsWalkBackwards", crossPhade);
        armsAnimator.CrossFade("ArmsAim", crossPhade);
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }
    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("LegsRun", crossPhade);
        armsAnimator.CrossFade("ArmsRun", crossPhade);
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    private void attackWhileStandingInit(float crossPhade)
    {
        activityMode = ActivityMode.ATTACK;
        legsAnimator.CrossFade("LegsIdleAttack", crossPhade);
        armsAnimator.CrossFade("ArmsAim", crossPhade);
        legsAnimator.speed = 1f;
        armsAnimator.speed = 1f;
    }

    protected override float heightConsideredOffGround()
    {
        // Off-ground height scales with the props scale; for example, scale 1.5 gives 3.
        return 2f * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed)
    {
        legsAnimator.speed = speed;
        armsAnimator.speed = speed;
    }

    public override void increaseAliveCount()
    {
        // aliveCount is static, so one count is shared by every instance of this class.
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
        return 25f;
    }

    public override int getPrefabIndex()
    {
        return 32;
    }

    private void rotatePalmR()
    {
        if (palmR.forward != palmRAngleTarget.forward)
        {
            // RotateTowards turns at most 2·deltaTime radians per call (about 115°/s). At a step
            // of 0.02 s that is 0.04 rad, so a 45° gap (0.785 rad) closes in about 20 steps.
            // LookRotation then rebuilds the rotation with world up, so roll is not kept.
            Vector3 newDir = Vector3.RotateTowards(palmR.forward, palmRAngleTarget.forward, 2f * Time.deltaTime, 0.0F);
            palmR.rotation = Quaternion.LookRotation(newDir);
        }
    }
}
