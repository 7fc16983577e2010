/*
 * Builds a weak joint drive once in Awake. breakAllLimbs puts it on both angular drives of the two
 * antler and six leg joints, which the damage processor calls on death to let the limbs go slack.
 */
using UnityEngine;

public class GiantStagBeetleJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public ConfigurableJoint antlerR;
    public ConfigurableJoint antlerL;

    public ConfigurableJoint legR1;
    public ConfigurableJoint legL1;

    public ConfigurableJoint legR2;
    public ConfigurableJoint legL2;

    public ConfigurableJoint legR3;
    public ConfigurableJoint legL3;

    private JointDrive deadStrength;

    private void Awake()
    {
        // A spring of 10 and a damper of 1 barely hold a pose, while the very high maximumForce
        // keeps the drive from being force-capped.
        deadStrength = new JointDrive();
        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 10;
        deadStrength.positionDamper = 1;
    }

    public void breakAllLimbs()
    {
        setJointStrength(antlerR, deadStrength);
        setJointStrength(antlerL, deadStrength);

        setJointStrength(legR1, deadStrength);
        setJointStrength(legL1, deadStrength);

        setJointStrength(legR2, deadStrength);
        setJointStrength(legL2, deadStrength);

        setJointStrength(legR3, deadStrength);
        setJointStrength(legL3, deadStrength);
    }

    public void breakLimbsTemporarily()
    {
        
    }

    public void restoreLimbsStrength()
    {
        
    }

    public void restoreLimbsStrengthPartial()
    {
        
    }

    /// <summary>
    /// Sets both angular drives; JointDrive is a struct, so each joint gets its own copy.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
