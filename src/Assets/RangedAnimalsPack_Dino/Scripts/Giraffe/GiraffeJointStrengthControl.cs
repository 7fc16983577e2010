/*
 * Sets the giraffe's six joint-drive presets, each with the same maximum force of 10,000,000 and
 * differing only in spring and damper.
 */
using UnityEngine;

public class GiraffeJointStrengthControl : MammalsJointStrengthControl
{
    protected override void initJointDrives()
    {
        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 50000;
        legsNormalStrength.positionDamper = 1000;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 50000;
        spineNormalStrength.positionDamper = 1000;

        // Head and neck use spring 3000 and damper 200, far softer than the 50000/1000 of legs and
        // spine.
        headNeckNormalStrength.maximumForce = 10000000;
        headNeckNormalStrength.positionSpring = 3000;
        headNeckNormalStrength.positionDamper = 200;

        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 10000;
        partialStrength.positionDamper = 10000;

        // The temporary-break and dead presets are identical, spring 10 and damper 5.
        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 10;
        tempBreakStrength.positionDamper = 5;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 10;
        deadStrength.positionDamper = 5;
    }
}
