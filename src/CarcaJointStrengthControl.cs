/*
 * Sets how strongly each of the 25 ragdoll joints is pulled toward its target rotation, using
 * named JointDrive presets. Awake builds the presets and applies the normal set. Callers then
 * switch whole-body, head or tail presets, and every preset goes through setJointStrength.
 * breakAllLimbs makes the weak preset permanent by clearing isAlive, but that flag only blocks the
 * two whole-body restore methods. The target rotations these drives pull toward come from the
 * FixedUpdate of the CarcaJointAngleCopy held in joints.
 */
using UnityEngine;

public class CarcaJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public CarcaJointAngleCopy joints;

    /// <summary>
    /// Only breakAllLimbs clears this, and nothing sets it back. Once it is false,
    /// restoreLimbsStrength and restoreLimbsStrengthPartial do nothing, while the head and tail
    /// setters still apply.
    /// </summary>
    private bool isAlive = true;

    /// <summary>
    /// JointDrive is a struct, so each joint receives its own copy of a preset. Changing a preset
    /// later does not affect joints it was already applied to.
    /// </summary>
    private JointDrive tails1NormalStrength;
    private JointDrive tails2NormalStrength;
    private JointDrive tails3NormalStrength;
    private JointDrive tails4NormalStrength;
    private JointDrive legsNormalStrength;
    private JointDrive spineNormalStrength;    
    private JointDrive armsNormalStrength;
    private JointDrive headNormalStrength;
    private JointDrive jawNormalStrength;
    private JointDrive headBiteStrength;
    private JointDrive headStrongStrength;
    private JointDrive partialStrength;
    private JointDrive deadStrength;

    /// <summary>
    /// Every preset uses the same maximumForce of 10000000, so the presets differ only in spring
    /// and damper. The four tail presets step down from spring 40000 to 25000, 15000 and 5000, each
    /// with a damper one tenth of its spring.
    /// </summary>
    void Awake()
    {        
        tails1NormalStrength.maximumForce = 10000000;
        tails1NormalStrength.positionSpring = 40000;
        tails1NormalStrength.positionDamper = 4000;

        tails2NormalStrength.maximumForce = 10000000;
        tails2NormalStrength.positionSpring = 25000;
        tails2NormalStrength.positionDamper = 2500;

        tails3NormalStrength.maximumForce = 10000000;
        tails3NormalStrength.positionSpring = 15000;
        tails3NormalStrength.positionDamper = 1500;

        tails4NormalStrength.maximumForce = 10000000;
        tails4NormalStrength.positionSpring = 5000;
        tails4NormalStrength.positionDamper = 500;

        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 200000;
        legsNormalStrength.positionDamper = 2000;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 200000;
        spineNormalStrength.positionDamper = 20000;

        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 500;
        armsNormalStrength.positionDamper = 50;

        headNormalStrength.maximumForce = 10000000;
        headNormalStrength.positionSpring = 10000;
        headNormalStrength.positionDamper = 1000;

        jawNormalStrength.maximumForce = 10000000;
        jawNormalStrength.positionSpring = 50000;
        jawNormalStrength.positionDamper = 500;

        headBiteStrength.maximumForce = 10000000;
        headBiteStrength.positionSpring = 1000;
        headBiteStrength.positionDamper = 100;

        headStrongStrength.maximumForce = 10000000;
        headStrongStrength.positionSpring = 500000;
        headStrongStrength.positionDamper = 5000;

        // Has the same spring as the legs and spine, but its damper equals its spring at 200000,
        // which is a hundred times the legs' damper of 2000.
        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 200000;
        partialStrength.positionDamper = 200000;

        // The weakest preset, with spring 100 and damper 50. It is used both at death and for
        // temporary limpness.
        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 100;
        deadStrength.positionDamper = 50;

        // Applies the normal set at start. This needs joints and every joint inside it assigned
        // before Awake, since nothing here checks for null.
        restoreLimbsStrength();
    }

    /// <summary>
    /// isAlive must be cleared before the joints are weakened, so that any later restore call is
    /// ignored.
    /// </summary>
    public void breakAllLimbs()
    {
        isAlive = false;
        breakLimbsTemporarily();
    }

    /// <summary>
    /// Sets every joint to the weak preset but leaves isAlive alone, so a later
    /// restoreLimbsStrength brings the full strength back.
    /// </summary>
    public void breakLimbsTemporarily()
    {
        setJointStrength(joints.tail6, deadStrength);
        setJointStrength(joints.tail5, deadStrength);
        setJointStrength(joints.tail4, deadStrength);
        setJointStrength(joints.tail3, deadStrength);
        setJointStrength(joints.tail2, deadStrength);
        setJointStrength(joints.tail1, deadStrength);
        setJointStrength(joints.tibiaL, deadStrength);
        setJointStrength(joints.fibulaL, deadStrength);
        setJointStrength(joints.foot1L, deadStrength);
        setJointStrength(joints.foot2L, deadStrength);
        setJointStrength(joints.tibiaR, deadStrength);
        setJointStrength(joints.fibulaR, deadStrength);
        setJointStrength(joints.foot1R, deadStrength);
        setJointStrength(joints.foot2R, deadStrength);
        setJointStrength(joints.frontSpine, deadStrength);
        setJointStrength(joints.arm1L, deadStrength);
        setJointStrength(joints.arm2L, deadStrength);
        setJointStrength(joints.arm3L, deadStrength);
        setJointStrength(joints.arm1R, deadStrength);
        setJointStrength(joints.arm2R, deadStrength);
        setJointStrength(joints.arm3R, deadStrength);
        setJointStrength(joints.neck1, deadStrength);
        setJointStrength(joints.neck2, deadStrength);
        setJointStrength(joints.head, deadStrength);
        setJointStrength(joints.jaw, deadStrength);        
    }

    /// <summary>
    /// Tail strength grows from tail6 to tail1: tail6 and tail5 get spring 5000, tail4 15000, tail3
    /// 25000, and tail2 and tail1 40000. The jaw keeps its own preset while the neck and head share
    /// one.
    /// </summary>
    public void restoreLimbsStrength()
    {        
        if(isAlive)
        {
            setJointStrength(joints.tail6, tails4NormalStrength);
            setJointStrength(joints.tail5, tails4NormalStrength);
            setJointStrength(joints.tail4, tails3NormalStrength);
            setJointStrength(joints.tail3, tails2NormalStrength);
            setJointStrength(joints.tail2, tails1NormalStrength);
            setJointStrength(joints.tail1, tails1NormalStrength);
            setJointStrength(joints.tibiaL, legsNormalStrength);
            setJointStrength(joints.fibulaL, legsNormalStrength);
            setJointStrength(joints.foot1L, legsNormalStrength);
            setJointStrength(joints.foot2L, legsNormalStrength);
            setJointStrength(joints.tibiaR, legsNormalStrength);
            setJointStrength(joints.fibulaR, legsNormalStrength);
            setJointStrength(joints.foot1R, legsNormalStrength);
            setJointStrength(joints.foot2R, legsNormalStrength);
            setJointStrength(joints.frontSpine, spineNormalStrength);
            setJointStrength(joints.arm1L, armsNormalStrength);
            setJointStrength(joints.arm2L, armsNormalStrength);
            setJointStrength(joints.arm3L, armsNormalStrength);
            setJointStrength(joints.arm1R, armsNormalStrength);
            setJointStrength(joints.arm2R, armsNormalStrength);
            setJointStrength(joints.arm3R, armsNormalStrength);
            setJointStrength(joints.neck1, headNormalStrength);
            setJointStrength(joints.neck2, headNormalStrength);
            setJointStrength(joints.head, headNormalStrength);
            setJointStrength(joints.jaw, jawNormalStrength);
        }
    }

    /// <summary>
    /// Puts every joint, including the tail and arms, on the heavily damped preset. Like the full
    /// restore, it is skipped once isAlive is false.
    /// </summary>
    public void restoreLimbsStrengthPartial()
    {
        if (isAlive)
        {
            setJointStrength(joints.tail6, partialStrength);
            setJointStrength(joints.tail5, partialStrength);
            setJointStrength(joints.tail4, partialStrength);
            setJointStrength(joints.tail3, partialStrength);
            setJointStrength(joints.tail2, partialStrength);
            setJointStrength(joints.tail1, partialStrength);
            setJointStrength(joints.tibiaL, partialStrength);
            setJointStrength(joints.fibulaL, partialStrength);
            setJointStrength(joints.foot1L, partialStrength);
            setJointStrength(joints.foot2L, partialStrength);
            setJointStrength(joints.tibiaR, partialStrength);
            setJointStrength(joints.fibulaR, partialStrength);
            setJointStrength(joints.foot1R, partialStrength);
            setJointStrength(joints.foot2R, partialStrength);
            setJointStrength(joints.frontSpine, partialStrength);
            setJointStrength(joints.arm1L, partialStrength);
            setJointStrength(joints.arm2L, partialStrength);
            setJointStrength(joints.arm3L, partialStrength);
            setJointStrength(joints.arm1R, partialStrength);
            setJointStrength(joints.arm2R, partialStrength);
            setJointStrength(joints.arm3R, partialStrength);
            setJointStrength(joints.neck1, partialStrength);
            setJointStrength(joints.neck2, partialStrength);
            setJointStrength(joints.head, partialStrength);
            setJointStrength(joints.jaw, partialStrength);
        }
    }

    /// <summary>
    /// The three head modes change only neck1, neck2 and head, and the jaw stays on
    /// jawNormalStrength in each. Their springs are 1000 for bite, 10000 for normal and 500000 for
    /// strong. None of them checks isAlive, so calling one after death stiffens the head again.
    /// </summary>
    public void setHeadBiteStrength()
    {
        setJointStrength(joints.neck1, headBiteStrength);
        setJointStrength(joints.neck2, headBiteStrength);
        setJointStrength(joints.head, headBiteStrength);
        setJointStrength(joints.jaw, jawNormalStrength);
    }

    public void setHeadNormalStrength()
    {
        setJointStrength(joints.neck1, headNormalStrength);
        setJointStrength(joints.neck2, headNormalStrength);
        setJointStrength(joints.head, headNormalStrength);
        setJointStrength(joints.jaw, jawNormalStrength);
    }

    public void setHeadStrongStrength()
    {
        setJointStrength(joints.neck1, headStrongStrength);
        setJointStrength(joints.neck2, headStrongStrength);
        setJointStrength(joints.head, headStrongStrength);
        setJointStrength(joints.jaw, jawNormalStrength);
    }

    /// <summary>
    /// Applies the death preset to the six tail joints only. setTailNormalStrength undoes this with
    /// the same tail gradient that restoreLimbsStrength uses.
    /// </summary>
    public void setTailWeakStrength()
    {
        setJointStrength(joints.tail6, deadStrength);
        setJointStrength(joints.tail5, deadStrength);
        setJointStrength(joints.tail4, deadStrength);
        setJointStrength(joints.tail3, deadStrength);
        setJointStrength(joints.tail2, deadStrength);
        setJointStrength(joints.tail1, deadStrength);
    }

    public void setTailNormalStrength()
    {
        setJointStrength(joints.tail6, tails4NormalStrength);
        setJointStrength(joints.tail5, tails4NormalStrength);
        setJointStrength(joints.tail4, tails3NormalStrength);
        setJointStrength(joints.tail3, tails2NormalStrength);
        setJointStrength(joints.tail2, tails1NormalStrength);
        setJointStrength(joints.tail1, tails1NormalStrength);
    }

    /// <summary>
    /// Writes the same drive to both the X and YZ angular drives, which are the ones used when a
    /// joint's rotation drive mode is X and YZ. The slerp drive is left unchanged.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
