/*
 * Sets the horse's six joint-drive presets, all with maximum force 10,000,000.
 */
using UnityEngine;

public class HorseJointStrengthControl : MammalsJointStrengthControl
{
    protected override void initJointDrives()
    {
        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 30000;
        legsNormalStrength.positionDamper = 1000;

        // The spine's spring of 5000 is six times softer than the legs' 30000, and head and neck
        // are softer still at 500.
        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 5000;
        spineNormalStrength.positionDamper = 100;

        headNeckNormalStrength.maximumForce = 10000000;
        headNeckNormalStrength.positionSpring = 500;
        headNeckNormalStrength.positionDamper = 100;

        // Partial strength keeps the legs' spring of 30000 but damps ten times harder; the
        // temporary-break and dead presets are both 10 and 5.
        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 30000;
        partialStrength.positionDamper = 10000;

        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 10;
        tempBreakStrength.positionDamper = 5;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 10;
        deadStrength.positionDamper = 5;
    }
}
