/*
 * Every physics step, drives three configurable joints toward the local rotations of their
 * reference transforms. Each rotation is written into the joint's targetRotation with x, y and z
 * negated. Negating the vector part gives the conjugate, which is the inverse of a unit
 * quaternion.
 */
using UnityEngine;

public class GiantStagBeetleAngleCopy : MonoBehaviour
{
    public Transform assRef;
    public Transform antlerRRef;
    public Transform antlerLRef;

    public ConfigurableJoint ass;
    public ConfigurableJoint antlerR;
    public ConfigurableJoint antlerL;

    // For smoother motion, put this in fixed update. 

    private void FixedUpdate()
    {
        // Only the joint is null-checked, so any assigned joint needs its reference assigned too.
        if (ass != null)
            ass.targetRotation = new Quaternion(-assRef.localRotation.x,
                                      -assRef.localRotation.y,
                                      -assRef.localRotation.z,
                                       assRef.localRotation.w);

        if (antlerR != null)
            antlerR.targetRotation = new Quaternion(-antlerRRef.localRotation.x,
                                      -antlerRRef.localRotation.y,
                                      -antlerRRef.localRotation.z,
                                       antlerRRef.localRotation.w);

        if (antlerL != null)
            antlerL.targetRotation = new Quaternion(-antlerLRef.localRotation.x,
                                      -antlerLRef.localRotation.y,
                                      -antlerLRef.localRotation.z,
                                       antlerLRef.localRotation.w);
    }

}
