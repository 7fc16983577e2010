/*
 * Sets up joint drive presets and switches the spine and arm joints between a soft normal drive
 * and a much stiffer attack drive. The fight state uses the stiff drive to hold the aim, and the
 * idle, search and move states restore the normal drive.
 */
using UnityEngine;

public class CrossbowAnekoJointStrengthControl : HumanJointStrengthControl
{
    private JointDrive attackStrength;

    protected override void initJointDrives()
    {
        armsNormalStrength.maximumForce = 10000000f;
        armsNormalStrength.positionSpring = 50f;
        armsNormalStrength.positionDamper = 2f;
        legsNormalStrength.maximumForce = 10000000f;
        legsNormalStrength.positionSpring = 10000f;
        legsNormalStrength.positionDamper = 100f;
        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 100f;
        spineNormalStrength.positionDamper = 5f;
        headNormalStrength.maximumForce = 10000000f;
        headNormalStrength.positionSpring = 10f;
        headNormalStrength.positionDamper = 0.5f;
        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = 200f;
        partialStrength.positionDamper = 10f;
        tempBreakStrength.maximumForce = 10000000f;
        tempBreakStrength.positionSpring = 1f;
        tempBreakStrength.positionDamper = 0.5f;
        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 1f;
        deadStrength.positionDamper = 0.5f;
        // Spring 20000 and damper 500, against 50 for the arms and 100 for the spine in normal
        // mode, so the aiming pose resists being pushed.
        attackStrength.maximumForce = 10000000f;
        attackStrength.positionSpring = 20000f;
        attackStrength.positionDamper = 500f;
    }

    public void setJointNormalStrength()
    {
        // Only the upper spine and the four arm joints change; the legs and head keep their
        // drives.
        setJointStrength(joints.upperSpine, spineNormalStrength);
        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
    }

    public void setJointAttackStrength()
    {
        // The upper spine's X spring serves as a flag. If it already equals the attack spring, all
        // five writes are skipped, since the fight state calls this on every call.
        if(joints.upperSpine.angularXDrive.positionSpring != attackStrength.positionSpring)
        {
            setJointStrength(joints.upperSpine, attackStrength);
            setJointStrength(joints.upperArmL, attackStrength);
            setJointStrength(joints.lowerArmL, attackStrength);
            setJointStrength(joints.upperArmR, attackStrength);
            setJointStrength(joints.lowerArmR, attackStrength);
        }
    }
}
