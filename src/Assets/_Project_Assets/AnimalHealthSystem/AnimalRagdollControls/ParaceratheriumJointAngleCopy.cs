/*
 * Makes this animal's physics joints follow a reference pose. On every physics step, each
 * ConfigurableJoint's target rotation is set from the local rotation of its matching reference
 * Transform. Fields are paired by name, for example backTibiaL with backTibiaLRef.
 * ParaceratheriumJointStrengthControl configures the drives that pull the bodies toward these
 * targets, using the joint fields of this same component. Destroying this component stops the
 * copying and leaves each joint at its last target.
 */
using UnityEngine;

public class ParaceratheriumJointAngleCopy : MonoBehaviour
{
    /// <summary>
    /// Reference transforms whose local rotations are read on each physics step. Each must be
    /// assigned whenever its paired joint is, because only the joint is null-checked.
    /// </summary>
    public Transform backTibiaLRef;
    public Transform backFibulaLRef;
    public Transform backFootLRef;
    public Transform backTibiaRRef;
    public Transform backFibulaRRef;
    public Transform backFootRRef;
    public Transform frontTibiaLRef;
    public Transform frontFibulaLRef;
    public Transform frontFootLRef;
    public Transform frontTibiaRRef;
    public Transform frontFibulaRRef;
    public Transform frontFootRRef;
    public Transform neck1Ref;
    public Transform neck2Ref;
    public Transform neck3Ref;
    public Transform headRef;
    public Transform frontSpineRef;
    /// <summary>
    /// Driven joints. Any joint left unassigned is skipped in FixedUpdate, but
    /// ParaceratheriumJointStrengthControl sets drives on these fields without null checks.
    /// </summary>
    public ConfigurableJoint backTibiaL;
    public ConfigurableJoint backFibulaL;
    public ConfigurableJoint backFootL;
    public ConfigurableJoint backTibiaR;
    public ConfigurableJoint backFibulaR;
    public ConfigurableJoint backFootR;
    public ConfigurableJoint frontTibiaL;
    public ConfigurableJoint frontFibulaL;
    public ConfigurableJoint frontFootL;
    public ConfigurableJoint frontTibiaR;
    public ConfigurableJoint frontFibulaR;
    public ConfigurableJoint frontFootR;
    public ConfigurableJoint neck1;
    public ConfigurableJoint neck2;
    public ConfigurableJoint neck3;
    public ConfigurableJoint head;
    public ConfigurableJoint frontSpine;

    // Does not copy back spine and tail for its instability without much benefits.
    void FixedUpdate()
    {
        // Negating x, y and z of a unit quaternion gives its inverse, so the target is the inverse
        // of the reference's local rotation. For a reference rotation of (0.1, 0.2, 0.3, 0.927),
        // the joint gets (-0.1, -0.2, -0.3, 0.927). A rotation and its inverse share an axis but
        // have opposite angles, so dropping the negation would turn the joint the other way.
        if (backTibiaL != null)
        {
            backTibiaL.targetRotation = new Quaternion(-backTibiaLRef.localRotation.x, -backTibiaLRef.localRotation.y, -backTibiaLRef.localRotation.z, backTibiaLRef.localRotation.w);
        }
        
        // Each block reads only its own reference and writes only its own joint, so the order of
        // the blocks has no effect.
        if (backFibulaL != null)
        {
            backFibulaL.targetRotation = new Quaternion(-backFibulaLRef.localRotation.x, -backFibulaLRef.localRotation.y, -backFibulaLRef.localRotation.z, backFibulaLRef.localRotation.w);
        }
        
        if (backFootL != null)
        {
            backFootL.targetRotation = new Quaternion(-backFootLRef.localRotation.x, -backFootLRef.localRotation.y, -backFootLRef.localRotation.z, backFootLRef.localRotation.w);
        }
        
        if (backTibiaR != null)
        {
            backTibiaR.targetRotation = new Quaternion(-backTibiaRRef.localRotation.x, -backTibiaRRef.localRotation.y, -backTibiaRRef.localRotation.z, backTibiaRRef.localRotation.w);
        }
        
        if (backFibulaR != null)
        {
            backFibulaR.targetRotation = new Quaternion(-backFibulaRRef.localRotation.x, -backFibulaRRef.localRotation.y, -backFibulaRRef.localRotation.z, backFibulaRRef.localRotation.w);
        }
        
        if (backFootR != null)
        {
            backFootR.targetRotation = new Quaternion(-backFootRRef.localRotation.x, -backFootRRef.localRotation.y, -backFootRRef.localRotation.z, backFootRRef.localRotation.w);
        }
        
        if (frontTibiaL != null)
        {
            frontTibiaL.targetRotation = new Quaternion(-frontTibiaLRef.localRotation.x, -frontTibiaLRef.localRotation.y, -frontTibiaLRef.localRotation.z, frontTibiaLRef.localRotation.w);
        }
        
        if (frontFibulaL != null)
        {
            frontFibulaL.targetRotation = new Quaternion(-frontFibulaLRef.localRotation.x, -frontFibulaLRef.localRotation.y, -frontFibulaLRef.localRotation.z, frontFibulaLRef.localRotation.w);
        }
        
        if (frontFootL != null)
        {
            frontFootL.targetRotation = new Quaternion(-frontFootLRef.localRotation.x, -frontFootLRef.localRotation.y, -frontFootLRef.localRotation.z, frontFootLRef.localRotation.w);
        }
        
        if (frontTibiaR != null)
        {
            frontTibiaR.targetRotation = new Quaternion(-frontTibiaRRef.localRotation.x, -frontTibiaRRef.localRotation.y, -frontTibiaRRef.localRotation.z, frontTibiaRRef.localRotation.w);
        }
        
        if (frontFibulaR != null)
        {
            frontFibulaR.targetRotation = new Quaternion(-frontFibulaRRef.localRotation.x, -frontFibulaRRef.localRotation.y, -frontFibulaRRef.localRotation.z, frontFibulaRRef.localRotation.w);
        }
        
        if (frontFootR != null)
        {
            frontFootR.targetRotation = new Quaternion(-frontFootRRef.localRotation.x, -frontFootRRef.localRotation.y, -frontFootRRef.localRotation.z, frontFootRRef.localRotation.w);
        }
        
        if (neck1 != null)
        {
            neck1.targetRotation = new Quaternion(-neck1Ref.localRotation.x, -neck1Ref.localRotation.y, -neck1Ref.localRotation.z, neck1Ref.localRotation.w);
        }
        
        if (neck2 != null)
        {
            neck2.targetRotation = new Quaternion(-neck2Ref.localRotation.x, -neck2Ref.localRotation.y, -neck2Ref.localRotation.z, neck2Ref.localRotation.w);
        }
        
        if (neck3 != null)
        {
            neck3.targetRotation = new Quaternion(-neck3Ref.localRotation.x, -neck3Ref.localRotation.y, -neck3Ref.localRotation.z, neck3Ref.localRotation.w);
        }
        
        if (head != null)
        {
            head.targetRotation = new Quaternion(-headRef.localRotation.x, -headRef.localRotation.y, -headRef.localRotation.z, headRef.localRotation.w);
        }

        if (frontSpine != null)
        {
            frontSpine.targetRotation = new Quaternion(-frontSpineRef.localRotation.x, -frontSpineRef.localRotation.y, -frontSpineRef.localRotation.z, frontSpineRef.localRotation.w);
        }
    }
}
