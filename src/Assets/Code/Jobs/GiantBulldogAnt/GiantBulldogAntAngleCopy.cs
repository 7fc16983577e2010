/*
 * Drives three physics joints from animated reference transforms. On each physics step, each
 * joint's targetRotation becomes the inverse of its reference's local rotation. A joint field that
 * is null is skipped. The damage processor destroys this component on death, which stops the
 * updates and leaves each joint on its last target.
 */
using UnityEngine;

using UnityEngine;

public class GiantBulldogAntAngleCopy : MonoBehaviour
{
    public Transform assRef;
    public Transform neckRef;
    public Transform headRef;

    public ConfigurableJoint ass;
    public ConfigurableJoint neck;
    public ConfigurableJoint head;

    private void FixedUpdate()
    {
        if (ass != null)
        {
            // Negating x, y and z gives the conjugate, which for a unit quaternion is the inverse
            // rotation. For example, 30° about x becomes -30° about x.
            ass.targetRotation = new Quaternion(-assRef.localRotation.x, -assRef.localRotation.y,
                -assRef.localRotation.z, assRef.localRotation.w);
        }
        if (neck != null)
        {
            neck.targetRotation = new Quaternion(-neckRef.localRotation.x, -neckRef.localRotation.y,
                -neckRef.localRotation.z, neckRef.localRotation.w);
        }
        if (head != null)
        {
            head.targetRotation = new Quaternion(-headRef.localRotation.x, -headRef.localRotation.y,
                -headRef.localRotation.z, headRef.localRotation.w);
        }

    }
}
