/*
 * Supplies this character's joint drive presets by filling each drive's maximum force, spring and
 * damper. Every preset shares the same 10,000,000 force cap, so only spring and damper decide how
 * stiff a joint is.
 */
using UnityEngine;

public class RockyRocketJointStrengthControl : HumanJointStrengthControl
{
    protected override void initJointDrives() {
        armsNormalStrength.maximumForce = 10000000f;
        armsNormalStrength.positionSpring = 25f;
        armsNormalStrength.positionDamper = 2.0f;

        // Legs are by far the stiffest preset at spring 10000 and damper 100, against 25 for arms
        // and 10 for the head; tempBreakStrength and deadStrength hold identical values.
        legsNormalStrength.maximumForce = 10000000f;
        legsNormalStrength.positionSpring = 10000f;
        legsNormalStrength.positionDamper = 100f;

        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 100.0f;
        spineNormalStrength.positionDamper = 5f;

        headNormalStrength.maximumForce = 10000000f;
        headNormalStrength.positionSpring = 10f;
        headNormalStrength.positionDamper = 0.5f;

        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = 200f;
        partialStrength.positionDamper = 10f;

        tempBreakStrength.maximumForce = 10000000f;
        tempBreakStrength.positionSpring = 1f;
        tempBreakStrength.positionDamper = 0.5f;

        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 1f;
        deadStrength.positionDamper = 0.5f;
    }
}
