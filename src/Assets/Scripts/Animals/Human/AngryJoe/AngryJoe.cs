/*
 * Drives a physics-balanced bat-wielding human through per-mode state machines, each stepped by
 * the inherited subState counter, which the code here sets back to 1 on every mode change it
 * makes. The process*State methods choose a motion target and call idleInit, walkInit or runInit
 * to switch leg and arm clips. The processIdling, processWalking and processRunning hooks apply
 * balancing and movement forces. Idle and search hand over to FIGHT as soon as enemySearcher
 * reports an enemy, and fighting and forced moves fall back to defaultIdleState. A static count of
 * living instances is passed to AngryJoeAudio to spread out sound periods.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class AngryJoe : Humans
{
    public AngryJoeJointStrengthControl jointStrengthControl;
    public AngryJoeAudio audioControl;
    public GameObject baseballBatSound;
    public Rigidbody upperArmRRigidBody;
    public Rigidbody lowerArmRRigidBody;
    /// <summary>
    /// Shared by all instances; increaseAliveCount and decreaseAliveCount change it and forward the
    /// new total to AngryJoeAudio.updatePeriodTimes.
    /// </summary>
    private static int aliveCount;
    
    /// <summary>
    /// These two hold absolute Time.timeSinceLevelLoad moments, not durations; each is compared
    /// with the current time to fire the next random head turn or search walk.
    /// </summary>
    private float timeTillNextHeadMovement;
    private float timeTillNextSearchMove;
    /// <summary>
    /// Seconds spent in the current walk leg, summed from Time.deltaTime; it caps a search walk at
    /// 10 s and a forced-run approach at 5 s.
    /// </summary>
    private float timeWalking;

    protected override void extraStartProcessing()
    {
        // Raises the per-body cap on angular speed, in radians per second, so the spine and bat
        // arm can swing fast; the lower spine gets half the limit of the others.
        upperSpineRigidBody.maxAngularVelocity = 50;
        lowerSpineRigidBody.maxAngularVelocity = 25;
        upperArmRRigidBody.maxAngularVelocity = 50;
        lowerArmRRigidBody.maxAngularVelocity = 50;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balancing forces are applied only while both tilt checks pass with 0.3 tolerance, but
        // checkBalance runs on every step.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(60, 60, 10, 10);
        }
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 30);
    }
    
    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(80, 80, 10, 10);
            direction(20, 5);
        }
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 30);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
        {
            balancing(80, 80, 10, 10);
            direction(20, 5);
            applyRunForces(15, 50, 4);
        }
        checkBalance(0.3f, 0.3f, 0.2f, 0.2f, 100, 5, 30);
    }

    protected override void processAttacking()
    {
        
    }
    
    protected override void processIdleState()
    {
        // subState 1 runs once to set the idle pose, normal joint strength and a silent bat;
        // subState 2 only waits for an enemy or a head turn.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setJointNormalStrength();
            baseballBatSound.SetActive(false);

            subState = 2;
        }

        // Runs after the subState step, so when an enemy appears the target moves onto its closest
        // damage point and FIGHT begins at subState 1 on the next call.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            this.mode = AIMode.FIGHT;
        }
        
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // Reschedules 2–3 s ahead; the int overload of Random.Range excludes its upper bound,
            // so randomNum is 0 to 4 and each of the five head clips is equally likely.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);
            int randomNum = Random.Range(0, 5);
            if (randomNum == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            } else if (randomNum == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (randomNum == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (randomNum == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (randomNum == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processEnemySearchState()
    {
        // The cycle runs 1 (setup) to 4 (wait 0.5–3 s) to 2 (pick a point) to 3 (walk), then back
        // to 4 with a 2–4 s wait.
        if (subState == 1)
        {
            idleInit(0.5f);
            jointStrengthControl.setJointNormalStrength();
            baseballBatSound.SetActive(false);

            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(0.5f, 3f);
            subState = 4;
        } else if (subState == 2)
        {
            // Adds the lower spine's right and forward axes, flattened onto the ground plane, each
            // scaled by a 3.5–5 draw and by Util.negOrPos(). With right (1,0,0), forward (0,0,1)
            // and draws of 4 and 3.5, the axes contribute 4 and 3.5 units before that factor. The
            // flattened axes are not normalized, so a tilted spine gives a shorter offset.
            motionTarget.transform.position = lowerSpineRigidBody.transform.position +
                                              new Vector3(lowerSpineRigidBody.transform.right.x, 0,
                                                  lowerSpineRigidBody.transform.right.z) * Random.Range(3.5f, 5f) * Util.negOrPos() +
                                              new Vector3(lowerSpineRigidBody.transform.forward.x, 0,
                                                  lowerSpineRigidBody.transform.forward.z) * Random.Range(3.5f, 5f) * Util.negOrPos();
            
            walkInit(0.5f, 1.5f);
            timeWalking = 0;
            subState = 3;
        } else if (subState == 3)
        {
            // This local hides the distanceToTarget field used by the fight state. The leg ends
            // within 0.5 units or after 10 s of walking, whichever comes first.
            float distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;
            
            if (distanceToTarget < 0.5f || timeWalking > 10)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
                subState = 4;
            }
        } else if (subState == 4)
        {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
            {
                subState = 2;
            }
        }
        
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            this.mode = AIMode.FIGHT;
        }
        
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 3f);
            int randomNum = Random.Range(0, 5);
            if (randomNum == 0)
            {
                headAnimator.CrossFade("HeadLeft", 0.4f);
            } else if (randomNum == 1)
            {
                headAnimator.CrossFade("HeadRight", 0.4f);
            }
            else if (randomNum == 2)
            {
                headAnimator.CrossFade("HeadIdle", 0.4f);
            }
            else if (randomNum == 3)
            {
                headAnimator.CrossFade("HeadLeft2", 0.4f);
            }
            else if (randomNum == 4)
            {
                headAnimator.CrossFade("HeadRight2", 0.4f);
            }
        }
    }

    protected override void processFightState()
    {
        // With an enemy present, every call retargets its closest damage point and requests attack
        // strength, which setJointAttackStrength applies only once; without one, the mode drops to
        // defaultIdleState.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            jointStrengthControl.setJointAttackStrength();
            if (subState == 1)
            {
                baseballBatSound.SetActive(false);
                // The charge starts only once the body is stable within the tighter 0.2 tolerance;
                // until then subState stays 1.
                if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
                {
                    runInit(0.5f, 3.5f);
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    // Follows runInit, which crossfades the arms to ArmsIdle, so the stance clip
                    // is the last arms request.
                    armsAnimator.CrossFade("ArmsAttackStance", 0.3f);
                    subState = 2;
                }

            }
            else if (subState == 2)
            {
                distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position,
                    motionTarget.transform.position);
                baseballBatSound.SetActive(false);
                // The swinging walk starts under 2 units but ends only beyond 3 units (checked in
                // subState 3), so a target at 2.5 units keeps whichever sub-state is active
                // instead of flipping every frame.
                if (distanceToTarget < 2 && sameFloor(motionTarget.transform.position, 1.5f, 1.5f))
                {
                    walkInit(0.5f, 1);
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    armsAnimator.CrossFade("ArmsAttack", 0.3f);
                    subState = 3;
                }
            }
            else if (subState == 3)
            {
                distanceToTarget = Util.getDistance2D(lowerSpineRigidBody.transform.position,
                    motionTarget.transform.position);
                if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.3f))
                {
                    balancing(50, 50, 10, 10);
                }
                
                // normalizedTime % 1 is the position within the current loop of the arm clip; the
                // bat sound object is active only from 40% to 70% of each loop. For example,
                // normalizedTime 3.55 gives 0.55, which is inside the window.
                if (armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 > 0.4f && armsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 < 0.7f)
                {
                    baseballBatSound.SetActive(true);
                }
                else
                {
                    baseballBatSound.SetActive(false);
                }

                if (distanceToTarget > 3 || !sameFloor(motionTarget.transform.position, 1.5f, 1.5f))
                {
                    runInit(0.5f, 3.5f);
                    headAnimator.CrossFade("HeadIdle", 0.3f);
                    armsAnimator.CrossFade("ArmsAttackStance", 0.3f);
                    subState = 2;
                }
            }
            
            audioControl.processAttackSounds();
        }
        else
        {
            subState = 1;
            this.mode = defaultIdleState;
        }
    }

    protected override void processEscape()
    {
        
    }

    /// <summary>
    /// Waits for stability within 0.2, runs at speed 3.5, slows to a 1.5 walk within 2 units on the
    /// same floor, then stops at 0.5 units or after 5 s of walking. The motion target is not
    /// changed here.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                baseballBatSound.SetActive(false);
                jointStrengthControl.setJointNormalStrength();
                runInit(0.5f, 3.5f);
                
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            if (distance < 2f && sameFloor(motionTarget.transform.position, 0, 2))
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
            
            if ((distance < 0.5f && sameFloor(motionTarget.transform.position, 0, 2)) || timeWalking > 5f)
            {
                subState = 1;
                this.mode = defaultIdleState;
            }
        }
    }

    private float distanceToTarget;
    /// <summary>
    /// Grows only while the body is within 5 units and on the same floor, so a walk far from the
    /// target never times out.
    /// </summary>
    private float timeWalkingInVicinity;
    protected override void processForcedWalkToDestinationState()
    {
        if (subState == 1)
        {
            if (isSidewaysDirectionStable(0.2f) && isFrontDirectionStable(0.2f))
            {
                headAnimator.CrossFade("HeadIdle", 0.3f);
                baseballBatSound.SetActive(false);
                jointStrengthControl.setJointNormalStrength();
                walkInit(0.5f, 1.5f);
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        }
        else if (subState == 2)
        {
            float distance = Util.getDistance2D(lowerSpineRigidBody.transform.position, motionTarget.transform.position);
            // Arrival is checked before the vicinity timer; after 6 s near the target without
            // arriving, the walk is abandoned to defaultIdleState.
            if (distance < 0.5f && sameFloor(motionTarget.transform.position, 0, 2))
            {
                subState = 1;
                this.mode = defaultIdleState;
            }
            else if (distance < 5f && sameFloor(motionTarget.transform.position, 0, 2))
            {
                timeWalkingInVicinity += Time.deltaTime;
            }
            
            
            if (timeWalkingInVicinity > 6f)
            {
                subState = 1;
                this.mode = defaultIdleState;
            }
        }
    }
    
    

    /// <summary>
    /// idleInit, walkInit and runInit each set activityMode, crossfade the legs to their clip and
    /// the arms to ArmsIdle, and set both animators' playback speed, so walkSpeed 1.5 plays the
    /// clips 1.5 times faster.
    /// </summary>
    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;
        legsAnimator.CrossFade("LegsIdle", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        
        
        legsAnimator.speed = 1;
        armsAnimator.speed = 1;
    }
    
    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;
        legsAnimator.CrossFade("LegsWalk", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        
        legsAnimator.speed = walkSpeed;
        armsAnimator.speed = walkSpeed;
    }

    private void runInit(float crossPhade, float runSpeed)
    {
        activityMode = ActivityMode.RUN;
        legsAnimator.CrossFade("LegsRun", crossPhade);
        armsAnimator.CrossFade("ArmsIdle", crossPhade);
        
        legsAnimator.speed = runSpeed;
        armsAnimator.speed = runSpeed;
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the prop scale; a scale of 1.5 gives 3.
        return 2 * getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed)
    {
        legsAnimator.speed = speed;
        armsAnimator.speed = speed;
    }

    public override void increaseAliveCount()
    {
        aliveCount++;
        AngryJoeAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
        AngryJoeAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 8;
    }

    public override int getPrefabIndex()
    {
        return 27;
    }
}
