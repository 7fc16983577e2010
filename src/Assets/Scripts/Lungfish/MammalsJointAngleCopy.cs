/*
 * Each physics step, this drives every assigned ConfigurableJoint toward the pose of its paired
 * reference Transform, so the physical body follows an animated skeleton. The sixteen joint fields
 * pair one-to-one by name with the sixteen reference fields. FixedUpdate reads each reference's
 * local Euler angles, negates them and writes the result as that joint's targetRotation. An
 * unassigned joint is skipped, and its reference is then never read.
 */
using UnityEngine;

// Core script to rotate a set of joints to the target joints
public class MammalsJointAngleCopy : MonoBehaviour
{
    // References to bones
    public Transform backTibiaLRef;
    /// <summary>
    /// A reference is read only when its matching joint below is assigned, so every assigned joint
    /// needs its reference assigned as well.
    /// </summary>
    public Transform backFibulaLRef;
    public Transform backFootLRef;
    public Transform backTibiaRRef;
    public Transform backFibulaRRef;
    public Transform backFootRRef;
    public Transform frontTibiaLRef;
    public Transform frontFibulaLRef;
    public Transform frontFootLRef;
    public Transform frontTibiaRRef;
    public Transform frontFibulaRRef;
    public Transform frontFootRRef;
    public Transform neckRef;  // Neck reference
    public Transform headRef;  // Head reference
    public Transform jawRef;
    public Transform frontSpineRef;

    // References to Configurable Joints
    public ConfigurableJoint backTibiaL;
    /// <summary>
    /// targetRotation on these joints is rewritten on every FixedUpdate, so any value set elsewhere
    /// lasts only until the next physics step.
    /// </summary>
    public ConfigurableJoint backFibulaL;
    public ConfigurableJoint backFootL;
    public ConfigurableJoint backTibiaR;
    public ConfigurableJoint backFibulaR;
    public ConfigurableJoint backFootR;
    public ConfigurableJoint frontTibiaL;
    public ConfigurableJoint frontFibulaL;
    public ConfigurableJoint frontFootL;
    public ConfigurableJoint frontTibiaR;
    public ConfigurableJoint frontFibulaR;
    public ConfigurableJoint frontFootR;
    public ConfigurableJoint neck;
    public ConfigurableJoint head;
    public ConfigurableJoint jaw;
    public ConfigurableJoint frontSpine;

    // Called on every physics step
    void FixedUpdate()
    {
        // Apply the target joint angle
        if (backTibiaL != null)
            backTibiaL.targetRotation = Quaternion.Euler(-backTibiaLRef.localEulerAngles.x, -backTibiaLRef.localEulerAngles.y, -backTibiaLRef.localEulerAngles.z);
        // Negating every local Euler angle mirrors the reference's rotation for the joint target.
        // localEulerAngles comes back in the range 0 to 360, so a reference bent to -10 degrees on
        // x reads 350 and becomes -350, which Quaternion.Euler treats as the same orientation as
        // +10.
        if (backFibulaL != null)
            backFibulaL.targetRotation = Quaternion.Euler(-backFibulaLRef.localEulerAngles.x, -backFibulaLRef.localEulerAngles.y, -backFibulaLRef.localEulerAngles.z);
        if (backFootL != null)
            backFootL.targetRotation = Quaternion.Euler(-backFootLRef.localEulerAngles.x, -backFootLRef.localEulerAngles.y, -backFootLRef.localEulerAngles.z);
        if (backTibiaR != null)
            backTibiaR.targetRotation = Quaternion.Euler(-backTibiaRRef.localEulerAngles.x, -backTibiaRRef.localEulerAngles.y, -backTibiaRRef.localEulerAngles.z);
        if (backFibulaR != null)
            backFibulaR.targetRotation = Quaternion.Euler(-backFibulaRRef.localEulerAngles.x, -backFibulaRRef.localEulerAngles.y, -backFibulaRRef.localEulerAngles.z);
        if (backFootR != null)
            backFootR.targetRotation = Quaternion.Euler(-backFootRRef.localEulerAngles.x, -backFootRRef.localEulerAngles.y, -backFootRRef.localEulerAngles.z);
        if (frontTibiaL != null)
            frontTibiaL.targetRotation = Quaternion.Euler(-frontTibiaLRef.localEulerAngles.x, -frontTibiaLRef.localEulerAngles.y, -frontTibiaLRef.localEulerAngles.z);
        if (frontFibulaL != null)
            frontFibulaL.targetRotation = Quaternion.Euler(-frontFibulaLRef.localEulerAngles.x, -frontFibulaLRef.localEulerAngles.y, -frontFibulaLRef.localEulerAngles.z);
        if (frontFootL != null)
            frontFootL.targetRotation = Quaternion.Euler(-frontFootLRef.localEulerAngles.x, -frontFootLRef.localEulerAngles.y, -frontFootLRef.localEulerAngles.z);
        if (frontTibiaR != null)
            frontTibiaR.targetRotation = Quaternion.Euler(-frontTibiaRRef.localEulerAngles.x, -frontTibiaRRef.localEulerAngles.y, -frontTibiaRRef.localEulerAngles.z);
        if (frontFibulaR != null)
            frontFibulaR.targetRotation = Quaternion.Euler(-frontFibulaRRef.localEulerAngles.x, -frontFibulaRRef.localEulerAngles.y, -frontFibulaRRef.localEulerAngles.z);
        if (frontFootR != null)
            frontFootR.targetRotation = Quaternion.Euler(-frontFootRRef.localEulerAngles.x, -frontFootRRef.localEulerAngles.y, -frontFootRRef.localEulerAngles.z);
        if (neck != null)
            neck.targetRotation = Quaternion.Euler(-neckRef.localEulerAngles.x, -neckRef.localEulerAngles.y, -neckRef.localEulerAngles.z);
        if (head != null)
            head.targetRotation = Quaternion.Euler(-headRef.localEulerAngles.x, -headRef.localEulerAngles.y, -headRef.localEulerAngles.z);
        if (jaw != null)
            jaw.targetRotation = Quaternion.Euler(-jawRef.localEulerAngles.x, -jawRef.localEulerAngles.y, -jawRef.localEulerAngles.z);
        // The front spine maps its axes differently from the other joints: the target's x comes
        // from the reference's negated z, y from the negated y, and z from the reference's x
        // without negation. Reference angles (10, 20, 30) give a target of Euler(-30, -20, 10).
        if (frontSpine != null)
            frontSpine.targetRotation = Quaternion.Euler(-frontSpineRef.localEulerAngles.z, -frontSpineRef.localEulerAngles.y, frontSpineRef.localEulerAngles.x);
    }
}
