/*
 * Each physics step, copies the local rotation of every reference Transform into the
 * targetRotation of its matching ConfigurableJoint, so the joint drives pull the physical body
 * toward the animated pose. Legs, neck, head, jaw and front spine receive the conjugated rotation,
 * while the five tail joints receive it unchanged. Each joint is null-checked but its reference is
 * not, so every assigned joint needs its reference assigned too.
 */
using UnityEngine;

public class SauropodJointAngleCopy : MonoBehaviour {

    //Should all work with joints not swinging arount their z-axis, could cause unwanted results 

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
    public Transform neck4Ref;
    public Transform neck5Ref;
    public Transform neck6Ref;
    public Transform headRef;
    public Transform jawRef;

    public Transform frontSpineRef;

    public Transform tail1Ref;
    public Transform tail2Ref;
    public Transform tail3Ref;
    public Transform tail4Ref;
    public Transform tail5Ref;

    /// <summary>
    /// Joints to drive; each pairs with the Ref Transform that has the same name prefix.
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
    public ConfigurableJoint neck4;
    public ConfigurableJoint neck5;
    public ConfigurableJoint neck6;
    public ConfigurableJoint head;
    public ConfigurableJoint jaw;

    public ConfigurableJoint frontSpine;

    public ConfigurableJoint tail1;
    public ConfigurableJoint tail2;
    public ConfigurableJoint tail3;
    public ConfigurableJoint tail4;
    public ConfigurableJoint tail5;


    /// <summary>
    /// Running in FixedUpdate keeps the targets in step with physics steps rather than frame rate.
    /// A joint that is unassigned or has been destroyed compares equal to null under Unity object
    /// equality, so it is skipped.
    /// </summary>
    private void FixedUpdate()
    {
        if (backTibiaL != null)
        {
            // Negating x, y and z while keeping w conjugates the quaternion, which for a unit
            // rotation is its inverse. Example: a reference turned 30 degrees about x has
            // localRotation (0.259, 0, 0, 0.966), and the target becomes (-0.259, 0, 0, 0.966), 30
            // degrees the other way.
            backTibiaL.targetRotation = new Quaternion(-backTibiaLRef.localRotation.x, -backTibiaLRef.localRotation.y, -backTibiaLRef.localRotation.z, backTibiaLRef.localRotation.w);
        }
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

        // Front legs use the same conjugation as the back legs.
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

        // Neck segments, head and jaw are inverted in the same way.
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
        if (neck4 != null)
        {
            neck4.targetRotation = new Quaternion(-neck4Ref.localRotation.x, -neck4Ref.localRotation.y, -neck4Ref.localRotation.z, neck4Ref.localRotation.w);
        }
        if (neck5 != null)
        {
            neck5.targetRotation = new Quaternion(-neck5Ref.localRotation.x, -neck5Ref.localRotation.y, -neck5Ref.localRotation.z, neck5Ref.localRotation.w);
        }
        if (neck6 != null)
        {
            neck6.targetRotation = new Quaternion(-neck6Ref.localRotation.x, -neck6Ref.localRotation.y, -neck6Ref.localRotation.z, neck6Ref.localRotation.w);
        }
        if (head != null)
        {
            head.targetRotation = new Quaternion(-headRef.localRotation.x, -headRef.localRotation.y, -headRef.localRotation.z, headRef.localRotation.w);
        }
        if (jaw != null)
        {
            jaw.targetRotation = new Quaternion(-jawRef.localRotation.x, -jawRef.localRotation.y, -jawRef.localRotation.z, jawRef.localRotation.w);
        }

        // The front spine is the one spine joint this component drives.
        if (frontSpine != null)
        {
            frontSpine.targetRotation = new Quaternion(-frontSpineRef.localRotation.x, -frontSpineRef.localRotation.y, -frontSpineRef.localRotation.z, frontSpineRef.localRotation.w);
        }

        // Tail joints take the reference rotation with no sign flip, so the same 30 degree
        // reference gives a target of (0.259, 0, 0, 0.966); changing either group's sign
        // convention reverses the direction that group bends.
        if (tail1 != null)
        {
            tail1.targetRotation = new Quaternion(tail1Ref.localRotation.x, tail1Ref.localRotation.y, tail1Ref.localRotation.z, tail1Ref.localRotation.w);
        }
        if (tail2 != null)
        {
            tail2.targetRotation = new Quaternion(tail2Ref.localRotation.x, tail2Ref.localRotation.y, tail2Ref.localRotation.z, tail2Ref.localRotation.w);
        }
        if (tail3 != null)
        {
            tail3.targetRotation = new Quaternion(tail3Ref.localRotation.x, tail3Ref.localRotation.y, tail3Ref.localRotation.z, tail3Ref.localRotation.w);
        }
        if (tail4 != null)
        {
            tail4.targetRotation = new Quaternion(tail4Ref.localRotation.x, tail4Ref.localRotation.y, tail4Ref.localRotation.z, tail4Ref.localRotation.w);
        }
        if (tail5 != null)
        {
            tail5.targetRotation = new Quaternion(tail5Ref.localRotation.x, tail5Ref.localRotation.y, tail5Ref.localRotation.z, tail5Ref.localRotation.w);
        }
    }
}
