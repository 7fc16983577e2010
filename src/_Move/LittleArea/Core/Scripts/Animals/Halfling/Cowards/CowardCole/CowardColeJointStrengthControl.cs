/*
 * Sets this creature's joint drive profiles. Every profile caps force at 1E+07 and differs in
 * spring (pull toward the target angle) and damper (resistance to motion). Arms are the stiffest
 * at 10000, and the head is the loosest normal profile at 100. The temporary-break and dead
 * profiles have zero spring, so they only damp.
 */
using UnityEngine;

public class CowardColeJointStrengthControl : HumanJointStrengthControl
{
	protected override void initJointDrives()
	{
		this.armsNormalStrength.maximumForce = 1E+07f;
		this.armsNormalStrength.positionSpring = 10000f;
		this.armsNormalStrength.positionDamper = 50f;
		this.legsNormalStrength.maximumForce = 1E+07f;
		this.legsNormalStrength.positionSpring = 5000f;
		this.legsNormalStrength.positionDamper = 50f;
		this.spineNormalStrength.maximumForce = 1E+07f;
		this.spineNormalStrength.positionSpring = 5000f;
		this.spineNormalStrength.positionDamper = 15f;
		this.headNormalStrength.maximumForce = 1E+07f;
		this.headNormalStrength.positionSpring = 100f;
		this.headNormalStrength.positionDamper = 15f;
		this.partialStrength.maximumForce = 1E+07f;
		this.partialStrength.positionSpring = 20f;
		this.partialStrength.positionDamper = 2f;
		this.tempBreakStrength.maximumForce = 1E+07f;
		this.tempBreakStrength.positionSpring = 0f;
		this.tempBreakStrength.positionDamper = 2f;
		this.deadStrength.maximumForce = 1E+07f;
		this.deadStrength.positionSpring = 0f;
		this.deadStrength.positionDamper = 2f;
	}
}
