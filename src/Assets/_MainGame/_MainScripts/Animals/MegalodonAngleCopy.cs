/*
 * Each physics step copies the local rotations of seven reference transforms into the
 * targetRotation of the matching tail, front, head and jaw ConfigurableJoints, converted by the
 * inherited getRotation. The fin joints have no reference and are left unchanged here. The damage
 * processor destroys this component at death, which ends the copying.
 */
using UnityEngine;

public class MegalodonAngleCopy : AnimJointAngleCopy
{
	public Transform tail3Ref;
	public Transform tail2Ref;
	public Transform tail1Ref;
	public Transform frontRef;
	public Transform headRef;
	public Transform upperJawRef;
	public Transform lowerJawRef;
	
	public ConfigurableJoint backFin2;
	public ConfigurableJoint backFin1;
	public ConfigurableJoint tail3;
	public ConfigurableJoint tail2;
	public ConfigurableJoint tail1;
	public ConfigurableJoint smallFin1;
	public ConfigurableJoint smallFin2;
	public ConfigurableJoint topFin;
	public ConfigurableJoint leftFin;
	public ConfigurableJoint rightFin;
	public ConfigurableJoint front;
	public ConfigurableJoint head;
	public ConfigurableJoint upperJaw;
	public ConfigurableJoint lowerJaw;

	/// <summary>
	/// FixedUpdate keeps the joint targets in step with the physics solver.
	/// </summary>
	private void FixedUpdate()
	{
		tail3.targetRotation = getRotation(tail3Ref.localRotation);
		tail2.targetRotation = getRotation(tail2Ref.localRotation);
		tail1.targetRotation = getRotation(tail1Ref.localRotation);
		front.targetRotation = getRotation(frontRef.localRotation);
		head.targetRotation = getRotation(headRef.localRotation);
		upperJaw.targetRotation = getRotation(upperJawRef.localRotation);
		lowerJaw.targetRotation = getRotation(lowerJawRef.localRotation);
	}
}
