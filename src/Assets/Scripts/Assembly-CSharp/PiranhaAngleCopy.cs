/*
 * Each physics step, copies the animated local rotations of the tail and head references onto the
 * matching joints' target rotations, so the physical fish follows the animation.
 */
using UnityEngine;

public class PiranhaAngleCopy : AnimJointAngleCopy
{
	public Transform tailRef;

	public Transform headRef;

	public ConfigurableJoint tail;

	public ConfigurableJoint head;

	private void FixedUpdate()
	{
		tail.targetRotation = getRotation(tailRef.localRotation);
		head.targetRotation = getRotation(headRef.localRotation);
	}
}
