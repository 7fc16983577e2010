/*
 * Runs a four-legged physics robot. At start it multiplies every rigidbody mass and joint drive by
 * the cube of the prop scale, so a scaled copy keeps the same proportions. In each activity it
 * calls the base class balancing, turning, running and get-up routines, with forces also
 * multiplied by that cube. idle, walk and run keep the front and back leg animators on the same
 * clip. The idle state only plays the idle clip and switches to fight mode once an enemy is found.
 */
using UnityEngine;

public class RobotML3MechLegs : BaseAnimal
{
    public Transform mainRigidBodyStrengthCollider;
    public Animator backLegsAnimator;
    public Animator frontLegsAnimator;
    public RobotML3RigidBodyControl rigidBodyControl;
    public RobotML3JointAngleCopy jointAngleCopy;
    public float runSpeed;
    public float runForce;
    public float runBalanceForce;
    public float forwardBalancingForce;
    public float sidewaysBalancingForce;
    public float walkTurningForce;
    public float runTurningForce;
    public float walkTurningSpeed;
    public float runTurningSpeed;
    public float getUpForce;
    public float walkAnimSpeed;
    public float runAnimSpeed;
    /// <summary>
    /// Name of the clip last sent to both animators. It starts empty, so the first idle, walk or
    /// run call always crossfades.
    /// </summary>
    string legsAnimation = "";
    /// <summary>
    /// Cube of the uniform prop scale, for example 2 gives 8. Mass and drive strength use it
    /// because they grow with volume.
    /// </summary>
    private float scale3D;

    protected override void extraStartProcessing()
    {
        setAI();
        // Must be computed before the mass and joint scaling below, because both multiply by it.
        scale3D = getPropsOverride().getScale() * getPropsOverride().getScale() * getPropsOverride().getScale();
        {// set mass under scale
            // Each mass is multiplied in place, so running this block a second time would scale it
            // again. At scale 2 a 10 kg spine becomes 80 kg.
            rigidBodyControl.backSpine.mass = rigidBodyControl.backSpine.mass * scale3D;
            rigidBodyControl.frontSpine.mass = rigidBodyControl.frontSpine.mass * scale3D;
            rigidBodyControl.backTibiaL.mass = rigidBodyControl.backTibiaL.mass * scale3D;
            rigidBodyControl.backFibulaL.mass = rigidBodyControl.backFibulaL.mass * scale3D;
            rigidBodyControl.backFootL.mass = rigidBodyControl.backFootL.mass * scale3D;
            rigidBodyControl.backTibiaR.mass = rigidBodyControl.backTibiaR.mass * scale3D;
            rigidBodyControl.backFibulaR.mass = rigidBodyControl.backFibulaR.mass * scale3D;
            rigidBodyControl.backFootR.mass = rigidBodyControl.backFootR.mass * scale3D;
            rigidBodyControl.frontTibiaL.mass = rigidBodyControl.frontTibiaL.mass * scale3D;
            rigidBodyControl.frontFibulaL.mass = rigidBodyControl.frontFibulaL.mass * scale3D;
            rigidBodyControl.frontFootL.mass = rigidBodyControl.frontFootL.mass * scale3D;
            rigidBodyControl.frontTibiaR.mass = rigidBodyControl.frontTibiaR.mass * scale3D;
            rigidBodyControl.frontFibulaR.mass = rigidBodyControl.frontFibulaR.mass * scale3D;
            rigidBodyControl.frontFootR.mass = rigidBodyControl.frontFootR.mass * scale3D;
        }

        // Joint drives are scaled after scale3D is set. Each call replaces the joint's drives, so
        // it must run only once per joint.
        scaleJointStrength(jointAngleCopy.backTibiaL);
        scaleJointStrength(jointAngleCopy.backFibulaL);
        scaleJointStrength(jointAngleCopy.backFootL);
        scaleJointStrength(jointAngleCopy.backTibiaR);
        scaleJointStrength(jointAngleCopy.backFibulaR);
        scaleJointStrength(jointAngleCopy.backFootR);
        scaleJointStrength(jointAngleCopy.frontTibiaL);
        scaleJointStrength(jointAngleCopy.frontFibulaL);
        scaleJointStrength(jointAngleCopy.frontFootL);
        scaleJointStrength(jointAngleCopy.frontTibiaR);
        scaleJointStrength(jointAngleCopy.frontFibulaR);
        scaleJointStrength(jointAngleCopy.frontFootR);
        scaleJointStrength(jointAngleCopy.frontSpine);

        // Only a collider that has been shrunk is changed. Dividing by its world x scale brings
        // that scale back to 1: world scale 0.5 with local scale 1 gives local scale 2. Larger
        // scales are left as they are.
        if (mainRigidBodyStrengthCollider.lossyScale.x < 1)
            mainRigidBodyStrengthCollider.localScale = mainRigidBodyStrengthCollider.localScale / mainRigidBodyStrengthCollider.lossyScale.x;
    }

    protected override void processIdleState()
    {
        // Substate 1 plays the idle clip once and moves to 2, so the crossfade is not sent again
        // every call. Substates 0 and 2 do nothing.
        switch (subState)
        {
            case 0:
                break;
            case 1:
                idle();
                subState = 2;
                break;
            case 2:
                break;
            default:
                break;
        }
        // Checked after the switch on every call. Setting subState back to 1 means the idle clip
        // plays again the next time the robot returns to idle.
        if (enemySearcher.getClosestEnemy() != null)
        {
            subState = 1;
            mode = AIMode.FIGHT;
        }
    }

    protected override void extraFixedUpdateProcessing()
    {
    }

    public override void idle()
    {
        activityMode = ActivityMode.IDLE;
        if (legsAnimation != "LegsIdle")
        {
            legsAnimatorPlay("LegsIdle", 0.3f, 1.0f);
        }
    }

    public override void walk()
    {
        activityMode = ActivityMode.WALK;
        if (legsAnimation != "LegsWalk")
        {
            legsAnimatorPlay("LegsWalk", 0.3f, walkAnimSpeed);
        }
    }

    public override void run()
    {
        activityMode = ActivityMode.RUN;
        if (legsAnimation != "LegsRun")
        {
            legsAnimatorPlay("LegsRun", 0.3f, runAnimSpeed);
        }
    }

    protected override void processIdling()
    {
        // Balancing runs only while tilt is inside both tolerances. checkBalance runs no matter
        // what, with get-up force multiplied by the volume factor.
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(forwardBalancingForce * scale3D, sidewaysBalancingForce * scale3D, 7, 7);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, getUpForce * scale3D, 5, 1.5f, 2f);
    }

    protected override void processWalking()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(forwardBalancingForce * scale3D, sidewaysBalancingForce * scale3D, 7, 7);
            direction(walkTurningForce * scale3D, walkTurningSpeed);
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, getUpForce * scale3D, 5, 1.5f, 2f);
    }

    protected override void processRunning()
    {
        if (isSidewaysDirectionStable(0.3f) && isFrontDirectionStable(0.5f))
        {
            balancing(forwardBalancingForce * scale3D, sidewaysBalancingForce * scale3D, 10, 10);
            direction(runTurningForce * scale3D, runTurningSpeed);
            // Forces use the cubed factor, but the speed argument uses the plain scale. At scale
            // 2, run force is multiplied by 8 and run speed by 2.
            applyRunForces(runForce * scale3D, runBalanceForce * scale3D, runSpeed * getPropsOverride().getScale());
        }
        checkBalance(0.3f, 0.5f, 0.2f, 0.2f, getUpForce * scale3D, 5, 1.5f, 2f);
    }

    protected override void processAttacking()
    {
    }

    /// <summary>
    /// Sends the same clip, crossfade time and playback speed to both animators so front and back
    /// legs stay in step, and records the clip for the change checks.
    /// </summary>
    private void legsAnimatorPlay(string anim, float crossPhade, float speed)
    {
        legsAnimation = anim;
        backLegsAnimator.CrossFade(anim, crossPhade);
        backLegsAnimator.speed = speed;
        frontLegsAnimator.CrossFade(anim, crossPhade);
        frontLegsAnimator.speed = speed;
    }

    /// <summary>
    /// Builds new drives whose spring and damper are the old values times scale3D, with a fixed
    /// 10000000 force cap. Any other drive fields fall back to the JointDrive defaults. At scale 2,
    /// a spring of 500 becomes 4000.
    /// </summary>
    private void scaleJointStrength(ConfigurableJoint joint)
    {
        JointDrive jdx = new JointDrive();
        jdx.positionSpring = joint.angularXDrive.positionSpring * scale3D;
        jdx.positionDamper = joint.angularXDrive.positionDamper * scale3D;
        jdx.maximumForce = 10000000;
        joint.angularXDrive = jdx;

        JointDrive jdyz = new JointDrive();
        jdyz.positionSpring = joint.angularYZDrive.positionSpring * scale3D;
        jdyz.positionDamper = joint.angularYZDrive.positionDamper * scale3D;
        jdyz.maximumForce = 10000000;
        joint.angularYZDrive = jdyz;
    }
}
