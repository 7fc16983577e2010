/*
 * Drives one velociraptor's AI and body on top of the Dinosaur base. The movement overrides apply
 * balance, steering and run forces, and each AI mode is a small state machine keyed on the
 * inherited subState. Idle and search wander and glance around until an enemy appears. Fight then
 * runs to a flank, approaches, crouches, leaps and latches on with jaw or claws, counting misses
 * between leaps. The init helpers tie each activity to a leg animation and speed. A static alive
 * count shared by all raptors rescales the shared sound periods.
 */
using UnityEngine;

public class Velociraptor : Dinosaur
{
    public VelociraptorAudio dinoAudio;
    public VelociraptorJointStrengthControl jointStrengthControl;
    /// <summary>
    /// Helper transform aligned to the enemy's forward, so its right axis gives the two flanking
    /// offsets.
    /// </summary>
    public Transform enemyDir;
    public Transform headPullPos;
    public Transform leftArmPullPos;
    public Transform rightArmPullPos;
    public Rigidbody leftArmRigidbody;
    public Rigidbody rightArmRigidbody;
    public Rigidbody leftFootRigidbody;
    public Rigidbody rightFootRigidbody;
    public ClawHook jawBite;
    public ClawHook leftClawHook;
    public ClawHook rightClawHook;

    /// <summary>
    /// Shared by every raptor. It changes only through increaseAliveCount and decreaseAliveCount,
    /// which each push the new value to VelociraptorAudio.
    /// </summary>
    private static int aliveCount = 0;

    /// <summary>
    /// Deadline on Time.timeSinceLevelLoad for the next random head pose; starting at 0 lets the
    /// first pose be picked on the first state update.
    /// </summary>
    private float timeTillNextHeadMovement = 0;
    private float timeTillNextSearchMove;
    private float timeWalking;
    private float timeInState;
    private float timeRunningInVicinity;
    /// <summary>
    /// Counts leaps that ended after 1.5 without a pierce. Any pierce resets it to 0, and two or
    /// more let the flanking run end early.
    /// </summary>
    private int misses;
    private float distanceToTarget;
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
        // Raises both spine bodies' angular speed cap from Unity's default of 7 rad/s to 15.
        backSpineRigidBody.maxAngularVelocity = 15.0f;
        frontSpineRigidBody.maxAngularVelocity = 15.0f;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balancing forces apply only within the stability limits, while checkBalance runs every
        // frame regardless.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(80, 80, 10, 7);
        }
        
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 100, 5f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(100f, 80f, 10f, 7f);
            direction(30f, 4.0f);
        }
        
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 100f, 5f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(100f, 100f, 10f, 7f);
            direction(40f, 10f);
            // Run forces need tighter limits (0.2) than steering does, so a wobbling raptor still
            // steers but stops being pushed forward.
            if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
            {
                applyRunForces(80f, 70.0f, 6.0f);
            }
        }
        
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 100f, 5f);
    }

    protected override void processAttacking()
    {
    }

    protected override void processIdleState()
    {
        // subState 1 is one-time setup that resets the legs and the head and arm strength once per
        // entry into the mode.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setHeadArmsNormalStrength();
            subState = 2;
        }

        // Finding an enemy hands over to FIGHT at subState 1, so the fight always begins with its
        // own setup.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // The next glance comes 1.5 to 3 after now. Integer Random.Range excludes its upper
            // bound, so value runs from 0 to 4 and each of the five head poses is equally likely.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1.5f, 3.0f);
            int value = Random.Range(0, 5);
            if (value == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.15f);
            }
            else if (value == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.15f);
            }
            else if  (value == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.15f);
            }
            else if (value == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.15f);
            }
            else if (value == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.15f);
            }   
        }
    }

    protected override void processEnemySearchState()
    {
        // The search cycles through its substates: 1 sets up and starts a wait, 4 waits out the
        // timer, 2 picks a wander point, 3 walks to it, and then it returns to 4.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setHeadArmsNormalStrength();
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1.0f, 3.0f);
            subState = 4;
        }
        else if (subState == 2)
        {
            // Offsets the target 3 to 5 along the spine's right axis and 3 to 5 along its forward
            // axis, each signed by Util.negOrPos. Only the x and z of those axes are used, so the
            // offset has no vertical part.
            motionTarget.transform.position = backSpineRigidBody.transform.position
                                              + new Vector3(backSpineRigidBody.transform.right.x, 0,
                                                  backSpineRigidBody.transform.right.z) *
                                              Random.Range(3.0f, 5.0f) * Util.negOrPos()
                                              + new Vector3(backSpineRigidBody.transform.forward.x, 0,
                                                  backSpineRigidBody.transform.forward.z) *
                                              Random.Range(3.0f, 5.0f) * Util.negOrPos();

            walkInit(0.5f, 2.0f);
            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3)
        {
            float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // Walking ends on arrival within 0.5 or after 10 of walking, so an unreachable point
            // cannot stall the search.
            if (dist < 0.5f || timeWalking > 10.0f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(3.0f, 6.0f);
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

        // Checked after the substate step, so an enemy sighting overrides any transition made this
        // frame.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }
        
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1.5f, 3.0f);
            int value = Random.Range(0, 5);
            if (value == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.15f);
            }
            else if (value == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.15f);
            }
            else if  (value == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.15f);
            }
            else if (value == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.15f);
            }
            else if (value == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.15f);
            }   
        }
    }

    protected override void processFightState()
    {
        // If there is no closest enemy, the else branch resets to subState 1 and the default idle
        // mode.
        if (enemySearcher.getClosestEnemy() != null)
        {
            // Run setup that clears the timers. Every miss and every released hold comes back
            // here, so each retry starts with a fresh flanking run.
            if (subState == 1)
            {
                runInit(0.5f, 6.0f);
                jointStrengthControl.setHeadArmsNormalStrength();
                headAnimator.CrossFade("HeadIdle", 0.2f);
                timeInState = 0f;
                timeRunningInVicinity = 0f;
                subState = 2;
            }
            else if (subState == 2)
            {
                // Points enemyDir along the enemy's forward, so near1 and near2 lie 6 to the
                // enemy's right and left of its midpoint. The raptor heads for the closer one; for
                // example, distances of 9 and 14 pick near1.
                enemyDir.forward = enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection();
                Vector3 near1 = enemySearcher.getClosestEnemyMidPointPosition() + enemyDir.right * 6.0f;
                Vector3 near2 = enemySearcher.getClosestEnemyMidPointPosition() - enemyDir.right * 6.0f;
                float dist1 = Util.getDistance2D(backSpineRigidBody.transform.position, near1);
                float dist2 = Util.getDistance2D(backSpineRigidBody.transform.position, near2);
                if (dist1 < dist2)
                {
                    motionTarget.transform.position = near1;
                }
                else
                {
                    motionTarget.transform.position = near2;
                }

                // Vicinity time counts only while the body is stable to 0.4 and within 15 of
                // either flank point.
                if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
                {
                    if (dist1 < 15f || dist2 < 15f)
                    {
                        timeRunningInVicinity += Time.deltaTime;
                    }
                }
                
                timeInState += Time.deltaTime;
                // Moves to the approach once a flank point is within 2, after 5 of stable running
                // near one, when the enemy weighs under 50, or after two misses. The 0.2 minimum
                // time in state blocks a switch on the first frames.
                if (((dist1 < 2f || dist2 < 2f) || timeRunningInVicinity > 5f 
                                                || enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 50f
                                                || misses >= 2)
                    && timeInState > 0.2)
                {
                    subState = 3;
                }
            }
            else if (subState == 3)
            {
                motionTarget.transform.position = getTargetPoint();

                distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
                // Crouches within 6 of the target, or within 8 if the enemy faces this raptor. It
                // also requires pointing within 20 degrees of the target and stability to 0.3.
                if ((distanceToTarget < 6.0f || (distanceToTarget < 8.0f && isEnemyFacingYou())) 
                    && isFacingEnemy() && isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
                {
                    idleInit(0.3f);
                    legsAnimator.Play("LegsCrouch");
                    subState = 4;
                }
            }
            else if (subState == 4)
            {
                motionTarget.transform.position = getTargetPoint();
                
                direction(80f, 12.0f);
                
                // Presses the spine down on each crouch frame. The jump fires once a downward ray
                // of up to 5 hits ground less than 0.7 away.
                backSpineRigidBody.AddForce(new Vector3(0, -100f, 0));
                if (Physics.Raycast(getHeightReferencePos(), Vector3.down, out hit, 5f, groundLayer)
                    && hit.distance < 0.7f)
                {
                    legsAnimator.Play("LegsJump");
                    headAnimator.Play("HeadJawsOpen");
                    timeInState = 0;
                    subState = 5;
                }
            }
            else if (subState == 5)
            {
                timeInState += Time.deltaTime;
                
                motionTarget.transform.position = getTargetPoint();
                
                direction(50f, 10.0f);
                
                // While more than 2 above the ground and not falling faster than 1, it pushes down
                // hard. Otherwise, in the first 0.3, it lifts when the target is higher than the
                // enemy searcher.
                if (distanceToGround > 2f && backSpineRigidBody.velocity.y > -1f)
                {
                    backSpineRigidBody.AddForce(new Vector3(0, -400, 0));
                }
                else if (timeInState < 0.3f && motionTarget.transform.position.y > enemySearcher.transform.position.y)
                {
                    backSpineRigidBody.AddForce(new Vector3(0, 200.0f, 0));
                }

                // Head and arm pulls toward the target are strongest for the first 0.3, halved
                // until 1.0, then stop. After 1.5 the leap counts as a miss and the fight restarts
                // from the run setup.
                if (timeInState < 0.3f)
                {
                    headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headRigidBody.position) * 200f, headPullPos.position);
                    leftArmRigidbody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - leftArmRigidbody.position) * 100f, leftArmPullPos.position);
                    rightArmRigidbody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - rightArmRigidbody.position) * 100f, rightArmPullPos.position);
                }
                else if (timeInState < 1.0f)
                {
                    headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headRigidBody.position) * 100f, headPullPos.position);
                    leftArmRigidbody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - leftArmRigidbody.position) * 50f, leftArmPullPos.position);
                    rightArmRigidbody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - rightArmRigidbody.position) * 50f, rightArmPullPos.position);
                }

                if (timeInState > 1.5f)
                {
                    misses++;
                    subState = 1;
                }
            }

            // Any substate other than 100 can latch. A pierce by the jaw or either claw resets
            // misses, switches to the attack animation and stiff head and arms, and enters 100.
            // The else branch runs only when already in 100, so latched behaviour starts on the
            // next frame.
            if (subState != 100)
            {
                if (jawBite.isPiercing() || leftClawHook.isPiercing() || rightClawHook.isPiercing())
                {
                    misses = 0;
                    attackInit(0.2f, 2.0f);
                    headAnimator.Play("HeadAttack");
                    jointStrengthControl.restoreLimbsStrength();
                    jointStrengthControl.setHeadArmsAttackStrength();
                    subState = 100;
                }
            }
            else if(subState == 100)
            {
                // While latched, head, arms and feet are pulled toward the target. Only the jaw
                // keeps the hold: once it stops piercing, both claws are released and the fight
                // restarts at subState 1.
                motionTarget.transform.position = getTargetPoint();
                
                headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headRigidBody.position) * 50f, headPullPos.position);
                leftArmRigidbody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - leftArmRigidbody.position) * 30f, leftArmPullPos.position);
                rightArmRigidbody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - rightArmRigidbody.position) * 30f, rightArmPullPos.position);
                leftFootRigidbody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - leftFootRigidbody.position) * 50f, leftFootRigidbody.position);
                rightFootRigidbody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - rightFootRigidbody.position) * 50f, rightFootRigidbody.position);
                
                if (!jawBite.isPiercing())
                {
                    leftClawHook.stopPiercing();
                    rightClawHook.stopPiercing();
                    subState = 1;
                }
            }
            
            // Attack sounds are processed on every fight frame while an enemy exists, whatever the
            // substate.
            dinoAudio.processAttackSounds();
        }
        else
        {
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// Enemies heavier than 200 are aimed at their closest damage point and lighter ones at their
    /// midpoint; mass 150 gives the midpoint and 250 the damage point.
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
    /// True when the two forward directions differ by more than 150 degrees, so the enemy points
    /// roughly back at this raptor.
    /// </summary>
    private bool isEnemyFacingYou()
    {
        return Vector3.Angle(enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection(), forwardDirection()) > 150.0f;
    }

    /// <summary>
    /// Measures against the motion target rather than the enemy, ignores height, and counts as
    /// facing within 20 degrees.
    /// </summary>
    private bool isFacingEnemy()
    {
        Vector3 dir = motionTarget.transform.position - backSpineRigidBody.transform.position;
        dir = new Vector3(dir.x, 0, dir.z);
        return Vector3.Angle(dir, forwardDirection()) < 20.0f;
    }

    protected override void processForcedRunToDestinationState()
    {
        // Runs until within 2 of the target on the same floor, then switches to walking for the
        // final stretch.
        if (subState == 1)
        {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            jointStrengthControl.setHeadArmsNormalStrength();
            runInit(0.5f, 6.0f);
            subState = 2;
        }
        else if (subState == 2)
        {
            float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            if (dist < 2f && sameFloor(motionTarget.transform.position, 0, 1.5f))
            {
                walkInit(0.5f, 2.0f);
                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // && binds tighter than ||, so the 5 walking timeout ends the move even when the
            // target is not on the same floor.
            if (dist < 0.5f && sameFloor(motionTarget.transform.position, 0, 1.5f)
                            || timeWalking > 5f)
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
            headAnimator.CrossFade("HeadIdle", 0.3f);
            jointStrengthControl.setHeadArmsNormalStrength();
            walkInit(0.5f, 2.0f);
            timeWalkingInVicinity = 0f;
            subState = 2;
        }
        else if (subState == 2)
        {
            // The move ends on arrival within 0.5 on the same floor. Time spent within 4 on that
            // floor also accumulates, and 6 of it ends the move, so hovering near the target
            // cannot go on indefinitely.
            float dist = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            if (dist < 0.5f && sameFloor(motionTarget.transform.position, 0, 1.5f))
            {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (dist < 4.0f && sameFloor(motionTarget.transform.position, 0, 1.5f))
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
    /// Each init helper sets the activity mode, cross-fades the legs to the matching state and sets
    /// the animator playback speed; idle always resets that speed to 1.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        legsAnimator.speed = 1f;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        legsAnimator.speed = walkSpeed;
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("LegsRun", crossPhade);
        legsAnimator.speed = runSpeed;
    }

    /// <summary>
    /// Despite its name, runSpeed here is the leg animator speed for the attack state.
    /// </summary>
    private void attackInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.ATTACK;
        legsAnimator.CrossFade("LegsAttack", crossPhade);
        legsAnimator.speed = runSpeed;
    }

    /// <summary>
    /// Actions 1 to 3 force idle, walk or run with fixed speeds; any other value does nothing.
    /// </summary>
    public void Debug(int action)
    {
        if (action == 1)
        {
            idleInit(0.2f);
        }
        else if (action == 2)
        {
            walkInit(0.2f, 1.0f);
        }
        else if (action == 3)
        {
            runInit(0.2f, 1.6f);
        }
    }

    protected override float heightConsideredOffGround()
    {
        // Scales the base threshold of 4 by the configured scale; scale 0.5 gives 2.
        return 4.0f * getPropsOverride().getScale();
    }
    
    /// <summary>
    /// The count and the audio update change together, so the shared sound periods always follow
    /// the current count.
    /// </summary>
    public override void increaseAliveCount()
    {
        aliveCount++;
        VelociraptorAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
        VelociraptorAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 1f;
    }

    public override float getPrice()
    {
        return 7f;
    }
    
    public override int getPrefabIndex()
    {
        return 18;
    }
}
