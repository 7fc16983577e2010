/*
 * Sets this animal's joint drive values and adds a head-and-neck attack drive that callers switch
 * in and back out.
 */
using UnityEngine;

public class AllosaurusJointStrengthControl : TheropodJointStrengthControl2
{
	/// <summary>
	/// Stiffer than the normal head-neck drive (spring 100000 against 15000) but a little less
	/// damped (2500 against 3000).
	/// </summary>
	protected JointDrive headNeckAttackStrength;

	protected override void initJointDrives()
	{
		// JointDrive is a struct, so its fields are assigned straight onto each stored drive.
		tailNormalStrength.maximumForce = 10000000;
		tailNormalStrength.positionSpring = 50000;
		tailNormalStrength.positionDamper = 1000;
		legsNormalStrength.maximumForce = 10000000;
		legsNormalStrength.positionSpring = 200000;
		legsNormalStrength.positionDamper = 1000;
		feetNormalStrength.maximumForce = 10000000;
		feetNormalStrength.positionSpring = 50000;
		feetNormalStrength.positionDamper = 500;
		spineNormalStrength.maximumForce = 10000000;
		spineNormalStrength.positionSpring = 20000;
		spineNormalStrength.positionDamper = 1000;
		armsNormalStrength.maximumForce = 10000000;
		armsNormalStrength.positionSpring = 1500;
		armsNormalStrength.positionDamper = 100;
		headNeckNormalStrength.maximumForce = 10000000;
		headNeckNormalStrength.positionSpring = 15000;
		headNeckNormalStrength.positionDamper = 3000;
		partialStrength.maximumForce = 10000000;
		partialStrength.positionSpring = 20000;
		partialStrength.positionDamper = 5000;
		tempBreakStrength.maximumForce = 10000000;
		tempBreakStrength.positionSpring = 2000;
		tempBreakStrength.positionDamper = 200;
		// A spring of 10 and damper of 5 leave the joints almost limp.
		deadStrength.maximumForce = 10000000;
		deadStrength.positionSpring = 10;
		deadStrength.positionDamper = 5;
		headNeckAttackStrength.maximumForce = 10000000;
		headNeckAttackStrength.positionSpring = 100000;
		headNeckAttackStrength.positionDamper = 2500;
	}

	/// <summary>
	/// Restores the normal drive on neck, neck2 and head; call it after setHeadAttackStrength, or
	/// the stiff drive stays in place.
	/// </summary>
	public void setHeadNormalStrength()
	{
		setJointStrength(this.joints.neck, this.headNeckNormalStrength);
		setJointStrength(this.joints.neck2, this.headNeckNormalStrength);
		setJointStrength(this.joints.head, this.headNeckNormalStrength);
	}

	public void setHeadAttackStrength()
	{
		setJointStrength(this.joints.neck, this.headNeckAttackStrength);
		setJointStrength(this.joints.neck2, this.headNeckAttackStrength);
		setJointStrength(this.joints.head, this.headNeckAttackStrength);
	}
}
