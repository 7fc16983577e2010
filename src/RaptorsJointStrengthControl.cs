/*
 * Switches the drive strength of the raptor's joints between preset levels, from normal through
 * partial and temporarily broken down to dead. A subclass fills the protected JointDrive presets
 * in initJointDrives, Awake then applies the normal presets, and the public methods later swap
 * presets onto the ConfigurableJoints held by the joints component. A private alive flag, cleared
 * by breakAllLimbs and never set back, blocks both restore methods, so death is permanent for this
 * component.
 */
using UnityEngine;

public abstract class RaptorsJointStrengthControl : MonoBehaviour, IJointStrengthControl
{

    /// <summary>
    /// Must be assigned before Awake, because Awake applies strengths through it at once.
    /// </summary>
    public RaptorsJointAngleCopy joints;

    /// <summary>
    /// Presets written by initJointDrives; any left unset stays a default JointDrive with zero
    /// spring, damper and maximum force, which leaves a joint limp when applied.
    /// </summary>
    protected JointDrive tailNormalStrength, legsNormalStrength, spineNormalStrength, armsNormalStrength,
        headNeckNormalStrength, partialStrength, tempBreakStrength, deadStrength;

    //! Indicates whether the animal is alive.
    private bool isAlive = true;

    protected abstract void initJointDrives();

    private void Awake()
    {
        // Presets must be filled before restoreLimbsStrength reads them, otherwise every joint
        // would receive zeroed drives.
        initJointDrives();
        restoreLimbsStrength();
    }

    public void breakAllLimbs()
    {
        // Cleared first so any later restore call is ignored; nothing in this class sets it back
        // to true.
        isAlive = false;
        // The same eighteen joints appear in every method here, all of RaptorsJointAngleCopy's
        // joints except jaw, and each must be non-null because setJointStrength does not check.
        setJointStrength(joints.tail1, deadStrength);
        setJointStrength(joints.tail2, deadStrength);
        setJointStrength(joints.tail3, deadStrength);
        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.footL, deadStrength);
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.footR, deadStrength);
        setJointStrength(joints.frontSpine, deadStrength);
        setJointStrength(joints.armL1, deadStrength);
        setJointStrength(joints.armL2, deadStrength);
        setJointStrength(joints.armL3, deadStrength);
        setJointStrength(joints.armR1, deadStrength);
        setJointStrength(joints.armR2, deadStrength);
        setJointStrength(joints.armR3, deadStrength);
        setJointStrength(joints.neck, deadStrength);
        setJointStrength(joints.head, deadStrength);
    }

    public void breakLimbsTemporarily()
    {
        // Unlike the restore methods, this does not check isAlive, so after breakAllLimbs it
        // replaces deadStrength with tempBreakStrength.
        setJointStrength(joints.tail1, tempBreakStrength);
        setJointStrength(joints.tail2, tempBreakStrength);
        setJointStrength(joints.tail3, tempBreakStrength);
        setJointStrength(joints.tibiaL, tempBreakStrength);
        setJointStrength(joints.fibulaL, tempBreakStrength);
        setJointStrength(joints.footL, tempBreakStrength);
        setJointStrength(joints.tibiaR, tempBreakStrength);
        setJointStrength(joints.fibulaR, tempBreakStrength);
        setJointStrength(joints.footR, tempBreakStrength);
        setJointStrength(joints.frontSpine, tempBreakStrength);
        setJointStrength(joints.armL1, tempBreakStrength);
        setJointStrength(joints.armL2, tempBreakStrength);
        setJointStrength(joints.armL3, tempBreakStrength);
        setJointStrength(joints.armR1, tempBreakStrength);
        setJointStrength(joints.armR2, tempBreakStrength);
        setJointStrength(joints.armR3, tempBreakStrength);
        setJointStrength(joints.neck, tempBreakStrength);
        setJointStrength(joints.head, tempBreakStrength);
    }

    public void restoreLimbsStrength()
    {
        if (isAlive)
        {
            // Normal strength is chosen per body region: tail, legs, front spine, arms, and neck
            // with head each get their own preset.
            setJointStrength(joints.tail1, tailNormalStrength);
            setJointStrength(joints.tail2, tailNormalStrength);
            setJointStrength(joints.tail3, tailNormalStrength);
            setJointStrength(joints.tibiaL, legsNormalStrength);
            setJointStrength(joints.fibulaL, legsNormalStrength);
            setJointStrength(joints.footL, legsNormalStrength);
            setJointStrength(joints.tibiaR, legsNormalStrength);
            setJointStrength(joints.fibulaR, legsNormalStrength);
            setJointStrength(joints.footR, legsNormalStrength);
            setJointStrength(joints.frontSpine, spineNormalStrength);
            setJointStrength(joints.armL1, armsNormalStrength);
            setJointStrength(joints.armL2, armsNormalStrength);
            setJointStrength(joints.armL3, armsNormalStrength);
            setJointStrength(joints.armR1, armsNormalStrength);
            setJointStrength(joints.armR2, armsNormalStrength);
            setJointStrength(joints.armR3, armsNormalStrength);
            setJointStrength(joints.neck, headNeckNormalStrength);
            setJointStrength(joints.head, headNeckNormalStrength);
        }
    }

    public void restoreLimbsStrengthPartial()
    {
        if (isAlive)
        {
            // One shared preset for every region, unlike the per-region presets of
            // restoreLimbsStrength.
            setJointStrength(joints.tail1, partialStrength);
            setJointStrength(joints.tail2, partialStrength);
            setJointStrength(joints.tail3, partialStrength);
            setJointStrength(joints.tibiaL, partialStrength);
            setJointStrength(joints.fibulaL, partialStrength);
            setJointStrength(joints.footL, partialStrength);
            setJointStrength(joints.tibiaR, partialStrength);
            setJointStrength(joints.fibulaR, partialStrength);
            setJointStrength(joints.footR, partialStrength);
            setJointStrength(joints.frontSpine, partialStrength);
            setJointStrength(joints.armL1, partialStrength);
            setJointStrength(joints.armL2, partialStrength);
            setJointStrength(joints.armL3, partialStrength);
            setJointStrength(joints.armR1, partialStrength);
            setJointStrength(joints.armR2, partialStrength);
            setJointStrength(joints.armR3, partialStrength);
            setJointStrength(joints.neck, partialStrength);
            setJointStrength(joints.head, partialStrength);
        }
    }

    public void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        // JointDrive is a struct, so each joint keeps its own copy and later edits to a preset
        // field reach joints only when reapplied; these two drives act in the XYAndZ rotation
        // drive mode, while slerpDrive is left unchanged.
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
