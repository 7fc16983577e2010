/*
 * Sets the Minotaur's joint drive values and switches the upper spine, head and arm joints between
 * normal and attack stiffness. Leg joints are not touched by either switch. initJointDrives must
 * run before either setter, because JointDrive is a struct and attackStrength is all zeros until
 * it is filled in. The attack drive's spring of 500000 is far above the normal spine (1000) and
 * arm (250) springs, which makes the upper body nearly rigid while punching.
 */
using UnityEngine;

public class MinotaurJointStrengthControl : PrimatesJointStrengthControl
{
    private JointDrive attackStrength;

    protected override void initJointDrives()
    {
        this.armsNormalStrength.maximumForce = 10000000f;
        this.armsNormalStrength.positionSpring = 250f;
        this.armsNormalStrength.positionDamper = 25f;

        this.legsNormalStrength.maximumForce = 10000000f;
        this.legsNormalStrength.positionSpring = 50000f;
        this.legsNormalStrength.positionDamper = 1000f;

        this.spineNormalStrength.maximumForce = 10000000f;
        this.spineNormalStrength.positionSpring = 1000f;
        this.spineNormalStrength.positionDamper = 200f;

        this.headNormalStrength.maximumForce = 10000000f;
        this.headNormalStrength.positionSpring = 250f;
        this.headNormalStrength.positionDamper = 10f;

        this.partialStrength.maximumForce = 10000000f;
        this.partialStrength.positionSpring = 5000f;
        this.partialStrength.positionDamper = 5000f;

        this.tempBreakStrength.maximumForce = 10000000f;
        this.tempBreakStrength.positionSpring = 2f;
        this.tempBreakStrength.positionDamper = 5f;

        this.deadStrength.maximumForce = 10000000f;
        this.deadStrength.positionSpring = 2f;
        this.deadStrength.positionDamper = 5f;

        this.attackStrength.maximumForce = 10000000f;
        // This spring value is also the marker that setJointAttackStrength uses to tell whether
        // the attack drives are already in place.
        this.attackStrength.positionSpring = 500000f;
        this.attackStrength.positionDamper = 1000f;
    }

    public void setJointNormalStrength()
    {
        this.setJointStrength(this.joints.upperSpine, this.spineNormalStrength);
        this.setJointStrength(this.joints.head, this.headNormalStrength);
        this.setJointStrength(this.joints.upperArmL, this.armsNormalStrength);
        this.setJointStrength(this.joints.lowerArmL, this.armsNormalStrength);
        this.setJointStrength(this.joints.upperArmR, this.armsNormalStrength);
        this.setJointStrength(this.joints.lowerArmR, this.armsNormalStrength);
    }

    public void setJointAttackStrength()
    {
        // Only the upper spine's X drive is checked, as a proxy for all six joints. After
        // setJointNormalStrength its spring is 1000, which differs from 500000, so the next attack
        // call applies the drives again. Later calls see a match and skip.
        if (this.joints.upperSpine.angularXDrive.positionSpring != this.attackStrength.positionSpring)
        {
            this.setJointStrength(this.joints.upperSpine, this.attackStrength);
            this.setJointStrength(this.joints.head, this.attackStrength);
            this.setJointStrength(this.joints.upperArmL, this.attackStrength);
            this.setJointStrength(this.joints.lowerArmL, this.attackStrength);
            this.setJointStrength(this.joints.upperArmR, this.attackStrength);
            this.setJointStrength(this.joints.lowerArmR, this.attackStrength);
        }
    }
}
