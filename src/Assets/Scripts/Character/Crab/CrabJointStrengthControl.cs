/*
 * This holds a set of JointDrive presets for the crab's joints and switches groups of joints
 * between them. That changes how hard each joint pulls toward the target that CrabJointAngleCopy
 * writes. Awake fills the presets and applies the normal ones. The public methods then swap
 * presets on limbs, spine, jaw and head, always through setJointStrength. A private state records
 * whether breakAllLimbs has run: the two restore methods act only while state is still 1, and the
 * other methods apply their drives regardless.
 */
using UnityEngine;

public class CrabJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public CrabJointAngleCopy joints;

    // useful strength values
    protected JointDrive armsNormalStrength;
    protected JointDrive legsNormalStrength;
    protected JointDrive spineNormalStrength;
    protected JointDrive headNormalStrength;
    protected JointDrive partialStrength;
    protected JointDrive tempBreakStrength;
    protected JointDrive deadStrength;
    protected JointDrive armsAttackStrength;
    protected JointDrive spineAttackStrength;

    /// <summary>
    /// This must run before any preset is applied, because until then each field is a default
    /// JointDrive with zero spring, damper and force. Legs (spring 200000) are ten times stiffer
    /// than arms (20000). partialStrength keeps the leg spring but uses a damper of 50000.
    /// tempBreakStrength and deadStrength hold identical values (spring 50, damper 5), so they
    /// differ only in whether state changes when they are applied. The attack presets cut the arm
    /// spring from 20000 to 500.
    /// </summary>
    protected void initJointDrives()
    {
        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 20000;
        armsNormalStrength.positionDamper = 1000;

        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 200000;
        legsNormalStrength.positionDamper = 2000;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 50000;
        spineNormalStrength.positionDamper = 2000;

        headNormalStrength.maximumForce = 10000000;
        headNormalStrength.positionSpring = 1000;
        headNormalStrength.positionDamper = 50;

        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 200000;
        partialStrength.positionDamper = 50000;

        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 50;
        tempBreakStrength.positionDamper = 5;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 50;
        deadStrength.positionDamper = 5;

        armsAttackStrength.maximumForce = 10000000;
        armsAttackStrength.positionSpring = 500;
        armsAttackStrength.positionDamper = 25;
        
        spineAttackStrength.maximumForce = 10000000;
        spineAttackStrength.positionSpring = 2500;
        spineAttackStrength.positionDamper = 100;
    }

    // 0 dead
    // 1 normal
    // 2 broken
    private int state = 1;     // 0 is dead, 1 is normal, 2 is broken

    /// <summary>
    /// Applies the normal presets to the 13 joints this class manages. joints must be assigned by
    /// now, since setJointStrength has no null check.
    /// </summary>
    private void Awake()
    {
        initJointDrives();

        setJointStrength(joints.upperArm1L, armsNormalStrength);
        setJointStrength(joints.upperArm1R, armsNormalStrength);
        setJointStrength(joints.upperArm2L, armsNormalStrength);
        setJointStrength(joints.upperArm2R, armsNormalStrength);
        setJointStrength(joints.tibiaL, legsNormalStrength);
        setJointStrength(joints.fibulaL, legsNormalStrength);
        setJointStrength(joints.footL, legsNormalStrength);
        setJointStrength(joints.tibiaR, legsNormalStrength);
        setJointStrength(joints.fibulaR, legsNormalStrength);
        setJointStrength(joints.footR, legsNormalStrength);
        setJointStrength(joints.upperSpine, spineNormalStrength);
        setJointStrength(joints.jaw, headNormalStrength);
        setJointStrength(joints.head, headNormalStrength);
    }

    /// <summary>
    /// Sets state to 2 before weakening every managed joint. Nothing here sets state back to 1, so
    /// after this call both restore methods do nothing. The arm and attack setters and
    /// breakLimbsTemporarily still change drives.
    /// </summary>
    public void breakAllLimbs()
    {
        state = 2;
        setJointStrength(joints.upperArm1L, deadStrength);
        setJointStrength(joints.upperArm1R, deadStrength);
        setJointStrength(joints.upperArm2L, deadStrength);
        setJointStrength(joints.upperArm2R, deadStrength);
        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.footL, deadStrength);
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.footR, deadStrength);
        setJointStrength(joints.upperSpine, deadStrength);
        setJointStrength(joints.jaw, deadStrength);
        setJointStrength(joints.head, deadStrength);
    }

    /// <summary>
    /// Applies the same weak values as breakAllLimbs but leaves state unchanged. A later
    /// restoreLimbsStrength or restoreLimbsStrengthPartial can therefore bring the joints back.
    /// </summary>
    public void breakLimbsTemporarily()
    {
        setJointStrength(joints.upperArm1L, tempBreakStrength);
        setJointStrength(joints.upperArm1R, tempBreakStrength);
        setJointStrength(joints.upperArm2L, tempBreakStrength);
        setJointStrength(joints.upperArm2R, tempBreakStrength);
        setJointStrength(joints.tibiaL, tempBreakStrength);
        setJointStrength(joints.fibulaL, tempBreakStrength);
        setJointStrength(joints.footL, tempBreakStrength);
        setJointStrength(joints.tibiaR, tempBreakStrength);
        setJointStrength(joints.fibulaR, tempBreakStrength);
        setJointStrength(joints.footR, tempBreakStrength);
        setJointStrength(joints.upperSpine, tempBreakStrength);
        setJointStrength(joints.jaw, tempBreakStrength);
        setJointStrength(joints.head, tempBreakStrength);
    }
    
    /// <summary>
    /// Reapplies exactly the presets Awake set, but only in state 1; after breakAllLimbs the call
    /// is ignored.
    /// </summary>
    public void restoreLimbsStrength()
    {
        if (state == 1)
        {
            setJointStrength(joints.upperArm1L, armsNormalStrength);
            setJointStrength(joints.upperArm1R, armsNormalStrength);
            setJointStrength(joints.upperArm2L, armsNormalStrength);
            setJointStrength(joints.upperArm2R, armsNormalStrength);
            setJointStrength(joints.tibiaL, legsNormalStrength);
            setJointStrength(joints.fibulaL, legsNormalStrength);
            setJointStrength(joints.footL, legsNormalStrength);
            setJointStrength(joints.tibiaR, legsNormalStrength);
            setJointStrength(joints.fibulaR, legsNormalStrength);
            setJointStrength(joints.footR, legsNormalStrength);
            setJointStrength(joints.upperSpine, spineNormalStrength);
            setJointStrength(joints.jaw, headNormalStrength);
            setJointStrength(joints.head, headNormalStrength);
        }
    }

    /// <summary>
    /// Gives all 13 joints, including jaw and head, the leg spring with 25 times the leg damper
    /// (50000 versus 2000). This is ignored after breakAllLimbs.
    /// </summary>
    public void restoreLimbsStrengthPartial()
    {
        if (state == 1)
        {
            setJointStrength(joints.upperArm1L, partialStrength);
            setJointStrength(joints.upperArm1R, partialStrength);
            setJointStrength(joints.upperArm2L, partialStrength);
            setJointStrength(joints.upperArm2R, partialStrength);
            setJointStrength(joints.tibiaL, partialStrength);
            setJointStrength(joints.fibulaL, partialStrength);
            setJointStrength(joints.footL, partialStrength);
            setJointStrength(joints.tibiaR, partialStrength);
            setJointStrength(joints.fibulaR, partialStrength);
            setJointStrength(joints.footR, partialStrength);
            setJointStrength(joints.upperSpine, partialStrength);
            setJointStrength(joints.jaw, partialStrength);
            setJointStrength(joints.head, partialStrength);
        }
    }

    /// <summary>
    /// Undoes either attack setter, even if only one side was switched: both arm pairs and the
    /// spine go back to normal.
    /// </summary>
    public void setArmsNormalStrength()
    {
        setJointStrength(joints.upperArm1L, armsNormalStrength);
        setJointStrength(joints.upperArm1R, armsNormalStrength);
        setJointStrength(joints.upperArm2L, armsNormalStrength);
        setJointStrength(joints.upperArm2R, armsNormalStrength);
        setJointStrength(joints.upperSpine, spineNormalStrength);
    }

    /// <summary>
    /// Loosens the left upper arms and the spine, whose spring drops from 50000 to 2500. The right
    /// arms keep their current drive.
    /// </summary>
    public void setLeftArmAttackStrength()
    {
        setJointStrength(joints.upperArm1L, armsAttackStrength);
        setJointStrength(joints.upperArm2L, armsAttackStrength);
        setJointStrength(joints.upperSpine, spineAttackStrength);
    }

    public void setRightArmAttackStrength()
    {
        setJointStrength(joints.upperArm1R, armsAttackStrength);
        setJointStrength(joints.upperArm2R, armsAttackStrength);
        setJointStrength(joints.upperSpine, spineAttackStrength);
    }

    /// <summary>
    /// Puts one drive on both angular drives, which Unity uses when the joint's rotationDriveMode
    /// is XYAndZ; slerpDrive is left as it was.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
