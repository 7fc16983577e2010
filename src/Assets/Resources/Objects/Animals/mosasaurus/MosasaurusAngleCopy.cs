/*
 * On each physics step, copies the local rotations of the animated reference transforms into the
 * matching ConfigurableJoint targets, so the physical mosasaurus body follows the animation. How
 * strongly each joint follows depends on the drives set by the strength control.
 */
using UnityEngine;

public class MosasaurusAngleCopy : AnimJointAngleCopy
{
	public Transform back8Ref;
	public Transform back7Ref;
	public Transform back6Ref;
	public Transform back5Ref;
	public Transform back4Ref;
	public Transform back3Ref;
	public Transform back2Ref;
	public Transform back1Ref;

	public Transform headRef;
	public Transform upperHeadRef;
	public Transform jawRef;

	public ConfigurableJoint back8;
	public ConfigurableJoint back7;
	public ConfigurableJoint back6;
	public ConfigurableJoint back5;
	public ConfigurableJoint back4;
	public ConfigurableJoint back3;
	public ConfigurableJoint back2;
	public ConfigurableJoint back1;

	/// <summary>
	/// The four fin joints have no matching reference transform and receive no target in
	/// FixedUpdate.
	/// </summary>
	public ConfigurableJoint backLeftFin;
	public ConfigurableJoint backRightFin;

	public ConfigurableJoint leftFin;
	public ConfigurableJoint rightFin;

	public ConfigurableJoint head;
	public ConfigurableJoint upperHead;
	public ConfigurableJoint jaw;

	/// <summary>
	/// Runs in FixedUpdate so the targets change in step with the physics solver rather than with
	/// rendering.
	/// </summary>
	void FixedUpdate()
	{
		back8.targetRotation = getRotation(back8Ref.localRotation);
		back7.targetRotation = getRotation(back7Ref.localRotation);
		back6.targetRotation = getRotation(back6Ref.localRotation);
		back5.targetRotation = getRotation(back5Ref.localRotation);
		back4.targetRotation = getRotation(back4Ref.localRotation);
		back3.targetRotation = getRotation(back3Ref.localRotation);
		back2.targetRotation = getRotation(back2Ref.localRotation);
		back1.targetRotation = getRotation(back1Ref.localRotation);


		head.targetRotation  = getRotation(headRef.localRotation);
		upperHead.targetRotation = getRotation(upperHeadRef.localRotation);
		jaw.targetRotation = getRotation(jawRef.localRotation);
	}
}
