/*
 * Drives a physics-balanced Carnotaurus through AI state machines: mode and subState pick the
 * per-frame behaviour in the idle, search, fight and forced-move states. A second machine,
 * activityMode plus motionState, picks leg animations for idle, walk, walk-backwards and run. The
 * walking and running handlers apply balancing, steering and run forces only while the body is
 * stable in both axes. In a fight, bites pull the head rigidbody toward the target. Once the
 * jawBite hook pierces prey, the prey's mass and initial health choose a shake, slam or twist
 * sequence, timed by the head animation's normalizedTime. An FPS bite path reuses the slam phases
 * on player request, and a static alive count rescales CarnotaurusAudio's sound periods.
 */
using UnityEngine;

public class Carnotaurus : Dinosaur
{
    public int prefabIndex;

    // attackVars
    public Transform headPullPos;
    public Transform headRefPos;

    // fighting outside
    private float timeTillNextHeadMovement;

    // robust leg balancing
    public Rigidbody leftFootRigidBody;
    public Rigidbody rightFootRigidBody;

    // Sound stuff
    public AudioClip slamSound;
    public CarnotaurusAudio dinoAudio;

    // Dynamic offense strength
    public CarnotaurusJointStrengthControl jointStrengthControl;

    // Survey/Search
    private static int aliveCount = 0;
    /// <summary>
    /// Level time at which search subState 4 stops waiting and picks a new wander point.
    /// </summary>
    private float timeTillNextSearchMove;

    // Attack timin
    private float timeWalking;
    /// <summary>
    /// In fight subState 5, a countdown that starts at a random value between 1.5 and 2.25.
    /// </summary>
    private float timeInState;

    // Attack data
    private float distanceToTarget;

    // Attack
    private int attackState;
    /// <summary>
    /// Slams left in a slam series; each finished down phase decrements it, and the hold ends once
    /// it reaches 0.
    /// </summary>
    private int numberOfSlams;
    /// <summary>
    /// Yaw torque for the twist attack, +70000 or -70000 depending on which side of the body the
    /// prey lies.
    /// </summary>
    private float twistForce;
    /// <summary>
    /// slowedCount and lastHeadHeight are used only by processSlamSound to time the slam sound
    /// during a down phase.
    /// </summary>
    private int slowedCount;
    private float lastHeadHeight;

    // Seek enemy to kill
    private float timeTillNextAttack;

    // This will be common too
    private int motionState = 1;

    // Dinosaur specific attacking mechanics
    public ClawHook jawBite;
    /// <summary>
    /// End of the 0.6 s window after a bite starts, during which attack() pulls the head toward the
    /// target.
    /// </summary>
    private float timeToBiteUntil;
    /// <summary>
    /// Seconds accumulated within 6 units of a forced-walk target; it counts only while inside that
    /// radius.
    /// </summary>
    private float timeWalkingInVicinity;



    /// <summary>
    /// Raises the spine rigidbodies' angular velocity cap to 45 rad/s, above Unity's default, so
    /// the strong balancing torques can turn them faster.
    /// </summary>
    protected override void extraStartProcessing()
    {
        backSpineRigidBody.maxAngularVelocity = 45;
        frontSpineRigidBody.maxAngularVelocity = 45;
    }

    protected override void extraFixedUpdateProcessing()
    {
        
    }

    /// <summary>
    /// Balancing forces are applied only while both tilt checks pass; checkBalance is called every
    /// frame whether or not they pass.
    /// </summary>
    protected override void processIdling()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(10000, 4000, 10, 5);             
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.3f, 8000, 5);
    }

    /// <summary>
    /// Same shape as idling but also steers toward the motion target and applies run forces, with
    /// lower force values than processRunning.
    /// </summary>
    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {            
            balancing(10000, 8000, 10, 7);
            direction(7000, 1.5f);
            applyRunForces(500, 800, 1);
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.3f, 8000, 5);
    }

    /// <summary>
    /// Running uses larger balancing, steering (12000) and run (1000/1400) forces than walking.
    /// </summary>
    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {            
            balancing(15000, 8000, 10, 10);
            direction(12000, 3);
            applyRunForces(1000, 1400, 5);            
        }

        checkBalance(0.3f, 0.5f, 0.2f, 0.3f, 8000, 5);
    }

    protected override void processAttacking()
    {
        
    }

    /// <summary>
    /// SubState 1 sets idle legs and normal head strength once, then moves to 2. Seeing an enemy
    /// switches mode to FIGHT and resets subState to 1, so the fight state starts at its own setup
    /// step.
    /// </summary>
    protected override void processIdleState()
    {
        if (subState == 1)
        {         
            idleInit(0.3f);

            jointStrengthControl.setHeadNormalStrength();

            subState = 2;
        }

        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            // Integer Random.Range excludes its upper bound, so move is 0 to 4 and each of the
            // five head animations is equally likely.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(3.0f, 4.5f);
            int move = Random.Range(0, 5);
            if (move == 0)
                headAnimator.CrossFade("HeadLeft", 0.3f);
            else if (move == 1)
                headAnimator.CrossFade("HeadRight", 0.3f);
            else if (move == 2)
                headAnimator.CrossFade("HeadIdle", 0.3f);
            else if (move == 3)
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            else if (move == 4)
                headAnimator.CrossFade("HeadRight2", 0.3f);
        }
    }

    /// <summary>
    /// Wander loop: subState 1 sets idle and waits 1–3 s in subState 4, then 2 picks a point, 3
    /// walks to it, and 4 waits 6–11 s before picking again.
    /// </summary>
    protected override void processEnemySearchState()
    {
        if (subState == 1)
        {
            idleInit(0.5f);
                        
            jointStrengthControl.setHeadNormalStrength();

            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1.0f, 3.0f);

            subState = 4;
        }
        else if (subState == 2)
        {                                   
            // The point lies 5–8 units along the body's flattened right axis and 5–8 along its
            // flattened forward axis, each with a random sign. For a level body facing +z, draws
            // of +6 and -7 give an offset of (6, 0, -7).
            motionTarget.transform.position = backSpineRigidBody.transform.position +                 
                new Vector3(backSpineRigidBody.transform.right.x, 0, backSpineRigidBody.transform.right.z) * Random.Range(5.0f, 8.0f) * Util.negOrPos() +
                new Vector3(backSpineRigidBody.transform.forward.x, 0, backSpineRigidBody.transform.forward.z) * Random.Range(5.0f, 8.0f) * Util.negOrPos();

            walkInit(0.5f, 1);

            timeWalking = 0;

            subState = 3;
        }
        else if (subState == 3)
        {
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            timeWalking += Time.deltaTime;

            // Either reaching within 1 unit or walking for 10 s ends the walk, so an unreachable
            // point cannot hold the search forever.
            if (distance < 1 || timeWalking > 10)
            {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(6.0f, 11.0f);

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

        // This runs after the substate handling, so seeing an enemy overrides whatever the wander
        // step just set.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        // Same random head glances as idling, but more often (every 2–4 s).
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement)
        {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2.0f, 4.0f);
            int move = Random.Range(0, 5);
            if (move == 0)
                headAnimator.CrossFade("HeadLeft", 0.3f);
            else if (move == 1)
                headAnimator.CrossFade("HeadRight", 0.3f);
            else if (move == 2)
                headAnimator.CrossFade("HeadIdle", 0.3f);
            else if (move == 3)
                headAnimator.CrossFade("HeadLeft2", 0.3f);
            else if (move == 4)
                headAnimator.CrossFade("HeadRight2", 0.3f);
        }
    }

    /// <summary>
    /// Each frame it retargets to the closest enemy's damage point and measures the horizontal
    /// distance to it. When no enemy is found, distanceToTarget keeps its last value.
    /// </summary>
    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;

            distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
        }
        else
        {   
            // Substates 3 and 4 keep running without an enemy so a slam already under way can
            // finish; any other substate returns to the default idle mode.
            if (subState != 3 && subState != 4)
            {   
                subState = 1;
                mode = defaultIdleState;
            }
        }

        // Losing balance on either axis releases any held prey.
        if (!isSidewaysDirectionStable(0.3f) || !isFrontDirectionStable(0.5f))
        {
            if (jawBite.isPiercing())
            {
                jawBite.stopPiercing();
            }
            
        }

        if (subState == 1)
        {   
            headAnimator.CrossFade("HeadIdle", 0.5f);

            subState = 2;
        }
        else if (subState == 2)
        {
            setMotion();

            jointStrengthControl.setHeadNormalStrength();

            // A bite starts within 4.5 units and the head pull within 10, so under 4.5 both apply
            // in the same frame.
            if (distanceToTarget < 4.5f)
            {
                attack();
            }
            if (distanceToTarget < 10.0f)
            {
                // Pulls the head with a force of 500 along the direction from headRefPos to the
                // target, applied at headPullPos.
                headRigidBody.AddForceAtPosition(Vector3.Normalize(motionTarget.transform.position - headRefPos.position) * 500, headPullPos.position);
            }


            if (jawBite.isPiercing())
            {
                // Heavy or tough prey (mass over 150 or initial health over 800) goes to the twist
                // in subState 5, mid-size prey (over 50) to the single heavy slam in subState 4,
                // and the rest to subState 3. For example, mass 100 with health 500 gives subState
                // 4, and mass 30 with health 900 gives subState 5.
                if(jawBite.getPiercedAnimalMass() > 150 || jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth() > 800)
                {
                    backLegAnimatorPlay("LegsCrouch", 0.2f);
                    headAnimator.CrossFade("HeadShake2", 0.2f);
                    attackState = 1;
                    subState = 5;
                    
                }
                else if(jawBite.getPiercedAnimalMass() > 50)
                {                                        
                    attackState = 1;
                    subState = 4; 
                }
                else
                {
                    backLegAnimatorPlay("LegsCrouch", 0.2f);

                    // Small prey gets a shake-and-hold 30% of the time. Otherwise it gets a slam
                    // series of 1–4 slams, since the integer Random.Range(1, 5) yields 1 to 4.
                    if (Random.Range(0.0f, 1.0f) < 0.3f)
                    {
                        headAnimator.CrossFade("HeadShake", 0.2f);
                        attackState = 1;
                    }
                    else
                    {
                       
                        headAnimator.CrossFade("HeadSlamSmallAnimUp", 0.2f);

                        numberOfSlams = Random.Range(1, 5);
                        attackState = 2;
                        
                    }
                    subState = 3;
                }
            }
        }            
        else if (subState == 3)
        {
            jointStrengthControl.setHeadAttackStrength();

            if (attackState == 1)
            {
                
                // Shake hold: it lasts until the hook lets go or the prey dies.
                if (!jawBite.isPiercing() || !jawBite.getPiercedAnimalScript().isAlive())
                {   
                    jawBite.stopPiercing();
                    
                    subState = 1;
                }
            }
            else
                if (attackState == 2)
                {
                    // Lift force grows with prey mass (mass × 10 + 1000, so mass 40 gives 1400
                    // up), while each foot is pushed down with 500.
                    headRigidBody.AddForceAtPosition(Vector3.up * (jawBite.getPiercedAnimalMass() * 10 + 1000), headPullPos.position);

                    leftFootRigidBody.AddForce(Vector3.up * -500);
                    rightFootRigidBody.AddForce(Vector3.up * -500);

                    // When the up animation is 99% done it switches to the down animation;
                    // resetting slowedCount re-arms the slam sound for this down phase.
                    if (headAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                    {
                        headAnimator.Play("HeadSlamSmallAnimDown");

                        slowedCount = 0;
                        attackState = 3;
                    }

                    // The end check is made only in the lift phase. With numberOfSlams 2 it runs
                    // up, down (300 damage, 1 left), up, down (300 damage, 0 left), and ends on
                    // the next lift frame, for 600 damage in total.
                    if (!jawBite.isPiercing() || numberOfSlams == 0)
                    {
                        
                        jawBite.stopPiercing();
                        subState = 1;
                    }
                    else if(!jawBite.getPiercedAnimalScript().isAlive())
                    {
                        // While held, a dead prey's rigidbody mass is set to 10 every frame.
                        jawBite.getPiercedRigidBody().mass = 10;
                    }
                }
                else
                    if(attackState == 3)
                    {
                        // The downward slam force is prey mass × 10 + 6000.
                        headRigidBody.AddForceAtPosition(Vector3.up * -(jawBite.getPiercedAnimalMass() * 10 + 6000), headPullPos.position);
                        
                        leftFootRigidBody.AddForce(Vector3.up * -500);
                        rightFootRigidBody.AddForce(Vector3.up * -500);

                        processSlamSound();

                        if (headAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                        {
                            // Each completed down phase deals 300 damage, passing a random integer
                            // from 1 to 9999 as the second argument, then starts the next lift.
                            jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(300, Random.Range(1, 10000), this);

                            headAnimator.Play("HeadSlamSmallAnimUp");

                            numberOfSlams--;
                            attackState = 2;
                        }

                        if(!jawBite.isPiercing())
                        {
                            subState = 1;
                        }
                        else if(!jawBite.getPiercedAnimalScript().isAlive())
                        {
                            jawBite.getPiercedRigidBody().mass = 10;
                        }
                    }                
         }
        else
            if (subState == 4)
            {
                // Single heavy slam: legs stand for a slow lift, then crouch for one slam that
                // deals 700 damage and releases the prey.
                jointStrengthControl.setHeadAttackStrength();

                if (attackState == 1)
                {                    
                    backLegAnimatorPlay("LegsIdle", 0.2f);

                    headAnimator.CrossFade("HeadSlamSmallAnimUpSlow", 0.2f);
                    attackState = 2;
                }
                else if(attackState == 2)
                {
                    headRigidBody.AddForceAtPosition(Vector3.up * (jawBite.getPiercedAnimalMass() * 10 + 2000), headPullPos.position);
                        

                    leftFootRigidBody.AddForce(Vector3.up * -500);
                    rightFootRigidBody.AddForce(Vector3.up * -500);

                    if (headAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                    {
                        backLegAnimatorPlay("LegsCrouch", 0.2f);
                        headAnimator.Play("HeadSlamSmallAnimDown");

                        slowedCount = 0;
                        attackState = 3;
                    }
                }
                else if (attackState == 3)
                {
                    // The downward force is prey mass × 10 + 15000, so mass 100 gives 16000.
                    headRigidBody.AddForceAtPosition(Vector3.up * -(jawBite.getPiercedAnimalMass() * 10 + 15000), headPullPos.position);

                    leftFootRigidBody.AddForce(Vector3.up * -500);
                    rightFootRigidBody.AddForce(Vector3.up * -500);

                    processSlamSound();

                    if (headAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                    {
                        jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(700, Random.Range(1, 10000), this);
                        jawBite.stopPiercing();
                        subState = 1;
                    }                  
                    
                }
            }
        else
            if (subState == 5)
            {
                if (attackState == 1)
                {
                    // The prey's body midpoint, taken in the back spine's local space, has x < 0
                    // when it lies on the negative local-x side; the sign of the torque is chosen
                    // from that.
                    if (backSpineRigidBody.transform.InverseTransformPoint(jawBite.getPiercedAnimalScript().animalInfo.getBodyMidPointObjectSafe().transform.position).x < 0)
                    {
                        twistForce = 70000;                        
                    }
                    else
                    {
                        twistForce = -70000;
                    }

                    // Torque is applied only while the countdown is between 1.2 and 1.5, a 0.3 s
                    // burst. Starting from 2.0, it twists from 0.5 s to 0.8 s in, then reaches 0
                    // at 2.0 s, re-picks the side and repeats.
                    timeInState = Random.Range(1.5f, 2.25f);

                    attackState = 2;
                }
                else
                    if (attackState == 2)
                    {
                        if (timeInState > 1.2f && timeInState < 1.5f)
                        {
                            backSpineRigidBody.AddTorque(new Vector3(0, twistForce, 0));
                        }

                        timeInState -= Time.deltaTime;
                        if (timeInState < 0)
                        {
                            attackState = 1;
                        }
                    }

                // The twist loop ends only when the hook releases or the prey dies.
                if (!jawBite.isPiercing() || !jawBite.getPiercedAnimalScript().isAlive())
                {
                    jawBite.stopPiercing();
                    
                    subState = 1;
                }
            }

        // Called every fight frame, whatever the substate.
        dinoAudio.processAttackSounds();
    }

    /// <summary>
    /// During a down phase it counts frames past 40% of the animation where headPullPos dropped
    /// less than 0.1 since the previous frame. The second such frame queues the slam sound once.
    /// For example, heights 2.0 then 1.95 count, because 1.95 &gt; 1.9. The last height is stored
    /// every call.
    /// </summary>
    private void processSlamSound()
    {
        if (slowedCount < 2)
        {
            if (headAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.4f && headPullPos.position.y > lastHeadHeight - 0.1f)
                slowedCount++;

            if (slowedCount == 2)
            {
                AudioManager.addAudioJob(new AudioJob(slamSound, headRigidBody.position, 1, 0.7f));
            }
        }

        lastHeadHeight = headPullPos.position.y;
    }

    // 2 methods below should be implemented in specific dinosaurs individually
    private void attack()
    {
        // A new random bite animation (one of three) starts every 0.8–1.0 s. The head is pulled
        // toward getTargetPoint with a force of 2500 for 0.6 s after each start, including on
        // frames where no new bite is rolled.
        if (Time.timeSinceLevelLoad > timeTillNextAttack)
        {
            timeTillNextAttack = Time.timeSinceLevelLoad + Random.Range(0.8f, 1.0f);

            int move = UnityEngine.Random.Range(0, 3);
            if (move == 0)
                headAnimator.Play("HeadBite1");
            else if (move == 1)
                headAnimator.Play("HeadBite2");
            else if (move == 2)
                headAnimator.Play("HeadBite3");

            timeToBiteUntil = Time.timeSinceLevelLoad + 0.6f;
        }
        
        if (timeToBiteUntil > Time.timeSinceLevelLoad)
        {
            headRigidBody.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - headRefPos.position) * 2500, headPullPos.position);
        }
    }
    
    /// <summary>
    /// Enemies heavier than 200 are aimed at through their damage point (the motion target),
    /// lighter ones through their body midpoint. It reads getClosestEnemy() without a null check,
    /// so a closest enemy must exist when it is called.
    /// </summary>
    private Vector3 getTargetPoint()
    {
        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200)
        {
            return motionTarget.transform.position;
        }
        else
        {
            return enemySearcher.getClosestEnemyMidPointPosition();
        }
    }

    /// <summary>
    /// Distance bands have gaps to avoid flicker: run switches to walk under 6 (same floor, enemy
    /// not fleeing) and back to run over 6.5 or off-floor. Walk switches to backing away under 2
    /// and back to walk over 3. The init calls run every frame but re-play legs only when something
    /// changed.
    /// </summary>
    private void setMotion()
    {   
        if (motionState == 1)
        {
            runInit(0.4f, 1.9f);  

            if (distanceToTarget < 6.0f && sameFloor(motionTarget.transform.position, 1, 4) && !isEnemyRunningAway())
            {
                motionState = 2;
            }                
        }
        else
            if (motionState == 2)
            {
                walkInit(0.4f, 1.2f);
                
                if (distanceToTarget > 6.5f || !sameFloor(motionTarget.transform.position, 1, 4))
                {   
                    motionState = 1;
                }
                else
                    if (distanceToTarget < 2.0f && sameFloor(motionTarget.transform.position, 1, 4))
                    {
                        motionState = 3;
                    }
            }
        else
            if (motionState == 3)
            {
                walkBackwardsInit(0.4f, 1.2f);
                
                if (distanceToTarget > 3.0f || !sameFloor(motionTarget.transform.position, 1, 4))
                {
                    motionState = 2;
                }
            }
    }

    /// <summary>
    /// An enemy counts as running away when its forward direction is within 90° of this dinosaur's
    /// forward direction. With no enemy it returns false.
    /// </summary>
    private bool isEnemyRunningAway()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            return Vector3.Angle(enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection(), forwardDirection()) < 90;
        }    
        
        return false;
    }

    /// <summary>
    /// Runs until within 5 units on the same floor, then walks. It finishes within 1 unit on the
    /// same floor, or after 5 s of walking.
    /// </summary>
    protected override void processForcedRunToDestinationState()
    {        
        if (subState == 1)
        {   
            headAnimator.CrossFade("HeadIdle", 0.3f);

            jointStrengthControl.setHeadNormalStrength();

            runInit(0.5f, 1.9f);
            
            subState = 2;
        }
        else
            if (subState == 2)
            {
                if(Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position) < 5 && sameFloor(motionTarget.transform.position, -1, 4))
                {
                    walkInit(0.5f, 1);

                    timeWalking = 0;

                    subState = 3;
                }
            }
        else
            if(subState == 3)
            {
                float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

                timeWalking += Time.deltaTime;

                // && binds tighter than ||, so this reads (distance < 1 && same floor) ||
                // timeWalking > 5.
                if (distance < 1 && sameFloor(motionTarget.transform.position, -1, 4) || timeWalking > 5)
                {   
                    subState = 1;
                    mode = defaultIdleState;
                }
            }
    }

    /// <summary>
    /// Finishes on arrival within 1 unit on the same floor, or after 6 s spent within 6 units, so
    /// circling close to a blocked target still ends the move.
    /// </summary>
    protected override void processForcedWalkToDestinationState()
    {        
        if (subState == 1)
        {   
            headAnimator.CrossFade("HeadIdle", 0.3f);

            jointStrengthControl.setHeadNormalStrength();
            
            walkInit(0.5f, 1);

            timeWalkingInVicinity = 0;
            
            subState = 2;
        }
        else
            if (subState == 2)
            {
                float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

                if (distance < 1 && sameFloor(motionTarget.transform.position, -1, 4))
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
                else
                    if (distance < 6 && sameFloor(motionTarget.transform.position, -1, 4))
                {
                    timeWalkingInVicinity += Time.deltaTime;
                }

                if (timeWalkingInVicinity > 6)
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
            }
    }

    // Motion functions
    private void idleInit(float crossPhade)
    {
        // Re-plays only when the activity or leg animation differs, so calling it every frame does
        // not restart the cross-fade.
        if (activityMode != ActivityMode.IDLE || backLegAnimation != "LegsIdle")
        {
            activityMode = ActivityMode.IDLE;

            backLegAnimatorPlay("LegsIdle", crossPhade);

            legsAnimator.speed = 1;
        }
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        // Speed is also compared, so switching between walk speeds 1 and 1.2 re-plays the walk
        // even when the animation is unchanged.
        if (activityMode != ActivityMode.WALK || backLegAnimation != "LegsWalk" || legsAnimator.speed != walkSpeed)
        {
            activityMode = ActivityMode.WALK;

            backLegAnimatorPlay("LegsWalk", crossPhade);

            legsAnimator.speed = walkSpeed;
        }
    }

    private void walkBackwardsInit(float crossPhade, float walkSpeed)
    {
        if (activityMode != ActivityMode.WALK || backLegAnimation != "LegsWalkBackwards" || legsAnimator.speed != walkSpeed)
        {
            activityMode = ActivityMode.WALK;

            backLegAnimatorPlay("LegsWalkBackwards", crossPhade);

            legsAnimator.speed = walkSpeed;
        }
    }


    /// <summary>
    /// Running at 1.9 (forced run) or 1.9 (fight) leaves the clip alone; a different speed re-plays
    /// it.
    /// </summary>
    private void runInit(float crossPhade, float runSpeed)
    {
        if (activityMode != ActivityMode.RUN || backLegAnimation != "LegsRun" || legsAnimator.speed != runSpeed)
        {
            activityMode = ActivityMode.RUN;

            backLegAnimatorPlay("LegsRun", crossPhade);

            legsAnimator.speed = runSpeed;
        }
    }

    // This part is crazy stuff for the FPS controller :D
    public void overrideDirection(float force, float speed)
    {
        // Public passthroughs that let the FPS controller call the protected steering and
        // balancing methods.
        direction(force, speed);
    }

    public void overrideBalacing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
    {
        balancing(forwardBalancingForce, sidewaysBalancingForce, forwardBalancingSpeed, sidewaysBalancingSpeed);
    }

    ////////////////////////////////////////////
    // Only in FPS CONTROLLER
    public bool UserUseBite;
    private float timeToBiteUntilFPS;
    private float timeTillNextBiteFPS;
    private float timeInStateFPS;
    private int stateFps;
    private bool isStartAttack;

    public void processFightStateInFPS()
    {
        BiteInFps();
    }

    /// <summary>
    /// stateFps 0 waits for the bite cooldown, 1 runs the bite window, 2 runs the slam phases. One
    /// request produces one bite attempt at most every 2.0–2.1 s.
    /// </summary>
    public void BiteInFps()
    {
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
            // Having no enemy cancels the pending attack before getTargetPoint can be reached.
            if (enemySearcher.getClosestEnemy() == null)
            {
                isStartAttack = false;
                return;
            }

            if (Time.timeSinceLevelLoad > timeTillNextBiteFPS && stateFps == 0)
            {
                timeTillNextBiteFPS = Time.timeSinceLevelLoad + Random.Range(2.0f, 2.1f);

                int move = Random.Range(0, 3);
                if (move == 0)
                    headAnimator.Play("HeadBite1");
                else if (move == 1)
                    headAnimator.Play("HeadBite2");
                else if (move == 2)
                    headAnimator.Play("HeadBite3");

                stateFps = 1;
            }
            else if (stateFps == 1)
            {
                timeInStateFPS += Time.deltaTime;

                // The head is pulled with 1500 for the first 0.6 s of the bite, and the attempt
                // ends after 1.5 s unless a pierce starts a slam.
                if (timeInStateFPS < 0.6f)
                {
                    headRigidBody.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - headRefPos.position) * 1500, headPullPos.position);
                }

                if (timeInStateFPS > 1.5f)
                {
                    timeInStateFPS = 0;
                    stateFps = 0;
                    isStartAttack = false;
                }

                //Piercing
                if (jawBite.isPiercing() && jawBite.getPiercedAnimalMass() <= 150 && jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth() <= 800 && jawBite.getPiercedAnimalMass() <= 50)
                {
                    backLegAnimatorPlay("LegsCrouch", 0.2f);
                    headAnimator.CrossFade("HeadSlamSmallAnimUp", 0.2f);
                    numberOfSlams = 2;
                    stateFps = 2;
                    attackState = 2;
                }
            }
            else if (stateFps == 2)
            {
                if (attackState == 1)
                {
                    if (!jawBite.isPiercing() || !jawBite.getPiercedAnimalScript().isAlive())
                    {
                        jawBite.stopPiercing();
                        timeInStateFPS = 0;
                        stateFps = 0;
                        isStartAttack = false;
                    }
                }
                else if (attackState == 2)
                {
                    // Same lift and slam phases as fight subState 3, ending in stateFps 0 instead
                    // of subState 1. Two slams deal 600 damage.
                    headRigidBody.AddForceAtPosition(Vector3.up * (jawBite.getPiercedAnimalMass() * 10 + 1000), headPullPos.position);

                    leftFootRigidBody.AddForce(Vector3.up * -500);
                    rightFootRigidBody.AddForce(Vector3.up * -500);

                    if (headAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                    {
                        headAnimator.Play("HeadSlamSmallAnimDown");

                        slowedCount = 0;
                        attackState = 3;
                    }

                    if (!jawBite.isPiercing() || numberOfSlams == 0)
                    {
                        
                        jawBite.stopPiercing();
                        timeInStateFPS = 0;
                        stateFps = 0;
                        isStartAttack = false;
                    }
                    else if (!jawBite.getPiercedAnimalScript().isAlive())
                    {
                        jawBite.getPiercedRigidBody().mass = 10;
                    }
                }
                else if (attackState == 3)
                {
                    headRigidBody.AddForceAtPosition(Vector3.up * -(jawBite.getPiercedAnimalMass() * 10 + 6000), headPullPos.position);

                    leftFootRigidBody.AddForce(Vector3.up * -500);
                    rightFootRigidBody.AddForce(Vector3.up * -500);

                    processSlamSound();

                    if (headAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                    {
                        jawBite.getPiercedAnimalScript().getDamageProcessor().processDamage(300, Random.Range(1, 10000), this);

                        headAnimator.Play("HeadSlamSmallAnimUp");

                        numberOfSlams--;
                        attackState = 2;
                    }

                    if (!jawBite.isPiercing())
                    {
                        timeInStateFPS = 0;
                        stateFps = 0;
                        isStartAttack = false;
                    }
                    else if (!jawBite.getPiercedAnimalScript().isAlive())
                    {
                        jawBite.getPiercedRigidBody().mass = 10;
                    }
                }
                
            }

        }
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the prop scale: scale 2 gives 9.
        return 4.5f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        aliveCount++;
        CarnotaurusAudio.updatePeriodTimes(aliveCount);
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
        CarnotaurusAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        // Stopping separation used for forced moves, in world units.
        return 2;
    }

    public override float getPrice()
    {
        // Fixed price for this dinosaur.
        return 50;
    }

    public override int getPrefabIndex()
    {
        return prefabIndex;
    }
}
