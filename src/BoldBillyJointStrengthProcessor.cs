/*
 * Sets the stiffness presets inherited from HumanJointStrengthControl and adds a far stiffer
 * attack preset. The two public methods apply either normal or attack drives to the upper spine
 * and the four arm joints, leaving legs and head untouched.
 */
using UnityEngine;

public class BoldBillyJointStrengthProcessor : HumanJointStrengthControl
{
    /// <summary>
    /// Spring 50000 against the arms' normal 25, so arms become about 2000 times stiffer in a
    /// fight.
    /// </summary>
    private JointDrive attackStrength;

    protected override void initJointDrives()
    {
        // Every preset shares the 1e7 force cap, so presets differ only in spring and damper.
        armsNormalStrength.maximumForce = 1e+07f;
        armsNormalStrength.positionSpring = 25f;
        armsNormalStrength.positionDamper = 2f;
        legsNormalStrength.maximumForce = 1e+07f;
        legsNormalStrength.positionSpring = 10000f;
        legsNormalStrength.positionDamper = 100f;
        spineNormalStrength.maximumForce = 1e+07f;
        spineNormalStrength.positionSpring = 100f;
        spineNormalStrength.positionDamper = 5f;
        headNormalStrength.maximumForce = 1e+07f;
        headNormalStrength.positionSpring = 10f;
        headNormalStrength.positionDamper = 0.5f;
        partialStrength.maximumForce = 1e+07f;
        partialStrength.positionSpring = 200f;
        partialStrength.positionDamper = 10f;
        tempBreakStrength.maximumForce = 1e+07f;
        tempBreakStrength.positionSpring = 1f;
        tempBreakStrength.positionDamper = 0.5f;
        deadStrength.maximumForce = 1e+07f;
        deadStrength.positionSpring = 1f;
        deadStrength.positionDamper = 0.5f;
        attackStrength.maximumForce = 1e+07f;
        attackStrength.positionSpring = 50000f;
        attackStrength.positionDamper = 500f;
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
        // The upper spine's X spring serves as a marker for whether attack drives are already in
        // place. This avoids reassigning all five joints on every fight tick.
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
