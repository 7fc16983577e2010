/*
 * Drives a mosasaurus on top of the Aquatic base class. The per-state methods apply balance,
 * steering and thrust forces, and processFightState runs a numbered sub-state machine that chases,
 * lunges, bites and finishes prey. The fight logic reads the closest target from enemySearcher,
 * plays clips on two animators, swaps joint drive presets through jointStrengthControl and pushes
 * the head and body with physics forces. Once jawBite reports a hold, the machine moves into the
 * 1000-range states, where it either crushes and kills light prey or shakes heavier prey until the
 * grip is lost.
 */
using UnityEngine;

public class Mosasaurus : Aquatic
{
    public GameObject crushBloodExplosionPrefab;
    public AudioClip crushSound;
    public Animator backAnimator;
    public Animator headAnimator;

    public Rigidbody headRigidBody;

    public ClawHook jawBite;

    public Transform pullPos;
    public Transform pullRef;

    public MosasaurusJointStrengthControl jointStrengthControl;

    float distanceToEnemy;

    float nextTimeCanBite = 0F;

    /// <summary>
    /// Seconds accumulated in the current lunge, crush or shake sub-state.
    /// </summary>
    float timeInState = 0F;

    /// <summary>
    /// Sign from Util.negOrPos, picked once when a crush begins and multiplied into the roll torque
    /// of sub-state 1002.
    /// </summary>
    float dir = 0F;

    protected override void extraStartProcessing()
    {
        // Raised above Unity's default angular velocity cap so the main body can spin faster under
        // the crush and shake torques.
        mainRigidBody.maxAngularVelocity = 15F;
    }

    protected override void extraFixedUpdateProcessing()
    {

    }

    protected override void processIdling()
    {
        balancing(5000F,5000F,1F,5F);

        if(isAIOn)
        {
            applyRunForces(2500F,2500F,2.7F);
        }
    }

    /// <summary>
    /// Walking and running pass larger steering and thrust arguments than idling: thrust is 8000
    /// when walking against 20000 when running.
    /// </summary>
    protected override void processWalking()
    {
        balancing(0F,5000F,0F,5F);
        direction(12000F,2.5F,2000F,2F);

        applyRunForces(8000F,8000F,5F);
    }

    protected override void processRunning()
    {
        balancing(0F,8000F,0F,8F);
        direction(20000F,4F,5000F,2.5F);

        applyRunForces(20000F,20000F,9F);
    }

    protected override void processAttacking()
    {

    }


    public override void idle()
    {
        activityMode = ActivityMode.IDLE;
        // Play is called only when the layer is not already in that state, so calling this every
        // frame, as the fight loop does, does not restart the clip.
        if(!backAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            backAnimator.Play("Idle");
    }

    public override void swim()
    {
        activityMode = ActivityMode.WALK;
        if(!backAnimator.GetCurrentAnimatorStateInfo(0).IsName("SwimSlow"))
            backAnimator.Play("SwimSlow");
    }

    public void swimFast()
    {
        activityMode = ActivityMode.RUN;
        if(!backAnimator.GetCurrentAnimatorStateInfo(0).IsName("SwimFast"))
            backAnimator.Play("SwimFast");
    }

    public void attack()
    {
        activityMode = ActivityMode.ATTACK;
    }

    protected override void processFightState()
    {
        if(enemySearcher.getClosestEnemy()!=null)
        {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            distanceToEnemy=Vector3.Distance(mainRigidBody.position,enemySearcher.getClosestDamagePointPosition());

            // Sub-state 1 chases the closest damage point and starts a bite lunge once it is
            // within 6 units and the cooldown has passed. For example, a lunge at 10 s moves the
            // next allowed bite to between 11.25 and 11.5 s.
            if(subState==1)
            {
                swimFast();
                jointStrengthControl.restoreLimbsStrength();
                if(distanceToEnemy<6F&&Time.timeSinceLevelLoad>nextTimeCanBite)
                {
                    nextTimeCanBite = Time.timeSinceLevelLoad+Util.rand(1.25F,1.5F);
                    headAnimator.CrossFade("HeadBite",0.1F);
                    timeInState = 0F;
                    subState=2;
                }
            }
            else if(subState==2)
            {
                // Sub-state 2 is the lunge. The head is switched to the soft attack drive while a
                // force of 20000 at pullPos pulls it along the line from pullRef to the target,
                // and after 0.5 s the machine returns to chase.
                attack();
                jointStrengthControl.setHeadAttackStrength();
                headRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestDamagePointPosition()-pullRef.position)*20000F,pullPos.position);
                timeInState+=Time.deltaTime;

                if(timeInState>0.5F)
                    subState=1;
            }

            // This check runs after the chase and lunge branches in the same frame, so a hold
            // detected during either one switches the machine into the hold states at once. The
            // bound below 1000 stops it from re-entering while a hold is being processed.
            if(subState<1000&&jawBite.isPiercing())
            {
                attack();

                backAnimator.CrossFade("Idle",0.2F);
                headAnimator.CrossFade("HeadBiting",0.2F);

                jointStrengthControl.restoreLimbsStrength();
                jointStrengthControl.setHeadAttackStrength();
                jointStrengthControl.setJawBiteStrength();

                // Prey with less than 350 mass and an initial health below 1500 is crushed.
                // Anything else is shaken, with Util.rand choosing sub-state 1003 or 1004.
                if(jawBite.getPiercedAnimalMass()<350F&&jawBite.getPiercedAnimalScript().damageProcessorScript.getActualInitHealth()<1500F)
                {
                    subState=1001;
                }
                else
                {
                    subState = Util.rand(1003,1004);
                }
            }
            else if(subState==1001)
            {
                AudioManager.addAudioJob(new AudioJob(crushSound,pullPos.position,0.5F,0.7F));
                dir = Util.negOrPos();

                timeInState = 0F;
                subState=1002;
            }
            else if(subState==1002)
            {
                if(!jawBite.isPiercing())
                {
                    subState=1;
                }

                timeInState+=Time.deltaTime;

                // From 0.4 s the body rolls about its local z axis. At 0.5 s the held animal is
                // killed, and when gore is on a blood splash is parented to this body.
                if(timeInState>0.4F)
                {
                    mainRigidBody.AddRelativeTorque(new Vector3(0F,0F,dir*60000F));
                }

                if(timeInState>0.5F)
                {
                    if(GameSettings.isGoreOn())
                    {
                        GameObject splash = GameObject.Instantiate(crushBloodExplosionPrefab,jawBite.getPiercedRigidBody().position,Quaternion.identity);

                        // This is set before the splash's Start runs, so BloodWaterExplosion picks
                        // materials that match the prey's blood type.
                        splash.GetComponent<BloodWaterExplosion>().bloodType = jawBite.getPiercedAnimalScript().getDamageProcessor().getBloodType();

                        splash.transform.parent = transform;
                    }
                    jawBite.getPiercedAnimalScript().kill();
                    subState=1;
                }
            }
            else if(subState==1003)
            {
                timeInState+=Time.deltaTime;
                // Roll shake on a 0.8 s cycle: positive torque for phases 0 to 0.3, negative for
                // 0.4 to 0.7, and none in the gaps. For example, timeInState 1.0 gives phase 0.2
                // and a positive push, while 1.25 gives phase 0.45 and a negative one.
                if(timeInState%0.8F>0F && timeInState%0.8F<0.3F)
                mainRigidBody.AddRelativeTorque(new Vector3(0F,0F,+40000F));
                else if(timeInState%0.8F>0.4 && timeInState%0.8F<0.7F)
                mainRigidBody.AddRelativeTorque(new Vector3(0F,0F,-40000F));

                if(!jawBite.isPiercing())
                {
                    subState=1;
                    return;
                }
            }
            else if(subState==1004)
            {
                timeInState+=Time.deltaTime;
                // Uses the same 0.8 s cycle as 1003, but shakes about the local y axis with a
                // stronger torque.
                if(timeInState%0.8F>0F && timeInState%0.8F<0.3F)
                mainRigidBody.AddRelativeTorque(new Vector3(0F,100000F,0F));
                else if(timeInState%0.8F>0.4 && timeInState%0.8F<0.7F)
                mainRigidBody.AddRelativeTorque(new Vector3(0F,-100000F,0F));

                if(!jawBite.isPiercing())
                {
                    subState=1;
                    return;
                }
            }
        }
        else
        {
            // With no enemy left, the machine resets to chase, returns to the default idle mode
            // and restores the normal drives, so the next fight starts from sub-state 1.
            subState = 1;
            mode = defaultIdleState;
            jointStrengthControl.restoreLimbsStrength();
            headAnimator.Play("HeadIdle");
        }
    }

    /// <summary>
    /// Fixed distances and times returned to the Aquatic base class.
    /// </summary>
    public override float minWonderHozDistance()
    {
        return 6F;
    }

    public override float maxWonderHozDistance()
    {
        return 12F;
    }

    public override float minWonderVerDistance()
    {
        return 0F;
    }

    public override float maxWonderVerDistance()
    {
        return 4F;
    }


    public override float minDistanceToGround()
    {
        return 5F;
    }

    public override float escapeFromGroundMinDistance()
    {
        return 4F;
    }

    public override float escapeFromGroundMaxDistance()
    {
        return 7F;
    }


    public override float minTimeTillNextWonder()
    {
        return 4F;
    }

    public override float maxTimeTillNextWonder()
    {
        return 6F;
    }

    public override float targetReachedDistance()
    {
        return 2F;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
        return 2F;
    }


    protected override float heightConsideredOffGround() { return 10000F; }

    public override void increaseAliveCount()
    {

    }

    public override void decreaseAliveCount()
    {

    }


    public override float getPrice()
    {
        return 160;
    }


    public override int getPrefabIndex()
    {
        return 150;
    }

}
