/*
 * Drives a physics-jointed hydra body toward the pose of a matching set of reference transforms.
 * Every physics step, FixedUpdate reads each reference Transform's local Euler angles, negates all
 * three, and writes the result as the target rotation of the paired ConfigurableJoint. Each pair
 * is handled on its own, so the order of the blocks has no effect. The joints move toward these
 * targets only as hard as their angular drives allow. HydraJointStrengthControl reads the joint
 * fields here and changes those drives, so the two components share the same joint objects: this
 * one sets the pose and the other sets the stiffness.
 */
using UnityEngine;

/// <summary>
/// Holds two parallel sets of fields matched by name: a field ending in Ref and the joint field
/// with the same name minus that suffix form one pair.
/// </summary>
public class HydraJointAngleCopy : MonoBehaviour
{
    /// <summary>
    /// Reference transforms whose local rotations are read each physics step. Each one is read only
    /// when its paired joint below is assigned. The guard tests the joint alone, so the Ref must
    /// also be assigned whenever its joint is.
    /// </summary>
    public Transform backTibiaLRef, backFibulaLRef, backFootL1Ref, backFootL2Ref,
    backTibiaRRef, backFibulaRRef, backFootR1Ref, backFootR2Ref,
    frontTibiaLRef, frontFibulaLRef, frontFootLRef,
    frontTibiaRRef, frontFibulaRRef, frontFootRRef,
    leftNeck1Ref, leftNeck2Ref, leftNeck3Ref, leftHeadRef, leftJawRef,
    centerNeck1Ref, centerNeck2Ref, centerNeck3Ref, centerHeadRef, centerJawRef,
    rightNeck1Ref, rightNeck2Ref, rightNeck3Ref, rightHeadRef, rightJawRef;

    /// <summary>
    /// Joints whose targetRotation is written; an unassigned one is skipped. frontSpine has no Ref
    /// partner and gets no target here. The jaw joints are driven here but get no drive settings
    /// from HydraJointStrengthControl.
    /// </summary>
    public ConfigurableJoint frontSpine,
    backTibiaL, backFibulaL, backFootL1, backFootL2,
    backTibiaR, backFibulaR, backFootR1, backFootR2,
    frontTibiaL, frontFibulaL, frontFootL,
    frontTibiaR, frontFibulaR, frontFootR,
    leftNeck1, leftNeck2, leftNeck3, leftHead, leftJaw,
    centerNeck1, centerNeck2, centerNeck3, centerHead, centerJaw,
    rightNeck1, rightNeck2, rightNeck3, rightHead, rightJaw;
    
    /// <summary>
    /// Runs at the physics rate, so each joint target is refreshed once per simulation step rather
    /// than once per rendered frame. Each block does the same copy for a different pair, so a new
    /// pair needs its Ref field, its joint field and a block here.
    /// </summary>
    void FixedUpdate()
    {
        // A null joint skips the whole pair, which lets a rig leave some joints unassigned without
        // this block touching them.
        if (backTibiaL != null)
        {
            // localEulerAngles returns each angle in [0, 360), so the negated values fall in
            // (-360, 0]. For example, a reference at (30, 0, 350) gives Euler(-30, 0, -350), which
            // is the same rotation as (-30, 0, 10). For a rotation about a single axis, this is
            // the inverse of the reference rotation.
            backTibiaL.targetRotation = Quaternion.Euler(
                -backTibiaLRef.localEulerAngles.x,
                -backTibiaLRef.localEulerAngles.y,
                -backTibiaLRef.localEulerAngles.z
            );
        }
        if (backFibulaL != null)
        {
            backFibulaL.targetRotation = Quaternion.Euler(
                -backFibulaLRef.localEulerAngles.x,
                -backFibulaLRef.localEulerAngles.y,
                -backFibulaLRef.localEulerAngles.z
            );
        }
        if (backFootL1 != null)
        {
            backFootL1.targetRotation = Quaternion.Euler(
                -backFootL1Ref.localEulerAngles.x,
                -backFootL1Ref.localEulerAngles.y,
                -backFootL1Ref.localEulerAngles.z
            );
        }
        if (backFootL2 != null)
        {
            backFootL2.targetRotation = Quaternion.Euler(
                -backFootL2Ref.localEulerAngles.x,
                -backFootL2Ref.localEulerAngles.y,
                -backFootL2Ref.localEulerAngles.z
            );
        }
        if (backTibiaR != null)
        {
            backTibiaR.targetRotation = Quaternion.Euler(
                -backTibiaRRef.localEulerAngles.x,
                -backTibiaRRef.localEulerAngles.y,
                -backTibiaRRef.localEulerAngles.z
            );
        }
        if (backFibulaR != null)
        {
            backFibulaR.targetRotation = Quaternion.Euler(
                -backFibulaRRef.localEulerAngles.x,
                -backFibulaRRef.localEulerAngles.y,
                -backFibulaRRef.localEulerAngles.z
            );
        }
        if (backFootR1 != null)
        {
            backFootR1.targetRotation = Quaternion.Euler(
                -backFootR1Ref.localEulerAngles.x,
                -backFootR1Ref.localEulerAngles.y,
                -backFootR1Ref.localEulerAngles.z
            );
        }
        if (backFootR2 != null)
        {
            backFootR2.targetRotation = Quaternion.Euler(
                -backFootR2Ref.localEulerAngles.x,
                -backFootR2Ref.localEulerAngles.y,
                -backFootR2Ref.localEulerAngles.z
            );
        }
        // The front legs have one foot joint per side where the back legs have two, so there are
        // three front pairs per side against four at the back.
        if (frontTibiaL != null)
        {
            frontTibiaL.targetRotation = Quaternion.Euler(
                -frontTibiaLRef.localEulerAngles.x,
                -frontTibiaLRef.localEulerAngles.y,
                -frontTibiaLRef.localEulerAngles.z
            );
        }
        if (frontFibulaL != null)
        {
            frontFibulaL.targetRotation = Quaternion.Euler(
                -frontFibulaLRef.localEulerAngles.x,
                -frontFibulaLRef.localEulerAngles.y,
                -frontFibulaLRef.localEulerAngles.z
            );
        }
        if (frontFootL != null)
        {
            frontFootL.targetRotation = Quaternion.Euler(
                -frontFootLRef.localEulerAngles.x,
                -frontFootLRef.localEulerAngles.y,
                -frontFootLRef.localEulerAngles.z
            );
        }
        if (frontTibiaR != null)
        {
            frontTibiaR.targetRotation = Quaternion.Euler(
                -frontTibiaRRef.localEulerAngles.x,
                -frontTibiaRRef.localEulerAngles.y,
                -frontTibiaRRef.localEulerAngles.z
            );
        }
        if (frontFibulaR != null)
        {
            frontFibulaR.targetRotation = Quaternion.Euler(
                -frontFibulaRRef.localEulerAngles.x,
                -frontFibulaRRef.localEulerAngles.y,
                -frontFibulaRRef.localEulerAngles.z
            );
        }
        if (frontFootR != null)
        {
            frontFootR.targetRotation = Quaternion.Euler(
                -frontFootRRef.localEulerAngles.x,
                -frontFootRRef.localEulerAngles.y,
                -frontFootRRef.localEulerAngles.z
            );
        }
        // The three necks follow the same pattern in the order Neck1, Neck2, Neck3, Head, then
        // Jaw. Left, center and right are copied independently of one another.
        if (leftNeck1 != null)
        {
            leftNeck1.targetRotation = Quaternion.Euler(
                -leftNeck1Ref.localEulerAngles.x,
                -leftNeck1Ref.localEulerAngles.y,
                -leftNeck1Ref.localEulerAngles.z
            );
        }
        if (leftNeck2 != null)
        {
            leftNeck2.targetRotation = Quaternion.Euler(
                -leftNeck2Ref.localEulerAngles.x,
                -leftNeck2Ref.localEulerAngles.y,
                -leftNeck2Ref.localEulerAngles.z
            );
        }
        if (leftNeck3 != null)
        {
            leftNeck3.targetRotation = Quaternion.Euler(
                -leftNeck3Ref.localEulerAngles.x,
                -leftNeck3Ref.localEulerAngles.y,
                -leftNeck3Ref.localEulerAngles.z
            );
        }
        if (leftHead != null)
        {
            leftHead.targetRotation = Quaternion.Euler(
                -leftHeadRef.localEulerAngles.x,
                -leftHeadRef.localEulerAngles.y,
                -leftHeadRef.localEulerAngles.z
            );
        }
        // The jaw target is written like every other joint's. Its stiffness is whatever drive the
        // joint already has, because the strength controller never sets jaw drives.
        if (leftJaw != null)
        {
            leftJaw.targetRotation = Quaternion.Euler(
                -leftJawRef.localEulerAngles.x,
                -leftJawRef.localEulerAngles.y,
                -leftJawRef.localEulerAngles.z
            );
        }
        if (centerNeck1 != null)
        {
            centerNeck1.targetRotation = Quaternion.Euler(
                -centerNeck1Ref.localEulerAngles.x,
                -centerNeck1Ref.localEulerAngles.y,
                -centerNeck1Ref.localEulerAngles.z
            );
        }
        if (centerNeck2 != null)
        {
            centerNeck2.targetRotation = Quaternion.Euler(
                -centerNeck2Ref.localEulerAngles.x,
                -centerNeck2Ref.localEulerAngles.y,
                -centerNeck2Ref.localEulerAngles.z
            );
        }
        if (centerNeck3 != null)
        {
            centerNeck3.targetRotation = Quaternion.Euler(
                -centerNeck3Ref.localEulerAngles.x,
                -centerNeck3Ref.localEulerAngles.y,
                -centerNeck3Ref.localEulerAngles.z
            );
        }
        if (centerHead != null)
        {
            centerHead.targetRotation = Quaternion.Euler(
                -centerHeadRef.localEulerAngles.x,
                -centerHeadRef.localEulerAngles.y,
                -centerHeadRef.localEulerAngles.z
            );
        }
        if (centerJaw != null)
        {
            centerJaw.targetRotation = Quaternion.Euler(
                -centerJawRef.localEulerAngles.x,
                -centerJawRef.localEulerAngles.y,
                -centerJawRef.localEulerAngles.z
            );
        }
        if (rightNeck1 != null)
        {
            rightNeck1.targetRotation = Quaternion.Euler(
                -rightNeck1Ref.localEulerAngles.x,
                -rightNeck1Ref.localEulerAngles.y,
                -rightNeck1Ref.localEulerAngles.z
            );
        }
        if (rightNeck2 != null)
        {
            rightNeck2.targetRotation = Quaternion.Euler(
                -rightNeck2Ref.localEulerAngles.x,
                -rightNeck2Ref.localEulerAngles.y,
                -rightNeck2Ref.localEulerAngles.z
            );
        }
        if (rightNeck3 != null)
        {
            rightNeck3.targetRotation = Quaternion.Euler(
                -rightNeck3Ref.localEulerAngles.x,
                -rightNeck3Ref.localEulerAngles.y,
                -rightNeck3Ref.localEulerAngles.z
            );
        }
        if (rightHead != null)
        {
            rightHead.targetRotation = Quaternion.Euler(
                -rightHeadRef.localEulerAngles.x,
                -rightHeadRef.localEulerAngles.y,
                -rightHeadRef.localEulerAngles.z
            );
        }
        // This is the last pair, so after it every target for the step is set. Nothing here reads
        // back the joints' actual rotations.
        if (rightJaw != null)
        {
            rightJaw.targetRotation = Quaternion.Euler(
                -rightJawRef.localEulerAngles.x,
                -rightJawRef.localEulerAngles.y,
                -rightJawRef.localEulerAngles.z
            );
        }
    }
}
