/*
 * Drives a physical ragdoll toward an animated pose. On every physics step, each assigned
 * ConfigurableJoint gets the conjugate of its matching reference bone's localRotation as its
 * targetRotation; for a unit quaternion the conjugate is its inverse. The fourteen reference
 * transforms and fourteen joints pair by name. Only the joints are null-checked, so an assigned
 * joint needs its reference assigned too. The newVersion flag picks one of two mappings, and the
 * two differ only for the two upper arms.
 */
using UnityEngine;

public class JointAngleCopyHumans : MonoBehaviour {

    /// <summary>
    /// Reference bones, read only through localRotation. Each one feeds the joint with the same
    /// name minus the Ref suffix.
    /// </summary>
    public Transform tibiaLRef;
    public Transform fibulaLRef;
    public Transform footLRef;
    public Transform tibiaRRef;
    public Transform fibulaRRef;
    public Transform footRRef;
    public Transform upperArmLRef;
    public Transform lowerArmLRef;
    public Transform handLRef;
    public Transform upperArmRRef;
    public Transform lowerArmRRef;
    public Transform handRRef;
    public Transform upperSpineRef;
    public Transform headRef;

    /// <summary>
    /// Joints being driven. Leaving one unassigned skips that limb, and the rest keep tracking.
    /// </summary>
    public ConfigurableJoint tibiaL;
    public ConfigurableJoint fibulaL;
    public ConfigurableJoint footL;
    public ConfigurableJoint tibiaR;
    public ConfigurableJoint fibulaR;
    public ConfigurableJoint footR;

    public ConfigurableJoint upperArmL;
    public ConfigurableJoint lowerArmL;
    public ConfigurableJoint handL;
    public ConfigurableJoint upperArmR;
    public ConfigurableJoint lowerArmR;
    public ConfigurableJoint handR;

    public ConfigurableJoint upperSpine;

    public ConfigurableJoint head;

    /// <summary>
    /// When true, every joint uses the plain conjugate. When false, the two upper arms use a
    /// mapping with x and y swapped.
    /// </summary>
    public bool newVersion;

    /// <summary>
    /// Runs at the physics rate, so each new target is set once per physics step.
    /// </summary>
    void FixedUpdate() {
        if (newVersion) {
            // Worked example: a reference localRotation of (0.1, 0.2, 0.3, 0.927) becomes a target
            // of (-0.1, -0.2, -0.3, 0.927), keeping w and negating the vector part.
            if (tibiaL != null)
                tibiaL.targetRotation = new Quaternion(-tibiaLRef.localRotation.x, -tibiaLRef.localRotation.y, -tibiaLRef.localRotation.z, tibiaLRef.localRotation.w);
            if (fibulaL != null)
                fibulaL.targetRotation = new Quaternion(-fibulaLRef.localRotation.x, -fibulaLRef.localRotation.y, -fibulaLRef.localRotation.z, fibulaLRef.localRotation.w);
            if (footL != null)
                footL.targetRotation = new Quaternion(-footLRef.localRotation.x, -footLRef.localRotation.y, -footLRef.localRotation.z, footLRef.localRotation.w);
            if (tibiaR != null)
                tibiaR.targetRotation = new Quaternion(-tibiaRRef.localRotation.x, -tibiaRRef.localRotation.y, -tibiaRRef.localRotation.z, tibiaRRef.localRotation.w);
            if (fibulaR != null)
                fibulaR.targetRotation = new Quaternion(-fibulaRRef.localRotation.x, -fibulaRRef.localRotation.y, -fibulaRRef.localRotation.z, fibulaRRef.localRotation.w);
            if (footR != null)
                footR.targetRotation = new Quaternion(-footRRef.localRotation.x, -footRRef.localRotation.y, -footRRef.localRotation.z, footRRef.localRotation.w);

            if (upperArmL != null)
                upperArmL.targetRotation = new Quaternion(-upperArmLRef.localRotation.x, -upperArmLRef.localRotation.y, -upperArmLRef.localRotation.z, upperArmLRef.localRotation.w);
            if (lowerArmL != null)
                lowerArmL.targetRotation = new Quaternion(-lowerArmLRef.localRotation.x, -lowerArmLRef.localRotation.y, -lowerArmLRef.localRotation.z, lowerArmLRef.localRotation.w);
            if (handL != null)
                handL.targetRotation = new Quaternion(-handLRef.localRotation.x, -handLRef.localRotation.y, -handLRef.localRotation.z, handLRef.localRotation.w);
            if (upperArmR != null)
                upperArmR.targetRotation = new Quaternion(-upperArmRRef.localRotation.x, -upperArmRRef.localRotation.y, -upperArmRRef.localRotation.z, upperArmRRef.localRotation.w);
            if (lowerArmR != null)
                lowerArmR.targetRotation = new Quaternion(-lowerArmRRef.localRotation.x, -lowerArmRRef.localRotation.y, -lowerArmRRef.localRotation.z, lowerArmRRef.localRotation.w);
            if (handR != null)
                handR.targetRotation = new Quaternion(-handRRef.localRotation.x, -handRRef.localRotation.y, -handRRef.localRotation.z, handRRef.localRotation.w);

            if (upperSpine != null)
                upperSpine.targetRotation = new Quaternion(-upperSpineRef.localRotation.x, -upperSpineRef.localRotation.y, -upperSpineRef.localRotation.z, upperSpineRef.localRotation.w);
            if (head != null)
                head.targetRotation = new Quaternion(-headRef.localRotation.x, -headRef.localRotation.y, -headRef.localRotation.z, headRef.localRotation.w);
        } else {
            // Apart from the two upper arms, this branch matches the one above line for line.
            if (tibiaL != null)
                tibiaL.targetRotation = new Quaternion(-tibiaLRef.localRotation.x, -tibiaLRef.localRotation.y, -tibiaLRef.localRotation.z, tibiaLRef.localRotation.w);
            if (fibulaL != null)
                fibulaL.targetRotation = new Quaternion(-fibulaLRef.localRotation.x, -fibulaLRef.localRotation.y, -fibulaLRef.localRotation.z, fibulaLRef.localRotation.w);
            if (footL != null)
                footL.targetRotation = new Quaternion(-footLRef.localRotation.x, -footLRef.localRotation.y, -footLRef.localRotation.z, footLRef.localRotation.w);
            if (tibiaR != null)
                tibiaR.targetRotation = new Quaternion(-tibiaRRef.localRotation.x, -tibiaRRef.localRotation.y, -tibiaRRef.localRotation.z, tibiaRRef.localRotation.w);
            if (fibulaR != null)
                fibulaR.targetRotation = new Quaternion(-fibulaRRef.localRotation.x, -fibulaRRef.localRotation.y, -fibulaRRef.localRotation.z, fibulaRRef.localRotation.w);
            if (footR != null)
                footR.targetRotation = new Quaternion(-footRRef.localRotation.x, -footRRef.localRotation.y, -footRRef.localRotation.z, footRRef.localRotation.w);

            // Upper arm mapping: x and y trade places, giving (-y, x, -z, w). The same reference
            // (0.1, 0.2, 0.3, 0.927) yields (-0.2, 0.1, -0.3, 0.927).
            if (upperArmL != null)
                upperArmL.targetRotation = new Quaternion(-upperArmLRef.localRotation.y, upperArmLRef.localRotation.x, -upperArmLRef.localRotation.z, upperArmLRef.localRotation.w);
            if (lowerArmL != null)
                lowerArmL.targetRotation = new Quaternion(-lowerArmLRef.localRotation.x, -lowerArmLRef.localRotation.y, -lowerArmLRef.localRotation.z, lowerArmLRef.localRotation.w);
            if (handL != null)
                handL.targetRotation = new Quaternion(-handLRef.localRotation.x, -handLRef.localRotation.y, -handLRef.localRotation.z, handLRef.localRotation.w);
            // Same x/y swap as the left upper arm.
            if (upperArmR != null)
                upperArmR.targetRotation = new Quaternion(-upperArmRRef.localRotation.y, upperArmRRef.localRotation.x, -upperArmRRef.localRotation.z, upperArmRRef.localRotation.w);
            if (lowerArmR != null)
                lowerArmR.targetRotation = new Quaternion(-lowerArmRRef.localRotation.x, -lowerArmRRef.localRotation.y, -lowerArmRRef.localRotation.z, lowerArmRRef.localRotation.w);
            if (handR != null)
                handR.targetRotation = new Quaternion(-handRRef.localRotation.x, -handRRef.localRotation.y, -handRRef.localRotation.z, handRRef.localRotation.w);

            if (upperSpine != null)
                upperSpine.targetRotation = new Quaternion(-upperSpineRef.localRotation.x, -upperSpineRef.localRotation.y, -upperSpineRef.localRotation.z, upperSpineRef.localRotation.w);
            if (head != null)
                head.targetRotation = new Quaternion(-headRef.localRotation.x, -headRef.localRotation.y, -headRef.localRotation.z, headRef.localRotation.w);
        }
    }
}
