/*
 * Sets the Gorgon's joint drive strengths and lets the neck and head switch between three of them.
 * initJointDrives fills the inherited drives plus two head-only ones, all sharing the same maximum
 * force. Each public setter applies one drive to both the neck and head joints.
 */
using UnityEngine;

public class GorgonJointStrengthControl : MammalsJointStrengthControl
{
    protected JointDrive headAttackStrength;
    protected JointDrive headWeakStrength;

    protected override void initJointDrives()
    {
        legsNormalStrength.maximumForce = 10000000f;
        legsNormalStrength.positionSpring = 50000f;
        legsNormalStrength.positionDamper = 500f;

        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 50000f;
        spineNormalStrength.positionDamper = 5000f;

        headNeckNormalStrength.maximumForce = 10000000f;
        headNeckNormalStrength.positionSpring = 5000f;
        headNeckNormalStrength.positionDamper = 200f;

        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = 50000f;
        partialStrength.positionDamper = 20000f;

        // The temporary-break and dead drives share a very soft spring, 10 against 50000 for the
        // legs, so joints using either barely hold their pose.
        tempBreakStrength.maximumForce = 10000000f;
        tempBreakStrength.positionSpring = 10f;
        tempBreakStrength.positionDamper = 5f;

        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 10f;
        deadStrength.positionDamper = 5f;

        headAttackStrength.maximumForce = 10000000f;
        headAttackStrength.positionSpring = 100000f;
        headAttackStrength.positionDamper = 2000f;

        headWeakStrength.maximumForce = 10000000f;
        headWeakStrength.positionSpring = 1000f;
        headWeakStrength.positionDamper = 50f;
    }

    public void setHeadAttackStrength()
    {
        // Only the head joint's spring is compared, so repeated calls while already at attack
        // strength skip both assignments; the neck is not checked. The other two setters always
        // assign.
        if (joints.head.angularYZDrive.positionSpring != headAttackStrength.positionSpring)
        {
            setJointStrength(joints.neck, headAttackStrength);
            setJointStrength(joints.head, headAttackStrength);
        }
    }

    public void setHeadNormalStrength()
    {
        setJointStrength(joints.neck, headNeckNormalStrength);
        setJointStrength(joints.head, headNeckNormalStrength);
    }

    public void setHeadWeakStrength()
    {
        setJointStrength(joints.neck, headWeakStrength);
        setJointStrength(joints.head, headWeakStrength);
    }
}
