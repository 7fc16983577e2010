/*
 * Holds four JointDrive presets and applies them to chosen joints of GreatWhiteSharkAngleCopy. The
 * presets, as spring/damper pairs, are normal 20000/2000, strong 500000/5000, neck-bite 2000/100
 * and dead 50/10, each with a maximum force of 1e7. Each preset method writes both the angular X
 * and the angular YZ drive through setJointStrength.
 */
using UnityEngine;

public class GreatWhiteSharkJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public GreatWhiteSharkAngleCopy joints;
    /// <summary>
    /// JointDrive is a struct, so these are all-zero drives until Awake fills them; applying one
    /// earlier would set zero spring and damping.
    /// </summary>
    private JointDrive normalStrength;
    private JointDrive strongStrength;
    private JointDrive neckBiteStrength;
    private JointDrive deadStrength;

    void Awake()
    {
        normalStrength.maximumForce = 10000000;
        normalStrength.positionSpring = 20000;
        normalStrength.positionDamper = 2000;

        strongStrength.maximumForce = 10000000;
        strongStrength.positionSpring = 500000;
        strongStrength.positionDamper = 5000;

        neckBiteStrength.maximumForce = 10000000;
        neckBiteStrength.positionSpring = 2000;
        neckBiteStrength.positionDamper = 100;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 50;
        deadStrength.positionDamper = 10;
    }

    /// <summary>
    /// Sets ten joints to the nearly slack dead drive; the jaw joint is not among them.
    /// </summary>
    public void breakAllLimbs()
    {
        setJointStrength(joints.finTop, deadStrength);
        setJointStrength(joints.finBottom, deadStrength);
        setJointStrength(joints.tail3, deadStrength);
        setJointStrength(joints.tail2, deadStrength);
        setJointStrength(joints.backSpine, deadStrength);
        setJointStrength(joints.frontSpine2, deadStrength);
        setJointStrength(joints.topFin, deadStrength);
        setJointStrength(joints.leftFin, deadStrength);
        setJointStrength(joints.rightFin, deadStrength);
        setJointStrength(joints.head, deadStrength);
    }

    public void breakLimbsTemporarily()
    {

    }

    /// <summary>
    /// Returns the five tail, spine and head joints to normal; fin joints are left as they are.
    /// </summary>
    public void restoreLimbsStrength()
    {
        setJointStrength(joints.tail3, normalStrength);
        setJointStrength(joints.tail2, normalStrength);
        setJointStrength(joints.backSpine, normalStrength);
        setJointStrength(joints.frontSpine2, normalStrength);
        setJointStrength(joints.head, normalStrength);
    }

     public void restoreLimbsStrengthPartial()
    {

    }

    /// <summary>
    /// Stiff tail and back for swimming, with the front spine and head at normal strength.
    /// </summary>
    public void tailSwimJointStrength()
    {
        setJointStrength(joints.tail3, strongStrength);
        setJointStrength(joints.tail2, strongStrength);
        setJointStrength(joints.backSpine, strongStrength);
        setJointStrength(joints.frontSpine2, normalStrength);
        setJointStrength(joints.head, normalStrength);
    }

    /// <summary>
    /// Softens the front spine and head to spring 2000 while the tail stays stiff, so the head
    /// force applied in bite sub-state 2 can swing the neck.
    /// </summary>
    public void tailSwimNeckBiteJointStrength()
    {
        setJointStrength(joints.tail3, strongStrength);
        setJointStrength(joints.tail2, strongStrength);
        setJointStrength(joints.backSpine, strongStrength);
        setJointStrength(joints.frontSpine2, neckBiteStrength);
        setJointStrength(joints.head, neckBiteStrength);
    }

    /// <summary>
    /// Every driven joint is stiff during the shake.
    /// </summary>
    public void shakeJointStrength()
    {
        setJointStrength(joints.tail3, strongStrength);
        setJointStrength(joints.tail2, strongStrength);
        setJointStrength(joints.backSpine, strongStrength);
        setJointStrength(joints.frontSpine2, strongStrength);
        setJointStrength(joints.head, strongStrength);
    }

    /// <summary>
    /// Assigning the struct copies it, so each joint holds its own drive values.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
