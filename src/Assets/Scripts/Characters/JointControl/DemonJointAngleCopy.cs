/*
 * Drives the demon's physical ragdoll to follow a posed reference skeleton: on every physics step
 * it reads the local rotation of each of nineteen reference transforms and writes its inverse into
 * the target rotation of the matching ConfigurableJoint. DemonJointStrengthControl reaches the
 * joints through the joint fields here and sets their drives, which decide how hard each body
 * pulls toward that target; this component supplies the pose, the other supplies the stiffness.
 * When the demon dies, DemonDamageProcessor destroys this component, and every target then stays
 * at its last written value.
 */
using UnityEngine;

public class DemonJointAngleCopy : MonoBehaviour
{
    /// <summary>
    /// Reference bones whose local rotations are only read; each one pairs by name with a joint
    /// field below.
    /// </summary>
    public Transform tibiaLRef;
    public Transform fibulaLRef;
    public Transform footLRef;
    public Transform footL2Ref;
    public Transform tibiaRRef;
    public Transform fibulaRRef;
    public Transform footRRef;
    public Transform footR2Ref;
    public Transform upperArmLRef;
    public Transform lowerArmLRef;
    public Transform handLRef;
    public Transform fingersLRef;
    public Transform upperArmRRef;
    public Transform lowerArmRRef;
    public Transform handRRef;
    public Transform fingersRRef;
    public Transform neckRef;
    public Transform headRef;
    public Transform upperSpineRef;
    /// <summary>
    /// Joints whose targets are written each physics step; DemonJointStrengthControl also reads
    /// these fields to set their drives, so reassigning one here changes which body both scripts
    /// act on.
    /// </summary>
    public ConfigurableJoint tibiaL;
    public ConfigurableJoint fibulaL;
    public ConfigurableJoint footL;
    public ConfigurableJoint footL2;
    public ConfigurableJoint tibiaR;
    public ConfigurableJoint fibulaR;
    public ConfigurableJoint footR;
    public ConfigurableJoint footR2;
    public ConfigurableJoint upperArmL;
    public ConfigurableJoint lowerArmL;
    public ConfigurableJoint handL;
    public ConfigurableJoint fingersL;
    public ConfigurableJoint upperArmR;
    public ConfigurableJoint lowerArmR;
    public ConfigurableJoint handR;
    public ConfigurableJoint fingersR;
    public ConfigurableJoint neck;
    public ConfigurableJoint head;
    public ConfigurableJoint upperSpine;

    /// <summary>
    /// Runs at the physics rate, so each target is refreshed in step with the joint simulation
    /// rather than once per rendered frame. Each pair is independent of the others, so the order of
    /// the nineteen assignments has no effect on the result.
    /// </summary>
    private void FixedUpdate()
    {
        // Negating x, y and z while keeping w forms the conjugate, which for a unit quaternion is
        // the inverse rotation. Example: a reference turned +30° about X holds about (0.259, 0, 0,
        // 0.966), so the target becomes (-0.259, 0, 0, 0.966), which is -30° about X; an identity
        // reference gives an identity target. Only the joint is null-checked, and the reference is
        // read only when its joint is assigned.
        if (tibiaR != null) tibiaR.targetRotation = new Quaternion(-tibiaRRef.localRotation.x, -tibiaRRef.localRotation.y, -tibiaRRef.localRotation.z, tibiaRRef.localRotation.w);
        if (fibulaR != null) fibulaR.targetRotation = new Quaternion(-fibulaRRef.localRotation.x, -fibulaRRef.localRotation.y, -fibulaRRef.localRotation.z, fibulaRRef.localRotation.w);
        if (footR != null) footR.targetRotation = new Quaternion(-footRRef.localRotation.x, -footRRef.localRotation.y, -footRRef.localRotation.z, footRRef.localRotation.w);
        if (footR2 != null) footR2.targetRotation = new Quaternion(-footR2Ref.localRotation.x, -footR2Ref.localRotation.y, -footR2Ref.localRotation.z, footR2Ref.localRotation.w);
        if (tibiaL != null) tibiaL.targetRotation = new Quaternion(-tibiaLRef.localRotation.x, -tibiaLRef.localRotation.y, -tibiaLRef.localRotation.z, tibiaLRef.localRotation.w);
        if (fibulaL != null) fibulaL.targetRotation = new Quaternion(-fibulaLRef.localRotation.x, -fibulaLRef.localRotation.y, -fibulaLRef.localRotation.z, fibulaLRef.localRotation.w);
        if (footL != null) footL.targetRotation = new Quaternion(-footLRef.localRotation.x, -footLRef.localRotation.y, -footLRef.localRotation.z, footLRef.localRotation.w);
        if (footL2 != null) footL2.targetRotation = new Quaternion(-footL2Ref.localRotation.x, -footL2Ref.localRotation.y, -footL2Ref.localRotation.z, footL2Ref.localRotation.w);
        if (upperArmR != null) upperArmR.targetRotation = new Quaternion(-upperArmRRef.localRotation.x, -upperArmRRef.localRotation.y, -upperArmRRef.localRotation.z, upperArmRRef.localRotation.w);
        if (lowerArmR != null) lowerArmR.targetRotation = new Quaternion(-lowerArmRRef.localRotation.x, -lowerArmRRef.localRotation.y, -lowerArmRRef.localRotation.z, lowerArmRRef.localRotation.w);
        if (handR != null) handR.targetRotation = new Quaternion(-handRRef.localRotation.x, -handRRef.localRotation.y, -handRRef.localRotation.z, handRRef.localRotation.w);
        if (fingersR != null) fingersR.targetRotation = new Quaternion(-fingersRRef.localRotation.x, -fingersRRef.localRotation.y, -fingersRRef.localRotation.z, fingersRRef.localRotation.w);
        if (upperArmL != null) upperArmL.targetRotation = new Quaternion(-upperArmLRef.localRotation.x, -upperArmLRef.localRotation.y, -upperArmLRef.localRotation.z, upperArmLRef.localRotation.w);
        if (lowerArmL != null) lowerArmL.targetRotation = new Quaternion(-lowerArmLRef.localRotation.x, -lowerArmLRef.localRotation.y, -lowerArmLRef.localRotation.z, lowerArmLRef.localRotation.w);
        if (handL != null) handL.targetRotation = new Quaternion(-handLRef.localRotation.x, -handLRef.localRotation.y, -handLRef.localRotation.z, handLRef.localRotation.w);
        if (fingersL != null) fingersL.targetRotation = new Quaternion(-fingersLRef.localRotation.x, -fingersLRef.localRotation.y, -fingersLRef.localRotation.z, fingersLRef.localRotation.w);
        // Spine, neck and head use the same inverse copy as the limbs. footL2, footR2 and the
        // finger joints also receive targets here, but DemonJointStrengthControl never changes
        // their drives.
        if (upperSpine != null) upperSpine.targetRotation = new Quaternion(-upperSpineRef.localRotation.x, -upperSpineRef.localRotation.y, -upperSpineRef.localRotation.z, upperSpineRef.localRotation.w);
        if (neck != null) neck.targetRotation = new Quaternion(-neckRef.localRotation.x, -neckRef.localRotation.y, -neckRef.localRotation.z, neckRef.localRotation.w);
        if (head != null) head.targetRotation = new Quaternion(-headRef.localRotation.x, -headRef.localRotation.y, -headRef.localRotation.z, headRef.localRotation.w);
    }
}
