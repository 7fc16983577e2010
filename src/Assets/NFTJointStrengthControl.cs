/*
 * Controls the spring and damper of the NFT body's joints. Awake fills four drive presets and
 * applies the live ones. breakLimbsTemporarily puts every managed joint on the slack dead preset,
 * and restoreLimbsStrength puts the live presets back. Once breakAllLimbs clears alive, restoring
 * does nothing.
 */
using static SharedSwitches;
using static Util;
using UnityEngine;

public class NFTJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public NFTJointAngleCopy joints;
    /// <summary>
    /// Cleared only by breakAllLimbs; nothing here sets it back to true.
    /// </summary>
    private bool alive = true;
    private JointDrive legsStrength;
    private JointDrive handStrength;
    private JointDrive neckStrength;
    /// <summary>
    /// Spring 10 and damper 5 leave the joints almost slack.
    /// </summary>
    private JointDrive deadStrength;

    /// <summary>
    /// Every preset must be filled before restoreLimbsStrength runs. JointDrive is a struct, so
    /// each joint receives a copy of the values current at that moment.
    /// </summary>
    private void Awake()
    {
        legsStrength.maximumForce = 10000000f;
        legsStrength.positionSpring = 20000;
        legsStrength.positionDamper = 200;

        handStrength.maximumForce = 10000000f;
        handStrength.positionSpring = 10000;
        handStrength.positionDamper = 1000;

        neckStrength.maximumForce = 10000000f;
        neckStrength.positionSpring = 2000;
        neckStrength.positionDamper = 200;

        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 10;
        deadStrength.positionDamper = 5;
        
        restoreLimbsStrength();
    }

    /// <summary>
    /// Clears alive before weakening the joints, so no later restore call can stiffen a dead body.
    /// </summary>
    public void breakAllLimbs()
    {
        alive = false;
        breakLimbsTemporarily();
    }

    public void breakLimbsTemporarily()
    {
        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.footL, deadStrength);
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.footR, deadStrength);
        setJointStrength(joints.armL, deadStrength);
        setJointStrength(joints.armR, deadStrength);
        setJointStrength(joints.neck, deadStrength);
    }

    public void restoreLimbsStrength()
    {
        if (alive)
        {
            setJointStrength(joints.tibiaL, legsStrength);
            setJointStrength(joints.fibulaL, legsStrength);
            setJointStrength(joints.footL, legsStrength);
            setJointStrength(joints.tibiaR, legsStrength);
            setJointStrength(joints.fibulaR, legsStrength);
            setJointStrength(joints.footR, legsStrength);
            setJointStrength(joints.armL, handStrength);
            setJointStrength(joints.armR, handStrength);
            setJointStrength(joints.neck, neckStrength);
        }
    }

    public void restoreLimbsStrengthPartial()
    {
    }

    /// <summary>
    /// Sets both the X and the YZ angular drives, so every rotation axis uses the same preset.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
