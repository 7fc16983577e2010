/*
 * Copies animated reference poses onto physics joints. Each reference transform's local rotation
 * is converted by getRotation into the target rotation of its matching ConfigurableJoint, and the
 * joint drives then pull the body toward that pose.
 */
using static Util;
using UnityEngine;

public class NFTJointAngleCopy : AnimJointAngleCopy
{
	public Transform tibiaLRef; // the reference to copy form

	public Transform fibulaLRef;

	public Transform footLRef;

	public Transform tibiaRRef;

	public Transform fibulaRRef;

	public Transform footRRef;

	public Transform torsoTopRef;

	public Transform neckRef;

	public ConfigurableJoint tibiaL; // the joint to copy angle onto

	public ConfigurableJoint fibulaL;

	public ConfigurableJoint footL;

	public ConfigurableJoint tibiaR;

	public ConfigurableJoint fibulaR;

	public ConfigurableJoint footR;

	public ConfigurableJoint torsoTop;

	public ConfigurableJoint armL;

	public ConfigurableJoint armR;

	public ConfigurableJoint neck;


	/// <summary>
	/// Runs in FixedUpdate so the targets change in step with physics; it updates eight joints,
	/// each matched one-to-one with a Ref transform.
	/// </summary>
	void FixedUpdate()
	{
		tibiaL.targetRotation = getRotation(tibiaLRef.localRotation);
		fibulaL.targetRotation = getRotation(fibulaLRef.localRotation);
		footL.targetRotation = getRotation(footLRef.localRotation);

		tibiaR.targetRotation = getRotation(tibiaRRef.localRotation);
		fibulaR.targetRotation = getRotation(fibulaRRef.localRotation);
		footR.targetRotation = getRotation(footRRef.localRotation);

		torsoTop.targetRotation = getRotation(torsoTopRef.localRotation);

		neck.targetRotation = getRotation(neckRef.localRotation);
    }
}
