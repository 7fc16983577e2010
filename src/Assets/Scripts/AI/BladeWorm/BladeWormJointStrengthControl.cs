/*
 * Switches the worm's eight joint drives between a stiff "alive" setting and a weak "dead"
 * setting. It reaches the joints through the BladeWormJointAngleCopy reference. jointsState
 * records whether the break is permanent: breakAllLimbs sets it to 2, and after that
 * restoreLimbsStrength does nothing. breakLimbsTemporarily weakens the joints without touching the
 * state, so a later restore makes them stiff again.
 */
using UnityEngine;


public class BladeWormJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public BladeWormJointAngleCopy joints;

    /// <summary>
    /// 1 means the joints may be restored to full strength, and 2 means they stay weak for good.
    /// </summary>
    private int jointsState = 1;
    protected JointDrive jointsNormalStrength;
    protected JointDrive jointsDeadStrength;


    /// <summary>
    /// JointDrive is a struct whose unset fields start at zero. Both drives are built before any
    /// joint uses them, and every joint starts at normal strength.
    /// </summary>
    void Awake()
    {
        jointsNormalStrength.maximumForce = 1e7f;
        jointsNormalStrength.positionSpring = 5000f;
        jointsNormalStrength.positionDamper = 200f;

        jointsDeadStrength.maximumForce = 1e7f;
        // Compared with the normal drive, the spring is 1000 times weaker (5 against 5000) and the
        // damper 100 times weaker (2 against 200). The joints then hardly resist gravity or
        // impacts.
        jointsDeadStrength.positionSpring = 5f;
        jointsDeadStrength.positionDamper = 2f;

        setJointStrength(joints.bone0, jointsNormalStrength);
        setJointStrength(joints.bone1, jointsNormalStrength);
        setJointStrength(joints.bone2, jointsNormalStrength);
        setJointStrength(joints.bone3, jointsNormalStrength);
        setJointStrength(joints.bone4, jointsNormalStrength);
        setJointStrength(joints.bone5, jointsNormalStrength);
        setJointStrength(joints.bone6, jointsNormalStrength);
        setJointStrength(joints.bone7, jointsNormalStrength);
    }

    public void breakAllLimbs()
    {
        jointsState = 2;
        setJointStrength(joints.bone0, jointsDeadStrength);
        setJointStrength(joints.bone1, jointsDeadStrength);
        setJointStrength(joints.bone2, jointsDeadStrength);
        setJointStrength(joints.bone3, jointsDeadStrength);
        setJointStrength(joints.bone4, jointsDeadStrength);
        setJointStrength(joints.bone5, jointsDeadStrength);
        setJointStrength(joints.bone6, jointsDeadStrength);
        setJointStrength(joints.bone7, jointsDeadStrength);
    }

    public void breakLimbsTemporarily()
    {
        setJointStrength(joints.bone0, jointsDeadStrength);
        setJointStrength(joints.bone1, jointsDeadStrength);
        setJointStrength(joints.bone2, jointsDeadStrength);
        setJointStrength(joints.bone3, jointsDeadStrength);
        setJointStrength(joints.bone4, jointsDeadStrength);
        setJointStrength(joints.bone5, jointsDeadStrength);
        setJointStrength(joints.bone6, jointsDeadStrength);
        setJointStrength(joints.bone7, jointsDeadStrength);
    }

    /// <summary>
    /// After breakAllLimbs has run, jointsState is 2 and this call leaves the joints weak.
    /// </summary>
    public void restoreLimbsStrength()
    {
        if (jointsState == 1)
        {
            setJointStrength(joints.bone0, jointsNormalStrength);
            setJointStrength(joints.bone1, jointsNormalStrength);
            setJointStrength(joints.bone2, jointsNormalStrength);
            setJointStrength(joints.bone3, jointsNormalStrength);
            setJointStrength(joints.bone4, jointsNormalStrength);
            setJointStrength(joints.bone5, jointsNormalStrength);
            setJointStrength(joints.bone6, jointsNormalStrength);
            setJointStrength(joints.bone7, jointsNormalStrength);
        }
    }

    public void restoreLimbsStrengthPartial()
    {
    }

    /// <summary>
    /// The same drive goes to both the twist (X) and swing (YZ) axes. The assignment is what
    /// applies the setting, so changing a drive struct later does nothing until it is assigned
    /// again.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }

}
