/*
 * Drives the physics joints toward an animated pose. On each physics step it reads the local
 * rotation of thirteen reference transforms, passes each through the inherited getRotation and
 * writes the result into the matching ConfigurableJoint's targetRotation. How hard each joint
 * follows its target is set separately by CarcaJointStrengthControl, which reaches all 25 joints
 * through this object. The six tail joints and six arm joints have no reference transform here, so
 * this class never updates their targets.
 */
using UnityEngine;

public class CarcaJointAngleCopy : AnimJointAngleCopy
{
    /// <summary>
    /// FixedUpdate reads all thirteen of these with no null check, so each one must be assigned.
    /// </summary>
    public Transform tibiaLRef;
    public Transform fibulaLRef;
    public Transform foot1LRef;
    public Transform foot2LRef;
    public Transform tibiaRRef;
    public Transform fibulaRRef;
    public Transform foot1RRef;
    public Transform foot2RRef;
    public Transform frontSpineRef;
    public Transform neck1Ref;
    public Transform neck2Ref;
    public Transform headRef;
    public Transform jawRef;

    public ConfigurableJoint tail6;
    public ConfigurableJoint tail5;
    public ConfigurableJoint tail4;
    public ConfigurableJoint tail3;
    public ConfigurableJoint tail2;
    public ConfigurableJoint tail1;
    public ConfigurableJoint tibiaL;
    public ConfigurableJoint fibulaL;
    public ConfigurableJoint foot1L;
    public ConfigurableJoint foot2L;
    public ConfigurableJoint tibiaR;
    public ConfigurableJoint fibulaR;
    public ConfigurableJoint foot1R;
    public ConfigurableJoint foot2R;
    public ConfigurableJoint frontSpine;
    public ConfigurableJoint arm1L;
    public ConfigurableJoint arm2L;
    public ConfigurableJoint arm3L;
    public ConfigurableJoint arm1R;
    public ConfigurableJoint arm2R;
    public ConfigurableJoint arm3R;
    public ConfigurableJoint neck1;
    public ConfigurableJoint neck2;
    public ConfigurableJoint head;
    public ConfigurableJoint jaw;

    /// <summary>
    /// Runs at the physics rate, so the targets are updated once per solver step. It stops for good
    /// once CarcaDamageProcessor destroys this component at death.
    /// </summary>
    void FixedUpdate()
    {
        tibiaL.targetRotation = getRotation(tibiaLRef.localRotation);
        fibulaL.targetRotation = getRotation(fibulaLRef.localRotation);
        foot1L.targetRotation = getRotation(foot1LRef.localRotation);
        foot2L.targetRotation = getRotation(foot2LRef.localRotation);
        tibiaR.targetRotation = getRotation(tibiaRRef.localRotation);
        fibulaR.targetRotation = getRotation(fibulaRRef.localRotation);
        foot1R.targetRotation = getRotation(foot1RRef.localRotation);
        foot2R.targetRotation = getRotation(foot2RRef.localRotation);
        frontSpine.targetRotation = getRotation(frontSpineRef.localRotation);
        neck1.targetRotation = getRotation(neck1Ref.localRotation);
        neck2.targetRotation = getRotation(neck2Ref.localRotation);
        head.targetRotation = getRotation(headRef.localRotation);
        jaw.targetRotation = getRotation(jawRef.localRotation);
    }    
}
