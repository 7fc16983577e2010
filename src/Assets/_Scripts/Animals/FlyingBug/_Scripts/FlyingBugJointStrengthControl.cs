/*
 * Switches the flying bug's seventeen joint drives between preset stiffnesses: three normal
 * presets by body region, one partial and one dead. Awake builds the presets and applies the
 * normal ones. breakAllLimbs goes limp for good by clearing alive, while breakLimbsTemporarily
 * goes limp without touching it. Both restore methods act only while alive is still true. The
 * joints are read from the FlyingBugJointAngleCopy reference, which must be assigned before Awake
 * runs.
 */
using UnityEngine;

public class FlyingBugJointStrengthControl : MonoBehaviour, IJointStrengthControl {

    /// <summary>
    /// Used only for its seventeen joint fields; this class never relies on that component's pose
    /// copying.
    /// </summary>
    public FlyingBugJointAngleCopy joints;

    /// <summary>
    /// JointDrive is a struct, so each preset is a value and every joint receives its own copy.
    /// Changing a preset field later does not affect joints that were already set.
    /// </summary>
    protected JointDrive frontSpineNormalStrength;
    protected JointDrive wingsNormalStrength;
    protected JointDrive headNeckNormalStrength;

    protected JointDrive partialStrength;
    protected JointDrive deadStrength;

    /// <summary>
    /// Only breakAllLimbs clears this, and nothing sets it back, so once it is false both restore
    /// methods do nothing for the rest of the component's life.
    /// </summary>
    private bool alive = true;

    /// <summary>
    /// The presets must be built before the first setJointStrength call. Until then they are
    /// default JointDrives with zero spring, damper and force cap.
    /// </summary>
    void Awake() {
        this.initJointDrives();

        this.setJointStrength(this.joints.wing1AL, this.wingsNormalStrength);
        this.setJointStrength(this.joints.wing2AL, this.wingsNormalStrength);
        this.setJointStrength(this.joints.wing3AL, this.wingsNormalStrength);
        this.setJointStrength(this.joints.wing1AR, this.wingsNormalStrength);
        this.setJointStrength(this.joints.wing2AR, this.wingsNormalStrength);
        this.setJointStrength(this.joints.wing3AR, this.wingsNormalStrength);
        this.setJointStrength(this.joints.wing1BL, this.wingsNormalStrength);
        this.setJointStrength(this.joints.wing2BL, this.wingsNormalStrength);
        this.setJointStrength(this.joints.wing3BL, this.wingsNormalStrength);
        this.setJointStrength(this.joints.wing1BR, this.wingsNormalStrength);
        this.setJointStrength(this.joints.wing2BR, this.wingsNormalStrength);
        this.setJointStrength(this.joints.wing3BR, this.wingsNormalStrength);
        // frontSpineNormalStrength is applied to back01Spine, backSpine and fistSpine, because no
        // frontSpine joint exists to set.
        this.setJointStrength(this.joints.back01Spine, this.frontSpineNormalStrength);
        this.setJointStrength(this.joints.backSpine, this.frontSpineNormalStrength);
        this.setJointStrength(this.joints.fistSpine, this.frontSpineNormalStrength);
        this.setJointStrength(this.joints.neck1, this.headNeckNormalStrength);
        this.setJointStrength(this.joints.head, this.headNeckNormalStrength);
    }

    /// <summary>
    /// All five presets share a 10,000,000 force cap, so they differ only in spring and damper.
    /// Spine at 20000/1000 is the stiffest, wings at 5000/50 and head-neck at 2500/100 are softer,
    /// and dead at 1/5 offers almost no resistance.
    /// </summary>
    protected void initJointDrives() {
        this.frontSpineNormalStrength = new JointDrive();
        this.frontSpineNormalStrength.maximumForce = 10000000f;
        this.frontSpineNormalStrength.positionSpring = 20000f;
        this.frontSpineNormalStrength.positionDamper = 1000f;

        this.wingsNormalStrength = new JointDrive();
        this.wingsNormalStrength.maximumForce = 10000000f;
        this.wingsNormalStrength.positionSpring = 5000f;
        this.wingsNormalStrength.positionDamper = 50f;

        this.headNeckNormalStrength = new JointDrive();
        this.headNeckNormalStrength.maximumForce = 10000000f;
        this.headNeckNormalStrength.positionSpring = 2500f;
        this.headNeckNormalStrength.positionDamper = 100f;

        // Partial keeps the spine's 20000 spring but raises the damper to 20000, twenty times the
        // spine's damping. Joints are still pulled toward their targets but move much more
        // sluggishly.
        this.partialStrength = new JointDrive();
        this.partialStrength.maximumForce = 10000000f;
        this.partialStrength.positionSpring = 20000f;
        this.partialStrength.positionDamper = 20000f;

        this.deadStrength = new JointDrive();
        this.deadStrength.maximumForce = 10000000f;
        this.deadStrength.positionSpring = 1f;
        this.deadStrength.positionDamper = 5f;
    }

    /// <summary>
    /// Called by the damage processor on death. It uses the same dead preset as
    /// breakLimbsTemporarily, but clearing alive blocks every later restore.
    /// </summary>
    public void breakAllLimbs() {
        this.alive = false;
        this.setJointStrength(this.joints.wing1AL, this.deadStrength);
        this.setJointStrength(this.joints.wing2AL, this.deadStrength);
        this.setJointStrength(this.joints.wing3AL, this.deadStrength);
        this.setJointStrength(this.joints.wing1AR, this.deadStrength);
        this.setJointStrength(this.joints.wing2AR, this.deadStrength);
        this.setJointStrength(this.joints.wing3AR, this.deadStrength);
        this.setJointStrength(this.joints.wing1BL, this.deadStrength);
        this.setJointStrength(this.joints.wing2BL, this.deadStrength);
        this.setJointStrength(this.joints.wing3BL, this.deadStrength);
        this.setJointStrength(this.joints.wing1BR, this.deadStrength);
        this.setJointStrength(this.joints.wing2BR, this.deadStrength);
        this.setJointStrength(this.joints.wing3BR, this.deadStrength);
        this.setJointStrength(this.joints.back01Spine, this.deadStrength);
        this.setJointStrength(this.joints.backSpine, this.deadStrength);
        this.setJointStrength(this.joints.fistSpine, this.deadStrength);
        this.setJointStrength(this.joints.neck1, this.deadStrength);
        this.setJointStrength(this.joints.head, this.deadStrength);
    }

    /// <summary>
    /// Leaves alive unchanged, so a later restoreLimbsStrength or restoreLimbsStrengthPartial call
    /// can still stiffen the joints again.
    /// </summary>
    public void breakLimbsTemporarily() {
        this.setJointStrength(this.joints.wing1AL, this.deadStrength);
        this.setJointStrength(this.joints.wing2AL, this.deadStrength);
        this.setJointStrength(this.joints.wing3AL, this.deadStrength);
        this.setJointStrength(this.joints.wing1AR, this.deadStrength);
        this.setJointStrength(this.joints.wing2AR, this.deadStrength);
        this.setJointStrength(this.joints.wing3AR, this.deadStrength);
        this.setJointStrength(this.joints.wing1BL, this.deadStrength);
        this.setJointStrength(this.joints.wing2BL, this.deadStrength);
        this.setJointStrength(this.joints.wing3BL, this.deadStrength);
        this.setJointStrength(this.joints.wing1BR, this.deadStrength);
        this.setJointStrength(this.joints.wing2BR, this.deadStrength);
        this.setJointStrength(this.joints.wing3BR, this.deadStrength);
        this.setJointStrength(this.joints.back01Spine, this.deadStrength);
        this.setJointStrength(this.joints.backSpine, this.deadStrength);
        this.setJointStrength(this.joints.fistSpine, this.deadStrength);
        this.setJointStrength(this.joints.neck1, this.deadStrength);
        this.setJointStrength(this.joints.head, this.deadStrength);
    }

    /// <summary>
    /// Reapplies exactly the per-region assignment that Awake made, with wings, spine and head-neck
    /// each on their own preset. Does nothing after breakAllLimbs.
    /// </summary>
    public void restoreLimbsStrength() {
        if (this.alive) {
            this.setJointStrength(this.joints.wing1AL, this.wingsNormalStrength);
            this.setJointStrength(this.joints.wing2AL, this.wingsNormalStrength);
            this.setJointStrength(this.joints.wing3AL, this.wingsNormalStrength);
            this.setJointStrength(this.joints.wing1AR, this.wingsNormalStrength);
            this.setJointStrength(this.joints.wing2AR, this.wingsNormalStrength);
            this.setJointStrength(this.joints.wing3AR, this.wingsNormalStrength);
            this.setJointStrength(this.joints.wing1BL, this.wingsNormalStrength);
            this.setJointStrength(this.joints.wing2BL, this.wingsNormalStrength);
            this.setJointStrength(this.joints.wing3BL, this.wingsNormalStrength);
            this.setJointStrength(this.joints.wing1BR, this.wingsNormalStrength);
            this.setJointStrength(this.joints.wing2BR, this.wingsNormalStrength);
            this.setJointStrength(this.joints.wing3BR, this.wingsNormalStrength);
            this.setJointStrength(this.joints.back01Spine, this.frontSpineNormalStrength);
            this.setJointStrength(this.joints.backSpine, this.frontSpineNormalStrength);
            this.setJointStrength(this.joints.fistSpine, this.frontSpineNormalStrength);
            this.setJointStrength(this.joints.neck1, this.headNeckNormalStrength);
            this.setJointStrength(this.joints.head, this.headNeckNormalStrength);
        }
    }

    /// <summary>
    /// Gives all seventeen joints the single partial preset, including wings, neck and head,
    /// instead of values per region.
    /// </summary>
    public void restoreLimbsStrengthPartial() {
        if (this.alive) {
            this.setJointStrength(this.joints.wing1AL, this.partialStrength);
            this.setJointStrength(this.joints.wing2AL, this.partialStrength);
            this.setJointStrength(this.joints.wing3AL, this.partialStrength);
            this.setJointStrength(this.joints.wing1AR, this.partialStrength);
            this.setJointStrength(this.joints.wing2AR, this.partialStrength);
            this.setJointStrength(this.joints.wing3AR, this.partialStrength);
            this.setJointStrength(this.joints.wing1BL, this.partialStrength);
            this.setJointStrength(this.joints.wing2BL, this.partialStrength);
            this.setJointStrength(this.joints.wing3BL, this.partialStrength);
            this.setJointStrength(this.joints.wing1BR, this.partialStrength);
            this.setJointStrength(this.joints.wing2BR, this.partialStrength);
            this.setJointStrength(this.joints.wing3BR, this.partialStrength);
            this.setJointStrength(this.joints.back01Spine, this.partialStrength);
            this.setJointStrength(this.joints.backSpine, this.partialStrength);
            this.setJointStrength(this.joints.fistSpine, this.partialStrength);
            this.setJointStrength(this.joints.neck1, this.partialStrength);
            this.setJointStrength(this.joints.head, this.partialStrength);
        }
    }

    /// <summary>
    /// Sets both angular drives, X and YZ, to the same preset and leaves slerpDrive and the linear
    /// drives unchanged. These two drives act when the joint's rotation drive mode is X and YZ.
    /// </summary>
    private void setJointStrength(ConfigurableJoint joint, JointDrive drive) {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
