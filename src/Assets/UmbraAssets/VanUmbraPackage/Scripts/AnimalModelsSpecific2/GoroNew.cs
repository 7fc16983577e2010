/*
 * Drives a ragdoll-style brawler on top of the GenericAnimal base: movement modes apply balancing
 * and steering forces, and the fight routine runs a timed state machine that approaches, grabs,
 * throws, punches, head-butts or celebrates. Each fight tick reads the closest enemy from
 * enemySearcher, writes its position into motionTarget and then runs one step of the branch chosen
 * by subState, with attackState splitting each attack into setup, active and recovery phases.
 * Separate Animator components for legs, arms, head and jaw are driven through cached play
 * helpers, while jointStrengthControl changes joint stiffness per attack phase. A second,
 * player-driven grab combo runs through BiteInFps, with its own state counter, and it shares
 * attackState and the helpers with the AI routine.
 */
using System.Collections;
using System.Collections.Generic;
using UmbraEvolution.UmbraMazeMagician;
using UnityEngine;

public class GoroNew : GenericAnimal
{
    /// <summary>
    /// Sets joint stiffness presets (normal, grab, punch, fast spine) that the fight states switch
    /// between; also handed to the base class through getJointStrengthControl.
    /// </summary>
    public GoroNewJointStrengthControl jointStrengthControl;

    /// <summary>
    /// The three celebration clips are picked at random in sub-state 1001 and played together with
    /// the matching legs, arms, head and jaw celebration animations.
    /// </summary>
    public AudioClip celebration1;
    public AudioClip celebration2;
    public AudioClip celebration3;

    /// <summary>
    /// Six attack shouts chosen at random by playAttackSound; clips 1–2, 3–4 and 5–6 share the jaw
    /// animations AttackSound12, AttackSound34 and AttackSound56.
    /// </summary>
    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;
    public AudioClip attackSound5;
    public AudioClip attackSound6;

    public AudioClip headButtSound;

    /// <summary>
    /// Each body region has its own Animator so arms can run an attack while legs keep a stance;
    /// they are driven through legsAnimatorPlay and armsAnimatorPlay.
    /// </summary>
    public Animator legsAnimator;
    public Animator armsAnimator;
    public Animator jawAnimator;

    /// <summary>
    /// Feet are pushed downward during attacks to plant the body; the force grows with the move,
    /// from 2000 for a jab wind-up up to 40000 for the double punch down.
    /// </summary>
    public Rigidbody footLRigiBody;
    public Rigidbody footRRigiBody;

    /// <summary>
    /// Fists receive a pull force at their PullPos transforms toward damagePosition() during the
    /// punch strike phase of sub-state 10.
    /// </summary>
    public Rigidbody fistLRigiBody;
    public Transform fistLPullPos;
    public Rigidbody fistRRigiBody;
    public Transform fistRPullPos;

    public Rigidbody lowerSpineRigidBody;
    public Rigidbody upperSpineRigidBody;
    /// <summary>
    /// The head is pulled toward motionTarget at headPullPos: lightly on every fight tick and
    /// strongly during the head-butt.
    /// </summary>
    public Rigidbody headRigiBody;
    public Transform headPullPos;

    /// <summary>
    /// The grabbing hand: isPiercing() reports a successful hold, which unlocks the follow-up
    /// attacks, and stopPiercing() releases it.
    /// </summary>
    public ClawHook handGrab;
    /// <summary>
    /// Enabled only for one second per grab attempt by disableHandGrabColl, so the hand can latch
    /// on only during the grab.
    /// </summary>
    public Collider handGrabColl;
    public Transform grabPullPos;

    /// <summary>
    /// Holds a point 10 units ahead of the body captured when a throw, smash or suplex starts;
    /// motionTarget is set to it so steering keeps the original facing while the enemy is held.
    /// </summary>
    public Transform dirRefPos;

    // Prefab Index
    public int prefabIndex;

    /// <summary>
    /// Shared by every instance; adjusted through increaseAliveCount and decreaseAliveCount and
    /// used to scale the celebration chance.
    /// </summary>
    static int aliveCount;

    /// <summary>
    /// Names of the last animation requested per Animator, compared by the play helpers so a
    /// repeated request does not restart the cross-fade.
    /// </summary>
    string legsAnimation = "";
    string armsAnimation = "";
    string headAnimation = "";

    /// <summary>
    /// Phase within the current attack: 1 runs one-time setup, 2 the active part and 3, where used,
    /// a recovery period before returning to sub-state 2.
    /// </summary>
    int attackState;
    /// <summary>
    /// Seconds in the current phase; some states count it up from 0, while others load a random
    /// duration and count it down to below 0.
    /// </summary>
    float timeInState;
    /// <summary>
    /// Absolute time (timeSinceLevelLoad) before which sub-state 2 will not start a new attack,
    /// giving a pause between moves.
    /// </summary>
    float timeForNextAction;
    /// <summary>
    /// Horizontal distance from the body to the enemy damage point, refreshed at the start of every
    /// fight tick that has an enemy.
    /// </summary>
    float distanceToTarget2D;
    /// <summary>
    /// Keeps the punch variant rolled in sub-state 10 so the strike phase knows which fist to
    /// drive: values up to 3 use the left fist, the others the right.
    /// </summary>
    float rand;

    /// <summary>
    /// Static, so one shout delays shouts from every instance; the per-instance nextTimeCanSound
    /// spaces out each one's own shouts further.
    /// </summary>
    static float nextTimeCanSoundGlobal;
    float nextTimeCanSound;

    //FPS
    bool IsInFPS = false;
    /// <summary>
    /// One-shot request from player input; BiteInFps consumes it and resets it to false on its next
    /// call.
    /// </summary>
    public bool UserUseBite = false;
    /// <summary>
    /// Absolute time before which a new player grab may begin; set 2.0–2.1 s past the start of each
    /// grab.
    /// </summary>
    float timeTillNextPKFPS = 0f;
    float timeInStateFPS;
    /// <summary>
    /// Player combo phase: 0 waits to start a grab, 1 grabs, 2 throws a light enemy and 3 holds and
    /// punches a heavier one.
    /// </summary>
    int stateFps;
    /// <summary>
    /// Stays true from the player's request until the combo ends or no enemy remains; while it is
    /// true, the grab is retried each call until it is in range and off cooldown.
    /// </summary>
    bool isStartAttack = false;

    //END FPS

    protected override void extraStartProcessing()
    {
        // Unity limits rigidbody spin to 7 rad/s by default; the spine bodies need a higher cap to
        // swing quickly during attacks.
        lowerSpineRigidBody.maxAngularVelocity = 50;
        upperSpineRigidBody.maxAngularVelocity = 50;
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    protected override void processIdling()
    {
        // Balancing is applied only while the body leans less than the 0.4 limit on both axes;
        // checkBalance below runs on every tick regardless, with its own thresholds.
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(20000f, 20000f, 7f, 7f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 5f, 1.5f, 2f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(20000f, 20000f, 10f, 10f);
            direction(6000f, 5f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 5f, 1.5f, 2f);
    }

    protected override void processRunning()
    {
        // Running adds run forces on top of stronger steering than walking (10000 and 7 against
        // 6000 and 5).
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(20000f, 20000f, 10f, 10f);
            direction(10000f, 7f);
            applyRunForces(1500f, 1000f, 5f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 10000f, 5f, 1.5f, 2f);
    }

    protected override void processAttacking()
    {
    }

    public override void idle()
    {
        activityMode = ActivityMode.IDLE;

        // In FPS mode the arms are left to the player combo, so only legs and head are animated;
        // the head is held in its fight pose.
        if (IsInFPS)
        {
            legsAnimatorPlay("LegsIdle", 0.3f, 1f);
            headAnimator.CrossFade("HeadFight", 0.3f);
            headAnimator.speed = 1.0f;
        }
        else
        {
            legsAnimatorPlay("LegsIdle", 0.3f, 1f);
            armsAnimatorPlay("ArmsIdle", 0.3f, 1f);
        }
    }

    public override void walk()
    {
        activityMode = ActivityMode.WALK;

        if (IsInFPS)
        {
            legsAnimatorPlay("LegsWalk", 0.3f, 1f);
            headAnimator.CrossFade("HeadFight", 0.3f);
            headAnimator.speed = 1.0f;
        }
        else
        {
            legsAnimatorPlay("LegsWalk", 0.3f, 1f);
            armsAnimatorPlay("ArmsWalk", 0.3f, 1f);
        }
    }

    public override void run()
    {
        activityMode = ActivityMode.RUN;

        if (IsInFPS)
        {
            // Legs play at triple speed for the run cycle, and the arms match that speed outside
            // FPS mode.
            legsAnimatorPlay("LegsRun", 0.3f, 3f);
            headAnimatorPlay("HeadFight", 0.3f, 1f);
        }else
        {
            legsAnimatorPlay("LegsRun", 0.3f, 3f);
            armsAnimatorPlay("ArmsRun", 0.3f, 3f);
        }
    }

    /// <summary>
    /// Fighting approach: a different leg run clip with the arms kept in fight stance, used by
    /// sub-state 2 while closing the last few units.
    /// </summary>
    public void runFight()
    {
        activityMode = ActivityMode.RUN;

        legsAnimatorPlay("LegsRun2", 0.3f, 3f);
        armsAnimatorPlay("ArmsFightStance", 0.3f, 1f);
    }

    protected override void processFightState()
    {
        // All attack branches sit inside this check, so they only run while an enemy is known; the
        // else branch rescans for enemies once none is found.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            distanceToTarget2D = Util.getDistance2D(mainRigidBody.position, motionTarget.position);

            jointStrengthControl.setArmsAndSpineNormalStrength();
            // A light continuous pull keeps the head turned toward the target throughout the
            // fight.
            headRigiBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - headPullPos.position) * 500f, headPullPos.position);

            playAttackSound();

            // Sub-state 1 runs toward the enemy and switches to the fight approach under 8 units;
            // sub-state 2 drops back to 1 only beyond 9, so the 8–9 band prevents flickering
            // between them.
            if (subState == 1)
            {
                run();
                headAnimatorPlay("HeadIdle", 0.3f, 1f);

                if (distanceToTarget2D < 8f)
                {
                    // The first attack waits a random 0.4–0.6 s after entering fighting range.
                    timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.4f, 0.6f);
                    subState = 2;
                }
            }
            else if(subState == 2)
            {
                runFight();
                headAnimatorPlay("HeadFight", 0.3f, 1f);

                if (distanceToTarget2D > 9f)
                {
                    subState = 1;
                }

                // An attack starts only when the pause has passed, the body is upright on both
                // axes and the target is within 4 units; attackState 1 makes the chosen state run
                // its setup on the next tick.
                if(Time.timeSinceLevelLoad > timeForNextAction && isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f) && distanceToTarget2D < 4f)
                {
                    attackState = 1;

                    float attackRoll = Util.rand(0f, 1f);

                    // Heavy enemies (over 400) get grab 40%, double punch down 25% and single
                    // punches 35%; lighter enemies get grab 60% and double punch down 40%.
                    // Example: mass 500 and a roll of 0.5 give sub-state 9.
                    if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 400f)
                    {
                        if (attackRoll < 0.4f)
                        {
                            subState = 3;
                        }
                        else if(attackRoll < 0.65f)
                        {
                            subState = 9;
                        }
                        else
                        {
                            subState = 10;
                        }
                    }
                    else
                    {
                        if (attackRoll < 0.6f)
                        {
                            subState = 3;
                        }
                        else
                        {
                            subState = 9;
                        }
                    }
                }
            }
            else if(subState == 3)
            {
                if(attackState == 1)
                {
                    armsAnimatorPlay("ArmsGrab", 0.1f, 1f);

                    // The collider is live for only one second; the coroutine turns it off again
                    // even if the grab phase ends earlier.
                    handGrabColl.enabled = true;
                    StartCoroutine(disableHandGrabColl(1f));

                    timeInState = 0f;

                    attackState = 2;
                }
                else if(attackState == 2)
                {
                    jointStrengthControl.setArmRightAndSpineGrabStrength();
                    balancing(20000f, 20000f, 10f, 10f);
                    footLRigiBody.AddForce(new Vector3(0f, -2000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -2000f, 0f));
                    // Pulls the right fist toward the enemy at grabPullPos with feet planted; the
                    // grab phase gives up after one second without a hold.
                    fistRRigiBody.AddForceAtPosition(Vector3.Normalize(damagePosition() - handGrab.transform.position) * 10000f, grabPullPos.position);

                    timeInState += Time.deltaTime;

                    if(timeInState > 1f)
                    {
                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.8f, 1.1f);
                        subState = 2;
                    }
                    else if (handGrab.isPiercing()) 
                    {
                        // Once the hand holds, the follow-up is chosen by enemy mass from ranges
                        // of states 4–8 (throw, smash down, hold and punch, head-butt, suplex);
                        // attackState 1 makes the chosen one run its setup first.
                        attackState = 1;

                        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 100f)
                        {
                            subState = Util.rand(4, 6);
                        }
                        else if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 200f)
                        {
                            subState = Util.rand(4, 8);
                        }
                        else if(enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 400f)
                        {
                            subState = Util.rand(6, 8);
                        }
                        else
                        {
                            subState = Util.rand(6, 7);
                        }
                    }
                }
            }
            else if(subState == 4)
            {
                if(attackState == 1)
                {
                    // Throw: the facing at grab time is frozen into dirRefPos so steering keeps
                    // the body aimed there while the arms animate.
                    dirRefPos.position = mainRigidBody.position + forwardDirection() * 10f;

                    legsAnimatorPlay("LegsIdle", 0.1f, 1f);

                    if(Util.rand(0f, 1f) > 0.5f)
                    {
                        armsAnimatorPlay("ArmsThrow1", 0.1f, 1f);
                    }
                    else
                    {
                        armsAnimatorPlay("ArmsThrow2", 0.1f, 1f);
                    }

                    timeInState = 0f;

                    attackState = 2;
                }
                else if(attackState == 2)
                {
                    motionTarget.position = dirRefPos.position;
                    direction(10000f, 10f);
                    footLRigiBody.AddForce(new Vector3(0f, -7000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -7000f, 0f));

                    timeInState += Time.deltaTime;

                    // Grab strength is kept for the first 0.3 s of the throw, the hold is released
                    // after 0.7 s and the state returns to sub-state 2 after 1.1 s.
                    if(timeInState < 0.3f)
                    {
                        jointStrengthControl.setArmRightAndSpineGrabStrength();
                    }

                    if(timeInState > 0.7f)
                    {
                        handGrab.stopPiercing();
                    }

                    if(timeInState > 1.1f)
                    {
                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.8f, 1.1f);
                        subState = 2;
                    }
                }
            }
            else if(subState == 5)
            {
                if(attackState == 1)
                {
                    dirRefPos.position = mainRigidBody.position + forwardDirection() * 10f;

                    legsAnimatorPlay("LegsIdle", 0.1f, 1f);
                    armsAnimatorPlay("ArmsSmashDown", 0.1f, 1f);

                    timeInState = 0f;

                    attackState = 2;
                }
                else if(attackState == 2)
                {
                    motionTarget.position = dirRefPos.position;
                    direction(10000f, 10f);
                    // Smash down uses stronger balancing and heavier foot planting than the throw;
                    // the spine switches to fast strength after 0.75 s.
                    balancing(50000f, 50000f, 10f, 10f);
                    footLRigiBody.AddForce(new Vector3(0f, -10000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -10000f, 0f));

                    if(timeInState > 0.75f)
                    {
                        jointStrengthControl.setSpineFastStrength();
                    }

                    timeInState += Time.deltaTime;

                    // Ends after 1.5 s or as soon as the hand no longer holds, for example when
                    // the enemy breaks free.
                    if(timeInState > 1.5f || !handGrab.isPiercing())
                    {
                        handGrab.stopPiercing();

                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.8f, 1.1f);
                        subState = 2;
                    }
                }
            }
            else if(subState == 6)
            {
                if(attackState == 1)
                {
                    // Hold and punch: light enemies (under 200) get the small animation, heavier
                    // ones one of two big variants at even odds.
                    activityMode = ActivityMode.IDLE;
                    legsAnimatorPlay("LegsIdle", 0.1f, 1f);

                    if(enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 200f)
                    {
                        armsAnimatorPlay("ArmsHoldAndPunchSmall", 0.1f, 1f);
                    }
                    else if (Util.rand(0f, 1f) > 0.5f)
                    {
                        armsAnimatorPlay("ArmsHoldAndPunchBig", 0.1f, 1f);
                    }
                    else
                    {
                        armsAnimatorPlay("ArmsHoldAndPunchBig2", 0.1f, 1f);
                    }

                    // Loads a random 3–4 s duration that the active phase counts down to below
                    // zero.
                    timeInState = Util.rand(3f, 4f);

                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    footLRigiBody.AddForce(new Vector3(0f, -5000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -5000f, 0f));

                    timeInState -= Time.deltaTime;

                    // Ends when the countdown runs out or the grip is lost, whichever comes first;
                    // the hold is released in both cases.
                    if (timeInState < 0f || !handGrab.isPiercing())
                    {
                        handGrab.stopPiercing();

                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.8f, 1.1f);
                        subState = 2;
                    }
                }
            }
            else if(subState == 7)
            {
                if(attackState == 1)
                {
                    legsAnimatorPlay("LegsIdle", 0.2f, 1f);
                    armsAnimatorPlay("ArmsHeadButt", 0.2f, 1f);
                    headAnimatorPlay("HeadButt", 0.2f, 1f);

                    timeInState = 0f;

                    attackState = 2;
                }
                else if(attackState == 2)
                {
                    footLRigiBody.AddForce(new Vector3(0f, -5000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -5000f, 0f));

                    balancing(20000f, 20000f, 10f, 10f);

                    timeInState += Time.deltaTime;

                    // After 0.5 s of wind-up the spine stiffens and the head is driven hard toward
                    // motionTarget, the enemy damage point set at the top of the tick.
                    if(timeInState > 0.5f)
                    {
                        jointStrengthControl.setSpinePunchStrength();
                        headRigiBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - headPullPos.position) * 8000f, headPullPos.position);
                    }

                    // Once past 0.75 s with the enemy still held, deals 300 damage scaled by the
                    // damage multiplier, releases the hold and plays the head-butt sound.
                    if(timeInState > 0.75f && handGrab.isPiercing())
                    {
                        handGrab.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(300f * getPropsOverride().getDamageMultiplier());

                        handGrab.stopPiercing();
                        AudioManager.addAudioJob(new AudioJob(headButtSound, headRigiBody.position, 0.5f, 0.7f));
                    }

                    // Leaves after 1.3 s, or early when the grip is lost before the 0.75 s impact
                    // time.
                    if(timeInState > 1.3f ||  (timeInState < 0.75f && !handGrab.isPiercing()))
                    {
                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.8f, 1.1f);
                        subState = 2;
                    }
                }
            }
            else if(subState == 8)
            {
                if(attackState == 1)
                {
                    dirRefPos.position = mainRigidBody.position + forwardDirection() * 10f;
                    // The suplex sets ATTACK activity mode and plays dedicated leg and arm
                    // animations in place of the idle legs used by the other held attacks.
                    activityMode = ActivityMode.ATTACK;

                    legsAnimatorPlay("LegsSuplex", 0.1f, 1f);
                    armsAnimatorPlay("ArmsSuplex", 0.1f, 1f);

                    timeInState = 0f;

                    attackState = 2;
                }
                else if(attackState == 2)
                {
                    motionTarget.position = dirRefPos.position;
                    direction(10000f, 10f);
                    // Forward balancing is zeroed while sideways balancing stays on, so the torque
                    // applied after 0.5 s can rotate the body about its local x axis without being
                    // resisted forward.
                    balancing(0f, 20000f, 0f, 10f);

                    footLRigiBody.AddForce(new Vector3(0f, -20000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -20000f, 0f));

                    timeInState += Time.deltaTime;

                    if(timeInState > 0.5f)
                    {
                        mainRigidBody.AddRelativeTorque(new Vector3(-150000f, 0f, 0f));
                    }

                    if(timeInState > 1.5f || !handGrab.isPiercing())
                    {
                        handGrab.stopPiercing();

                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.8f, 1.1f);
                        subState = 2;
                    }
                }
            }
            else if(subState == 9)
            {
                if(attackState == 1)
                {
                    legsAnimatorPlay("LegsIdle", 0.2f, 1f);

                    // Uses one of two double-punch-down animations depending on whether the enemy
                    // mass is under 500.
                    if(enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 500f)
                    {
                        armsAnimatorPlay("ArmsDoublePunchDown1", 0.2f, 1f);
                    }
                    else
                    {
                        armsAnimatorPlay("ArmsDoublePunchDown2", 0.2f, 1f);
                    }

                    timeInState = Util.rand(1.5f, 2.5f);

                    attackState = 2;
                }
                else if(attackState == 2)
                {
                    footLRigiBody.AddForce(new Vector3(0f, -40000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -40000f, 0f));
                    // Very heavy foot planting and strong forward balancing keep the body grounded
                    // while the arms slam down.
                    balancing(50000f, 20000f, 20f, 10f);
                    direction(10000f, 10);

                    jointStrengthControl.setSpineFastStrength();

                    timeInState -= Time.deltaTime;

                    // The active phase ends when its random 1.5–2.5 s countdown expires or the
                    // enemy moves beyond 4.5 units; the arms then return to fight stance for a 0.5
                    // s recovery.
                    if(timeInState < 0f || distanceToTarget2D > 4.5f)
                    {
                        armsAnimatorPlay("ArmsFightStance", 0.2f, 1f);

                        timeInState = 0f;

                        attackState = 3;
                    }
                }
                else if(attackState == 3)
                {
                    footLRigiBody.AddForce(new Vector3(0f, -10000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -10000f, 0f));
                    balancing(50000f, 20000f, 20f, 10f);

                    timeInState += Time.deltaTime;

                    if(timeInState > 0.5f)
                    {
                        // Recovery from punches leads to a shorter pause before the next attack
                        // (0.4–0.6 s) than the grab follow-ups (0.8–1.1 s).
                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.4f, 0.6f);
                        subState = 2;
                    }
                }
            }
            else if(subState == 10)
            {
                if(attackState == 1)
                {
                    legsAnimatorPlay("LegsIdle", 0.2f, 1f);

                    // Stored in the field rather than a local because the strike phase two states
                    // later must know which fist was chosen.
                    rand = Util.rand(1, 6);

                    if(rand == 1)
                    {
                        armsAnimatorPlay("ArmsPunchLeft1", 0.2f, 1f);
                    }
                    else if(rand == 2)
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

                    timeInState = 0f;

                    attackState = 2;
                }
                else if(attackState == 2)
                {
                    footLRigiBody.AddForce(new Vector3(0f, -2000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -2000f, 0f));

                    jointStrengthControl.setSpineFastStrength();

                    timeInState += Time.deltaTime;

                    // Wind-up lasts 0.3 s with only light foot planting before the strike phase
                    // begins.
                    if(timeInState > 0.3f)
                    {
                        timeInState = 0f;
                        attackState = 3;
                    }
                }
                else if(attackState == 3)
                {
                    footLRigiBody.AddForce(new Vector3(0f, -20000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -20000f, 0f));
                    balancing(30000f, 30000f, 10f, 10f);
                    direction(10000f, 10f);

                    // During the strike the chosen fist is pushed toward damagePosition() at 75000
                    // only for the first 0.2 s, then the state lasts until 0.5 s in total.
                    if(rand <= 3f)
                    {
                        jointStrengthControl.setArmLeftAndSpinePunchStrength();
                        if (timeInState < 0.2f)
                        {
                            fistLRigiBody.AddForceAtPosition(Vector3.Normalize(damagePosition() - fistLPullPos.position) * 75000f, fistLPullPos.position);
                        }
                    }
                    else
                    {
                        jointStrengthControl.setArmRightAndSpinePunchStrength();
                        if (timeInState < 0.2f)
                        {
                            fistRRigiBody.AddForceAtPosition(Vector3.Normalize(damagePosition() - fistRPullPos.position) * 75000f, fistRPullPos.position);
                        }
                    }

                    timeInState += Time.deltaTime;

                    if (timeInState > 0.5f)
                    {
                        timeForNextAction = Time.timeSinceLevelLoad + Util.rand(0.4f, 0.6f);
                        subState = 2;
                    }
                }
            }
        }
        else if(subState < 1000)
        {
            // With no closest enemy the searcher is rescanned; only when the rescan also finds
            // nothing does the fight end, with joints reset to normal.
            enemySearcher.scanForEnemies();

            if(enemySearcher.getClosestEnemy() == null)
            {
                jointStrengthControl.setArmsAndSpineNormalStrength();
                subState = 1000;
            }
        }

        // Checked after the branches above so the state set to 1000 in this same tick starts its
        // stance pose at once.
        if(subState == 1000)
        {
            activityMode = ActivityMode.IDLE;
            legsAnimatorPlay("LegsIdle", 0.3f, 1f);
            armsAnimatorPlay("ArmsFightStance", 0.3f, 1f);
            headAnimatorPlay("HeadFight", 0.3f, 1f);

            // Holds the fight stance for a random 0.5–1 s before deciding whether to celebrate.
            timeInState = Util.rand(0.5f, 1f);

            subState = 1001;
        }
        else if(subState == 1001)
        {
            timeInState -= Time.deltaTime;

            if(timeInState < 0f)
            {
                // Chance to celebrate is sqrt(1/aliveCount): one living instance always passes the
                // roll, four give 0.5, nine about 0.33; it also requires an upright body.
                if (Util.rand(0f, 1f) <= Mathf.Sqrt(1f/aliveCount) && isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
                {
                    int r = Util.rand(1, 3);

                    if(r == 1)
                    {
                        AudioManager.addAudioJob(new AudioJob(celebration1, headRigiBody.position, 0.5f, 0.7f));

                        legsAnimatorPlay("LegsCelebration1", 0.1f, 1f);
                        armsAnimatorPlay("ArmsCelebration1", 0.1f, 1f);
                        headAnimatorPlay("HeadCelebration1", 0.1f, 1f);
                        jawAnimator.Play("JawCelebration1");
                    }
                    else if(r == 2)
                    {
                        AudioManager.addAudioJob(new AudioJob(celebration2, headRigiBody.position, 0.5f, 0.7f));

                        legsAnimatorPlay("LegsCelebration2", 0.1f, 1f);
                        armsAnimatorPlay("ArmsCelebration2", 0.1f, 1f);
                        headAnimatorPlay("HeadCelebration2", 0.1f, 1f);
                        jawAnimator.Play("JawCelebration2");
                    }
                    else if(r == 3)
                    {
                        AudioManager.addAudioJob(new AudioJob(celebration3, headRigiBody.position, 0.5f, 0.7f));

                        legsAnimatorPlay("LegsCelebration3", 0.1f, 1f);
                        armsAnimatorPlay("ArmsCelebration3", 0.1f, 1f);
                        headAnimatorPlay("HeadCelebration3", 0.1f, 1f);
                        jawAnimator.Play("JawCelebration3");
                    }

                    timeInState = 0f;

                    // Sub-state 1002 lets the celebration play for 3 seconds; both ways out reset
                    // subState to 1 and return to the default idle mode.
                    subState = 1002;
                }
                else
                {
                    subState = 1;
                    mode = defaultIdleState;
                }
            }
        }
        else if(subState == 1002)
        {
            timeInState += Time.deltaTime;

            if(timeInState > 3f)
            {
                subState = 1;
                mode = defaultIdleState;
            }
        }
    }

    void playAttackSound()
    {
        // Needs both this instance's cooldown (2.5–5 s) and the shared cooldown (0.5–1 s) to have
        // passed; it is called every fight tick, so most calls do nothing.
        if (Time.timeSinceLevelLoad > nextTimeCanSound && Time.timeSinceLevelLoad > nextTimeCanSoundGlobal)
        {
            nextTimeCanSound = Time.timeSinceLevelLoad + Util.rand(2.5f, 5f);
            nextTimeCanSoundGlobal = Time.timeSinceLevelLoad + Util.rand(0.5f, 1f);

            // Picks one of six shouts and plays the jaw animation shared by its pair together with
            // the clip at the head.
            int r = Util.rand(1, 6);

            if (r == 1)
            {
                jawAnimator.Play("AttackSound12");
                AudioManager.addAudioJob(new AudioJob(attackSound1, headRigiBody.position, 0.4f, 0.7f));
            }
            else if(r == 2)
            {
                jawAnimator.Play("AttackSound12");
                AudioManager.addAudioJob(new AudioJob(attackSound2, headRigiBody.position, 0.4f, 0.7f));
            }
            else if(r == 3)
            {
                jawAnimator.Play("AttackSound34");
                AudioManager.addAudioJob(new AudioJob(attackSound3, headRigiBody.position, 0.4f, 0.7f));
            }
            else if(r == 4)
            {
                jawAnimator.Play("AttackSound34");
                AudioManager.addAudioJob(new AudioJob(attackSound4, headRigiBody.position, 0.4f, 0.7f));
            }
            else if(r == 5)
            {
                jawAnimator.Play("AttackSound56");
                AudioManager.addAudioJob(new AudioJob(attackSound5, headRigiBody.position, 0.4f, 0.7f));
            }
            else if(r == 6)
            {
                jawAnimator.Play("AttackSound56");
                AudioManager.addAudioJob(new AudioJob(attackSound6, headRigiBody.position, 0.4f, 0.7f));
            }
        }
    }

    /// <summary>
    /// Aims at the closest damage point on enemies over 200 mass and at the enemy midpoint
    /// otherwise; callers must already know a closest enemy exists.
    /// </summary>
    Vector3 damagePosition()
    {
        if(enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 200f)
        {
            return enemySearcher.getClosestDamagePointPosition();
        }
        else
        {
            return enemySearcher.getClosestEnemyMidPointPosition();
        }
    }

    /// <summary>
    /// Waits the given seconds of scaled game time, then disables the grab collider, closing the
    /// window opened by a grab attempt.
    /// </summary>
    IEnumerator disableHandGrabColl(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        handGrabColl.enabled = false;
    }

    void legsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        // Cross-fades only when the clip or speed differs from the last request, so calling this
        // every tick does not restart the animation; a changed speed alone also triggers a fresh
        // cross-fade.
        if(legsAnimation != anim || legsAnimator.speed != speed)
        {
            legsAnimation = anim;
            legsAnimator.CrossFade(anim, crossPhade);
            legsAnimator.speed = speed;
        }
    }

    void armsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        if (armsAnimation != anim || armsAnimator.speed != speed)
        {
            armsAnimation = anim;
            armsAnimator.CrossFade(anim, crossPhade);
            armsAnimator.speed = speed; 
        }
    }

    public void headAnimatorPlay(string anim, float crossPhade, float speed)
    {
        if (headAnimation != anim || headAnimator.speed != speed)
        {
            headAnimation = anim;
            headAnimator.CrossFade(anim, crossPhade);
            headAnimator.speed = speed;
        }
    }

    #region FPS overide methods
    /// <summary>
    /// Switches idle, walk and run between FPS poses (head in fight pose, arms free) and normal
    /// poses (arm animations).
    /// </summary>
    public void SetInFPS(bool inFps)
    {
        IsInFPS = inFps;
    }

    /// <summary>
    /// Public wrappers exposing the base class steering and balancing to a player controller.
    /// </summary>
    public void overrideDirection(float force, float speed)
    {
        direction(force, speed);
    }

    public void overrideBalacing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
    {
        balancing(forwardBalancingForce, sidewaysBalancingForce, forwardBalancingSpeed, sidewaysBalancingSpeed);
    }

    /// <summary>
    /// Player-mode counterpart of processFightState; it runs only the grab combo and does not move
    /// through the AI sub-states.
    /// </summary>
    public void processFightStateInFPS()
    {
        BiteInFps();
    }

    public void BiteInFps()
    {
        // A request while a combo is already running is dropped, since isStartAttack is already
        // true.
        if(UserUseBite)
        {
            if(!isStartAttack)
            {
                isStartAttack = true;
            }

            UserUseBite = false;
        }

        if(isStartAttack)
        {
            // Losing the enemy cancels the combo and restores normal strength and stance, even
            // mid-grab.
            if(enemySearcher.getClosestEnemy() == null)
            {
                jointStrengthControl.setArmsAndSpineNormalStrength();
                armsAnimatorPlay("ArmsFightStance", 0.3f, 1f);
                isStartAttack = false;
            }
            else
            {
                float dist = Vector3.Distance(damagePosition(), handGrab.transform.position);
                // A grab starts only when idle in the combo, off cooldown and the damage position
                // is within 5 units of the hand.
                if (Time.timeSinceLevelLoad > timeTillNextPKFPS && stateFps == 0 && dist < 5f)
                {
                    timeTillNextPKFPS = Time.timeSinceLevelLoad + Random.Range(2.0f, 2.1f);
                    armsAnimatorPlay("ArmsGrab", 0.1f, 1f);

                    handGrabColl.enabled = true;
                    StartCoroutine(disableHandGrabColl(1f));

                    timeInStateFPS = 0f;
                    stateFps = 1;
                }
                else if (stateFps == 1)
                {
                    jointStrengthControl.setArmRightAndSpineGrabStrength();
                    balancing(20000f, 20000f, 10f, 10f);
                    footLRigiBody.AddForce(new Vector3(0f, -2000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -2000f, 0f));
                    fistRRigiBody.AddForceAtPosition(Vector3.Normalize(damagePosition() - handGrab.transform.position) * 10000f, grabPullPos.position);

                    timeInStateFPS += Time.deltaTime;

                    // Same one-second grab window as the AI; failing to hold ends the combo and
                    // resets everything to stance.
                    if (timeInStateFPS > 1f)
                    {
                        timeInStateFPS = 0f;
                        stateFps = 0;
                        isStartAttack = false;
                        jointStrengthControl.setArmsAndSpineNormalStrength();
                        armsAnimatorPlay("ArmsFightStance", 0.3f, 1f);
                    }
                    else if (handGrab.isPiercing())
                    {
                        attackState = 1;

                        // A hold on an enemy lighter than 100 leads to a throw and anything
                        // heavier to hold and punch; attackState 1 triggers the follow-up's setup
                        // on the next call.
                        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 100f)
                        {
                            stateFps = 2;
                        }
                        else
                        {
                            stateFps = 3;
                        }

                        timeInStateFPS = 0f;
                    }
                }
                else if (stateFps == 2)
                {
                    if (attackState == 1)
                    {
                        dirRefPos.position = mainRigidBody.position + forwardDirection() * 10f;

                        legsAnimatorPlay("LegsIdle", 0.1f, 1f);

                        if (Util.rand(0f, 1f) > 0.5f)
                        {
                            armsAnimatorPlay("ArmsThrow1", 0.1f, 1f);
                        }
                        else
                        {
                            armsAnimatorPlay("ArmsThrow2", 0.1f, 1f);
                        }

                        timeInStateFPS = 0f;

                        attackState = 2;
                    }
                    else if (attackState == 2)
                    {
                        motionTarget.position = dirRefPos.position;
                        direction(10000f, 10f);
                        footLRigiBody.AddForce(new Vector3(0f, -7000f, 0f));
                        footRRigiBody.AddForce(new Vector3(0f, -7000f, 0f));

                        timeInStateFPS += Time.deltaTime;

                        if (timeInStateFPS < 0.3f)
                        {
                            jointStrengthControl.setArmRightAndSpineGrabStrength();
                        }

                        if (timeInStateFPS > 0.7f)
                        {
                            handGrab.stopPiercing();
                        }

                        // The throw ends the whole combo after 1.1 s, restoring normal joints and
                        // fight stance and allowing the next request.
                        if (timeInStateFPS > 1.1f)
                        {
                            timeInStateFPS = 0f;
                            stateFps = 0;
                            isStartAttack = false;
                            jointStrengthControl.setArmsAndSpineNormalStrength();
                            armsAnimatorPlay("ArmsFightStance", 0.3f, 1f);
                        }
                    }
                }
                else if (stateFps == 3)
                {
                    if (attackState == 1)
                    {
                        activityMode = ActivityMode.IDLE;
                        legsAnimatorPlay("LegsIdle", 0.1f, 1f);

                        if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() < 200f)
                        {
                            armsAnimatorPlay("ArmsHoldAndPunchSmall", 0.1f, 1f);
                        }
                        else if (Util.rand(0f, 1f) > 0.5f)
                        {
                            armsAnimatorPlay("ArmsHoldAndPunchBig", 0.1f, 1f);
                        }
                        else
                        {
                            armsAnimatorPlay("ArmsHoldAndPunchBig2", 0.1f, 1f);
                        }

                        timeInStateFPS = Util.rand(3f, 4f);

                        attackState = 2;
                    }
                    else if (attackState == 2)
                    {
                        footLRigiBody.AddForce(new Vector3(0f, -5000f, 0f));
                        footRRigiBody.AddForce(new Vector3(0f, -5000f, 0f));

                        timeInStateFPS -= Time.deltaTime;

                        // Ends on timeout of the 3–4 s countdown or a lost grip, then resets the
                        // combo exactly as the throw does.
                        if (timeInStateFPS < 0f || !handGrab.isPiercing())
                        {
                            handGrab.stopPiercing();

                            timeInStateFPS = 0f;
                            stateFps = 0;
                            isStartAttack = false;
                            jointStrengthControl.setArmsAndSpineNormalStrength();
                            armsAnimatorPlay("ArmsFightStance", 0.3f, 1f);
                        }
                    }
                }

            }
        }
    }
    #endregion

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
        // Fall damage is maxFallSpeed squared over 200 times the default starting health. Example:
        // 10 gives 100 / 200 = half of default health, 20 gives double.
        damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 200f * damageProcessorScript.getDefaultInitHealth());
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 2.5f;
    }

    protected override float heightConsideredOffGround()
    {
        // Scales with the instance size: a scale of 1.5 gives 10.5.
        return 7f * getPropsOverride().getScale();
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
        return 250f;
    }

    public override int getPrefabIndex()
    {
        return prefabIndex;
    }

    //Debug function to test animations.
    public void Debug(int action)
    {
        if (action == 1)
        {
            idle();
        }else if(action == 2)
        {
            walk();
        }else if(action == 3)
        {
            run();
        }
    }
}
