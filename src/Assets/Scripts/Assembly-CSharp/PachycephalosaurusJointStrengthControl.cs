/*
 * Sets the spring, damper and force cap of each joint group for this species. It adds a much
 * stiffer attack drive that the AI applies to the neck, head and front spine around the head
 * swing, then removes.
 */
using UnityEngine;

public class PachycephalosaurusJointStrengthControl : TheropodJointStrengthControl
{
	private JointDrive attackStrength;

	protected override void initJointDrives()
	{
		armsNormalStrength.maximumForce = 1E+07f;
		armsNormalStrength.positionSpring = 100f;
		armsNormalStrength.positionDamper = 5f;
		legsNormalStrength.maximumForce = 1E+07f;
		legsNormalStrength.positionSpring = 20000f;
		legsNormalStrength.positionDamper = 100f;
		spineNormalStrength.maximumForce = 1E+07f;
		spineNormalStrength.positionSpring = 2000f;
		spineNormalStrength.positionDamper = 100f;
		tailNormalStrength.maximumForce = 1E+07f;
		tailNormalStrength.positionSpring = 25000f;
		tailNormalStrength.positionDamper = 50f;
		headNeckNormalStrength.maximumForce = 1E+07f;
		headNeckNormalStrength.positionSpring = 2000f;
		headNeckNormalStrength.positionDamper = 50f;
		partialStrength.maximumForce = 1E+07f;
		partialStrength.positionSpring = 2000f;
		partialStrength.positionDamper = 1500f;
		tempBreakStrength.maximumForce = 1E+07f;
		tempBreakStrength.positionSpring = 20f;
		tempBreakStrength.positionDamper = 5f;
		deadStrength.maximumForce = 1E+07f;
		deadStrength.positionSpring = 20f;
		deadStrength.positionDamper = 10f;
		attackStrength.maximumForce = 1E+07f;
		// A spring of 1,000,000 is 500 times the 2000 used for head and neck, which holds those
		// joints hard to their targets during the swing.
		attackStrength.positionSpring = 1000000f;
		attackStrength.positionDamper = 1000f;
	}

	public void setLimbsAttackState()
	{
		setJointStrength(joints.neck, attackStrength);
		setJointStrength(joints.head, attackStrength);
		setJointStrength(joints.frontSpine, attackStrength);
	}

	public void unsetLimbsAttackState()
	{
		// Restores head and neck to their shared normal drive and the front spine to the spine
		// drive set in initJointDrives.
		setJointStrength(joints.neck, headNeckNormalStrength);
		setJointStrength(joints.head, headNeckNormalStrength);
		setJointStrength(joints.frontSpine, spineNormalStrength);
	}
}
