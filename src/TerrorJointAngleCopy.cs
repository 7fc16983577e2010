/*
 * Every physics step, drives a set of ConfigurableJoints toward the local rotations of paired
 * reference transforms by writing each joint's targetRotation. A joint is updated only when it is
 * assigned, and its reference must then be assigned too. Most joints get the negated Euler angles
 * of their reference, but the fibula and foot joints swap x and y, the tail keeps x and z
 * positive, and the jaw uses the quaternion conjugate. TerrorJointStrengthControl sets how
 * strongly the joints follow these targets.
 */
using UnityEngine;

public class TerrorJointAngleCopy : MonoBehaviour
{
	/// <summary>
	/// Reference transforms whose local rotations are read; each pairs with the joint field of the
	/// same name without Ref.
	/// </summary>
	public Transform tibiaLRef;
	public Transform fibulaLRef;
	public Transform footLRef;

	public Transform tibiaRRef;
	public Transform fibulaRRef;
	public Transform footRRef;
	
	public Transform neck1Ref;
	public Transform neck2Ref;
	public Transform neck3Ref;
	public Transform headRef;
	public Transform jawRef;
	
	public Transform frontSpineRef;
	
	public Transform tail1Ref;
	
	public ConfigurableJoint tibiaL;
	public ConfigurableJoint fibulaL;
	public ConfigurableJoint footL;

	public ConfigurableJoint tibiaR;
	public ConfigurableJoint fibulaR;
	public ConfigurableJoint footR;
	
	public ConfigurableJoint neck1;
	public ConfigurableJoint neck2;
	public ConfigurableJoint neck3;
	public ConfigurableJoint head;
	public ConfigurableJoint jaw;
	
	public ConfigurableJoint frontSpine;
	
	public ConfigurableJoint tail1;

	void FixedUpdate()
	{
		if (tibiaL != null)
			tibiaL.targetRotation = Quaternion.Euler (-tibiaLRef.localEulerAngles.x, -tibiaLRef.localEulerAngles.y, -tibiaLRef.localEulerAngles.z);
		if (fibulaL != null)
			fibulaL.targetRotation = Quaternion.Euler (-fibulaLRef.localEulerAngles.y, -fibulaLRef.localEulerAngles.x, -fibulaLRef.localEulerAngles.z);			
		if (footL != null)
			footL.targetRotation = Quaternion.Euler (-footLRef.localEulerAngles.y, -footLRef.localEulerAngles.x, -footLRef.localEulerAngles.z);	
			
		if (tibiaR != null)
			tibiaR.targetRotation = Quaternion.Euler (-tibiaRRef.localEulerAngles.x, -tibiaRRef.localEulerAngles.y, -tibiaRRef.localEulerAngles.z);
		if (fibulaR != null)
			fibulaR.targetRotation = Quaternion.Euler (-fibulaRRef.localEulerAngles.y, -fibulaRRef.localEulerAngles.x, -fibulaRRef.localEulerAngles.z);			
		if (footR != null)
			footR.targetRotation = Quaternion.Euler (-footRRef.localEulerAngles.y, -footRRef.localEulerAngles.x, -footRRef.localEulerAngles.z);			
			
		if (neck1 != null)
			neck1.targetRotation = Quaternion.Euler (-neck1Ref.localEulerAngles.x, -neck1Ref.localEulerAngles.y, -neck1Ref.localEulerAngles.z);
		if (neck2 != null)
			neck2.targetRotation = Quaternion.Euler (-neck2Ref.localEulerAngles.x, -neck2Ref.localEulerAngles.y, -neck2Ref.localEulerAngles.z);
		if (neck3 != null)
			neck3.targetRotation = Quaternion.Euler (-neck3Ref.localEulerAngles.x, -neck3Ref.localEulerAngles.y, -neck3Ref.localEulerAngles.z);
		if (head != null)
			head.targetRotation = Quaternion.Euler (-headRef.localEulerAngles.x, -headRef.localEulerAngles.y, -headRef.localEulerAngles.z);
		if (jaw != null)
			jaw.targetRotation = new Quaternion(-jawRef.localRotation.x, -jawRef.localRotation.y, -jawRef.localRotation.z, jawRef.localRotation.w);
		
		if (frontSpine != null)
			frontSpine.targetRotation = Quaternion.Euler (-frontSpineRef.localEulerAngles.x, -frontSpineRef.localEulerAngles.y, -frontSpineRef.localEulerAngles.z);
			
		if (tail1 != null)
			tail1.targetRotation = Quaternion.Euler (tail1Ref.localEulerAngles.x, -tail1Ref.localEulerAngles.y, tail1Ref.localEulerAngles.z);
	}
}
