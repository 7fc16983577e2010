/*
 * Sets the gorilla's seven joint-drive presets, all with the same 1e7 force cap. Springs are
 * written as factor times 1000. Arms and spine are stiffest at 20000, legs get 3000, partial 500,
 * head 200 and temporary break 5. The dead preset has no spring and a damper of 10, so its joints
 * have no pull back to pose but still resist motion.
 */
using UnityEngine;



public class BerserkerGorillaJointStrengthControl : PrimatesJointStrengthControl
{
    protected override void initJointDrives()
    {
        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = .5f * 1000;
        partialStrength.positionDamper = .3f * 1000;

        armsNormalStrength.maximumForce = 10000000f;
        armsNormalStrength.positionSpring = 20 * 1000;
        armsNormalStrength.positionDamper = .05f * 1000;

        legsNormalStrength.maximumForce = 10000000f;
        legsNormalStrength.positionSpring = 3 * 1000;
        legsNormalStrength.positionDamper = .05f * 1000;

        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 20 * 1000;
        spineNormalStrength.positionDamper = .015f * 1000;

        headNormalStrength.maximumForce = 10000000f;
        headNormalStrength.positionSpring = .2f * 1000;
        headNormalStrength.positionDamper = .015f * 1000;

        tempBreakStrength.maximumForce = 10000000f;
        tempBreakStrength.positionSpring = .005f * 1000;
        tempBreakStrength.positionDamper = .001f * 1000;

        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 0;
        deadStrength.positionDamper = .01f * 1000;
    }
}
