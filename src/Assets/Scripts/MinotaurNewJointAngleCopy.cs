/*
 * Every physics step, copies the local rotation of each animated reference bone onto the matching
 * ConfigurableJoint of the physical body, so the ragdoll is driven toward the pose the animation
 * shows. The sixteen reference transforms pair one to one, by name, with the sixteen joints. Each
 * local rotation passes through the inherited getRotation, and the result becomes that joint's
 * targetRotation. MinotaurNewJointStrengthControl sets how hard each joint chases that target.
 */
using UnityEngine;

public class MinotaurNewJointAngleCopy : AnimJointAngleCopy {

    /// <summary>
    /// Animated reference bones. Each must be assigned, since FixedUpdate reads every one of them
    /// with no null check.
    /// </summary>
    public Transform tibiaLRef, fibulaLRef, footLRef, footL2Ref, tibiaRRef, fibulaRRef, footRRef, footR2Ref,
        upperSpineRef, upperArmLRef, lowerArmLRef, palmLRef, upperArmRRef, lowerArmRRef, palmRRef, neckRef;
    /// <summary>
    /// Physical joints driven by the references above. MinotaurNewJointStrengthControl reads these
    /// same fields to set their drives.
    /// </summary>
    public ConfigurableJoint tibiaL, fibulaL, footL, footL2, tibiaR, fibulaR, footR, footR2, upperSpine, 
        upperArmL, lowerArmL, palmL, upperArmR, lowerArmR, palmR, neck;
	
	/// <summary>
	/// Runs at the physics rate, so targets change in step with the physics steps that move the
	/// joints. The sixteen assignments do not depend on each other, so their order does not matter.
	/// </summary>
	void FixedUpdate ()
    {
        tibiaL.targetRotation = getRotation(tibiaLRef.localRotation);
        fibulaL.targetRotation = getRotation(fibulaLRef.localRotation);
        footL.targetRotation = getRotation(footLRef.localRotation);
        footL2.targetRotation = getRotation(footL2Ref.localRotation);

        tibiaR.targetRotation = getRotation(tibiaRRef.localRotation);
        fibulaR.targetRotation = getRotation(fibulaRRef.localRotation);
        footR.targetRotation = getRotation(footRRef.localRotation);
        footR2.targetRotation = getRotation(footR2Ref.localRotation);

        upperSpine.targetRotation = getRotation(upperSpineRef.localRotation);

        upperArmL.targetRotation = getRotation(upperArmLRef.localRotation);
        lowerArmL.targetRotation = getRotation(lowerArmLRef.localRotation);
        palmL.targetRotation = getRotation(palmLRef.localRotation);

        upperArmR.targetRotation = getRotation(upperArmRRef.localRotation);
        lowerArmR.targetRotation = getRotation(lowerArmRRef.localRotation);
        palmR.targetRotation = getRotation(palmRRef.localRotation);

        neck.targetRotation = getRotation(neckRef.localRotation);
    }

}
