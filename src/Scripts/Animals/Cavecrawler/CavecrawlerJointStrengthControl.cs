/*
 * Switches the drive strength of the Cavecrawler's joints between three presets, reaching the
 * joints through the CavecrawlerJointAngleCopy that also sets their target angles. Awake fills in
 * the presets, so it has to run before any public method; otherwise the drives written would have
 * zero spring, damper and force limit. Each method overwrites the drives of a fixed group of
 * joints, either the whole body or just the six arm joints. Every other joint keeps the drive it
 * had before. Three of the interface methods have empty bodies and change no drive.
 */
using UnityEngine;

public class CavecrawlerJointStrengthControl : MonoBehaviour, IJointStrengthControl {
    public CavecrawlerJointAngleCopy jointAngleCopy;
    /// <summary>
    /// JointDrive is a struct, so each preset is copied into a joint when assigned. Changing a
    /// preset later does not alter joints already set with it.
    /// </summary>
    private JointDrive deadStrength;
    private JointDrive armsStrongStrength;
    private JointDrive armsNormalStrength;

    private void Awake() {
        //set strengths for joint drives
        deadStrength.maximumForce = 10000000;
        // A spring of 10 with a damper of 2 is tiny beside the arm presets, so joints with this
        // drive barely pull toward their targets and hang loosely.
        deadStrength.positionSpring = 10;
        deadStrength.positionDamper = 2;
        //make arms very strong
        armsStrongStrength.maximumForce = 10000000;
        // The strong spring, 170000, is 17 times the normal 10000, while its damper, 1700, is only
        // 1.7 times the normal 1000. Strong arms therefore pull to their targets much harder and
        // with relatively less damping.
        armsStrongStrength.positionSpring = 170000;
        armsStrongStrength.positionDamper = 1700;
        //standard arm strength
        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 10000;
        armsNormalStrength.positionDamper = 1000;
    }

    //strength control methods
    public void breakAllLimbs() {
        // All 27 joints held by the angle copy, spine and neck included, get the loose preset.
        // Afterwards only the arm methods below can raise any of them again.
        setJointStrength(jointAngleCopy.ass, deadStrength);
        setJointStrength(jointAngleCopy.upperSpine, deadStrength);
        setJointStrength(jointAngleCopy.leg1A, deadStrength);
        setJointStrength(jointAngleCopy.leg1B, deadStrength);
        setJointStrength(jointAngleCopy.leg1C, deadStrength);
        setJointStrength(jointAngleCopy.leg2A, deadStrength);
        setJointStrength(jointAngleCopy.leg2B, deadStrength);
        setJointStrength(jointAngleCopy.leg2C, deadStrength);
        setJointStrength(jointAngleCopy.leg3A, deadStrength);
        setJointStrength(jointAngleCopy.leg3B, deadStrength);
        setJointStrength(jointAngleCopy.leg3C, deadStrength);
        setJointStrength(jointAngleCopy.leg4A, deadStrength);
        setJointStrength(jointAngleCopy.leg4B, deadStrength);
        setJointStrength(jointAngleCopy.leg4C, deadStrength);
        setJointStrength(jointAngleCopy.leg5A, deadStrength);
        setJointStrength(jointAngleCopy.leg5B, deadStrength);
        setJointStrength(jointAngleCopy.leg5C, deadStrength);
        setJointStrength(jointAngleCopy.leg6A, deadStrength);
        setJointStrength(jointAngleCopy.leg6B, deadStrength);
        setJointStrength(jointAngleCopy.leg6C, deadStrength);
        setJointStrength(jointAngleCopy.leftArm1, deadStrength);
        setJointStrength(jointAngleCopy.leftArm2, deadStrength);
        setJointStrength(jointAngleCopy.leftArm3, deadStrength);
        setJointStrength(jointAngleCopy.rightArm1, deadStrength);
        setJointStrength(jointAngleCopy.rightArm2, deadStrength);
        setJointStrength(jointAngleCopy.rightArm3, deadStrength);
        setJointStrength(jointAngleCopy.neck, deadStrength);
    }

    public void breakLimbsTemporarily() {
        //not relevant
    }

    public void restoreLimbsStrength() {
        //do nothing
    }

    public void restoreLimbsStrengthPartial() {
        //do nothing
    }

    public void setArmsDeadStrength() {
        setJointStrength(jointAngleCopy.leftArm1, deadStrength);
        setJointStrength(jointAngleCopy.leftArm2, deadStrength);
        setJointStrength(jointAngleCopy.leftArm3, deadStrength);
        setJointStrength(jointAngleCopy.rightArm1, deadStrength);
        setJointStrength(jointAngleCopy.rightArm2, deadStrength);
        setJointStrength(jointAngleCopy.rightArm3, deadStrength);
    }

    public void setArmsStrongLWeakRStrength() {
        // Left arm joints get the strong preset and right arm joints the loose one;
        // setArmsStrongRWeakLStrength below is its mirror.
        setJointStrength(jointAngleCopy.leftArm1, armsStrongStrength);
        setJointStrength(jointAngleCopy.leftArm2, armsStrongStrength);
        setJointStrength(jointAngleCopy.leftArm3, armsStrongStrength);
        setJointStrength(jointAngleCopy.rightArm1, deadStrength);
        setJointStrength(jointAngleCopy.rightArm2, deadStrength);
        setJointStrength(jointAngleCopy.rightArm3, deadStrength);
    }

    public void setArmsStrongRWeakLStrength() {
        setJointStrength(jointAngleCopy.leftArm1, deadStrength);
        setJointStrength(jointAngleCopy.leftArm2, deadStrength);
        setJointStrength(jointAngleCopy.leftArm3, deadStrength);
        setJointStrength(jointAngleCopy.rightArm1, armsStrongStrength);
        setJointStrength(jointAngleCopy.rightArm2, armsStrongStrength);
        setJointStrength(jointAngleCopy.rightArm3, armsStrongStrength);
    }

    public void setArmsStrongStrength() {
        setJointStrength(jointAngleCopy.leftArm1, armsStrongStrength);
        setJointStrength(jointAngleCopy.leftArm2, armsStrongStrength);
        setJointStrength(jointAngleCopy.leftArm3, armsStrongStrength);
        setJointStrength(jointAngleCopy.rightArm1, armsStrongStrength);
        setJointStrength(jointAngleCopy.rightArm2, armsStrongStrength);
        setJointStrength(jointAngleCopy.rightArm3, armsStrongStrength);
    }

    public void setArmsNormalStrength() {
        setJointStrength(jointAngleCopy.leftArm1, armsNormalStrength);
        setJointStrength(jointAngleCopy.leftArm2, armsNormalStrength);
        setJointStrength(jointAngleCopy.leftArm3, armsNormalStrength);
        setJointStrength(jointAngleCopy.rightArm1, armsNormalStrength);
        setJointStrength(jointAngleCopy.rightArm2, armsNormalStrength);
        setJointStrength(jointAngleCopy.rightArm3, armsNormalStrength);
    }

    //sets the strength of the given joint, overwrites both xDrive and yzDrive
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive) {
        // Writing one drive to both the X and YZ angular drives makes the joint equally stiff
        // about all three axes. These drives act only while the joint's rotation drive mode is X
        // and YZ, not slerp.
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
