/*
 * Sets up a generic ragdoll human for the shared Humans logic: it starts in IDLE mode, balances
 * while idling, and plays idle animations once on entering the idle state. Its other behaviour
 * hooks are empty, it counts live instances in a class-wide static, and it turns hard landings
 * into damage through the damage processor.
 */
using UnityEngine;

//controls the direction, strength, and on/off of motion
public class GenericHuman : Humans
{
    /// <summary>
    /// Static, so shared by every GenericHuman; Hoplite keeps its own separate count.
    /// </summary>
    private static int aliveCount = 0;

    public GenericHumanJointStrengthControl jointStrengthControl;

    protected override void extraStartProcessing()
    {
        mode = AIMode.IDLE;
    }

    protected override void extraFixedUpdateProcessing()
    {
        
    }

    protected override void processIdling()
    {
        // Corrective balancing only runs when both axes are within 0.4; checkBalance runs on every
        // call regardless.
        if (isSidewaysDirectionStable(0.4f) && isFrontDirectionStable(0.4f))
        {
            balancing(10, 10, 5, 5);
        }

        checkBalance(0.4f, 0.4f, 0.2f, 0.2f, 50, 5, 10);
    }

    protected override void processWalking()
    {
        
    }

    protected override void processRunning()
    {

    }

    protected override void processAttacking()
    {
        
    }

    protected override void processIdleState()
    {
        // subState 1 marks a fresh entry: idleInit runs once, and moving to 2 keeps it from
        // replaying every frame.
        if (subState == 1)
        {
            idleInit();
            subState = 2;
        }
    }

    protected override void processEnemySearchState()
    {
        
    }

    protected override void processFightState()
    {
        
    }

    protected override void processEscape()
    {
        
    }

    protected override void processForcedRunToDestinationState()
    {

    }

    protected override void processForcedWalkToDestinationState()
    {

    }

    //animation inits
    private void idleInit()
    {
        activityMode = ActivityMode.IDLE;
        legsAnimator.Play("LegsIdle");
        armsAnimator.Play("ArmsIdle");
        legsAnimator.speed = 1.0f;
        armsAnimator.speed = 1.0f;
    }

    private void walkInit(float crossPhade, float walkSpeed)
    {
        
    }

    private void walkBackwardsInit(float crossPhade, float walkSpeed)
    {
        
    }

    private void runInit(float crossPhade, float runSpeed)
    {
       
    }

    private void idleAndAttackInit(float crossPhade)
    {
        
    }

    //**********************AnimControl implementation
    protected override float heightConsideredOffGround()
    {
        // Scales with the props scale; for example, a scale of 1.5 gives 7.5.
        return 5.0f* getPropsOverride().getScale();
    }

    private void setLimbsSpeed(float speed)
    {
        legsAnimator.speed = speed;
        armsAnimator.speed = speed;
    }

    public override void increaseAliveCount()
    {
        aliveCount++;
    }

    public override void decreaseAliveCount()
    {
        aliveCount--;
    }

    /// <summary>
    /// Damage is twice the squared fall speed: a maxFallSpeed of 10 gives 200.
    /// </summary>
    protected override void hitTheGroundExtraProcessing()
    {
        //this creature add damage proportional to the square of speed
        damageProcessorScript.processDamageExtra((maxFallSpeed * maxFallSpeed) * 2.0f);
    }

    protected override IJointStrengthControl getJointStrengthControl()
    {
        return jointStrengthControl;
    }

    public override float getPrice()
    {
        return 0;
    }

    public override int getPrefabIndex()
    {
        return (int)sceneObjectType.GENERIC_HUMAN;
    }
}
