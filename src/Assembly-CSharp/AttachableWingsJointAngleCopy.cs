/*
 * Each physics step, copies the local rotations of six animated reference bones onto the target
 * rotations of the matching wing joints, through getRotation inherited from AnimJointAngleCopy, so
 * the joint drives chase the animation. AttachableWings destroys this component when the wings are
 * deactivated.
 */
using UnityEngine;

public class AttachableWingsJointAngleCopy : AnimJointAngleCopy
{
    private void FixedUpdate()
    {
        this.armL1.targetRotation = this.getRotation(this.armL1Ref.localRotation);
        this.armL2.targetRotation = this.getRotation(this.armL2Ref.localRotation);
        this.armL3.targetRotation = this.getRotation(this.armL3Ref.localRotation);
        this.armR1.targetRotation = this.getRotation(this.armR1Ref.localRotation);
        this.armR2.targetRotation = this.getRotation(this.armR2Ref.localRotation);
        this.armR3.targetRotation = this.getRotation(this.armR3Ref.localRotation);
    }

    public Transform armL1Ref;

    public Transform armL2Ref;

    public Transform armL3Ref;

    public Transform armR1Ref;

    public Transform armR2Ref;

    public Transform armR3Ref;

    public ConfigurableJoint armL1;

    public ConfigurableJoint armL2;

    public ConfigurableJoint armL3;

    public ConfigurableJoint armR1;

    public ConfigurableJoint armR2;

    public ConfigurableJoint armR3;
}
