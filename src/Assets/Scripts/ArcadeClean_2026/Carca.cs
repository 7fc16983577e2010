/*
 * Drives a two-legged ragdoll predator. The idle, walk and run handlers keep it upright and push
 * it toward its motion target, while processFightState runs a per-frame state machine keyed on
 * subState and attackState. In a fight it chases the closest enemy damage point, switching between
 * running and walking with hysteresis, and triggers timed bite animations while pulling the head
 * rigidbody at the target. Once the jaw hook pierces something, the prey's mass picks a
 * plunge-and-crush, body roll, head shake or scratch routine. Each routine returns to subState 1
 * when the grip is lost, and with no enemy left the creature may roar before going back to the
 * default idle mode.
 */
using System;
using UnityEngine;

public class Carca : GenericAnimal
{
    public CarcaJointStrengthControl jointStrengthControl;
    public GameObject crunchBloodExplosionPrefab;

    public AudioClip crushSound;

    public AudioClip carcaSound1;
    public AudioClip carcaSound2;
    public AudioClip carcaSound3;
    public AudioClip carcaSound4;
    public AudioClip carcaSound5;

    public AudioClip roar1;
    public AudioClip roar2;

    public Animator legsAnimator;
    public Rigidbody headRigiBody;
    public Rigidbody footL2RigiBody;
    public Rigidbody footR2RigiBody;
    public Transform pullPos1;
    public Transform pullPos2;
    public Transform pullRef;

    public ClawHook jawBite;

    /// <summary>
    /// Shared by every Carca instance and counts roars in progress: a roar starts only while the
    /// count is 4 or below, and the count is decremented when that roar's timer runs out.
    /// </summary>
    private static int roarCount;

    /// <summary>
    /// Sub-step inside the routines of subStates 5 to 9. Both subState 4 and the no-enemy branch
    /// set it to 1, so each routine begins with its setup step.
    /// </summary>
    private int attackState;
    /// <summary>
    /// Timer for the current step. It counts up in the bite, plunge and head-shake steps and counts
    /// down in the body-roll and roar steps.
    /// </summary>
    private float timeInState;
    private float timeTillNextSound;
    /// <summary>
    /// Time.timeSinceLevelLoad value before which no new bite may start. Each grab routine pushes
    /// it forward when it ends, which gives a pause before the next bite.
    /// </summary>
    private float timeToBite;

    /// <summary>
    /// 1 means running toward the target and 2 means walking; movement() switches between them by
    /// distance.
    /// </summary>
    private int movementState = 1;
    /// <summary>
    /// Name of the last legs animation requested, so legsAnimatorPlay restarts the crossfade only
    /// when the name changes.
    /// </summary>
    private string legsAnimation = "";

    /// <summary>
    /// Horizontal distance to the closest enemy's damage point. It is updated only while an enemy
    /// exists and otherwise keeps its last value.
    /// </summary>
    private float distanceToTarget2D;

    protected override void extraStartProcessing()
    {
        mainRigidBody.maxAngularVelocity = 15;
        // Resets the counter shared by all instances whenever any Carca starts.
        roarCount = 0;
    }

    protected override void extraFixedUpdateProcessing()
    {

    }

    protected override void processIdling()
    {
        // Balancing forces are applied only while the body is within the sideways and forward
        // stability limits, but checkBalance below runs on every call regardless.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(30000, 20000, 10, 7);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 20000, 5, 1.2f, 1.5f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(30000, 20000, 10, 7);
            direction(20000, 3);
            applyRunForces(2000, 1500, 3);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 20000, 5, 1.2f, 1.5f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(30000, 20000, 10, 7);
            // Same structure as walking, with larger steering and run forces: 30000/4 and
            // 3000/2000/4 instead of 20000/3 and 2000/1500/3.
            direction(30000, 4);
            applyRunForces(3000, 2000, 4);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, 20000, 5, 1.2f, 1.5f);
    }

    protected override void processAttacking()
    {

    }

    public override void idle()
    {
        activityMode = ActivityMode.IDLE;
        legsAnimatorPlay("LegsIdle", 0.3f, 1);
    }

    public override void walk()
    {
        activityMode = ActivityMode.WALK;
        legsAnimatorPlay("LegsWalk", 0.3f, 1);
    }

    public override void run()
    {
        activityMode = ActivityMode.RUN;
        // The run legs animation plays at 2.1 times speed.
        legsAnimatorPlay("LegsRun", 0.3f, 2.1f);
    }

    protected override void processFightState()
    {
        // Retargets onto the closest enemy damage point each frame. With no enemy, both the target
        // and the distance keep their previous values.
        if (enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            distanceToTarget2D = Util.getDistance2D(mainRigidBody.position, motionTarget.position);
        }

        //sound check
        if (subState != 9 && Time.timeSinceLevelLoad > timeTillNextSound)
        {
            // Sounds are spaced 3 to 5 seconds apart and are skipped while roaring in subState 9.
            timeTillNextSound = Time.timeSinceLevelLoad + Util.rand(3.0f, 5.0f);
            Util.playOneOfFiveSounds(carcaSound1, carcaSound2, carcaSound3, carcaSound4, carcaSound5, pullPos1.position, 0.5f, 0.7f, "carcaSound", 0.2f);
        }

        if (subState == 1)
        {
            headAnimator.CrossFade("HeadIdle", 0.3f);
            subState = 2;
        }
        else if (subState == 2)
        {
            // Head and tail return to normal strength whenever the creature is chasing, which
            // undoes the settings the bite and grab routines apply.
            jointStrengthControl.setHeadNormalStrength();
            jointStrengthControl.setTailNormalStrength();

            //start the attack
            movement();
            if (enemySearcher.getClosestEnemy() == null)
            {
                attackState = 1;
                subState = 9;
            }
            else if (jawBite.isPiercing())
            {
                // A pierced jaw takes priority over starting a new bite and goes straight to the
                // routine chooser.
                subState = 4;
            }
            else if (distanceToTarget2D < 8 && Time.timeSinceLevelLoad > timeToBite)
            {
                // A bite needs the target within 8 units horizontally and the cooldown to have
                // passed. Each bite sets the next allowed bite 1.2 to 1.5 seconds ahead.
                timeToBite = Time.timeSinceLevelLoad + Util.rand(1.2f, 1.5f);

                int x = Util.rand(1, 3);

                if (x == 1)
                {
                    headAnimator.Play("HeadBite1");
                }
                else if (x == 2)
                {
                    headAnimator.Play("HeadBite2");
                }
                else if (x == 3)
                {
                    headAnimator.Play("HeadBite3");
                }

                timeInState = 0;
                // The bite lunge lasts 0.65 seconds; control then returns to subState 2, which
                // checks for a grip or a new bite.
                subState = 3;
            }
        }
        else if (subState == 3)
        {
            // Pulls the head toward the target along the line from pullRef, applied at the
            // midpoint of the two pull points. Because the direction is normalized, the force
            // magnitude is always 5000.
            headRigiBody.AddForceAtPosition(Vector3.Normalize(motionTarget.position - pullRef.position) * 5000, (pullPos1.position + pullPos2.position) / 2f);
            jointStrengthControl.setHeadBiteStrength();

            timeInState += Time.deltaTime;

            if (timeInState > 0.65f)
            {
                subState = 2;
            }
        }
        else if (subState == 4) // grab and carry/pop
        {
            // Each grab routine starts from its setup step.
            attackState = 1;

            // Prey mass picks the routine. Under 50 always plunges (5); from 50 to under 200 the
            // routine comes from Util.rand(6, 8); from 200 up it comes from Util.rand(7, 8). For
            // example, a prey of mass 120 gets whatever Util.rand(6, 8) returns.
            if (jawBite.getPiercedAnimalMass() < 50f)
            {
                subState = 5;
            }
            else if (jawBite.getPiercedAnimalMass() < 200f)
            {
                subState = Util.rand(6, 8);
            }
            else
            {
                subState = Util.rand(7, 8);
            }
        }
        else if (subState == 5) // small, do a plunge
        {
            // Plunge timeline: setup, then up to 1.3 seconds holding the feet down, 0.2 seconds
            // slamming the head down, and 0.5 seconds of lighter downward pressure before
            // releasing.
            if (attackState == 1)
            {
                idle();

                jointStrengthControl.setHeadStrongStrength();
                headAnimator.CrossFade("HeadSmash", 0.2f);
                timeInState = 0;

                attackState = 2;
            }
            else if (attackState == 2)
            {
                footL2RigiBody.AddForce(0, -5000, 0);
                footR2RigiBody.AddForce(0, -5000, 0);

                timeInState += Time.deltaTime;

                // If the grip is lost before 1.3 seconds, the plunge is abandoned without a kill
                // and the fight restarts from subState 1.
                if (timeInState > 1.3f)
                {
                    timeInState = 0;
                    attackState = 3;
                }
                else if (!jawBite.isPiercing())
                {
                    subState = 1;
                }
            }
            else if (attackState == 3)
            {
                footL2RigiBody.AddForce(0, -5000, 0);
                footR2RigiBody.AddForce(0, -5000, 0);

                headRigiBody.AddForceAtPosition(new Vector3(0, -80000, 0), pullPos1.position);

                timeInState += Time.deltaTime;

                if (timeInState > 0.2f)
                {
                    // The kill, blood and crush sound happen only if the jaw still holds the prey
                    // after the 0.2 second slam.
                    if (jawBite.isPiercing())
                    {
                        jawBite.getPiercedAnimalScript().kill();

                        if (GameSettings.isGoreOn())
                        {
                            GameObject explosion = Instantiate(crunchBloodExplosionPrefab, pullPos1.position, Quaternion.identity);
                            explosion.GetComponent<BloodSingleExplosion>().bloodType = jawBite.getPiercedAnimalScript().getDamageProcessor().getBloodType();
                            // Parenting the blood effect to this creature makes it move with the
                            // body.
                            explosion.transform.parent = transform;
                        }
                        
                        AudioManager.addAudioJob(new AudioJob(crushSound, pullPos1.position, 0.5f, 0.7f));
                    }

                    timeInState = 0;
                    attackState = 4;
                }
            }
            else if (attackState == 4)
            {
                footL2RigiBody.AddForce(0, -5000, 0);
                footR2RigiBody.AddForce(0, -5000, 0);

                headRigiBody.AddForceAtPosition(new Vector3(0, -20000, 0), pullPos1.position);

                timeInState += Time.deltaTime;

                if (timeInState > 0.5f)
                {
                    if (jawBite.isPiercing())
                    {
                        // Releases the prey before returning to the chase.
                        jawBite.stopPiercing();
                    }
                    subState = 1;
                }
            }
        }
        else if (subState == 6) // normal creature, body roll
        {
            if (attackState == 1)
            {
                activityMode = ActivityMode.ATTACK;
                legsAnimatorPlay("LegsRoll", 0.3f, 1);
                headAnimator.CrossFade("HeadShake", 0.3f);

                jointStrengthControl.setTailWeakStrength();
                jointStrengthControl.setHeadStrongStrength();

                // Roll steps count timeInState down from a random 2 to 3 seconds. The setup also
                // picks the first roll direction through Util.rand(2, 3).
                timeInState = Util.rand(2f, 3.0f);

                attackState = Util.rand(2, 3);
            }
            else if (attackState == 2)
            {
                // Rolls around the local z axis while pressing the body down. Step 3 applies the
                // opposite torque, so the roll alternates direction every 2 to 3 seconds.
                mainRigidBody.AddRelativeTorque(new Vector3(0, 0, 25000));
                mainRigidBody.AddForce(new Vector3(0, -10000, 0));

                if (jawBite.getPiercedAnimalScript() != null)
                {
                    // Scaling by Time.deltaTime makes the damage a rate of about 150 per second
                    // times the props damage multiplier; for example, 300 over two seconds at
                    // multiplier 1.
                    jawBite.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(Time.deltaTime * 150 * getPropsOverride().getDamageMultiplier());
                }

                timeInState -= Time.deltaTime;

                if (timeInState < 0)
                {
                    timeInState = Util.rand(2f, 3.0f);
                    attackState = 3;
                }
            }
            else if (attackState == 3)
            {
                mainRigidBody.AddRelativeTorque(new Vector3(0, 0, -25000));
                mainRigidBody.AddForce(new Vector3(0, -10000, 0));

                if (jawBite.getPiercedAnimalScript() != null)
                {
                    jawBite.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(Time.deltaTime * 150 * getPropsOverride().getDamageMultiplier());
                }

                timeInState -= Time.deltaTime;

                if (timeInState < 0)
                {
                    timeInState = Util.rand(2f, 3.0f);
                    attackState = 2;
                }
            }

            // Checked on every frame of the routine, the setup frame included. A lost grip or a
            // missing prey script ends the roll, releases the prey if it is still pierced, and
            // delays the next bite by 1.5 to 2 seconds.
            if (!jawBite.isPiercing() || jawBite.getPiercedAnimalScript() == null)
            {
                if (jawBite.isPiercing())
                {
                    jawBite.stopPiercing();
                }

                timeToBite = Time.timeSinceLevelLoad + Util.rand(1.5f, 2.0f);

                subState = 1;
            }
        }
        else if (subState == 7) // big creature, head shake
        {
            if (attackState == 1)
            {
                idle();
                headAnimator.CrossFade("HeadShake", 0.3f);

                timeInState = 0;
                attackState = 2;
            }
            else if (attackState == 2)
            {
                footL2RigiBody.AddForce(0, -5000, 0);
                footR2RigiBody.AddForce(0, -5000, 0);

                if (jawBite.getPiercedAnimalScript() != null)
                {
                    jawBite.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(Time.deltaTime * 150 * getPropsOverride().getDamageMultiplier());
                }

                timeInState += Time.deltaTime;

                // Twists in a 1.5 second cycle: yaw torque goes one way while the phase is between
                // 0.3 and 0.5 and the other way between 1 and 1.2. For example, timeInState 1.9
                // gives phase 0.4, which falls in the positive window.
                if (timeInState % 1.5f > 0.3f && timeInState % 1.5f < 0.5f)
                {
                    mainRigidBody.AddTorque(new Vector3(0, 160000, 0));
                }

                if (timeInState % 1.5f > 1 && timeInState % 1.5f < 1.2f)
                {
                    mainRigidBody.AddTorque(new Vector3(0, -160000, 0));
                }
            }

            if (!jawBite.isPiercing() || jawBite.getPiercedAnimalScript() == null)
            {
                if (jawBite.isPiercing())
                {
                    jawBite.stopPiercing();
                }

                // The head shake ends with a shorter bite delay of 1 to 1.25 seconds.
                timeToBite = Time.timeSinceLevelLoad + Util.rand(1f, 1.25f);

                subState = 1;
            }
        }
        else if (subState == 8) // crude scratch
        {
            if (attackState == 1)
            {
                activityMode = ActivityMode.ATTACK;
                legsAnimatorPlay("LegsScratch", 0.3f, 1);
                headAnimator.CrossFade("HeadShake2", 0.3f);

                // Unlike the other routines, the scratch restores limb strength first. Its damage
                // then accrues at 120 per second times the multiplier, with no time limit until
                // the grip is lost.
                jointStrengthControl.restoreLimbsStrength();
                jointStrengthControl.setTailWeakStrength();
                jointStrengthControl.setHeadStrongStrength();

                attackState = 2;
            }
            else if (attackState == 2)
            {
                if (jawBite.getPiercedAnimalScript() != null)
                {
                    jawBite.getPiercedAnimalScript().damageProcessorScript.processDamageExtra(Time.deltaTime * 120 * getPropsOverride().getDamageMultiplier());
                }
            }

            if (!jawBite.isPiercing() || jawBite.getPiercedAnimalScript() == null)
            {
                if (jawBite.isPiercing())
                {
                    jawBite.stopPiercing();
                }

                timeToBite = Time.timeSinceLevelLoad + Util.rand(1.7f, 2.0f);
                subState = 1;
            }
        }
        else if (subState == 9)
        {
            if (attackState == 1)
            {
                idle();

                // Roars only while balanced and while the shared count allows; otherwise it drops
                // straight back to the default idle mode.
                if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f) && roarCount <= 4)
                {
                    roarCount++;

                    if (Util.rand(0f, 1f) > 0.5f)
                    {
                        // The first roar is held for 1.5 seconds and the second for 3 seconds,
                        // counted down in attackState 2.
                        timeInState = 1.5f;

                        headAnimator.CrossFade("HeadRoar1", 0.2f);
                        AudioManager.addAudioJob(new AudioJob(roar1, pullPos1.position, 1.0f, 0.7f));
                    }
                    else
                    {
                        timeInState = 3.0f;

                        headAnimator.CrossFade("HeadRoar2", 0.2f);
                        AudioManager.addAudioJob(new AudioJob(roar2, pullPos1.position, 0.6f, 0.7f));
                    }

                    attackState = 2;
                }
                else
                {
                    mode = defaultIdleState;
                    subState = 1;
                }
            }
            else if (attackState == 2)
            {
                timeInState -= Time.deltaTime;

                if (timeInState < 0)
                {
                    // Releases this roar's share of the shared counter.
                    roarCount--;
                    mode = defaultIdleState;
                    subState = 1;
                }
            }
        }
    }

    private void movement()
    {
        // Hysteresis: the creature runs until it is within 6 units, then walks until the target is
        // more than 8 away. At 7 units it keeps whichever gait it already has.
        if (movementState == 1)
        {
            run();

            if (distanceToTarget2D < 6)
            {
                movementState = 2;
            }
        }
        else if (movementState == 2)
        {
            walk();

            if (distanceToTarget2D > 8)
            {
                movementState = 1;
            }
        }
    }

    private void legsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        // Skipping a repeated request keeps the crossfade from restarting every frame. Speed is
        // applied only on a change, so the same name with a new speed keeps the old speed.
        if (legsAnimation != anim)
        {
            legsAnimation = anim;
            legsAnimator.CrossFade(anim, crossPhade);
            legsAnimator.speed = speed;
        }
    }

    /// <summary>
    /// Fixed tuning values returned to the GenericAnimal base through its overrides.
    /// </summary>
    public override float minWonderDistance()
    {
        return 6f;
    }

    public override float maxWonderDistance()
    {
        return 10f;
    }

    public override float minTimeTillHeadTurn()
    {
        return 3f;
    }

    public override float maxTimeTillHeadTurn()
    {
        return 5f;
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
        return 4;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 2f;
    }

    protected override float heightConsideredOffGround()
    {
        return 7;
    }

    /// <summary>
    /// Carca keeps no alive count, so both counter hooks do nothing.
    /// </summary>
    public override void increaseAliveCount()
    {

    }

    public override void decreaseAliveCount()
    {

    }

    /// <summary>
    /// Gives the base class the same joint strength component that the fight routines adjust
    /// directly.
    /// </summary>
    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 145;
    }

    public override int getPrefabIndex()
    {
        return 155;
    }
}
