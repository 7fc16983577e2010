/*
 * Keeps a set of JointDrive presets and applies them to the minotaur's joints, switching the body
 * between normal, attack, partially restored and limp states. Awake fills the presets and then
 * applies normal strength, so the joints field must already point at the angle-copy component by
 * then. A private alive flag, cleared only by breakAllLimbs, blocks the calls that would bring
 * back normal or attack strength; the temporary break and the partial restore do not check it.
 * Every change goes through setJointStrength, which writes one preset into both angular drives of
 * a joint.
 */
using UnityEngine;

public class MinotaurNewJointStrengthControl : MonoBehaviour, IJointStrengthControl {

    /// <summary>
    /// Source of the joint references; the same component sets their target rotations each physics
    /// step.
    /// </summary>
    public MinotaurNewJointAngleCopy joints;
    /// <summary>
    /// Nothing in this class sets it back to true, so once breakAllLimbs runs the normal and attack
    /// presets can no longer be applied.
    /// </summary>
    bool alive = true;

    /// <summary>
    /// JointDrive is a struct, so each preset starts with every field at zero until Awake fills it,
    /// and each assignment gives the joint its own copy.
    /// </summary>
    JointDrive legsNormalStrength, spineNormalStrength, armLNormalStrength, armRNormalStrength, neckNormalStrength,
        partialStrength, deadStrength, attackStrength;

    void Awake() {

        // Legs get the stiffest normal spring, 100000, five times the spine's 20000, with the same
        // damper of 2000.
        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 100000;
        legsNormalStrength.positionDamper = 2000;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 20000;
        spineNormalStrength.positionDamper = 2000;

        armLNormalStrength.maximumForce = 10000000;
        armLNormalStrength.positionSpring = 5000;
        armLNormalStrength.positionDamper = 500;

        // The right arm is ten times softer than the left: spring 500 and damper 50, against 5000
        // and 500.
        armRNormalStrength.maximumForce = 10000000;
        armRNormalStrength.positionSpring = 500;
        armRNormalStrength.positionDamper = 50;

        neckNormalStrength.maximumForce = 10000000;
        neckNormalStrength.positionSpring = 500;
        neckNormalStrength.positionDamper = 50;
       
        // The damper equals the spring here, so partially restored joints are heavily damped
        // compared with every other preset.
        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 50000;
        partialStrength.positionDamper = 50000;

        // Spring 5 and damper 1 leave the joints nearly limp.
        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 5;
        deadStrength.positionDamper = 1;

        // The attack spring, 500000, is five times the legs' normal value and the largest of all
        // presets.
        attackStrength.maximumForce = 10000000;
        attackStrength.positionSpring = 500000;
        attackStrength.positionDamper = 2000;

        // Applied here so the creature starts with normal drives; alive is still true at this
        // point, so the guard passes.
        restoreLimbsStrength();
    }

    /// <summary>
    /// Applies the per-limb normal presets to all sixteen joints, but only while alive.
    /// </summary>
    public void restoreLimbsStrength() {
        if (alive) { //can not restore strength in case we are dead
            setJointStrength(joints.tibiaL, legsNormalStrength);
            setJointStrength(joints.fibulaL, legsNormalStrength);
            setJointStrength(joints.footL, legsNormalStrength);
            setJointStrength(joints.footL2, legsNormalStrength);
            setJointStrength(joints.tibiaR, legsNormalStrength);
            setJointStrength(joints.fibulaR, legsNormalStrength);
            setJointStrength(joints.footR, legsNormalStrength);
            setJointStrength(joints.footR2, legsNormalStrength);

            setJointStrength(joints.upperSpine, spineNormalStrength);

            setJointStrength(joints.upperArmL, armLNormalStrength);
            setJointStrength(joints.lowerArmL, armLNormalStrength);
            setJointStrength(joints.palmL, armLNormalStrength);

            setJointStrength(joints.upperArmR, armRNormalStrength);
            setJointStrength(joints.lowerArmR, armRNormalStrength);
            setJointStrength(joints.palmR, armRNormalStrength);

            setJointStrength(joints.neck, neckNormalStrength);
        }
    }

    /// <summary>
    /// Clears alive before going limp, so later restoreLimbsStrength, setJointNormalStrength or
    /// setJointAttackStrength calls leave the body limp.
    /// </summary>
    public void breakAllLimbs() {
        alive = false;
        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.footL, deadStrength);
        setJointStrength(joints.footL2, deadStrength);
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.footR, deadStrength);
        setJointStrength(joints.footR2, deadStrength);

        setJointStrength(joints.upperSpine, deadStrength);

        setJointStrength(joints.upperArmL, deadStrength);
        setJointStrength(joints.lowerArmL, deadStrength);
        setJointStrength(joints.palmL, deadStrength);

        setJointStrength(joints.upperArmR, deadStrength);
        setJointStrength(joints.lowerArmR, deadStrength);
        setJointStrength(joints.palmR, deadStrength);

        setJointStrength(joints.neck, deadStrength);
    }

    //The animal may stand up from the ground, but will soon fall down since it can not control
    //itself using the legs.
    public void breakLimbsTemporarily() {
        // Same limp preset on every joint as breakAllLimbs, but alive stays true, so normal
        // strength can be restored afterwards.
        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.footL, deadStrength);
        setJointStrength(joints.footL2, deadStrength);
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.footR, deadStrength);
        setJointStrength(joints.footR2, deadStrength);

        setJointStrength(joints.upperSpine, deadStrength);

        setJointStrength(joints.upperArmL, deadStrength);
        setJointStrength(joints.lowerArmL, deadStrength);
        setJointStrength(joints.palmL, deadStrength);

        setJointStrength(joints.upperArmR, deadStrength);
        setJointStrength(joints.lowerArmR, deadStrength);
        setJointStrength(joints.palmR, deadStrength);

        setJointStrength(joints.neck, deadStrength);
    }

    /// <summary>
    /// Sets all sixteen joints to the heavily damped partial preset without checking alive, so it
    /// takes effect even after breakAllLimbs.
    /// </summary>
    public void restoreLimbsStrengthPartial() {
        setJointStrength(joints.tibiaL, partialStrength);
        setJointStrength(joints.fibulaL, partialStrength);
        setJointStrength(joints.footL, partialStrength);
        setJointStrength(joints.footL2, partialStrength);
        setJointStrength(joints.tibiaR, partialStrength);
        setJointStrength(joints.fibulaR, partialStrength);
        setJointStrength(joints.footR, partialStrength);
        setJointStrength(joints.footR2, partialStrength);

        setJointStrength(joints.upperSpine, partialStrength);

        setJointStrength(joints.upperArmL, partialStrength);
        setJointStrength(joints.lowerArmL, partialStrength);
        setJointStrength(joints.palmL, partialStrength);

        setJointStrength(joints.upperArmR, partialStrength);
        setJointStrength(joints.lowerArmR, partialStrength);
        setJointStrength(joints.palmR, partialStrength);

        setJointStrength(joints.neck, partialStrength);
    }

    /// <summary>
    /// Resets only the spine and arms to their normal presets, which undoes setJointAttackStrength;
    /// legs and neck keep whatever drive they had.
    /// </summary>
    public void setJointNormalStrength() {
        if (alive) {
            setJointStrength(joints.upperSpine, spineNormalStrength);

            setJointStrength(joints.upperArmL, armLNormalStrength);
            setJointStrength(joints.lowerArmL, armLNormalStrength);
            setJointStrength(joints.palmL, armLNormalStrength);

            setJointStrength(joints.upperArmR, armRNormalStrength);
            setJointStrength(joints.lowerArmR, armRNormalStrength);
            setJointStrength(joints.palmR, armRNormalStrength);
        }
    }

    /// <summary>
    /// Stiffens the spine and both arms with the attack preset while alive; legs and neck are left
    /// unchanged.
    /// </summary>
    public void setJointAttackStrength() {
        if (alive) {
            setJointStrength(joints.upperSpine, attackStrength);

            setJointStrength(joints.upperArmL, attackStrength);
            setJointStrength(joints.lowerArmL, attackStrength);
            setJointStrength(joints.palmL, attackStrength);

            setJointStrength(joints.upperArmR, attackStrength);
            setJointStrength(joints.lowerArmR, attackStrength);
            setJointStrength(joints.palmR, attackStrength);
        }
    }

    /// <summary>
    /// Writes the preset to both angularXDrive and angularYZDrive. Unity uses these two drives when
    /// the joint's rotationDriveMode is X and YZ, and uses slerpDrive instead under Slerp mode.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive) {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }


}
