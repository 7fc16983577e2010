/*
 * Sets three joint-drive presets for the snake, all capped at 1e7 force. Wrap is by far the
 * stiffest (spring 500000, damper 5000), relaxed is 25/5, and dead keeps a slight 5/2 pull.
 */
using UnityEngine;



public class TitanoboaJointStrengthControl : SnakesJointStrengthControl
{
    protected override void initJointDrives()
    {
        jointsWrapStrength.maximumForce = 10000000f;
        jointsWrapStrength.positionSpring = 500000;
        jointsWrapStrength.positionDamper = 5000;

        jointsRelaxedStrength.maximumForce = 10000000f;
        jointsRelaxedStrength.positionSpring = 25;
        jointsRelaxedStrength.positionDamper = 5;

        jointsDeadStrength.maximumForce = 10000000f;
        jointsDeadStrength.positionSpring = 5;
        jointsDeadStrength.positionDamper = 2;
    }
}
