/*
 * Switches the demon's joint stiffness between preset modes by writing one JointDrive into both
 * angular drives of each joint that DemonJointAngleCopy exposes. initJointDrives fills the
 * presets, and Awake applies the normal ones, so pose targets from the angle copy are followed
 * firmly while the demon is alive. breakAllLimbs moves state from alive to dead and makes the
 * joints limp; after that, both restore methods do nothing. breakLimbsTemporarily applies an
 * equally limp drive but leaves state alone, so a later restore still works. The attack methods
 * soften one arm plus the upper spine, and setArmsNormalStrength puts both arms and the spine
 * back.
 */
using UnityEngine;

public class DemonJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    /// <summary>
    /// Source of every joint reference. It must be assigned before Awake, which reads it
    /// immediately.
    /// </summary>
    public DemonJointAngleCopy joints;

    /// <summary>
    /// Preset drives. JointDrive is a struct, so each joint receives its own copy when a preset is
    /// assigned, and a later edit to a preset changes no joint until it is applied again.
    /// </summary>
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
    /// Gates the two restore methods. Only breakAllLimbs changes it, and nothing here sets it back
    /// to 1.
    /// </summary>
    private int state = 1; // 1: alive; 2: dead.

    /// <summary>
    /// All presets share the same force cap of 10000000, so they differ only in spring and damper.
    /// Leg joints at spring 200000 are ten times stiffer than arm joints at 20000, and the head at
    /// 1000 is the loosest of the normal set. The temporary-break and dead presets hold identical
    /// values; they differ only in whether state changes.
    /// </summary>
    protected void initJointDrives()
    {
        armsNormalStrength.maximumForce = 10000000f;
        armsNormalStrength.positionSpring = 20000f;
        armsNormalStrength.positionDamper = 1000f;

        legsNormalStrength.maximumForce = 10000000f;
        legsNormalStrength.positionSpring = 200000f;
        legsNormalStrength.positionDamper = 2000f;

        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 50000f;
        spineNormalStrength.positionDamper = 2000f;

        headNormalStrength.maximumForce = 10000000f;
        headNormalStrength.positionSpring = 1000f;
        headNormalStrength.positionDamper = 50f;

        // The partial preset keeps the leg spring of 200000 but uses a damper of 50000, 25 times
        // the normal leg damper, and it is applied to every joint, arms included.
        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = 200000f;
        partialStrength.positionDamper = 50000f;

        tempBreakStrength.maximumForce = 10000000f;
        tempBreakStrength.positionSpring = 50f;
        tempBreakStrength.positionDamper = 5f;

        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 50f;
        deadStrength.positionDamper = 5f;

        armsAttackStrength.maximumForce = 10000000f;
        armsAttackStrength.positionSpring = 500f;
        armsAttackStrength.positionDamper = 25f;

        spineAttackStrength.maximumForce = 10000000f;
        spineAttackStrength.positionSpring = 2500f;
        spineAttackStrength.positionDamper = 100f;
    }

    /// <summary>
    /// initJointDrives must run first: the fields start as default structs with zero spring, damper
    /// and force cap, and applying those would leave every joint without drive. footL2, footR2 and
    /// the finger joints never get a drive from this class and keep whatever drives their joints
    /// already hold.
    /// </summary>
    private void Awake()
    {
        initJointDrives();

        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.handL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
        setJointStrength(joints.handR, armsNormalStrength);
        setJointStrength(joints.tibiaL, legsNormalStrength);
        setJointStrength(joints.fibulaL, legsNormalStrength);
        setJointStrength(joints.footL, legsNormalStrength);
        setJointStrength(joints.tibiaR, legsNormalStrength);
        setJointStrength(joints.fibulaR, legsNormalStrength);
        setJointStrength(joints.footR, legsNormalStrength);
        setJointStrength(joints.upperSpine, spineNormalStrength);
        setJointStrength(joints.neck, headNormalStrength);
        setJointStrength(joints.head, headNormalStrength);
    }

    /// <summary>
    /// Sets state before softening, so any restore call made afterwards is refused. Because the
    /// dead preset matches the temporary one, that lock is the only lasting difference between the
    /// two.
    /// </summary>
    public void breakAllLimbs()
    {
        state = 2;
        setJointStrength(joints.upperArmL, deadStrength);
        setJointStrength(joints.lowerArmL, deadStrength);
        setJointStrength(joints.handL, deadStrength);
        setJointStrength(joints.upperArmR, deadStrength);
        setJointStrength(joints.lowerArmR, deadStrength);
        setJointStrength(joints.handR, deadStrength);
        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.footL, deadStrength);
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.footR, deadStrength);
        setJointStrength(joints.upperSpine, deadStrength);
        setJointStrength(joints.neck, deadStrength);
        setJointStrength(joints.head, deadStrength);
    }

    /// <summary>
    /// Applies the same limp drive as death but keeps state at 1, so restoreLimbsStrength or
    /// restoreLimbsStrengthPartial can stiffen the body again.
    /// </summary>
    public void breakLimbsTemporarily()
    {
        setJointStrength(joints.upperArmL, tempBreakStrength);
        setJointStrength(joints.lowerArmL, tempBreakStrength);
        setJointStrength(joints.handL, tempBreakStrength);
        setJointStrength(joints.upperArmR, tempBreakStrength);
        setJointStrength(joints.lowerArmR, tempBreakStrength);
        setJointStrength(joints.handR, tempBreakStrength);
        setJointStrength(joints.tibiaL, tempBreakStrength);
        setJointStrength(joints.fibulaL, tempBreakStrength);
        setJointStrength(joints.footL, tempBreakStrength);
        setJointStrength(joints.tibiaR, tempBreakStrength);
        setJointStrength(joints.fibulaR, tempBreakStrength);
        setJointStrength(joints.footR, tempBreakStrength);
        setJointStrength(joints.upperSpine, tempBreakStrength);
        setJointStrength(joints.neck, tempBreakStrength);
        setJointStrength(joints.head, tempBreakStrength);
    }

    /// <summary>
    /// Reapplies the Awake presets only while alive. After breakAllLimbs, this call leaves the dead
    /// drive in place.
    /// </summary>
    public void restoreLimbsStrength()
    {
        if (state == 1)
        {
            setJointStrength(joints.upperArmL, armsNormalStrength);
            setJointStrength(joints.lowerArmL, armsNormalStrength);
            setJointStrength(joints.handL, armsNormalStrength);
            setJointStrength(joints.upperArmR, armsNormalStrength);
            setJointStrength(joints.lowerArmR, armsNormalStrength);
            setJointStrength(joints.handR, armsNormalStrength);
            setJointStrength(joints.tibiaL, legsNormalStrength);
            setJointStrength(joints.fibulaL, legsNormalStrength);
            setJointStrength(joints.footL, legsNormalStrength);
            setJointStrength(joints.tibiaR, legsNormalStrength);
            setJointStrength(joints.fibulaR, legsNormalStrength);
            setJointStrength(joints.footR, legsNormalStrength);
            setJointStrength(joints.upperSpine, spineNormalStrength);
            setJointStrength(joints.neck, headNormalStrength);
            setJointStrength(joints.head, headNormalStrength);
        }
    }

    public void restoreLimbsStrengthPartial()
    {
        if (state == 1)
        {
            setJointStrength(joints.upperArmL, partialStrength);
            setJointStrength(joints.lowerArmL, partialStrength);
            setJointStrength(joints.handL, partialStrength);
            setJointStrength(joints.upperArmR, partialStrength);
            setJointStrength(joints.lowerArmR, partialStrength);
            setJointStrength(joints.handR, partialStrength);
            setJointStrength(joints.tibiaL, partialStrength);
            setJointStrength(joints.fibulaL, partialStrength);
            setJointStrength(joints.footL, partialStrength);
            setJointStrength(joints.tibiaR, partialStrength);
            setJointStrength(joints.fibulaR, partialStrength);
            setJointStrength(joints.footR, partialStrength);
            setJointStrength(joints.upperSpine, partialStrength);
            setJointStrength(joints.neck, partialStrength);
            setJointStrength(joints.head, partialStrength);
        }
    }

    /// <summary>
    /// Resets both arms and the upper spine after either attack preset. It does not consult state,
    /// and it leaves the legs, neck and head as they are.
    /// </summary>
    public void setArmsNormalStrength()
    {
        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.handL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
        setJointStrength(joints.handR, armsNormalStrength);
        setJointStrength(joints.upperSpine, spineNormalStrength);
    }

    /// <summary>
    /// Softens the left arm to spring 500 and the upper spine to 2500, against 20000 and 50000
    /// normally. The spine is shared with setRightArmAttackStrength, so either attack leaves it
    /// soft until setArmsNormalStrength runs.
    /// </summary>
    public void setLeftArmAttackStrength()
    {
        setJointStrength(joints.upperArmL, armsAttackStrength);
        setJointStrength(joints.lowerArmL, armsAttackStrength);
        setJointStrength(joints.handL, armsAttackStrength);
        setJointStrength(joints.upperSpine, spineAttackStrength);
    }

    public void setRightArmAttackStrength()
    {
        setJointStrength(joints.upperArmR, armsAttackStrength);
        setJointStrength(joints.lowerArmR, armsAttackStrength);
        setJointStrength(joints.handR, armsAttackStrength);
        setJointStrength(joints.upperSpine, spineAttackStrength);
    }

    /// <summary>
    /// Writes the drive to both the X axis and the combined Y/Z axes, so twist and swing use the
    /// same spring and damper. The joint passed in must be assigned.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
