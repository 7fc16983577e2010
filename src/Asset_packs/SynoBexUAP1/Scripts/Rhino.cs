/*
 * Drives one rhino ragdoll as a physics-balanced, state-driven animal on top of the Dinosaur base
 * class. Each per-mode process method keeps the body upright through the base balancing helpers.
 * The AI state methods advance an integer subState to pick leg and head animations and to move
 * motionTarget. Entering and leaving a state always resets subState to 1, so the next state starts
 * from its own setup step. A static counter shared by every rhino adjusts the shared sound periods
 * in RhinoAudio whenever a rhino is counted in or out.
 */
using UmbraEvolution;
using UnityEngine;

public class Rhino : Dinosaur 
{
    public int prefabIndex;
    public float price;
    public Animator frontLegsAnimator;
    public Animator backLegsAnimator;

    public Transform torsoMid;
    public RhinoJointStrengthControl jointStrengthControl;

    public RhinoAudio rhinoAudio;

    public SteelRhinoSpike spikes;

    /// <summary>
    /// Static, so it counts every live rhino in the scene. It is kept in step only through
    /// increaseAliveCount and decreaseAliveCount.
    /// </summary>
    private static int rhinosAliveCount;

    /// <summary>
    /// Absolute deadline in Time.timeSinceLevelLoad seconds, not a countdown; it starts at 0, so
    /// the first head movement fires on the first idle or search frame.
    /// </summary>
    private float timeTillNextHeadMovement = 0.0f; 
    private float timeTillNextSearchMove = 0.0f;
    private float timeWalking = 0.0f;
    private float timeTillHeadAttackChange = 0.0f;

    public UnityEngine.AI.NavMeshAgent navMeshAgent;

    /// <summary>
    /// Seconds spent within 5 units of a forced walk target on the same floor; it lets that state
    /// give up if the target can't be reached exactly.
    /// </summary>
    private float timeWalkingInVicinity;
 
    protected override void extraStartProcessing()
    {
        // Unity's default angular velocity cap is 7 rad/s; raising it lets the back spine turn
        // faster under the balancing torques.
        backSpineRigidBody.maxAngularVelocity = 15;  
      
    }

    protected override void extraFixedUpdateProcessing()
    {

    }

    protected override void processIdling()
    {
        // Balancing runs only while both sideways and front directions count as stable.
        // checkBalance below runs every frame either way, so an unstable body still gets its
        // balance handled.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {

            balancing(1000, 1000, 7, 7);


        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 2500, 5);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {


            balancing(1000, 1000, 7, 7);
            direction(1000, 2);


        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 2500, 5);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {


            // Running uses stronger balance gains than idle and walk (1200 and 10 against 1000 and
            // 7).
            balancing(1200, 1200, 10, 10);

            // A stronger turning gain is used while the NavMeshAgent is enabled than without it.
            if(navMeshAgent.enabled)
            {
                direction(2000, 7);
            }
            else
            {
                direction(2000, 5);
            }
            applyRunForces(1000, 700, 6);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 2500, 5);
    }

    protected override void processAttacking()
    {

    }


    /// <summary>
    /// Each of walkInit, idleInit and runInit sets activityMode and crossfades both leg animators
    /// to the same clip, so front and back legs stay in step.
    /// </summary>
    private void walkInit(float crossPhade, float walkSpeed)
    {
        activityMode = ActivityMode.WALK;

        frontLegsAnimator.CrossFade("Walk", crossPhade);
        backLegsAnimator.CrossFade("Walk", crossPhade);

        frontLegsAnimator.speed = walkSpeed;
        backLegsAnimator.speed = walkSpeed;
    }

    private void idleInit(float crossPhade)
    {
        activityMode = ActivityMode.IDLE;

        frontLegsAnimator.CrossFade("Idle", crossPhade);

        backLegsAnimator.CrossFade("Idle", crossPhade);

        frontLegsAnimator.speed = 1f;
        backLegsAnimator.speed = 1f;
    }

    private void runInit(float crossPhade, float runSpeed)
    {

        activityMode = ActivityMode.RUN;

        frontLegsAnimator.CrossFade("Run", crossPhade);
        backLegsAnimator.CrossFade("Run", crossPhade);

        frontLegsAnimator.speed = runSpeed;
        backLegsAnimator.speed = runSpeed;
       

    }

    /// <summary>
    /// Substate 1 is a one-time setup that settles the legs to Idle and relaxes the head. Substate
    /// 2 then only does the periodic checks below.
    /// </summary>
    protected override void processIdleState()
    {

        switch (subState)
        {

            case 1:

                idleInit(0.5f); jointStrengthControl.restoreHeadStrength();
                subState = 2;

                break; 
        }

        // Checked after the switch and on every frame, so a visible enemy switches the rhino to
        // FIGHT with subState 1 and aims motionTarget at the nearest damage point.
        if(enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            subState = 1;
            mode = AIMode.FIGHT; 
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(3.0f, 6.0f);

            // The integer form of Random.Range excludes its upper bound, giving 0 to 4: one of
            // five head clips, each with a 1 in 5 chance, every 3 to 6 seconds.
            int rand = Random.Range(0, 5);

            if (rand == 0)
            {

                headAnimator.CrossFade("HeadLeft", 1);

            }
            else if (rand == 1)

            {

                headAnimator.CrossFade("HeadRight", 1);

            }
            else if (rand == 2)

            {

                headAnimator.CrossFade("Idle", 1);
            }
            else if (rand == 3)

            {

                headAnimator.CrossFade("HeadLeft2", 1);

            }
            else if (rand == 4)

            {

                headAnimator.CrossFade("HeadRight2", 1);

            }
        }

        rhinoAudio.processIdleSounds();

    }


    /// <summary>
    /// Substates cycle 1, then 4 (wait), then 2 (pick a point), then 3 (walk), then back to 4. The
    /// rhino wanders near its own position with a faster head animation until an enemy shows up.
    /// </summary>
    protected override void processEnemySearchState()
    {
        switch (subState)
        {
            case 1:           

                // The head animator speed is put back to 1 when an enemy is found below.
                headAnimator.speed = 1.5f;

                idleInit(0.5f);  jointStrengthControl.restoreHeadStrength();
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1.0f, 3.0f);
                subState = 4; 

                break;

            case 2:
                                    
                // The new target is offset from the back spine by 2 to 3.5 units along the body's
                // right axis and again along its forward axis, each with its y dropped and each
                // multiplied by Util.negOrPos(), so it stays on the body's horizontal plane.
                motionTarget.transform.position = backSpineRigidBody.transform.position +  new Vector3(backSpineRigidBody.transform.right.x,0,  backSpineRigidBody.transform.right.z) * Random.Range(2.0f, 3.5f) * Util.negOrPos() + new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * Random.Range(2.0f, 3.5f) * Util.negOrPos();
        

                walkInit(0.5f, 2.0f);
                timeWalking = 0.0f; 
                subState = 3; 

                break;

            case 3:

                float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

                timeWalking += Time.deltaTime; 

                // The walk ends when within 0.5 units or after 10 seconds, so an unreachable point
                // can't hold the rhino here.
                if (distance < 0.5f || timeWalking > 10.0f)
                {

                    idleInit(0.5f);
                    timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(2.0f, 5.0f);
                    subState = 4;
                }
                else if(distance < 1.5f)
                {
                    // Slows the legs on approach. At 1.4 units the speed is 1.9, at 0.6 it is 1.1,
                    // and at the 1.5 boundary it is 2.0, matching the walkInit speed, so there is
                    // no jump.
                    setLimbsSpeed(distance + 0.5f); 

                }

                break; 


            case 4: 


                if (Time.timeSinceLevelLoad > timeTillNextSearchMove)
                {

                    subState = 2; 

                }


                break; 




        }

      
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            headAnimator.speed = 1f; 
            subState = 1;
            mode = AIMode.FIGHT;
        }


        // Same head routine as in idle, but every 1 to 3 seconds, so the head looks around more
        // often while searching.
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1.0f, 3.0f);

            int rand = Random.Range(0, 5);

            if (rand == 0)
            {

                headAnimator.CrossFade("HeadLeft", 1);

            }
            else if (rand == 1)

            {

                headAnimator.CrossFade("HeadRight", 1);

            }
            else if (rand == 2)

            {

                headAnimator.CrossFade("Idle", 1);
            }
            else if (rand == 3)

            {

                headAnimator.CrossFade("HeadLeft2", 1);

            }
            else if (rand == 4)
            {

                headAnimator.CrossFade("HeadRight2", 1);

            }
        }

              
        rhinoAudio.processIdleSounds();
    }

   



    /// <summary>
    /// Substate 1 starts the run. Substate 2 chases the nearest damage point each frame until no
    /// enemy remains, then it returns to defaultIdleState.
    /// </summary>
    protected override void processFightState()
    {
        switch (subState)
        {

            case 1:

                timeTillHeadAttackChange = 0.0f;  

                runInit(0.5f, 2.5f);

                subState = 2;

                break;

            case 2:

                if (enemySearcher.getClosestEnemy() != null)
                {

                    motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

                    //Vector3.Distance doesnt work, since it considers y coordinates 
                    float distance = Util.getDistance2D(enemySearcher.transform.position, motionTarget.transform.position);

                    // Spikes are optional, hence the null check. spikeHit is called every frame
                    // while the target is within 5 units.
                    if(distance < 5.0f && spikes != null)
                    {

                        spikes.spikeHit(motionTarget.transform.position); 

                    }

                    // Within 2 units a head attack is picked every 2 to 4 seconds. Integer
                    // Random.Range(0, 3) gives 0, 1 or 2, so HeadAttack2 plays two times in three
                    // and HeadAttack one time in three.
                    if (distance < 2.0f)
                    {

                        if (Time.timeSinceLevelLoad > timeTillHeadAttackChange)
                        {

                            timeTillHeadAttackChange = Time.timeSinceLevelLoad + Random.Range(2.0f, 4.0f);

                            if (Random.Range(0, 3) > 0)
                            {

                                headAnimator.CrossFade("HeadAttack2", 0.5f);

                            }
                            else
                            {

                                headAnimator.CrossFade("HeadAttack", 0.5f);
                            }

                            // stiffenHeadStrength only takes effect from the normal head state; a
                            // broken head stays limp.
                            jointStrengthControl.stiffenHeadStrength(); 

                        }
                    }
                    else
                    {

                        // Clearing the deadline means the next time the target comes within 2
                        // units, an attack starts at once.
                        timeTillHeadAttackChange = 0.0f; 

                        if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                        {
                            headAnimator.Play("Idle");

                            jointStrengthControl.restoreHeadStrength();

                        }
                                                   

                        // Only the front legs animator is told to play Run here.
                        if (activityMode != ActivityMode.RUN)
                        {

                            frontLegsAnimator.Play("Run");
                            activityMode = ActivityMode.RUN;
                        }


                    }

                }
                else
                {

                    subState = 1;
                    mode = defaultIdleState;

                }
        
                break; 

        



        }

        rhinoAudio.processAttackSounds();

    }


    /// <summary>
    /// Runs until within 4 units on the same floor, then walks. It finishes within 0.5 units on the
    /// same floor, or after 5 seconds of walking.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {

        switch (subState)
        {

            case 1:

                headAnimator.CrossFade("Idle", 0.3f);

                runInit(0.5f, 2.5f);
                jointStrengthControl.restoreHeadStrength();


                subState = 2;

                break;


            case 2:

                if (Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 4 && sameFloor(motionTarget.transform.position))
                {

                    walkInit(0.5f, 2);
                    timeWalking = 0.0f;
                    subState = 3;
                    
                }

                break;

            case 3:

                float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);


                timeWalking += Time.deltaTime;

                if ((distance < 0.5f && sameFloor(motionTarget.transform.position)) || timeWalking > 5.0f)
                {

                    subState = 1;
                    mode = defaultIdleState;

                }


                break; 


        }




    }

    protected override void processForcedWalkToDestinationState()
    {
        switch (subState)
        {

            case 1:

                headAnimator.CrossFade("Idle", 0.3f);

                walkInit(0.5f, 2); jointStrengthControl.restoreHeadStrength();
                timeWalkingInVicinity = 0.0f; 

                subState = 2;

                break;


            case 2:

                float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

                // Arrival needs both the 2D distance and sameFloor, since getDistance2D ignores
                // height and a target on another floor could otherwise count as reached.
                if (distance < 0.5f && sameFloor(motionTarget.transform.position))
                {

                    subState = 1;
                    mode = defaultIdleState; 

                }
                else if(distance < 5.0f && sameFloor(motionTarget.transform.position))
                {

                    timeWalkingInVicinity += Time.deltaTime; 
                }

                // After 6 seconds spent near the target without arriving, the walk is given up and
                // the rhino returns to idle.
                if(timeWalkingInVicinity > 6.0f)
                {
                    subState = 1;
                    mode = defaultIdleState; 
                }


                break;


        }


    }

    private void setLimbsSpeed(float speed)
    {

        frontLegsAnimator.speed = speed;
        backLegsAnimator.speed = speed;

    }


    public override Vector3 getHeightReferencePos()
    {

        return backSpineRigidBody.transform.position;
    }

    /// <summary>
    /// Scales with the prop scale: at scale 2 the back spine must be 7 units up to count as off the
    /// ground.
    /// </summary>
    protected override float heightConsideredOffGround()
    {
        return 3.5f * getPropsOverride().getScale();
    }

    /// <summary>
    /// The limp drive from breakLimbsTemporarily leaves the state fields untouched, so a later
    /// restoreLimbsStrength can bring back the pre-fall drives. maxFallSpeed is reset for this
    /// fall.
    /// </summary>
    protected override void offTheGroundExtraProcessing()
    {
        jointStrengthControl.breakLimbsTemporarily(); 
        maxFallSpeed = 0;

    }

    /// <summary>
    /// Keeps the peak back spine speed over the whole fall, not the speed at impact.
    /// </summary>
    protected override void processingFallingExtraProcessing()
    {

        if (backSpineRigidBody.velocity.magnitude > maxFallSpeed)
        {
            maxFallSpeed = backSpineRigidBody.velocity.magnitude;
        }

    }

    protected override void hitTheGroundExtraProcessing()
    {
        // Damage grows with the square of the peak fall speed as a share of initial health: a
        // speed of 5 gives 25/100 = 0.25 of it, and a speed of 10 gives the full initial health.
        damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 100 * damageProcessorScript.getDefaultInitHealth());

    }


    public override float forcedMoveFinalDestinationSeparation()
    {

        return 2.0f;
    }

 

    /// <summary>
    /// Both counter methods pass the new total straight to RhinoAudio, so all rhinos' sound periods
    /// change together.
    /// </summary>
    public override void increaseAliveCount()
    {
        rhinosAliveCount++;

        RhinoAudio.updatePeriodTimes(rhinosAliveCount);
    }

    public override void decreaseAliveCount()
    {
        rhinosAliveCount--;
        RhinoAudio.updatePeriodTimes(rhinosAliveCount);
    }



    public override float getPrice()
    {
        return price;
    }

    public override int getPrefabIndex()
    {
        return prefabIndex;
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {

        return jointStrengthControl;
    }

}
