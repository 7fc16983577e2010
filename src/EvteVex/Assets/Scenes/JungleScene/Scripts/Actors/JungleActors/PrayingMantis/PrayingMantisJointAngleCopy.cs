/*
 * Drives the mantis's physical joints from an animated reference skeleton. On every physics step
 * the local rotation of each reference transform is converted and written as the target rotation
 * of its matching configurable joint. Twenty joints are driven this way. The ass and both antennae
 * have no reference and are not driven here, though the strength control still sets their drives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PrayingMantisJointAngleCopy : MonoBehaviour
{
    // Physics Side
    public ConfigurableJoint ass;
    public ConfigurableJoint upperSpine;
    public ConfigurableJoint neck;
    public ConfigurableJoint antennaL;
    public ConfigurableJoint antennaR;
    public ConfigurableJoint leg1A;
    public ConfigurableJoint leg1B;
    public ConfigurableJoint leg1C;
    public ConfigurableJoint leg2A;
    public ConfigurableJoint leg2B;
    public ConfigurableJoint leg2C;
    public ConfigurableJoint leg3A;
    public ConfigurableJoint leg3B;
    public ConfigurableJoint leg3C;
    public ConfigurableJoint leg4A;
    public ConfigurableJoint leg4B;
    public ConfigurableJoint leg4C;
    public ConfigurableJoint leftArm1;
    public ConfigurableJoint leftArm2;
    public ConfigurableJoint leftArm3;
    public ConfigurableJoint rightArm1;
    public ConfigurableJoint rightArm2;
    public ConfigurableJoint rightArm3;

    // Reference Side
    public Transform upperSpineRef;
    public Transform neckRef;
    public Transform leg1ARef;
    public Transform leg1BRef;
    public Transform leg1CRef;
    public Transform leg2ARef;
    public Transform leg2BRef;
    public Transform leg2CRef;
    public Transform leg3ARef;
    public Transform leg3BRef;
    public Transform leg3CRef;
    public Transform leg4ARef;
    public Transform leg4BRef;
    public Transform leg4CRef;
    public Transform leftArm1Ref;
    public Transform leftArm2Ref;
    public Transform leftArm3Ref;
    public Transform rightArm1Ref;
    public Transform rightArm2Ref;
    public Transform rightArm3Ref;

    /// <summary>
    /// Runs in FixedUpdate so each physics step sees the latest animated pose; how closely a joint
    /// follows depends on the drive strength set by the strength control.
    /// </summary>
    private void FixedUpdate()
    {
        // Copy Joint target rotation.
        upperSpine.targetRotation = getRotation(upperSpineRef);
        neck.targetRotation = getRotation(neckRef);
        leg1A.targetRotation = getRotation(leg1ARef);
        leg1B.targetRotation = getRotation(leg1BRef);
        leg1C.targetRotation = getRotation(leg1CRef);
        leg2A.targetRotation = getRotation(leg2ARef);
        leg2B.targetRotation = getRotation(leg2BRef);
        leg2C.targetRotation = getRotation(leg2CRef);
        leg3A.targetRotation = getRotation(leg3ARef);
        leg3B.targetRotation = getRotation(leg3BRef);
        leg3C.targetRotation = getRotation(leg3CRef);
        leg4A.targetRotation = getRotation(leg4ARef);
        leg4B.targetRotation = getRotation(leg4BRef);
        leg4C.targetRotation = getRotation(leg4CRef);
        leftArm1.targetRotation = getRotation(leftArm1Ref);
        leftArm2.targetRotation = getRotation(leftArm2Ref);
        leftArm3.targetRotation = getRotation(leftArm3Ref);
        rightArm1.targetRotation = getRotation(rightArm1Ref);
        rightArm2.targetRotation = getRotation(rightArm2Ref);
        rightArm3.targetRotation = getRotation(rightArm3Ref);
    }

    /// <summary>
    /// Returns (x, y, z, -w), the negated conjugate, which is the same rotation as the inverse of
    /// the local rotation. For example, 90 degrees about Y, (0, 0.707, 0, 0.707), becomes (0,
    /// 0.707, 0, -0.707), which is -90 degrees about Y.
    /// </summary>
    private Quaternion getRotation(Transform reference) {
        return new Quaternion(reference.localRotation.x, reference.localRotation.y, reference.localRotation.z, -reference.localRotation.w);
    }
}
