/*
 * Gives the skeleton warrior its own joint drive values and switches its spine and arms between
 * normal and attack stiffness. initJointDrives fills the inherited drives plus attackStrength. The
 * two set methods apply one drive to the upper spine and four arm joints. scatterBones breaks the
 * skeleton apart by destroying joints and turning five detach points into free bodies.
 */
using UnityEngine;

public class SkeletonWarriorJointStrengthControl : HumanJointStrengthControl
{
    public Transform skeletonWarrior;
    public Transform head;
    public GameObject headDetach;
    public GameObject palmLDetach;
    public GameObject palmRDetach;
    public GameObject footLDetach;
    public GameObject footRDetach;

    public Transform upperSpine; //when head falls off
    /// <summary>
    /// A JointDrive struct, filled only in initJointDrives and read only by setJointAttackStrength.
    /// </summary>
    private JointDrive attackStrength;

    protected override void initJointDrives()
    {
        // All drives share a maximumForce of 10,000,000 and differ only in spring and damper; the
        // attack spring of 200,000 is 4,000 times the normal arm spring of 50.
        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 50;
        armsNormalStrength.positionDamper = 2;

        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 50000;
        legsNormalStrength.positionDamper = 1000;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 2000;
        spineNormalStrength.positionDamper = 200;

        headNormalStrength.maximumForce = 10000000;
        headNormalStrength.positionSpring = 50;
        headNormalStrength.positionDamper = 5;

        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 50000;
        partialStrength.positionDamper = 1000;

        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 10;
        tempBreakStrength.positionDamper = 5;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 10;
        deadStrength.positionDamper = 5;

        attackStrength.maximumForce = 10000000;
        attackStrength.positionSpring = 200000;
        attackStrength.positionDamper = 1000;
    }

    /// <summary>
    /// Legs and head keep their drives in both modes.
    /// </summary>
    public void setJointNormalStrength()
    {
        setJointStrength(joints.upperSpine, spineNormalStrength);
        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
    }

    public void setJointAttackStrength()
    {
        setJointStrength(joints.upperSpine, attackStrength);
        setJointStrength(joints.upperArmL, attackStrength);
        setJointStrength(joints.lowerArmL, attackStrength);
        setJointStrength(joints.upperArmR, attackStrength);
        setJointStrength(joints.lowerArmR, attackStrength);
    }

    public void scatterBones()
    {
        // The null checks skip joints that are already broken, so scatterBones may run after a
        // limb has been lost.
        if (joints.tibiaL != null)
            Destroy(joints.tibiaL);
        if (joints.fibulaL != null)
            Destroy(joints.fibulaL);
        if (joints.tibiaR != null)
            Destroy(joints.tibiaR);
        if (joints.fibulaR != null)
            Destroy(joints.fibulaR);
        if (joints.upperArmL != null)
            Destroy(joints.upperArmL);
        if (joints.lowerArmL != null)
            Destroy(joints.lowerArmL);
        if (joints.upperArmR != null)
            Destroy(joints.upperArmR);
        if (joints.lowerArmR != null)
            Destroy(joints.lowerArmR);

        //Now detach Skeleton Head from spine
        if (joints.upperSpine != null)
            Destroy(joints.upperSpine);

        // With its joint and Rigidbody removed, the head stops simulating on its own and, parented
        // to upperSpine, moves with it.
        Destroy(joints.head);
        Destroy(head.GetComponent<Rigidbody>());
        head.parent = upperSpine;

        //Deattach hands + legs
        detach(headDetach);
        detach(palmLDetach);
        detach(palmRDetach);
        detach(footLDetach);
        detach(footRDetach);
    }

    /// <summary>
    /// Each part gets a light Rigidbody (mass 0.5, drag 0.1, angular drag 0.05) and is reparented
    /// to the skeleton root, so it no longer follows the bone it hung from.
    /// </summary>
    private void detach(GameObject obiekt)
    {
        Rigidbody rg = obiekt.AddComponent<Rigidbody>();
        rg.mass = 0.5f;
        rg.drag = 0.1f;
        rg.angularDrag = 0.05f;
        obiekt.transform.parent = skeletonWarrior;
    }
}
