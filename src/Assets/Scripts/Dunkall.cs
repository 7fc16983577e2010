/*
 * Drives one physics-ragdoll animal on top of GenericAnimal. Idle, walk and run play matching leg
 * and arm animator states, and while the body is upright they push it with balancing, steering and
 * running forces. In a fight, processFightState runs a two-level state machine on every call:
 * subState picks the phase (1 charge, 2 close in, 3 head-butt, 4 punch or throw, 5 smash-up), and
 * attackState steps through each attack's setup and timed phases, measured by timeInState. The
 * fields rand, choice and the timing fields carry the chosen attack from one call to the next, so
 * an attack's setup step must run before its later steps. The three animator helpers remember the
 * last requested state, so repeated calls don't restart crossfades.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dunkall : GenericAnimal
{
    /// <summary>
    /// Static, so it is shared by every Dunkall instance; the damage processor's death handler
    /// lowers it through decreaseAliveCount.
    /// </summary>
    private static int aliveCount;

    private static float nextTimeCanSoundGlobal;

    private float nextTimeCanSound;

    public DunkallJointStrengthControl jointStrengthControl;

    public DunkallAudio animAudio;

    public AudioClip attackSound1;

    public AudioClip attackSound2;

    public AudioClip attackSound3;

    public AudioClip attackSound4;

    public AudioClip attackSound5;

    public AudioClip attackSound6;

    public AudioClip headButtSound;

    public Animator legsAnimator;

    public Animator armsAnimator;

    public Rigidbody footLRigiBody;

    public Rigidbody footRRigiBody;

    public Rigidbody fistLRigiBody;

    public Transform fistLPullPos;

    public Rigidbody fistRRigiBody;

    public Transform fistRPullPos;

    public Rigidbody lowerSpineRigidBody;

    public Rigidbody upperSpineRigidBody;

    public Rigidbody headRigiBody;

    public Transform headPullPos;

    public ClawHook handGrabL;

    public Collider handGrabLColl;

    public Transform grabLPullPos;

    public ClawHook handGrabR;

    public Collider handGrabRColl;

    public Transform grabRPullPos;

    public Transform dirRefPos;



    /// <summary>
    /// Last state name sent to each animator. These start empty, so the first play request always
    /// crossfades.
    /// </summary>
    private string legsAnimation = "";

    private string armsAnimation = "";

    private string headAnimation = "";

    /// <summary>
    /// Step inside the current attack subState: 1 sets up the attack and 2 and 3 run its timed
    /// phases. The setup step of subStates 3, 4 and 5 resets timeInState.
    /// </summary>
    private int attackState;

    private float timeInState;

    /// <summary>
    /// Time.timeSinceLevelLoad before which subState 2 won't start another attack. It is set with a
    /// random pause when the charge closes in or when an attack ends.
    /// </summary>
    private float timeForNextAction;

    /// <summary>
    /// Smash-up cooldown deadline. It starts at 0, so the first attack on a tall enemy (choice 1 or
    /// 2) is a smash-up.
    /// </summary>
    private float timeForNextSamshUp;

    private float distanceToTarget2D;

    /// <summary>
    /// Random pick kept across calls. The strike step reads the value drawn in the setup step to
    /// choose which fist to pull, and Debug(4) also overwrites it.
    /// </summary>
    private float rand;

    /// <summary>
    /// Height class of the closest enemy, recomputed on every fight call: 0 below 5.7, 1 from 5.7
    /// up to 7, and 2 from 7 up.
    /// </summary>
    private int choice;

    public int prefabIndex;

    protected override void extraStartProcessing()
    {
        // Lets the spine bodies spin up to 50 rad/s instead of Unity's default cap of 7.
        lowerSpineRigidBody.maxAngularVelocity = 50f;
        upperSpineRigidBody.maxAngularVelocity = 50f;
    }

    protected override void extraFixedUpdateProcessing()
    {
        
    }

    protected override void processIdling()
    {
        // The balancing force applies only while both the sideways and front directions pass the
        // 0.4 stability test; checkBalance below runs either way.
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f)) {
            balancing(20000, 20000, 7, 7);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 5f, 1.5f, 2f);
    }

    protected override void processWalking()
    {
        // Same gating as idling, with steering and run forces added. Running uses the same shape
        // with stronger values (direction 30000 against 16000, run forces 6500/12000 against
        // 1500/2000).
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(20000f, 20000f, 10f, 10f);
            direction(16000f, 1f);
            applyRunForces(1500, 2000, 1);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 5f, 1.5f, 2f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(20000f, 20000f, 10f, 10f);
            direction(30000f, 3f);
            applyRunForces(6500f, 12000f, 5f);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 5f, 1.5f, 2f);
    }

    protected override void processAttacking()
    {
        
    }

   
    public override void idle()
    {
        activityMode = ActivityMode.IDLE;
        legsAnimatorPlay("LegsIdle", 0.3f, 1f);
        armsAnimatorPlay("ArmsIdle", 0.3f, 1f);
    }

    public override void walk()
    {
        activityMode = ActivityMode.WALK;
        legsAnimatorPlay("LegsWalk", 0.3f, 1f);
        armsAnimatorPlay("ArmsWalk", 0.3f, 1f);
    }

    public override void run()
    {
        activityMode = ActivityMode.RUN;
        legsAnimatorPlay("LegsRun", 0.3f, 1.5f);
        armsAnimatorPlay("ArmsRun", 0.3f, 1.5f);
    }
    /// <summary>
    /// Reports RUN as the activity mode while playing walking legs and idle arms. subState 2 calls
    /// it on every fight update while squaring up.
    /// </summary>
    public void runFight()
    {
        activityMode = ActivityMode.RUN;
        legsAnimatorPlay("LegsWalk", 0.3f, 1f);
        armsAnimatorPlay("ArmsIdle", 0.3f, 1f);
    }
    /// <summary>
    /// Draws a side, sets that arm's punch strength, plays the matching head-butt arm state and
    /// returns the draw. The draw also stays in the rand field, which the head-butt strike step
    /// reads to pick the fist to pull. The legs hold idle in both cases.
    /// </summary>
    float SmallAnimalHS1()
    {
        rand = Util.rand(1,2);
        if(rand == 1)
        {
            jointStrengthControl.setArmLeftAndSpinePunchStrength();
            armsAnimatorPlay("ArmsHeadButtL", 0.2f, 1f);
        }
        else if(rand == 2)
        {
            jointStrengthControl.setArmRightAndSpinePunchStrength();
            armsAnimatorPlay("ArmsHeadButtR", 0.2f, 1f);
        }
        legsAnimatorPlay("LegsIdle", 0.2f, 1f);
        return rand;
    }
    /// <summary>
    /// Plays the smash-up arm state over idle legs. It sets no joint strength and no colliders;
    /// subState 5's setup does that around this call.
    /// </summary>
    void SmallAnimalSmashUP()
    {
        legsAnimatorPlay("LegsIdle", 0.2f, 1f);
        armsAnimatorPlay("ArmsSmashUp", 0.2f, 1f);
    }
    /// <summary>
    /// Runs once per call while fighting. With an enemy known, it re-aims motionTarget at the
    /// closest damage point and resets arm and spine strength to normal; later steps in the same
    /// call may override that strength. It then classifies the enemy by height and dispatches on
    /// subState. With no enemy it rescans, and if there is still none it falls back to the default
    /// idle mode.
    /// </summary>
    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            distanceToTarget2D = Util.getDistance2D(mainRigidBody.position, motionTarget.position);
            jointStrengthControl.setArmsAndSpineNormalStrength();

            playAttackSound();

            float enemyH = enemyHeight();
            UnityEngine.Debug.Log("动物高度：" + enemyH);
            // Example: a highest point of 6.2 gives choice 1, as does exactly 5.7, while exactly 7
            // gives choice 2. Choices 1 and 2 are handled alike below.
            if (enemyH < 5.7f)
            {
                choice = 0;
            }
            else if(enemyH >= 5.7f && enemyH < 7)
            {
                choice = 1;
            }
            else if(enemyH >= 7)
            {
                choice = 2;
            }

            if (subState == 1)
            {
                run();  //准备冲刺阶段
                headAnimatorPlay("HeadIdle", 0.3f, 1f);

                // While the enemy counts as running away, the charge goes on and no attack starts.
                // Otherwise a short enemy (choice 0) must be nearer than 4 and a tall one nearer
                // than 5 before closing in, and tall ones get a shorter random pause.
                if (!isEnemyRunningAway())
                {
                    if (choice == 0 && distanceToTarget2D < 4f)  //冲刺转入具体攻击动作
                    {
                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.4f, 0.6f);
                        subState = 2;
                        return;
                    }
                    else if ((choice == 1 || choice == 2) && distanceToTarget2D < 5f)
                    {
                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.1f, 0.3f);
                        subState = 2;
                        return;
                    }
                }
            }
            else if (subState == 2)  //具体攻击动作
            {
                runFight();
                headAnimatorPlay("HeadFight", 0.3f, 1f);

                // Falling back to the charge does not return early, so the attack test below still
                // runs in this call. It needs a distance under 3, so it cannot pass.
                if (distanceToTarget2D > 7f)  //敌人距离过远回到冲刺状态
                {
                    subState = 1;
                }
   
                // An attack starts only when the pause has passed, the body is stable in both
                // directions and the enemy is within 3 in 2D.
                if ((Time.timeSinceLevelLoad > timeForNextAction && isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f) && distanceToTarget2D < 3f)) //具体的攻击动作
                {
                    if (choice == 0)
                    {
                        subState = 3;    // 头部攻击
                        attackState = 1;
                        return;
                    }
                    else if (choice == 1 || choice == 2)
                    {
                        // A tall enemy gets a smash-up whenever its cooldown has expired, and a
                        // normal punch or throw otherwise.
                        if (Time.timeSinceLevelLoad > timeForNextSamshUp)
                        {
                            subState = 5;   //SmashUp
                            attackState = 1;
                            return;

                        }
                        else
                        {
                            subState = 4;   //正常攻击
                            attackState = 1;
                            return;
                        }

                    }
                }
            }
            else if (subState == 3)
            {
                if (attackState == 1)
                {
                    // Both branches call SmallAnimalHS1, which draws again and replaces rand. The
                    // side used in step 2 is therefore the one its animation played.
                    jointStrengthControl.setArmHSStrength();
                    rand = Util.rand(1, 2);
                    if (rand == 1) 
                    {
                        SmallAnimalHS1();
                        timeInState = 0;
                        attackState = 2;
                        return;
                    }
                    else if(rand == 2)
                    {
                        SmallAnimalHS1();
                        timeInState = 0;
                        attackState = 2;
                        return;
                    }
                }
                else if (attackState == 2)
                {
                    // Head-butt strike: every call presses the feet down and steers and balances
                    // the body hard. The fist on the drawn side is pulled toward damagePosition
                    // only between 0.7 and 0.85 s. After 1.2 s the charge resumes with a 0.8 to
                    // 1.1 s pause.
                    timeInState += Time.deltaTime;

                    footLRigiBody.AddForce(new Vector3(0, -15000, 0));
                    footRRigiBody.AddForce(new Vector3(0, -15000, 0));
                    direction(10000, 10);
                    balancing(50000, 50000, 10, 10);
                    if (rand == 1)
                    {
                        if (timeInState > 0.7f && timeInState < 0.85f)
                        {
                            fistLRigiBody.AddForceAtPosition(Vector3.Normalize(damagePosition() - fistLPullPos.position) * 25000, fistLPullPos.position);
                        }
                    }
                    else if (rand == 2)
                    {
                        if (timeInState > 0.7f && timeInState < 0.85f)
                        {
                            fistRRigiBody.AddForceAtPosition(Vector3.Normalize(damagePosition() - fistRPullPos.position) * 25000, fistRPullPos.position);
                        }
                    }

                    if (timeInState > 1.2f)
                    {
                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.8f, 1.1f);
                        subState = 1;
                        timeInState = 0;
                        return;
                    }
                }
                else if (attackState == 3)
                {
                    timeInState += Time.deltaTime;

                    footLRigiBody.AddForce(new Vector3(0, -15000, 0));
                    footRRigiBody.AddForce(new Vector3(0, -15000, 0));
                    direction(10000, 10);
                    balancing(50000, 50000, 10, 10);

                    if (timeInState > 1.8f)
                    {
                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.5f, 0.8f);
                        subState = 1;
                        timeInState = 0;
                        return;
                    }
                }
            }
            else if (subState == 4)
            {
                if (attackState == 1)
                {
                    // Setup picks one of eight arm states: 1 to 3 are left punches, 4 to 6 right
                    // punches, and 7 and 8 a throw. The value stays in rand for the strike step.
                    jointStrengthControl.setSpineFastStrength();
                    legsAnimatorPlay("LegsIdle", 0.2f, 1f);

                    rand = Util.rand(1, 8);
                    if (rand == 1)
                    {
                        armsAnimatorPlay("ArmsPunchLeft1", 0.2f, 1f);
                    }
                    else if (rand == 2)
                    {
                        armsAnimatorPlay("ArmsPunchLeft2", 0.2f, 1f);
                    }
                    else if (rand == 3)
                    {
                        armsAnimatorPlay("ArmsPunchLeft3", 0.2f, 1f);
                    }
                    else if (rand == 4)
                    {
                        armsAnimatorPlay("ArmsPunchRight1", 0.2f, 1f);
                    }
                    else if (rand == 5)
                    {
                        armsAnimatorPlay("ArmsPunchRight2", 0.2f, 1f);
                    }
                    else if (rand == 6)
                    {
                        armsAnimatorPlay("ArmsPunchRight3", 0.2f, 1f);
                    }
                    else if(rand == 7)
                    {
                        armsAnimatorPlay("ArmsThrow1", 0.2f, 1f);
                    }
                    else if(rand == 8)
                    {
                        armsAnimatorPlay("ArmsThrow1", 0.2f, 1f);
                    }

                    timeInState = 0;
                    attackState = 2;
                    return;
                }
                else if (attackState == 2)  //抬手
                {
                    // Wind-up: a light downward foot force and fast spine strength for 0.3 s
                    // before the strike.
                    footLRigiBody.AddForce(new Vector3(0, -2000, 0));
                    footRRigiBody.AddForce(new Vector3(0, -2000, 0));
                    jointStrengthControl.setSpineFastStrength();
                    timeInState += Time.deltaTime;

                    if (timeInState > 0.3f)
                    {
                        timeInState = 0;
                        attackState = 3;
                        return;
                    }
                }
                else if (attackState == 3)   //出拳
                {
                    // Strike: rand 1 to 3 drives the left fist and 4 to 6 the right, at 75000
                    // toward damagePosition, during the first 0.2 s. For 7 and 8 only the
                    // animation moves the arms. timeInState grows after the force test, so the
                    // first strike call always pushes.
                    footLRigiBody.AddForce(new Vector3(0, -20000, 0));
                    footRRigiBody.AddForce(new Vector3(0, -20000, 0));
                    balancing(30000, 30000, 10, 10);
                    direction(10000, 10);


                    if (rand <= 3)
                    {
                        jointStrengthControl.setArmLeftAndSpinePunchStrength();
                        if (timeInState < 0.2f)
                        {
                            fistLRigiBody.AddForceAtPosition(Vector3.Normalize(damagePosition() - fistLPullPos.position) * 75000, fistLPullPos.position);
                        }
                    }
                    else if (rand > 3 && rand <= 6)
                    {
                        jointStrengthControl.setArmRightAndSpinePunchStrength();
                        if (timeInState < 0.2f)
                        {
                            fistRRigiBody.AddForceAtPosition(Vector3.Normalize(damagePosition() - fistRPullPos.position) * 75000, fistRPullPos.position);
                        }
                    }

                    timeInState += Time.deltaTime;

                    // After 0.5 s the charge resumes with a 0.4 to 0.6 s pause. timeInState is
                    // left as it is until the next attack's setup resets it.
                    if (timeInState > 0.5f)
                    {
                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.4f, 0.6f);
                        subState = 1;
                        return;
                    }
                }
            }
            else if(subState == 5)
            {

                if(attackState == 1)
                {
                    // Smash-up setup: enables both grab colliders and starts disableHandGrabColl,
                    // which turns them off 0.75 s later whatever step the attack has reached.
                    jointStrengthControl.setSpineFastStrength();
                    legsAnimatorPlay("LegsIdle", 0.2f, 1f);
                    SmallAnimalSmashUP();
                    handGrabLColl.enabled = true;
                    handGrabRColl.enabled = true;
                    StartCoroutine(disableHandGrabColl(0.75f));
                    timeInState = 0;
                    attackState = 2;
                    return;
                }
                else if(attackState == 2)
                {
                    footLRigiBody.AddForce(new Vector3(0, -20000, 0));
                    footRRigiBody.AddForce(new Vector3(0, -20000, 0));
                    // Each fist is pushed at its grab pull point along the line from its claw
                    // toward damagePosition. After 0.5 s both claws stop piercing.
                    fistRRigiBody.AddForceAtPosition(Vector3.Normalize(damagePosition() - handGrabR.transform.position) * 10000, grabRPullPos.position);
                    fistLRigiBody.AddForceAtPosition(Vector3.Normalize(damagePosition() - handGrabL.transform.position) * 10000, grabLPullPos.position);
                    jointStrengthControl.setSpineFastStrength();
                    timeInState += Time.deltaTime;
                    if (timeInState > 0.5f)
                    {
                        timeInState = 0;
                        handGrabL.stopPiercing();
                        handGrabR.stopPiercing();
                        attackState = 3;
                        return;
                    }
                }
                else if(attackState == 3)
                {
                    footLRigiBody.AddForce(new Vector3(0, -20000, 0));
                    footRRigiBody.AddForce(new Vector3(0, -20000, 0));
                    balancing(30000, 30000, 10, 10);
                    direction(10000, 10);

                    timeInState += Time.deltaTime;

                    // After 0.75 s of recovery the smash-up cooldown is set to 10 to 12 s.
                    // Tall-enemy attacks in that window are normal punches or throws.
                    if (timeInState > 0.75f)
                    {
                        timeForNextSamshUp = Time.timeSinceLevelLoad + Util.rand(10f, 12f);
                        subState = 1;
                        return;
                    }
                }
            }
        }
        else
        {
            // No enemy in memory: rescan. Only if the result is still empty does it restore normal
            // strength, reset to the charge substate and leave the fight for defaultIdleState.
            enemySearcher.scanForEnemies();

            if (enemySearcher.getClosestEnemy() == null)
            {
                jointStrengthControl.setArmsAndSpineNormalStrength();
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    /// <summary>
    /// Called on every fight update; any pacing of the sounds is left to
    /// animAudio.processIdleSounds.
    /// </summary>
    private void playAttackSound()
    {
        animAudio.processIdleSounds();

    }

    /// <summary>
    /// Measures the angle between the enemy's forward direction and this animal's. Under 70 degrees
    /// both face roughly the same way, which counts as the enemy fleeing. Enemies with prefab index
    /// 48 or 162 never count, and with no enemy the answer is false.
    /// </summary>
    private bool isEnemyRunningAway()
    {
        if (enemySearcher.getClosestEnemy() == null)
        {
            return false;
        }
        Vector3 closestEnemyDirection = enemySearcher.getClosestEnemy().getAnimalScript().forwardDirection();
        Vector3 thisAnimalDirection = forwardDirection();
        float angle = Vector3.Angle(closestEnemyDirection, thisAnimalDirection);

        return (enemySearcher.getClosestEnemy() != null
            && enemySearcher.getClosestEnemy().getAnimalScript().getPrefabIndex() != 48
            && enemySearcher.getClosestEnemy().getAnimalScript().getPrefabIndex() != 162
            && angle < 70);
    }

    /// <summary>
    /// Aim point for strikes. An enemy heavier than 200 mass units is aimed at at its closest
    /// damage point, a lighter one at its midpoint. A closest enemy must exist; the fight code
    /// calls this only inside the branch where one does.
    /// </summary>
    private Vector3 damagePosition()
    {
        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200)
        {
            return enemySearcher.getClosestDamagePointPosition();
        }
        else
        {
            return enemySearcher.getClosestEnemyMidPointPosition();
        }

    }

    /// <summary>
    /// Coroutine started by the smash-up setup. It turns both grab colliders off after waitTime
    /// seconds.
    /// </summary>
    private IEnumerator disableHandGrabColl(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        handGrabLColl.enabled = false;
        handGrabRColl.enabled = false;
    }

    /// <summary>
    /// Crossfades only when the state name or the speed differs from the last request, so a call
    /// every update with the same arguments leaves the running blend alone. For example, repeated
    /// run() calls send LegsRun at speed 1.5 once, then nothing until another state or speed is
    /// asked for.
    /// </summary>
    private void legsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        if (legsAnimation != anim || legsAnimator.speed != speed)
        {
            legsAnimation = anim;
            legsAnimator.CrossFade(anim, crossPhade);
            legsAnimator.speed = speed;
        }
    }

    /// <summary>
    /// Same change test as legsAnimatorPlay, applied to the arms.
    /// </summary>
    private void armsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        if (armsAnimation != anim || armsAnimator.speed != speed)
        {
            armsAnimation = anim;
            armsAnimator.CrossFade(anim, crossPhade);
            armsAnimator.speed = speed;
        }
    }

    /// <summary>
    /// Same change test for the head, using the inherited headAnimator.
    /// </summary>
    private void headAnimatorPlay(string anim, float crossPhade, float speed)
    {
        if (headAnimation != anim || headAnimator.speed != speed)
        {
            headAnimation = anim;
            headAnimator.CrossFade(anim, crossPhade);
            headAnimator.speed = speed;
        }
    }
    // 计算高度
    private float enemyHeight()
    {
        // Returns the y of the closest enemy's highest point, or 0 with no enemy, which the fight
        // code classes as choice 0.
        if (enemySearcher.getClosestEnemy() != null)
        {
            return enemySearcher.getClosestEnemy().getHighestPoint().y;
        }
        else
        {
            return 0f;
        }
    }


    /// <summary>
    /// Fixed tuning values this animal hands to the base class.
    /// </summary>
    public override float minWonderDistance()
    {
        return 6f;
    }
    public override float maxWonderDistance()
    {
        return 9f;
    }

    public override float minTimeTillHeadTurn()
    {
        return 1.5f;
    }

    public override float maxTimeTillHeadTurn()
    {
        return 3f;
    }

    public override float headTurnAnimPhade()
    {
        return 1f;
    }

    public override float targetReachedDistance()
    {
        return 1f;
    }

    public override float walkAgainDistance()
    {
        return 4f;
    }

    protected override void hitTheGroundExtraProcessing()
    {
        // Fall damage grows with the square of maxFallSpeed. At 10, 100 / 200 = 0.5 of the default
        // initial health is applied; at 20, twice that health.
        damageProcessorScript.processDamageExtra(((maxFallSpeed * maxFallSpeed) / 200f) * damageProcessorScript.getDefaultInitHealth());
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 2.5f;
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the prop override; for example, a scale of 2 gives 14.
        return 7f * getPropsOverride().getScale();
    }

    public override void increaseAliveCount()
    {
        aliveCount++;
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return this.jointStrengthControl;
    }

    public override float getPrice()
    {
        return 180f;
    }


    public override int getPrefabIndex()
    {
        return prefabIndex;
    }

    /// <summary>
    /// Test hook: 1 idle, 2 walk, 3 run, 4 a random punch from the six punch states, 5 the smash-up
    /// animation; any other value does nothing. Action 4 sets no fight state, so only the animation
    /// plays, and it overwrites the shared rand field.
    /// </summary>
    public void Debug(int action)
    {
        if(action == 1)
        {
            idle();
        }
        else if (action == 2)
        {
            walk();
        }
        else if (action == 3)
        {
            run();
        }
        else if (action == 4)
        {
            jointStrengthControl.setSpineFastStrength();
            legsAnimatorPlay("LegsIdle", 0.2f, 1f);

            rand = Util.rand(1, 6);
            if (rand == 1)
            {
                armsAnimatorPlay("ArmsPunchLeft1", 0.2f, 1f);
            }
            else if (rand == 2)
            {
                armsAnimatorPlay("ArmsPunchLeft2", 0.2f, 1f);
            }
            else if (rand == 3)
            {
                armsAnimatorPlay("ArmsPunchLeft3", 0.2f, 1f);
            }
            else if (rand == 4)
            {
                armsAnimatorPlay("ArmsPunchRight1", 0.2f, 1f);
            }
            else if (rand == 5)
            {
                armsAnimatorPlay("ArmsPunchRight2", 0.2f, 1f);
            }
            else if (rand == 6)
            {
                armsAnimatorPlay("ArmsPunchRight3", 0.2f, 1f);
            }
        }
        else if (action == 5)
        {
            SmallAnimalSmashUP();
        }
    }
}
