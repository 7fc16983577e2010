/*
 * Sets the hellhound's joint-drive presets and adds a head-attack drive that setHeadAttackStrength
 * and setHeadNormalStrength swap onto the neck and head joints.
 */
using UnityEngine;

public class HellhoundJointStrengthControl : MammalsJointStrengthControl
{
	protected override void initJointDrives()
	{
		// JointDrive is a struct, so these in-place edits compile and stick only because the
		// presets are fields; every preset shares the 10000000 force limit and differs only in
		// spring and damper.
		base.legsNormalStrength.maximumForce = 10000000f;
		base.legsNormalStrength.positionSpring = 50000f;
		base.legsNormalStrength.positionDamper = 500f;
		base.spineNormalStrength.maximumForce = 10000000f;
		base.spineNormalStrength.positionSpring = 50000f;
		base.spineNormalStrength.positionDamper = 5000f;
		base.headNeckNormalStrength.maximumForce = 10000000f;
		base.headNeckNormalStrength.positionSpring = 5000f;
		base.headNeckNormalStrength.positionDamper = 500f;
		base.partialStrength.maximumForce = 10000000f;
		base.partialStrength.positionSpring = 50000f;
		base.partialStrength.positionDamper = 20000f;
		base.tempBreakStrength.maximumForce = 10000000f;
		base.tempBreakStrength.positionSpring = 100f;
		base.tempBreakStrength.positionDamper = 10f;
		base.deadStrength.maximumForce = 10000000f;
		base.deadStrength.positionSpring = 10f;
		base.deadStrength.positionDamper = 5f;
		this.headAttackStrength.maximumForce = 10000000f;
		// Spring 500 is a tenth of the normal head-neck spring of 5000, leaving the head looser
		// while attacking.
		this.headAttackStrength.positionSpring = 500f;
		this.headAttackStrength.positionDamper = 100f;
	}

	public void setHeadAttackStrength()
	{
		base.setJointStrength(base.joints.neck, this.headAttackStrength);
		base.setJointStrength(base.joints.head, this.headAttackStrength);
	}

	public void setHeadNormalStrength()
	{
		base.setJointStrength(base.joints.neck, base.headNeckNormalStrength);
		base.setJointStrength(base.joints.head, base.headNeckNormalStrength);
	}

	protected JointDrive headAttackStrength;
}
