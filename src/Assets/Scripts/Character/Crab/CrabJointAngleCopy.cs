/*
 * Each physics step, this drives a ragdoll of ConfigurableJoints toward the pose of a set of
 * reference Transforms. FixedUpdate reads each reference's localRotation and conjugates it. It
 * writes the result into the targetRotation of the joint that shares its name minus the Ref
 * suffix. The joint's own drive then pulls toward that target, with spring and damper values set
 * by CrabJointStrengthControl. Unassigned joints are skipped, so a partial rig works, but every
 * assigned joint needs its matching reference. No state is kept between steps.
 */
using UnityEngine;

public class CrabJointAngleCopy : MonoBehaviour
{
    // references
    public Transform 			tibiaLRef;
	public Transform 			fibulaLRef;
	public Transform 			footLRef;
 	public Transform 			tibiaRRef;
	public Transform 			fibulaRRef;
	public Transform 			footRRef;
	public Transform			upperArm1LRef;						
	public Transform			lowerArm1LRef;
	public Transform			palm1LRef;
	public Transform			upperArm2LRef;						
	public Transform			lowerArm2LRef;
	public Transform			palm2LRef;
	public Transform			upperArm1RRef;						
	public Transform			lowerArm1RRef;
	public Transform			palm1RRef;
	public Transform			upperArm2RRef;						
	public Transform			lowerArm2RRef;
	public Transform			palm2RRef;
	public Transform			upperSpineRef;
	public Transform			jawRef;
	public Transform			headRef;


    // joint handles
    public ConfigurableJoint 	tibiaL;
	public ConfigurableJoint 	fibulaL;
	public ConfigurableJoint 	footL;
 	public ConfigurableJoint 	tibiaR;
	public ConfigurableJoint 	fibulaR;
	public ConfigurableJoint 	footR;
	public ConfigurableJoint	upperArm1L;						
	public ConfigurableJoint	lowerArm1L;
	public ConfigurableJoint	palm1L;
	public ConfigurableJoint	upperArm2L;						
	public ConfigurableJoint	lowerArm2L;
	public ConfigurableJoint	palm2L;
	public ConfigurableJoint	upperArm1R;						
	public ConfigurableJoint	lowerArm1R;
	public ConfigurableJoint	palm1R;
	public ConfigurableJoint	upperArm2R;						
	public ConfigurableJoint	lowerArm2R;
	public ConfigurableJoint	palm2R;
	public ConfigurableJoint	upperSpine;
	public ConfigurableJoint	jaw;
	public ConfigurableJoint	head;

    /// <summary>
    /// Runs once per physics step rather than once per rendered frame, so the joint targets change
    /// at the same rate the joint drives are solved. Each block writes the conjugate (-x, -y, -z,
    /// w) of the reference's local rotation, which for a unit quaternion is its inverse. Example: a
    /// reference turned 90 degrees about X has localRotation (0.7071, 0, 0, 0.7071), and the joint
    /// receives (-0.7071, 0, 0, 0.7071), the same turn in the opposite direction.
    /// </summary>
    void FixedUpdate()
	{
		// Only the joint is null-checked. If a joint is assigned but its reference is not, reading
		// localRotation throws, and the joints after it are not updated in that step.
		if (tibiaR != null)
			tibiaR.targetRotation = new Quaternion(-tibiaRRef.localRotation.x, -tibiaRRef.localRotation.y, -tibiaRRef.localRotation.z, tibiaRRef.localRotation.w);
		if (fibulaR != null)
			fibulaR.targetRotation = new Quaternion(-fibulaRRef.localRotation.x, -fibulaRRef.localRotation.y, -fibulaRRef.localRotation.z, fibulaRRef.localRotation.w);
		if (footR != null)
			footR.targetRotation = new Quaternion(-footRRef.localRotation.x, -footRRef.localRotation.y, -footRRef.localRotation.z, footRRef.localRotation.w);
		if (tibiaL != null)
			tibiaL.targetRotation = new Quaternion(-tibiaLRef.localRotation.x, -tibiaLRef.localRotation.y, -tibiaLRef.localRotation.z, tibiaLRef.localRotation.w);
		if (fibulaL != null)
			fibulaL.targetRotation = new Quaternion(-fibulaLRef.localRotation.x, -fibulaLRef.localRotation.y, -fibulaLRef.localRotation.z, fibulaLRef.localRotation.w);
		if (footL != null)
			footL.targetRotation = new Quaternion(-footLRef.localRotation.x, -footLRef.localRotation.y, -footLRef.localRotation.z, footLRef.localRotation.w);
		// Lower arms and palms get their targets here too. However, CrabJointStrengthControl never
		// sets their drive strength, so how hard they follow depends on their own joint setup.
		if (upperArm1L != null)
			upperArm1L.targetRotation = new Quaternion(-upperArm1LRef.localRotation.x, -upperArm1LRef.localRotation.y, -upperArm1LRef.localRotation.z, upperArm1LRef.localRotation.w);
		if (lowerArm1L != null)
			lowerArm1L.targetRotation = new Quaternion(-lowerArm1LRef.localRotation.x, -lowerArm1LRef.localRotation.y, -lowerArm1LRef.localRotation.z, lowerArm1LRef.localRotation.w);
		if (palm1L != null)
			palm1L.targetRotation = new Quaternion(-palm1LRef.localRotation.x, -palm1LRef.localRotation.y, -palm1LRef.localRotation.z, palm1LRef.localRotation.w);
		if (upperArm2L != null)
			upperArm2L.targetRotation = new Quaternion(-upperArm2LRef.localRotation.x, -upperArm2LRef.localRotation.y, -upperArm2LRef.localRotation.z, upperArm2LRef.localRotation.w);
		if (lowerArm2L != null)
			lowerArm2L.targetRotation = new Quaternion(-lowerArm2LRef.localRotation.x, -lowerArm2LRef.localRotation.y, -lowerArm2LRef.localRotation.z, lowerArm2LRef.localRotation.w);
		if (palm2L != null)
			palm2L.targetRotation = new Quaternion(-palm2LRef.localRotation.x, -palm2LRef.localRotation.y, -palm2LRef.localRotation.z, palm2LRef.localRotation.w);
		if (upperArm1R != null)
			upperArm1R.targetRotation = new Quaternion(-upperArm1RRef.localRotation.x, -upperArm1RRef.localRotation.y, -upperArm1RRef.localRotation.z, upperArm1RRef.localRotation.w);
		if (lowerArm1R != null)
			lowerArm1R.targetRotation = new Quaternion(-lowerArm1RRef.localRotation.x, -lowerArm1RRef.localRotation.y, -lowerArm1RRef.localRotation.z, lowerArm1RRef.localRotation.w);
		if (palm1R != null)
			palm1R.targetRotation = new Quaternion(-palm1RRef.localRotation.x, -palm1RRef.localRotation.y, -palm1RRef.localRotation.z, palm1RRef.localRotation.w);
		if (upperArm2R != null)
			upperArm2R.targetRotation = new Quaternion(-upperArm2RRef.localRotation.x, -upperArm2RRef.localRotation.y, -upperArm2RRef.localRotation.z, upperArm2RRef.localRotation.w);
		if (lowerArm2R != null)
			lowerArm2R.targetRotation = new Quaternion(-lowerArm2RRef.localRotation.x, -lowerArm2RRef.localRotation.y, -lowerArm2RRef.localRotation.z, lowerArm2RRef.localRotation.w);
		if (palm2R != null)
			palm2R.targetRotation = new Quaternion(-palm2RRef.localRotation.x, -palm2RRef.localRotation.y, -palm2RRef.localRotation.z, palm2RRef.localRotation.w);
		// Spine, jaw and head follow the same rule as the limbs. Each joint is written
		// independently of the others, so the order of these blocks has no effect.
		if (upperSpine != null)
			upperSpine.targetRotation = new Quaternion(-upperSpineRef.localRotation.x, -upperSpineRef.localRotation.y, -upperSpineRef.localRotation.z, upperSpineRef.localRotation.w);
		if (jaw != null)
			jaw.targetRotation = new Quaternion(-jawRef.localRotation.x, -jawRef.localRotation.y, -jawRef.localRotation.z, jawRef.localRotation.w);
		if (head != null)
			head.targetRotation = new Quaternion(-headRef.localRotation.x, -headRef.localRotation.y, -headRef.localRotation.z, headRef.localRotation.w);
	}
}
