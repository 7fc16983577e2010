/*
 * Each physics step copies the local rotation of six reference transforms into the targetRotation
 * of the matching joints through the inherited getRotation, so the joint drives pull the physical
 * body toward the reference pose. The fin joints are not set here; they are listed for other
 * components, such as the strength control, to reach.
 */
using UnityEngine;

public class GreatWhiteSharkAngleCopy : AnimJointAngleCopy
{
	public Transform tail3Ref;
	public Transform tail2Ref;
	public Transform backSpineRef;
	public Transform frontSpine2Ref;
    public Transform headRef;
    public Transform jawRef;

    public ConfigurableJoint finTop;
	public ConfigurableJoint finBottom;
	public ConfigurableJoint tail3;
	public ConfigurableJoint tail2;
	public ConfigurableJoint backSpine;
	public ConfigurableJoint frontSpine2;
	public ConfigurableJoint topFin;
	public ConfigurableJoint leftFin;
	public ConfigurableJoint rightFin;
    public ConfigurableJoint head;
    public ConfigurableJoint jaw;

    /// <summary>
    /// Runs in FixedUpdate so targets change in step with the physics that uses them.
    /// </summary>
    void FixedUpdate()
    {
        tail3.targetRotation = getRotation(tail3Ref.localRotation);
        tail2.targetRotation = getRotation(tail2Ref.localRotation);
        backSpine.targetRotation = getRotation(backSpineRef.localRotation);
        frontSpine2.targetRotation = getRotation(frontSpine2Ref.localRotation);

        head.targetRotation = getRotation(headRef.localRotation);
        jaw.targetRotation = getRotation(jawRef.localRotation);
    }
}
