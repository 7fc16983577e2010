/*
 * Switches the spring drives on the hydra's ConfigurableJoints between stiff, partial and limp
 * settings. Awake fills eight JointDrive presets and applies the normal ones. breakAllLimbs and
 * breakLimbsTemporarily make the joints limp, and restoreLimbsStrength and
 * restoreLimbsStrengthPartial stiffen them again. The five kill methods make one head limp and
 * clear its alive flag. Those flags are the only state shared between calls: both restore methods
 * skip every head whose flag is false. All joint references come from the joints component, and
 * every change goes through setJointStrength.
 */
using UnityEngine;

public class HydraNewJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    /// <summary>
    /// Source of every ConfigurableJoint reference; it must be assigned before Awake, which reads
    /// it at once.
    /// </summary>
    public HydraNewAngleCopy joints;


    /// <summary>
    /// JointDrive is a struct, so these fields start zeroed and hold real values only after
    /// initJointDrives. Each setJointStrength call copies the chosen preset into the joint.
    /// </summary>
    protected JointDrive legsNormalStrength;
    protected JointDrive spineNormalStrength;
    protected JointDrive headNeckNormal1Strength;
    protected JointDrive headNeckNormal2Strength;
    protected JointDrive headNeckNormal3Strength;
    protected JointDrive headNeckNormal4Strength;
    protected JointDrive partialStrength;
    protected JointDrive deadStrength;

    /// <summary>
    /// Head flags start true and are cleared only by the kill methods; no member of this class sets
    /// them back to true.
    /// </summary>
    private bool left2HeadAlive = true;
    private bool left1HeadAlive = true;
    private bool middleHeadAlive = true;
    private bool right1HeadAlive = true;
    private bool right2HeadAlive = true;


    private void Awake()
    {
        // initJointDrives has to run first, because every preset is all zeros until then and
        // applying one would leave a joint with no spring.
        initJointDrives();
        // legs
        setJointStrength(joints.backTibiaL, legsNormalStrength);
        // All twelve leg joints share one preset, with spring 200000 and damper 5000.
        setJointStrength(joints.backFibulaL, legsNormalStrength);
        setJointStrength(joints.backHooveL, legsNormalStrength);
        setJointStrength(joints.backTibiaR, legsNormalStrength);
        setJointStrength(joints.backFibulaR, legsNormalStrength);
        setJointStrength(joints.backHooveR, legsNormalStrength);

        setJointStrength(joints.frontTibiaL, legsNormalStrength);
        setJointStrength(joints.frontFibulaL, legsNormalStrength);
        setJointStrength(joints.frontHooveL, legsNormalStrength);
        setJointStrength(joints.frontTibiaR, legsNormalStrength);
        setJointStrength(joints.frontFibulaR, legsNormalStrength);
        setJointStrength(joints.frontHooveR, legsNormalStrength);

        // frontSpine is the only spine joint this class drives, and it gets a damper of 20000,
        // four times the legs' 5000.
        setJointStrength(joints.frontSpine, spineNormalStrength);

        // far left head
        setJointStrength(joints.left2Neck1, headNeckNormal1Strength);
        // Each neck is stiffest at its base and softest at the head: springs fall 100000, 30000,
        // 6000, 1000 from Neck1 to Head, the same for all five heads.
        setJointStrength(joints.left2Neck2, headNeckNormal2Strength);
        setJointStrength(joints.left2Neck3, headNeckNormal3Strength);
        setJointStrength(joints.left2Head, headNeckNormal4Strength);

        // second head
        setJointStrength(joints.left1Neck1, headNeckNormal1Strength);
        setJointStrength(joints.left1Neck2, headNeckNormal2Strength);
        setJointStrength(joints.left1Neck3, headNeckNormal3Strength);
        setJointStrength(joints.left1Head, headNeckNormal4Strength);

        // third head
        setJointStrength(joints.middleNeck1, headNeckNormal1Strength);
        setJointStrength(joints.middleNeck2, headNeckNormal2Strength);
        setJointStrength(joints.middleNeck3, headNeckNormal3Strength);
        setJointStrength(joints.middleHead, headNeckNormal4Strength);

        // forth head
        setJointStrength(joints.right1Neck1, headNeckNormal1Strength);
        setJointStrength(joints.right1Neck2, headNeckNormal2Strength);
        setJointStrength(joints.right1Neck3, headNeckNormal3Strength);
        setJointStrength(joints.right1Head, headNeckNormal4Strength);

        // fifth head
        setJointStrength(joints.right2Neck1, headNeckNormal1Strength);
        setJointStrength(joints.right2Neck2, headNeckNormal2Strength);
        setJointStrength(joints.right2Neck3, headNeckNormal3Strength);
        setJointStrength(joints.right2Head, headNeckNormal4Strength);
    }


    /// <summary>
    /// maximumForce is 10000000 in every preset, so only spring and damper tell them apart. The
    /// neck presets step down together, e.g. Neck2 uses a 30000 spring with a 3000 damper, one
    /// tenth, while Head uses 1000 with 50.
    /// </summary>
    protected void initJointDrives()
    {
        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 200000;
        legsNormalStrength.positionDamper = 5000;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 200000;
        spineNormalStrength.positionDamper = 20000;

        headNeckNormal1Strength.maximumForce = 10000000;
        headNeckNormal1Strength.positionSpring = 100000;
        headNeckNormal1Strength.positionDamper = 10000;

        headNeckNormal2Strength.maximumForce = 10000000;
        headNeckNormal2Strength.positionSpring = 30000;
        headNeckNormal2Strength.positionDamper = 3000;

        headNeckNormal3Strength.maximumForce = 10000000;
        headNeckNormal3Strength.positionSpring = 6000;
        headNeckNormal3Strength.positionDamper = 300;

        headNeckNormal4Strength.maximumForce = 10000000;
        headNeckNormal4Strength.positionSpring = 1000;
        headNeckNormal4Strength.positionDamper = 50;

        // partialStrength keeps the legs' 200000 spring but uses a damper of 100000, twenty times
        // the legs' 5000, so joints resist motion far more than under normal strength.
        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 200000;
        partialStrength.positionDamper = 100000;

        // deadStrength keeps only a spring of 10 and a damper of 5, leaving a joint close to free
        // to swing.
        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 10;
        deadStrength.positionDamper = 5;
    }

    /// <summary>
    /// Sets every driven joint, including all five heads, to deadStrength but leaves the alive
    /// flags unchanged. A later restore call therefore stiffens any head that was not killed
    /// through a kill method.
    /// </summary>
    public void breakAllLimbs()
    {
        setJointStrength(joints.backTibiaL, deadStrength);
        setJointStrength(joints.backFibulaL, deadStrength);
        setJointStrength(joints.backHooveL, deadStrength);
        setJointStrength(joints.backTibiaR, deadStrength);
        setJointStrength(joints.backFibulaR, deadStrength);
        setJointStrength(joints.backHooveR, deadStrength);

        setJointStrength(joints.frontTibiaL, deadStrength);
        setJointStrength(joints.frontFibulaL, deadStrength);
        setJointStrength(joints.frontHooveL, deadStrength);
        setJointStrength(joints.frontTibiaR, deadStrength);
        setJointStrength(joints.frontFibulaR, deadStrength);
        setJointStrength(joints.frontHooveR, deadStrength);

        setJointStrength(joints.frontSpine, deadStrength);

        // far left head
        setJointStrength(joints.left2Neck1, deadStrength);
        setJointStrength(joints.left2Neck2, deadStrength);
        setJointStrength(joints.left2Neck3, deadStrength);
        setJointStrength(joints.left2Head, deadStrength);

        // second head
        setJointStrength(joints.left1Neck1, deadStrength);
        setJointStrength(joints.left1Neck2, deadStrength);
        setJointStrength(joints.left1Neck3, deadStrength);
        setJointStrength(joints.left1Head, deadStrength);

        // third head
        setJointStrength(joints.middleNeck1, deadStrength);
        setJointStrength(joints.middleNeck2, deadStrength);
        setJointStrength(joints.middleNeck3, deadStrength);
        setJointStrength(joints.middleHead, deadStrength);

        // forth head
        setJointStrength(joints.right1Neck1, deadStrength);
        setJointStrength(joints.right1Neck2, deadStrength);
        setJointStrength(joints.right1Neck3, deadStrength);
        setJointStrength(joints.right1Head, deadStrength);

        // fifth head
        setJointStrength(joints.right2Neck1, deadStrength);
        setJointStrength(joints.right2Neck2, deadStrength);
        setJointStrength(joints.right2Neck3, deadStrength);
        setJointStrength(joints.right2Head, deadStrength);
    }

    public void breakLimbsTemporarily()
    {
        // Applies the same deadStrength to the same joints as breakAllLimbs and also leaves the
        // flags alone. restoreLimbsStrength or restoreLimbsStrengthPartial undo it for the legs,
        // the front spine and every head whose flag is still true.
        setJointStrength(joints.backTibiaL, deadStrength);
        setJointStrength(joints.backFibulaL, deadStrength);
        setJointStrength(joints.backHooveL, deadStrength);
        setJointStrength(joints.backTibiaR, deadStrength);
        setJointStrength(joints.backFibulaR, deadStrength);
        setJointStrength(joints.backHooveR, deadStrength);

        setJointStrength(joints.frontTibiaL, deadStrength);
        setJointStrength(joints.frontFibulaL, deadStrength);
        setJointStrength(joints.frontHooveL, deadStrength);
        setJointStrength(joints.frontTibiaR, deadStrength);
        setJointStrength(joints.frontFibulaR, deadStrength);
        setJointStrength(joints.frontHooveR, deadStrength);

        setJointStrength(joints.frontSpine, deadStrength);

        // far left head
        setJointStrength(joints.left2Neck1, deadStrength);
        setJointStrength(joints.left2Neck2, deadStrength);
        setJointStrength(joints.left2Neck3, deadStrength);
        setJointStrength(joints.left2Head, deadStrength);

        // second head
        setJointStrength(joints.left1Neck1, deadStrength);
        setJointStrength(joints.left1Neck2, deadStrength);
        setJointStrength(joints.left1Neck3, deadStrength);
        setJointStrength(joints.left1Head, deadStrength);

        // third head
        setJointStrength(joints.middleNeck1, deadStrength);
        setJointStrength(joints.middleNeck2, deadStrength);
        setJointStrength(joints.middleNeck3, deadStrength);
        setJointStrength(joints.middleHead, deadStrength);

        // forth head
        setJointStrength(joints.right1Neck1, deadStrength);
        setJointStrength(joints.right1Neck2, deadStrength);
        setJointStrength(joints.right1Neck3, deadStrength);
        setJointStrength(joints.right1Head, deadStrength);

        // fifth head
        setJointStrength(joints.right2Neck1, deadStrength);
        setJointStrength(joints.right2Neck2, deadStrength);
        setJointStrength(joints.right2Neck3, deadStrength);
        setJointStrength(joints.right2Head, deadStrength);
    }

    /// <summary>
    /// Reapplies the Awake presets to the legs and front spine unconditionally, and to each head
    /// only while its flag is true, so a killed head keeps deadStrength.
    /// </summary>
    public void restoreLimbsStrength()
    {
        // legs
        setJointStrength(joints.backTibiaL, legsNormalStrength);
        setJointStrength(joints.backFibulaL, legsNormalStrength);
        setJointStrength(joints.backHooveL, legsNormalStrength);
        setJointStrength(joints.backTibiaR, legsNormalStrength);
        setJointStrength(joints.backFibulaR, legsNormalStrength);
        setJointStrength(joints.backHooveR, legsNormalStrength);

        setJointStrength(joints.frontTibiaL, legsNormalStrength);
        setJointStrength(joints.frontFibulaL, legsNormalStrength);
        setJointStrength(joints.frontHooveL, legsNormalStrength);
        setJointStrength(joints.frontTibiaR, legsNormalStrength);
        setJointStrength(joints.frontFibulaR, legsNormalStrength);
        setJointStrength(joints.frontHooveR, legsNormalStrength);

        setJointStrength(joints.frontSpine, spineNormalStrength);

        // Example: after killMiddleHead, only the middle block is skipped, and the other four
        // heads get their graded neck drives back.
        if (left2HeadAlive)
        {
            // far left head
            setJointStrength(joints.left2Neck1, headNeckNormal1Strength);
            setJointStrength(joints.left2Neck2, headNeckNormal2Strength);
            setJointStrength(joints.left2Neck3, headNeckNormal3Strength);
            setJointStrength(joints.left2Head, headNeckNormal4Strength);
        }

        if (left1HeadAlive)
        {
            // second head
            setJointStrength(joints.left1Neck1, headNeckNormal1Strength);
            setJointStrength(joints.left1Neck2, headNeckNormal2Strength);
            setJointStrength(joints.left1Neck3, headNeckNormal3Strength);
            setJointStrength(joints.left1Head, headNeckNormal4Strength);
        }

        if (middleHeadAlive)
        {
            // third head
            setJointStrength(joints.middleNeck1, headNeckNormal1Strength);
            setJointStrength(joints.middleNeck2, headNeckNormal2Strength);
            setJointStrength(joints.middleNeck3, headNeckNormal3Strength);
            setJointStrength(joints.middleHead, headNeckNormal4Strength);
        }

        if (right1HeadAlive)
        {
            // forth head
            setJointStrength(joints.right1Neck1, headNeckNormal1Strength);
            setJointStrength(joints.right1Neck2, headNeckNormal2Strength);
            setJointStrength(joints.right1Neck3, headNeckNormal3Strength);
            setJointStrength(joints.right1Head, headNeckNormal4Strength);
        }

        if (right2HeadAlive)
        {
            // fifth head
            setJointStrength(joints.right2Neck1, headNeckNormal1Strength);
            setJointStrength(joints.right2Neck2, headNeckNormal2Strength);
            setJointStrength(joints.right2Neck3, headNeckNormal3Strength);
            setJointStrength(joints.right2Head, headNeckNormal4Strength);
        }
    }

    /// <summary>
    /// Like restoreLimbsStrength, but gives every joint, necks included, the single partialStrength
    /// preset instead of the graded neck drives. Dead heads are skipped the same way.
    /// </summary>
    public void restoreLimbsStrengthPartial()
    {
        // legs
        setJointStrength(joints.backTibiaL, partialStrength);
        setJointStrength(joints.backFibulaL, partialStrength);
        setJointStrength(joints.backHooveL, partialStrength);
        setJointStrength(joints.backTibiaR, partialStrength);
        setJointStrength(joints.backFibulaR, partialStrength);
        setJointStrength(joints.backHooveR, partialStrength);

        setJointStrength(joints.frontTibiaL, partialStrength);
        setJointStrength(joints.frontFibulaL, partialStrength);
        setJointStrength(joints.frontHooveL, partialStrength);
        setJointStrength(joints.frontTibiaR, partialStrength);
        setJointStrength(joints.frontFibulaR, partialStrength);
        setJointStrength(joints.frontHooveR, partialStrength);

        setJointStrength(joints.frontSpine, partialStrength);

        // Under this preset a head's tip joint gets a 200000 spring, 200 times the 1000 it has
        // under normal strength.
        if (left2HeadAlive)
        {
            // far left head
            setJointStrength(joints.left2Neck1, partialStrength);
            setJointStrength(joints.left2Neck2, partialStrength);
            setJointStrength(joints.left2Neck3, partialStrength);
            setJointStrength(joints.left2Head, partialStrength);
        }

        if (left1HeadAlive)
        {
            // second head
            setJointStrength(joints.left1Neck1, partialStrength);
            setJointStrength(joints.left1Neck2, partialStrength);
            setJointStrength(joints.left1Neck3, partialStrength);
            setJointStrength(joints.left1Head, partialStrength);
        }

        if (middleHeadAlive)
        {
            // third head
            setJointStrength(joints.middleNeck1, partialStrength);
            setJointStrength(joints.middleNeck2, partialStrength);
            setJointStrength(joints.middleNeck3, partialStrength);
            setJointStrength(joints.middleHead, partialStrength);
        }

        if (right1HeadAlive)
        {
            // forth head
            setJointStrength(joints.right1Neck1, partialStrength);
            setJointStrength(joints.right1Neck2, partialStrength);
            setJointStrength(joints.right1Neck3, partialStrength);
            setJointStrength(joints.right1Head, partialStrength);
        }

        if (right2HeadAlive)
        {
            // fifth head
            setJointStrength(joints.right2Neck1, partialStrength);
            setJointStrength(joints.right2Neck2, partialStrength);
            setJointStrength(joints.right2Neck3, partialStrength);
            setJointStrength(joints.right2Head, partialStrength);
        }
    }

    public void killLeft2Head()
    {
        // The flag is cleared before the drives change, so any later restore call leaves this head
        // limp. Calling the method twice only repeats the same assignments.
        left2HeadAlive = false;
        // far left head
        setJointStrength(joints.left2Neck1, deadStrength);
        setJointStrength(joints.left2Neck2, deadStrength);
        setJointStrength(joints.left2Neck3, deadStrength);
        setJointStrength(joints.left2Head, deadStrength);
    }

    public void killLeft1Head()
    {
        // Same as killLeft2Head for the left1 neck and head joints.
        left1HeadAlive = false;
        // second head
        setJointStrength(joints.left1Neck1, deadStrength);
        setJointStrength(joints.left1Neck2, deadStrength);
        setJointStrength(joints.left1Neck3, deadStrength);
        setJointStrength(joints.left1Head, deadStrength);
    }

    public void killMiddleHead()
    {
        // Same as killLeft2Head for the middle neck and head joints.
        middleHeadAlive = false;
        // third head
        setJointStrength(joints.middleNeck1, deadStrength);
        setJointStrength(joints.middleNeck2, deadStrength);
        setJointStrength(joints.middleNeck3, deadStrength);
        setJointStrength(joints.middleHead, deadStrength);
    }

    public void killRight1Head()
    {
        // Same as killLeft2Head for the right1 neck and head joints.
        right1HeadAlive = false;
        // forth head
        setJointStrength(joints.right1Neck1, deadStrength);
        setJointStrength(joints.right1Neck2, deadStrength);
        setJointStrength(joints.right1Neck3, deadStrength);
        setJointStrength(joints.right1Head, deadStrength);
    }

    public void killRight2Head()
    {
        // Same as killLeft2Head for the right2 neck and head joints.
        right2HeadAlive = false;
        // fifth head
        setJointStrength(joints.right2Neck1, deadStrength);
        setJointStrength(joints.right2Neck2, deadStrength);
        setJointStrength(joints.right2Neck3, deadStrength);
        setJointStrength(joints.right2Head, deadStrength);
    }


    /// <summary>
    /// Writes the same drive to both the X axis and the combined Y/Z axes, so a preset acts on
    /// rotation about every axis alike. An unassigned joint field throws here when its drive is
    /// set.
    /// </summary>
    private void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
