/*
 * Holds a fixed set of joint drive presets for the megalodon and applies them to the joints
 * exposed by the linked angle-copy component. Awake fills every preset and then applies the normal
 * strengths. The other public methods swap presets on the tail, front and head joints, and
 * breakAllLimbs puts every listed joint on the limp dead preset. Each preset reaches a joint
 * through setJointStrength, which writes it to both angular drives.
 */
using UnityEngine;

public class MegalodonJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public MegalodonAngleCopy joints;

    /// <summary>
    /// JointDrive is a struct, so each preset holds zeros until Awake sets it, and applying one
    /// earlier would give a joint no spring at all.
    /// </summary>
    JointDrive tailNormalStrength;
    JointDrive tailStrongStrength;

    JointDrive frontWeakStrength;
    JointDrive frontNormalStrength;
    JointDrive frontStrongStrength;

    JointDrive deadStrength;

    void Awake()
    {
        tailNormalStrength.maximumForce = 10F*1000000F;
        tailNormalStrength.positionSpring = 50F*1000F;
        tailNormalStrength.positionDamper = 5F*1000F;

        // The strong tail preset has ten times the normal tail spring (500000 against 50000) with
        // the same damper, so the tail holds its animated pose far more stiffly.
        tailStrongStrength.maximumForce = 10F*1000000F;
        tailStrongStrength.positionSpring = 500F*1000F;
        tailStrongStrength.positionDamper = 5F*1000F;

        // The weak front preset drops the spring to 10000 and the damper to 100, a tenth and a
        // hundredth of the normal front values.
        frontWeakStrength.maximumForce = 10F*1000000F;
        frontWeakStrength.positionSpring = 10*1000F;
        frontWeakStrength.positionDamper = 100F;

        frontNormalStrength.maximumForce = 10F*1000000F;
        frontNormalStrength.positionSpring = 100F*1000F;
        frontNormalStrength.positionDamper = 10F*1000F;

        frontStrongStrength.maximumForce = 10F*1000000F;
        frontStrongStrength.positionSpring = 500F*1000F;
        frontStrongStrength.positionDamper = 5F*1000F;


        // Every preset shares the 10000000 force cap, but the dead preset has a spring of only 100
        // against the normal front spring of 100000, so the joints barely hold any pose.
        deadStrength.maximumForce = 10F*1000000F;
        deadStrength.positionSpring = 100F;
        deadStrength.positionDamper = 50F;


        restoreLimbsStrength();
    }

        
    public void breakAllLimbs()
    {
       setJointStrength(joints.tail3,deadStrength);

       setJointStrength(joints.tail2,deadStrength);
       setJointStrength(joints.tail1,deadStrength);

       setJointStrength(joints.front,deadStrength);
       setJointStrength(joints.head,deadStrength);

       setJointStrength(joints.upperJaw,deadStrength);
       setJointStrength(joints.lowerJaw,deadStrength);            
    }

    public void breakLimbsTemporarily()
    {
    }

    public void restoreLimbsStrength()
    {
        setJointStrength(joints.tail3,tailNormalStrength);
        setJointStrength(joints.tail2,tailNormalStrength);           
           
        setJointStrength(joints.front,frontNormalStrength);
        setJointStrength(joints.head,frontNormalStrength);
    }


    public void restoreLimbsStrengthPartial()
    {
    }


    public void setFrontWeakStrength()
    {
        setJointStrength(joints.front,frontWeakStrength);
        setJointStrength(joints.head,frontWeakStrength);
    }

    public void setFrontStrongStrength()
    {
        setJointStrength(joints.front,frontStrongStrength);
        setJointStrength(joints.head,frontStrongStrength);
    }

    public void setBodyStrongStrength()
    {
        setJointStrength(joints.tail3,tailStrongStrength);
        setJointStrength(joints.tail2,tailStrongStrength);           
           
        setJointStrength(joints.front,frontStrongStrength);
        setJointStrength(joints.head,frontStrongStrength);
    }

    /// <summary>
    /// Copies the same drive into angularXDrive and angularYZDrive, so the joint is pulled toward
    /// its target equally around every axis. Because JointDrive is a value type, later changes to a
    /// preset field do not reach joints that were already set.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint,JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }

}
