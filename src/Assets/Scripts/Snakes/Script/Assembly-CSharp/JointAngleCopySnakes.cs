/*
 * Makes the physical snake follow an animated pose: in each physics step it sets every jaw and
 * bone ConfigurableJoint's targetRotation from the local rotation of its paired reference
 * Transform. The bones use the quaternion conjugate of the reference rotation, and the jaw negates
 * only x. Because it runs in FixedUpdate, the targets change at the physics rate the joint drives
 * work at. Destroying this component, as the damage processor does on death, stops the copying.
 */
using UnityEngine;

public class JointAngleCopySnakes : MonoBehaviour
{
	/// <summary>
	/// Reference transforms whose local rotations are read each physics step; each one pairs by
	/// name with the joint of the same number.
	/// </summary>
	public Transform jawRef;

	public Transform bone1Ref;

	public Transform bone2Ref;

	public Transform bone3Ref;

	public Transform bone4Ref;

	public Transform bone5Ref;

	public Transform bone6Ref;

	public Transform bone7Ref;

	public Transform bone8Ref;

	public Transform bone9Ref;

	public Transform bone10Ref;

	public Transform bone11Ref;

	public Transform bone12Ref;

	public Transform bone13Ref;

	public Transform bone14Ref;

	public Transform bone15Ref;

	public Transform bone16Ref;

	public Transform bone17Ref;

	public Transform bone18Ref;

	public Transform bone19Ref;

	public Transform bone20Ref;

	public Transform bone21Ref;

	public Transform bone22Ref;

	public Transform bone23Ref;

	public Transform bone24Ref;

	/// <summary>
	/// Joints that receive the copied rotation. Any of them may be left unassigned.
	/// </summary>
	public ConfigurableJoint jaw;

	public ConfigurableJoint bone1;

	public ConfigurableJoint bone2;

	public ConfigurableJoint bone3;

	public ConfigurableJoint bone4;

	public ConfigurableJoint bone5;

	public ConfigurableJoint bone6;

	public ConfigurableJoint bone7;

	public ConfigurableJoint bone8;

	public ConfigurableJoint bone9;

	public ConfigurableJoint bone10;

	public ConfigurableJoint bone11;

	public ConfigurableJoint bone12;

	public ConfigurableJoint bone13;

	public ConfigurableJoint bone14;

	public ConfigurableJoint bone15;

	public ConfigurableJoint bone16;

	public ConfigurableJoint bone17;

	public ConfigurableJoint bone18;

	public ConfigurableJoint bone19;

	public ConfigurableJoint bone20;

	public ConfigurableJoint bone21;

	public ConfigurableJoint bone22;

	public ConfigurableJoint bone23;

	public ConfigurableJoint bone24;

	/// <summary>
	/// Each joint is set on its own, so no joint's target depends on another's, and the order of
	/// the blocks does not matter.
	/// </summary>
	private void FixedUpdate()
	{
		// A joint that is unassigned, or destroyed (Unity's == treats a destroyed object as null),
		// is skipped. Its reference transform is not checked, so every assigned joint needs its
		// reference set.
		if (jaw != null)
		{
			// Only x is negated for the jaw. For example, a reference rotation (0.1, 0.2, 0.3,
			// 0.927) becomes (-0.1, 0.2, 0.3, 0.927).
			jaw.targetRotation = new Quaternion(0f - jawRef.localRotation.x, jawRef.localRotation.y, jawRef.localRotation.z, jawRef.localRotation.w);
		}
		if (bone1 != null)
		{
			// Negating x, y and z while keeping w gives the conjugate, which for a unit quaternion
			// is its inverse. For example, (0.1, 0.2, 0.3, 0.927) becomes (-0.1, -0.2, -0.3,
			// 0.927), the same rotation angle about the reversed axis.
			bone1.targetRotation = new Quaternion(0f - bone1Ref.localRotation.x, 0f - bone1Ref.localRotation.y, 0f - bone1Ref.localRotation.z, bone1Ref.localRotation.w);
		}
		if (bone2 != null)
		{
			// Every bone from here to bone24 repeats the bone1 conjugate rule with its own
			// numbered reference.
			bone2.targetRotation = new Quaternion(0f - bone2Ref.localRotation.x, 0f - bone2Ref.localRotation.y, 0f - bone2Ref.localRotation.z, bone2Ref.localRotation.w);
		}
		if (bone3 != null)
		{
			bone3.targetRotation = new Quaternion(0f - bone3Ref.localRotation.x, 0f - bone3Ref.localRotation.y, 0f - bone3Ref.localRotation.z, bone3Ref.localRotation.w);
		}
		if (bone4 != null)
		{
			bone4.targetRotation = new Quaternion(0f - bone4Ref.localRotation.x, 0f - bone4Ref.localRotation.y, 0f - bone4Ref.localRotation.z, bone4Ref.localRotation.w);
		}
		if (bone5 != null)
		{
			bone5.targetRotation = new Quaternion(0f - bone5Ref.localRotation.x, 0f - bone5Ref.localRotation.y, 0f - bone5Ref.localRotation.z, bone5Ref.localRotation.w);
		}
		if (bone6 != null)
		{
			bone6.targetRotation = new Quaternion(0f - bone6Ref.localRotation.x, 0f - bone6Ref.localRotation.y, 0f - bone6Ref.localRotation.z, bone6Ref.localRotation.w);
		}
		if (bone7 != null)
		{
			bone7.targetRotation = new Quaternion(0f - bone7Ref.localRotation.x, 0f - bone7Ref.localRotation.y, 0f - bone7Ref.localRotation.z, bone7Ref.localRotation.w);
		}
		if (bone8 != null)
		{
			bone8.targetRotation = new Quaternion(0f - bone8Ref.localRotation.x, 0f - bone8Ref.localRotation.y, 0f - bone8Ref.localRotation.z, bone8Ref.localRotation.w);
		}
		if (bone9 != null)
		{
			bone9.targetRotation = new Quaternion(0f - bone9Ref.localRotation.x, 0f - bone9Ref.localRotation.y, 0f - bone9Ref.localRotation.z, bone9Ref.localRotation.w);
		}
		if (bone10 != null)
		{
			bone10.targetRotation = new Quaternion(0f - bone10Ref.localRotation.x, 0f - bone10Ref.localRotation.y, 0f - bone10Ref.localRotation.z, bone10Ref.localRotation.w);
		}
		if (bone11 != null)
		{
			bone11.targetRotation = new Quaternion(0f - bone11Ref.localRotation.x, 0f - bone11Ref.localRotation.y, 0f - bone11Ref.localRotation.z, bone11Ref.localRotation.w);
		}
		if (bone12 != null)
		{
			bone12.targetRotation = new Quaternion(0f - bone12Ref.localRotation.x, 0f - bone12Ref.localRotation.y, 0f - bone12Ref.localRotation.z, bone12Ref.localRotation.w);
		}
		if (bone13 != null)
		{
			bone13.targetRotation = new Quaternion(0f - bone13Ref.localRotation.x, 0f - bone13Ref.localRotation.y, 0f - bone13Ref.localRotation.z, bone13Ref.localRotation.w);
		}
		if (bone14 != null)
		{
			bone14.targetRotation = new Quaternion(0f - bone14Ref.localRotation.x, 0f - bone14Ref.localRotation.y, 0f - bone14Ref.localRotation.z, bone14Ref.localRotation.w);
		}
		if (bone15 != null)
		{
			bone15.targetRotation = new Quaternion(0f - bone15Ref.localRotation.x, 0f - bone15Ref.localRotation.y, 0f - bone15Ref.localRotation.z, bone15Ref.localRotation.w);
		}
		if (bone16 != null)
		{
			bone16.targetRotation = new Quaternion(0f - bone16Ref.localRotation.x, 0f - bone16Ref.localRotation.y, 0f - bone16Ref.localRotation.z, bone16Ref.localRotation.w);
		}
		if (bone17 != null)
		{
			bone17.targetRotation = new Quaternion(0f - bone17Ref.localRotation.x, 0f - bone17Ref.localRotation.y, 0f - bone17Ref.localRotation.z, bone17Ref.localRotation.w);
		}
		if (bone18 != null)
		{
			bone18.targetRotation = new Quaternion(0f - bone18Ref.localRotation.x, 0f - bone18Ref.localRotation.y, 0f - bone18Ref.localRotation.z, bone18Ref.localRotation.w);
		}
		if (bone19 != null)
		{
			bone19.targetRotation = new Quaternion(0f - bone19Ref.localRotation.x, 0f - bone19Ref.localRotation.y, 0f - bone19Ref.localRotation.z, bone19Ref.localRotation.w);
		}
		if (bone20 != null)
		{
			bone20.targetRotation = new Quaternion(0f - bone20Ref.localRotation.x, 0f - bone20Ref.localRotation.y, 0f - bone20Ref.localRotation.z, bone20Ref.localRotation.w);
		}
		if (bone21 != null)
		{
			bone21.targetRotation = new Quaternion(0f - bone21Ref.localRotation.x, 0f - bone21Ref.localRotation.y, 0f - bone21Ref.localRotation.z, bone21Ref.localRotation.w);
		}
		if (bone22 != null)
		{
			bone22.targetRotation = new Quaternion(0f - bone22Ref.localRotation.x, 0f - bone22Ref.localRotation.y, 0f - bone22Ref.localRotation.z, bone22Ref.localRotation.w);
		}
		if (bone23 != null)
		{
			bone23.targetRotation = new Quaternion(0f - bone23Ref.localRotation.x, 0f - bone23Ref.localRotation.y, 0f - bone23Ref.localRotation.z, bone23Ref.localRotation.w);
		}
		// bone24 is the last pair; adding a bone needs a new Ref field, a new joint field and a
		// matching block here.
		if (bone24 != null)
		{
			bone24.targetRotation = new Quaternion(0f - bone24Ref.localRotation.x, 0f - bone24Ref.localRotation.y, 0f - bone24Ref.localRotation.z, bone24Ref.localRotation.w);
		}
	}
}
