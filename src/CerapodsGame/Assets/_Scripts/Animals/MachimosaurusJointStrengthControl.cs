/*
 * Sets the Machimosaurus values for the seven joint drive presets that
 * CerapodsJointStrengthControl switches between.
 */
using UnityEngine;

public class MachimosaurusJointStrengthControl : CerapodsJointStrengthControl
{
	protected override void initJointDrives()
	{
		// Every preset uses the same maximumForce, so the presets differ only in spring and
		// damper. The spring runs from 500000 for normal legs down to 20 for deadStrength, which
		// leaves a dead body's joints nearly free.
		legsNormalStrength.maximumForce = 1E+07f;
		legsNormalStrength.positionSpring = 500000f;
		legsNormalStrength.positionDamper = 5000f;
		spineNormalStrength.maximumForce = 1E+07f;
		spineNormalStrength.positionSpring = 20000f;
		spineNormalStrength.positionDamper = 2000f;
		tailNormalStrength.maximumForce = 1E+07f;
		// The normal tail spring of 100 is below even tempBreakStrength's 200, so the tail stays
		// loose while the animal is alive.
		tailNormalStrength.positionSpring = 100f;
		tailNormalStrength.positionDamper = 20f;
		headNeckNormalStrength.maximumForce = 1E+07f;
		headNeckNormalStrength.positionSpring = 5000f;
		headNeckNormalStrength.positionDamper = 250f;
		partialStrength.maximumForce = 1E+07f;
		partialStrength.positionSpring = 10000f;
		partialStrength.positionDamper = 1000f;
		tempBreakStrength.maximumForce = 1E+07f;
		tempBreakStrength.positionSpring = 200f;
		tempBreakStrength.positionDamper = 20f;
		deadStrength.maximumForce = 1E+07f;
		deadStrength.positionSpring = 20f;
		deadStrength.positionDamper = 5f;
	}
}
