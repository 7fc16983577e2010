/*
 * Sets the gorilla's joint drive profiles, which the primate joint control base selects between.
 * All seven profiles share one very high force cap and differ in spring and damper. Arms are the
 * stiffest, with the lowest damping. The temporary-break profile is nearly slack, and the dead
 * profile has no spring, leaving only damping.
 */
using UnityEngine;

public class KnockoutArtistGorillaJointStrengthControl : PrimatesJointStrengthControl
{
    protected override void initJointDrives()
    {
        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = 30000f;
        partialStrength.positionDamper = 15000f;

        armsNormalStrength.maximumForce = 10000000f;
        armsNormalStrength.positionSpring = 500000f;
        armsNormalStrength.positionDamper = 10f;

        legsNormalStrength.maximumForce = 10000000f;
        legsNormalStrength.positionSpring = 40000f;
        legsNormalStrength.positionDamper = 2000f;

        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 50000f;
        spineNormalStrength.positionDamper = 250f;

        headNormalStrength.maximumForce = 10000000f;
        headNormalStrength.positionSpring = 2000f;
        headNormalStrength.positionDamper = 50f;

        tempBreakStrength.maximumForce = 10000000f;
        // A spring of 5, against tens of thousands in the normal profiles, lets joints sag while
        // temporarily broken.
        tempBreakStrength.positionSpring = 5f;
        tempBreakStrength.positionDamper = 1f;

        deadStrength.maximumForce = 10000000f;
        // With zero spring, joints no longer pull toward any target angle, and the damper only
        // slows their motion.
        deadStrength.positionSpring = 0f;
        deadStrength.positionDamper = 10f;
    }
}
