/*
 * Switches the stiffness of a hydra's joints between strength presets and tracks which of its
 * three heads are still alive. Awake builds five JointDrive presets and gives the legs, spine and
 * necks their normal drives. The public methods then reassign drives to groups of joints for
 * attacks, temporary collapse, partial or full recovery, and death. The joints come from a
 * HydraJointAngleCopy, which sets where each joint aims while this class sets how hard it gets
 * there. Three alive flags gate every restore and attack call; the center flag also covers the
 * legs and spine, and once a flag is cleared nothing here sets it back.
 */
using UnityEngine;

public class HydraJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    /// <summary>
    /// Source of all joint references. It must be assigned before Awake runs, since Awake reads it
    /// at once.
    /// </summary>
    public HydraJointAngleCopy joints;

    /// <summary>
    /// JointDrive is a struct, so setJointStrength hands each joint a copy; editing one of these
    /// fields later changes no joint until that preset is assigned again. All five presets are zero
    /// until initJointDrives fills them.
    /// </summary>
    protected JointDrive legsNormalStrength, headNeckNormalStrength, headNeckAttackStrength, partialStrength, deadStrength;

    /// <summary>
    /// The alive flags start true and are cleared only by the kill methods and breakAllLimbs. The
    /// restore and attack methods check them, so a dead group keeps its dead drive.
    /// </summary>
    private bool centerHeadAlive = true, leftHeadAlive = true, rightHeadAlive = true;

    /// <summary>
    /// Gives each driven joint its normal preset at load. This is the same assignment
    /// restoreLimbsStrength makes when all three heads are alive.
    /// </summary>
    void Awake()
    {
        // This call must come first. Before it runs every preset is all zeros, and assigning those
        // would leave the joints with no spring or damping.
        initJointDrives();

        // setJointStrength has no null check, so every joint listed here must be assigned on the
        // HydraJointAngleCopy. The jaws are not in the list and keep the drives they were set up
        // with.
        setJointStrength(joints.backTibiaL, legsNormalStrength);
        setJointStrength(joints.backFibulaL, legsNormalStrength);
        setJointStrength(joints.backFootL1, legsNormalStrength);
        setJointStrength(joints.backFootL2, legsNormalStrength);
        setJointStrength(joints.backTibiaR, legsNormalStrength);
        setJointStrength(joints.backFibulaR, legsNormalStrength);
        setJointStrength(joints.backFootR1, legsNormalStrength);
        setJointStrength(joints.backFootR2, legsNormalStrength);
        setJointStrength(joints.frontTibiaL, legsNormalStrength);
        setJointStrength(joints.frontFibulaL, legsNormalStrength);
        setJointStrength(joints.frontFootL, legsNormalStrength);
        setJointStrength(joints.frontTibiaR, legsNormalStrength);
        setJointStrength(joints.frontFibulaR, legsNormalStrength);
        setJointStrength(joints.frontFootR, legsNormalStrength);
        // frontSpine gets the leg preset and is grouped with the legs in every later method, so it
        // stiffens and goes limp along with them.
        setJointStrength(joints.frontSpine, legsNormalStrength);
        setJointStrength(joints.centerNeck1, headNeckNormalStrength);
        setJointStrength(joints.centerNeck2, headNeckNormalStrength);
        setJointStrength(joints.centerNeck3, headNeckNormalStrength);
        setJointStrength(joints.centerHead, headNeckNormalStrength);
        setJointStrength(joints.leftNeck1, headNeckNormalStrength);
        setJointStrength(joints.leftNeck2, headNeckNormalStrength);
        setJointStrength(joints.leftNeck3, headNeckNormalStrength);
        setJointStrength(joints.leftHead, headNeckNormalStrength);
        setJointStrength(joints.rightNeck1, headNeckNormalStrength);
        setJointStrength(joints.rightNeck2, headNeckNormalStrength);
        setJointStrength(joints.rightNeck3, headNeckNormalStrength);
        setJointStrength(joints.rightHead, headNeckNormalStrength);
    }

    /// <summary>
    /// All five presets share the same force cap of 10,000,000, so they differ only in spring and
    /// damper.
    /// </summary>
    protected void initJointDrives()
    {
        // Legs use the stiffest spring, ten times the normal neck spring (500,000 against 50,000),
        // so the body holds its stance while the necks give more easily.
        legsNormalStrength.maximumForce = 10000000.0f;
        legsNormalStrength.positionSpring = 500000.0f;
        legsNormalStrength.positionDamper = 10000.0f;

        headNeckNormalStrength.maximumForce = 10000000.0f;
        headNeckNormalStrength.positionSpring = 50000.0f;
        headNeckNormalStrength.positionDamper = 10000.0f;

        // Attack preset: its spring of 2,000 is 1/25 of the normal neck spring, and damping drops
        // from 10,000 to 100, so a neck under this drive yields and swings far more.
        headNeckAttackStrength.maximumForce = 10000000.0f;
        headNeckAttackStrength.positionSpring = 2000.0f;
        headNeckAttackStrength.positionDamper = 100.0f;

        // Partial preset: its spring of 300,000 is 0.6 of the leg spring, while its damping of
        // 100,000 is ten times the legs', which gives slow, heavily damped motion. Applied to the
        // necks, it is six times stiffer than their normal spring.
        partialStrength.maximumForce = 10000000.0f;
        partialStrength.positionSpring = 300000.0f;
        partialStrength.positionDamper = 100000.0f;

        // Dead preset: its spring of 10 is 1/50,000 of the leg spring, which leaves the joints
        // close to limp.
        deadStrength.maximumForce = 10000000.0f;
        deadStrength.positionSpring = 10.0f;
        deadStrength.positionDamper = 20.0f;
    }

    /// <summary>
    /// Permanent collapse. All three flags are cleared, so every later restore or attack call skips
    /// every group and the whole body stays on the dead preset.
    /// </summary>
    public void breakAllLimbs()
    {
        centerHeadAlive = false;
        leftHeadAlive = false;
        rightHeadAlive = false;

        setJointStrength(joints.backTibiaL, deadStrength);
        setJointStrength(joints.backFibulaL, deadStrength);
        setJointStrength(joints.backFootL1, deadStrength);
        setJointStrength(joints.backFootL2, deadStrength);
        setJointStrength(joints.backTibiaR, deadStrength);
        setJointStrength(joints.backFibulaR, deadStrength);
        setJointStrength(joints.backFootR1, deadStrength);
        setJointStrength(joints.backFootR2, deadStrength);
        setJointStrength(joints.frontTibiaL, deadStrength);
        setJointStrength(joints.frontFibulaL, deadStrength);
        setJointStrength(joints.frontFootL, deadStrength);
        setJointStrength(joints.frontTibiaR, deadStrength);
        setJointStrength(joints.frontFibulaR, deadStrength);
        setJointStrength(joints.frontFootR, deadStrength);
        setJointStrength(joints.frontSpine, deadStrength);
        setJointStrength(joints.centerNeck1, deadStrength);
        setJointStrength(joints.centerNeck2, deadStrength);
        setJointStrength(joints.centerNeck3, deadStrength);
        setJointStrength(joints.centerHead, deadStrength);
        setJointStrength(joints.leftNeck1, deadStrength);
        setJointStrength(joints.leftNeck2, deadStrength);
        setJointStrength(joints.leftNeck3, deadStrength);
        setJointStrength(joints.leftHead, deadStrength);
        setJointStrength(joints.rightNeck1, deadStrength);
        setJointStrength(joints.rightNeck2, deadStrength);
        setJointStrength(joints.rightNeck3, deadStrength);
        setJointStrength(joints.rightHead, deadStrength);
    }

    /// <summary>
    /// Uses the same joints and preset as breakAllLimbs but leaves the flags alone, so
    /// restoreLimbsStrength or restoreLimbsStrengthPartial can later bring back whichever groups
    /// are still alive.
    /// </summary>
    public void breakLimbsTemporarily()
    {
        setJointStrength(joints.backTibiaL, deadStrength);
        setJointStrength(joints.backFibulaL, deadStrength);
        setJointStrength(joints.backFootL1, deadStrength);
        setJointStrength(joints.backFootL2, deadStrength);
        setJointStrength(joints.backTibiaR, deadStrength);
        setJointStrength(joints.backFibulaR, deadStrength);
        setJointStrength(joints.backFootR1, deadStrength);
        setJointStrength(joints.backFootR2, deadStrength);
        setJointStrength(joints.frontTibiaL, deadStrength);
        setJointStrength(joints.frontFibulaL, deadStrength);
        setJointStrength(joints.frontFootL, deadStrength);
        setJointStrength(joints.frontTibiaR, deadStrength);
        setJointStrength(joints.frontFibulaR, deadStrength);
        setJointStrength(joints.frontFootR, deadStrength);
        setJointStrength(joints.frontSpine, deadStrength);
        setJointStrength(joints.centerNeck1, deadStrength);
        setJointStrength(joints.centerNeck2, deadStrength);
        setJointStrength(joints.centerNeck3, deadStrength);
        setJointStrength(joints.centerHead, deadStrength);
        setJointStrength(joints.leftNeck1, deadStrength);
        setJointStrength(joints.leftNeck2, deadStrength);
        setJointStrength(joints.leftNeck3, deadStrength);
        setJointStrength(joints.leftHead, deadStrength);
        setJointStrength(joints.rightNeck1, deadStrength);
        setJointStrength(joints.rightNeck2, deadStrength);
        setJointStrength(joints.rightNeck3, deadStrength);
        setJointStrength(joints.rightHead, deadStrength);
    }

    /// <summary>
    /// Restores normal drives group by group. For example, after killLeftHead and then
    /// breakLimbsTemporarily, this call puts the legs, spine, center neck and right neck back on
    /// their normal presets, while the left neck stays on the dead preset.
    /// </summary>
    public void restoreLimbsStrength()
    {
        // The center flag also governs the legs and spine, so once killCenterHead has run, this
        // method never restores them, even while a side head lives.
        if (centerHeadAlive)
        {
            setJointStrength(joints.backTibiaL, legsNormalStrength);
            setJointStrength(joints.backFibulaL, legsNormalStrength);
            setJointStrength(joints.backFootL1, legsNormalStrength);
            setJointStrength(joints.backFootL2, legsNormalStrength);
            setJointStrength(joints.backTibiaR, legsNormalStrength);
            setJointStrength(joints.backFibulaR, legsNormalStrength);
            setJointStrength(joints.backFootR1, legsNormalStrength);
            setJointStrength(joints.backFootR2, legsNormalStrength);
            setJointStrength(joints.frontTibiaL, legsNormalStrength);
            setJointStrength(joints.frontFibulaL, legsNormalStrength);
            setJointStrength(joints.frontFootL, legsNormalStrength);
            setJointStrength(joints.frontTibiaR, legsNormalStrength);
            setJointStrength(joints.frontFibulaR, legsNormalStrength);
            setJointStrength(joints.frontFootR, legsNormalStrength);
            setJointStrength(joints.frontSpine, legsNormalStrength);
            setJointStrength(joints.centerNeck1, headNeckNormalStrength);
            setJointStrength(joints.centerNeck2, headNeckNormalStrength);
            setJointStrength(joints.centerNeck3, headNeckNormalStrength);
            setJointStrength(joints.centerHead, headNeckNormalStrength);
        }
        if (leftHeadAlive)
        {
            setJointStrength(joints.leftNeck1, headNeckNormalStrength);
            setJointStrength(joints.leftNeck2, headNeckNormalStrength);
            setJointStrength(joints.leftNeck3, headNeckNormalStrength);
            setJointStrength(joints.leftHead, headNeckNormalStrength);
        }
        if (rightHeadAlive)
        {
            setJointStrength(joints.rightNeck1, headNeckNormalStrength);
            setJointStrength(joints.rightNeck2, headNeckNormalStrength);
            setJointStrength(joints.rightNeck3, headNeckNormalStrength);
            setJointStrength(joints.rightHead, headNeckNormalStrength);
        }
    }

    /// <summary>
    /// Uses the same gating as restoreLimbsStrength, but every living group, necks included, gets
    /// the single partial preset instead of separate leg and neck drives.
    /// </summary>
    public void restoreLimbsStrengthPartial()
    {
        if (centerHeadAlive)
        {
            setJointStrength(joints.backTibiaL, partialStrength);
            setJointStrength(joints.backFibulaL, partialStrength);
            setJointStrength(joints.backFootL1, partialStrength);
            setJointStrength(joints.backFootL2, partialStrength);
            setJointStrength(joints.backTibiaR, partialStrength);
            setJointStrength(joints.backFibulaR, partialStrength);
            setJointStrength(joints.backFootR1, partialStrength);
            setJointStrength(joints.backFootR2, partialStrength);
            setJointStrength(joints.frontTibiaL, partialStrength);
            setJointStrength(joints.frontFibulaL, partialStrength);
            setJointStrength(joints.frontFootL, partialStrength);
            setJointStrength(joints.frontTibiaR, partialStrength);
            setJointStrength(joints.frontFibulaR, partialStrength);
            setJointStrength(joints.frontFootR, partialStrength);
            setJointStrength(joints.frontSpine, partialStrength);
            setJointStrength(joints.centerNeck1, partialStrength);
            setJointStrength(joints.centerNeck2, partialStrength);
            setJointStrength(joints.centerNeck3, partialStrength);
            setJointStrength(joints.centerHead, partialStrength);
        }
        if (leftHeadAlive)
        {
            setJointStrength(joints.leftNeck1, partialStrength);
            setJointStrength(joints.leftNeck2, partialStrength);
            setJointStrength(joints.leftNeck3, partialStrength);
            setJointStrength(joints.leftHead, partialStrength);
        }
        if (rightHeadAlive)
        {
            setJointStrength(joints.rightNeck1, partialStrength);
            setJointStrength(joints.rightNeck2, partialStrength);
            setJointStrength(joints.rightNeck3, partialStrength);
            setJointStrength(joints.rightHead, partialStrength);
        }
    }

    /// <summary>
    /// Drops the legs and spine along with the center neck, since they share its flag. Living side
    /// heads are set back to the normal neck preset, which also ends any attack preset they had.
    /// </summary>
    public void killCenterHead()
    {
        centerHeadAlive = false;

        setJointStrength(joints.backTibiaL, deadStrength);
        setJointStrength(joints.backFibulaL, deadStrength);
        setJointStrength(joints.backFootL1, deadStrength);
        setJointStrength(joints.backFootL2, deadStrength);
        setJointStrength(joints.backTibiaR, deadStrength);
        setJointStrength(joints.backFibulaR, deadStrength);
        setJointStrength(joints.backFootR1, deadStrength);
        setJointStrength(joints.backFootR2, deadStrength);
        setJointStrength(joints.frontTibiaL, deadStrength);
        setJointStrength(joints.frontFibulaL, deadStrength);
        setJointStrength(joints.frontFootL, deadStrength);
        setJointStrength(joints.frontTibiaR, deadStrength);
        setJointStrength(joints.frontFibulaR, deadStrength);
        setJointStrength(joints.frontFootR, deadStrength);
        setJointStrength(joints.frontSpine, deadStrength);
        setJointStrength(joints.centerNeck1, deadStrength);
        setJointStrength(joints.centerNeck2, deadStrength);
        setJointStrength(joints.centerNeck3, deadStrength);
        setJointStrength(joints.centerHead, deadStrength);
        // These checks keep a side head that is already dead on the dead preset rather than
        // reviving it.
        if (leftHeadAlive)
        {
            setJointStrength(joints.leftNeck1, headNeckNormalStrength);
            setJointStrength(joints.leftNeck2, headNeckNormalStrength);
            setJointStrength(joints.leftNeck3, headNeckNormalStrength);
            setJointStrength(joints.leftHead, headNeckNormalStrength);
        }
        if (rightHeadAlive)
        {
            setJointStrength(joints.rightNeck1, headNeckNormalStrength);
            setJointStrength(joints.rightNeck2, headNeckNormalStrength);
            setJointStrength(joints.rightNeck3, headNeckNormalStrength);
            setJointStrength(joints.rightHead, headNeckNormalStrength);
        }
    }

    /// <summary>
    /// Affects only the right neck chain; the legs, spine and other heads keep their current
    /// drives.
    /// </summary>
    public void killRightHead()
    {
        rightHeadAlive = false;
        setJointStrength(joints.rightNeck1, deadStrength);
        setJointStrength(joints.rightNeck2, deadStrength);
        setJointStrength(joints.rightNeck3, deadStrength);
        setJointStrength(joints.rightHead, deadStrength);
    }

    /// <summary>
    /// The left-chain counterpart of killRightHead.
    /// </summary>
    public void killLeftHead()
    {
        leftHeadAlive = false;
        setJointStrength(joints.leftNeck1, deadStrength);
        setJointStrength(joints.leftNeck2, deadStrength);
        setJointStrength(joints.leftNeck3, deadStrength);
        setJointStrength(joints.leftHead, deadStrength);
    }

    /// <summary>
    /// Switches the center neck to the softer attack preset only while that head lives. The legs
    /// and other heads are untouched, and restoreStrengthCenterHead undoes the change.
    /// </summary>
    public void setAttackStrengthCenterHead()
    {
        if (centerHeadAlive)
        {
            setJointStrength(joints.centerNeck1, headNeckAttackStrength);
            setJointStrength(joints.centerNeck2, headNeckAttackStrength);
            setJointStrength(joints.centerNeck3, headNeckAttackStrength);
            setJointStrength(joints.centerHead, headNeckAttackStrength);
        }
    }

    /// <summary>
    /// Works like the center version for the right chain. A dead head is skipped, so it never
    /// regains spring through this call.
    /// </summary>
    public void setAttackStrengthRightHead()
    {
        if (rightHeadAlive)
        {
            setJointStrength(joints.rightNeck1, headNeckAttackStrength);
            setJointStrength(joints.rightNeck2, headNeckAttackStrength);
            setJointStrength(joints.rightNeck3, headNeckAttackStrength);
            setJointStrength(joints.rightHead, headNeckAttackStrength);
        }
    }

    public void setAttackStrengthLeftHead()
    {
        if (leftHeadAlive)
        {
            setJointStrength(joints.leftNeck1, headNeckAttackStrength);
            setJointStrength(joints.leftNeck2, headNeckAttackStrength);
            setJointStrength(joints.leftNeck3, headNeckAttackStrength);
            setJointStrength(joints.leftHead, headNeckAttackStrength);
        }
    }

    /// <summary>
    /// Returns the center neck to the normal preset. Calling it without a prior attack call just
    /// reassigns the same drive.
    /// </summary>
    public void restoreStrengthCenterHead()
    {
        if (centerHeadAlive)
        {
            setJointStrength(joints.centerNeck1, headNeckNormalStrength);
            setJointStrength(joints.centerNeck2, headNeckNormalStrength);
            setJointStrength(joints.centerNeck3, headNeckNormalStrength);
            setJointStrength(joints.centerHead, headNeckNormalStrength);
        }
    }

    public void restoreStrengthRightHead()
    {
        if (rightHeadAlive)
        {
            setJointStrength(joints.rightNeck1, headNeckNormalStrength);
            setJointStrength(joints.rightNeck2, headNeckNormalStrength);
            setJointStrength(joints.rightNeck3, headNeckNormalStrength);
            setJointStrength(joints.rightHead, headNeckNormalStrength);
        }
    }

    /// <summary>
    /// Works like the center version for the left chain; a dead left head keeps its dead preset.
    /// </summary>
    public void restoreStrengthLeftHead()
    {
        if (leftHeadAlive)
        {
            setJointStrength(joints.leftNeck1, headNeckNormalStrength);
            setJointStrength(joints.leftNeck2, headNeckNormalStrength);
            setJointStrength(joints.leftNeck3, headNeckNormalStrength);
            setJointStrength(joints.leftHead, headNeckNormalStrength);
        }
    }

    /// <summary>
    /// Writes one preset to both angular drives, so twist about the X axis and swing about Y and Z
    /// use the same spring, damper and force cap.
    /// </summary>
    private void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        // These two drives act only when the joint's rotationDriveMode is X and YZ. In Slerp mode
        // the joint uses slerpDrive, which this class never sets.
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
