/*
 * Sets this species' joint drive presets for each body group and for the partial, temporary-break
 * and dead states. Every preset shares the same maximum force, so only the spring and damper
 * values differ between them.
 */
using UnityEngine;

public class ParasaurolophusJointStrengthControl : TheropodJointStrengthControl
{
    protected override void initJointDrives()
    {
        armsNormalStrength.maximumForce = 10000000f;
        armsNormalStrength.positionSpring = 10000f;
        armsNormalStrength.positionDamper = 200f;
        legsNormalStrength.maximumForce = 10000000f;
        // Legs get the stiffest spring, 500000, ten times the partial preset's 50000.
        legsNormalStrength.positionSpring = 500000f;
        legsNormalStrength.positionDamper = 500f;
        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 100000f;
        spineNormalStrength.positionDamper = 1000f;
        tailNormalStrength.maximumForce = 10000000f;
        tailNormalStrength.positionSpring = 60000f;
        tailNormalStrength.positionDamper = 10000f;
        headNeckNormalStrength.maximumForce = 10000000f;
        headNeckNormalStrength.positionSpring = 10000f;
        headNeckNormalStrength.positionDamper = 5000f;
        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = 50000f;
        partialStrength.positionDamper = 25000f;
        // The temporary-break and dead springs, 400 and 10, are far below the body groups' 10000
        // to 500000, so switching to them leaves the joints close to limp.
        tempBreakStrength.maximumForce = 10000000f;
        tempBreakStrength.positionSpring = 400f;
        tempBreakStrength.positionDamper = 20f;
        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 10f;
        deadStrength.positionDamper = 5f;
    }
}
