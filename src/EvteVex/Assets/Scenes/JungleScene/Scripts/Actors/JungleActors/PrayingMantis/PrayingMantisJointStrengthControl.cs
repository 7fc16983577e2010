/*
 * Sets how strongly the mantis's joints pull toward their animated targets by swapping angular
 * drives. Awake builds three drive presets. The public methods either apply the weak dead preset
 * to every joint at death or to chosen arms, apply the strong or normal preset to both arms, or
 * give the two arms opposite presets. Joints are reached through the joint angle copy component,
 * so both scripts act on the same joints.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PrayingMantisJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public PrayingMantisJointAngleCopy jointAngleCopy;

    /// <summary>
    /// JointDrive is a struct, so these presets are filled in place in Awake and copied into each
    /// joint when applied; editing a preset later does not change joints already set.
    /// </summary>
    private JointDrive deadStrength;
    private JointDrive armsStrongStrength;
    private JointDrive armsNormalStrength;

    /// <summary>
    /// Must run before any apply method; otherwise every preset is all zero, which gives no spring
    /// force at all.
    /// </summary>
    private void Awake() {
        // Every preset shares the same force cap and differs only in spring and damper: dead 10/2,
        // normal 30000/3000, strong 500000/5000. A dead joint therefore pulls 50000 times more
        // weakly than a strong one for the same angle error.
        deadStrength.maximumForce = (float)(1e7);
        deadStrength.positionSpring = (float)(10.0);
        deadStrength.positionDamper = (float)(2.0);

        armsStrongStrength.maximumForce = (float)(1e7);
        armsStrongStrength.positionSpring = (float)(500000.0);
        armsStrongStrength.positionDamper = (float)(5000.0);

        armsNormalStrength.maximumForce = (float)(1e7);
        armsNormalStrength.positionSpring = (float)(30000.0);
        armsNormalStrength.positionDamper = (float)(3000.0);
    }

    /// <summary>
    /// Covers all twenty-three joints, including the ass and antennae that the angle copy never
    /// targets, so the whole body goes limp while the targets keep updating.
    /// </summary>
    public void breakAllLimbs() {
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
        setJointStrength(jointAngleCopy.leftArm1, deadStrength);
        setJointStrength(jointAngleCopy.leftArm2, deadStrength);
        setJointStrength(jointAngleCopy.leftArm3, deadStrength);
        setJointStrength(jointAngleCopy.rightArm1, deadStrength);
        setJointStrength(jointAngleCopy.rightArm2, deadStrength);
        setJointStrength(jointAngleCopy.rightArm3, deadStrength);
        setJointStrength(jointAngleCopy.neck, deadStrength);
        setJointStrength(jointAngleCopy.antennaL, deadStrength);
        setJointStrength(jointAngleCopy.antennaR, deadStrength);
    }

    public void breakLimbsTemporarily() { }

    public void restoreLimbsStrength() { }

    public void restoreLimbsStrengthPartial() { }

    public void setArmsDeadStrength() {
        setJointStrength(jointAngleCopy.leftArm1, deadStrength);
        setJointStrength(jointAngleCopy.leftArm2, deadStrength);
        setJointStrength(jointAngleCopy.leftArm3, deadStrength);
        setJointStrength(jointAngleCopy.rightArm1, deadStrength);
        setJointStrength(jointAngleCopy.rightArm2, deadStrength);
        setJointStrength(jointAngleCopy.rightArm3, deadStrength);
    }

    /// <summary>
    /// Left arm strong and right arm at dead strength; the next method is its mirror image.
    /// </summary>
    public void setArmsStrongLWeakRStrength() {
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

    /// <summary>
    /// Writes both angular drives and leaves the linear drives and the slerp drive untouched. These
    /// settings only take effect when the joint's rotation drive mode is X and YZ, since Slerp mode
    /// uses slerpDrive instead.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive) {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
