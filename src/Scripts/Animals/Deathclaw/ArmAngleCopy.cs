using UnityEngine;

//This script synchronizes the arms of the target physX model with the reference model's arms
public class ArmAngleCopy : MonoBehaviour {

    #region publicvars

    //Arms of the reference model
    public Transform LowerArm1LRef;
    public Transform Palm1LRef;
    public Transform LowerArm2LRef;
    public Transform Palm2LRef;
    public Transform LowerArm1RRef;
    public Transform Palm1RRef;
    public Transform LowerArm2RRef;
    public Transform Palm2RRef;

    //Arms of the physX model
    //Arms (horms)
    public Transform LowerArm1L;
    public Transform Palm1L;
    public Transform LowerArm2L;
    public Transform Palm2L;
    public Transform LowerArm1R;
    public Transform Palm1R;
    public Transform LowerArm2R;
    public Transform Palm2R;

    #endregion

    /// <summary>
    /// Each pair is copied only when both ends are assigned, so arms can be wired partially.
    /// Rotations are written straight to the transforms. The euler values read back may differ from
    /// the reference's numbers while still describing the same rotation.
    /// </summary>
    void FixedUpdate()  {
        //copy euler angles from the reference model to the physX model
        //Arms (horns)
        if (LowerArm1L != null && LowerArm1LRef != null)
        {
            LowerArm1L.localEulerAngles = LowerArm1LRef.localEulerAngles;
        }

        if (Palm1L != null && Palm1LRef != null)
        {
            Palm1L.localEulerAngles = Palm1LRef.localEulerAngles;
        }
        if (LowerArm2L != null && LowerArm2LRef != null)
        {
            LowerArm2L.localEulerAngles = LowerArm2LRef.localEulerAngles;
        }

        if (Palm2L != null && Palm2LRef != null)
        {
            Palm2L.localEulerAngles = Palm2LRef.localEulerAngles;
        }
        if (LowerArm1R != null && LowerArm1RRef != null)
        {
            LowerArm1R.localEulerAngles = LowerArm1RRef.localEulerAngles;
        }

        if (Palm1R != null && Palm1RRef != null)
        {
            Palm1R.localEulerAngles = Palm1RRef.localEulerAngles;
        }
        if (LowerArm2R != null && LowerArm2RRef != null)
        {
            LowerArm2R.localEulerAngles = LowerArm2RRef.localEulerAngles;
        }

        if (Palm2R != null && Palm2RRef != null)
        {
            Palm2R.localEulerAngles = Palm2RRef.localEulerAngles;
        }
    }
}
