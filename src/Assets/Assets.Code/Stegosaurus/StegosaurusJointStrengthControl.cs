/*
 * Sets the stegosaurus values for each joint-drive profile its Cerapods base switches between. All
 * profiles share the same maximum force, and they differ in spring and damper.
 */
using UnityEngine;

public class StegosaurusJointStrengthControl : CerapodsJointStrengthControl
{
  protected override void initJointDrives()
  {
    this.legsNormalStrength.maximumForce = 1E+07f;
    this.legsNormalStrength.positionSpring = 50000f;
    this.legsNormalStrength.positionDamper = 1000f;
    this.spineNormalStrength.maximumForce = 1E+07f;
    this.spineNormalStrength.positionSpring = 50000f;
    this.spineNormalStrength.positionDamper = 1000f;
    this.tailNormalStrength.maximumForce = 1E+07f;
    // Tail joints get twice the leg and spine spring (100000 against 50000), while head and neck
    // use a much softer 2500 spring with a damper of 100.
    this.tailNormalStrength.positionSpring = 100000f;
    this.tailNormalStrength.positionDamper = 1000f;
    this.headNeckNormalStrength.maximumForce = 1E+07f;
    this.headNeckNormalStrength.positionSpring = 2500f;
    this.headNeckNormalStrength.positionDamper = 100f;
    this.partialStrength.maximumForce = 1E+07f;
    this.partialStrength.positionSpring = 50000f;
    // The partial profile keeps the normal spring but raises the damper from 1000 to 30000.
    this.partialStrength.positionDamper = 30000f;
    this.tempBreakStrength.maximumForce = 1E+07f;
    // The temporary-break and dead profiles use the same near-limp values, spring 10 and damper 5.
    this.tempBreakStrength.positionSpring = 10f;
    this.tempBreakStrength.positionDamper = 5f;
    this.deadStrength.maximumForce = 1E+07f;
    this.deadStrength.positionSpring = 10f;
    this.deadStrength.positionDamper = 5f;
  }
}
