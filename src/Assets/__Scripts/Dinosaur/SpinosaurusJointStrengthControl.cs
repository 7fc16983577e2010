/*
 * Sets the joint drive values for each body region and adds a softer head and neck drive that can
 * be switched in and out. setHeadAttackStrength and setHeadNormalStrength each apply one drive to
 * the same three joints: neck, neck2 and head.
 */
using UnityEngine;

public class SpinosaurusJointStrengthControl : TheropodJointStrengthControl
{
	protected JointDrive headNeckAttackStrength;

	/// <summary>
	/// All drives share the same 10000000 maximum force and differ only in spring and damper. Legs
	/// are stiffest, with a spring of 500000. The dead drive is nearly limp, with a spring of 30.
	/// </summary>
	protected override void initJointDrives()
	{
		armsNormalStrength.maximumForce = 10000000f;
		armsNormalStrength.positionSpring = 1500f;
		armsNormalStrength.positionDamper = 100f;
		legsNormalStrength.maximumForce = 10000000f;
		legsNormalStrength.positionSpring = 500000f;
		legsNormalStrength.positionDamper = 10000f;
		spineNormalStrength.maximumForce = 10000000f;
		spineNormalStrength.positionSpring = 50000f;
		spineNormalStrength.positionDamper = 5000f;
		tailNormalStrength.maximumForce = 10000000f;
		tailNormalStrength.positionSpring = 50000f;
		tailNormalStrength.positionDamper = 5000f;
		headNeckNormalStrength.maximumForce = 10000000f;
		headNeckNormalStrength.positionSpring = 50000f;
		headNeckNormalStrength.positionDamper = 2000f;
		partialStrength.maximumForce = 10000000f;
		partialStrength.positionSpring = 50000f;
		partialStrength.positionDamper = 30000f;
		tempBreakStrength.maximumForce = 10000000f;
		tempBreakStrength.positionSpring = 1000f;
		tempBreakStrength.positionDamper = 200f;
		deadStrength.maximumForce = 10000000f;
		deadStrength.positionSpring = 30f;
		deadStrength.positionDamper = 10f;
		// The attack drive's spring is 3000 and its damper is 250, against 50000 and 2000 for the
		// normal head and neck drive. This leaves the head far looser during an attack.
		headNeckAttackStrength.maximumForce = 10000000f;
		headNeckAttackStrength.positionSpring = 3000f;
		headNeckAttackStrength.positionDamper = 250f;
	}

	/// <summary>
	/// Call setHeadNormalStrength afterwards to restore the normal drive. Nothing here switches
	/// back automatically.
	/// </summary>
	public void setHeadAttackStrength()
	{
		setJointStrength(joints.neck, headNeckAttackStrength);
		setJointStrength(joints.neck2, headNeckAttackStrength);
		setJointStrength(joints.head, headNeckAttackStrength);
	}

	public void setHeadNormalStrength()
	{
		setJointStrength(joints.neck, headNeckNormalStrength);
		setJointStrength(joints.neck2, headNeckNormalStrength);
		setJointStrength(joints.head, headNeckNormalStrength);
	}
}
