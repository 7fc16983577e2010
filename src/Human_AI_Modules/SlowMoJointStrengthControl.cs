/*
 * Sets the joint drive values for each limb group of this ragdoll, plus a much stiffer attack
 * drive for the spine and arms. initJointDrives fills the strength fields the base class applies.
 * setJointAttackStrength switches the upper spine and both arms to attackStrength.
 */
using UnityEngine;

public class SlowMoJointStrengthControl : HumanJointStrengthControl
{
    JointDrive attackStrength;
    protected override void initJointDrives()
    {
        // Every drive uses a force cap of 10,000,000, so in practice the spring and damper values
        // set stiffness.
        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 25;
        armsNormalStrength.positionDamper = 2;

        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 10000;
        legsNormalStrength.positionDamper = 100;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 100;
        spineNormalStrength.positionDamper = 5;

        headNormalStrength.maximumForce = 10000000;
        headNormalStrength.positionSpring = 10;
        headNormalStrength.positionDamper = 0.5f;

        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 200;
        partialStrength.positionDamper = 10;

        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 1;
        tempBreakStrength.positionDamper = 0.5f;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 1;
        deadStrength.positionDamper = 0.5f;

        // Attack spring 500,000 against the arms' normal 25 is 20,000 times stiffer, holding the
        // aim rigid.
        attackStrength.maximumForce = 10000000;
        attackStrength.positionSpring = 500000;
        attackStrength.positionDamper = 200;
    }

    public void setJointAttackStrength()
    {
        //similar conditional to gorilla
        if (joints.upperSpine.angularXDrive.positionSpring != attackStrength.positionSpring)//only change when changed from normal to attack
        {
            setJointStrength(joints.upperSpine, attackStrength);
            setJointStrength(joints.upperArmL, attackStrength);
            setJointStrength(joints.lowerArmL, attackStrength);
            setJointStrength(joints.upperArmR, attackStrength);
            setJointStrength(joints.lowerArmR, attackStrength);
        }
    }
}
