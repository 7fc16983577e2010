using UnityEngine;

/// <summary>
/// Adds arm and head-neck attack drives to the shared theropod drives. The base Awake calls
/// initJointDrives first, so every drive here is filled before any joint receives it.
/// </summary>
public class TherizinosaurusJointStrengthControl : TheropodJointStrengthControl
{
    //Strength for when therizinosaurus is doing an attack with their arms
    private JointDrive armsAttackStrength;

    //Strength for when therizinosaurus is doing an attack with their head and neck
    private JointDrive headNeckAttackStrength;

    //Overridden method from parent class to properly set all joint strengths
    protected override void initJointDrives()
    {
        // Every drive uses the same maximumForce, so only the spring and damper values tell the
        // states apart in stiffness.
        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 20000;
        armsNormalStrength.positionDamper = 500;
        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 100000;
        legsNormalStrength.positionDamper = 1000;
        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 50000;
        spineNormalStrength.positionDamper = 1000;
        tailNormalStrength.maximumForce = 10000000;
        tailNormalStrength.positionSpring = 200000;
        tailNormalStrength.positionDamper = 2000;
        headNeckNormalStrength.maximumForce = 10000000;
        headNeckNormalStrength.positionSpring = 10000;
        headNeckNormalStrength.positionDamper = 500;
        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 10000;
        partialStrength.positionDamper = 6000;
        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 400;
        tempBreakStrength.positionDamper = 10;
        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 10;
        deadStrength.positionDamper = 1;
        armsAttackStrength.maximumForce = 10000000;
        // The attack setters detect the current state by comparing positionSpring alone. This
        // spring of 200 must stay different from every other drive used on these joints, or the
        // setter will think the state is already applied.
        armsAttackStrength.positionSpring = 200;
        armsAttackStrength.positionDamper = 10;
        headNeckAttackStrength.maximumForce = 10000000;
        headNeckAttackStrength.positionSpring = 200;
        headNeckAttackStrength.positionDamper = 10;
    }

    //Set the arm joints to arm attack state
    public void setArmsAttackState()
    {
        //If attack state isn't set already
        if (joints.upperArmL.angularYZDrive.positionSpring != armsAttackStrength.positionSpring)
        {
            //Set all arm attack state joint strengths
            setJointStrength(joints.upperArmL, armsAttackStrength);
            // Only upperArmL is checked above, so the four arm joints are assumed to always change
            // together.
            setJointStrength(joints.lowerArmL, armsAttackStrength);
            setJointStrength(joints.upperArmR, armsAttackStrength);
            setJointStrength(joints.lowerArmR, armsAttackStrength);
        }
    }

    //Set the arm joints to arm normal state
    public void setArmsNormalState()
    {
        //Set all arm normal state joint strengths
        setJointStrength(joints.upperArmL, armsNormalStrength);
        // This has no already-set check and no broken-state check, so it applies normal strength
        // even after breakAllLimbs.
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
    }

    //Set the head, neck, and spine joints to head neck attack state
    public void setHeadSpineAttackState()
    {
        //If attack state isn't set already
        if (joints.neck.angularYZDrive.positionSpring != headNeckAttackStrength.positionSpring)
        {
            //Set all head neck and spine attack state joint strengths
            setJointStrength(joints.neck, headNeckAttackStrength);
            setJointStrength(joints.head, headNeckAttackStrength);
            // frontSpine also takes the head-neck attack drive, but it goes back to its own spine
            // drive below.
            setJointStrength(joints.frontSpine, headNeckAttackStrength);
        }
    }

    //Set the head, neck, and spine joints to normal state
    public void setHeadSpineNormalState()
    {
        //Set all head neck and spine normal state joint strengths
        setJointStrength(joints.neck, headNeckNormalStrength);
        setJointStrength(joints.head, headNeckNormalStrength);
        // This matches Awake, which gives frontSpine spineNormalStrength rather than the head-neck
        // drive.
        setJointStrength(joints.frontSpine, spineNormalStrength);
    }
}
