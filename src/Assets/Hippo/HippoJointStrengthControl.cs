/*
 * Sets the hippo's joint drive presets for the mammal joint strength base. All presets share a
 * maximum force of 10,000,000, and the spring and damper vary by preset.
 */
using UnityEngine;

public class HippoJointStrengthControl : MammalsJointStrengthControl
{
    protected override void initJointDrives()
    {
        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 50000;
        legsNormalStrength.positionDamper = 500;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 100000;
        spineNormalStrength.positionDamper = 5000;

        headNeckNormalStrength.maximumForce = 10000000;
        headNeckNormalStrength.positionSpring = 10000;
        headNeckNormalStrength.positionDamper = 500;

        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 5000;
        partialStrength.positionDamper = 200;

        // The temporary-break and dead presets are identical: a spring of 10, against 50,000 for
        // normal legs, leaves those joints nearly limp.
        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 10;
        tempBreakStrength.positionDamper = 5;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 10;
        deadStrength.positionDamper = 5;
    }
}
