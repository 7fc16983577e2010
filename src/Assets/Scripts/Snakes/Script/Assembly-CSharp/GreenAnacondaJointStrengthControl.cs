/*
 * Sets three joint-drive presets: wrap is stiffest (spring 200000, damper 1000), relaxed uses
 * spring 2000 and dead spring 2, all capped at force 10000000.
 */
using UnityEngine;

public class GreenAnacondaJointStrengthControl : SnakesJointStrengthControl
{
	protected override void initJointDrives()
	{
		jointsWrapStrength.maximumForce = 10000000f;
		jointsWrapStrength.positionSpring = 200000f;
		jointsWrapStrength.positionDamper = 1000f;
		jointsRelaxedStrength.maximumForce = 10000000f;
		jointsRelaxedStrength.positionSpring = 2000f;
		jointsRelaxedStrength.positionDamper = 100f;
		jointsDeadStrength.maximumForce = 10000000f;
		jointsDeadStrength.positionSpring = 2f;
		jointsDeadStrength.positionDamper = 1f;
	}
}
