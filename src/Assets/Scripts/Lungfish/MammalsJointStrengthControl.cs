/*
 * This switches a quadruped's joint drives between strength presets: normal per body region,
 * partial, temporary break and dead. A subclass fills the six JointDrive fields in
 * initJointDrives, and Awake calls it before applying the normal presets. The legs, spine and head
 * each carry a state flag. breakAllLimbs marks all three dead, and both restore methods then leave
 * those regions alone. breakLimbsTemporarily changes no flag, so either restore can undo it. Every
 * drive change goes through setJointStrength.
 */
using UnityEngine;

public abstract class MammalsJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    /// <summary>
    /// This supplies the ConfigurableJoint references. Every joint used below must be assigned,
    /// because setJointStrength writes to it without a null check.
    /// </summary>
    public MammalsJointAngleCopy joints;

    // Variables to control strength of each joint drive. They are set by initJointDrives
    protected JointDrive legsNormalStrength;
    /// <summary>
    /// These are filled by the subclass in initJointDrives. Until then they hold the default
    /// JointDrive, with zero spring, damper and maximum force.
    /// </summary>
    protected JointDrive spineNormalStrength;
    protected JointDrive headNeckNormalStrength;
    protected JointDrive partialStrength;
    protected JointDrive tempBreakStrength;
    protected JointDrive deadStrength;

    protected abstract void initJointDrives();

    // Called when the script instance is being loaded
    void Awake()
    {
        // This must run first, so the presets applied below hold the subclass's values rather than
        // zeroed defaults.
        initJointDrives();
        // Setting initial joint strengths
        setJointStrength(joints.backTibiaL, legsNormalStrength);
        setJointStrength(joints.backFibulaL, legsNormalStrength);
        setJointStrength(joints.backFootL, legsNormalStrength);
        setJointStrength(joints.backTibiaR, legsNormalStrength);
        setJointStrength(joints.backFibulaR, legsNormalStrength);
        setJointStrength(joints.backFootR, legsNormalStrength);
        setJointStrength(joints.frontTibiaL, legsNormalStrength);
        setJointStrength(joints.frontFibulaL, legsNormalStrength);
        setJointStrength(joints.frontFootL, legsNormalStrength);
        setJointStrength(joints.frontTibiaR, legsNormalStrength);
        setJointStrength(joints.frontFibulaR, legsNormalStrength);
        setJointStrength(joints.frontFootR, legsNormalStrength);
        // Neck and head share one preset and the front spine has its own, so the regions can be
        // tuned apart. The jaw joint gets no drive in this class.
        setJointStrength(joints.neck, headNeckNormalStrength);
        setJointStrength(joints.head, headNeckNormalStrength);
        setJointStrength(joints.frontSpine, spineNormalStrength);
    }

    // state for each part of the body, 1 is normal and 2 is dead
    private int legsState = 1;
    private int spineState = 1;
    private int headState = 1;

    // break all the joins of the animal. The joints will be completely ripped off
    public void breakAllLimbs()
    {
        // Setting all three regions to 2 makes both restore methods skip every joint afterwards.
        // No method here sets a flag back to 1, so the dead drives stay.
        legsState = 2;
        spineState = 2;
        headState = 2;

        setJointStrength(joints.backTibiaL, deadStrength);
        setJointStrength(joints.backFibulaL, deadStrength);
        setJointStrength(joints.backFootL, deadStrength);
        setJointStrength(joints.backTibiaR, deadStrength);
        setJointStrength(joints.backFibulaR, deadStrength);
        setJointStrength(joints.backFootR, deadStrength);
        setJointStrength(joints.frontTibiaL, deadStrength);
        setJointStrength(joints.frontFibulaL, deadStrength);
        setJointStrength(joints.frontFootL, deadStrength);
        setJointStrength(joints.frontTibiaR, deadStrength);
        setJointStrength(joints.frontFibulaR, deadStrength);
        setJointStrength(joints.frontFootR, deadStrength);
        setJointStrength(joints.neck, deadStrength);
        setJointStrength(joints.head, deadStrength);
        setJointStrength(joints.frontSpine, deadStrength);
    }

    // Temporarily break all the joints, each of the joints will be movable by different forces to simulate a damaged state
    public void breakLimbsTemporarily()
    {
        // No state flag changes here, so a later restore call returns each live region to its
        // normal or partial drive.
        setJointStrength(joints.backTibiaL, tempBreakStrength);
        setJointStrength(joints.backFibulaL, tempBreakStrength);
        setJointStrength(joints.backFootL, tempBreakStrength);
        setJointStrength(joints.backTibiaR, tempBreakStrength);
        setJointStrength(joints.backFibulaR, tempBreakStrength);
        setJointStrength(joints.backFootR, tempBreakStrength);
        setJointStrength(joints.frontTibiaL, tempBreakStrength);
        setJointStrength(joints.frontFibulaL, tempBreakStrength);
        setJointStrength(joints.frontFootL, tempBreakStrength);
        setJointStrength(joints.frontTibiaR, tempBreakStrength);
        setJointStrength(joints.frontFibulaR, tempBreakStrength);
        setJointStrength(joints.frontFootR, tempBreakStrength);
        setJointStrength(joints.neck, tempBreakStrength);
        setJointStrength(joints.head, tempBreakStrength);
        setJointStrength(joints.frontSpine, tempBreakStrength);
    }

    // Restore all the joints state to normal
    public void restoreLimbsStrength()
    {
        // Each region is restored only while its flag is still 1. For example, after breakAllLimbs
        // and then breakLimbsTemporarily, all flags are 2, so this call leaves every joint on the
        // temporary drive.
        if (legsState == 1)
        {
            setJointStrength(joints.backTibiaL, legsNormalStrength);
            setJointStrength(joints.backFibulaL, legsNormalStrength);
            setJointStrength(joints.backFootL, legsNormalStrength);
            setJointStrength(joints.backTibiaR, legsNormalStrength);
            setJointStrength(joints.backFibulaR, legsNormalStrength);
            setJointStrength(joints.backFootR, legsNormalStrength);
            setJointStrength(joints.frontTibiaL, legsNormalStrength);
            setJointStrength(joints.frontFibulaL, legsNormalStrength);
            setJointStrength(joints.frontFootL, legsNormalStrength);
            setJointStrength(joints.frontTibiaR, legsNormalStrength);
            setJointStrength(joints.frontFibulaR, legsNormalStrength);
            setJointStrength(joints.frontFootR, legsNormalStrength);
        }
        if (headState == 1)
        {
            setJointStrength(joints.neck, headNeckNormalStrength);
            setJointStrength(joints.head, headNeckNormalStrength);
        }
        if (spineState == 1)
        {
            setJointStrength(joints.frontSpine, spineNormalStrength);
        }
    }

    // Partially restore all the joints state to make the animal lose some set of movements
    public void restoreLimbsStrengthPartial()
    {
        // One shared partial preset is applied to every live region in place of the per-region
        // normal drives, with the same flag checks as restoreLimbsStrength.
        if (legsState == 1)
        {
            setJointStrength(joints.backTibiaL, partialStrength);
            setJointStrength(joints.backFibulaL, partialStrength);
            setJointStrength(joints.backFootL, partialStrength);
            setJointStrength(joints.backTibiaR, partialStrength);
            setJointStrength(joints.backFibulaR, partialStrength);
            setJointStrength(joints.backFootR, partialStrength);
            setJointStrength(joints.frontTibiaL, partialStrength);
            setJointStrength(joints.frontFibulaL, partialStrength);
            setJointStrength(joints.frontFootL, partialStrength);
            setJointStrength(joints.frontTibiaR, partialStrength);
            setJointStrength(joints.frontFibulaR, partialStrength);
            setJointStrength(joints.frontFootR, partialStrength);
        }
        if (headState == 1)
        {
            setJointStrength(joints.neck, partialStrength);
            setJointStrength(joints.head, partialStrength);
        }
        if (spineState == 1)
        {
            setJointStrength(joints.frontSpine, partialStrength);
        }
    }

    // This function sets different drives to the joints
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        // angularXDrive and angularYZDrive take effect when the joint's rotation drive mode is X
        // and YZ. In Slerp mode Unity uses slerpDrive, which this method leaves unchanged.
        // JointDrive is a struct, so each joint gets its own copy of the preset.
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
