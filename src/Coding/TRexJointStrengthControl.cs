/*
 * Fills in the joint drive settings that the base joint-strength control holds for each body
 * region and for the partial, temporary-break and dead states.
 */
using UnityEngine;

public class TRexJointStrengthControl : TheropodJointStrengthControl
{
    protected override void initJointDrives()
    {

        // Every drive shares the same force cap of 10000000, so the spring and damper pairs set
        // the difference. Legs are stiffest at spring 1000000, and arms weakest of the normal
        // regions at 400. The dead state drops to spring 20 with damper 10, leaving joints nearly
        // limp.
        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 400;
        armsNormalStrength.positionDamper = 50;

        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 1000000;
        legsNormalStrength.positionDamper = 20000;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 100000;
        spineNormalStrength.positionDamper = 10000;

        tailNormalStrength.maximumForce = 10000000;
        tailNormalStrength.positionSpring = 100000;
        tailNormalStrength.positionDamper = 10000;

        headNeckNormalStrength.maximumForce = 10000000;
        headNeckNormalStrength.positionSpring = 10000;
        headNeckNormalStrength.positionDamper = 1000;

        // Spring and damper are both 50000, a heavily damped middle setting between the spine's
        // 100000 and the head and neck's 10000.
        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 50000;
        partialStrength.positionDamper = 50000;

        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 500;
        tempBreakStrength.positionDamper = 50;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 20;
        deadStrength.positionDamper = 10;
    }
}
