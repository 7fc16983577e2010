/*
 * Drives a physical rig toward the pose of a reference rig. Every FixedUpdate, each of sixteen
 * ConfigurableJoints gets a targetRotation built from the negated local Euler angles of the
 * Transform paired with it by name, such as frontTibiaR from frontTibiaRRef. Unassigned joints are
 * skipped, so a partial rig still works. The joints are set independently of each other, so the
 * order of the blocks has no effect.
 */
using UnityEngine;

public class DaeoJointAngleCopy : MonoBehaviour
{
    public Transform backTibiaLRef;
    public Transform backFibulaLRef;
    public Transform backHooveLRef;
    public Transform backTibiaRRef;
    public Transform backFibulaRRef;
    public Transform backHooveRRef;
    public Transform frontTibiaLRef;
    public Transform frontFibulaLRef;
    public Transform frontHooveLRef;
    public Transform frontTibiaRRef;
    public Transform frontFibulaRRef;
    public Transform frontHooveRRef;
    public Transform neckRef;
    public Transform headRef;
    public Transform jawRef;
    public Transform frontSpineRef;
    public ConfigurableJoint backTibiaL;
    public ConfigurableJoint backFibulaL;
    public ConfigurableJoint backHooveL;
    public ConfigurableJoint backTibiaR;
    public ConfigurableJoint backFibulaR;
    public ConfigurableJoint backHooveR;
    public ConfigurableJoint frontTibiaL;
    public ConfigurableJoint frontFibulaL;
    public ConfigurableJoint frontHooveL;
    public ConfigurableJoint frontTibiaR;
    public ConfigurableJoint frontFibulaR;
    public ConfigurableJoint frontHooveR;
    public ConfigurableJoint neck;
    public ConfigurableJoint head;
    public ConfigurableJoint jaw;
    public ConfigurableJoint frontSpine;
    
	/// <summary>
	/// Refreshing in FixedUpdate gives the joints a new target once per physics step rather than
	/// once per rendered frame.
	/// </summary>
	void FixedUpdate ()
    {
        // Only the joint is checked for null, so any joint that is assigned needs its matching
        // reference assigned too.
        if (frontTibiaR != null)
        {
            // Negating the three components one by one gives the same value as negating the whole
            // vector, as the lines below do. localEulerAngles are reported in the 0–360 range, so
            // (30, 0, 350) becomes Euler(-30, 0, -350), the same rotation as Euler(-30, 0, 10).
            frontTibiaR.targetRotation = Quaternion.Euler(-frontTibiaRRef.localEulerAngles.x, -frontTibiaRRef.localEulerAngles.y, -frontTibiaRRef.localEulerAngles.z);
        }
        if (frontTibiaL != null)
        {
            frontTibiaL.targetRotation = Quaternion.Euler(-frontTibiaLRef.localEulerAngles);
        }
        if (backTibiaR != null)
        {
            backTibiaR.targetRotation = Quaternion.Euler(-backTibiaRRef.localEulerAngles);
        }
        if (backTibiaL != null)
        {
            backTibiaL.targetRotation = Quaternion.Euler(-backTibiaLRef.localEulerAngles);
        }
        if (neck != null)
        {
            neck.targetRotation = Quaternion.Euler(-neckRef.localEulerAngles);
        }
        if (head != null)
        {
            head.targetRotation = Quaternion.Euler(-headRef.localEulerAngles);
        }
        if (jaw != null)
        {
            jaw.targetRotation = Quaternion.Euler(-jawRef.localEulerAngles);
        }
        if (frontFibulaR != null)
        {
            frontFibulaR.targetRotation = Quaternion.Euler(-frontFibulaRRef.localEulerAngles);
        }
        if (frontFibulaL != null)
        {
            frontFibulaL.targetRotation = Quaternion.Euler(-frontFibulaLRef.localEulerAngles);
        }
        if (backFibulaR != null)
        {
            backFibulaR.targetRotation = Quaternion.Euler(-backFibulaRRef.localEulerAngles);
        }
        if (backFibulaL != null)
        {
            backFibulaL.targetRotation = Quaternion.Euler(-backFibulaLRef.localEulerAngles);
        }
        if (frontHooveR != null)
        {
            frontHooveR.targetRotation = Quaternion.Euler(-frontHooveRRef.localEulerAngles);
        }
        if (frontHooveL != null)
        {
            frontHooveL.targetRotation = Quaternion.Euler(-frontHooveLRef.localEulerAngles);
        }
        if (backHooveR != null)
        {
            backHooveR.targetRotation = Quaternion.Euler(-backHooveRRef.localEulerAngles);
        }
        if (backHooveL != null)
        {
            backHooveL.targetRotation = Quaternion.Euler(-backHooveLRef.localEulerAngles);
        }
        if (frontSpine != null)
        {
            // Uses the same component-wise form as frontTibiaR, and the result matches the vector
            // form used for the other joints.
            frontSpine.targetRotation = Quaternion.Euler(-frontSpineRef.localEulerAngles.x, -frontSpineRef.localEulerAngles.y, -frontSpineRef.localEulerAngles.z);
        }
    }
}
