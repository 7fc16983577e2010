/*
 * On every physics step, copies the local rotations of three animated reference bones into the
 * matching joints' target rotations through the inherited getRotation, so the joints follow the
 * animation.
 */
using UnityEngine;

public class SalmonAngleCopy : AnimJointAngleCopy
{
    public Transform bone1Ref;
    public Transform bone2Ref;
    public Transform bone4Ref;

    public ConfigurableJoint bone1;
    public ConfigurableJoint bone2;
    public ConfigurableJoint bone4;

    private void FixedUpdate()
    {
        bone1.targetRotation = getRotation(bone1Ref.localRotation);
        bone2.targetRotation = getRotation(bone2Ref.localRotation);
        bone4.targetRotation = getRotation(bone4Ref.localRotation);
    }
}
