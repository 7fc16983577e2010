/*
 * Holds joint drive presets for a humanoid's ten configurable joints and switches the joints
 * between them. A subclass fills in the presets through initJointDrives, which Awake calls before
 * it applies the normal strengths. breakLimbsTemporarily softens every joint and leaves the state
 * flags alone, so the restore methods can undo it. breakAllLimbs applies the dead preset and sets
 * all four group states to 2, after which both restore methods skip every group. Nothing here sets
 * a state back to 1.
 */
using UnityEngine;

public abstract class HumanJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public JointAngleCopyHumans joints;
    /// <summary>
    /// JointDrive is a struct, so each preset starts zeroed and the subclass assigns its fields in
    /// place.
    /// </summary>
    protected JointDrive armsNormalStrength;
    protected JointDrive legsNormalStrength;
    protected JointDrive spineNormalStrength;
    protected JointDrive headNormalStrength;
    protected JointDrive partialStrength;
    protected JointDrive tempBreakStrength;
    protected JointDrive deadStrength;

    /// <summary>
    /// A value of 1 lets a group be restored; 2, which is set only by breakAllLimbs, blocks both
    /// restore methods for that group.
    /// </summary>
    private int arsmState = 1;
    private int legsState = 1;
    private int spineState = 1;
    private int headState = 1;

    protected abstract void initJointDrives();

    /// <summary>
    /// initJointDrives must run first, because until then every preset is zero and would leave the
    /// joints with no spring at all.
    /// </summary>
    private void Awake()
    {
        initJointDrives();

        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
        setJointStrength(joints.tibiaL, legsNormalStrength);
        setJointStrength(joints.fibulaL, legsNormalStrength);
        setJointStrength(joints.tibiaR, legsNormalStrength);
        setJointStrength(joints.fibulaR, legsNormalStrength);
        setJointStrength(joints.upperSpine, spineNormalStrength);
        setJointStrength(joints.head, headNormalStrength);
    }

    public void breakAllLimbs()
    {
        arsmState = 2;
        legsState = 2;
        spineState = 2;
        headState = 2;

        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.upperArmL, deadStrength);
        setJointStrength(joints.lowerArmL, deadStrength);
        setJointStrength(joints.upperArmR, deadStrength);
        setJointStrength(joints.lowerArmR, deadStrength);
        setJointStrength(joints.upperSpine, deadStrength);
        setJointStrength(joints.head, deadStrength);
    }

    public void breakLimbsTemporarily()
    {
        setJointStrength(joints.tibiaL, tempBreakStrength);
        setJointStrength(joints.fibulaL, tempBreakStrength);
        setJointStrength(joints.tibiaR, tempBreakStrength);
        setJointStrength(joints.fibulaR, tempBreakStrength);
        setJointStrength(joints.upperArmL, tempBreakStrength);
        setJointStrength(joints.lowerArmL, tempBreakStrength);
        setJointStrength(joints.upperArmR, tempBreakStrength);
        setJointStrength(joints.lowerArmR, tempBreakStrength);
        setJointStrength(joints.upperSpine, tempBreakStrength);
        setJointStrength(joints.head, tempBreakStrength);
    }

    /// <summary>
    /// Works group by group through the state flags. After breakAllLimbs every group is 2, so this
    /// call changes nothing.
    /// </summary>
    public void restoreLimbsStrength()
    {
        if (spineState == 1)
        {
            setJointStrength(joints.upperSpine, spineNormalStrength);
        }
        if (headState == 1)
        {
            setJointStrength(joints.head, headNormalStrength);
        }
        if (arsmState == 1)
        {
            setJointStrength(joints.upperArmL, armsNormalStrength);
            setJointStrength(joints.lowerArmL, armsNormalStrength);
            setJointStrength(joints.upperArmR, armsNormalStrength);
            setJointStrength(joints.lowerArmR, armsNormalStrength);
        }

        if (legsState == 1)
        {
            setJointStrength(joints.tibiaL, legsNormalStrength);
            setJointStrength(joints.fibulaL, legsNormalStrength);
            setJointStrength(joints.tibiaR, legsNormalStrength);
            setJointStrength(joints.fibulaR, legsNormalStrength);
        }
    }

    /// <summary>
    /// Uses the same gating as restoreLimbsStrength, but every joint gets the shared partial
    /// preset. Humans.checkBalance calls this when recovery starts and calls the full restore
    /// later.
    /// </summary>
    public void restoreLimbsStrengthPartial()
    {
        if (spineState == 1)
        {
            setJointStrength(joints.upperSpine, partialStrength);
        }
        if (headState == 1)
        {
            setJointStrength(joints.head, partialStrength);
        }
        if (arsmState == 1)
        {
            setJointStrength(joints.upperArmL, partialStrength);
            setJointStrength(joints.lowerArmL, partialStrength);
            setJointStrength(joints.upperArmR, partialStrength);
            setJointStrength(joints.lowerArmR, partialStrength);
        }

        if (legsState == 1)
        {
            setJointStrength(joints.tibiaL, partialStrength);
            setJointStrength(joints.fibulaL, partialStrength);
            setJointStrength(joints.tibiaR, partialStrength);
            setJointStrength(joints.fibulaR, partialStrength);
        }
    }

    /// <summary>
    /// Null joints are skipped. Both angular drives receive the same preset, and since JointDrive
    /// is a struct, each joint gets its own copy.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        if (joint != null)
        {
            joint.angularXDrive = drive;
            joint.angularYZDrive = drive;
        }
    }
}
