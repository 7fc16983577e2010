/*
 * Sets the joint-drive presets used by the cerapod joint strength base class. Every preset keeps a
 * maximum force of 10000000, so the springs and dampers alone set how stiff each one is.
 */
using UnityEngine;

public class AnkylosaurusJointStrengthControl : CerapodsJointStrengthControl
{
    protected override void initJointDrives()
    {
        // Initialize strength
        legsNormalStrength.maximumForce = 10000000;
        // Legs, spine and tail share a spring of 50000; the head and neck get a tenth of that,
        // 5000.
        legsNormalStrength.positionSpring = 50000;
        legsNormalStrength.positionDamper = 500;
     
        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 50000;
        spineNormalStrength.positionDamper = 1000;

        tailNormalStrength.maximumForce = 10000000;
        tailNormalStrength.positionSpring = 50000;
        // The tail has the lowest damper of the normal presets (200), so it keeps more of its
        // swing motion.
        tailNormalStrength.positionDamper = 200;

        headNeckNormalStrength.maximumForce = 10000000;
        headNeckNormalStrength.positionSpring = 5000;
        headNeckNormalStrength.positionDamper = 500;

        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 5000;
        partialStrength.positionDamper = 1000;

        tempBreakStrength.maximumForce = 10000000;    
        // A spring of 5 makes a temporarily broken joint nearly limp.
        tempBreakStrength.positionSpring = 5;
        tempBreakStrength.positionDamper = 1;

        deadStrength.maximumForce = 10000000;
        // A dead joint has no spring, so it never returns to a target pose; a damper of 10 only
        // slows its motion.
        deadStrength.positionSpring = 0;
        deadStrength.positionDamper = 10;
    }
}
