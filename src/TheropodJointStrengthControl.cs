using UnityEngine;

/// <summary>
/// Base for per-species joint strengths. Subclasses fill the JointDrive fields in initJointDrives,
/// and Awake calls that before applying the drives, so joints must be assigned before Awake runs.
/// JointDrive is a struct, so each setJointStrength call copies the values into the joint. Changing
/// a field later has no effect until it is applied again.
/// </summary>
public abstract class TheropodJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    //Joint references
    public TheropodJointAngleCopy joints;

    //Strength for arms in normal state, set individually in each dino class
    protected JointDrive armsNormalStrength;

    //Strength for legs in normal state, set individually in each dino class
    protected JointDrive legsNormalStrength;

    //Strength for spines in normal state, set individually in each dino class
    protected JointDrive spineNormalStrength;

    //Strength for tails in normal state, set individually in each dino class
    protected JointDrive tailNormalStrength;

    //Strength for head/neck in normal state, set individually in each dino class
    protected JointDrive headNeckNormalStrength;

    //Strength for partially restored joints
    protected JointDrive partialStrength;

    //Strength for when jaw or limbs temporarily break
    protected JointDrive tempBreakStrength;

    //Strength for when animal is dead and whole animal should ragdoll
    protected JointDrive deadStrength;

    //States of parts of the animals body, 1 = whole, 2 = broken
    private int arsmState = 1;

    /// <summary>
    /// These state flags are private, and only breakAllLimbs changes them, always to 2. After it
    /// runs, neither restore method changes any joint again.
    /// </summary>
    private int legsState = 1;

    private int spineState = 1;

    private int tailState = 1;

    private int headState = 1;

    //Init the jointDrives
    protected abstract void initJointDrives();

    //Constructor
    protected TheropodJointStrengthControl()
    {

    }

    //First method to be called
    private void Awake()
    {
        //Init jointDrives
        initJointDrives();

        //Set each joint to its initial normal state strength

        setJointStrength(joints.tibiaL, legsNormalStrength);
        // footL2, footR2, neck2 and jaw never receive a drive from this class, so they keep
        // whatever drives are set on the joints themselves.
        setJointStrength(joints.fibulaL, legsNormalStrength);
        setJointStrength(joints.footL, legsNormalStrength);
        setJointStrength(joints.tibiaR, legsNormalStrength);
        setJointStrength(joints.fibulaR, legsNormalStrength);
        setJointStrength(joints.footR, legsNormalStrength);

        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);

        setJointStrength(joints.neck, headNeckNormalStrength);
        setJointStrength(joints.head, headNeckNormalStrength);
        setJointStrength(joints.frontSpine, spineNormalStrength);

        setJointStrength(joints.tail1, tailNormalStrength);
        setJointStrength(joints.tail2, tailNormalStrength);
        setJointStrength(joints.tail3, tailNormalStrength);
        setJointStrength(joints.tail4, tailNormalStrength);
        setJointStrength(joints.tail5, tailNormalStrength);
    }

    //Break all strength for the entire body, calls setJointStrength for each joint
    public void breakAllLimbs()
    {
        //Set limbs broken
        arsmState = 2;
        // Marking every part broken makes both restore methods skip it, which keeps the body at
        // dead strength.
        legsState = 2;
        spineState = 2;
        tailState = 2;
        headState = 2;

        //Set legs joints to dead strength
        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.footL, deadStrength);
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.footR, deadStrength);

        //Set arm joints to dead strength
        setJointStrength(joints.upperArmL, deadStrength);
        setJointStrength(joints.lowerArmL, deadStrength);
        setJointStrength(joints.upperArmR, deadStrength);
        setJointStrength(joints.lowerArmR, deadStrength);

        //Set head neck to dead strength
        setJointStrength(joints.neck, deadStrength);
        setJointStrength(joints.head, deadStrength);
        setJointStrength(joints.frontSpine, deadStrength);

        //Set tail joints to dead strength
        setJointStrength(joints.tail1, deadStrength);
        setJointStrength(joints.tail2, deadStrength);
        setJointStrength(joints.tail3, deadStrength);
        setJointStrength(joints.tail4, deadStrength);
        setJointStrength(joints.tail5, deadStrength);
    }

    //Temporarily break all joints
    public void breakLimbsTemporarily()
    {
        //Set legs joints
        setJointStrength(joints.tibiaL, tempBreakStrength);
        // The state flags are left unchanged here, so a later restore call brings back every part
        // that breakAllLimbs has not marked.
        setJointStrength(joints.fibulaL, tempBreakStrength);
        setJointStrength(joints.footL, tempBreakStrength);
        setJointStrength(joints.tibiaR, tempBreakStrength);
        setJointStrength(joints.fibulaR, tempBreakStrength);
        setJointStrength(joints.footR, tempBreakStrength);

        //Set arm joints
        setJointStrength(joints.upperArmL, tempBreakStrength);
        setJointStrength(joints.lowerArmL, tempBreakStrength);
        setJointStrength(joints.upperArmR, tempBreakStrength);
        setJointStrength(joints.lowerArmR, tempBreakStrength);

        //Set head neck
        setJointStrength(joints.neck, tempBreakStrength);
        setJointStrength(joints.head, tempBreakStrength);
        setJointStrength(joints.frontSpine, tempBreakStrength);

        //Set tail joints
        setJointStrength(joints.tail1, tempBreakStrength);
        setJointStrength(joints.tail2, tempBreakStrength);
        setJointStrength(joints.tail3, tempBreakStrength);
        setJointStrength(joints.tail4, tempBreakStrength);
        setJointStrength(joints.tail5, tempBreakStrength);
    }

    //Restores the strength of limb joints that were temporarily broken
    public void restoreLimbsStrength()
    {
        //Restore/set joints
        if (legsState == 1)
        {
            setJointStrength(joints.tibiaL, legsNormalStrength);
            setJointStrength(joints.fibulaL, legsNormalStrength);
            setJointStrength(joints.footL, legsNormalStrength);
            setJointStrength(joints.tibiaR, legsNormalStrength);
            setJointStrength(joints.fibulaR, legsNormalStrength);
            setJointStrength(joints.footR, legsNormalStrength);
        }

        if (arsmState == 1)
        {
            setJointStrength(joints.upperArmL, armsNormalStrength);
            setJointStrength(joints.lowerArmL, armsNormalStrength);
            setJointStrength(joints.upperArmR, armsNormalStrength);
            setJointStrength(joints.lowerArmR, armsNormalStrength);
        }

        // headState gates only neck and head. frontSpine has its own spineState flag even though
        // it is broken and restored alongside them.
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

    //Restores the strength of limb joints that were temporarily broken, partially
    public void restoreLimbsStrengthPartial()
    {
        //Restore/set joints
        if (legsState == 1)
        {
            setJointStrength(joints.tibiaL, partialStrength);
            setJointStrength(joints.fibulaL, partialStrength);
            setJointStrength(joints.footL, partialStrength);
            setJointStrength(joints.tibiaR, partialStrength);
            setJointStrength(joints.fibulaR, partialStrength);
            setJointStrength(joints.footR, partialStrength);
        }

        if (arsmState == 1)
        {
            setJointStrength(joints.upperArmL, partialStrength);
            setJointStrength(joints.lowerArmL, partialStrength);
            setJointStrength(joints.upperArmR, partialStrength);
            setJointStrength(joints.lowerArmR, partialStrength);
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

    //Set a joint to a specific strength
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        // These two drives act only while the joint's rotationDriveMode is XYAndZ; slerpDrive is
        // never set here.
        joint.angularXDrive = drive; //Points back and forth
        // The attack setters read angularYZDrive.positionSpring to detect the current state, so
        // both drives must always be written together.
        joint.angularYZDrive = drive; //Points up down and left right
    }
}
