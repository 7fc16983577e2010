/*
 * Switches the drive strength of the sixteen pteranodon joints held by a PteranodonJointAngleCopy
 * between three sets: a normal set, a heavily damped partial set and a near-limp set. Awake builds
 * the drives and applies the normal ones. breakAllLimbs makes the body limp and marks it dead,
 * after which both restore methods do nothing. breakLimbsTemporarily makes it limp as well but
 * leaves restoring possible. Every change goes through setJointStrength, which writes one drive to
 * both angular axes of a joint.
 */
using UnityEngine;

public class PteranodonJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    /// <summary>
    /// This reference must be assigned before Awake runs, because Awake reads its joint fields
    /// straight away.
    /// </summary>
    public PteranodonJointAngleCopy joints;

    /// <summary>
    /// These are the normal drives per body region, filled by initJointDrives. Legs on both sides
    /// share one drive. The first wing joint on each side has its own drive, and the two outer wing
    /// joints on both sides share wingsNormalStrength.
    /// </summary>
    protected JointDrive legsNormalStrength;
    protected JointDrive frontSpineNormalStrength;
    protected JointDrive wingArmLeftNormalStrength, wingArmRightNormalStrength;
    protected JointDrive wingsNormalStrength;
    protected JointDrive headNeckNormalStrength;

    /// <summary>
    /// restoreLimbsStrengthPartial applies this to all sixteen joints. Its damper equals its spring
    /// at 20000, which is far more damping than any normal drive uses.
    /// </summary>
    protected JointDrive partialStrength;

    /// <summary>
    /// A spring of 1 and a damper of 5 leave the joints with almost no holding force, so the body
    /// goes limp.
    /// </summary>
    protected JointDrive deadStrength;

    /// <summary>
    /// Only breakAllLimbs changes this, and nothing sets it back to true. Once it is false, no
    /// restore call touches the joints.
    /// </summary>
    private bool alive = true;

    private void Awake()
    {
        // initJointDrives must run first. Before it runs, the drive fields hold JointDrive
        // defaults, and applying those would give every joint zero spring.
        initJointDrives();

        setJointStrength(joints.tibiaR, legsNormalStrength);
        setJointStrength(joints.fibulaR, legsNormalStrength);
        setJointStrength(joints.footR1, legsNormalStrength);

        setJointStrength(joints.tibiaL, legsNormalStrength);
        setJointStrength(joints.fibulaL, legsNormalStrength);
        setJointStrength(joints.footL1, legsNormalStrength);

        setJointStrength(joints.frontSpine, frontSpineNormalStrength);

        setJointStrength(joints.leftArm1, wingArmLeftNormalStrength);
        setJointStrength(joints.leftArm2, wingsNormalStrength);
        setJointStrength(joints.leftArm3, wingsNormalStrength);

        setJointStrength(joints.rightArm1, wingArmRightNormalStrength);
        setJointStrength(joints.rightArm2, wingsNormalStrength);
        setJointStrength(joints.rightArm3, wingsNormalStrength);

        setJointStrength(joints.neck1, headNeckNormalStrength);
        setJointStrength(joints.neck2, headNeckNormalStrength);
        setJointStrength(joints.head, headNeckNormalStrength);
    }

    /// <summary>
    /// Every drive shares a maximumForce of 10000000, so only spring and damper differ between
    /// regions.
    /// </summary>
    protected void initJointDrives()
    {
        legsNormalStrength = new JointDrive();
        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 20000;
        legsNormalStrength.positionDamper = 1000;

        frontSpineNormalStrength = new JointDrive();
        frontSpineNormalStrength.maximumForce = 10000000;
        frontSpineNormalStrength.positionSpring = 50000;
        frontSpineNormalStrength.positionDamper = 8000;

        wingArmLeftNormalStrength = new JointDrive();
        wingArmLeftNormalStrength.maximumForce = 10000000;
        wingArmLeftNormalStrength.positionSpring = 15000;
        wingArmLeftNormalStrength.positionDamper = 5;

        wingArmRightNormalStrength = new JointDrive();
        wingArmRightNormalStrength.maximumForce = 10000000;
        wingArmRightNormalStrength.positionSpring = 5000;
        wingArmRightNormalStrength.positionDamper = 50;

        wingsNormalStrength = new JointDrive();
        wingsNormalStrength.maximumForce = 10000000;
        wingsNormalStrength.positionSpring = 1000;
        wingsNormalStrength.positionDamper = 50;

        headNeckNormalStrength = new JointDrive();
        headNeckNormalStrength.maximumForce = 10000000;
        headNeckNormalStrength.positionSpring = 2500;
        headNeckNormalStrength.positionDamper = 100;

        partialStrength = new JointDrive();
        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 20000;
        partialStrength.positionDamper = 20000;
        
        deadStrength = new JointDrive();
        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 1;
        deadStrength.positionDamper = 5;
    }

    /// <summary>
    /// This is permanent. alive becomes false before any joint is touched, so later calls to
    /// restoreLimbsStrength and restoreLimbsStrengthPartial are ignored.
    /// </summary>
    public void breakAllLimbs()
    {
        alive = false;

        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.footR1, deadStrength);

        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.footL1, deadStrength);

        setJointStrength(joints.frontSpine, deadStrength);

        setJointStrength(joints.leftArm1, deadStrength);
        setJointStrength(joints.leftArm2, deadStrength);
        setJointStrength(joints.leftArm3, deadStrength);

        setJointStrength(joints.rightArm1, deadStrength);
        setJointStrength(joints.rightArm2, deadStrength);
        setJointStrength(joints.rightArm3, deadStrength);

        setJointStrength(joints.neck1, deadStrength);
        setJointStrength(joints.neck2, deadStrength);
        setJointStrength(joints.head, deadStrength);
    }

    /// <summary>
    /// Applies the same limp drive as breakAllLimbs to the same sixteen joints, but alive stays
    /// true, so either restore method can bring strength back afterwards.
    /// </summary>
    public void breakLimbsTemporarily()
    {
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.footR1, deadStrength);

        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.footL1, deadStrength);

        setJointStrength(joints.frontSpine, deadStrength);

        setJointStrength(joints.leftArm1, deadStrength);
        setJointStrength(joints.leftArm2, deadStrength);
        setJointStrength(joints.leftArm3, deadStrength);

        setJointStrength(joints.rightArm1, deadStrength);
        setJointStrength(joints.rightArm2, deadStrength);
        setJointStrength(joints.rightArm3, deadStrength);

        setJointStrength(joints.neck1, deadStrength);
        setJointStrength(joints.neck2, deadStrength);
        setJointStrength(joints.head, deadStrength);
    }

    /// <summary>
    /// Reapplies exactly the region mapping used in Awake. On a dead animal the call is silently
    /// ignored.
    /// </summary>
    public void restoreLimbsStrength()
    {
        if (alive)
        {
            setJointStrength(joints.tibiaR, legsNormalStrength);
            setJointStrength(joints.fibulaR, legsNormalStrength);
            setJointStrength(joints.footR1, legsNormalStrength);

            setJointStrength(joints.tibiaL, legsNormalStrength);
            setJointStrength(joints.fibulaL, legsNormalStrength);
            setJointStrength(joints.footL1, legsNormalStrength);

            setJointStrength(joints.frontSpine, frontSpineNormalStrength);

            setJointStrength(joints.leftArm1, wingArmLeftNormalStrength);
            setJointStrength(joints.leftArm2, wingsNormalStrength);
            setJointStrength(joints.leftArm3, wingsNormalStrength);

            setJointStrength(joints.rightArm1, wingArmRightNormalStrength);
            setJointStrength(joints.rightArm2, wingsNormalStrength);
            setJointStrength(joints.rightArm3, wingsNormalStrength);

            setJointStrength(joints.neck1, headNeckNormalStrength);
            setJointStrength(joints.neck2, headNeckNormalStrength);
            setJointStrength(joints.head, headNeckNormalStrength);
        }
    }

    /// <summary>
    /// Applies partialStrength to every joint, with no per-region values. Like the full restore, it
    /// does nothing once the animal is dead.
    /// </summary>
    public void restoreLimbsStrengthPartial()
    {
        if (alive)
        {
            setJointStrength(joints.tibiaR, partialStrength);
            setJointStrength(joints.fibulaR, partialStrength);
            setJointStrength(joints.footR1, partialStrength);

            setJointStrength(joints.tibiaL, partialStrength);
            setJointStrength(joints.fibulaL, partialStrength);
            setJointStrength(joints.footL1, partialStrength);

            setJointStrength(joints.frontSpine, partialStrength);

            setJointStrength(joints.leftArm1, partialStrength);
            setJointStrength(joints.leftArm2, partialStrength);
            setJointStrength(joints.leftArm3, partialStrength);

            setJointStrength(joints.rightArm1, partialStrength);
            setJointStrength(joints.rightArm2, partialStrength);
            setJointStrength(joints.rightArm3, partialStrength);

            setJointStrength(joints.neck1, partialStrength);
            setJointStrength(joints.neck2, partialStrength);
            setJointStrength(joints.head, partialStrength);
        }
    }

    /// <summary>
    /// The same drive goes to angularXDrive and angularYZDrive, so rotation about X and about Y and
    /// Z is driven alike. JointDrive is a struct, so each joint gets its own copy, and later edits
    /// to a drive field reach a joint only when this is called again.
    /// </summary>
    private void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
