/*
 * Makes the worm's physics joints follow an animated skeleton. Every FixedUpdate, each of the
 * eight ConfigurableJoints gets its targetRotation from the local rotation of its matching
 * reference Transform. That rotation is inverted first by negating x, y and z and keeping w, which
 * for a unit quaternion gives the inverse. The joint drives set in BladeWormJointStrengthControl
 * decide how strongly the joints pull toward these targets.
 */
using UnityEngine;


public class BladeWormJointAngleCopy : MonoBehaviour
{
    public Transform bone0Ref;
    public Transform bone1Ref;
    public Transform bone2Ref;
    public Transform bone3Ref;
    public Transform bone4Ref;
    public Transform bone5Ref;
    public Transform bone6Ref;
    public Transform bone7Ref;
    public ConfigurableJoint bone0;
    public ConfigurableJoint bone1;
    public ConfigurableJoint bone2;
    public ConfigurableJoint bone3;
    public ConfigurableJoint bone4;
    public ConfigurableJoint bone5;
    public ConfigurableJoint bone6;
    public ConfigurableJoint bone7;
    

    void FixedUpdate()
    {
        // Only the joint is checked for null, so a missing or destroyed joint is skipped. The
        // matching Ref transform has to be assigned whenever its joint exists.
        if (bone0 != null)
        {
            // Example: a reference rotation of (0.1, 0.2, 0, 0.97) is written as a target of
            // (-0.1, -0.2, 0, 0.97).
            bone0.targetRotation = new Quaternion(-bone0Ref.localRotation.x, -bone0Ref.localRotation.y, -bone0Ref.localRotation.z, bone0Ref.localRotation.w);    
        }

        if (bone1 != null)
        {
            bone1.targetRotation = new Quaternion(-bone1Ref.localRotation.x, -bone1Ref.localRotation.y, -bone1Ref.localRotation.z, bone1Ref.localRotation.w);    
        }

        if (bone2 != null)
        {
            bone2.targetRotation = new Quaternion(-bone2Ref.localRotation.x, -bone2Ref.localRotation.y, -bone2Ref.localRotation.z, bone2Ref.localRotation.w);    
        }

        if (bone3 != null)
        {
            bone3.targetRotation = new Quaternion(-bone3Ref.localRotation.x, -bone3Ref.localRotation.y, -bone3Ref.localRotation.z, bone3Ref.localRotation.w);    
        }

        if (bone4 != null)
        {
            bone4.targetRotation = new Quaternion(-bone4Ref.localRotation.x, -bone4Ref.localRotation.y, -bone4Ref.localRotation.z, bone4Ref.localRotation.w);    
        }

        if (bone5 != null)
        {
            bone5.targetRotation = new Quaternion(-bone5Ref.localRotation.x, -bone5Ref.localRotation.y, -bone5Ref.localRotation.z, bone5Ref.localRotation.w);    
        }

        if (bone6 != null)
        {
            bone6.targetRotation = new Quaternion(-bone6Ref.localRotation.x, -bone6Ref.localRotation.y, -bone6Ref.localRotation.z, bone6Ref.localRotation.w);    
        }

        if (bone7 != null)
        {
            bone7.targetRotation = new Quaternion(-bone7Ref.localRotation.x, -bone7Ref.localRotation.y, -bone7Ref.localRotation.z, bone7Ref.localRotation.w);    
        }
    }
}
