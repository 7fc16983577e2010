/*
 * Drives a physics ragdoll to mirror a reference skeleton: on every physics step each of up to
 * nineteen ConfigurableJoints gets, as its targetRotation, the inverse of the local rotation of
 * its paired reference Transform. The pairing is purely by field, tail1 with tail1Ref and so on,
 * and the class keeps no other state. Unassigned joints are skipped, so a partial rig still runs.
 * RaptorsJointStrengthControl reads the same joint fields to set how hard each joint pursues that
 * target.
 */
using UnityEngine;

public class RaptorsJointAngleCopy : MonoBehaviour
{
    /// <summary>
    /// Reference bones whose localRotation is read every physics step; only localRotation is used,
    /// so each reference's parent decides the frame its angle is measured in.
    /// </summary>
    public Transform tail1Ref;
    public Transform tail2Ref;
    public Transform tail3Ref;
    public Transform tibiaLRef;
    public Transform fibulaLRef;
    public Transform footLRef;
    public Transform tibiaRRef;
    public Transform fibulaRRef;
    public Transform footRRef;
    public Transform frontSpineRef;
    public Transform armL1Ref;
    public Transform armL2Ref;
    public Transform armL3Ref;
    public Transform armR1Ref;
    public Transform armR2Ref;
    public Transform armR3Ref;
    public Transform neckRef;
    public Transform headRef;
    public Transform jawRef;

    /// <summary>
    /// Joints being driven; any may be left null to exclude that bone from copying, but a non-null
    /// joint needs its matching reference set, since the reference is read without a check.
    /// </summary>
    public ConfigurableJoint tail1;
    public ConfigurableJoint tail2;
    public ConfigurableJoint tail3;
    public ConfigurableJoint tibiaL;
    public ConfigurableJoint fibulaL;
    public ConfigurableJoint footL;
    public ConfigurableJoint tibiaR;
    public ConfigurableJoint fibulaR;
    public ConfigurableJoint footR;
    public ConfigurableJoint frontSpine;
    public ConfigurableJoint armL1;
    public ConfigurableJoint armL2;
    public ConfigurableJoint armL3;
    public ConfigurableJoint armR1;
    public ConfigurableJoint armR2;
    public ConfigurableJoint armR3;
    public ConfigurableJoint neck;
    public ConfigurableJoint head;
    public ConfigurableJoint jaw;

    /// <summary>
    /// Runs at the physics rate rather than per frame, so each target is refreshed on the same
    /// steps the joint solver runs; the nineteen blocks are independent, so their order does not
    /// matter.
    /// </summary>
    void FixedUpdate()
    {
        // Only the joint is null-checked; the reference is dereferenced unconditionally inside.
        if (tail1 != null)
        {
            // Negating x, y and z while keeping w forms the conjugate, which for a unit quaternion
            // is its inverse: a reference turned 90 degrees about Y, (0, 0.7071, 0, 0.7071),
            // becomes (0, -0.7071, 0, 0.7071), a -90 degree turn.
            tail1.targetRotation = new Quaternion(
                -tail1Ref.localRotation.x, -tail1Ref.localRotation.y, -tail1Ref.localRotation.z,
                tail1Ref.localRotation.w);
        }
        if (tail2 != null)
        {
            tail2.targetRotation = new Quaternion(
                -tail2Ref.localRotation.x, -tail2Ref.localRotation.y, -tail2Ref.localRotation.z,
                tail2Ref.localRotation.w);
        }
        if (tail3 != null)
        {
            tail3.targetRotation = new Quaternion(
                -tail3Ref.localRotation.x, -tail3Ref.localRotation.y, -tail3Ref.localRotation.z,
                tail3Ref.localRotation.w);
        }
        // Each leg segment copies its own reference independently, so an unassigned tibia does not
        // stop its fibula or foot from being driven.
        if (tibiaL != null)
        {
            tibiaL.targetRotation = new Quaternion(
                -tibiaLRef.localRotation.x, -tibiaLRef.localRotation.y, -tibiaLRef.localRotation.z,
                tibiaLRef.localRotation.w);
        }
        if (fibulaL != null)
        {
            fibulaL.targetRotation = new Quaternion(
                -fibulaLRef.localRotation.x, -fibulaLRef.localRotation.y, -fibulaLRef.localRotation.z,
                fibulaLRef.localRotation.w);
        }
        if (footL != null)
        {
            footL.targetRotation = new Quaternion(
                -footLRef.localRotation.x, -footLRef.localRotation.y, -footLRef.localRotation.z,
                footLRef.localRotation.w);
        }
        if (tibiaR != null)
        {
            tibiaR.targetRotation = new Quaternion(
                -tibiaRRef.localRotation.x, -tibiaRRef.localRotation.y, -tibiaRRef.localRotation.z,
                tibiaRRef.localRotation.w);
        }
        if (fibulaR != null)
        {
            fibulaR.targetRotation = new Quaternion(
                -fibulaRRef.localRotation.x, -fibulaRRef.localRotation.y, -fibulaRRef.localRotation.z,
                fibulaRRef.localRotation.w);
        }
        if (footR != null)
        {
            footR.targetRotation = new Quaternion(
                -footRRef.localRotation.x, -footRRef.localRotation.y, -footRRef.localRotation.z,
                footRRef.localRotation.w);
        }
        if (frontSpine != null)
        {
            frontSpine.targetRotation = new Quaternion(
                -frontSpineRef.localRotation.x, -frontSpineRef.localRotation.y, -frontSpineRef.localRotation.z,
                frontSpineRef.localRotation.w);
        }
        if (armL1 != null)
        {
            armL1.targetRotation = new Quaternion(
                -armL1Ref.localRotation.x, -armL1Ref.localRotation.y, -armL1Ref.localRotation.z,
                armL1Ref.localRotation.w);
        }
        if (armL2 != null)
        {
            armL2.targetRotation = new Quaternion(
                -armL2Ref.localRotation.x, -armL2Ref.localRotation.y, -armL2Ref.localRotation.z,
                armL2Ref.localRotation.w);
        }
        if (armL3 != null)
        {
            armL3.targetRotation = new Quaternion(
                -armL3Ref.localRotation.x, -armL3Ref.localRotation.y, -armL3Ref.localRotation.z,
                armL3Ref.localRotation.w);
        }
        if (armR1 != null)
        {
            armR1.targetRotation = new Quaternion(
                -armR1Ref.localRotation.x, -armR1Ref.localRotation.y, -armR1Ref.localRotation.z,
                armR1Ref.localRotation.w);
        }
        if (armR2 != null)
        {
            armR2.targetRotation = new Quaternion(
                -armR2Ref.localRotation.x, -armR2Ref.localRotation.y, -armR2Ref.localRotation.z,
                armR2Ref.localRotation.w);
        }
        if (armR3 != null)
        {
            armR3.targetRotation = new Quaternion(
                -armR3Ref.localRotation.x, -armR3Ref.localRotation.y, -armR3Ref.localRotation.z,
                armR3Ref.localRotation.w);
        }
        if (neck != null)
        {
            neck.targetRotation = new Quaternion(
                -neckRef.localRotation.x, -neckRef.localRotation.y, -neckRef.localRotation.z,
                neckRef.localRotation.w);
        }
        if (head != null)
        {
            head.targetRotation = new Quaternion(
                -headRef.localRotation.x, -headRef.localRotation.y, -headRef.localRotation.z,
                headRef.localRotation.w);
        }
        // The jaw is copied here too, but RaptorsJointStrengthControl never sets its drive, so how
        // strongly it follows depends only on the drive already on the joint.
        if (jaw != null)
        {
            jaw.targetRotation = new Quaternion(
                -jawRef.localRotation.x, -jawRef.localRotation.y, -jawRef.localRotation.z,
                jawRef.localRotation.w);
        }
    }
}
