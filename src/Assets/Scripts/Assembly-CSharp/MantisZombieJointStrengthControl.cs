/*
 * Sets the mantis zombie's joint drive values and adds an arms attack drive that can go on both
 * arms or on one side only. initJointDrives fills the inherited drives plus the private attack
 * one. The three public methods then push a drive onto the upper arm, lower arm and hand joints
 * through the inherited setJointStrength.
 */
using UnityEngine;

public class MantisZombieJointStrengthControl : HumanJointStrengthControl
{
    /// <summary>
    /// Spring 50000 and damper 1000 are 500 and 200 times the normal arm values of 100 and 5, so
    /// the arms hold their target poses far harder while attacking.
    /// </summary>
    private JointDrive armsAttackStrength;

    /// <summary>
    /// Every drive shares maximumForce 1e7. tempBreak and dead use the same soft spring 10 and
    /// damper 5, while legs, spine and the attack drive share 50000 and 1000.
    /// </summary>
    protected override void initJointDrives()
    {
        armsNormalStrength.maximumForce = 10000000.0f;
        armsNormalStrength.positionSpring = 100.0f;
        armsNormalStrength.positionDamper = 5.0f;

        legsNormalStrength.maximumForce = 10000000.0f;
        legsNormalStrength.positionSpring = 50000.0f;
        legsNormalStrength.positionDamper = 1000.0f;

        spineNormalStrength.maximumForce = 10000000.0f;
        spineNormalStrength.positionSpring = 50000.0f;
        spineNormalStrength.positionDamper = 1000.0f;

        headNormalStrength.maximumForce = 10000000.0f;
        headNormalStrength.positionSpring = 200.0f;
        headNormalStrength.positionDamper = 20.0f;

        partialStrength.maximumForce = 10000000.0f;
        partialStrength.positionSpring = 50000.0f;
        partialStrength.positionDamper = 10000.0f;

        tempBreakStrength.maximumForce = 10000000.0f;
        tempBreakStrength.positionSpring = 10.0f;
        tempBreakStrength.positionDamper = 5.0f;

        deadStrength.maximumForce = 10000000.0f;
        deadStrength.positionSpring = 10.0f;
        deadStrength.positionDamper = 5.0f;

        armsAttackStrength.maximumForce = 10000000.0f;
        armsAttackStrength.positionSpring = 50000.0f;
        armsAttackStrength.positionDamper = 1000.0f;
    }

    public void setArmsNormalStrength()
    {
        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.handL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
        setJointStrength(joints.handR, armsNormalStrength);
    }

    /// <summary>
    /// Sets only the left arm joints, leaving the right arm on whatever drive it already had.
    /// </summary>
    public void setLeftArmAttackStrength()
    {
        setJointStrength(joints.upperArmL, armsAttackStrength);
        setJointStrength(joints.lowerArmL, armsAttackStrength);
        setJointStrength(joints.handL, armsAttackStrength);
    }

    public void setRightArmAttackStrength()
    {
        setJointStrength(joints.upperArmR, armsAttackStrength);
        setJointStrength(joints.lowerArmR, armsAttackStrength);
        setJointStrength(joints.handR, armsAttackStrength);
    }
}
