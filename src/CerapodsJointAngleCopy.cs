/*
 * Drives a ragdoll's physics joints to follow a set of reference transforms. Every physics step,
 * each assigned ConfigurableJoint gets a targetRotation built from the local rotation of its
 * paired Ref transform. The newType flag picks one of two conversions. One is a quaternion
 * conversion that yields the inverse of the local rotation. The other is an Euler-angle conversion
 * that negates the angles and, for some bones, swaps the X and Y angles. The strength controller
 * reads its joints from this component, so the joint references here are shared with it.
 */
using UnityEngine;

public class CerapodsJointAngleCopy : MonoBehaviour
{
    /// <summary>
    /// Source transforms, read only through localRotation or localEulerAngles, so only their
    /// rotation relative to their own parent matters; each pairs by name with a joint field below.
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
    public Transform neckRef;
    public Transform headRef;
    public Transform jawRef;
    public Transform frontSpineRef;
    public Transform tail1Ref;
    public Transform tail2Ref;
    public Transform tail3Ref;
    public Transform tail4Ref;
    public Transform tail5Ref;

    /// <summary>
    /// Joints whose targetRotation is overwritten every physics step; a null joint is skipped,
    /// which lets a rig leave out bones it lacks.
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
    public ConfigurableJoint neck;
    public ConfigurableJoint head;
    public ConfigurableJoint jaw;
    public ConfigurableJoint frontSpine;
    public ConfigurableJoint tail1;
    public ConfigurableJoint tail2;
    public ConfigurableJoint tail3;
    public ConfigurableJoint tail4;
    public ConfigurableJoint tail5;

    /// <summary>
    /// True selects the quaternion conversion, false the Euler-angle one with per-bone axis swaps;
    /// it is read every step, so switching it at runtime takes effect on the next physics step.
    /// </summary>
    public bool newType;

    /// <summary>
    /// Runs in FixedUpdate so each new target is in place for the physics step that drives the
    /// joints toward it. Only the joint is tested for null, so every joint that is assigned needs
    /// its Ref transform assigned too.
    /// </summary>
    private void FixedUpdate()
    {
        if (newType)
        {
            if (backTibiaL != null)
            {
                // Building (x, y, z, -w) gives the same rotation as the conjugate (-x, -y, -z, w),
                // so the target is the inverse of the reference's local rotation. Example: 90
                // degrees about X is (0.707, 0, 0, 0.707), which becomes (0.707, 0, 0, -0.707),
                // that is -90 degrees about X.
                backTibiaL.targetRotation = new Quaternion(backTibiaLRef.localRotation.x, backTibiaLRef.localRotation.y, backTibiaLRef.localRotation.z, -backTibiaLRef.localRotation.w);
            }
            if (backFibulaL != null)
            {
                backFibulaL.targetRotation = new Quaternion(backFibulaLRef.localRotation.x, backFibulaLRef.localRotation.y, backFibulaLRef.localRotation.z, -backFibulaLRef.localRotation.w);
            }
            if (backFootL != null)
            {
                backFootL.targetRotation = new Quaternion(backFootLRef.localRotation.x, backFootLRef.localRotation.y, backFootLRef.localRotation.z, -backFootLRef.localRotation.w);
            }
            if (backTibiaR != null)
            {
                backTibiaR.targetRotation = new Quaternion(backTibiaRRef.localRotation.x, backTibiaRRef.localRotation.y, backTibiaRRef.localRotation.z, -backTibiaRRef.localRotation.w);
            }
            if (backFibulaR != null)
            {
                backFibulaR.targetRotation = new Quaternion(backFibulaRRef.localRotation.x, backFibulaRRef.localRotation.y, backFibulaRRef.localRotation.z, -backFibulaRRef.localRotation.w);
            }
            if (backFootR != null)
            {
                backFootR.targetRotation = new Quaternion(backFootRRef.localRotation.x, backFootRRef.localRotation.y, backFootRRef.localRotation.z, -backFootRRef.localRotation.w);
            }
            if (frontTibiaL != null)
            {
                frontTibiaL.targetRotation = new Quaternion(frontTibiaLRef.localRotation.x, frontTibiaLRef.localRotation.y, frontTibiaLRef.localRotation.z, -frontTibiaLRef.localRotation.w);
            }
            if (frontFibulaL != null)
            {
                frontFibulaL.targetRotation = new Quaternion(frontFibulaLRef.localRotation.x, frontFibulaLRef.localRotation.y, frontFibulaLRef.localRotation.z, -frontFibulaLRef.localRotation.w);
            }
            if (frontFootL != null)
            {
                frontFootL.targetRotation = new Quaternion(frontFootLRef.localRotation.x, frontFootLRef.localRotation.y, frontFootLRef.localRotation.z, -frontFootLRef.localRotation.w);
            }
            if (frontTibiaR != null)
            {
                frontTibiaR.targetRotation = new Quaternion(frontTibiaRRef.localRotation.x, frontTibiaRRef.localRotation.y, frontTibiaRRef.localRotation.z, -frontTibiaRRef.localRotation.w);
            }
            if (frontFibulaR != null)
            {
                frontFibulaR.targetRotation = new Quaternion(frontFibulaRRef.localRotation.x, frontFibulaRRef.localRotation.y, frontFibulaRRef.localRotation.z, -frontFibulaRRef.localRotation.w);
            }
            if (frontFootR != null)
            {
                frontFootR.targetRotation = new Quaternion(frontFootRRef.localRotation.x, frontFootRRef.localRotation.y, frontFootRRef.localRotation.z, -frontFootRRef.localRotation.w);
            }
            // Neck, head, jaw and spine use the same inverse mapping as the legs in this branch;
            // no bone gets an axis swap here, unlike the Euler branch.
            if (neck != null)
            {
                neck.targetRotation = new Quaternion(neckRef.localRotation.x, neckRef.localRotation.y, neckRef.localRotation.z, -neckRef.localRotation.w);
            }
            if (head != null)
            {
                head.targetRotation = new Quaternion(headRef.localRotation.x, headRef.localRotation.y, headRef.localRotation.z, -headRef.localRotation.w);
            }
            if (jaw != null)
            {
                // The strength controller never sets the jaw's drive, so the jaw moves toward this
                // target with whatever drive its joint already has.
                jaw.targetRotation = new Quaternion(jawRef.localRotation.x, jawRef.localRotation.y, jawRef.localRotation.z, -jawRef.localRotation.w);
            }
            if (frontSpine != null)
            {
                frontSpine.targetRotation = new Quaternion(frontSpineRef.localRotation.x, frontSpineRef.localRotation.y, frontSpineRef.localRotation.z, -frontSpineRef.localRotation.w);
            }
            // The tail segments are handled one by one and independently of each other, so any
            // subset of them may be assigned.
            if (tail1 != null)
            {
                tail1.targetRotation = new Quaternion(tail1Ref.localRotation.x, tail1Ref.localRotation.y, tail1Ref.localRotation.z, -tail1Ref.localRotation.w);
            }
            if (tail2 != null)
            {
                tail2.targetRotation = new Quaternion(tail2Ref.localRotation.x, tail2Ref.localRotation.y, tail2Ref.localRotation.z, -tail2Ref.localRotation.w);
            }
            if (tail3 != null)
            {
                tail3.targetRotation = new Quaternion(tail3Ref.localRotation.x, tail3Ref.localRotation.y, tail3Ref.localRotation.z, -tail3Ref.localRotation.w);
            }
            if (tail4 != null)
            {
                tail4.targetRotation = new Quaternion(tail4Ref.localRotation.x, tail4Ref.localRotation.y, tail4Ref.localRotation.z, -tail4Ref.localRotation.w);
            }
            if (tail5 != null)
            {
                tail5.targetRotation = new Quaternion(tail5Ref.localRotation.x, tail5Ref.localRotation.y, tail5Ref.localRotation.z, -tail5Ref.localRotation.w);
            }
        }
        else
        {
            // Each angle is negated, which matches the inverse exactly only when a single axis is
            // non-zero, since Quaternion.Euler applies its axes in a fixed order. localEulerAngles
            // lie in 0 to 360, so the negated values fall in -360 to 0, which Quaternion.Euler
            // takes as the same angles.
            if (backTibiaL != null)
            {
                // Tibia joints keep the axes as they are: local angles (30, 0, 0) give Euler(-30,
                // 0, 0).
                backTibiaL.targetRotation = Quaternion.Euler(-backTibiaLRef.localEulerAngles.x, -backTibiaLRef.localEulerAngles.y, -backTibiaLRef.localEulerAngles.z);
            }
            if (backFibulaL != null)
            {
                // Fibula and foot joints take the reference's Y angle, negated, as their X, and
                // its X angle, unchanged, as their Y: local angles (30, 0, 0) give Euler(0, 30,
                // 0), and (0, 20, 0) give Euler(-20, 0, 0).
                backFibulaL.targetRotation = Quaternion.Euler(-backFibulaLRef.localEulerAngles.y, backFibulaLRef.localEulerAngles.x, -backFibulaLRef.localEulerAngles.z);
            }
            if (backFootL != null)
            {
                backFootL.targetRotation = Quaternion.Euler(-backFootLRef.localEulerAngles.y, backFootLRef.localEulerAngles.x, -backFootLRef.localEulerAngles.z);
            }
            if (backTibiaR != null)
            {
                // The right side uses exactly the same mapping as the left for every bone, with no
                // axis mirrored between sides.
                backTibiaR.targetRotation = Quaternion.Euler(-backTibiaRRef.localEulerAngles.x, -backTibiaRRef.localEulerAngles.y, -backTibiaRRef.localEulerAngles.z);
            }
            if (backFibulaR != null)
            {
                backFibulaR.targetRotation = Quaternion.Euler(-backFibulaRRef.localEulerAngles.y, backFibulaRRef.localEulerAngles.x, -backFibulaRRef.localEulerAngles.z);
            }
            if (backFootR != null)
            {
                backFootR.targetRotation = Quaternion.Euler(-backFootRRef.localEulerAngles.y, backFootRRef.localEulerAngles.x, -backFootRRef.localEulerAngles.z);
            }
            if (frontTibiaL != null)
            {
                frontTibiaL.targetRotation = Quaternion.Euler(-frontTibiaLRef.localEulerAngles.x, -frontTibiaLRef.localEulerAngles.y, -frontTibiaLRef.localEulerAngles.z);
            }
            if (frontFibulaL != null)
            {
                frontFibulaL.targetRotation = Quaternion.Euler(-frontFibulaLRef.localEulerAngles.y, frontFibulaLRef.localEulerAngles.x, -frontFibulaLRef.localEulerAngles.z);
            }
            if (frontFootL != null)
            {
                frontFootL.targetRotation = Quaternion.Euler(-frontFootLRef.localEulerAngles.y, frontFootLRef.localEulerAngles.x, -frontFootLRef.localEulerAngles.z);
            }
            if (frontTibiaR != null)
            {
                frontTibiaR.targetRotation = Quaternion.Euler(-frontTibiaRRef.localEulerAngles.x, -frontTibiaRRef.localEulerAngles.y, -frontTibiaRRef.localEulerAngles.z);
            }
            if (frontFibulaR != null)
            {
                frontFibulaR.targetRotation = Quaternion.Euler(-frontFibulaRRef.localEulerAngles.y, frontFibulaRRef.localEulerAngles.x, -frontFibulaRRef.localEulerAngles.z);
            }
            if (frontFootR != null)
            {
                frontFootR.targetRotation = Quaternion.Euler(-frontFootRRef.localEulerAngles.y, frontFootRRef.localEulerAngles.x, -frontFootRRef.localEulerAngles.z);
            }
            // Neck, head and jaw use the swapped mapping of the fibula and foot, while frontSpine
            // and the tail below use the plain negation of the tibias.
            if (neck != null)
            {
                neck.targetRotation = Quaternion.Euler(-neckRef.localEulerAngles.y, neckRef.localEulerAngles.x, -neckRef.localEulerAngles.z);
            }
            if (head != null)
            {
                head.targetRotation = Quaternion.Euler(-headRef.localEulerAngles.y, headRef.localEulerAngles.x, -headRef.localEulerAngles.z);
            }
            if (jaw != null)
            {
                jaw.targetRotation = Quaternion.Euler(-jawRef.localEulerAngles.y, jawRef.localEulerAngles.x, -jawRef.localEulerAngles.z);
            }
            if (frontSpine != null)
            {
                frontSpine.targetRotation = Quaternion.Euler(-frontSpineRef.localEulerAngles.x, -frontSpineRef.localEulerAngles.y, -frontSpineRef.localEulerAngles.z);
            }
            if (tail1 != null)
            {
                tail1.targetRotation = Quaternion.Euler(-tail1Ref.localEulerAngles.x, -tail1Ref.localEulerAngles.y, -tail1Ref.localEulerAngles.z);
            }
            if (tail2 != null)
            {
                tail2.targetRotation = Quaternion.Euler(-tail2Ref.localEulerAngles.x, -tail2Ref.localEulerAngles.y, -tail2Ref.localEulerAngles.z);
            }
            if (tail3 != null)
            {
                tail3.targetRotation = Quaternion.Euler(-tail3Ref.localEulerAngles.x, -tail3Ref.localEulerAngles.y, -tail3Ref.localEulerAngles.z);
            }
            if (tail4 != null)
            {
                tail4.targetRotation = Quaternion.Euler(-tail4Ref.localEulerAngles.x, -tail4Ref.localEulerAngles.y, -tail4Ref.localEulerAngles.z);
            }
            if (tail5 != null)
            {
                // The order of these assignments does not matter, since no joint's target depends
                // on another joint's target.
                tail5.targetRotation = Quaternion.Euler(-tail5Ref.localEulerAngles.x, -tail5Ref.localEulerAngles.y, -tail5Ref.localEulerAngles.z);
            }
        }
    }
}
