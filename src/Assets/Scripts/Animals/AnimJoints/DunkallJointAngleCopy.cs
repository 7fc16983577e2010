/*
 * Each physics step, this copies the local rotation of sixteen reference transforms onto the
 * target rotation of the joint with the matching name, so the physical limbs are driven toward the
 * pose the references hold. Each pair goes through the inherited getRotation before the result is
 * assigned. The joints only move toward that target with the force their drives allow, which
 * DunkallJointStrengthControl sets.
 */
using UnityEngine;

public class DunkallJointAngleCopy : AnimJointAngleCopy {
    /// <summary>
    /// Pose sources: each reference below is read as a local rotation and feeds the joint field of
    /// the same name further down.
    /// </summary>
    public Transform tibiaLRef;
    public Transform fibulaLRef;
    public Transform footLRef;
    public Transform tibiaRRef;
    public Transform fibulaRRef;
    public Transform footRRef;
    public Transform upperSpineRef;
    public Transform upperArmLRef;
    public Transform lowerArmLRef;
    public Transform handLRef;
    public Transform fingersLRef;
    public Transform upperArmRRef;
    public Transform lowerArmRRef;
    public Transform handRRef;
    public Transform fingersRRef;
    public Transform headRef;
    /// <summary>
    /// Joints being driven; each must be assigned along with its reference, or FixedUpdate throws
    /// on every step.
    /// </summary>
    public ConfigurableJoint tibiaL;
    public ConfigurableJoint fibulaL;
    public ConfigurableJoint footL;
    public ConfigurableJoint tibiaR;
    public ConfigurableJoint fibulaR;
    public ConfigurableJoint footR;
    public ConfigurableJoint upperSpine;
    public ConfigurableJoint upperArmL;
    public ConfigurableJoint lowerArmL;
    public ConfigurableJoint handL;
    public ConfigurableJoint fingersL;
    public ConfigurableJoint upperArmR;
    public ConfigurableJoint lowerArmR;
    public ConfigurableJoint handR;
    public ConfigurableJoint fingersR;
    public ConfigurableJoint head;

    /// <summary>
    /// Runs at the physics rate, so target rotations change in step with the joint solver rather
    /// than with rendering frames.
    /// </summary>
    void FixedUpdate() {
        tibiaL.targetRotation = getRotation(tibiaLRef.localRotation);
        fibulaL.targetRotation = getRotation(fibulaLRef.localRotation);
        footL.targetRotation = getRotation(footLRef.localRotation);
        tibiaR.targetRotation = getRotation(tibiaRRef.localRotation);
        fibulaR.targetRotation = getRotation(fibulaRRef.localRotation);
        footR.targetRotation = getRotation(footRRef.localRotation);
        upperSpine.targetRotation = getRotation(upperSpineRef.localRotation);
        upperArmL.targetRotation = getRotation(upperArmLRef.localRotation);
        lowerArmL.targetRotation = getRotation(lowerArmLRef.localRotation);
        handL.targetRotation = getRotation(handLRef.localRotation);
        fingersL.targetRotation = getRotation(fingersLRef.localRotation);
        upperArmR.targetRotation = getRotation(upperArmRRef.localRotation);
        lowerArmR.targetRotation = getRotation(lowerArmRRef.localRotation);
        handR.targetRotation = getRotation(handRRef.localRotation);
        fingersR.targetRotation = getRotation(fingersRRef.localRotation);
        head.targetRotation = getRotation(headRef.localRotation);
    }
}
