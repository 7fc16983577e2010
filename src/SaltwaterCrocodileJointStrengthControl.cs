/*
 * Sets the crocodile's joint drive values: stiff legs (spring 500000, damper 2000), a head and
 * neck at 10000/100, a soft spine at 200/10 and a looser tail at 50/5. The partial,
 * temporary-break and dead drives all share a weak 100/10. Every drive caps force at 1e7.
 */
using UnityEngine;

public class SaltwaterCrocodileJointStrengthControl : CerapodsJointStrengthControl {

	protected override void initJointDrives() {
		// The leg spring is 2500 times the spine's, so the legs hold their animated pose while the
		// body flexes.
		legsNormalStrength.maximumForce = 1e+07f;
		legsNormalStrength.positionSpring = 500000f;
		legsNormalStrength.positionDamper = 2000f;

		spineNormalStrength.maximumForce = 1e+07f;
		spineNormalStrength.positionSpring = 200f;
		spineNormalStrength.positionDamper = 10f;

		tailNormalStrength.maximumForce = 1e+07f;
		tailNormalStrength.positionSpring = 50f;
		tailNormalStrength.positionDamper = 5f;

		headNeckNormalStrength.maximumForce = 1e+07f;
		headNeckNormalStrength.positionSpring = 10000f;
		headNeckNormalStrength.positionDamper = 100f;

		partialStrength.maximumForce = 1e+07f;
		partialStrength.positionSpring = 100f;
		partialStrength.positionDamper = 10f;

		tempBreakStrength.maximumForce = 1e+07f;
		tempBreakStrength.positionSpring = 100f;
		tempBreakStrength.positionDamper = 10f;

		deadStrength.maximumForce = 1e+07f;
		deadStrength.positionSpring = 100f;
		deadStrength.positionDamper = 10f;
	}
}
