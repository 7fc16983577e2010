/*
 * Drives a large humanoid enemy whose head can be thrown and later recovered. The inherited loop
 * calls the process methods here. The movement states balance and steer the body.
 * processFightState runs a small state machine in subState and attackState: it runs toward the
 * closest enemy and throws the head once inside a randomized range. After that it swings or holds
 * with the arms, and when no enemy remains it walks back to the head and picks it up. Legs and
 * arms use separate Animators, each driven through a helper that crossfades only when the
 * requested clip name changes.
 */
using UnityEngine;
using UnityEngine.AI;

public class HeadlessHulk : GenericAnimal
{
    public HeadlessHulkJointStrengthControl jointStrengthControl;

    public Animator legsAnimator;
    public Animator armsAnimator;

    public Rigidbody footLRigiBody;
    public Rigidbody footRRigiBody;
    public Rigidbody palmLRigiBody;
    public Rigidbody palmRRigiBody;

    public Transform cleaverPullPos;
    public ClawHook clawHook;

    public HulkHead hulkHead;
    public Transform hulkHeadPos;
    public Transform hulkHeadInitPos;
    public EnemySearcher headEnemySearcher;

    /// <summary>
    /// These are the last clip names sent to each Animator; the play helpers compare against them
    /// to skip repeats.
    /// </summary>
    private string legsAnimation = "";
    private string armsAnimation = "";

    /// <summary>
    /// Set once at start to a random value between 24 and 28, so each instance begins its head
    /// throw at a slightly different distance.
    /// </summary>
    private float distanceForHeadThrow;

    /// <summary>
    /// Static, so one count is shared by every instance of this class.
    /// </summary>
    private static int aliveCount;

    private int attackState;
    private float timeInState;

    private float distanceToTarget2D;

    protected override void extraStartProcessing()
    {
        distanceForHeadThrow = Util.rand(24f, 28f);

        headEnemySearcher.setDetectionRange(enemySearcher.getDetectionRange());
    }

    protected override void extraFixedUpdateProcessing()
    {
        // Pushes each foot down with a constant 100-unit force every physics step.
        footLRigiBody.AddForce(new Vector3(0.0f, -100f, 0.0f));
        footRRigiBody.AddForce(new Vector3(0.0f, -100f, 0.0f));
    }

    protected override void processIdling()
    {
        // Balancing runs only while both the sideways and front stability checks pass;
        // checkBalance is called every time regardless.
        if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(3000f, 3000f, 70.0f*0.1f, 70.0f*0.1f);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 2000f, 5f, 2f, 3f);
    }

    protected override void processWalking()
    {
        if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(3000f, 3000f, 10f, 10f);
            direction(600f, 60f*0.1f);
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 2000f, 5f, 2f, 3f);
    }

    protected override void processRunning()
    {
        if(isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(3000f, 3000f, 10f, 10f);
            direction(1000f, 10f);
            applyRunForces(500f, 300f, 1.5f); 
        }
        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 2000f, 5f, 2f, 3f);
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
        
        legsAnimatorPlay("LegsRun", 0.3f, 1.4f);
        armsAnimatorPlay("ArmsRun", 0.3f, 1f);
    }

    protected override void processFightState()
    {
        if(enemySearcher.getClosestEnemy() != null)
        {
            motionTarget.position = enemySearcher.getClosestDamagePointPosition();
            distanceToTarget2D = Util.getDistance2D(mainRigidBody.position, motionTarget.position);

            // Normal strength is restored first on each pass, so an attack-strength call later in
            // the same pass lasts only while the swing or throw branch keeps reaching it.
            jointStrengthControl.setJointNormalStrength();
            if(subState == 1)
            {
                run();
                subState = 2;
            }
            else if(subState == 2)
            {
                // Before the throw: once the 2D distance drops under distanceForHeadThrow, for
                // example 20 against a threshold of 25, control moves to the throw sequence.
                if(!hulkHead.wasHeadThrown())
                {
                    if(distanceToTarget2D < distanceForHeadThrow)
                    {
                        attackState = 1;
                        subState = 3;
                    }
                }
                else
                {
                    // After the throw, the arms hold while the claw hook is piercing, swing with
                    // attack strength within 3 units, and idle otherwise.
                    if(clawHook.isPiercing())
                    {
                        armsAnimatorPlay("ArmsHold", 0.3f, 1f);
                    }
                    else
                    {
                        if(distanceToTarget2D < 3f)
                        {
                            jointStrengthControl.setJointAttackStrength();
                            armsAnimatorPlay("ArmsSwing", 0.3f, 1f);
                        }
                        else
                        {
                            armsAnimatorPlay("ArmsIdle", 0.3f, 1f);
                        }
                    }
                }
            }
            else if(subState == 3)
            {
                if(attackState == 1)
                {
                    // A shorter 0.1 crossfade than elsewhere starts the throw; the head itself is
                    // released later, in attackState 2.
                    armsAnimatorPlay("ArmsThrow", 0.1f, 1f);

                    timeInState = 0f;
                    attackState = 2;
                }
                else if(attackState == 2)
                {
                    jointStrengthControl.setJointAttackStrength();

                    // Accumulates frame time, so the head leaves about 0.3 seconds after the throw
                    // clip starts; subState 1 then calls run() again and moves back to subState 2.
                    timeInState += Time.deltaTime;
                    if(timeInState > 0.3f)
                    {
                        hulkHead.throwHead();
                        subState = 1;
                    }
                }
            }
        }
        else
        {
            // With no enemy, subState is reset so the next fight starts with run(), and the body
            // heads back toward the head.
            subState = 1;

            jointStrengthControl.setJointNormalStrength();

            motionTarget.position = hulkHeadPos.position;
            distanceToTarget2D = Vector3.Distance(hulkHeadInitPos.position, hulkHeadPos.position); 
            // The thresholds scale with size. At scale 2 it walks beyond 6 units, crouches and
            // reaches out between 0.5 and 6, and within 0.5 picks the head up and returns to the
            // default idle mode.
            if(distanceToTarget2D > 3f*getPropsOverride().getScale())
            {
                walk();
            }
            else if(distanceToTarget2D > 0.25f*getPropsOverride().getScale())
            {
                legsAnimatorPlay("LegsCrouch", 0.5f, 1f);
                armsAnimatorPlay("ArmsReachOut", 0.5f, 1f);
            }
            else
            {
                hulkHead.pickUpHead();
                mode = defaultIdleState;
            }
        }
    }

    private void legsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        // The same name means no new crossfade and no speed change, so calling this every frame
        // does not restart the clip.
        if(legsAnimation != anim)
        {
            legsAnimation = anim;

            legsAnimator.CrossFade(anim, crossPhade);
            legsAnimator.speed = speed;
        }
    }

    private void armsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        if(armsAnimation != anim)
        {
            armsAnimation = anim;

            armsAnimator.CrossFade(anim, crossPhade);
            armsAnimator.speed = speed;
        }
    }

    public override float minWonderDistance()
    {
        return 5f;
    }
    public override float maxWonderDistance()
    {
        return 7f;
    }
    public override float minTimeTillHeadTurn()
    {
        return 10000f;
    }
    public override float maxTimeTillHeadTurn()
    {
        return 20000f;
    }
    public override float headTurnAnimPhade()
    {
        return 0.5f;
    }

    public override float targetReachedDistance()
    {
        return 0.5f;
    }

    public override float walkAgainDistance()
    {
        return 3f;
    }

    public override float forcedMoveFinalDestinationSeparation()
    {
		return 1.5f;
	}

    protected override float heightConsideredOffGround()
    {
        // Scaled by size, for example 10 at scale 2.
        return 5f*getPropsOverride().getScale();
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
        return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 85f;
    }

    public override int getPrefabIndex()
    {
        return 128;
    }
}
