/*
 * On every physics step, copies the local rotation of eight reference transforms into the
 * targetRotation of the matching leg ConfigurableJoints. It negates x, y and z, which for a unit
 * quaternion gives the inverse. Example: a reference rotated 90° about x, (0.707, 0, 0, 0.707),
 * gives the target (-0.707, 0, 0, 0.707), which is -90° about x.
 */
using UnityEngine;

public class TheropodBaseJointAngleCopy: MonoBehaviour {

    public Transform tibiaLRef;
    public Transform fibulaLRef;
    public Transform footL1Ref;
    public Transform footL2Ref;
    public Transform tibiaRRef;
    public Transform fibulaRRef;
    public Transform footR1Ref;
    public Transform footR2Ref;

    public ConfigurableJoint tibiaL;
    public ConfigurableJoint fibulaL;
    public ConfigurableJoint footL1;
    public ConfigurableJoint footL2;
    public ConfigurableJoint tibiaR;
    public ConfigurableJoint fibulaR;
    public ConfigurableJoint footR1;
    public ConfigurableJoint footR2;

    /// <summary>
    /// Only the joints are null-checked. Unity's == null is also true for destroyed objects, so
    /// joints removed on death are skipped, but each reference must stay assigned while its joint
    /// exists.
    /// </summary>
    private void FixedUpdate() {
        if (this.tibiaL != null) {
            this.tibiaL.targetRotation = new Quaternion(
                -1 * this.tibiaLRef.localRotation.x, 
                -1 * this.tibiaLRef.localRotation.y, 
                -1 * this.tibiaLRef.localRotation.z, 
                this.tibiaLRef.localRotation.w
            );
        }
        if (this.fibulaL != null) {
            this.fibulaL.targetRotation = new Quaternion(
                -1 * this.fibulaLRef.localRotation.x, 
                -1 * this.fibulaLRef.localRotation.y, 
                -1 * this.fibulaLRef.localRotation.z, 
                this.fibulaLRef.localRotation.w
            );
        }
        if (this.footL1 != null) {
            this.footL1.targetRotation = new Quaternion(
                -1 * this.footL1Ref.localRotation.x, 
                -1 * this.footL1Ref.localRotation.y, 
                -1 * this.footL1Ref.localRotation.z, 
                this.footL1Ref.localRotation.w
            );
        }
        if (this.footL2 != null) {
            this.footL2.targetRotation = new Quaternion(
                -1 * this.footL2Ref.localRotation.x, 
                -1 * this.footL2Ref.localRotation.y, 
                -1 * this.footL2Ref.localRotation.z, 
                this.footL2Ref.localRotation.w
            );
        }
        if (this.tibiaR != null) {
            this.tibiaR.targetRotation = new Quaternion(
                -1 * this.tibiaRRef.localRotation.x, 
                -1 * this.tibiaRRef.localRotation.y, 
                -1 * this.tibiaRRef.localRotation.z, 
                this.tibiaRRef.localRotation.w
            );
        }
        if (this.fibulaR != null) {
            this.fibulaR.targetRotation = new Quaternion(
                -1 * this.fibulaRRef.localRotation.x, 
                -1 * this.fibulaRRef.localRotation.y, 
                -1 * this.fibulaRRef.localRotation.z, 
                this.fibulaRRef.localRotation.w
            );
        }
        if (this.footR1 != null) {
            this.footR1.targetRotation = new Quaternion(
                -1 * this.footR1Ref.localRotation.x, 
                -1 * this.footR1Ref.localRotation.y, 
                -1 * this.footR1Ref.localRotation.z, 
                this.footR1Ref.localRotation.w
            );
        }
        if (this.footR2 != null) {
            this.footR2.targetRotation = new Quaternion(
                -1 * this.footR2Ref.localRotation.x, 
                -1 * this.footR2Ref.localRotation.y, 
                -1 * this.footR2Ref.localRotation.z, 
                this.footR2Ref.localRotation.w
            );
        }
    }
}
