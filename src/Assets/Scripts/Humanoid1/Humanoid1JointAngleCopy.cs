/*
 * Each physics step copies the local rotation of six reference transforms into the target rotation
 * of the matching leg joints. It negates x, y and z, which for a unit quaternion gives the inverse
 * rotation. A joint whose field is null is skipped, so joints can be removed one by one.
 */
using UnityEngine;

public class Humanoid1JointAngleCopy : MonoBehaviour
{
	public Transform tibiaLRef, fibulaLRef, footLRef;
	public Transform tibiaRRef, fibulaRRef, footRRef;
	public ConfigurableJoint tibiaL, fibulaL, footL;
	public ConfigurableJoint tibiaR, fibulaR, footR;

	void FixedUpdate()
	{
		// For example, a reference rotation (0.1, 0, 0, 0.995) becomes the target (-0.1, 0, 0,
		// 0.995).
		if (tibiaL != null)
			tibiaL.targetRotation = new Quaternion(-tibiaLRef.localRotation.x, -tibiaLRef.localRotation.y, -tibiaLRef.localRotation.z, tibiaLRef.localRotation.w);

		if (fibulaL != null)
		{
			fibulaL.targetRotation = new Quaternion(-fibulaLRef.localRotation.x, -fibulaLRef.localRotation.y, -fibulaLRef.localRotation.z, fibulaLRef.localRotation.w);
		}

		if (footL != null)
			footL.targetRotation = new Quaternion(-footLRef.localRotation.x, -footLRef.localRotation.y, -footLRef.localRotation.z, footLRef.localRotation.w);

		if (tibiaR != null)
			tibiaR.targetRotation = new Quaternion(-tibiaRRef.localRotation.x, -tibiaRRef.localRotation.y, -tibiaRRef.localRotation.z, tibiaRRef.localRotation.w);

		if (fibulaR != null)
			fibulaR.targetRotation = new Quaternion(-fibulaRRef.localRotation.x, -fibulaRRef.localRotation.y, -fibulaRRef.localRotation.z, fibulaRRef.localRotation.w);

		if (footR != null)
			footR.targetRotation = new Quaternion(-footRRef.localRotation.x, -footRRef.localRotation.y, -footRRef.localRotation.z, footRRef.localRotation.w);
	}
}
