/*
 * Each physics step, it copies the local rotations of reference transforms into the target
 * rotations of matching configurable joints, so the physical body follows an animated pose. Tibia,
 * neck and head targets use the negated Euler angles. Fibula targets swap the x and y angles. The
 * front spine target reorders the angles as negated z, then y, then x. Any joint left null is
 * skipped. The reference transforms are read without a null check, so each joint that is set needs
 * its reference assigned.
 */
using UnityEngine;

public class MAJointAngleCopy : MonoBehaviour
{
    /// <summary>
    /// Reference transforms, read only through localEulerAngles, each paired with the joint of the
    /// same name below.
    /// </summary>
    public Transform frontTibiaRRef;
    public Transform frontFibulaRRef;
    public Transform frontTibiaLRef;
    public Transform frontFibulaLRef;
    public Transform backTibiaRRef;
    public Transform backFibulaRRef;
    public Transform backTibiaLRef;
    public Transform backFibulaLRef;
    public Transform neckRef;
    public Transform headRef;
    public Transform frontSpineRef;


    /// <summary>
    /// Joints whose targetRotation is written every FixedUpdate; a null joint is left alone.
    /// </summary>
    public ConfigurableJoint frontTibiaR;
    public ConfigurableJoint frontFibulaR;
    public ConfigurableJoint frontTibiaL;
    public ConfigurableJoint frontFibulaL;
    public ConfigurableJoint backTibiaR;
    public ConfigurableJoint backFibulaR;
    public ConfigurableJoint backTibiaL;
    public ConfigurableJoint backFibulaL;
    public ConfigurableJoint neck;
    public ConfigurableJoint head;
    public ConfigurableJoint frontSpine;

    void FixedUpdate()
    {
        // Negated angles: a reference at (10, 0, 0) gives a target of Euler(-10, 0, 0).
        if(frontTibiaR!=null)
            frontTibiaR.targetRotation = Quaternion.Euler(-frontTibiaRRef.localEulerAngles);

        if(frontTibiaL!=null)
            frontTibiaL.targetRotation = Quaternion.Euler(-frontTibiaLRef.localEulerAngles);

        if(backTibiaR!=null)
            backTibiaR.targetRotation = Quaternion.Euler(-backTibiaRRef.localEulerAngles);

        if(backTibiaL!=null)
            backTibiaL.targetRotation = Quaternion.Euler(-backTibiaLRef.localEulerAngles);

        if(neck!=null)
            neck.targetRotation = Quaternion.Euler(-neckRef.localEulerAngles);

        if(head!=null)
            head.targetRotation = Quaternion.Euler(-headRef.localEulerAngles);

        // Swapping x and y: a reference at (10, 20, 30) gives a target of Euler(20, 10, 30).
        if(frontFibulaR!=null)
            frontFibulaR.targetRotation = Quaternion.Euler(frontFibulaRRef.localEulerAngles.y, frontFibulaRRef.localEulerAngles.x, frontFibulaRRef.localEulerAngles.z);

        if(frontFibulaL!=null)
            frontFibulaL.targetRotation = Quaternion.Euler(frontFibulaLRef.localEulerAngles.y, frontFibulaLRef.localEulerAngles.x, frontFibulaLRef.localEulerAngles.z);

        if(backFibulaR!=null)
            backFibulaR.targetRotation = Quaternion.Euler(backFibulaRRef.localEulerAngles.y, backFibulaRRef.localEulerAngles.x, backFibulaRRef.localEulerAngles.z);

        if(backFibulaL!=null)
            backFibulaL.targetRotation = Quaternion.Euler(backFibulaLRef.localEulerAngles.y, backFibulaLRef.localEulerAngles.x, backFibulaLRef.localEulerAngles.z);

        // A reference at (10, 20, 30) gives a target of Euler(-30, 20, 10).
        if(frontSpine!=null)
            frontSpine.targetRotation = Quaternion.Euler(-frontSpineRef.localEulerAngles.z, frontSpineRef.localEulerAngles.y, frontSpineRef.localEulerAngles.x);
    }

}
