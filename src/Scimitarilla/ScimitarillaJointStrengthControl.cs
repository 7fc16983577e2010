/*
 * Sets the joint-drive values this species passes to the base strength control, and adds an arm
 * attack drive that switches the four arm joints between stiff and normal.
 */
using UnityEngine;

public class ScimitarillaJointStrengthControl : PrimatesJointStrengthControl
{
    /// <summary>
    /// Used only by setArmsAttackStrength. initJointDrives fills it next to the inherited drives.
    /// </summary>
    protected JointDrive armsAttackStrength;

    protected override void initJointDrives()
    {
        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 500;
        armsNormalStrength.positionDamper = 20;

        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 50000;
        legsNormalStrength.positionDamper = 500f;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 50000;
        spineNormalStrength.positionDamper = 1000;

        headNormalStrength.maximumForce = 10000000;
        headNormalStrength.positionSpring = 150;
        headNormalStrength.positionDamper = 10;

        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 50000;
        partialStrength.positionDamper = 30000;

        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 5;
        tempBreakStrength.positionDamper = 10;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 5;
        deadStrength.positionDamper = 10;

        // The attack spring is 1000 times the normal arm spring (500000 against 500), with a
        // damper 250 times higher (5000 against 20).
        armsAttackStrength.maximumForce = 10000000;
        armsAttackStrength.positionSpring = 500000;
        armsAttackStrength.positionDamper = 5000;
    }


    public void setArmsAttackStrength()
    {
        // Only the upper left arm's current spring is compared. If it already matches the attack
        // value, all four joints are assumed set and are skipped, so calling this every frame is
        // cheap.
        if (joints.upperArmL.angularYZDrive.positionSpring != armsAttackStrength.positionSpring)
        {
            setJointStrength(joints.upperArmL, armsAttackStrength);
            setJointStrength(joints.lowerArmL, armsAttackStrength);
            setJointStrength(joints.upperArmR, armsAttackStrength);
            setJointStrength(joints.lowerArmR, armsAttackStrength);
        }
    }

    /// <summary>
    /// Unlike the attack setter, this always reassigns all four arm joints.
    /// </summary>
    public void setArmsNormalStrength()
    {
        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
    }
}
