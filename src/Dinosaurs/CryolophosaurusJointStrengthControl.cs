/*
 * Sets the joint drive strengths that the inherited control switches between. Every set shares the
 * same very high force limit, so only spring and damper differ: legs and spine are the stiffest at
 * 50000, the tail has 10000, and arms and neck have 1000. The partial and temporary-break sets are
 * softer, and the dead set, 20 and 2, leaves the limbs almost slack.
 */
using UnityEngine;

public class CryolophosaurusJointStrengthControl : TheropodJointStrengthControl
{
    protected override void initJointDrives()
    {
        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 1000;
        armsNormalStrength.positionDamper = 50;

        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 50000;
        legsNormalStrength.positionDamper = 1000;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 50000;
        spineNormalStrength.positionDamper = 5000;

        tailNormalStrength.maximumForce = 10000000;
        tailNormalStrength.positionSpring = 10000;
        tailNormalStrength.positionDamper = 1000;

        headNeckNormalStrength.maximumForce = 10000000;
        headNeckNormalStrength.positionSpring = 1000;
        headNeckNormalStrength.positionDamper = 100;

        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 3000;
        partialStrength.positionDamper = 1500;

        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 500;
        tempBreakStrength.positionDamper = 100;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 20;
        deadStrength.positionDamper = 2;
    }
}
