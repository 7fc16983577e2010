/*
 * On each physics step, copies the local rotation of each reference transform onto its matching
 * ConfigurableJoint as the target rotation, so the driven bones follow the reference pose. Joints
 * left unassigned are skipped.
 */
using UnityEngine;

public class QuadripedHeadAngleCopy : MonoBehaviour {

	public Transform neckRef;
	public Transform neck2Ref;
	public Transform neck3Ref;
	public Transform neck4Ref;
	public Transform neck5Ref;
	public Transform headRef;
	public Transform jawRef;

	public ConfigurableJoint neck;
	public ConfigurableJoint neck2;
	public ConfigurableJoint neck3;
	public ConfigurableJoint neck4;
	public ConfigurableJoint neck5;
	public ConfigurableJoint head;
	public ConfigurableJoint jaw;

	/// <summary>
	/// Only the joint is null-checked, so each assigned joint needs its matching reference
	/// transform.
	/// </summary>
	void FixedUpdate(){
		if (neck != null) {
			// Negating x, y and z gives the quaternion conjugate, which is the inverse of a unit
			// rotation. Example: a reference turned 30° about x gives a target of −30° about x.
			neck.targetRotation = new Quaternion (-neckRef.localRotation.x, -neckRef.localRotation.y, -neckRef.localRotation.z, neckRef.localRotation.w);
		}
		if (neck2 != null) {
			neck2.targetRotation = new Quaternion (-neck2Ref.localRotation.x, -neck2Ref.localRotation.y, -neck2Ref.localRotation.z, neck2Ref.localRotation.w);
		}
		if (neck3 != null) {
			neck3.targetRotation = new Quaternion (-neck3Ref.localRotation.x, -neck3Ref.localRotation.y, -neck3Ref.localRotation.z, neck3Ref.localRotation.w);
		}
		if (neck4 != null) {
			neck4.targetRotation = new Quaternion (-neck4Ref.localRotation.x, -neck4Ref.localRotation.y, -neck4Ref.localRotation.z, neck4Ref.localRotation.w);
		}
		if (neck5 != null) {
			neck5.targetRotation = new Quaternion (-neck5Ref.localRotation.x, -neck5Ref.localRotation.y, -neck5Ref.localRotation.z, neck5Ref.localRotation.w);
		}
		if (head != null) {
			head.targetRotation = new Quaternion (-headRef.localRotation.x, -headRef.localRotation.y, -headRef.localRotation.z, headRef.localRotation.w);
		}
		if (jaw != null) {
			jaw.targetRotation = new Quaternion (-jawRef.localRotation.x, -jawRef.localRotation.y, -jawRef.localRotation.z, jawRef.localRotation.w);
		}
	}
}
