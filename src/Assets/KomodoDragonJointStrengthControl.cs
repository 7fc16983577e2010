/*
 * Fills the Komodo dragon's joint drive presets for the inherited Cerapods strength control. The
 * legs are stiffest (spring 50000, damper 2000), the spine and head/neck are much softer, and the
 * tail is the softest of the living presets.
 */
using static SharedSwitches;
using static Util;
using UnityEngine;

public class KomodoDragonJointStrengthControl : CerapodsJointStrengthControl
{
    protected override void initJointDrives()
    {
		legsNormalStrength.maximumForce = 10000000f;
		legsNormalStrength.positionSpring = 50000;
		legsNormalStrength.positionDamper = 2000;
		
		spineNormalStrength.maximumForce = 10000000f;
		spineNormalStrength.positionSpring = 200;
		spineNormalStrength.positionDamper = 20;
		
		tailNormalStrength.maximumForce = 10000000f;
		tailNormalStrength.positionSpring = 50;
		tailNormalStrength.positionDamper = 10;
		
		headNeckNormalStrength.maximumForce = 10000000f;
		headNeckNormalStrength.positionSpring = 200;
		headNeckNormalStrength.positionDamper = 10;
		
		partialStrength.maximumForce = 10000000f;
		partialStrength.positionSpring = 1000;
		partialStrength.positionDamper = 500;
		
		// The temporary-break and dead presets both use spring 1 and damper 1, which leaves the
		// joints near limp; every preset has the same 10000000 force cap.
		tempBreakStrength.maximumForce = 10000000f;
		tempBreakStrength.positionSpring = 1;
		tempBreakStrength.positionDamper = 1;
		
		deadStrength.maximumForce = 10000000f;
		deadStrength.positionSpring = 1;
		deadStrength.positionDamper = 1;
    }
}
