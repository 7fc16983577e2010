/*
 * Defines the knight's joint drive presets and switches the upper spine and four arm joints
 * between a normal preset and a much stiffer attack preset. initJointDrives fills the inherited
 * drive structs plus the private attackStrength. The two setters then apply them. Legs, head,
 * partial, temporary-break and dead presets are filled here but not applied by this class.
 */
using UnityEngine;

public class TeutonicKnightJointStrengthControl : HumanJointStrengthControl
{
    private JointDrive attackStrength;

    override protected void initJointDrives()
    {
        armsNormalStrength.maximumForce = 1e+07f;
        armsNormalStrength.positionSpring = 500f;
        armsNormalStrength.positionDamper = 25f;

        legsNormalStrength.maximumForce = 1e+07f;
        legsNormalStrength.positionSpring = 50000f;
        legsNormalStrength.positionDamper = 1000f;

        spineNormalStrength.maximumForce = 1e+07f;
        spineNormalStrength.positionSpring = 1000f;
        spineNormalStrength.positionDamper = 200f;

        headNormalStrength.maximumForce = 1e+07f;
        headNormalStrength.positionSpring = 10f;
        headNormalStrength.positionDamper = 0.5f;

        partialStrength.maximumForce = 1e+07f;
        partialStrength.positionSpring = 1000f;
        partialStrength.positionDamper = 1000f;

        tempBreakStrength.maximumForce = 1e+07f;
        tempBreakStrength.positionSpring = 2f;
        tempBreakStrength.positionDamper = 5f;

        deadStrength.maximumForce = 1e+07f;
        deadStrength.positionSpring = 2f;
        deadStrength.positionDamper = 5f;

        attackStrength.maximumForce = 1e+07f;
        // The attack spring is 1000 times the normal arm spring of 500, and 500 times the spine's
        // 1000.
        attackStrength.positionSpring = 500000f;
        attackStrength.positionDamper = 1000f;
    }



    public void setJointNormalStrength()
    {
        setJointStrength(joints.upperSpine, spineNormalStrength);

        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
    }

    public void setJointAttackStrength()
    {
        // Uses the upper spine's X-drive spring as a marker that the attack preset is already
        // applied. Repeated per-step calls therefore skip reassigning all five joints. This
        // assumes those five joints are always switched together.
        if (joints.upperSpine.angularXDrive.positionSpring != attackStrength.positionSpring)
        {

            setJointStrength(joints.upperSpine, attackStrength);

            setJointStrength(joints.upperArmL, attackStrength);
            setJointStrength(joints.lowerArmL, attackStrength);
            setJointStrength(joints.upperArmR, attackStrength);
            setJointStrength(joints.lowerArmR, attackStrength);
        }
    }
}
