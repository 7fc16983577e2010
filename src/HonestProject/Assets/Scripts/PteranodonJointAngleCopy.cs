/*
 * Drives the physics joints of a pteranodon body to follow a posed reference skeleton. On every
 * physics step, each of sixteen ConfigurableJoints takes as its target rotation the inverse of the
 * local rotation of its paired reference Transform. Pairing is by field name: tibiaLRef feeds
 * tibiaL, neck2Ref feeds neck2, and so on.
 */
using UnityEngine;

public class PteranodonJointAngleCopy : MonoBehaviour
{
    /// <summary>
    /// These are the reference bones whose local pose is read on every step. All sixteen must be
    /// assigned, because FixedUpdate reads them with no null checks.
    /// </summary>
    public Transform tibiaLRef, fibulaLRef, footL1Ref;
    public Transform tibiaRRef, fibulaRRef, footR1Ref;

    public Transform rightArm1Ref, rightArm2Ref, rightArm3Ref;
    public Transform leftArm1Ref, leftArm2Ref, leftArm3Ref;
    public Transform frontSpineRef;
    public Transform neck1Ref, neck2Ref, headRef;

    /// <summary>
    /// These joints are written on every step, each matched to the Ref field with the same name.
    /// PteranodonJointStrengthControl reads these same joint fields to set their drive strength.
    /// </summary>
    public ConfigurableJoint tibiaL, fibulaL, footL1;
    public ConfigurableJoint tibiaR, fibulaR, footR1;

    public ConfigurableJoint rightArm1, rightArm2, rightArm3;
    public ConfigurableJoint leftArm1, leftArm2, leftArm3;
    public ConfigurableJoint frontSpine;
    public ConfigurableJoint neck1, neck2, head;

    /// <summary>
    /// Running in FixedUpdate keeps the targets in step with physics. Negating x, y and z gives the
    /// conjugate, which for a unit quaternion is the inverse rotation. For example, a reference
    /// turned 90 degrees about x is (0.707, 0, 0, 0.707), and it yields the target (-0.707, 0, 0,
    /// 0.707), which is 90 degrees the other way.
    /// </summary>
    private void FixedUpdate()
    {
        tibiaL.targetRotation = new Quaternion(-tibiaLRef.localRotation.x, -tibiaLRef.localRotation.y, -tibiaLRef.localRotation.z, tibiaLRef.localRotation.w);
        fibulaL.targetRotation = new Quaternion(-fibulaLRef.localRotation.x, -fibulaLRef.localRotation.y, -fibulaLRef.localRotation.z, fibulaLRef.localRotation.w);
        footL1.targetRotation = new Quaternion(-footL1Ref.localRotation.x, -footL1Ref.localRotation.y, -footL1Ref.localRotation.z, footL1Ref.localRotation.w);

        tibiaR.targetRotation = new Quaternion(-tibiaRRef.localRotation.x, -tibiaRRef.localRotation.y, -tibiaRRef.localRotation.z, tibiaRRef.localRotation.w);
        fibulaR.targetRotation = new Quaternion(-fibulaRRef.localRotation.x, -fibulaRRef.localRotation.y, -fibulaRRef.localRotation.z, fibulaRRef.localRotation.w);
        footR1.targetRotation = new Quaternion(-footR1Ref.localRotation.x, -footR1Ref.localRotation.y, -footR1Ref.localRotation.z, footR1Ref.localRotation.w);

        rightArm1.targetRotation = new Quaternion(-rightArm1Ref.localRotation.x, -rightArm1Ref.localRotation.y, -rightArm1Ref.localRotation.z, rightArm1Ref.localRotation.w);
        rightArm2.targetRotation = new Quaternion(-rightArm2Ref.localRotation.x, -rightArm2Ref.localRotation.y, -rightArm2Ref.localRotation.z, rightArm2Ref.localRotation.w);
        rightArm3.targetRotation = new Quaternion(-rightArm3Ref.localRotation.x, -rightArm3Ref.localRotation.y, -rightArm3Ref.localRotation.z, rightArm3Ref.localRotation.w);

        leftArm1.targetRotation = new Quaternion(-leftArm1Ref.localRotation.x, -leftArm1Ref.localRotation.y, -leftArm1Ref.localRotation.z, leftArm1Ref.localRotation.w);
        leftArm2.targetRotation = new Quaternion(-leftArm2Ref.localRotation.x, -leftArm2Ref.localRotation.y, -leftArm2Ref.localRotation.z, leftArm2Ref.localRotation.w);
        leftArm3.targetRotation = new Quaternion(-leftArm3Ref.localRotation.x, -leftArm3Ref.localRotation.y, -leftArm3Ref.localRotation.z, leftArm3Ref.localRotation.w);

        // Only the front spine gets a target here. The backSpine body that
        // PteranodonRigidBodyControl tracks has no joint in this class.
        frontSpine.targetRotation = new Quaternion(-frontSpineRef.localRotation.x, -frontSpineRef.localRotation.y, -frontSpineRef.localRotation.z, frontSpineRef.localRotation.w);

        neck1.targetRotation = new Quaternion(-neck1Ref.localRotation.x, -neck1Ref.localRotation.y, -neck1Ref.localRotation.z, neck1Ref.localRotation.w);
        neck2.targetRotation = new Quaternion(-neck2Ref.localRotation.x, -neck2Ref.localRotation.y, -neck2Ref.localRotation.z, neck2Ref.localRotation.w);
        head.targetRotation = new Quaternion(-headRef.localRotation.x, -headRef.localRotation.y, -headRef.localRotation.z, headRef.localRotation.w);
    }
}
