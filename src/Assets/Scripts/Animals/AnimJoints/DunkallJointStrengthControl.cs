/*
 * Holds a set of JointDrive presets and writes them onto the joints of a DunkallJointAngleCopy to
 * make the whole body, or just the spine and arms, stiffer, softer or limp. Awake fills the
 * presets and then applies the normal ones, so any joint left unassigned in the referenced copy
 * throws at startup. The alive flag gates only the two restore methods: after breakAllLimbs they
 * do nothing, while the set methods still change drives. Every method changes only the joints it
 * names, so one pose's drives stay on other joints until another call replaces them.
 */
using UnityEngine;

public class DunkallJointStrengthControl : MonoBehaviour, IJointStrengthControl {
    /// <summary>
    /// Supplies every joint this class drives; it must be assigned before Awake runs.
    /// </summary>
    public DunkallJointAngleCopy joints;

    /// <summary>
    /// JointDrive is a struct, so these presets start as all-zero values until initJointDrives
    /// fills them, and each assignment to a joint stores a copy.
    /// </summary>
    private JointDrive legsNormalStrength;
    private JointDrive spineNormalStrength;
    private JointDrive armsNormalStrength;
    private JointDrive headNormalStrength;
    private JointDrive partialStrength;
    private JointDrive deadStrength;
    private JointDrive spineFastStrength;
    private JointDrive spinePunchStrength;
    private JointDrive armsPunchStrength;
    private JointDrive armsHSStrength;
    private JointDrive armsGrabStrength;
    private JointDrive fistsGrabStrength;
    /// <summary>
    /// Cleared for good by breakAllLimbs; nothing here sets it back to true.
    /// </summary>
    private bool alive = true;

    void Awake() {
        initJointDrives();
        restoreLimbsStrength();
    }

    /// <summary>
    /// Every preset has the same maximumForce, so presets differ only in spring, which pulls toward
    /// the target rotation, and damper, which resists joint speed. Normal legs and arms use spring
    /// 500000, while normal spine and head use 200000.
    /// </summary>
    protected void initJointDrives() {
        legsNormalStrength.maximumForce = 10000000f;
        legsNormalStrength.positionSpring = 500000f;
        legsNormalStrength.positionDamper = 20000f;

        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 200000f;
        spineNormalStrength.positionDamper = 10000f;

        armsNormalStrength.maximumForce = 10000000f;
        armsNormalStrength.positionSpring = 500000f;
        armsNormalStrength.positionDamper = 10000f;

        headNormalStrength.maximumForce = 10000000f;
        headNormalStrength.positionSpring = 200000f;
        headNormalStrength.positionDamper = 10000f;

        // Spring and damper are both 200000, so joints move back toward the pose but are held back
        // heavily by the damper.
        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = 200000f;
        partialStrength.positionDamper = 200000f;

        // Spring 10 against 500000 for normal legs is 50000 times weaker, which leaves the joints
        // close to limp.
        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 10f;
        deadStrength.positionDamper = 2f;

        spineFastStrength.maximumForce = 10000000f;
        spineFastStrength.positionSpring = 500000f;
        spineFastStrength.positionDamper = 2000f;

        armsHSStrength.maximumForce = 10000000f;
        armsHSStrength.positionSpring = 500000f;
        armsHSStrength.positionDamper = 1000f;

        // Spring 2000 is 100 times softer than normal spine at 200000, so the spine follows its
        // target loosely.
        spinePunchStrength.maximumForce = 10000000f;
        spinePunchStrength.positionSpring = 2000f;
        spinePunchStrength.positionDamper = 200f;

        armsPunchStrength.maximumForce = 10000000f;
        armsPunchStrength.positionSpring = 2000f;
        armsPunchStrength.positionDamper = 100f;

        // Arm spring 200 is much softer than the 20000 the hand and fingers get from the fist
        // preset, so the arm yields while the grip stays comparatively firm.
        armsGrabStrength.maximumForce = 10000000f;
        armsGrabStrength.positionSpring = 200f;
        armsGrabStrength.positionDamper = 10f;

        fistsGrabStrength.maximumForce = 10000000f;
        fistsGrabStrength.positionSpring = 20000f;
        fistsGrabStrength.positionDamper = 500f;
    }

    /// <summary>
    /// Sets the flag before applying the limp drive, so later calls to the restore methods cannot
    /// re-stiffen the body.
    /// </summary>
    public void breakAllLimbs() {
        alive = false;
        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.footL, deadStrength);
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.footR, deadStrength);
        setJointStrength(joints.upperSpine, deadStrength);
        setJointStrength(joints.upperArmL, deadStrength);
        setJointStrength(joints.lowerArmL, deadStrength);
        setJointStrength(joints.handL, deadStrength);
        setJointStrength(joints.fingersL, deadStrength);
        setJointStrength(joints.upperArmR, deadStrength);
        setJointStrength(joints.lowerArmR, deadStrength);
        setJointStrength(joints.handR, deadStrength);
        setJointStrength(joints.fingersR, deadStrength);
        setJointStrength(joints.head, deadStrength);
    }

    /// <summary>
    /// Applies the same limp drive as breakAllLimbs but leaves alive set, so restoreLimbsStrength
    /// can bring the joints back.
    /// </summary>
    public void breakLimbsTemporarily() {
        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.footL, deadStrength);
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.footR, deadStrength);
        setJointStrength(joints.upperSpine, deadStrength);
        setJointStrength(joints.upperArmL, deadStrength);
        setJointStrength(joints.lowerArmL, deadStrength);
        setJointStrength(joints.handL, deadStrength);
        setJointStrength(joints.fingersL, deadStrength);
        setJointStrength(joints.upperArmR, deadStrength);
        setJointStrength(joints.lowerArmR, deadStrength);
        setJointStrength(joints.handR, deadStrength);
        setJointStrength(joints.fingersR, deadStrength);
        setJointStrength(joints.head, deadStrength);
    }

    /// <summary>
    /// Does nothing once breakAllLimbs has run. Legs, spine, arms and head each get their own
    /// normal preset.
    /// </summary>
    public void restoreLimbsStrength() {
        if (alive) {
            setJointStrength(joints.tibiaL, legsNormalStrength);
            setJointStrength(joints.fibulaL, legsNormalStrength);
            setJointStrength(joints.footL, legsNormalStrength);
            setJointStrength(joints.tibiaR, legsNormalStrength);
            setJointStrength(joints.fibulaR, legsNormalStrength);
            setJointStrength(joints.footR, legsNormalStrength);
            setJointStrength(joints.upperSpine, spineNormalStrength);
            setJointStrength(joints.upperArmL, armsNormalStrength);
            setJointStrength(joints.lowerArmL, armsNormalStrength);
            setJointStrength(joints.handL, armsNormalStrength);
            setJointStrength(joints.fingersL, armsNormalStrength);
            setJointStrength(joints.upperArmR, armsNormalStrength);
            setJointStrength(joints.lowerArmR, armsNormalStrength);
            setJointStrength(joints.handR, armsNormalStrength);
            setJointStrength(joints.fingersR, armsNormalStrength);
            setJointStrength(joints.head, headNormalStrength);
        }
    }

    /// <summary>
    /// Every joint gets partialStrength except the head, which gets its normal preset.
    /// </summary>
    public void restoreLimbsStrengthPartial() {
        if (alive) {
            setJointStrength(joints.tibiaL, partialStrength);
            setJointStrength(joints.fibulaL, partialStrength);
            setJointStrength(joints.footL, partialStrength);
            setJointStrength(joints.tibiaR, partialStrength);
            setJointStrength(joints.fibulaR, partialStrength);
            setJointStrength(joints.footR, partialStrength);
            setJointStrength(joints.upperSpine, partialStrength);
            setJointStrength(joints.upperArmL, partialStrength);
            setJointStrength(joints.lowerArmL, partialStrength);
            setJointStrength(joints.handL, partialStrength);
            setJointStrength(joints.fingersL, partialStrength);
            setJointStrength(joints.upperArmR, partialStrength);
            setJointStrength(joints.lowerArmR, partialStrength);
            setJointStrength(joints.handR, partialStrength);
            setJointStrength(joints.fingersR, partialStrength);
            setJointStrength(joints.head, headNormalStrength);
        }
    }

    /// <summary>
    /// Changes only the spine; the arms keep whatever drive they last had.
    /// </summary>
    public void setSpinePunchStrength() {
        setJointStrength(joints.upperSpine, spinePunchStrength);
    }

    public void setSpineFastStrength() {
        setJointStrength(joints.upperSpine, spineFastStrength);
    }

    /// <summary>
    /// Softens the spine and the whole left arm chain; the right arm and legs are untouched.
    /// </summary>
    public void setArmLeftAndSpinePunchStrength() {
        setJointStrength(joints.upperSpine, spinePunchStrength);
        setJointStrength(joints.upperArmL, armsPunchStrength);
        setJointStrength(joints.lowerArmL, armsPunchStrength);
        setJointStrength(joints.handL, armsPunchStrength);
        setJointStrength(joints.fingersL, armsPunchStrength);
    }

    public void setArmRightAndSpinePunchStrength() {
        setJointStrength(joints.upperSpine, spinePunchStrength);
        setJointStrength(joints.upperArmR, armsPunchStrength);
        setJointStrength(joints.lowerArmR, armsPunchStrength);
        setJointStrength(joints.handR, armsPunchStrength);
        setJointStrength(joints.fingersR, armsPunchStrength);
    }

    /// <summary>
    /// Writes the arm preset onto the spine and the right arm chain; the left arm keeps its current
    /// drive.
    /// </summary>
    public void setArmHSStrength() {
        setJointStrength(joints.upperSpine, armsHSStrength);
        setJointStrength(joints.upperArmR, armsHSStrength);
        setJointStrength(joints.lowerArmR, armsHSStrength);
        setJointStrength(joints.handR, armsHSStrength);
        setJointStrength(joints.fingersR, armsHSStrength);
        setJointStrength(joints.upperArmR, armsHSStrength);
        setJointStrength(joints.lowerArmR, armsHSStrength);
        setJointStrength(joints.handR, armsHSStrength);
        setJointStrength(joints.fingersR, armsHSStrength);
    }

    /// <summary>
    /// The spine gets the punch preset here, the upper and lower right arm get the soft grab
    /// preset, and the hand and fingers get the firmer fist preset.
    /// </summary>
    public void setArmRightAndSpineGrabStrength() {
        setJointStrength(joints.upperSpine, spinePunchStrength);
        setJointStrength(joints.upperArmR, armsGrabStrength);
        setJointStrength(joints.lowerArmR, armsGrabStrength);
        setJointStrength(joints.handR, fistsGrabStrength);
        setJointStrength(joints.fingersR, fistsGrabStrength);
    }

    /// <summary>
    /// Resets the spine and both arms but not the legs or head. It does not check alive, so it
    /// stiffens these joints even after breakAllLimbs.
    /// </summary>
    public void setArmsAndSpineNormalStrength() {
        setJointStrength(joints.upperSpine, spineNormalStrength);
        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.handL, armsNormalStrength);
        setJointStrength(joints.fingersL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
        setJointStrength(joints.handR, armsNormalStrength);
        setJointStrength(joints.fingersR, armsNormalStrength);
    }

    /// <summary>
    /// Writes the same drive to both the X axis and the YZ angular drive. Unity uses those drives
    /// only when the joint's rotation drive mode is X and YZ, not Slerp.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive) {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
