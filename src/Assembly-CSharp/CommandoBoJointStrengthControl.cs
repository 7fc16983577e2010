/*
 * Sets joint drive values per body region for this character. Every drive uses a maximum force of
 * 10,000,000; only the spring and damper vary. Legs are stiffest at 20000/100, then arms 500/50,
 * partial 200/10, spine 100/5 and head 10/0.5.
 */
using UnityEngine;

public class CommandoBoJointStrengthControl : HumanJointStrengthControl
{
    protected override void initJointDrives()
    {
        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 500;
        armsNormalStrength.positionDamper = 50;

        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 20000;
        legsNormalStrength.positionDamper = 100;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 100;
        spineNormalStrength.positionDamper = 5;

        headNormalStrength.maximumForce = 10000000;
        headNormalStrength.positionSpring = 10;
        headNormalStrength.positionDamper = 0.5f;

        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 200;
        partialStrength.positionDamper = 10f;

        // The temporary-break and dead drives use identical, nearly limp values of 1/0.5.
        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 1;
        tempBreakStrength.positionDamper = 0.5f;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 1;
        deadStrength.positionDamper = 0.5f;
    }
}
