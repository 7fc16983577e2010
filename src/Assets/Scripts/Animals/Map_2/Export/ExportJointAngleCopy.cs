/*
 * Each physics step copies the pose of twelve animated leg bones into the matching
 * ConfigurableJoints, so that the physical legs are driven toward the animation.
 */
using UnityEngine;

public class ExportJointAngleCopy : MonoBehaviour
{

    public Transform Leg1A;
    public Transform Leg1B;
    public Transform Leg1C;

    public Transform Leg2A;
    public Transform Leg2B;
    public Transform Leg2C;

    public Transform Leg3A;
    public Transform Leg3B;
    public Transform Leg3C;

    public Transform Leg4A;
    public Transform Leg4B;
    public Transform Leg4C;

    public Transform headRef;
    
    
    public ConfigurableJoint Leg1A_C;
    public ConfigurableJoint Leg1B_C;
    public ConfigurableJoint Leg1C_C;

    public ConfigurableJoint Leg2A_C;
    public ConfigurableJoint Leg2B_C;
    public ConfigurableJoint Leg2C_C;

    public ConfigurableJoint Leg3A_C;
    public ConfigurableJoint Leg3B_C;
    public ConfigurableJoint Leg3C_C;

    public ConfigurableJoint Leg4A_C;
    public ConfigurableJoint Leg4B_C;
    public ConfigurableJoint Leg4C_C;

    public ConfigurableJoint headRef_C;



    /// <summary>
    /// Each assigned joint gets its bone's local Euler angles negated as its targetRotation: a bone
    /// at (30, 0, 0) gives a target of Euler(-30, 0, 0). Without the minus sign, each joint would
    /// be driven the opposite way. Joints left unassigned are skipped, but the matching bone is not
    /// checked for null, so every assigned joint needs its Transform assigned too. Running in
    /// FixedUpdate keeps the targets in step with the physics steps.
    /// </summary>
    void FixedUpdate()
    {

        if(Leg1A_C != null)
        {
            Leg1A_C.targetRotation = Quaternion.Euler(-Leg1A.localEulerAngles);
        }

        if(Leg1B_C != null)
        {
            Leg1B_C.targetRotation = Quaternion.Euler(-Leg1B.localEulerAngles);        
        }

        if(Leg1C_C != null)
        {
            Leg1C_C.targetRotation = Quaternion.Euler(-Leg1C.localEulerAngles);
        }

        if(Leg2A_C != null)
        {
            Leg2A_C.targetRotation = Quaternion.Euler(-Leg2A.localEulerAngles);
        }

        if(Leg2B_C != null)
        {
            Leg2B_C.targetRotation = Quaternion.Euler(-Leg2B.localEulerAngles);
        }

        if(Leg2C_C != null)
        {
            Leg2C_C.targetRotation = Quaternion.Euler(-Leg2C.localEulerAngles);
        }

        if(Leg3A_C != null)
        {
            Leg3A_C.targetRotation = Quaternion.Euler(-Leg3A.localEulerAngles);
        }

        if(Leg3B_C != null)
        {
            Leg3B_C.targetRotation = Quaternion.Euler(-Leg3B.localEulerAngles);
        }

        if(Leg3C_C != null)
        {
            Leg3C_C.targetRotation = Quaternion.Euler(-Leg3C.localEulerAngles);
        }

        if(Leg4A_C != null)
        {
            Leg4A_C.targetRotation = Quaternion.Euler(-Leg4A.localEulerAngles);
        }
        
        if(Leg4B_C != null)
        {
            Leg4B_C.targetRotation = Quaternion.Euler(-Leg4B.localEulerAngles);
        }

        if(Leg4C_C != null)
        {
            Leg4C_C.targetRotation = Quaternion.Euler(-Leg4C.localEulerAngles);
        }

    }
}
