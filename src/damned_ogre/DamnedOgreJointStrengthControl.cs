using UnityEngine;

public class DamnedOgreJointStrengthControl : HumanJointStrengthControl
{
    JointDrive armsAttackStrength;
    JointDrive spineAttackStrength;

    protected override void initJointDrives()
    {
        armsNormalStrength.maximumForce = 10000000f;
        armsNormalStrength.positionSpring = 100;
        armsNormalStrength.positionDamper = 20;

        legsNormalStrength.maximumForce = 10000000f;
        legsNormalStrength.positionSpring = 200000;
        legsNormalStrength.positionDamper = 2000;

        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 2000;
        spineNormalStrength.positionDamper = 400;

        headNormalStrength.maximumForce = 10000000f;
        headNormalStrength.positionSpring = 600;
        headNormalStrength.positionDamper = 40;

        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = 20000;
        partialStrength.positionDamper = 20000;
        tempBreakStrength.maximumForce = 10000000f;
        tempBreakStrength.positionSpring = 10;
        tempBreakStrength.positionDamper = 5;
        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 10;
        deadStrength.positionDamper = 5;

        armsAttackStrength.maximumForce = 10000000f;
        armsAttackStrength.positionSpring = 400000;
        armsAttackStrength.positionDamper = 4000;
        spineAttackStrength.maximumForce = 10000000f;
        spineAttackStrength.positionSpring = 400000;
        spineAttackStrength.positionDamper = 4000;
    }

    public void setJointNormalStrength()
    {
        setJointStrength(joints.upperSpine, spineNormalStrength);
        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.handL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
        setJointStrength(joints.handR, armsNormalStrength);
    }

    public void setJointAttackStrength()
    {
        setJointStrength(joints.upperSpine, spineAttackStrength);
        setJointStrength(joints.upperArmL, armsAttackStrength);
        setJointStrength(joints.lowerArmL, armsAttackStrength);
        setJointStrength(joints.handL, armsAttackStrength);
        setJointStrength(joints.upperArmR, armsAttackStrength);
        setJointStrength(joints.lowerArmR, armsAttackStrength);
        setJointStrength(joints.handR, armsAttackStrength);
    }
}
