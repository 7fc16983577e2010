/*
 * Sets how strongly the ragdoll's joints pull toward their targets, by writing JointDrive values
 * into the angular drives of the joints held by the shared angle-copy component. A subclass fills
 * the drive fields in initJointDrives, and Awake calls it before giving each body group its normal
 * strength. Per-group flags record whether a group is broken. breakAllLimbs marks every group
 * broken and goes limp, after which the two restore methods skip the broken groups.
 * breakLimbsTemporarily weakens every joint without touching any flag.
 */
using UnityEngine;

public abstract class CerapodsJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    /// <summary>
    /// A value of 1 means the group can be restored and 2 means broken; only breakAllLimbs writes
    /// these, so nothing here returns a group to 1, and after it both restore methods change
    /// nothing.
    /// </summary>
    private int legsState = 1, spineState = 1, tailState = 1, headState = 1;
    /// <summary>
    /// Must be assigned before Awake. Every joint field used below must be non-null, since
    /// setJointStrength does not test for null.
    /// </summary>
    public CerapodsJointAngleCopy joints;

    /// <summary>
    /// Drive values supplied by the subclass; JointDrive is a struct, so changing one of these
    /// fields later alters no joint until a method here applies it again.
    /// </summary>
    protected JointDrive legsNormalStrength;
    protected JointDrive spineNormalStrength;
    protected JointDrive tailNormalStrength;
    protected JointDrive headNeckNormalStrength;
    protected JointDrive partialStrength;
    protected JointDrive tempBreakStrength;
    protected JointDrive deadStrength;

    protected abstract void initJointDrives();

    private void Awake()
    {
        // Must come first, since the fields read below are filled only by the subclass here;
        // before that they hold default JointDrive values.
        initJointDrives();

        // Legs, head and neck, spine and tail each get their own normal strength; the jaw is not
        // among these joints, so no method here changes its drive.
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
        setJointStrength(joints.neck, headNeckNormalStrength);
        setJointStrength(joints.head, headNeckNormalStrength);
        setJointStrength(joints.frontSpine, spineNormalStrength);
        setJointStrength(joints.tail1, tailNormalStrength);
        setJointStrength(joints.tail2, tailNormalStrength);
        setJointStrength(joints.tail3, tailNormalStrength);
        setJointStrength(joints.tail4, tailNormalStrength);
        setJointStrength(joints.tail5, tailNormalStrength);
    }

    public void breakAllLimbs()
    {
        // Flags are set before the drives so that later restore calls leave every group at
        // deadStrength.
        legsState = 2;
        spineState = 2;
        tailState = 2;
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
        setJointStrength(joints.tail1, deadStrength);
        setJointStrength(joints.tail2, deadStrength);
        setJointStrength(joints.tail3, deadStrength);
        setJointStrength(joints.tail4, deadStrength);
        setJointStrength(joints.tail5, deadStrength);
    }

    public void breakLimbsTemporarily()
    {
        // No flag is read or written here, so after breakAllLimbs this call replaces deadStrength
        // with tempBreakStrength on every joint listed.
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
        setJointStrength(joints.tail1, tempBreakStrength);
        setJointStrength(joints.tail2, tempBreakStrength);
        setJointStrength(joints.tail3, tempBreakStrength);
        setJointStrength(joints.tail4, tempBreakStrength);
        setJointStrength(joints.tail5, tempBreakStrength);
    }

    public void restoreLimbsStrength()
    {
        // Each group is restored only while its own flag is 1, so the groups are checked
        // independently.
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
        // Neck and head share headNeckNormalStrength and a single flag.
        if (headState == 1)
        {
            setJointStrength(joints.neck, headNeckNormalStrength);
            setJointStrength(joints.head, headNeckNormalStrength);
        }
        if (spineState == 1)
        {
            setJointStrength(joints.frontSpine, spineNormalStrength);
        }
        if (tailState == 1)
        {
            setJointStrength(joints.tail1, tailNormalStrength);
            setJointStrength(joints.tail2, tailNormalStrength);
            setJointStrength(joints.tail3, tailNormalStrength);
            setJointStrength(joints.tail4, tailNormalStrength);
            setJointStrength(joints.tail5, tailNormalStrength);
        }
    }

    public void restoreLimbsStrengthPartial()
    {
        // Uses the same group checks as restoreLimbsStrength, but every group gets the single
        // partialStrength value instead of its own normal strength.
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
        if (tailState == 1)
        {
            setJointStrength(joints.tail1, partialStrength);
            setJointStrength(joints.tail2, partialStrength);
            setJointStrength(joints.tail3, partialStrength);
            setJointStrength(joints.tail4, partialStrength);
            setJointStrength(joints.tail5, partialStrength);
        }
    }

    /// <summary>
    /// Only the X and YZ angular drives are written, so these strengths act when the joint's
    /// rotation drive mode is X and YZ; a Slerp drive is left as it was.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
