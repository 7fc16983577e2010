/*
 * Each physics step, drives up to 15 ConfigurableJoints from the local rotations of paired
 * reference transforms by setting each joint's targetRotation. The angular drive then pulls the
 * body toward that pose over later steps rather than snapping it. The newGorillas flag chooses one
 * of two conversions. One negates the quaternion's vector part, which gives the inverse rotation.
 * The other negates Euler angles and, for some bones, swaps their axes. Only the joint is checked
 * for null before its reference is read.
 */
using UnityEngine;

public class JointAngleCopyPrimates : MonoBehaviour
{
    /// <summary>
    /// Reference bones whose localRotation or localEulerAngles are read. Each one pairs with the
    /// same-named joint below.
    /// </summary>
    public Transform tibiaLRef;
    public Transform fibulaLRef;
    public Transform footLRef;
    public Transform tibiaRRef;
    public Transform fibulaRRef;
    public Transform footRRef;
    public Transform upperArmLRef;
    public Transform lowerArmLRef;
    public Transform fistLRef;
    public Transform upperArmRRef;
    public Transform lowerArmRRef;
    public Transform fistRRef;
    public Transform neckRef;
    public Transform headRef;
    public Transform upperSpineRef;


    /// <summary>
    /// Joints whose targetRotation is rewritten each step. Only bones with a joint assigned are
    /// driven.
    /// </summary>
    public ConfigurableJoint tibiaL;
    public ConfigurableJoint fibulaL;
    public ConfigurableJoint footL;
    public ConfigurableJoint tibiaR;
    public ConfigurableJoint fibulaR;
    public ConfigurableJoint footR;
    public ConfigurableJoint upperArmL;
    public ConfigurableJoint lowerArmL;
    public ConfigurableJoint fistL;
    public ConfigurableJoint upperArmR;
    public ConfigurableJoint lowerArmR;
    public ConfigurableJoint fistR;
    public ConfigurableJoint neck;
    public ConfigurableJoint head;
    public ConfigurableJoint upperSpine;
    /// <summary>
    /// When true, the quaternion branch is used. When false, the Euler-angle branch is used.
    /// </summary>
    public bool newGorillas;

    /// <summary>
    /// Each joint's write stands alone, so the order of the blocks within a branch does not change
    /// the result.
    /// </summary>
    void FixedUpdate()
    {
        if (newGorillas == true)
        {
            if (tibiaR != null)
            {
                // Keeping w and negating x, y and z forms the conjugate, which for a unit
                // quaternion is the inverse rotation. For example, 90 degrees about x, (0.707, 0,
                // 0, 0.707), becomes (-0.707, 0, 0, 0.707), which is -90 degrees about x.
                tibiaR.targetRotation = new Quaternion(-tibiaRRef.localRotation.x, -tibiaRRef.localRotation.y,
                    -tibiaRRef.localRotation.z, tibiaRRef.localRotation.w);
            }
            if (fibulaR != null)
            {
                fibulaR.targetRotation = new Quaternion(-fibulaRRef.localRotation.x, -fibulaRRef.localRotation.y,
                    -fibulaRRef.localRotation.z, fibulaRRef.localRotation.w);
            }
            if (footR != null)
            {
                footR.targetRotation = new Quaternion(-footRRef.localRotation.x, -footRRef.localRotation.y,
                    -footRRef.localRotation.z, footRRef.localRotation.w);
            }



            if (tibiaL != null)
            {
                tibiaL.targetRotation = new Quaternion(-tibiaLRef.localRotation.x, -tibiaLRef.localRotation.y,
                    -tibiaLRef.localRotation.z, tibiaLRef.localRotation.w);
            }
            if (fibulaL != null)
            {
                fibulaL.targetRotation = new Quaternion(-fibulaLRef.localRotation.x, -fibulaLRef.localRotation.y,
                    -fibulaLRef.localRotation.z, fibulaLRef.localRotation.w);
            }
            if (footL != null)
            {
                footL.targetRotation = new Quaternion(-footLRef.localRotation.x, -footLRef.localRotation.y,
                    -footLRef.localRotation.z, footLRef.localRotation.w);
            }

            if (upperArmR != null)
            {
                upperArmR.targetRotation = new Quaternion(-upperArmRRef.localRotation.x, -upperArmRRef.localRotation.y,
                    -upperArmRRef.localRotation.z, upperArmRRef.localRotation.w);
            }
            if (upperArmL != null)
            {
                upperArmL.targetRotation = new Quaternion(-upperArmLRef.localRotation.x, -upperArmLRef.localRotation.y,
                    -upperArmLRef.localRotation.z, upperArmLRef.localRotation.w);
            }
            if (fistL != null)
            {
                fistL.targetRotation = new Quaternion(-fistLRef.localRotation.x, -fistLRef.localRotation.y,
                    -fistLRef.localRotation.z, fistLRef.localRotation.w);
            }



            if (lowerArmR != null)
            {
                // The lower arms also swap axes: the new x is -z and the new z is x. A reference
                // of 90 degrees about x, (0.707, 0, 0, 0.707), becomes (0, 0, 0.707, 0.707), which
                // is 90 degrees about z.
                lowerArmR.targetRotation = new Quaternion(-lowerArmRRef.localRotation.z, -lowerArmRRef.localRotation.y,
                    lowerArmRRef.localRotation.x, lowerArmRRef.localRotation.w);
            }
            if (lowerArmL != null)
            {
                lowerArmL.targetRotation = new Quaternion(-lowerArmLRef.localRotation.z, -lowerArmLRef.localRotation.y,
                    lowerArmLRef.localRotation.x, lowerArmLRef.localRotation.w);
            }
            if (fistR != null)
            {
                fistR.targetRotation = new Quaternion(-fistRRef.localRotation.x, -fistRRef.localRotation.y,
                    -fistRRef.localRotation.z, fistRRef.localRotation.w);
            }
            if (upperSpine != null)
            {
                upperSpine.targetRotation = new Quaternion(-upperSpineRef.localRotation.x, -upperSpineRef.localRotation.y,
                    -upperSpineRef.localRotation.z, upperSpineRef.localRotation.w);
            }
            if (neck != null)
            {
                neck.targetRotation = new Quaternion(-neckRef.localRotation.x, -neckRef.localRotation.y,
                    -neckRef.localRotation.z, neckRef.localRotation.w);
            }
            if (head != null)
            {
                head.targetRotation = new Quaternion(-headRef.localRotation.x, -headRef.localRotation.y,
                    -headRef.localRotation.z, headRef.localRotation.w);
            }
        } else
        {
            if (tibiaR != null)
            {
                // localEulerAngles reports values from 0 to 360, so negating 350 gives -350, which
                // is the same angle as +10. For a turn about one axis this matches the inverse,
                // like the quaternion branch. For combined axes it does not, because
                // Quaternion.Euler applies z, then x, then y, and negating the angles does not
                // reverse that order.
                tibiaR.targetRotation = Quaternion.Euler(-tibiaRRef.localEulerAngles.x, -tibiaRRef.localEulerAngles.y,
                    -tibiaRRef.localEulerAngles.z);
            }
            if (fibulaR != null)
            {
                // The reference's y angle, negated, drives x, and its x angle drives y. For
                // example, a reference at 30 degrees about y gives -30 degrees about x. The upper
                // arms, upper spine and head use the same mapping.
                fibulaR.targetRotation = Quaternion.Euler(-fibulaRRef.localEulerAngles.y, fibulaRRef.localEulerAngles.x,
                    -fibulaRRef.localEulerAngles.z);
            }
            if (footR != null)
            {
                footR.targetRotation = Quaternion.Euler(-footRRef.localEulerAngles.x, -footRRef.localEulerAngles.y,
                    -footRRef.localEulerAngles.z);
            }



            if (tibiaL != null)
            {
                tibiaL.targetRotation = Quaternion.Euler(-tibiaLRef.localEulerAngles.x, -tibiaLRef.localEulerAngles.y,
                    -tibiaLRef.localEulerAngles.z);
            }
            if (fibulaL != null)
            {
                fibulaL.targetRotation = Quaternion.Euler(-fibulaLRef.localEulerAngles.y, fibulaLRef.localEulerAngles.x,
                    -fibulaLRef.localEulerAngles.z);
            }
            if (footL != null)
            {
                footL.targetRotation = Quaternion.Euler(-footLRef.localEulerAngles.x, -footLRef.localEulerAngles.y,
                    -footLRef.localEulerAngles.z);
            }

            if (upperArmR != null)
            {
                upperArmR.targetRotation = Quaternion.Euler(-upperArmRRef.localEulerAngles.y, upperArmRRef.localEulerAngles.x,
                    -upperArmRRef.localEulerAngles.z);
            }
            if (upperArmL != null)
            {
                upperArmL.targetRotation = Quaternion.Euler(-upperArmLRef.localEulerAngles.y, upperArmLRef.localEulerAngles.x,
                    -upperArmLRef.localEulerAngles.z);
            }
            if (lowerArmR != null)
            {
                // The lower arms map the angles the other way round: x comes from -z, y stays
                // negated, and z comes from -x.
                lowerArmR.targetRotation = Quaternion.Euler(-lowerArmRRef.localEulerAngles.z, -lowerArmRRef.localEulerAngles.y
                    , -lowerArmRRef.localEulerAngles.x);
            }
            if (lowerArmL != null)
            {
                lowerArmL.targetRotation = Quaternion.Euler(-lowerArmLRef.localEulerAngles.z, -lowerArmLRef.localEulerAngles.y
                    , -lowerArmLRef.localEulerAngles.x);
            }
            if (upperSpine != null)
            {
                upperSpine.targetRotation = Quaternion.Euler(-upperSpineRef.localEulerAngles.y, upperSpineRef.localEulerAngles.x,
                    -upperSpineRef.localEulerAngles.z);
            }
            if (neck != null)
            {
                neck.targetRotation = Quaternion.Euler(-neckRef.localEulerAngles);
            }
            if (head != null)
            {
                head.targetRotation = Quaternion.Euler(-headRef.localEulerAngles.y, headRef.localEulerAngles.x,
                    -headRef.localEulerAngles.z);
            }
        }
        
    }
}
