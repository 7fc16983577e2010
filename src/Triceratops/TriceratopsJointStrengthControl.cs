/*
 * Sets the Triceratops joint drive values and adds a stronger head and neck drive for attacks.
 * Every drive shares the same maximum force, so only spring and damper set how stiff a pose is.
 * The values run from strongest for the legs to very weak for dead. setHeadAttackStrength and
 * setHeadNormalStrength swap the neck and head joints between the attack drive and the normal head
 * drive.
 */
using UnityEngine;

public class TriceratopsJointStrengthControl : CerapodsJointStrengthControl
{
	protected JointDrive headNeckAttackStrength;

	protected override void initJointDrives()
	{
		legsNormalStrength.maximumForce = 1e+07f;
		legsNormalStrength.positionSpring = 500000.0f;
		legsNormalStrength.positionDamper = 5000.0f;

		spineNormalStrength.maximumForce = 1e+07f;
		spineNormalStrength.positionSpring = 200000.0f;
		spineNormalStrength.positionDamper = 20000.0f;

		tailNormalStrength.maximumForce = 1e+07f;
		tailNormalStrength.positionSpring = 50000.0f;
		tailNormalStrength.positionDamper = 5000.0f;

		headNeckNormalStrength.maximumForce = 1e+07f;
		headNeckNormalStrength.positionSpring = 4000.0f;
		headNeckNormalStrength.positionDamper = 1000.0f;

		// Partial strength has a damper close to its spring, so limbs coming back after a fall
		// move slowly instead of snapping upright.
		partialStrength.maximumForce = 1e+07f;
		partialStrength.positionSpring = 50000.0f;
		partialStrength.positionDamper = 35000.0f;

		tempBreakStrength.maximumForce = 1e+07f;
		tempBreakStrength.positionSpring = 1000.0f;
		tempBreakStrength.positionDamper = 200.0f;

		deadStrength.maximumForce = 1e+07f;
		deadStrength.positionSpring = 20.0f;
		deadStrength.positionDamper = 10.0f;

		// The attack spring is 50 times the normal head spring (200000 vs 4000), which stiffens
		// the neck for a charge.
		headNeckAttackStrength.maximumForce = 1e+07f;
		headNeckAttackStrength.positionSpring = 200000.0f;
		headNeckAttackStrength.positionDamper = 5000.0f;
	}

	/// <summary>
	/// Relies on initJointDrives having filled headNeckAttackStrength, since an unset JointDrive
	/// has zero spring.
	/// </summary>
	public void setHeadAttackStrength()
	{
		setJointStrength(joints.neck, headNeckAttackStrength);
		setJointStrength(joints.head, headNeckAttackStrength);
	}

	public void setHeadNormalStrength()
	{
		setJointStrength(joints.neck, headNeckNormalStrength);
		setJointStrength(joints.head, headNeckNormalStrength);
	}
}
