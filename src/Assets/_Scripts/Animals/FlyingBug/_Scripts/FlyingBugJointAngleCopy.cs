/*
 * Drives seventeen ConfigurableJoints so the physical body follows an animated reference skeleton.
 * On each physics step, every joint's targetRotation is set from the local rotation of the
 * reference Transform whose name it shares plus Ref, for example wing1ALRef for wing1AL. The
 * damage processor destroys this component on death, and after that the joint targets keep their
 * last values.
 */
using UnityEngine;

/// <summary>
/// frontSpine has a rigidbody in FlyingBugRigidBodyControl but no joint here, so this component
/// never drives it. FlyingBugJointStrengthControl reads the joint fields below to set their drives.
/// </summary>
public class FlyingBugJointAngleCopy : MonoBehaviour {

    public Transform wing1ALRef;
    public Transform wing1BLRef;
    public Transform wing2ALRef;
    public Transform wing2BLRef;
    public Transform wing3ALRef;
    public Transform wing3BLRef;
    public Transform wing1ARRef;
    public Transform wing1BRRef;
    public Transform wing2ARRef;
    public Transform wing2BRRef;
    public Transform wing3ARRef;
    public Transform wing3BRRef;
    public Transform back01SpineRef;
    public Transform backSpineRef;
    public Transform fistSpineRef;
    public Transform neck1Ref;
    public Transform headRef;

    public ConfigurableJoint wing1AL;
    public ConfigurableJoint wing1BL;
    public ConfigurableJoint wing2AL;
    public ConfigurableJoint wing2BL;
    public ConfigurableJoint wing3AL;
    public ConfigurableJoint wing3BL;
    public ConfigurableJoint wing1AR;
    public ConfigurableJoint wing1BR;
    public ConfigurableJoint wing2AR;
    public ConfigurableJoint wing2BR;
    public ConfigurableJoint wing3AR;
    public ConfigurableJoint wing3BR;
    public ConfigurableJoint back01Spine;
    public ConfigurableJoint backSpine;
    public ConfigurableJoint fistSpine;
    public ConfigurableJoint neck1;
    public ConfigurableJoint head;

    /// <summary>
    /// Running in FixedUpdate keeps the targets in step with the physics solver rather than the
    /// render frame. Negating x, y and z of a unit quaternion gives its inverse, so each target is
    /// the reference rotation reversed: a reference turned 30° about local X, (0.259, 0, 0, 0.966),
    /// gives (-0.259, 0, 0, 0.966), a turn of −30°. Nothing is null-checked, so every reference and
    /// joint must stay assigned while this runs.
    /// </summary>
    void FixedUpdate() {
        wing1AL.targetRotation = new Quaternion(-wing1ALRef.localRotation.x, -wing1ALRef.localRotation.y, -wing1ALRef.localRotation.z, wing1ALRef.localRotation.w);
        wing1BL.targetRotation = new Quaternion(-wing1BLRef.localRotation.x, -wing1BLRef.localRotation.y, -wing1BLRef.localRotation.z, wing1BLRef.localRotation.w);
        wing2AL.targetRotation = new Quaternion(-wing2ALRef.localRotation.x, -wing2ALRef.localRotation.y, -wing2ALRef.localRotation.z, wing2ALRef.localRotation.w);
        wing2BL.targetRotation = new Quaternion(-wing2BLRef.localRotation.x, -wing2BLRef.localRotation.y, -wing2BLRef.localRotation.z, wing2BLRef.localRotation.w);
        wing3AL.targetRotation = new Quaternion(-wing3ALRef.localRotation.x, -wing3ALRef.localRotation.y, -wing3ALRef.localRotation.z, wing3ALRef.localRotation.w);
        wing3BL.targetRotation = new Quaternion(-wing3BLRef.localRotation.x, -wing3BLRef.localRotation.y, -wing3BLRef.localRotation.z, wing3BLRef.localRotation.w);
        wing1AR.targetRotation = new Quaternion(-wing1ARRef.localRotation.x, -wing1ARRef.localRotation.y, -wing1ARRef.localRotation.z, wing1ARRef.localRotation.w);
        wing1BR.targetRotation = new Quaternion(-wing1BRRef.localRotation.x, -wing1BRRef.localRotation.y, -wing1BRRef.localRotation.z, wing1BRRef.localRotation.w);
        wing2AR.targetRotation = new Quaternion(-wing2ARRef.localRotation.x, -wing2ARRef.localRotation.y, -wing2ARRef.localRotation.z, wing2ARRef.localRotation.w);
        wing2BR.targetRotation = new Quaternion(-wing2BRRef.localRotation.x, -wing2BRRef.localRotation.y, -wing2BRRef.localRotation.z, wing2BRRef.localRotation.w);
        wing3AR.targetRotation = new Quaternion(-wing3ARRef.localRotation.x, -wing3ARRef.localRotation.y, -wing3ARRef.localRotation.z, wing3ARRef.localRotation.w);
        wing3BR.targetRotation = new Quaternion(-wing3BRRef.localRotation.x, -wing3BRRef.localRotation.y, -wing3BRRef.localRotation.z, wing3BRRef.localRotation.w);
        back01Spine.targetRotation = new Quaternion(-back01SpineRef.localRotation.x, -back01SpineRef.localRotation.y, -back01SpineRef.localRotation.z, back01SpineRef.localRotation.w);
        backSpine.targetRotation = new Quaternion(-backSpineRef.localRotation.x, -backSpineRef.localRotation.y, -backSpineRef.localRotation.z, backSpineRef.localRotation.w);
        fistSpine.targetRotation = new Quaternion(-fistSpineRef.localRotation.x, -fistSpineRef.localRotation.y, -fistSpineRef.localRotation.z, fistSpineRef.localRotation.w);
        neck1.targetRotation = new Quaternion(-neck1Ref.localRotation.x, -neck1Ref.localRotation.y, -neck1Ref.localRotation.z, neck1Ref.localRotation.w);
        head.targetRotation = new Quaternion(-headRef.localRotation.x, -headRef.localRotation.y, -headRef.localRotation.z, headRef.localRotation.w);
    }
}
