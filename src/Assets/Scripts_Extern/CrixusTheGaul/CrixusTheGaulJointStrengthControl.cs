/*
 * Sets up the spring, damper and force limit of each joint drive group for this fighter, plus a
 * private attack drive. The two public methods switch only the upper spine and the four arm joints
 * between normal and attack drives, and leave the legs and head as they are. The attack spring of
 * 500000 is far stiffer than the normal arm spring of 200 or spine spring of 1000, so the arms
 * snap through their slash poses.
 */
using UnityEngine;

public class CrixusTheGaulJointStrengthControl : HumanJointStrengthControl
{

    /// <summary>
    /// A struct that gets its values only in initJointDrives, so it holds default zeros until that
    /// runs.
    /// </summary>
    private JointDrive attackStrength;

    //---------------------------------
    // VARIABLES
    //---------------------------------

    protected override void initJointDrives()
    {
        this.armsNormalStrength.maximumForce = 10000000f;
        this.armsNormalStrength.positionSpring = 200f;
        this.armsNormalStrength.positionDamper = 25f;

        this.legsNormalStrength.maximumForce = 10000000f;
        this.legsNormalStrength.positionSpring = 50000;
        this.legsNormalStrength.positionDamper = 1000;

        this.spineNormalStrength.maximumForce = 10000000f;
        this.spineNormalStrength.positionSpring = 1000f;
        this.spineNormalStrength.positionDamper = 200f;

        this.headNormalStrength.maximumForce = 10000000f;
        this.headNormalStrength.positionSpring = 10f;
        this.headNormalStrength.positionDamper = 0.5f;

        this.partialStrength.maximumForce = 10000000f;
        this.partialStrength.positionSpring = 1000f;
        this.partialStrength.positionDamper = 1000f;

        this.tempBreakStrength.maximumForce = 10000000;
        this.tempBreakStrength.positionSpring = 2;
        this.tempBreakStrength.positionDamper = 5;

        this.deadStrength.maximumForce = 10000000;
        this.deadStrength.positionSpring = 2;
        this.deadStrength.positionDamper = 5;

        this.attackStrength.maximumForce = 10000000f;
        this.attackStrength.positionSpring = 500000f;
        this.attackStrength.positionDamper = 1000f;
    }

    //---------------------------------
    // OTHER FUNCTIONS
    //---------------------------------

    public void setJointNormalStrength()
    {
        // Only the joints that setJointAttackStrength changes are restored here.
        this.setJointStrength(joints.upperSpine, spineNormalStrength);

        this.setJointStrength(joints.upperArmL, armsNormalStrength);
        this.setJointStrength(joints.lowerArmL, armsNormalStrength);

        this.setJointStrength(joints.upperArmR, armsNormalStrength);
        this.setJointStrength(joints.lowerArmR, armsNormalStrength);
    }

    public void setJointAttackStrength()
    {
        // Only the upper spine's X drive spring is compared, because the fight state calls this on
        // every tick and the check skips rewriting five joints. It works because the normal spine
        // spring of 1000 never equals 500000.
        if (joints.upperSpine.angularXDrive.positionSpring != attackStrength.positionSpring)
        {
            this.setJointStrength(joints.upperSpine, attackStrength);

            this.setJointStrength(joints.upperArmL, attackStrength);
            this.setJointStrength(joints.lowerArmL, attackStrength);

            this.setJointStrength(joints.upperArmR, attackStrength);
            this.setJointStrength(joints.lowerArmR, attackStrength);
        }
    }

}
