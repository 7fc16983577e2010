/*
 * Each physics step, copies the animated local rotations of five reference transforms onto the
 * target rotations of the matching joints, so the physical body follows the animation. The other
 * joint fields are not driven here; some of them receive drives from OrcaJointStrengthControl.
 */
using UnityEngine;

public class OrcaAngleCopy : AnimJointAngleCopy
{
	public Transform tail2Ref;

	public Transform tail1Ref;

	public Transform backSpineRef;

	public Transform headRef;

	public Transform jawRef;

	public ConfigurableJoint tailFinRight;

	public ConfigurableJoint tailFinLeft;

	public ConfigurableJoint tail2;

	public ConfigurableJoint tail1;

	public ConfigurableJoint topFin;

	public ConfigurableJoint backSpine;

	public ConfigurableJoint leftFin;

	public ConfigurableJoint rightFin;

	public ConfigurableJoint head;

	public ConfigurableJoint jaw;

	private void FixedUpdate()
	{
		tail2.targetRotation = getRotation(tail2Ref.localRotation);
		tail1.targetRotation = getRotation(tail1Ref.localRotation);
		backSpine.targetRotation = getRotation(backSpineRef.localRotation);
		head.targetRotation = getRotation(headRef.localRotation);
		jaw.targetRotation = getRotation(jawRef.localRotation);
	}
}
