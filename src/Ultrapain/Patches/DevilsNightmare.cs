/*
 * A physics-driven creature chases the closest enemy and attacks it through a fight state machine,
 * in which subState picks the attack (1 is the chase) and attackState is the step within that
 * attack. Each step adds Time.deltaTime to timeInState, so the timing thresholds are in seconds
 * when processFightState runs once per frame. Attacks push limb rigidbodies, toggle the ClawHook
 * piercers, and deal extra damage to whatever animal a hook holds. Three companion classes list
 * the damage positions, tear the body down on death, and scale the damage of every hitting part.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class DevilsNightmare : GenericAnimal
{
    /// <summary>
    /// Sets joint strength by posture; later calls in the same frame override earlier ones, so the
    /// last setter called in a branch decides that frame's strength.
    /// </summary>
    public DevilsNightmareJointStrengthControl jointStrengthControl;
    public AudioClip fire1, fire2, fire3;
    public GameObject powerfulPuncher;
    public ParticleSystem flame;
    public Animator legsAnimator;
    public Animator armsAnimator;
    public Animator palmLAnimator;
    public Animator palmRAnimator;
    public Rigidbody footLRigiBody;
    public Rigidbody footRRigiBody;
    public Rigidbody upperArmLRigiBody;
    public Rigidbody palmLRigiBody;
    public Transform palmLPullPos1;
    public Transform palmLPullRef1;
    public Transform palmLPullPos2;
    public Rigidbody upperArmRRigiBody;
    public Rigidbody palmRRigiBody;
    public Transform palmRPullPos1;
    public Transform palmRPullRef1;
    public Transform palmRPullPos2;

    public Rigidbody lowerSpineRigidBody;
    public Rigidbody upperSpineRigidBody;

    public ClawHook piercerL;
    public ClawHook piercerR;

    public WaveSpikesCreator waveSpikesCreator;

    /// <summary>
    /// Last animation name sent to each animator; the play helpers compare against these, so
    /// per-frame calls do not restart a clip.
    /// </summary>
    string legsAnimation = "";
    string armsAnimation = "";

    /// <summary>
    /// Shared by every instance because it is static, so it counts all living creatures of this
    /// class together.
    /// </summary>
    static int aliveCount = 0;


    protected override void extraStartProcessing()
    {
        // Raises the spin limit of both spine bodies, which later receive yaw torques as large as
        // 150000 during throws and swings.
        lowerSpineRigidBody.maxAngularVelocity = 50f;
        upperSpineRigidBody.maxAngularVelocity = 50f;
    }

    protected override void extraFixedUpdateProcessing()
    {
        
    }

    protected override void processIdling()
    {
        // Posture corrections run only while the body is stable on both axes; checkBalance runs
        // every frame either way.
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
            balancing(14000f, 14000f, 7f, 7f);

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 8000f, 7f, 1.5f, 2f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(14000f, 14000f, 10f, 10f);
            direction(4000f, 7f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 8000f, 7f, 1.5f, 2f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(14000f, 14000f, 10f, 10f);
            direction(6000f, 10f);
            // Running is the only locomotion mode that also applies run forces; walking only
            // balances and steers.
            applyRunForces(2000f, 1000f, 4.5f);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 8000f, 7f, 1.5f, 2f);
    }

    protected override void processAttacking()
    {
        
    }

    public override void idle()
    {
        // idle(), walk() and run() are called every frame from the fight code, and the play
        // helpers make repeated calls cheap because an unchanged clip is not crossfaded again.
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
        // Legs play at 1.4 times normal speed while running; the arms keep the default speed.
        legsAnimatorPlay("LegsRun", 0.3f, 1.4f);
        armsAnimatorPlay("ArmsRun", 0.3f, 1f);
    }

    /// <summary>
    /// Step inside the current attack; every attack begins at 1, and the chase sets it to 1 before
    /// changing subState.
    /// </summary>
    int attackState = 0;
    /// <summary>
    /// Time, in seconds since level load, before which the spike wave cannot start again. For
    /// example, if the wave fires at 10 s and the random pick is 23, the next wave is possible
    /// after 33 s.
    /// </summary>
    float nextTimeCanSendSpikesWave = 0f;
    /// <summary>
    /// Seconds spent in the current attack step; each step that times something resets it to 0 on
    /// entry.
    /// </summary>
    float timeInState = 0f;
    float distanceToTarget2D = 0f;
    /// <summary>
    /// Strike forces captured in the 0.5 to 0.6 s window and then reused unchanged, so the strike
    /// keeps the direction it had at launch instead of tracking a target that moves.
    /// </summary>
    Vector3 forceL, forceR;
    /// <summary>
    /// Sign from Util.negOrPos that chooses which way the torso spins during the double-hook throw.
    /// </summary>
    float throwDir;
    protected override void processFightState()
    {
        if (enemySearcher.getClosestEnemy() != null)
        {
            // The motion target follows the closest damage point of the enemy, so the chase and
            // every aimed force head for that point.
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();

            distanceToTarget2D = Util.getDistance2D(mainRigidBody.position, motionTarget.position);

            // Resets to normal strength at the start of each frame; attack steps then raise it to
            // strong or punch strength as needed.
            jointStrengthControl.setJointNormalStrength();

            if (subState == 1)
            {
                // While chasing, the creature runs toward the target and checks each frame whether
                // an attack can start.
                run();

                // The spike wave takes priority: at a distance of 3.5 with the cooldown expired it
                // is chosen over a melee attack, even though 3.5 is also below 4.
                if (distanceToTarget2D > 3f && distanceToTarget2D < 16f && Time.timeSinceLevelLoad > nextTimeCanSendSpikesWave)
                {
                    nextTimeCanSendSpikesWave = Time.timeSinceLevelLoad + Util.rand(22f, 25f);
                    attackState = 1;
                    subState = 2;
                }
                else if (distanceToTarget2D < 4f)
                {
                    // The melee attack depends on the target's mass: above 250 picks from
                    // Util.rand(5, 7), above 50 picks from Util.rand(5, 6), and anything lighter
                    // gets the single hook of subState 3.
                    if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 250f)
                    {
                        attackState = 1;
                        subState = Util.rand(5, 7);
                    }
                    else if (enemySearcher.getClosestEnemy().getAnimalScript().getAnimalMass() > 50f)
                    {
                        attackState = 1;
                        subState = Util.rand(5, 6);
                    }
                    else
                    {
                        attackState = 1;
                        subState = 3;
                    }
                }
            }
            else if (subState == 2)
            {
                // Spike wave attack: the creature stops, strikes the ground, and holds its stance
                // for 2 s before chasing again.
                jointStrengthControl.setJointStrongStrength();

                if (attackState == 1)
                {
                    idle();
                    // Spikes aim at the transform of the enemy's closest damage point, captured
                    // once when the attack starts.
                    waveSpikesCreator.activate(enemySearcher.getClosestDamagePoint().transform);
                    // Calls the animator directly, so armsAnimation still holds the name set by
                    // idle() on the line above.
                    armsAnimator.CrossFade("ArmsPunchDown", 0.3f);
                    timeInState = 0f;
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    balancing(14000f, 14000f, 10f, 10f);
                    direction(6000f, 10f);
                    // Pushes both feet down to plant the stance while the arms move.
                    footLRigiBody.AddForce(new Vector3(0f, -4000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -4000f, 0f));

                    timeInState += Time.deltaTime;

                    if (timeInState > 1f)
                    {
                        // After 1 s the palms are also pressed down, which finishes the ground
                        // strike before the state returns to the chase at 2 s.
                        palmLRigiBody.AddForce(new Vector3(0f, -1000f, 0f));
                        palmRRigiBody.AddForce(new Vector3(0f, -1000f, 0f));
                    }

                    if(timeInState > 2f)
                    {
                        subState = 1;
                    }
                }
            }
            else if (subState == 3)
            {
                if (attackState == 1)
                {
                    timeInState = 0f;

                    // Uses the palm closer to the target: if the left palm is farther away, the
                    // right hook is armed.
                    if (
                        Vector3.Distance(enemySearcher.getClosestDamagePointPosition(), palmLRigiBody.position) >
                        Vector3.Distance(enemySearcher.getClosestDamagePointPosition(), palmRRigiBody.position))
                    {
                        piercerR.gameObject.SetActive(true);
                        attackState = 2;
                    }
                    else
                    {
                        piercerL.gameObject.SetActive(true);
                        attackState = 3;
                    }
                }
                else if (attackState == 2)
                {
                    jointStrengthControl.setJointNormalStrength();

                    timeInState += Time.deltaTime;

                    // For the first 0.6 s the palm is pulled along the line from the reference
                    // transform to the target, with the force applied at the pull point.
                    if (timeInState < 0.6f)
                    {
                        jointStrengthControl.setRightArmPunchStrength();
                        palmRRigiBody.AddForceAtPosition(
                            Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - palmRPullRef1.position) * 8000f,
                            palmRPullPos1.position
                            );
                    }

                    // After 1 s without a catch the hook is hidden and the chase resumes.
                    if(timeInState > 1f)
                    {
                        piercerR.gameObject.SetActive(false);
                        subState = 1;
                    }

                    // This check runs after the timeout, so a catch in the same frame still sends
                    // the state to the throw.
                    if (piercerR.isPiercing())
                    {
                        attackState = 1;
                        subState = 4;
                    }

                }
                else if (attackState == 3)
                {
                    jointStrengthControl.setJointNormalStrength();

                    timeInState += Time.deltaTime;

                    if (timeInState < 0.6f)
                    {
                        jointStrengthControl.setLeftArmPunchStrength();
                        palmLRigiBody.AddForceAtPosition(
                            Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - palmLPullRef1.position) * 8000f,
                            palmLPullPos1.position
                            );
                    }

                    if (timeInState > 1f)
                    {
                        piercerL.gameObject.SetActive(false);
                        subState = 1;
                    }

                    if (piercerL.isPiercing())
                    {
                        attackState = 1;
                        subState = 4;
                    }
                }
            }
            else if (subState == 4)
            {
                // Throw after a single hook catches: pick a throw clip, hold the stance, hurt and
                // release the victim, then recover.
                if(attackState == 1)
                {
                    idle();

                    // A catch by the left hook picks a left-arm throw clip; otherwise a right-arm
                    // clip, each with a 50/50 choice of variant.
                    if (piercerL.isPiercing())
                    {
                        if (Util.rand(0f, 1f) > 0.5f)
                            armsAnimatorPlay("ArmLThrow1", 0.2f);
                        else
                            armsAnimatorPlay("ArmLThrow2", 0.2f);
                    }
                    else
                    {
                        if (Util.rand(0f, 1f) > 0.5f)
                            armsAnimatorPlay("ArmRThrow1", 0.2f);
                        else
                            armsAnimatorPlay("ArmRThrow2", 0.2f);
                    }
                        
                    timeInState = 0f;
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    balancing(14000f, 14000f, 10f, 10f);
                    direction(6000f, 10f);
                    footLRigiBody.AddForce(new Vector3(0f, -4000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -4000f, 0f));

                    jointStrengthControl.setJointStrongStrength();

                    timeInState += Time.deltaTime;

                    // At 0.8 s each hook that still holds something deals 500 times the damage
                    // multiplier (750 at a multiplier of 1.5), then both hooks are released and
                    // hidden.
                    if(timeInState > 0.8f)
                    {
                        if (piercerL.isPiercing())
                            piercerL.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(500f * getPropsOverride().getDamageMultiplier());
                        piercerL.gameObject.SetActive(false);
                        piercerL.stopPiercing();

                        if (piercerR.isPiercing())
                            piercerR.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(500f * getPropsOverride().getDamageMultiplier());
                        piercerR.gameObject.SetActive(false);
                        piercerR.stopPiercing();

                        timeInState = 0f;
                        attackState = 3;
                    }
                }
                else if (attackState == 3)
                {
                    // A 0.4 s recovery at normal joint strength before the chase resumes.
                    jointStrengthControl.setJointNormalStrength();

                    timeInState += Time.deltaTime;

                    if (timeInState > 0.4f)
                    {
                        subState = 1;
                    }
                }    
            }
            else if(subState == 5)
            {
                // Hook and punch combo: the left hook reaches out, and if it catches, the right
                // fist strikes with flame.
                if (attackState == 1)
                {
                    idle();
                    armsAnimatorPlay("ArmsReachL", 0.1f);

                    piercerL.gameObject.SetActive(true);

                    timeInState = 0f;
                    attackState = 2;
                }
                else if (attackState == 2)
                {

                    balancing(14000f, 14000f, 10f, 10f);
                    direction(6000f, 10f);
                    // The feet are pushed down with 10000 instead of 4000, which holds the body in
                    // place against the heavier arm forces of this combo.
                    footLRigiBody.AddForce(new Vector3(0f, -10000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -10000f, 0f));

                    jointStrengthControl.setJointStrongStrength();

                    timeInState += Time.deltaTime;

                    // The pull is delayed until 0.2 s so the reach clip has started, and it stops
                    // at 0.6 s; the force is 12000 here against 8000 for the single hook.
                    if (timeInState > 0.2f && timeInState < 0.6f)
                    {
                        jointStrengthControl.setLeftArmPunchStrength();
                        palmLRigiBody.AddForceAtPosition(
                            Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - palmLPullRef1.position) * 12000f,
                            palmLPullPos1.position
                            );
                    }
                        

                    // Without a catch by 0.8 s the hook is released and the chase resumes.
                    if (timeInState > 0.8f)
                    {
                        piercerL.gameObject.SetActive(false);
                        piercerL.stopPiercing();
                        subState = 1;
                    }
                        

                    // A catch switches to the right punch: fist pose, the puncher object enabled,
                    // and the timer restarted.
                    if (piercerL.isPiercing())
                    {
                        armsAnimatorPlay("ArmsPunchR", 0.1f);
                        palmRAnimator.CrossFade("PalmFist", 0.3f);
                        powerfulPuncher.SetActive(true);
                        timeInState = 0f;
                        attackState = 3;
                    }
                }
                else if (attackState == 3)
                {
                    balancing(14000f, 14000f, 10f, 10f);
                    direction(6000f, 10f);
                    footLRigiBody.AddForce(new Vector3(0f, -10000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -10000f, 0f));

                    jointStrengthControl.setJointStrongStrength();

                    timeInState += Time.deltaTime;

                    // The isPlaying check makes the flame and the fire sound start only once, not
                    // on every frame after 0.5 s.
                    if (timeInState > 0.5f && ! flame.isPlaying)
                    {
                        flame.Play();
                        Util.playOneOfThreeSounds(fire1, fire2, fire3, palmRRigiBody.position, 1f, 0.8f, "ScourgeFire", 0.1f);
                    }

                    if (timeInState > 0.5f && timeInState < 0.6f)
                    {
                        // The punch direction is captured from the palm's pull point to the target
                        // only in the 0.5 to 0.6 s window.
                        forceR = Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - palmRPullPos2.position) * 80000f;
                    }

                    if (timeInState > 0.5f && timeInState < 1f)
                    {
                        // From 0.5 to 1 s the palm is driven with the captured force while the
                        // upper arm gets 70 percent of it in reverse, for example 80000 on the
                        // palm and -56000 on the upper arm.
                        palmRRigiBody.AddForceAtPosition(forceR, palmRPullPos2.position);
                        upperArmRRigiBody.AddForce(-forceR * 0.7f);
                    }

                    // From 0.6 s the left hook lets go, so the punch lands on a victim that is no
                    // longer held.
                    if(timeInState > 0.6f && piercerL.isPiercing())
                    {
                        piercerL.gameObject.SetActive(false);
                        piercerL.stopPiercing();
                    }

                    // At 1.2 s the fist opens and the chase resumes.
                    if (timeInState > 1.2f)
                    {
                        palmRAnimator.CrossFade("PalmIdle", 0.3f);
                        subState = 1;
                    }
                }
            }
            else if (subState == 6)
            {
                // Double hook: both hooks strike together; a catch by either one leads to a
                // spinning throw.
                if (attackState == 1)
                {
                    idle();
                    armsAnimatorPlay("ArmsDoublePiercing", 0.2f);

                    piercerL.gameObject.SetActive(true);
                    piercerR.gameObject.SetActive(true);

                    timeInState = 0f;
                    attackState = 2;
                }
                else if (attackState == 2)
                {
                    balancing(14000f, 14000f, 10f, 10f);
                    direction(6000f, 10f);
                    footLRigiBody.AddForce(new Vector3(0f, -10000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -10000f, 0f));

                    jointStrengthControl.setJointStrongStrength();

                    timeInState += Time.deltaTime;

                    // Both strike vectors are captured once in the 0.5 to 0.6 s window and applied
                    // until 0.9 s, with the same 70 percent reaction on each upper arm.
                    if (timeInState > 0.5f && timeInState < 0.6f)
                    {
                        forceL = Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - palmLPullPos2.position) * 80000f;
                        forceR = Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - palmRPullPos2.position) * 80000f;
                    }

                    if (timeInState > 0.5f && timeInState < 0.9f)
                    {
                        jointStrengthControl.setLeftArmPunchStrength();
                        jointStrengthControl.setRightArmPunchStrength();

                        palmLRigiBody.AddForceAtPosition(forceL, palmLPullPos2.position);
                        palmRRigiBody.AddForceAtPosition(forceR, palmRPullPos2.position);
                        upperArmLRigiBody.AddForce(-forceL * 0.7f);
                        upperArmRRigiBody.AddForce(-forceR * 0.7f);
                    }

                    // Without a catch by 1.2 s both hooks are released and the chase resumes.
                    if (timeInState > 1.2f)
                    {
                        piercerL.gameObject.SetActive(false);
                        piercerL.stopPiercing();
                        piercerR.gameObject.SetActive(false);
                        piercerR.stopPiercing();
                        subState = 1;
                    }

                    // Placed after the timeout, so a catch still wins over the release in the same
                    // frame.
                    if (piercerL.isPiercing() || piercerR.isPiercing())
                    {
                        armsAnimatorPlay("ArmsReadyToThrow", 0.2f);
                        throwDir = Util.negOrPos();
                        timeInState = 0f;
                        attackState = 3;
                    }
                }
                else if(attackState == 3)
                {
                    balancing(14000f, 14000f, 10f, 10f);

                    jointStrengthControl.setJointStrongStrength();

                    timeInState += Time.deltaTime;

                    // After 0.4 s the lower spine is twisted around the vertical axis in the
                    // direction of throwDir, swinging the held victim around.
                    if (timeInState > 0.4f)
                    {
                        lowerSpineRigidBody.AddTorque(new Vector3(0f, throwDir * 150000f, 0f));
                    }


                    // At 0.9 s each hook that holds something deals 80 times the multiplier and
                    // lets go; a hook that holds nothing is left as it is.
                    if (timeInState > 0.9f)
                    {
                        if (piercerL.isPiercing())
                        {
                            piercerL.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(80f * getPropsOverride().getDamageMultiplier());
                            piercerL.gameObject.SetActive(false);
                            piercerL.stopPiercing();
                        }

                        if (piercerR.isPiercing())
                        {
                            piercerR.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(80f * getPropsOverride().getDamageMultiplier());
                            piercerR.gameObject.SetActive(false);
                            piercerR.stopPiercing();
                        }

                        timeInState = 0f;
                        attackState = 4;
                    }
                }
                else if(attackState == 4)
                {
                    // A 0.5 s recovery with the feet planted before the chase resumes.
                    balancing(14000f, 14000f, 10f, 10f);

                    footLRigiBody.AddForce(new Vector3(0f, -10000f, 0f));
                    footRRigiBody.AddForce(new Vector3(0f, -10000f, 0f));

                    jointStrengthControl.setJointNormalStrength();
                    timeInState += Time.deltaTime;

                    if(timeInState > 0.5f)
                    {
                        subState = 1;
                    }
                }
            }
            else if (subState == 7)
            {

                // Swing attack with one arm chosen 50/50; the right and left branches mirror each
                // other, with the signs of the torques reversed.
                if(attackState == 1)
                {
                    idle();

                    if (Util.rand(0f, 1f) > 0.5f)
                    {
                        armsAnimatorPlay("ArmsSwingR", 0.2f);
                        piercerR.gameObject.SetActive(true);
                        timeInState = 0f;
                        attackState = 2;
                    }  
                    else
                    {
                        armsAnimatorPlay("ArmsSwingL", 0.2f);
                        piercerL.gameObject.SetActive(true);
                        timeInState = 0f;
                        attackState = 3;
                    }
                       
                }
                else if (attackState == 2)
                {
                    balancing(14000f, 14000f, 10f, 10f);

                    jointStrengthControl.setJointStrongStrength();
                    timeInState += Time.deltaTime;

                    // For the first 0.4 s a 40000 torque winds the torso up, then until 0.9 s a
                    // -150000 torque swings it back while the palm is pulled toward the target.
                    if(timeInState < 0.4f)
                    {
                        lowerSpineRigidBody.AddTorque(new Vector3(0f, 40000f, 0f));
                    }
                    else if (timeInState < 0.9f)
                    {
                        palmRRigiBody.AddForceAtPosition(
                            Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - palmRPullRef1.position) * 20000f,
                            palmRPullPos1.position
                            );
                        lowerSpineRigidBody.AddTorque(new Vector3(0f, -150000f, 0f));
                    }

                    // At 1.5 s a held victim takes 120 times the multiplier, and the hook is
                    // released whether or not it caught anything.
                    if(timeInState > 1.5f)
                    {
                        if (piercerR.isPiercing())
                            piercerR.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(120f * getPropsOverride().getDamageMultiplier());
                        piercerR.gameObject.SetActive(false);
                        piercerR.stopPiercing();
                        timeInState = 0f;
                        attackState = 4;
                    }
                }
                else if (attackState == 3)
                {
                    balancing(14000f, 14000f, 10f, 10f);

                    jointStrengthControl.setJointStrongStrength();
                    timeInState += Time.deltaTime;

                    // This mirrors the right swing: it winds up with -40000 and swings through
                    // with +150000 while pulling the left palm.
                    if (timeInState < 0.4f)
                    {
                        lowerSpineRigidBody.AddTorque(new Vector3(0f, -40000f, 0f));
                    }
                    else if (timeInState < 0.9f)
                    {
                        palmLRigiBody.AddForceAtPosition(
                            Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - palmLPullRef1.position) * 20000f,
                            palmLPullPos1.position
                            );
                        lowerSpineRigidBody.AddTorque(new Vector3(0f, 150000f, 0f));
                    }

                    if (timeInState > 1.5f)
                    {
                        if (piercerL.isPiercing())
                            piercerL.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(120f * getPropsOverride().getDamageMultiplier());
                        piercerL.gameObject.SetActive(false);
                        piercerL.stopPiercing();
                        timeInState = 0f;
                        attackState = 4;
                    }
                }
                else if (attackState == 4)
                {
                    // A 0.6 s recovery that turns the body toward the target again before the
                    // chase resumes.
                    direction(6000f, 10f);
                    jointStrengthControl.setJointNormalStrength();
                    timeInState += Time.deltaTime;
                    if (timeInState > 0.6f)
                    {
                        subState = 1;
                    }
                }
            }



        }
        else
        {
            // With no enemy left, the creature opens its fist, hides and releases both hooks,
            // restores normal joints and leaves the fight mode. subState goes back to 1, so the
            // next fight starts with the chase.
            palmRAnimator.CrossFade("PalmIdle", 0.4f);
            piercerL.gameObject.SetActive(false);
            piercerR.gameObject.SetActive(false);
            piercerL.stopPiercing();
            piercerR.stopPiercing();
            jointStrengthControl.setJointNormalStrength();
            subState = 1;
            mode = defaultIdleState;
        }
    }

    private void legsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        // Crossfades only when the clip name changes; the speed is also set only then, so a new
        // speed for the same clip has no effect.
        if (legsAnimation != anim)
        {
            legsAnimation = anim;
            legsAnimator.CrossFade(anim, crossPhade);
            legsAnimator.speed = speed;
        }
    }

    /// <summary>
    /// Same caching as legsAnimatorPlay, with a default speed of 1. Direct armsAnimator.CrossFade
    /// calls do not update armsAnimation, so the cache can name a clip that is no longer the one
    /// playing.
    /// </summary>
    private void armsAnimatorPlay(string anim, float crossPhade, float speed = 1f)
    {
        if (armsAnimation != anim)
        {
            armsAnimation = anim;
            armsAnimator.CrossFade(anim, crossPhade);
            armsAnimator.speed = speed;
        }
    }

    public override float minWonderDistance() { return 6f; }
    public override float maxWonderDistance() { return 9f; }

    public override float minTimeTillHeadTurn() { return 20000f; }
    public override float maxTimeTillHeadTurn() { return 30000f; }

    public override float headTurnAnimPhade() { return 0.5f; }
    public override float targetReachedDistance() { return 0.5f; }
    public override float walkAgainDistance() { return 5f; }

    /// <summary>
    /// Landing damage grows with the square of the fall speed and scales with full health. For
    /// example, a speed of 20 gives 20 × 20 / 1000 = 0.4, and 0.4 × 3200 = 1280 damage.
    /// </summary>
    protected override void hitTheGroundExtraProcessing()
    {
        damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 1000f * damageProcessorScript.getDefaultInitHealth());
    }

    public override float forcedMoveFinalDestinationSeparation() { return 2f; }

    /// <summary>
    /// Scales with the creature's size: a scale of 2 gives 20.
    /// </summary>
    protected override float heightConsideredOffGround() { return 10f * getPropsOverride().getScale(); }

    /// <summary>
    /// Both adjust the shared static count; processDeathExtra in the damage processor calls the
    /// decrement.
    /// </summary>
    public override void increaseAliveCount() { aliveCount++; }
    public override void decreaseAliveCount() { aliveCount--; }

    protected override IJointStrengthControl getJointStrengthControl() { return jointStrengthControl; }

    public override float getPrice() { return 240f; }
    public override int getPrefabIndex() { return 110; }
}

/// <summary>
/// Supplies the thirteen body points from which a damage position can be chosen.
/// </summary>
public class DevilsNightmareInfo : IAnimalInfo
{
    public GameObject position1, position2, position3
        ,position4, position5, position6, position7
        ,position8, position9, position10,position11
        ,position12, position13;

    public override void startExtraProcessing()
    {
        // Builds a new list in the fixed order position1 to position13 on each call, so every slot
        // takes part, including one left unassigned in the inspector.
        damagePositions = new List<GameObject>();
        damagePositions.Add(position1);
        damagePositions.Add(position2);
        damagePositions.Add(position3);
        damagePositions.Add(position4);
        damagePositions.Add(position5);
        damagePositions.Add(position6);
        damagePositions.Add(position7);
        damagePositions.Add(position8);
        damagePositions.Add(position9);
        damagePositions.Add(position10);
        damagePositions.Add(position11);
        damagePositions.Add(position12);
        damagePositions.Add(position13);
    }
}

/// <summary>
/// Handles this creature's health and death: 3200 starting health, plus teardown of its behaviour
/// and attack parts when it dies.
/// </summary>
public class DevilsNightmareDamageProcessor : IDamageTakerProcessor
{
    public DevilsNightmareJointStrengthControl jointStrengthControl;
    public GeneralHumanoidRigidBodyControl rigidBodyControl;
    public JointAngleCopyHumans jointAngleCopy;
    public HandFingersAngleCopy2 fingersAngleCopy;
    public GameObject spikesCreator;
    public GameObject piercer1;
    public GameObject piercer2;
    public GameObject powerfulPuncher;

    public Animator legsAnimator, armsAnimator, headAnimator, palmLAnimator, palmRAnimator;

    public GameObject damageTaker1, damageTaker2, damageTaker3
        , damageTaker4, damageTaker5, damageTaker6
        , damageTaker7, damageTaker8, damageTaker9
        , damageTaker10, damageTaker11, damageTaker12
        , damageTaker13, damageTaker14, damageTaker15
        , damageTaker16, damageTaker17;


    public override void startExtraProcessing()
    {
        
    }

    public override void processDamageExtraExtra(float damage)
    {
        
    }

    public override float getDefaultInitHealth() 
    { 
        // The fall damage in hitTheGroundExtraProcessing also scales with this value, so changing
        // it changes landing damage too.
        return 3200f;
    }

    public override void processDeathExtra()
    {
        // Keeps the shared alive count in step with deaths.
        animalScript.decreaseAliveCount();

        // Breaks the limbs first, then removes the pose-copy components, attack objects, damage
        // takers and animators, so the body stops animating and attacking and goes limp.
        jointStrengthControl.breakAllLimbs();

        UnityEngine.Object.Destroy(jointAngleCopy);
        UnityEngine.Object.Destroy(fingersAngleCopy);
        UnityEngine.Object.Destroy(spikesCreator);
        UnityEngine.Object.Destroy(piercer1);
        UnityEngine.Object.Destroy(piercer2);
        UnityEngine.Object.Destroy(powerfulPuncher);

        UnityEngine.Object.Destroy(damageTaker1);
        UnityEngine.Object.Destroy(damageTaker2);
        UnityEngine.Object.Destroy(damageTaker3);
        UnityEngine.Object.Destroy(damageTaker4);
        UnityEngine.Object.Destroy(damageTaker5);
        UnityEngine.Object.Destroy(damageTaker6);
        UnityEngine.Object.Destroy(damageTaker7);
        UnityEngine.Object.Destroy(damageTaker8);
        UnityEngine.Object.Destroy(damageTaker9);
        UnityEngine.Object.Destroy(damageTaker10);
        UnityEngine.Object.Destroy(damageTaker11);
        UnityEngine.Object.Destroy(damageTaker12);
        UnityEngine.Object.Destroy(damageTaker13);
        UnityEngine.Object.Destroy(damageTaker14);
        UnityEngine.Object.Destroy(damageTaker15);
        UnityEngine.Object.Destroy(damageTaker16);
        UnityEngine.Object.Destroy(damageTaker17);

        UnityEngine.Object.Destroy(legsAnimator);
        UnityEngine.Object.Destroy(armsAnimator);
        UnityEngine.Object.Destroy(headAnimator);
        UnityEngine.Object.Destroy(palmLAnimator);
        UnityEngine.Object.Destroy(palmRAnimator);

        // Two delayed follow-ups: the masses change after 1 s and the blood pool appears after 3
        // s.
        StartCoroutine(changeMass(1f));
        StartCoroutine(showBloodPool(3f));
    }

    /// <summary>
    /// Lightens every limb and spine body once the wait is over, then has the control recompute its
    /// total so it matches the new masses.
    /// </summary>
    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.upperArmRRigidBody.mass = 0.5f;
        rigidBodyControl.lowerArmRRigidBody.mass = 0.5f;
        rigidBodyControl.palmRRigidBody.mass = 1f;

        rigidBodyControl.upperArmLRigidBody.mass = 0.5f;
        rigidBodyControl.lowerArmLRigidBody.mass = 0.5f;
        rigidBodyControl.palmLRigidBody.mass = 1f;

        rigidBodyControl.lowerSpineRigidBody.mass = 2f;
        rigidBodyControl.upperSpineRigidBody.mass = 2f;

        rigidBodyControl.tibiaRRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaRRigidBody.mass = 0.5f;
        rigidBodyControl.footRRigidBody.mass = 1f;

        rigidBodyControl.tibiaLRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaLRigidBody.mass = 0.5f;
        rigidBodyControl.footLRigidBody.mass = 1f;

        rigidBodyControl.computeTotalMass();

    }
}

/// <summary>
/// Scales the damage of every hitting part of the creature, namely ten inflicters, the two hooks'
/// damage per second and the puncher's hit.
/// </summary>
public class DevilsNightmareDamageOverride : MonoBehaviour, AnimDamageOverride
{
    public DamageInflicter damageInflicter1, damageInflicter2, damageInflicter3
        , damageInflicter4, damageInflicter5, damageInflicter6
        , damageInflicter7, damageInflicter8, damageInflicter9
        , damageInflicter10;

    public ClawHook piercer1;
    public ClawHook piercer2;

    public KickSoundAndInflicter powerfulPuncher;

    /// <summary>
    /// Multiplies in place, so repeated calls compound: calling with 2 and then 1.5 leaves every
    /// value at 3 times its start.
    /// </summary>
    public void applyDamageMultiplier(float multiplier)
    {
        damageInflicter1.damageMultiplier *= multiplier;
        damageInflicter2.damageMultiplier *= multiplier;
        damageInflicter3.damageMultiplier *= multiplier;
        damageInflicter4.damageMultiplier *= multiplier;
        damageInflicter5.damageMultiplier *= multiplier;
        damageInflicter6.damageMultiplier *= multiplier;
        damageInflicter7.damageMultiplier *= multiplier;
        damageInflicter8.damageMultiplier *= multiplier;
        damageInflicter9.damageMultiplier *= multiplier;
        damageInflicter10.damageMultiplier *= multiplier;

        piercer1.damagePerSecond *= multiplier;
        piercer2.damagePerSecond *= multiplier;

        powerfulPuncher.hitDamage *= multiplier;
    }
}
