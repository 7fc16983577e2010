/*
 * Supplies the Hoplite's drive presets to the human base class and adds an attack preset that is
 * much stiffer. Two setters swap the spine and all four arm joints between the normal and attack
 * presets; neither setter touches the legs or the head. Each setter checks the upper spine spring
 * first, so calling it every frame does nothing until the mode actually changes.
 */
using UnityEngine;

public class HopliteJointStrengthControl : HumanJointStrengthControl
{
    /// <summary>
    /// Separate from the base presets, and used only by setJointAttackStrength; the base break and
    /// restore methods never apply it.
    /// </summary>
    private JointDrive attackStrength;

    /// <summary>
    /// The base Awake runs this before it applies any drive. Every preset shares the same force cap
    /// and differs only in spring and damper; the dead and temporary-break presets have identical
    /// values.
    /// </summary>
    protected override void initJointDrives()
    {
        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 100;
        armsNormalStrength.positionDamper = 10;

        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 50000;
        legsNormalStrength.positionDamper = 1000;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 1000;
        spineNormalStrength.positionDamper = 200;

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

        attackStrength.maximumForce = 10000000;
        attackStrength.positionSpring = 200000;
        attackStrength.positionDamper = 1000;
    }

    public void setJointNormalStrength()
    {
        // The upper spine spring acts as the mode marker. If it already equals 1000, the arms are
        // assumed to hold normal drives as well and nothing is reapplied. A break (spring 1) or a
        // partial restore (spring 200) changes the marker, so the next call reapplies the drives.
        if(joints.upperSpine.angularXDrive.positionSpring != spineNormalStrength.positionSpring)
        {
            setJointStrength(joints.upperSpine, spineNormalStrength);
            setJointStrength(joints.upperArmL, armsNormalStrength);
            setJointStrength(joints.lowerArmL, armsNormalStrength);
            setJointStrength(joints.upperArmR, armsNormalStrength);
            setJointStrength(joints.lowerArmR, armsNormalStrength);
        }
    }

    public void setJointAttackStrength()
    {
        // Same marker check against the attack spring of 200000.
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
