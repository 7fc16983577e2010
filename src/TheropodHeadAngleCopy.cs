/*
 * Each physics step copies the local rotations of four reference transforms into the target
 * rotations of the neck, head and jaw joints, so the joint drives chase those poses.
 */
using UnityEngine;

public class TheropodHeadAngleCopy : MonoBehaviour
{
	public Transform neck1Ref;
	public Transform neck2Ref;
	public Transform headRef;
	public Transform jawRef;
	public ConfigurableJoint neck1;
	public ConfigurableJoint neck2;
	public ConfigurableJoint head;
	public ConfigurableJoint jaw;

	void FixedUpdate()
	{
		// Negating x, y and z gives the inverse of the unit rotation. The null checks skip joints
		// that are unset or already destroyed.
		if (neck1 != null) {
			neck1.targetRotation = new Quaternion (-neck1Ref.localRotation.x, -neck1Ref.localRotation.y, -neck1Ref.localRotation.z, neck1Ref.localRotation.w);
		}
		if (neck2 != null) {
			neck2.targetRotation = new Quaternion (-neck2Ref.localRotation.x, -neck2Ref.localRotation.y, -neck2Ref.localRotation.z, neck2Ref.localRotation.w);
		}
		if(head != null){
			head.targetRotation = new Quaternion (-headRef.localRotation.x, -headRef.localRotation.y, -headRef.localRotation.z, headRef.localRotation.w);
		}
		if (jaw != null) {
			jaw.targetRotation = new Quaternion (-jawRef.localRotation.x, -jawRef.localRotation.y, -jawRef.localRotation.z, jawRef.localRotation.w);
		}

	}
}
