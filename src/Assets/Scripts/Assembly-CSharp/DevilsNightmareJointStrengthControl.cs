/*
 * Holds joint drive presets for a humanoid rig and applies them to its upper spine and arm joints.
 * initJointDrives overrides the base class's setup hook. It fills the inherited presets and the
 * five extra ones declared here. The public setters then push presets onto joints through the
 * inherited setJointStrength. The normal and strong setters cover the upper spine and both arms.
 * Each punch setter touches only one arm, so a punch preset stays until a later normal or strong
 * call replaces it.
 */
using UnityEngine;

public class DevilsNightmareJointStrengthControl : HumanJointStrengthControl {
    /// <summary>
    /// JointDrive is a struct, so these extra presets hold zero values until initJointDrives fills
    /// them.
    /// </summary>
    JointDrive armsStrongStrength;
    JointDrive armsPunchStrength1;
    JointDrive armsPunchStrength2;
    JointDrive armsPunchStrength3;

    JointDrive spineStrongStrength;

    protected override void initJointDrives() {
        armsNormalStrength.maximumForce = 10000000F;
        armsNormalStrength.positionSpring = 10000F;
        armsNormalStrength.positionDamper = 200F;

        legsNormalStrength.maximumForce = 10000000F;
        legsNormalStrength.positionSpring = 200000F;
        legsNormalStrength.positionDamper = 5000F;

        spineNormalStrength.maximumForce = 10000000F;
        spineNormalStrength.positionSpring = 40000F;
        spineNormalStrength.positionDamper = 4000F;

        headNormalStrength.maximumForce = 10000000F;
        headNormalStrength.positionSpring = 40000F;
        headNormalStrength.positionDamper = 4000F;

        partialStrength.maximumForce = 10000000F;
        partialStrength.positionSpring = 50000F;
        partialStrength.positionDamper = 50000F;

        // tempBreakStrength and deadStrength share spring 10 and damper 5, far below every other
        // preset set here.
        tempBreakStrength.maximumForce = 10000000F;
        tempBreakStrength.positionSpring = 10F;
        tempBreakStrength.positionDamper = 5F;

        deadStrength.maximumForce = 10000000F;
        deadStrength.positionSpring = 10F;
        deadStrength.positionDamper = 5F;

        armsStrongStrength.maximumForce = 10000000F;
        armsStrongStrength.positionSpring = 200000F;
        armsStrongStrength.positionDamper = 500F;

        // The punch presets soften along the arm. Springs 1000, 400 and 100 with dampers 50, 20
        // and 5 go to the upper arm, lower arm and hand, so the hand is the loosest link.
        armsPunchStrength1.maximumForce = 10000000F;
        armsPunchStrength1.positionSpring = 1000F;
        armsPunchStrength1.positionDamper = 50F;

        armsPunchStrength2.maximumForce = 10000000F;
        armsPunchStrength2.positionSpring = 400F;
        armsPunchStrength2.positionDamper = 20F;

        armsPunchStrength3.maximumForce = 10000000F;
        armsPunchStrength3.positionSpring = 100F;
        armsPunchStrength3.positionDamper = 5F;

        spineStrongStrength.maximumForce = 10000000F;
        // The strong spine spring of 400000 is ten times the normal 40000, while the damper stays
        // at 4000.
        spineStrongStrength.positionSpring = 400000F;
        spineStrongStrength.positionDamper = 4000F;
    }

    public void setJointNormalStrength() {
        setJointStrength(joints.upperSpine, spineNormalStrength);

        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.handL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
        setJointStrength(joints.handR, armsNormalStrength);
    }

    public void setJointStrongStrength() {
        setJointStrength(joints.upperSpine, spineStrongStrength);

        setJointStrength(joints.upperArmL, armsStrongStrength);
        setJointStrength(joints.lowerArmL, armsStrongStrength);
        setJointStrength(joints.handL, armsStrongStrength);
        setJointStrength(joints.upperArmR, armsStrongStrength);
        setJointStrength(joints.lowerArmR, armsStrongStrength);
        setJointStrength(joints.handR, armsStrongStrength);
    }

    /// <summary>
    /// Leaves the spine and the other arm at whatever preset they last received.
    /// </summary>
    public void setLeftArmPunchStrength() {
        setJointStrength(joints.upperArmL, armsPunchStrength1);
        setJointStrength(joints.lowerArmL, armsPunchStrength2);
        setJointStrength(joints.handL, armsPunchStrength3);
    }
    public void setRightArmPunchStrength() {
        setJointStrength(joints.upperArmR, armsPunchStrength1);
        setJointStrength(joints.lowerArmR, armsPunchStrength2);
        setJointStrength(joints.handR, armsPunchStrength3);
    }
}
