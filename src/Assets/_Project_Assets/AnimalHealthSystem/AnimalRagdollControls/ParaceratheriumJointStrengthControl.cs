/*
 * Sets how stiffly this animal's joints follow the target rotations written by
 * ParaceratheriumJointAngleCopy, by giving each ConfigurableJoint one of several preset drives.
 * Awake builds the presets and applies the normal ones. Later calls switch the whole body to weak
 * drives for a temporary break or for death, or back to normal or partial strength. Other calls
 * switch only the neck and head between the normal and attack presets. A single state field gates
 * recovery: once breakAllLimbs marks the animal as Dying, the two restore methods stop having any
 * effect.
 */
using UnityEngine;

public class ParaceratheriumJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    /// <summary>
    /// Source of the joint references. It must be assigned before Awake, and every joint field it
    /// holds must be non-null, because setJointStrength uses the joint without a check and a null
    /// joint throws.
    /// </summary>
    public ParaceratheriumJointAngleCopy joints;

    /// <summary>
    /// JointDrive is a struct, so these presets are values and assigning one to a joint copies it.
    /// Changing a preset later does not affect joints that already have it until the preset is
    /// assigned to them again.
    /// </summary>
    protected JointDrive tailNormalStrength;
    protected JointDrive spineNormalStrength;
    protected JointDrive legsNormalStrength;
    protected JointDrive headNeckNormalStrength;
    protected JointDrive partialStrength;
    protected JointDrive tempBreakStrength;
    protected JointDrive deadStrength;
    /// <summary>
    /// This field is public, so it can appear in the inspector, but Awake overwrites its force,
    /// spring and damper through initJointDrives.
    /// </summary>
    public JointDrive headNeckAttackStrength;
    /// <summary>
    /// Starts as Alive. Only breakAllLimbs changes it, setting it to Dying, and nothing in this
    /// class sets it back.
    /// </summary>
    private int state = (int)AnimalMovementState.Alive;

    /// <summary>
    /// initJointDrives must run first, because until then every preset is a default JointDrive with
    /// zero force, spring and damper. The legs then get the leg preset, the front spine its own
    /// stiffer preset, and the neck and head the head/neck preset.
    /// </summary>
    void Awake()
    {
        initJointDrives();
        setJointStrength(joints.backTibiaL, legsNormalStrength);
        setJointStrength(joints.backFibulaL, legsNormalStrength);
        setJointStrength(joints.backFootL, legsNormalStrength);
        setJointStrength(joints.backTibiaR, legsNormalStrength);
        setJointStrength(joints.backFibulaR, legsNormalStrength);
        setJointStrength(joints.backFootR, legsNormalStrength);
        setJointStrength(joints.frontSpine, spineNormalStrength);
        setJointStrength(joints.frontTibiaL, legsNormalStrength);
        setJointStrength(joints.frontFibulaL, legsNormalStrength);
        setJointStrength(joints.frontFootL, legsNormalStrength);
        setJointStrength(joints.frontTibiaR, legsNormalStrength);
        setJointStrength(joints.frontFibulaR, legsNormalStrength);
        setJointStrength(joints.frontFootR, legsNormalStrength);
        setJointStrength(joints.neck1, headNeckNormalStrength);
        setJointStrength(joints.neck2, headNeckNormalStrength);
        setJointStrength(joints.neck3, headNeckNormalStrength);
        setJointStrength(joints.head, headNeckNormalStrength);
    }

    public void breakAllLimbs()
    {
        // State is set to Dying as well as weakening the drives, so restoreLimbsStrength and
        // restoreLimbsStrengthPartial do nothing from then on.
        state = (int)AnimalMovementState.Dying;
        setJointStrength(joints.backTibiaL, deadStrength);
        setJointStrength(joints.backFibulaL, deadStrength);
        setJointStrength(joints.backFootL, deadStrength);
        setJointStrength(joints.backTibiaR, deadStrength);
        setJointStrength(joints.backFibulaR, deadStrength);
        setJointStrength(joints.backFootR, deadStrength);
        setJointStrength(joints.frontSpine, deadStrength);
        setJointStrength(joints.frontTibiaL, deadStrength);
        setJointStrength(joints.frontFibulaL, deadStrength);
        setJointStrength(joints.frontFootL, deadStrength);
        setJointStrength(joints.frontTibiaR, deadStrength);
        setJointStrength(joints.frontFibulaR, deadStrength);
        setJointStrength(joints.frontFootR, deadStrength);
        setJointStrength(joints.neck1, deadStrength);
        setJointStrength(joints.neck2, deadStrength);
        setJointStrength(joints.neck3, deadStrength);
        setJointStrength(joints.head, deadStrength);
    }

    /// <summary>
    /// Uses the same spring of 20 and damper of 5 as the dead preset but leaves state unchanged, so
    /// a later restore call brings full or partial strength back. It runs in any state, including
    /// after breakAllLimbs.
    /// </summary>
    public void breakLimbsTemporarily()
    {
        setJointStrength(joints.backTibiaL, tempBreakStrength);
        setJointStrength(joints.backFibulaL, tempBreakStrength);
        setJointStrength(joints.backFootL, tempBreakStrength);
        setJointStrength(joints.backTibiaR, tempBreakStrength);
        setJointStrength(joints.backFibulaR, tempBreakStrength);
        setJointStrength(joints.backFootR, tempBreakStrength);
        setJointStrength(joints.frontSpine, tempBreakStrength);
        setJointStrength(joints.frontTibiaL, tempBreakStrength);
        setJointStrength(joints.frontFibulaL, tempBreakStrength);
        setJointStrength(joints.frontFootL, tempBreakStrength);
        setJointStrength(joints.frontTibiaR, tempBreakStrength);
        setJointStrength(joints.frontFibulaR, tempBreakStrength);
        setJointStrength(joints.frontFootR, tempBreakStrength);
        setJointStrength(joints.neck1, tempBreakStrength);
        setJointStrength(joints.neck2, tempBreakStrength);
        setJointStrength(joints.neck3, tempBreakStrength);
        setJointStrength(joints.head, tempBreakStrength);
    }

    public void restoreLimbsStrength()
    {
        // Only an Alive animal regains its normal drives; after breakAllLimbs this whole block is
        // skipped.
        if (state == (int)AnimalMovementState.Alive)
        {
            setJointStrength(joints.backTibiaL, legsNormalStrength);
            setJointStrength(joints.backFibulaL, legsNormalStrength);
            setJointStrength(joints.backFootL, legsNormalStrength);
            setJointStrength(joints.backTibiaR, legsNormalStrength);
            setJointStrength(joints.backFibulaR, legsNormalStrength);
            setJointStrength(joints.backFootR, legsNormalStrength);
            setJointStrength(joints.frontSpine, spineNormalStrength);
            setJointStrength(joints.frontTibiaL, legsNormalStrength);
            setJointStrength(joints.frontFibulaL, legsNormalStrength);
            setJointStrength(joints.frontFootL, legsNormalStrength);
            setJointStrength(joints.frontTibiaR, legsNormalStrength);
            setJointStrength(joints.frontFibulaR, legsNormalStrength);
            setJointStrength(joints.frontFootR, legsNormalStrength);
            setJointStrength(joints.neck1, headNeckNormalStrength);
            setJointStrength(joints.neck2, headNeckNormalStrength);
            setJointStrength(joints.neck3, headNeckNormalStrength);
            setJointStrength(joints.head, headNeckNormalStrength);
        }
    }

    /// <summary>
    /// Uses the same gate as restoreLimbsStrength. The partial preset keeps the leg spring of
    /// 200000 but raises the damper from 10000 to 100000, so the joints pull toward the same
    /// targets with far more resistance to angular speed. The front spine, whose normal spring is
    /// 500000, drops to 200000.
    /// </summary>
    public void restoreLimbsStrengthPartial()
    {
        if (state == (int)AnimalMovementState.Alive)
        {
            setJointStrength(joints.backTibiaL, partialStrength);
            setJointStrength(joints.backFibulaL, partialStrength);
            setJointStrength(joints.backFootL, partialStrength);
            setJointStrength(joints.backTibiaR, partialStrength);
            setJointStrength(joints.backFibulaR, partialStrength);
            setJointStrength(joints.backFootR, partialStrength);
            setJointStrength(joints.frontSpine, partialStrength);
            setJointStrength(joints.frontTibiaL, partialStrength);
            setJointStrength(joints.frontFibulaL, partialStrength);
            setJointStrength(joints.frontFootL, partialStrength);
            setJointStrength(joints.frontTibiaR, partialStrength);
            setJointStrength(joints.frontFibulaR, partialStrength);
            setJointStrength(joints.frontFootR, partialStrength);
            setJointStrength(joints.neck1, partialStrength);
            setJointStrength(joints.neck2, partialStrength);
            setJointStrength(joints.neck3, partialStrength);
            setJointStrength(joints.head, partialStrength);
        }
    }

    /// <summary>
    /// Writes the same drive to both angular X and angular YZ, which Unity uses when the joint's
    /// rotation drive mode is X and YZ. In Slerp mode these two drives are ignored.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }

    /// <summary>
    /// Every preset shares a maximumForce of 10000000. They differ in spring, which sets how hard a
    /// joint pulls toward its target, and damper, which resists the joint's angular speed. The
    /// front spine's normal preset is the stiffest, with spring 500000 and damper 20000.
    /// </summary>
    protected void initJointDrives()
    {
        legsNormalStrength.maximumForce = 10000000.0f;
        legsNormalStrength.positionSpring = 200000.0f;
        legsNormalStrength.positionDamper = 10000.0f;
        spineNormalStrength.maximumForce = 10000000.0f;
        spineNormalStrength.positionSpring = 500000.0f;
        spineNormalStrength.positionDamper = 20000.0f;
        tailNormalStrength.maximumForce = 10000000.0f;
        tailNormalStrength.positionSpring = 200000.0f;
        tailNormalStrength.positionDamper = 10000.0f;
        headNeckNormalStrength.maximumForce = 10000000.0f;
        headNeckNormalStrength.positionSpring = 200000.0f;
        headNeckNormalStrength.positionDamper = 3000.0f;
        partialStrength.maximumForce = 10000000.0f;
        partialStrength.positionSpring = 200000.0f;
        partialStrength.positionDamper = 100000.0f;
        tempBreakStrength.maximumForce = 10000000.0f;
        // A spring of 20 is 10000 times weaker than the normal 200000, which leaves the joints
        // barely held toward their targets.
        tempBreakStrength.positionSpring = 20.0f;
        tempBreakStrength.positionDamper = 5.0f;
        deadStrength.maximumForce = 10000000.0f;
        deadStrength.positionSpring = 20.0f;
        deadStrength.positionDamper = 5.0f;
        headNeckAttackStrength.maximumForce = 10000000.0f;
        headNeckAttackStrength.positionSpring = 200000.0f;
        headNeckAttackStrength.positionDamper = 50000.0f;
    }

    /// <summary>
    /// Changes only neck1, neck2, neck3 and head. The attack preset keeps the normal spring of
    /// 200000 but raises the damper from 3000 to 50000. It does not check state, and a later
    /// restoreLimbsStrength resets these four joints to normal while the animal is Alive.
    /// </summary>
    public void setHeadAttackStrength()
    {
        setJointStrength(joints.neck1, headNeckAttackStrength);
        setJointStrength(joints.neck2, headNeckAttackStrength);
        setJointStrength(joints.neck3, headNeckAttackStrength);
        setJointStrength(joints.head, headNeckAttackStrength);
    }

    /// <summary>
    /// Returns the four head and neck joints to the normal preset. Like setHeadAttackStrength, it
    /// does not check state, so calling it after breakAllLimbs gives these joints the stiff normal
    /// drives again.
    /// </summary>
    public void setHeadNormalStrength()
    {
        setJointStrength(joints.neck1, headNeckNormalStrength);
        setJointStrength(joints.neck2, headNeckNormalStrength);
        setJointStrength(joints.neck3, headNeckNormalStrength);
        setJointStrength(joints.head, headNeckNormalStrength);
    }
}
