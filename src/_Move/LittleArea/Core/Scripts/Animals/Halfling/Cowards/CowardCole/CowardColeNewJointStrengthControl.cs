/*
 * Sets the joint drive profiles for the newer variant. Legs are by far the stiffest (spring 10000,
 * damper 100), while arms, spine and head are loose. The partial profile at 200 is stiffer than
 * the normal arms or head. The temporary-break and dead profiles keep a spring of 1, so joints
 * still pull faintly toward their targets.
 */
using UnityEngine;

public class CowardColeNewJointStrengthControl : HumanJointStrengthControl
{
	protected override void initJointDrives()
	{
		this.armsNormalStrength.maximumForce = 1E+07f;
		this.armsNormalStrength.positionSpring = 25f;
		this.armsNormalStrength.positionDamper = 2f;
		this.legsNormalStrength.maximumForce = 1E+07f;
		this.legsNormalStrength.positionSpring = 10000f;
		this.legsNormalStrength.positionDamper = 100f;
		this.spineNormalStrength.maximumForce = 1E+07f;
		this.spineNormalStrength.positionSpring = 100f;
		this.spineNormalStrength.positionDamper = 5f;
		this.headNormalStrength.maximumForce = 1E+07f;
		this.headNormalStrength.positionSpring = 10f;
		this.headNormalStrength.positionDamper = 0.5f;
		this.partialStrength.maximumForce = 1E+07f;
		this.partialStrength.positionSpring = 200f;
		this.partialStrength.positionDamper = 10f;
		this.tempBreakStrength.maximumForce = 1E+07f;
		this.tempBreakStrength.positionSpring = 1f;
		this.tempBreakStrength.positionDamper = 0.5f;
		this.deadStrength.maximumForce = 1E+07f;
		this.deadStrength.positionSpring = 1f;
		this.deadStrength.positionDamper = 0.5f;
	}
}
