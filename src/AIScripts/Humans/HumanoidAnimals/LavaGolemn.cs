/*
 * Drives a physics-driven humanoid creature through idle, search, fight and forced-movement
 * states. Each state is a small state machine keyed on the inherited subState field, and inside
 * attacks also on attackState. The state methods pick animations through idleInit, walkInit,
 * runInit, runInit2 and curlInit. The processIdling, processWalking, processRunning and
 * processAttacking overrides apply balancing and locomotion forces with fixed constants. In a
 * fight the creature aims motionTarget at the closest enemy's damage point, runs toward it, then
 * chooses a curl roll, a punch or a smother grab, with every cooldown measured on the
 * Time.timeSinceLevelLoad clock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LavaGolemn : Humans
{

    /// <summary>
    /// Switches the arms between normal and attack strength; the same object is handed out by
    /// getJointStrengthControl.
    /// </summary>
    public LavaGolemnJointStrengthControl jointStrengthControl;

    public AudioClip fireSound;

    /// <summary>
    /// Points where punch forces are applied to the fist bodies; a force applied away from a body's
    /// centre of mass also adds torque.
    /// </summary>
    public Transform leftFistPullPos;
    public Transform rightFistPullPos;

    public Rigidbody leftFistRigidBody;
    public Rigidbody rightFistRigidBody;
    public Rigidbody leftFootRigidBody;
    public Rigidbody rightFootRigidBody;

    public Transform upperSpinePullPos;

    public ParticleSystem fire;

    public GameObject smokePrefab;

    /// <summary>
    /// Grab collider, switched on 0.5 s and off 1.2 s after the smother attack starts;
    /// smotherHooker reports whether something was pierced and which animal it was.
    /// </summary>
    public Collider smotherHookerCollider;
    public ClawHook smotherHooker;

    /// <summary>
    /// Enabled, with its sparks played, at the moment a curl roll is chosen in the fight state.
    /// </summary>
    public LavaGolemRoller lavaGolemRoller;
    public ParticleSystem lavaGolemRollerSparks;

    /// <summary>
    /// Static, so one count is shared by every instance of this class and changed only through
    /// increaseAliveCount and decreaseAliveCount.
    /// </summary>
    private static int aliveCount;

    /// <summary>
    /// Absolute times on the level clock for the next random head turn and the next wander step in
    /// search mode.
    /// </summary>
    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;
    /// <summary>
    /// Seconds spent in the current walk leg; the 10 s check in search mode and the 5 s check in
    /// forced run end the walk even when the target is not reached.
    /// </summary>
    private float timeWalking;
    /// <summary>
    /// Earliest level times for the next strike and the next curl; both start at 0, so the first of
    /// each is allowed at once.
    /// </summary>
    private float nextTimeCanStrike;
    private float nextTimeCanCurl;
    /// <summary>
    /// Seconds since the current attack phase began; it is reset each time attackState moves to a
    /// new phase.
    /// </summary>
    private float timeInState;
    /// <summary>
    /// Ground-plane distance to the enemy's closest damage point, refreshed only while an enemy
    /// exists, so it otherwise keeps its last value.
    /// </summary>
    private float distanceToTarget;
    /// <summary>
    /// Attack phase: 1 sets up, 2 runs the swing or roll, 3 holds a smother after a successful
    /// pierce.
    /// </summary>
    private int attackState;

    /// <summary>
    /// Facing captured when the curl starts, so the roll pushes along that direction rather than
    /// the body's current one.
    /// </summary>
    private Vector3 bodyForward;

    /// <summary>
    /// Seconds spent within 5 units of a forced-walk target on the same floor; after 6 s the walk
    /// ends even if it never got within 1 unit.
    /// </summary>
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing()
    {
        
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balancing forces act only while both tilt checks pass with 0.4 tolerance; checkBalance
        // runs on every call regardless.
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(4000f, 4000f, 7f, 7f);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 7f, 0f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            // Walking uses stronger balancing than idling and lighter run forces than running.
            balancing(10000f, 6000f, 10f, 10f);
            direction(3000f, 5f);
            applyRunForces(1000f, 200f, 3f);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 7f, 0f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(12000f, 8000f, 10f, 10f);
            direction(6000f, 7f);
            applyRunForces(2500f, 1500f, 4f);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 7f, 0f);
    }

    protected override void processAttacking()
    {
        // While attacking, only the second and fourth balancing arguments are non-zero.
        balancing(0f, 10000f, 0f, 10f);
    }

    protected override void processIdleState()
    {
        // Setup runs once: it enters the idle animation, restores arm strength and moves on to the
        // empty idle step.
        if (subState == 1)   // Setup.
        {
            idleInit(0.5f);
            jointStrengthControl.setArmsNormalStrength();
            subState = 2;
        }
        else if (subState == 2)  // IDLE.
        {
        }

        // Move to FIGHT mode.
        if (enemySearcher.getClosestEnemy() != null)
        {
            // This check runs after the sub-state step, so spotting an enemy overrides whatever
            // that step set; subState 1 makes the fight setup run next.
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // Every 2 to 3 s a head animation is picked at random; integer Random.Range excludes its
        // upper bound, so rand is 0 to 4 and all five branches are reachable.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);

            int rand = Random.Range(0, 5);
            if (rand == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if (rand == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (rand == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (rand == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (rand == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    /// <summary>
    /// Search alternates idling and wandering: step 1 sets up an idle pause, step 4 waits it out,
    /// step 2 picks a random point, and step 3 walks there until close or timed out.
    /// </summary>
    protected override void processEnemySearchState()
    {
        if (subState == 1)   // Setup.
        {
            idleInit(0.5f);
            jointStrengthControl.setArmsNormalStrength();
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(0.5f, 3f);
            subState = 4;
        }
        else if (subState == 2)  // Setup.
        {
			// The new target is offset 5 to 7 units along the body's flattened right axis and 5 to
			// 7 along its flattened forward axis, each offset scaled by Util.negOrPos().
			motionTarget.position = lowerSpineRigidBody.position + new Vector3(lowerSpineRigidBody.transform.right.x, 0f, lowerSpineRigidBody.transform.right.z) * Random.Range(5f, 7f) * Util.negOrPos() + new Vector3(lowerSpineRigidBody.transform.forward.x, 0f, lowerSpineRigidBody.transform.forward.z) * Random.Range(5f, 7f) * Util.negOrPos();

            walkInit(0.5f, 1f);
            timeWalking = 0f;
            subState = 3;
        }
        else if (subState == 3) // WALKING
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.position, motionTarget.position);

            timeWalking += Time.deltaTime;

            // The walk ends within 1 unit of the target or after 10 s, so an unreachable point
            // cannot stall the search; the next wander then waits 5 to 8 s.
            if(distance < 1f || timeWalking > 10f)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(5f, 8f);
                subState = 4;
            }
        }
        else if (subState == 4)  // IDLE.
        {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }

        // Move to FIGHT mode.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);

            int rand = Random.Range(0, 5);
            if(rand == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            }
            else if(rand == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if(rand == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if(rand == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if(rand == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    /// <summary>
    /// Fight sub-states: 1 sets up the run, 2 runs and chooses between curling and closing in, 3
    /// waits for a strike, 4 to 8 are punches, 9 is the smother and 10 is the curl roll.
    /// </summary>
    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // The aim point and distance update only while an enemy is known; without one they
            // keep their previous values.
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
			distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.position, motionTarget.position);
		}
		
        // Without an enemy the machine keeps running only during a smother hold (9 with
        // attackState 3) or a curl roll (10), so those finish before the fall-back to idle.
        if (enemySearcher.getClosestEnemy() != null || (subState == 9 && attackState == 3) || subState == 10)
        {
            if (subState == 1) // Setup.
            {
                // Adjust head.
                headAnimator.CrossFade("HeadIdle", 0.3f);
                jointStrengthControl.setArmsNormalStrength();
                runInit(0.5f, 2.5f);
                subState = 2;
            }
            else if (subState == 2)  // RUNNING
            {
                jointStrengthControl.setArmsNormalStrength();

                // The curl is tried first and needs distance under 9, facing within 10 degrees and
                // an expired cooldown. For example, at distance 4 while the curl is cooling down,
                // the 5-unit branch starts the close-range run instead.
                if (distanceToTarget < 9f  && isFacingTheEnemy() && Time.timeSinceLevelLoad > nextTimeCanCurl)
                {
                    nextTimeCanCurl = Time.timeSinceLevelLoad + Util.rand(8f, 10f);
                    lavaGolemRollerSparks.Play();
                    lavaGolemRoller.enabled = true;
                    timeInState = 0f;
                    attackState = 1;
                    subState = 10;
                }
                
                else if (distanceToTarget < 5f)
                {
                    // runInit2 drives the legs at speed 4 but keeps the arms at speed 1.
                    runInit2(0.5f, 4f);
                    subState = 3;
                }
            }
            else if (subState == 3) // STRIKE SETUP
            {
                jointStrengthControl.setArmsNormalStrength();

                // A strike needs an expired cooldown and the target within 3 units. Between 3 and
                // 6 units the current run continues; beyond 6 the machine returns to run setup.
                if (Time.timeSinceLevelLoad > nextTimeCanStrike && distanceToTarget < 3f)
                {
                    // Pick punch at random
                    if (Util.rand(0f, 1f) > 0.75f)
                    {
                        // Draws above 0.75 choose the smother with a 2.5 to 3 s cooldown; the rest
                        // choose a punch with 1.3 to 1.5 s.
                        nextTimeCanStrike = Time.timeSinceLevelLoad + Util.rand(2.5f, 3f);
                        timeInState = 0f;
                        attackState = 1;
                        subState = 9;
                    }
                    else
                    {
                        nextTimeCanStrike = Time.timeSinceLevelLoad + Util.rand(1.3f, 1.5f);
                        timeInState = 0f;
                        attackState = 1;
                        subState = Util.rand(4, 8);
                    }
                }

                // Move back to RUN state.
                if (distanceToTarget > 6f)
                {
                    subState = 1;
                }
            }

            else if (subState == 4)  // RIGHT HAND PUNCH
            {
                // Each punch runs in two phases. Phase 1 starts its arm animation. Phase 2 counts
                // time, presses both feet down, pulls the fist toward the target between 0.5 and
                // 0.9 s, and returns to strike setup after 1.2 s.
                if (attackState == 1)
                {
                    armsAnimator.CrossFade("ArmsPunch1", 0.2f);
                    timeInState = 0f;
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    timeInState += Time.deltaTime;

                    // The downward foot forces act on every call of the swing, not only during the
                    // pull window.
                    leftFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));
                    rightFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));

                    if (timeInState > 0.5f && timeInState < 0.9f)
                    {
                        jointStrengthControl.setRightArmAttackStrength();
                        // The direction is the normalized vector from fist to target, so the pull
                        // is 12000 whatever the distance; if the fist sits exactly on the target,
                        // Vector3.Normalize gives zero and no force is applied.
                        rightFistRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - rightFistRigidBody.position) * 12000f, rightFistPullPos.position);
                    }

                    if (timeInState > 1.2f)
                    {
                        // Back in strike setup, the cooldown set when this punch was chosen gates
                        // the next strike.
                        subState = 3;
                    }
                }
            }
            else if (subState == 5)  // LEFT HAND PUNCH
            {
                // Same timing as the right punch, using the left fist and its pull point.
                if (attackState == 1)
                {
                    armsAnimator.CrossFade("ArmsPunch2", 0.2f);
                    timeInState = 0f;
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    timeInState += Time.deltaTime;

                    leftFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));
                    rightFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));

                    if (timeInState > 0.5f && timeInState < 0.9f)
                    {
                        jointStrengthControl.setLeftArmAttackStrength();
                        leftFistRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - leftFistRigidBody.position) * 12000f, leftFistPullPos.position);
                    }

                    if (timeInState > 1.2f)
                    {
                        subState = 3;
                    }
                }
            }
            else if (subState == 6)  // RIGHT HAND PUNCH
            {
                // Same sequence as sub-state 4, with a different arm animation.
                if (attackState == 1)
                {
                    armsAnimator.CrossFade("ArmsPunch3", 0.2f);
                    timeInState = 0f;
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    timeInState += Time.deltaTime;

                    leftFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));
                    rightFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));

                    if (timeInState > 0.5f && timeInState < 0.9f)
                    {
                        jointStrengthControl.setRightArmAttackStrength();
                        rightFistRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - rightFistRigidBody.position) * 12000f, rightFistPullPos.position);
                    }

                    if (timeInState > 1.2f)
                    {
                        subState = 3;
                    }
                }
            }
            else if (subState == 7)  // LEFT HAND PUNCH
            {
                // Same sequence as sub-state 5, with a different arm animation.
                if (attackState == 1)
                {
                    armsAnimator.CrossFade("ArmsPunch4", 0.2f);
                    timeInState = 0f;
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    timeInState += Time.deltaTime;

                    leftFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));
                    rightFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));

                    if (timeInState > 0.5f && timeInState < 0.9f)
                    {
                        jointStrengthControl.setLeftArmAttackStrength();
                        leftFistRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - leftFistRigidBody.position) * 12000f, leftFistPullPos.position);
                    }

                    if (timeInState > 1.2f)
                    {
                        subState = 3;
                    }
                }
            }
            else if (subState == 8)  // DOUBLE PUNCH
            {
                // Both arms switch to attack strength and both fists are pulled within the same
                // 0.5 to 0.9 s window.
                if (attackState == 1)
                {
                    armsAnimator.CrossFade("ArmsPunch5", 0.2f);
                    timeInState = 0f;
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    timeInState += Time.deltaTime;

                    leftFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));
                    rightFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));

                    if (timeInState > 0.5f && timeInState < 0.9f)
                    {
                        jointStrengthControl.setLeftArmAttackStrength();
                        jointStrengthControl.setRightArmAttackStrength();
                        leftFistRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - leftFistRigidBody.position) * 12000f, leftFistPullPos.position);
                        rightFistRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - rightFistRigidBody.position) * 12000f, rightFistPullPos.position);
                    }

                    if (timeInState > 1.2f)
                    {
                        subState = 3;
                    }
                }
            }
            else if(subState == 9) // SMOTHER
            {
                // Both coroutines start now, so their 0.5 s and 1.2 s delays count from this call
                // and match the pull window used below.
                if(attackState == 1)
                {
                    armsAnimator.CrossFade("ArmsSmotherPrepare", 0.2f);
                    StartCoroutine(enableDisableSmotherCollider(0.5f, true));
                    StartCoroutine(enableDisableSmotherCollider(1.2f, false));

                    timeInState = 0f;
                    attackState = 2;
                }
                else if(attackState == 2)
                {
                    timeInState += Time.deltaTime;

                    leftFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));
                    rightFootRigidBody.AddForce(new Vector3(0f, -2000f, 0f));

                    if (timeInState > 0.5f && timeInState < 1.2f)
                    {
                        jointStrengthControl.setRightArmAttackStrength();
                        // Half the punch force, held over a longer window that runs until the
                        // collider switches off.
                        rightFistRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - rightFistRigidBody.position) * 6000f, rightFistPullPos.position);
                    }

                    // A pierce ends the swing. The creature idles, plays the smother arms, parents
                    // smoke to the victim so it follows, plays the fire sound at the pierced body,
                    // and moves to the hold phase.
                    if (smotherHooker.isPiercing())
                    {
                        idleInit(0.5f);
                        armsAnimator.CrossFade("ArmsSmother", 0.5f);

                        GameObject smoke = GameObject.Instantiate(smokePrefab, smotherHooker.getPiercedAnimalScript().animalInfo.transform.position, Quaternion.identity);
                        smoke.transform.parent = smotherHooker.getPiercedAnimalScript().animalInfo.transform;
                        AudioManager.addAudioJob(new AudioJob(fireSound, smotherHooker.getPiercedRigidBody().position, 0.6f, 0.8f));
                        fire.Play();
                        
                        timeInState = 0f;
                        attackState = 3;
                    }

                    // Exit state.
                    if(timeInState > 1.2f)
                    {
                        // A pierce resets timeInState to 0, so this exit cannot fire in the same
                        // call as a pierce; without one the attempt ends at 1.2 s and the fight
                        // restarts from run setup.
                        subState = 1;
                    }
                }
                else if(attackState == 3)
                {
                    // Holds for 3.5 s. It then deals 400 extra damage only if the victim still
                    // exists and is alive, and releases the pierce in either case.
                    timeInState += Time.deltaTime;

                    jointStrengthControl.setArmsNormalStrength();

                    if(timeInState > 3.5f)
                    {
                        if (smotherHooker.getPiercedAnimalScript() != null && smotherHooker.getPiercedAnimalScript().isAlive())
                        {
                            smotherHooker.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(400f);
                        }

                        smotherHooker.stopPiercing();
                        subState = 1;
                    }
                }
            }
            else if(subState == 10)
            {
                // Phase 1 plays the curl animations and records the facing. Phase 2 waits 0.3 s,
                // then on each call spins the lower spine about its local x axis and pushes it,
                // ending after 2 s.
                if(attackState == 1)
                {
                    curlInit(0.3f);
                    bodyForward = forwardDirection();

                    timeInState = 0f;
                    attackState = 2;
                }
                else if(attackState == 2)
                {
                    timeInState += Time.deltaTime;

                    if(timeInState > 0.3f)
                    {
                        lowerSpineRigidBody.AddRelativeTorque(new Vector3(100000f, 0f, 0f));
                        // The force is 10000 down plus 2000 along bodyForward; for example,
                        // bodyForward (0,0,1) gives (0,-10000,2000).
                        lowerSpineRigidBody.AddForce(new Vector3(0f, -10000f, 0f) + bodyForward * 2000f);
                    }

                    if(timeInState > 2f)
                    {
                        subState = 1;
                    }
                }
            }
        }
        else
        {
            // No enemy and no committed attack: reset the sub-state and fall back to the default
            // idle mode.
            subState = 1;
            mode = defaultIdleState;
        }
    }

    /// <summary>
    /// Waits waitTime seconds, then sets the collider's enabled flag; the two calls run
    /// independently.
    /// </summary>
    IEnumerator enableDisableSmotherCollider(float waitTime, bool flag)
    {
        yield return new WaitForSeconds(waitTime);

        smotherHookerCollider.enabled = flag;
    }

    /// <summary>
    /// Compares the body's forward direction with the flattened direction to the target; under 10
    /// degrees counts as facing. Vector3.Angle returns 0 for a zero vector, so standing on the
    /// target counts as facing.
    /// </summary>
    private bool isFacingTheEnemy()
    {
        Vector3 posDiff = motionTarget.position - lowerSpineRigidBody.position;
        posDiff = new Vector3(posDiff.x, 0f, posDiff.z);

        return Vector3.Angle(forwardDirection(), posDiff) < 10f;
    }

    protected override void processEscape()
    {
    }

    /// <summary>
    /// Waits until upright within 0.3, runs until within 4 units on the same floor, then walks
    /// until within 1 unit or 5 s, and returns to the default idle mode.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                // Adjust head.
                headAnimator.CrossFade("HeadIdle", 0.3f);
                jointStrengthControl.setArmsNormalStrength();
                runInit(0.5f, 2.5f);
                subState = 2;
            }
        }
        else if (subState == 2) {
            if (Util.getDistance2D(lowerSpineRigidBody.position, motionTarget.position) < 4f && sameFloor(motionTarget.position, 0f, 2.5f))
            {
                walkInit(0.5f, 1f);
                timeWalking = 0f;
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.position, motionTarget.position);

            timeWalking += Time.deltaTime;

            // && binds tighter than ||, so the 5 s timeout ends the walk even when the target is
            // on another floor.
            if (distance < 1f && sameFloor(motionTarget.position, 0f, 2.5f) || timeWalking > 5f)
            {
                // END
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Ends on reaching 1 unit on the same floor, or once 6 s in total have been spent within 5
    /// units, so lingering near the target cannot go on indefinitely.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
            {
                // Adjust head.
                headAnimator.CrossFade("HeadIdle", 0.3f);
                jointStrengthControl.setArmsNormalStrength();
                walkInit(0.5f, 1f);
                timeWalkingInVicinity = 0f;
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.position, motionTarget.position);

            if (distance < 1f && sameFloor(motionTarget.position, 0f, 2.5f))
            {
                // END
                subState = 1;
                mode = defaultIdleState;
            }
            else if (distance < 5f && sameFloor(motionTarget.position, 0f, 2.5f))
            {
                timeWalkingInVicinity += Time.deltaTime;
            }

            if (timeWalkingInVicinity > 6f)
            {
                // END
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Re-plays the clips only when the mode, a clip name or the leg speed differs, so calling it
    /// on every frame does not restart the cross-fade.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        if (activityMode != ActivityMode.IDLE || legsAnimation != "LegsIdle" || armsAnimation != "ArmsIdle" || legsAnimator.speed != 1f)
        {
            activityMode = ActivityMode.IDLE;
            legsAnimatorPlay("LegsIdle", 0.3f);
            armsAnimatorPlay("ArmsIdle", 0.3f);
            legsAnimator.speed = 1f;
            armsAnimator.speed = 1f;
        }
    }

    /// <summary>
    /// walkSpeed drives both animators, but the guard compares only the leg speed.
    /// </summary>
    private void walkInit(float crossPhade, float walkSpeed)
    {
        if (activityMode != ActivityMode.WALK || legsAnimation != "LegsWalk" || armsAnimation != "ArmsWalk" || legsAnimator.speed != walkSpeed)
        {
            activityMode = ActivityMode.WALK;
            legsAnimatorPlay("LegsWalk", crossPhade);
            armsAnimatorPlay("ArmsWalk", crossPhade);
            legsAnimator.speed = walkSpeed;
            armsAnimator.speed = walkSpeed;
        }
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        if (activityMode != ActivityMode.RUN || legsAnimation != "LegsRun" || armsAnimation != "ArmsRun" || legsAnimator.speed != runSpeed)
        {
            activityMode = ActivityMode.RUN;
            legsAnimatorPlay("LegsRun", crossPhade);
            armsAnimatorPlay("ArmsRun", crossPhade);
            legsAnimator.speed = runSpeed;
            armsAnimator.speed = runSpeed;
        }
    }

    /// <summary>
    /// Unlike runInit, the arms stay at speed 1 while the legs use runSpeed, and the guard checks
    /// the Run2 clips.
    /// </summary>
    private void runInit2(float crossPhade, float runSpeed)
    {
        if (activityMode != ActivityMode.RUN || legsAnimation != "LegsRun2" || armsAnimation != "ArmsRun2" || legsAnimator.speed != runSpeed)
        {
            activityMode = ActivityMode.RUN;
            legsAnimatorPlay("LegsRun2", crossPhade);
            armsAnimatorPlay("ArmsRun2", crossPhade);
            legsAnimator.speed = runSpeed;
            armsAnimator.speed = 1f;
        }
    }

    /// <summary>
    /// No guard: every call re-plays the curl clips, and the fight state calls it once as the roll
    /// begins.
    /// </summary>
    private void curlInit(float crossPhade)
    {
        activityMode = ActivityMode.ATTACK;
        legsAnimatorPlay("LegsCurl", crossPhade);
        armsAnimatorPlay("ArmsCurl", crossPhade);
        legsAnimator.speed = 1f;
        armsAnimator.speed = 1f;
    }

    /// <summary>
    /// The off-ground threshold scales with the creature: 6 units at scale 1, 12 at scale 2.
    /// </summary>
    protected override float heightConsideredOffGround()
    {
        return 6f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        aliveCount += 1;
    }


    public override void decreaseAliveCount()
    {
        aliveCount -= 1;
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
		return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 130f;
    }

    public override int getPrefabIndex()
    {
        return 85;
    }
}
