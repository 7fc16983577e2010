/*
 * Each physics step sets the ass joint's target rotation to the conjugate of assRef's local
 * rotation.
 */
using UnityEngine;

public class SaberToothedSpiderAngleCopy : MonoBehaviour
{
	public Transform assRef;

	public ConfigurableJoint ass;

	private void FixedUpdate()
    {
		if(ass != null)
		{
			ass.targetRotation = new Quaternion(- assRef.localRotation.x, - assRef.localRotation.y, - assRef.localRotation.z, assRef.localRotation.w);
		}
    }
}
