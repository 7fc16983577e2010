/*
 * Builds six joint drive presets and applies them to the ConfigurableJoints listed in
 * AchillesAngleCopy, switching the whole body between a normal, an attack and a limp state. The
 * presets are filled in during Awake, which also applies the normal preset right away, so a joints
 * reference must be set before the component wakes. Every preset shares the same maximum force, so
 * the states differ only in spring and damper.
 */
using UnityEngine;

public class AchillesJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public AchillesAngleCopy joints;
    private JointDrive legsNormalStrength;
    private JointDrive spineNormalStrength;
    private JointDrive handNormalStrength;
    private JointDrive headNormalStrength;
    private JointDrive attackStrength;
    private JointDrive deadStrength;

    /// <summary>
    /// JointDrive is a struct, so each preset starts zeroed and only the three fields set here
    /// differ from that.
    /// </summary>
    private void Awake()
    {
        // In the normal pose, the legs and spine share a spring of 20000. The spine is damped ten
        // times harder (2000 against 200), the arms are ten times softer than the legs (2000), and
        // the head is softest (500).
        legsNormalStrength.maximumForce = 10000000f;
        legsNormalStrength.positionSpring = 20000f;
        legsNormalStrength.positionDamper = 200f;

        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 20000f;
        spineNormalStrength.positionDamper = 2000f;

        handNormalStrength.maximumForce = 10000000f;
        handNormalStrength.positionSpring = 2000f;
        handNormalStrength.positionDamper = 200f;

        headNormalStrength.maximumForce = 10000000f;
        headNormalStrength.positionSpring = 500f;
        headNormalStrength.positionDamper = 50f;

        // Attack stiffness is 25 times the normal leg spring (500000 against 20000), which holds
        // the pose rigidly while forces are applied.
        attackStrength.maximumForce = 10000000f;
        attackStrength.positionSpring = 500000f;
        attackStrength.positionDamper = 5000f;

        // A spring of 10 and a damper of 5 leave the joints nearly slack, so the body collapses
        // under gravity.
        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 10f;
        deadStrength.positionDamper  = 5f;

        restoreLimbsStrength();
    }

    public void breakAllLimbs()
    {
        // The lower spine is not in this list, here or in the other presets, so these presets
        // never change its drive.
        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.footL, deadStrength);
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.footR, deadStrength);
        setJointStrength(joints.upperSpine, deadStrength);
        setJointStrength(joints.upperArmL, deadStrength);
        setJointStrength(joints.lowerArmL, deadStrength);
        setJointStrength(joints.handL, deadStrength);
        setJointStrength(joints.upperArmR, deadStrength);
        setJointStrength(joints.lowerArmR, deadStrength);
        setJointStrength(joints.handR, deadStrength);
        setJointStrength(joints.head, deadStrength);
    }

    public void breakLimbsTemporarily()
    {
    }

    public void restoreLimbsStrength()
    {
        setJointStrength(joints.tibiaL, legsNormalStrength);
        setJointStrength(joints.fibulaL, legsNormalStrength);
        setJointStrength(joints.footL, legsNormalStrength);
        setJointStrength(joints.tibiaR, legsNormalStrength);
        setJointStrength(joints.fibulaR, legsNormalStrength);
        setJointStrength(joints.footR, legsNormalStrength);
        setJointStrength(joints.upperSpine, spineNormalStrength);
        setJointStrength(joints.upperArmL, handNormalStrength);
        setJointStrength(joints.lowerArmL, handNormalStrength);
        setJointStrength(joints.handL, handNormalStrength);
        setJointStrength(joints.upperArmR, handNormalStrength);
        setJointStrength(joints.lowerArmR, handNormalStrength);
        setJointStrength(joints.handR, handNormalStrength);
        setJointStrength(joints.head, headNormalStrength);
    }

    public void restoreLimbsStrengthPartial()
    {
    }

    public void setAttackStregnth()
    {
        setJointStrength(joints.tibiaL, attackStrength);
        setJointStrength(joints.fibulaL, attackStrength);
        setJointStrength(joints.footL, attackStrength);
        setJointStrength(joints.tibiaR, attackStrength);
        setJointStrength(joints.fibulaR, attackStrength);
        setJointStrength(joints.footR, attackStrength);
        setJointStrength(joints.upperSpine, attackStrength);
        setJointStrength(joints.upperArmL, attackStrength);
        setJointStrength(joints.lowerArmL, attackStrength);
        setJointStrength(joints.handL, attackStrength);
        setJointStrength(joints.upperArmR, attackStrength);
        setJointStrength(joints.lowerArmR, attackStrength);
        setJointStrength(joints.handR, attackStrength);
        setJointStrength(joints.head, attackStrength);
    }

    /// <summary>
    /// Both the X and the YZ angular drives get the same copy of the preset. Changing a preset
    /// field later has no effect on a joint until it is passed in again.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
