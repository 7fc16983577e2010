/*
 * Fills the inherited strength presets with this creature's drive values and adds two attack
 * presets. initJointDrives only sets struct fields. setSpineNeckNormalStrength and
 * setSpineNeckAttackStrength apply them to the neck, head and front spine through the inherited
 * setJointStrength.
 */
using UnityEngine;

public class PurussaurusJointStrengthControl : CerapodsJointStrengthControl
{
	/// <summary>
	/// Attack presets are stiffer than the normal ones. The spine spring is 50000 against 20000,
	/// and the head and neck spring is 50000 against 5000.
	/// </summary>
	protected JointDrive spineAttackStrength, headNeckAttackStrength;

	protected override void initJointDrives()
	{
		legsNormalStrength.maximumForce = 10000000f;
		legsNormalStrength.positionSpring = 20000f;
		legsNormalStrength.positionDamper = 1000f;

		spineNormalStrength.maximumForce = 10000000f;
		spineNormalStrength.positionSpring = 20000f;
		spineNormalStrength.positionDamper = 2000f;

		tailNormalStrength.maximumForce = 10000000f;
		// The tail spring of 100 is far below the other presets, leaving the tail loose.
		tailNormalStrength.positionSpring = 100f;
		tailNormalStrength.positionDamper = 20f;

		headNeckNormalStrength.maximumForce = 10000000f;
		headNeckNormalStrength.positionSpring = 5000f;
		headNeckNormalStrength.positionDamper = 300f;

		partialStrength.maximumForce = 10000000f;
		partialStrength.positionSpring = 10000f;
		partialStrength.positionDamper = 1000f;

		tempBreakStrength.maximumForce = 10000000f;
		tempBreakStrength.positionSpring = 2000f;
		tempBreakStrength.positionDamper = 200f;

		// The weakest preset: spring 10 and damper 2.
		deadStrength.maximumForce = 10000000f;
		deadStrength.positionSpring = 10f;
		deadStrength.positionDamper = 2f;

		spineAttackStrength.maximumForce = 10000000f;
		spineAttackStrength.positionSpring = 50000f;
		spineAttackStrength.positionDamper = 5000f;

		headNeckAttackStrength.maximumForce = 10000000f;
		headNeckAttackStrength.positionSpring = 50000f;
		headNeckAttackStrength.positionDamper = 5000f;
	}

	/// <summary>
	/// Touches only the neck, head and front spine; the back spine keeps whatever drive it has.
	/// </summary>
	public void setSpineNeckNormalStrength()
	{
		setJointStrength(joints.neck, headNeckNormalStrength);
		setJointStrength(joints.head, headNeckNormalStrength);
		setJointStrength(joints.frontSpine, spineNormalStrength);
	}

	public void setSpineNeckAttackStrength()
	{
		setJointStrength(joints.neck, headNeckAttackStrength);
		setJointStrength(joints.head, headNeckAttackStrength);
		setJointStrength(joints.frontSpine, spineAttackStrength);
	}
}
