/*
 * Makes a physical ragdoll follow an animated skeleton: on every physics step, each of 25
 * ConfigurableJoints gets a target rotation built from the local Euler angles of its paired
 * reference Transform. Pairs are matched by name, tail1 with tail1Ref and so on. The damage
 * processor destroys this component at death, after which it no longer refreshes the targets.
 */
using UnityEngine;

public class WyvernJointAngleCopy : MonoBehaviour {

  /// <summary>
  /// Animated reference bones read each step; their order mirrors the joint list below, and every
  /// one must be assigned since FixedUpdate reads each field.
  /// </summary>
  public Transform tail1Ref, tail2Ref, tail3Ref, tail4Ref, tail5Ref, tibiaLRef, fibulaLRef, footL1Ref, footL2Ref, tibiaRRef, fibulaRRef, footR1Ref, footR2Ref, rightArm1Ref, rightArm2Ref, rightArm3Ref, leftArm1Ref, leftArm2Ref, leftArm3Ref, frontSpineRef, neck1Ref, neck2Ref, neck3Ref, headRef, jawRef;
  /// <summary>
  /// Joints whose targetRotation is driven; there is no backSpine entry, so frontSpine is the only
  /// spine segment given a target here.
  /// </summary>
  public ConfigurableJoint tail1, tail2, tail3, tail4, tail5, tibiaL, fibulaL, footL1, footL2, tibiaR, fibulaR, footR1, footR2, rightArm1, rightArm2, rightArm3, leftArm1, leftArm2, leftArm3, frontSpine, neck1, neck2, neck3, head, jaw;

  /// <summary>
  /// FixedUpdate runs at the physics rate, so targets are refreshed in step with the joint solver
  /// rather than once per rendered frame.
  /// </summary>
  void FixedUpdate () {
    // Each axis angle is negated before the quaternion is built; for example a reference at local
    // (30, 0, 0) gives Quaternion.Euler(-30, 0, 0). localEulerAngles come back in the 0 to 360
    // range, so 350 becomes -350, which is the same angle as 10.
    tail1.targetRotation = Quaternion.Euler(-tail1Ref.localEulerAngles.x, -tail1Ref.localEulerAngles.y, -tail1Ref.localEulerAngles.z);
    tail2.targetRotation = Quaternion.Euler(-tail2Ref.localEulerAngles.x, -tail2Ref.localEulerAngles.y, -tail2Ref.localEulerAngles.z);
    tail3.targetRotation = Quaternion.Euler(-tail3Ref.localEulerAngles.x, -tail3Ref.localEulerAngles.y, -tail3Ref.localEulerAngles.z);
    tail4.targetRotation = Quaternion.Euler(-tail4Ref.localEulerAngles.x, -tail4Ref.localEulerAngles.y, -tail4Ref.localEulerAngles.z);
    tail5.targetRotation = Quaternion.Euler(-tail5Ref.localEulerAngles.x, -tail5Ref.localEulerAngles.y, -tail5Ref.localEulerAngles.z);
    tibiaL.targetRotation = Quaternion.Euler(-tibiaLRef.localEulerAngles.x, -tibiaLRef.localEulerAngles.y, -tibiaLRef.localEulerAngles.z);
    fibulaL.targetRotation = Quaternion.Euler(-fibulaLRef.localEulerAngles.x, -fibulaLRef.localEulerAngles.y, -fibulaLRef.localEulerAngles.z);
    footL1.targetRotation = Quaternion.Euler(-footL1Ref.localEulerAngles.x, -footL1Ref.localEulerAngles.y, -footL1Ref.localEulerAngles.z);
    footL2.targetRotation = Quaternion.Euler(-footL2Ref.localEulerAngles.x, -footL2Ref.localEulerAngles.y, -footL2Ref.localEulerAngles.z);
    tibiaR.targetRotation = Quaternion.Euler(-tibiaRRef.localEulerAngles.x, -tibiaRRef.localEulerAngles.y, -tibiaRRef.localEulerAngles.z);
    fibulaR.targetRotation = Quaternion.Euler(-fibulaRRef.localEulerAngles.x, -fibulaRRef.localEulerAngles.y, -fibulaRRef.localEulerAngles.z);
    footR1.targetRotation = Quaternion.Euler(-footR1Ref.localEulerAngles.x, -footR1Ref.localEulerAngles.y, -footR1Ref.localEulerAngles.z);
    footR2.targetRotation = Quaternion.Euler(-footR2Ref.localEulerAngles.x, -footR2Ref.localEulerAngles.y, -footR2Ref.localEulerAngles.z);
    rightArm1.targetRotation = Quaternion.Euler(-rightArm1Ref.localEulerAngles.x, -rightArm1Ref.localEulerAngles.y, -rightArm1Ref.localEulerAngles.z);
    rightArm2.targetRotation = Quaternion.Euler(-rightArm2Ref.localEulerAngles.x, -rightArm2Ref.localEulerAngles.y, -rightArm2Ref.localEulerAngles.z);
    rightArm3.targetRotation = Quaternion.Euler(-rightArm3Ref.localEulerAngles.x, -rightArm3Ref.localEulerAngles.y, -rightArm3Ref.localEulerAngles.z);
    leftArm1.targetRotation = Quaternion.Euler(-leftArm1Ref.localEulerAngles.x, -leftArm1Ref.localEulerAngles.y, -leftArm1Ref.localEulerAngles.z);
    leftArm2.targetRotation = Quaternion.Euler(-leftArm2Ref.localEulerAngles.x, -leftArm2Ref.localEulerAngles.y, -leftArm2Ref.localEulerAngles.z);
    leftArm3.targetRotation = Quaternion.Euler(-leftArm3Ref.localEulerAngles.x, -leftArm3Ref.localEulerAngles.y, -leftArm3Ref.localEulerAngles.z);
    // Adding a segment means a new Ref field, a new joint field and a line here following the same
    // negated-angle pattern.
    frontSpine.targetRotation = Quaternion.Euler(-frontSpineRef.localEulerAngles.x, -frontSpineRef.localEulerAngles.y, -frontSpineRef.localEulerAngles.z);
    neck1.targetRotation = Quaternion.Euler(-neck1Ref.localEulerAngles.x, -neck1Ref.localEulerAngles.y, -neck1Ref.localEulerAngles.z);
    neck2.targetRotation = Quaternion.Euler(-neck2Ref.localEulerAngles.x, -neck2Ref.localEulerAngles.y, -neck2Ref.localEulerAngles.z);
    neck3.targetRotation = Quaternion.Euler(-neck3Ref.localEulerAngles.x, -neck3Ref.localEulerAngles.y, -neck3Ref.localEulerAngles.z);
    head.targetRotation = Quaternion.Euler(-headRef.localEulerAngles.x, -headRef.localEulerAngles.y, -headRef.localEulerAngles.z);
    jaw.targetRotation = Quaternion.Euler(-jawRef.localEulerAngles.x, -jawRef.localEulerAngles.y, -jawRef.localEulerAngles.z);
  }
}
