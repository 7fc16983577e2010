/*
 * Makes twelve tentacle Transforms copy the local rotations of twelve reference Transforms on
 * every physics step. The copy is a direct assignment rather than a joint drive, so the segments
 * match the reference exactly instead of being pulled by springs. The damage processor destroys
 * this component on death, which stops the copying.
 */
using UnityEngine;

public class FlyingBugTentacleAngleCopy : MonoBehaviour {

    public Transform Fist1BLRef;
    public Transform Fist2BLRef;
    public Transform Fist3BLRef;
    public Transform Fist1DLRef;
    public Transform Fist2DLRef;
    public Transform Fist3DLRef;
    public Transform Fist1BRRef;
    public Transform Fist2BRRef;
    public Transform Fist3BRRef;
    public Transform Fist1DRRef;
    public Transform Fist2DRRef;
    public Transform Fist3DRRef;

    public Transform Fist1BL;
    public Transform Fist2BL;
    public Transform Fist3BL;
    public Transform Fist1DL;
    public Transform Fist2DL;
    public Transform Fist3DL;
    public Transform Fist1BR;
    public Transform Fist2BR;
    public Transform Fist3BR;
    public Transform Fist1DR;
    public Transform Fist2DR;
    public Transform Fist3DR;

    /// <summary>
    /// Each pair is checked on its own with Unity's overloaded null test, which is also true for
    /// destroyed objects. A missing or removed segment therefore skips only its own pair. Unlike
    /// the joint copy, the angles are copied unchanged and not inverted.
    /// </summary>
    void FixedUpdate() {
        if (this.Fist1BL != null && this.Fist1BLRef != null) {
            this.Fist1BL.localEulerAngles = this.Fist1BLRef.localEulerAngles;
        }
        if (this.Fist2BL != null && this.Fist2BLRef != null) {
            this.Fist2BL.localEulerAngles = this.Fist2BLRef.localEulerAngles;
        }
        if (this.Fist3BL != null && this.Fist3BLRef != null) {
            this.Fist3BL.localEulerAngles = this.Fist3BLRef.localEulerAngles;
        }
        if (this.Fist1DL != null && this.Fist1DLRef != null) {
            this.Fist1DL.localEulerAngles = this.Fist1DLRef.localEulerAngles;
        }
        if (this.Fist2DL != null && this.Fist2DLRef != null) {
            this.Fist2DL.localEulerAngles = this.Fist2DLRef.localEulerAngles;
        }
        if (this.Fist3DL != null && this.Fist3DLRef != null) {
            this.Fist3DL.localEulerAngles = this.Fist3DLRef.localEulerAngles;
        }
        if (this.Fist1BR != null && this.Fist1BRRef != null) {
            this.Fist1BR.localEulerAngles = this.Fist1BRRef.localEulerAngles;
        }
        if (this.Fist2BR != null && this.Fist2BRRef != null) {
            this.Fist2BR.localEulerAngles = this.Fist2BRRef.localEulerAngles;
        }
        if (this.Fist3BR != null && this.Fist3BRRef != null) {
            this.Fist3BR.localEulerAngles = this.Fist3BRRef.localEulerAngles;
        }
        if (this.Fist1DR != null && this.Fist1DRRef != null) {
            this.Fist1DR.localEulerAngles = this.Fist1DRRef.localEulerAngles;
        }
        if (this.Fist2DR != null && this.Fist2DRRef != null) {
            this.Fist2DR.localEulerAngles = this.Fist2DRRef.localEulerAngles;
        }
        if (this.Fist3DR != null && this.Fist3DRRef != null) {
            this.Fist3DR.localEulerAngles = this.Fist3DRRef.localEulerAngles;
        }
    }
}
