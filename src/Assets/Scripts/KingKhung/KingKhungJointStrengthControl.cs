/*
 * Fills the base class's joint-drive profiles with this creature's values. Every profile has the
 * same force limit of 10,000,000 and differs only in spring and damper. Arms are the stiffest
 * (spring 500000, damper 50), tempBreak and dead are far softer, and dead is nearly limp at a
 * spring of 5.
 */
using UnityEngine;

public class KingKhungJointStrengthControl : PrimatesJointStrengthControl
{

    protected override void initJointDrives()
    {
        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 50000;
        partialStrength.positionDamper = 10000;

        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 500000;
        armsNormalStrength.positionDamper = 50;

        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 50000;
        legsNormalStrength.positionDamper = 500;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 50000;
        spineNormalStrength.positionDamper = 500;

        headNormalStrength.maximumForce = 10000000;
        headNormalStrength.positionSpring = 2000;
        headNormalStrength.positionDamper = 50;

        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 200;
        tempBreakStrength.positionDamper = 50;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 5;
        deadStrength.positionDamper = 10;

    }
}
