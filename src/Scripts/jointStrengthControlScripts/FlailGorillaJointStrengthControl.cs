/*
 * Sets the force cap, spring and damper for each inherited joint-drive profile.
 */
using UnityEngine;

public class FlailGorillaJointStrengthControl : PrimatesJointStrengthControl
{

	// This function initializes the joint drive object for each specific body part.
	protected override void initJointDrives()
	{
		// Every profile shares the same force cap, so stiffness differs only by spring and damper;
		// arm springs are ten times stiffer than leg springs.
		armsNormalStrength.maximumForce = 10000000f;
		armsNormalStrength.positionSpring = 500000f;
        armsNormalStrength.positionDamper = 5000f;
		
		legsNormalStrength.maximumForce = 10000000f;
		legsNormalStrength.positionSpring = 50000f;
        legsNormalStrength.positionDamper = 500f;
		

		
		spineNormalStrength.maximumForce = 10000000f;
		spineNormalStrength.positionSpring = 50000f;
        spineNormalStrength.positionDamper = 1000f;
		
		
		headNormalStrength.maximumForce = 10000000f;
		headNormalStrength.positionSpring = 1000f;
        headNormalStrength.positionDamper = 50f;
		
		
		
		partialStrength.maximumForce = 10000000f;
		partialStrength.positionSpring = 50000f;
        partialStrength.positionDamper = 30000f;

		
		// The temporary-break and dead profiles use the same tiny spring and damper, so joints
		// barely hold their target angles.
		tempBreakStrength.maximumForce = 10000000f;
		tempBreakStrength.positionSpring = 5f;
        tempBreakStrength.positionDamper = 10f;	

		deadStrength.maximumForce = 10000000f;
		deadStrength.positionSpring = 5f;
        deadStrength.positionDamper = 10f;		
	}
}
