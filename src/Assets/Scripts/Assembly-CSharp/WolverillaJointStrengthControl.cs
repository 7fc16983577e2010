/*
 * Fills the base class's joint drive presets with Wolverilla values. Every preset has the same
 * very high force cap; normal arms and spine get stiff springs and the head a soft one. The
 * temporary break and dead presets share a near-limp spring of 5 with a damper of 10.
 */
using UnityEngine;

public class WolverillaJointStrengthControl : PrimatesJointStrengthControl
{
	protected override void initJointDrives(){
		armsNormalStrength.maximumForce = 10000000.0f;
		armsNormalStrength.positionSpring = 100000.0f;
		armsNormalStrength.positionDamper = 2000.0f;
		legsNormalStrength.maximumForce = 10000000.0f;
		legsNormalStrength.positionSpring = 50000.0f;
		legsNormalStrength.positionDamper = 500.0f;
		spineNormalStrength.maximumForce = 10000000.0f;
		spineNormalStrength.positionSpring = 100000.0f;
		spineNormalStrength.positionDamper = 1000.0f;
		headNormalStrength.maximumForce = 10000000.0f;
		headNormalStrength.positionSpring = 150.0f;
		headNormalStrength.positionDamper = 10.0f;
		partialStrength.maximumForce = 10000000.0f;
		partialStrength.positionSpring = 50000.0f;
		partialStrength.positionDamper = 30000.0f;
		tempBreakStrength.maximumForce = 10000000.0f;
		tempBreakStrength.positionSpring = 5.0f;
		tempBreakStrength.positionDamper = 10.0f;
		deadStrength.maximumForce = 10000000.0f;
		deadStrength.positionSpring = 5.0f;
		deadStrength.positionDamper = 10.0f;
	}
}
