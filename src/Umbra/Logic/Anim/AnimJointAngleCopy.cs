/*
 * Sets joint targets from reference bones. (x, y, z, -w) is the negated conjugate, which is the
 * same inverse rotation.
 */
using UnityEngine;

public class AnimJointAngleCopy : MonoBehaviour
{
    protected void copyRotation (ConfigurableJoint target, Transform reference)
    {
        target.targetRotation = getRotation(reference.localRotation);
    }

    protected Quaternion getRotation(Quaternion rotation)
    {
        return new Quaternion(rotation.x, rotation.y, rotation.z, -rotation.w);
    }
}
