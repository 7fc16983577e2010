/*
 * Drives one AI-controlled Paraceratherium through the base Dinosaur state machine. It supplies
 * per-state behaviour for idle, enemy search, fighting and forced moves to a destination, plus the
 * force profiles used while idling, walking and running. The fight state is a numbered sub-state
 * machine. It picks a movement mode with setMotion, then starts one of several timed attacks:
 * front kick, two head strikes or back kicks. Each attack applies physics forces to foot or head
 * rigidbodies and returns to sub-state 2 when its time runs out. A static alive counter is shared
 * by every instance and feeds the audio timing in ParaceratheriumAudio.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Paraceratherium : Dinosaur {
    public Rigidbody neckRigidbody;
    public Rigidbody backLeftFootRigidbody;
    public Rigidbody backRightFootRigidbody;
    public Rigidbody frontLeftFootRigidbody;
    public Rigidbody frontRightFootRigidbody;
    public ParaceratheriumAudio dinoAudio;
    public ParaceratheriumJointStrengthControl jointStrengthControl;
    public GameObject FrontFootR;
    public GameObject FrontFootL;
    public GameObject BackFootR;
    public GameObject BackFootL;
    public GameObject HeadPullPosition;
    public int prefabIndex;
    public float price;
    /// <summary>
    /// Shared by every Paraceratherium instance; each change is pushed to ParaceratheriumAudio so
    /// sound periods scale with how many are alive.
    /// </summary>
    private static int aliveCount;
    private float timeTillNextHeadMovement;
    private bool isDebugForce;
    private float timeTillNextSearchMove;
    private float timeWalking;

    /// <summary>
    /// Unit direction from head to enemy midpoint, captured once at the start of a head strike so
    /// the push keeps one heading even if the enemy moves.
    /// </summary>
    private Vector3 dirZa = Vector3.zero;
    private float timeInState;
    private float distanceToTarget;
    private float nextTimeToAttack;
    /// <summary>
    /// Fight movement mode read by setMotion: 1 runs toward the target, 2 walks toward it, 3 walks
    /// backwards away from it.
    /// </summary>
    private int motionState = 1;
    private IAnimal chosenEnemy;
    private bool inHeadZaAnima;
    private bool inLegAnima;
    private bool inHeadChuiAnima;
    private float kickTimer;
    private bool isKick;
    private float headZaTimer;
    private bool isHeadZa;
    private float headChuiTimer;
    private bool isHeadChui;
    /// <summary>
    /// Enemy found next to a back foot when a back kick starts; its body midpoint is the aim of the
    /// kick force.
    /// </summary>
    private IAnimal closeToBackFootAnimal;
    private float timeWalkingInVicinity;

    protected override void extraStartProcessing() {
        // Unity's default angular velocity cap is 7 rad/s; raising it to 15 lets the spine
        // segments turn faster under the large balancing torques.
        backSpineRigidBody.maxAngularVelocity = 15;
        frontSpineRigidBody.maxAngularVelocity = 15;
    }

    protected override void extraFixedUpdateProcessing() {
        
    }

    protected override void processIdling() {
        // The balancing call runs only while both stability checks pass, but checkBalance runs
        // every frame regardless.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            balancing(15000, 25000, 5, 5);
        }

        checkBalance(0.3f, 0.5f,0.2f, 0.2f, 50000, 5);
    }

    protected override void processWalking() {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            balancing(15000, 35000, 5, 7);
            direction(35000, 1.5f);
        }
        
        checkBalance(0.3f, 0.5f,0.2f, 0.2f, 50000, 5);
    }

    protected override void processRunning() {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
            // Running uses larger balancing and steering values than walking and adds
            // applyRunForces on top.
            balancing(25000, 50000, 10, 7);
            direction(50000, 2);
            applyRunForces(12000, 10000, 3);
        }
        
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 50000, 5);
    }

    protected override void processAttacking() {
    }

    protected override void processIdleState() {
        
        // Toggled by Debug(5); while on, the head is pushed along world -Z with 25000 every idle
        // frame.
        if (isDebugForce) {
            headRigidBody.AddForce(new Vector3(0, 0, -1) * 25000);
        }
        
        // Sub-state 1 is a one-time setup; moving to 2 keeps idleInit and the head strength call
        // from repeating each frame.
        if (subState == 1) {
            idleInit(0.5f);
            jointStrengthControl.setHeadNormalStrength();
            subState = 2;
        }
        
        // Resetting subState to 1 makes the fight state start from its own setup step.
        if (enemySearcher.getClosestEnemy() != null) {
            subState = 1;
            mode = AIMode.FIGHT;
        }

        
        // Head Movement
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            // Schedules the next head pose change 2 to 4 seconds later; Random.Range with ints
            // excludes 5, so action is 0 to 4 and every branch below can be hit.
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
            int action = Random.Range(0, 5);
            if (action == 0) {
                headAnimator.CrossFade("HeadLeft", 1);
            }
            else if (action == 1) {
                headAnimator.CrossFade("HeadRight", 1);
            }
            else if(action == 2) {
                headAnimator.CrossFade("HeadIdle", 1);
            }
            else if(action == 3) {
                headAnimator.CrossFade("HeadLeft2", 1);
            }
            else if(action == 4) {
                headAnimator.CrossFade("HeadRight2", 1);
            }
        }
        
        dinoAudio.processIdleSounds();
    }

    protected override void processEnemySearchState() {
        // Search cycle: 1 sets up and waits 1 to 3 seconds in 4, 2 picks a wander point, 3 walks
        // to it, then 4 waits 5 to 8 seconds before picking again.
        if (subState == 1) {
            idleInit(0.5f);
            jointStrengthControl.setHeadNormalStrength();
            timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(1.0f, 3.0f);
            subState = 4;
        }
        else if (subState == 2) {
            // The target is offset 8 to 12 units along the horizontal right axis and 8 to 12 along
            // the horizontal forward axis, each with a random sign. For example, right*10*(-1)
            // plus forward*9*(+1) gives a point ahead and to the left.
            motionTarget.transform.position = backSpineRigidBody.transform.position +
                                              new Vector3(backSpineRigidBody.transform.right.x, 0,
                                                  backSpineRigidBody.transform.right.z) * Random.Range(8f, 12f) *
                                              Util.negOrPos() + new Vector3(backSpineRigidBody.transform.forward.x, 0,
                                                  backSpineRigidBody.transform.forward.z) * Random.Range(8f, 12f) *
                                              Util.negOrPos();
            walkInit(0.5f, 1f);
            timeWalking = 0;
            subState = 3;
        }
        else if (subState == 3) {
            float dis = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // A walk ends when within 1 unit or after 10 seconds, so an unreachable point cannot
            // stall the search.
            if (dis < 1f || timeWalking > 10f) {
                idleInit(0.5f);
                timeTillNextSearchMove = Time.timeSinceLevelLoad + Random.Range(5f, 8f);
                subState = 4;
            }
        }
        else if (subState == 4) {
            if (Time.timeSinceLevelLoad > timeTillNextSearchMove) {
                subState = 2;
            }
        }
        
        if (enemySearcher.getClosestEnemy() != null) {
            subState = 1;
            mode = AIMode.FIGHT;
        }
        
        
        // Head Movement
        if (Time.timeSinceLevelLoad > timeTillNextHeadMovement) {
            timeTillNextHeadMovement = Time.timeSinceLevelLoad + Random.Range(2f, 4f);
            int action = Random.Range(0, 5);
            if (action == 0) {
                headAnimator.CrossFade("HeadLeft", 1);
            }
            else if (action == 1) {
                headAnimator.CrossFade("HeadRight", 1);
            }
            else if(action == 2) {
                headAnimator.CrossFade("HeadIdle", 1);
            }
            else if(action == 3) {
                headAnimator.CrossFade("HeadLeft2", 1);
            }
            else if(action == 4) {
                headAnimator.CrossFade("HeadRight2", 1);
            }
        }
        
        dinoAudio.processIdleSounds();
    }

    protected override void processFightState() {
        
        
        // While an enemy exists, the motion target follows its closest damage point every frame;
        // with no enemy, distanceToTarget keeps its last value.
        if (enemySearcher.getClosestEnemy() != null) {
            chosenEnemy = enemySearcher.getClosestEnemy().getAnimalScript();
            motionTarget.transform.position = enemySearcher.getClosestDamagePoint().transform.position;
            distanceToTarget = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
        }
        
        
        

        if (subState == 1) {
            headAnimator.CrossFade("HeadIdle", 0.5f);
            motionState = 1;
            subState = 2;
        }
        else if (subState == 2) {
            // Sub-state 2 approaches the target and decides on an attack; back kicks take priority
            // because they are checked first and return at once.
            setMotion();
            jointStrengthControl.setHeadNormalStrength();
            // Atak Tylnymi Nogami
			
            IAnimal backFootR = CheckDistantsByBodyPart(BackFootR, 0.7f);
            IAnimal backFootL = CheckDistantsByBodyPart(BackFootL, 0.7f);
            
            if (backFootR != null) {
                timeInState = 0;
                kickTimer = Time.timeSinceLevelLoad + 0.1f;
                isKick = false;
                inLegAnima = false;
                closeToBackFootAnimal = backFootR;
                subState = 6;
                // Returning skips the attack audio and the fight-exit check for this frame.
                return;
            }
            else if (backFootL != null) {
                timeInState = 0;
                kickTimer = Time.timeSinceLevelLoad + 0.1f;
                isKick = false;
                inLegAnima = false;
                closeToBackFootAnimal = backFootL;
                subState = 7;
                return;
            }
            else {
                float enemyH = enemyHeight();
                UnityEngine.Debug.Log("动物高度：" + enemyH);
                bool runningAway = isEnemyRunningAway();
                // Attack trigger: within 6 units of a tall enemy (over 6.5) that is not running
                // away, or within 4.5 units of any enemy. The body must also be stable, the target
                // must be more than 2 units ahead in local z, and the cooldown must have passed.
                // For example, height 6.8 at distance 5.5 qualifies, but height 5 at 5.5 does not.
                if (((distanceToTarget < 6 && enemyH > 6.5f && !runningAway) || distanceToTarget < 4.5f) && 
                    isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f) && 
                    backSpineRigidBody.transform.InverseTransformPoint(motionTarget.transform.position).z > 2f && 
                    Time.timeSinceLevelLoad > nextTimeToAttack) {
                    int attackType = 0;
                    // Height bands choose the attack: under 5.7 front kick (sub-state 3), 5.7 up
                    // to 7 head strike in sub-state 4, 7 and above head strike in sub-state 5.
                    // With height 6.8 this gives type 1.
                    if (enemyH < 5.7f) {
                        attackType = 0;
                    }
                    else if (enemyH >= 5.7f && enemyH < 7.0f) {
                        attackType = 1;
                    }
                    else if (enemyH >= 7.0f) {
                        attackType = 2;
                    }
               
                    if (attackType == 0) {       
                        timeInState = 0;
                        // Each attack resets its own timer and one-shot flags; the kick force
                        // lands 0.5 seconds after the front kick starts.
                        kickTimer = Time.timeSinceLevelLoad + 0.5f;
                        isKick = false;
                        inLegAnima = false;
                        subState = 3;
                    }
                    else if(attackType == 1) {
                        timeInState = 0;
                        headZaTimer = Time.timeSinceLevelLoad + 0.9f;
                        isHeadZa = false;
                        inHeadZaAnima = false;
                        subState = 4;
                    }
                    else if(attackType == 2) {
                        timeInState = 0;
                        headChuiTimer = Time.timeSinceLevelLoad + 0.9f;
                        isHeadChui = false;
                        inHeadChuiAnima = false;
                        subState = 5;
                    }
                }
            }
        }
        else if (subState == 3 && enemySearcher.getClosestEnemy() == null) {
            subState = 2;
        }
        else if (subState == 3) {
            timeInState += Time.deltaTime;

            if (!inLegAnima) {
                armsAnimator.speed = 1;
                float dis1 = Util.getDistance2D(enemySearcher.getClosestEnemy().transform.position,
                    FrontFootL.transform.position);
                float dis2 = Util.getDistance2D(enemySearcher.getClosestEnemy().transform.position,
                    FrontFootR.transform.position);
                // Kicks with whichever front foot is closer to the enemy in 2D.
                if (dis2 < dis1) {
                    if (frontLegAnimation != "FrontKickR") {
                        frontLegAnimatorPlay("FrontKickR", 0.3f);
                    }
                }
                else {
                    if (frontLegAnimation != "FrontKickL") {
                        frontLegAnimatorPlay("FrontKickL", 0.3f);
                    }
                }

                inLegAnima = true;
            }

            // The isKick flag makes the 150000 impulse-like force apply on one frame only, once
            // kickTimer has passed.
            if (kickTimer < Time.timeSinceLevelLoad && !isKick && chosenEnemy != null) {
                if (frontLegAnimation == "FrontKickR") {
                    frontRightFootRigidbody.AddForceAtPosition(
                        Vector3.Normalize(enemySearcher.getClosestEnemy().transform.position -
                                          FrontFootR.transform.position) * 150000, FrontFootR.transform.position);
                }
                else {
                    frontLeftFootRigidbody.AddForceAtPosition(
                        Vector3.Normalize(enemySearcher.getClosestEnemy().transform.position -
                                          FrontFootL.transform.position) * 150000, FrontFootL.transform.position);
                }

                isKick = true;
            }

            
            balancing(50000, 20000, 10, 7);
            direction(50000, 2.5f);

            // A front kick lasts 1 second, then waits 0.75 to 1.25 seconds before another attack
            // may start.
            if (timeInState > 1) {
                nextTimeToAttack = Time.timeSinceLevelLoad + Random.Range(0.75f, 1.25f);
                subState = 2;
            }
        }
        else if (subState == 4) {
            timeInState += Time.deltaTime;
            
            jointStrengthControl.setHeadAttackStrength();
            balancing(80000, 80000, 10, 7);
            direction(50000, 3);
            // Downward force on both back feet anchors the hind legs while the head is driven
            // forward.
            backLeftFootRigidbody.AddForce(new Vector3(0, -35000, 0));
            backRightFootRigidbody.AddForce(new Vector3(0, -35000, 0));

            if (!isHeadZa) {
                dirZa = Vector3.Normalize(enemySearcher.getClosestEnemyMidPointPosition() - headRigidBody.position);
                isHeadZa = true;
            }

            // The first 0.3 seconds pull the head back at 10000 as a wind-up. After that, the
            // forward push grows with time as 25000*(t+1), for example 37500 at t=0.5. The strike
            // ends after 0.55 seconds with a 2 to 2.5 second cooldown.
            if (timeInState < 0.3f) {
                headRigidBody.AddForce(-dirZa * 10000);
            }
            else if (chosenEnemy != null) {
                headRigidBody.AddForce(dirZa * 25000 * (timeInState + 1));
            }
            
            if (timeInState > 0.55f) {
                nextTimeToAttack = Time.timeSinceLevelLoad + Random.Range(2f, 2.5f);
                subState = 2;
            }
        }
        else if (subState == 5) {
            // Runs the same sequence as sub-state 4, using its own one-shot flag.
            timeInState += Time.deltaTime;

            jointStrengthControl.setHeadAttackStrength();
            balancing(80000, 80000, 10, 7);
            direction(50000, 3);
            backLeftFootRigidbody.AddForce(new Vector3(0, -35000, 0));
            backRightFootRigidbody.AddForce(new Vector3(0, -35000, 0));

            if (!isHeadChui) {
                dirZa = Vector3.Normalize(enemySearcher.getClosestEnemyMidPointPosition() - headRigidBody.position);
                isHeadChui = true;
            }

            if (timeInState < 0.3f) {
                headRigidBody.AddForce(-dirZa * 10000);
            }
            else if (chosenEnemy != null) {
                headRigidBody.AddForce(dirZa * 25000 * (timeInState + 1));
            }
            
            if (timeInState > 0.55f) {
                nextTimeToAttack = Time.timeSinceLevelLoad + Random.Range(2f, 2.5f);
                subState = 2;
            }
        }
        else if (subState == 6) {
            // Back Kick Right
            timeInState += Time.deltaTime;

            if (!inLegAnima) {
                armsAnimator.speed = 1;
                
                if (backLegAnimation != "BackKickR") {
                    backLegAnimatorPlay("BackKickR", 0.3f);
                }
                
                inLegAnima = true;
            }

            // The kick force is aimed at the stored nearby animal's body midpoint, not the closest
            // enemy, so it hits the animal that triggered the kick.
            if (kickTimer < Time.timeSinceLevelLoad && !isKick && chosenEnemy != null) {
                backRightFootRigidbody.AddForceAtPosition(Vector3.Normalize(closeToBackFootAnimal.animalInfo.getBodyMidPointObjectSafe().transform.position - BackFootR.transform.position) * 150000, BackFootR.transform.position);
                isKick = true;
            }

            
            balancing(50000, 20000, 10, 7);
            direction(50000, 2.5f);

            if (timeInState > 1) {
                nextTimeToAttack = Time.timeSinceLevelLoad + Random.Range(0.75f, 1.25f);
                closeToBackFootAnimal = null;
                subState = 2;
            }
        }
        else if (subState == 7) {
            // Back Kick Left
            timeInState += Time.deltaTime;
            
            if (!inLegAnima) {
                armsAnimator.speed = 1;

                if (backLegAnimation != "BackKickL") {
                    backLegAnimatorPlay("BackKickL", 0.3f);
                }
                
                inLegAnima = true;
            }

            if (kickTimer < Time.timeSinceLevelLoad && !isKick && chosenEnemy != null) {
                backLeftFootRigidbody.AddForceAtPosition(Vector3.Normalize(closeToBackFootAnimal.animalInfo.getBodyMidPointObjectSafe().transform.position - BackFootL.transform.position) * 150000, BackFootL.transform.position);
                isKick = true;
            }

            
            balancing(50000, 20000, 10, 7);
            direction(50000, 2.5f);

            if (timeInState > 1) {
                nextTimeToAttack = Time.timeSinceLevelLoad + Random.Range(0.75f, 1.25f);
                subState = 2;
            }
        }
        
        
        dinoAudio.processAttackSounds();

        // Wychodzenie z walki
        if (enemySearcher.getClosestEnemy() == null && subState <= 2) {
            subState = 1;
            closeToBackFootAnimal = null;
            mode = defaultIdleState;
        }
    }

    private void setMotion() {
        // Hysteresis keeps the mode from flickering. Running switches to walking under 8 units but
        // walking returns to running only above 9. Walking switches to backing off at 4.5 or less.
        // An enemy running away is chased at a run until within 5, then backed away from.
        if (motionState == 1) {
            runInit(0.5f, 1.8f);
            
            if (distanceToTarget < 8 && sameFloor(motionTarget.transform.position) && !isEnemyRunningAway()) {
                motionState = 2;
            }
            else if (distanceToTarget < 5 && sameFloor(motionTarget.transform.position) && isEnemyRunningAway()) {
                motionState = 3;
            }
        }
        else if (motionState == 2) {
            direction(25000, 2);
            walkInit(0.5f, 1);
            if (distanceToTarget > 9 || !sameFloor(motionTarget.transform.position) || isEnemyRunningAway()) {
                motionState = 1;
            }
            else if (distanceToTarget <= 4.5f && sameFloor(motionTarget.transform.position)) {
                motionState = 3;
            }
        }
        else if (motionState == 3) {
            direction(25000, 2);
            walkBackwardsInit(0.5f, 2);
            if (distanceToTarget > 4.5 || !sameFloor(motionTarget.transform.position)) {
                motionState = 2;
            }
        }
    }

    // Sprawdzanie wysokości przeciwnika
    private float enemyHeight() {
        if (chosenEnemy != null) {
            // Uses the y of the enemy's highest point, so the value is a world height, not a
            // height above this animal's feet; with no chosen enemy it returns 0, which selects
            // the front kick band.
            return chosenEnemy.animalInfo.getHighestPoint().y;
        }

        return 0f;
    }
    
    private bool isEnemyRunningAway() {
        if (enemySearcher.getClosestEnemy() == null) {
            return false;
        }
        
        Vector3 enemyForward = enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection();
        Vector3 selfForward = forwardDirection();
        
        // The enemy counts as running away when it faces within 45 degrees of this animal's own
        // facing. The prefab index check excludes one enemy type from that rule.
        float alfa = Vector3.Angle(enemyForward, selfForward);
        return enemySearcher.getClosestEnemy() != null && enemySearcher.getClosestEnemy().getAnimalScript().getPrefabIndex() != 48 && alfa < 45;
    }

    /// <summary>
    /// Coroutine that turns the object on after waitTime seconds; it has to be started with
    /// StartCoroutine to run.
    /// </summary>
    private IEnumerator activate(float waitTime, GameObject obiekt) {
        yield return new WaitForSeconds(waitTime);
        obiekt.SetActive(true);
    }

    private IEnumerator deactivate(float waitTime, GameObject obiekt) {
        yield return new WaitForSeconds(waitTime);
        obiekt.SetActive(false);
    }

    protected override void processForcedRunToDestinationState() {
        // Forced run: 1 waits for stability before starting the run, 2 drops to walking within 5
        // units on the same floor, 3 finishes at the destination.
        if (subState == 1) {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
                headAnimator.CrossFade("HeadIdle", 0.5f);
                jointStrengthControl.setHeadNormalStrength();
                runInit(0.5f, 1.8f);
                subState = 2;
            }
        }
        else if (subState == 2) {
            if (Util.getDistance2D(backSpineRigidBody.transform.position,
                    motionTarget.transform.position) <
                5f && sameFloor(motionTarget.transform.position, -2)) {
                walkInit(0.5f, 1f);
                timeWalking = 0;
                subState = 3;
            }
        }
        else if (subState == 3) {
            float dis = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            timeWalking += Time.deltaTime;
            // && binds tighter than ||, so the 5 second timeout ends the move whatever the floor
            // check says.
            if (dis < 1f && sameFloor(motionTarget.transform.position, -2) || timeWalking > 5) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    protected override void processForcedWalkToDestinationState() {
        if (subState == 1) {
            if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f)) {
                headAnimator.CrossFade("HeadIdle", 0.5f);
                jointStrengthControl.setHeadNormalStrength();
                walkInit(0.5f, 1f);
                timeWalkingInVicinity = 0;
                subState = 2;
            }
        }
        else if (subState == 2) {
            float dis = Util.getDistance2D(backSpineRigidBody.transform.position, motionTarget.transform.position);
            if (dis < 1f && sameFloor(motionTarget.transform.position, -2)) {
                subState = 1;
                mode = defaultIdleState;
            }
            else if (dis < 5f && sameFloor(motionTarget.transform.position, -2)) {
                // Only time spent within 5 units on the same floor counts, so after 6 such seconds
                // the walk gives up even if the 1 unit goal was never reached.
                timeWalkingInVicinity += Time.deltaTime;
            }

            if (timeWalkingInVicinity > 6f) {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    private void idleInit(float crossPhade) {
        // Animations are replayed only when mode or clips differ, so calling this every frame does
        // not restart the crossfade; the crossfade is always 0.3 whatever crossPhade is.
        if (activityMode != ActivityMode.IDLE || backLegAnimation != "BackIdle" || frontLegAnimation != "FrontIdle") {
            activityMode = ActivityMode.IDLE;
            backLegAnimatorPlay("BackIdle", 0.3f);
            frontLegAnimatorPlay("FrontIdle", 0.3f);
            legsAnimator.speed = 1;
            armsAnimator.speed = 1;
        }
    }

    private void walkInit(float crossPhade, float walkSpeed) {
        // Speed is part of the check, so calling with a new walkSpeed restarts the clips at that
        // speed.
        if (activityMode != ActivityMode.WALK || backLegAnimation != "BackWalk" || frontLegAnimation != "FrontWalk" ||
            legsAnimator.speed != walkSpeed) {
            activityMode = ActivityMode.WALK;
            backLegAnimatorPlay("BackWalk", 0.3f);
            frontLegAnimatorPlay("FrontWalk", 0.3f);
            legsAnimator.speed = walkSpeed;
            armsAnimator.speed = walkSpeed;
        }
    }
    
    private void walkBackwardsInit(float crossPhade, float runSpeed) {
        if (activityMode != ActivityMode.WALK || backLegAnimation != "BackWalkBackwards" || frontLegAnimation != "FrontWalkBackwards" ||
            legsAnimator.speed != runSpeed) {
            activityMode = ActivityMode.WALK; // Nadal chodzenie, tylko do tyłu
            backLegAnimatorPlay("BackWalkBackwards", 0.3f);
            frontLegAnimatorPlay("FrontWalkBackwards", 0.3f);
            legsAnimator.speed = runSpeed;
            armsAnimator.speed = runSpeed;
        }
    }

    private void runInit(float crossPhade, float runSpeed) {
        if (activityMode != ActivityMode.RUN || backLegAnimation != "BackRun" || frontLegAnimation != "FrontRun" ||
            legsAnimator.speed != runSpeed) {
            activityMode = ActivityMode.RUN;
            backLegAnimatorPlay("BackRun", 0.3f);
            frontLegAnimatorPlay("FrontRun", 0.3f);
            legsAnimator.speed = runSpeed;
            armsAnimator.speed = runSpeed;
        }
    }
    
    private IAnimal CheckDistantsByBodyPart(GameObject go, float mindis) {
        // Returns the first animal of another team in register order that is close to the given
        // body part, not necessarily the nearest one.
        foreach (IAnimal animal in IAnimal.getAnimalRegister()) {
            if (animal.getTeam() != getTeam()) {
                if (getSquaredDistance(go.transform.position, animal.animalInfo.transform.position) < mindis) {
                    return animal;
                }
            }
        }
        return null;
    }

        
    private float getSquaredDistance(Vector3 pos1, Vector3 pos2) {
        Vector3 tmp = pos1 - pos2;
        return tmp.x * tmp.x + tmp.y * tmp.y + tmp.z * tmp.z;
    }

    protected override float heightConsideredOffGround() {
        // Scales with the prefab size, for example 14 units at scale 2.
        return 7 * getPropsOverride().getScale();
    }

    /// <summary>
    /// Both counters refresh the shared audio periods straight away, so every instance hears the
    /// new timing.
    /// </summary>
    public override void increaseAliveCount() {
        aliveCount++;
        ParaceratheriumAudio.updatePeriodTimes(aliveCount);
    }
    
    public override void decreaseAliveCount() {
        aliveCount--;
        ParaceratheriumAudio.updatePeriodTimes(aliveCount);
    }

    protected override IJointStrengthControl getJointStrengthControl() {
        return jointStrengthControl;
    }

    public override float forcedMoveFinalDestinationSeparation() {
        return 3;
    }

    public override float getPrice() {
        return price;
    }

    public override int getPrefabIndex() {
        return prefabIndex;
    }

    /// <summary>
    /// Debug action codes: 1 resets to idle and starts the AI, 2 walks, 3 runs, 4 plays a back kick
    /// clip on the legs animator, 5 resets like 1 and toggles the head debug force.
    /// </summary>
    public void Debug(int action) {
        if (action == 1) {
            idleInit(0.5f);
            mode = AIMode.IDLE;
            turnOnAI();
        }
        else if (action == 2) {
            walkInit(0.5f, 1);
        }
        else if (action == 3){
            runInit(0.5f, 1.8f);
        }
        else if (action == 4) {
            legsAnimator.CrossFade("BackKickR", 0.3f);
        }
        else if (action == 5) {
            idleInit(0.5f);
            mode = AIMode.IDLE;
            turnOnAI();
            isDebugForce = !isDebugForce;
        }
        
    }
}
