/*
 * Drives a physics-ragdoll quadruped through an AI state machine. Each AI mode handler (idle,
 * enemy search, fight, forced run and forced walk) advances the integer subState on every call.
 * The walk, idle and run init helpers switch the leg animations, animator speed and spine centers
 * of mass. The activity handlers apply balancing, steering and run forces. Timers are absolute
 * Time.timeSinceLevelLoad deadlines. A static count of living instances sets DaeoAudio's sound
 * periods, and peak fall speed becomes landing damage.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Daeo : Dinosaur {
    
    public Animator frontLegsAnimator;
    
    public Animator backLegsAnimator;

    public Transform torsoMid;
    
    public Transform backSpineNormalCOG;
    
    public Transform frontSpineNormalCOG;
    
    public Transform backSpineRunCOG;
    
    public Transform frontSpineRunCOG;
    
    public Transform headPullRef;
    
    public DaeoJointStrengthControl jointStrengthControl;
    
    public DaeoAudio daeoAudio;
    
    public ClawHook jawBite;
    
    public NavMeshAgent navMeshAgent;

    /// <summary>
    /// Static, so it is shared by every Daeo instance; only increaseAliveCount and
    /// decreaseAliveCount change it, and each change is passed on to DaeoAudio.updatePeriodTimes.
    /// </summary>
    private static int bullsAliveCount;

    /// <summary>
    /// The four foot bodies are pushed straight down with constant forces in fight substates 2, 3
    /// and 10.
    /// </summary>
    public Rigidbody FrontFoot1;

    public Rigidbody FrontFoot2;

    public Rigidbody BackFoot1;

    public Rigidbody BackFoot2;
    
    //local timers
    private float timeTillNextHeadMovement = 0f;
    /// <summary>
    /// Absolute time after which search substate 4 moves on to picking a new wander point.
    /// </summary>
    private float timeTillNextSearchMove = 0f;
    private float timeWalking; //how long it has been walking towards a wondering position
    private float distanceToTarget;    //stores temporary distances to the possible enemy targets
    /// <summary>
    /// Absolute time, set 1 second after a light animal is pierced, before which substate 10 waits
    /// without lifting.
    /// </summary>
    private float readyToFly;
    /// <summary>
    /// Seconds spent in attackState 2; its value selects the pull, release and finish windows of
    /// the lift.
    /// </summary>
    private float timeInState;

    /// <summary>
    /// Inside fight substate 10: 1 starts the lift animation and resets timeInState, and 2 runs the
    /// timed lift sequence.
    /// </summary>
    private int attackState;
    /// <summary>
    /// Keeps substate 10 running after the hook has let go, until the 1.4 second finish resets it.
    /// </summary>
    private bool isFlying;
    /// <summary>
    /// Grows only while within 5 units of the target and on the same floor; past 6 seconds the
    /// forced walk gives up.
    /// </summary>
    private float timeWalkingInVicinity;

    /// <summary>
    /// Absolute time at which bite() may start its next bite animation.
    /// </summary>
    private float timeTillNextBite;
    /// <summary>
    /// bite() pulls the head only until this time, which is 0.5 seconds after each bite starts.
    /// </summary>
    private float timeToBiteUntil;
    
    protected override void extraStartProcessing() {
        //limit the maximum angular velocity of the back spine
        backSpineRigidBody.maxAngularVelocity = 15f;
    }

    protected override void extraFixedUpdateProcessing() {
        
    }

    protected override void processIdling() {
        // Corrective balancing is applied only while both the sideways and the front stability
        // checks pass; checkBalance runs on every call, and idle passes it 7500 where walk and run
        // pass 2500.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) balancing(3000f, 3000f, 7f, 7f);
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 7500f, 5f);
    }

    protected override void processWalking() {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            balancing(1000f, 1000f, 7f, 7f);
            direction(1000f, 2f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 2500f, 5f);
    }

    protected override void processRunning() {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            balancing(2200f, 2200f, 10f, 10f);
            // Steering is stronger while the nav mesh agent is enabled (7 instead of 5).
            if (navMeshAgent.enabled) direction(2000f, 7f);
            else direction(2000f, 5f);
            // Run forces, like balancing and steering, are skipped while the body is unstable.
            applyRunForces(2000f, 1300f, 9f);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 2500f, 5f);
    }

    protected override void processAttacking() {
        
    }
    
    //determine the behaviour of this dinosaur

    //initializes the walking
    private void walkInit(float crossPhade, float walkSpeed) {
        // crossPhade is the crossfade duration; walkSpeed sets both leg animators' playback speed,
        // and the head animator is left alone.
        activityMode = ActivityMode.WALK;
        frontLegsAnimator.CrossFade("FrontWalk", crossPhade);
        backLegsAnimator.CrossFade("BackWalk", crossPhade);
        frontLegsAnimator.speed = walkSpeed;
        backLegsAnimator.speed = walkSpeed;

        //decrease the cog heights to prevent the dinosaur constantly trying to get up
        backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
    }

    //initializes the idling
    private void idleInit(float crossPhade) {
        activityMode = ActivityMode.IDLE;
        frontLegsAnimator.CrossFade("FrontIdle", crossPhade);
        backLegsAnimator.CrossFade("BackIdle", crossPhade);
        frontLegsAnimator.speed = 1f;
        backLegsAnimator.speed = 1f;
        
        //decrease the cog heights to prevent the dinosaur constantly trying to get up
        backSpineRigidBody.centerOfMass = backSpineNormalCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineNormalCOG.localPosition;
    }

    //initializes the running
    private void runInit(float crossPhade, float runSpeed) {
        activityMode = ActivityMode.RUN;
        frontLegsAnimator.CrossFade("FrontRun", crossPhade);
        backLegsAnimator.CrossFade("BackRun", crossPhade);
        // Unlike walking and idling, running also resets the head to HeadIdle.
        headAnimator.CrossFade("HeadIdle", crossPhade);
        frontLegsAnimator.speed = runSpeed;
        backLegsAnimator.speed = runSpeed;
        
        //decrease the cog heights to prevent the dinosaur constantly trying to get up while running
        backSpineRigidBody.centerOfMass = backSpineRunCOG.localPosition;
        frontSpineRigidBody.centerOfMass = frontSpineRunCOG.localPosition;
    }
    
    protected override void processIdleState() {
        // subState 1 runs the setup once and then parks in 2, so the enemy and head checks below
        // run on every call.
        if (subState == 1) {
            idleInit(0.5f);
            jointStrengthControl.restoreNeckAndHeadStrength();
            subState = 2;
        }
        
        //finally determine if an enemy animal is within the perception range
        if (enemySearcher.getClosestEnemy() != null) {
            //start a fight with the closest enemy
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            // Resetting subState to 1 makes the fight handler start with its runInit step.
            subState = 1;
            mode = AIMode.FIGHT;
        }
        
        //process head idle animations - keep it separate from the main wander state for the complete independence of this process
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(3f, 6f);
            // The int overload of Random.Range excludes 5, so 0 to 4 each pick one of the five
            // head poses, every 3 to 6 seconds.
            int randIndex = Random.Range(0, 5);
            if (randIndex == 0) headAnimator.CrossFade("HeadLeft", 0.3f);
            else if (randIndex == 1) headAnimator.CrossFade("HeadRight", 0.3f);
            else if (randIndex == 2) headAnimator.CrossFade("HeadIdle", 0.3f);
            else if (randIndex == 3) headAnimator.CrossFade("HeadLeft2", 0.3f);
            else if (randIndex == 4) headAnimator.CrossFade("HeadRight2", 0.3f);
        }
        daeoAudio.processIdleSounds();
    }

    protected override void processEnemySearchState() {
        // Wander cycle: 1 is setup and goes to 4 (wait), 4 goes to 2 (pick a point), 2 goes to 3
        // (walk), and 3 goes back to 4 on arrival or timeout.
        if (subState == 1) {
            headAnimator.speed = 1f;
            idleInit(0.5f);
            jointStrengthControl.restoreNeckAndHeadStrength();
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 3f);
            subState = 4;
        } else if (subState == 2) {
            // The target is offset along the body's right and forward axes with y zeroed, each
            // scaled by a random 1.5 to 3 and by Util.negOrPos().
            motionTarget.transform.position = backSpineRigidBody.transform.position +
                                              new Vector3(backSpineRigidBody.transform.right.x, 0f, backSpineRigidBody.transform.right.z) *
                                              Random.Range(1.5f, 3f) * Util.negOrPos() +
                                              new Vector3(backSpineRigidBody.transform.forward.x, 0f, backSpineRigidBody.transform.forward.z) *
                                              Random.Range(1.5f, 3f) * Util.negOrPos();
            walkInit(0.5f, 2f);
            timeWalking = 0f;
            subState = 3;
        } else if (subState == 3) {
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // The walk ends within 0.5 units of the target or after 10 seconds, so an unreachable
            // point cannot keep it walking.
            if (distance < 0.5f || timeWalking > 10f) {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1f, 4f);
                subState = 4;
            }
            else {
                // Leg speed eases off near the target: at 1.5 units it is 2.0, which matches
                // walkInit's speed, at 1.0 it is 1.5, and it approaches 0.5 at arrival.
                if (distance < 1.5f) setLimbsSpeed(0.5f + distance);
            }
        } else if (subState == 4) {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove) subState = 2;
        }
        
        //determine the closest enemy
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            headAnimator.speed = 1f;
            subState = 1;
            mode = AIMode.FIGHT;
        }
        
        //process head idle animations - keep it separate from the main wander state for the complete independence of this process
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            // Search glances come more often (every 1 to 2.5 seconds) than idle glances (every 3
            // to 6 seconds).
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(1f, 2.5f);
            int randIndex = Random.Range(0, 5);
            if (randIndex == 0) headAnimator.CrossFade("HeadLeft", 0.3f);
            else if (randIndex == 1) headAnimator.CrossFade("HeadRight", 0.3f);
            else if (randIndex == 2) headAnimator.CrossFade("HeadIdle", 0.3f);
            else if (randIndex == 3) headAnimator.CrossFade("HeadLeft2", 0.3f);
            else if (randIndex == 4) headAnimator.CrossFade("HeadRight2", 0.3f);
        }
        daeoAudio.processIdleSounds();
    }

    protected override void processFightState() {        
        //determine the closest enemy
        if (enemySearcher.getClosestEnemy() != null) {
            motionTarget.transform.position =
                enemySearcher.getClosestDamagePoint().transform.position; //always move in the direction of the enemy
            // distanceToTarget is refreshed only while an enemy exists; otherwise it keeps its
            // previous value.
            distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
        }
        
        if (subState == 1) {
            //run to the enemy
            runInit(0.5f, 2.5f);
            // A light, weak enemy (mass under 50 and initial health under 800) always gets the
            // biting substate 3; otherwise Random.Range(2, 4) picks 2 or 3 with equal chance.
            if (enemySearcher.getClosestEnemy() != null && enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 50f && enemySearcher.getClosestEnemy().getAnimalScript().damageProcessorScript.getActualInitHealth() < 800f) subState = 3;
            else subState = Random.Range(2, 4);
            
        } else if (subState == 2) {
            
            //move along with the detected enemy until you can attack it
            if (enemySearcher.getClosestEnemy() != null) {
                motionTarget.transform.position =
                    enemySearcher.getClosestDamagePoint().transform.position; //always move in the direction of the enemy

                if (distanceToTarget < 2f) {
                    // Checking the current state before calling Play avoids restarting the attack
                    // animation and stiffening the neck on every call within 2 units.
                    if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadAttack")) {
                        headAnimator.Play("HeadAttack");
                        jointStrengthControl.stiffenNeckAndHeadStrength();
                    }
                } else {
                    if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadIdle")) {
                        headAnimator.Play("HeadIdle");
                        jointStrengthControl.restoreNeckAndHeadStrength();
                    }
                    // Only the front legs are switched back to running here; the back legs keep
                    // whatever animation they have.
                    if (activityMode != ActivityMode.RUN) {
                        frontLegsAnimator.Play("FrontRun");
                        activityMode = ActivityMode.RUN;
                    }
                }
                // Pressing the back feet down by 800 each keeps the hind end planted while the
                // head works.
                BackFoot1.AddForce(new Vector3(0f, -800f, 0f));
                BackFoot2.AddForce(new Vector3(0f, -800f, 0f));
            } else {
                //revert back to default behaviour
                subState = 1;
                mode = defaultIdleState;
            }
            
            // Piercing stays off while following, so only the biting substate 3 can hook an
            // animal.
            jawBite.SetPiercingActive(false);
            
        } else if (subState == 3) {
            
            jawBite.SetPiercingActive(true);
            
            // Bites are attempted only within 2 units of the closest damage point.
            if(distanceToTarget < 2f) bite();           

            BackFoot1.AddForce(new Vector3(0f, -800f, 0f));
            BackFoot2.AddForce(new Vector3(0f, -800f, 0f));
            
        } else if (subState == 10) {
            
            // Substate 10 continues while the hook holds a collider or a lift is already in
            // progress; otherwise it drops back to substate 1.
            if ((jawBite.isPiercing() && jawBite.getPiercedCollider() != null) || isFlying) {
                if (Time.timeSinceLevelLoad > readyToFly) {
                    if (attackState == 1) {
                        headAnimator.CrossFade("HeadAttack1", 0.3f);
                        timeInState = 0f;
                        attackState = 2;
                    } else if (attackState == 2) {
                        isFlying = true;
                        timeInState += Time.deltaTime;

                        FrontFoot1.AddForce(new Vector3(0f, -500f, 0f));
                        FrontFoot2.AddForce(new Vector3(0f, -500f, 0f));
                        BackFoot1.AddForce(new Vector3(0f, -1000f, 0f));
                        BackFoot2.AddForce(new Vector3(0f, -1000f, 0f));
                        
                        // Lift timeline: from 0 to 0.5 seconds only the foot forces apply. From
                        // 0.5 to 0.9 seconds the head is pulled up at headPullRef with the pierced
                        // mass times 5 plus 2000, for example 40 kg gives 2200. From 0.9 to 1.0
                        // seconds the hook is released. After 1.4 seconds the fight restarts at
                        // substate 1.
                        if (timeInState > 0.5f && timeInState < 0.9f) {
                            headRigidBody.AddForceAtPosition(Vector3.up * (jawBite.getPiercedAnimalMass() * 5f + 2000f), headPullRef.position);
                        } else if (timeInState > 0.5f && timeInState < 1f) {
                            //break the hook
                            jawBite.stopPiercing();

                            //quickly kill any moving animal with mass less than 50kg
                            if (jawBite.getPiercedAnimalMass() < 50f && jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth() < 800f) jawBite.getPiercedAnimalScript().kill();
                        } else if (timeInState > 1.4f) {
                            isFlying = false;
                            subState = 1;
                        }
                    }
                }
            } else subState = 1;
        }
        
        // A piercing hook outside substate 10 decides the follow-up: a light, weak victim gets low
        // damage (5 per second), the idle animation and a lift 1 second later, and anything else
        // gets 50 per second.
        if (enemySearcher.getClosestEnemy() != null) {
            //check to see if an insignificant animal was hurt by the jaws bite
            if (subState != 10 && jawBite.isPiercing()) {
                if (jawBite.getPiercedAnimalMass() < 50f && jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth() < 800f) {
                    idleInit(0.5f);
                    
                    jawBite.damagePerSecond = 5f;
                    subState = 10;
                    attackState = 1;
                    readyToFly = Time.timeSinceLevelLoad + 1f;
                } else {
                    jawBite.damagePerSecond = 50f;
                }
            }
        } else {
            //revert back to default behaviour
            subState = 1;
            mode = defaultIdleState;
        }
        
        daeoAudio.processAttackSounds();
    }

    protected override void processForcedRunToDestinationState() {
        // Runs until within 4 units of the target on the same floor, then walks; the walk finishes
        // within 0.5 units or after 5 seconds of walking.
        if (subState == 1) {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            runInit(0.5f, 2.5f);
            jointStrengthControl.restoreNeckAndHeadStrength();
            subState = 2;
        } else if (subState == 2) {
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            if (distance < 4f && sameFloor(motionTarget.transform.position, 0f, 2.5f)) {
                walkInit(0.5f, 2f);
                timeWalking = 0f;
                subState = 3;
            }
        } else if (subState == 3) {
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            
            //consider the animal to have reached the destination if it has been walking for 5 seconds
            if ((distance < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2.5f)) || timeWalking > 5f) {
                //revert back to default behaviour
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState() {
        // Ends within 0.5 units on the same floor, or after 6 seconds spent within 5 units on the
        // same floor. For example, a creature stuck 3 units away on the target's floor gives up
        // after 6 seconds.
        if (subState == 1) {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            walkInit(0.5f, 2f);
            jointStrengthControl.restoreNeckAndHeadStrength();
            timeWalkingInVicinity = 0f;
            subState = 2;
        } else if (subState == 2) {
            float distance = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);

            if (distance < 0.5f && sameFloor(motionTarget.transform.position, 0f, 2.5f)) {
                //revert back to default behaviour
                subState = 1;
                mode = defaultIdleState;
            } else {
                //wait for some time to be within the desired destination
                if (distance < 5f) {
                    if(sameFloor(motionTarget.transform.position, 0f, 2.5f))
                        timeWalkingInVicinity += Time.deltaTime;
                }
            }
            if (timeWalkingInVicinity > 6f) {
                //revert back to default behaviour
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    private void bite() {
        // A new bite animation is chosen at random from three every 1 to 1.5 seconds, and each one
        // opens a 0.5 second pull window.
        if (Time.timeSinceLevelLoad > timeTillNextBite) {
            timeTillNextBite = Time.timeSinceLevelLoad + Random.Range(1f, 1.5f);
            int randBite = Random.Range(0, 3);
            if (randBite == 0) headAnimator.Play("HeadBite");
            else if (randBite == 1) headAnimator.Play("HeadBite1");
            else if (randBite == 2) headAnimator.Play("HeadBite2");
            timeToBiteUntil = Time.timeSinceLevelLoad + 0.5f;
        }

        // The pull is a unit direction times 5000. When getTargetPoint falls back to
        // headPullRef.position, Vector3.Normalize of the zero vector returns zero, so no force is
        // applied.
        if (timeToBiteUntil > Time.timeSinceLevelLoad)
            headRigidBody.AddForceAtPosition(Vector3.Normalize(getTargetPoint() - headPullRef.position) * 5000f, headPullRef.position);
    }
    private Vector3 getTargetPoint() {
        // Enemies heavier than 200 are aimed at by their closest damage point, lighter ones by
        // their mid point. Any exception, such as having no closest enemy, falls back to the head
        // pull point itself.
        try {
            if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200f)
                return enemySearcher.getClosestDamagePointPosition();
            else return enemySearcher.getClosestEnemyMidPointPosition();
        } catch (Exception e) {
            
        }

        return headPullRef.position;
    }

    private void setLimbsSpeed(float speed) {
        frontLegsAnimator.speed = speed;
        backLegsAnimator.speed = speed;
    }
    
    public override Vector3 getHeightReferencePos() {
        return backSpineRigidBody.transform.position;
    }

    protected override float heightConsideredOffGround() {
        // The off-ground height scales with the creature's size, for example a scale of 2 gives 9.
        return 4.5f * getPropsOverride().getScale();
    }

    protected override void offTheGroundExtraProcessing() {
        //just in case the dinosaur is off the ground while fighting or running, break all the limbs
        jointStrengthControl.breakLimbsTemporarily();
        // Zeroing here lets processingFallingExtraProcessing record the peak speed of this fall
        // only.
        maxFallSpeed = 0f;
    }

    protected override void processingFallingExtraProcessing() {
        if (backSpineRigidBody.velocity.magnitude > maxFallSpeed)
            maxFallSpeed = backSpineRigidBody.velocity.magnitude;
    }

    protected override void hitTheGroundExtraProcessing() {
        // Damage grows with the square of peak fall speed. With a default initial health of 1000,
        // a peak of 5 gives 25 / 100 × 1000 = 250, and a peak of 10 gives 1000.
        damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 100f * damageProcessorScript.getDefaultInitHealth());
    }

    //how close should the agent get to the final forced run destination
    public override float forcedMoveFinalDestinationSeparation() {
        return 1.5f;
    }

    public override void increaseAliveCount() {
        bullsAliveCount++;
        // The int count converts implicitly to the float parameter of updatePeriodTimes.
        DaeoAudio.updatePeriodTimes(bullsAliveCount);
    }

    public override void decreaseAliveCount() {
        bullsAliveCount--;
        DaeoAudio.updatePeriodTimes(bullsAliveCount);
    }

    //get general animal characteristics
    public override float getPrice() {
        return 35f;
    }

    public override int getPrefabIndex() {
        return 160;
    }
    
    protected override IJointStrengthControl getJointStrengthControl() {
        return jointStrengthControl;
    }
    
    public void Debug(int action) {
        // Action 1 idles and turns the AI on, 2 walks, 3 runs at speed 1.5, 4 plays the lift head
        // animation; any other value does nothing.
        if (action == 1) {
            idleInit(0.5f);
            mode = AIMode.IDLE;
            turnOnAI();
        } else if (action == 2) {
            walkInit(0.5f, 2f);
        } else if (action == 3) {
            runInit(0.5f, 1.5f);
        } else if (action == 4) {
            headAnimator.CrossFade("HeadAttack1", 0.1f);
        }
    }
}
