/*
 * Defines the mosasaurus joint drive presets and applies them to the joints exposed by the
 * angle-copy component. Awake builds every preset and applies the normal set. The fight code then
 * swaps the head and jaw to the attack or bite presets and calls restoreLimbsStrength to go back,
 * while death handling calls breakAllLimbs.
 */
using UnityEngine;

public class MosasaurusJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public MosasaurusAngleCopy joints;

    /// <summary>
    /// JointDrive is a struct, so these presets start at zero and hold no spring until Awake fills
    /// them.
    /// </summary>
    JointDrive tailNormalStrength;
    JointDrive backNormalStrength;

    JointDrive headNormalStrength;
    JointDrive headAttackStrength;

    JointDrive upperHeadNormalStrength;

    JointDrive jawNormalStrength;
    JointDrive jawBiteStrength;

    JointDrive deadStrength;

    void Awake()
    {
        // All presets share a force cap of 10000000 and differ only in spring and damper. The six
        // tail joints get a spring of 10000, against 300000 for the two joints nearest the body,
        // so the tail bends far more easily.
        tailNormalStrength.maximumForce = 10F*1000000F;
        tailNormalStrength.positionSpring = 10F*1000F;
        tailNormalStrength.positionDamper = 0.5F*1000F;

        backNormalStrength.maximumForce = 10F*1000000F;
        backNormalStrength.positionSpring = 300F*1000F;
        backNormalStrength.positionDamper = 5F*1000F;
        
        headNormalStrength.maximumForce = 10F*1000000F;
        headNormalStrength.positionSpring = 10F*1000F;
        headNormalStrength.positionDamper = 1F*1000F;

        // This is ten times softer than the normal head spring, which lets the lunge force applied
        // to the head in the fight code pull it away from its animated pose.
        headAttackStrength.maximumForce = 10F*1000000F;
        headAttackStrength.positionSpring = 1F*1000F;
        headAttackStrength.positionDamper = 0.1F*1000F;

        upperHeadNormalStrength.maximumForce = 10F*1000000F;
        upperHeadNormalStrength.positionSpring = 50F*1000F;
        upperHeadNormalStrength.positionDamper = 0.5F*1000F;

        jawNormalStrength.maximumForce = 10F*1000000F;
        jawNormalStrength.positionSpring = 50F*1000F;
        jawNormalStrength.positionDamper = 0.5F*1000F;

        // The bite spring of 10000 is a fifth of the normal jaw spring of 50000.
        jawBiteStrength.maximumForce = 10F*1000000F;
        jawBiteStrength.positionSpring = 10F*1000F;
        jawBiteStrength.positionDamper = 1F*1000F;

        deadStrength.maximumForce = 10F*1000000F;
        deadStrength.positionSpring = 200F;
        deadStrength.positionDamper = 50F;


        // Applied at the end of Awake, after every preset has its values, so the joints start with
        // the normal set.
        restoreLimbsStrength();
    }

        
    public void breakAllLimbs()
    {
        setJointStrength(joints.back8,deadStrength);
        setJointStrength(joints.back7,deadStrength);
        setJointStrength(joints.back6,deadStrength);
        setJointStrength(joints.back5,deadStrength);
        setJointStrength(joints.back4,deadStrength);
        setJointStrength(joints.back3,deadStrength);
        setJointStrength(joints.back2,deadStrength);
        setJointStrength(joints.back1,deadStrength);

        setJointStrength(joints.head,deadStrength);
        setJointStrength(joints.upperHead,deadStrength);
        setJointStrength(joints.jaw,deadStrength);            
    }

    public void breakLimbsTemporarily()
    {
    }

    public void restoreLimbsStrength()
    {

        setJointStrength(joints.back8,tailNormalStrength);
        setJointStrength(joints.back7,tailNormalStrength);
        setJointStrength(joints.back6,tailNormalStrength);
        setJointStrength(joints.back5,tailNormalStrength);
        setJointStrength(joints.back4,tailNormalStrength);
        setJointStrength(joints.back3,tailNormalStrength);

        setJointStrength(joints.back2,backNormalStrength);
        setJointStrength(joints.back1,backNormalStrength);

        setJointStrength(joints.head,headNormalStrength);
        setJointStrength(joints.upperHead,upperHeadNormalStrength);   
        setJointStrength(joints.jaw,jawNormalStrength);   
    }


    public void restoreLimbsStrengthPartial()
    {
            
    }

    public void setHeadAttackStrength()
    {
        setJointStrength(joints.head,headAttackStrength);
    }

    public void setJawBiteStrength()
    {
        setJointStrength(joints.jaw,jawBiteStrength);
    }

    /// <summary>
    /// Writes one preset to both angular drives, so rotation around every axis is pulled toward the
    /// target with the same strength.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint,JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
