/*
 * Fills in the joint drive settings for this animal and adds a softer drive for the neck and head.
 * initJointDrives writes force limit, spring and damper into each drive. setHeadAttackStrength and
 * setHeadNormalStrength apply one of two drives to the same seven joints, neck1 through neck6 and
 * head, so calling the normal one undoes the attack one.
 */
using UnityEngine;

public class BrachiosaurusJointStrengthControl : SauropodJointStrengthControl
{
    public JointDrive headNeckAttackStrength;

    protected override void initJointDrives()
    {
        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 200000;
        legsNormalStrength.positionDamper = 10000;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 500000;
        spineNormalStrength.positionDamper = 20000;

        tailNormalStrength.maximumForce = 10000000;
        tailNormalStrength.positionSpring = 200000;
        tailNormalStrength.positionDamper = 10000;

        headNeckNormalStrength.maximumForce = 10000000;
        headNeckNormalStrength.positionSpring = 300000;
        headNeckNormalStrength.positionDamper = 20000;

        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 200000;
        partialStrength.positionDamper = 100000;

        // Temporary break and dead drives share spring 20 and damper 5, tiny beside the normal
        // values in the hundreds of thousands, so joints using them barely hold a pose.
        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 20f;
        tempBreakStrength.positionDamper = 5f;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 20f;
        deadStrength.positionDamper = 5f;

        // Much looser than the normal head and neck drive: spring 20000 against 300000 is 15 times
        // softer, and damper 2000 against 20000 is 10 times less.
        headNeckAttackStrength.maximumForce = 10000000;
        headNeckAttackStrength.positionSpring = 20000;
        headNeckAttackStrength.positionDamper = 2000;

    }

    public void setHeadAttackStrength()
    {
        setJointStrength(joints.neck1, headNeckAttackStrength);
        setJointStrength(joints.neck2, headNeckAttackStrength);
        setJointStrength(joints.neck3, headNeckAttackStrength);
        setJointStrength(joints.neck4, headNeckAttackStrength);
        setJointStrength(joints.neck5, headNeckAttackStrength);
        setJointStrength(joints.neck6, headNeckAttackStrength);
        setJointStrength(joints.head, headNeckAttackStrength);
    }

    public void setHeadNormalStrength()
    {
        setJointStrength(joints.neck1, headNeckNormalStrength);
        setJointStrength(joints.neck2, headNeckNormalStrength);
        setJointStrength(joints.neck3, headNeckNormalStrength);
        setJointStrength(joints.neck4, headNeckNormalStrength);
        setJointStrength(joints.neck5, headNeckNormalStrength);
        setJointStrength(joints.neck6, headNeckNormalStrength);
        setJointStrength(joints.head, headNeckNormalStrength);
    }
}
