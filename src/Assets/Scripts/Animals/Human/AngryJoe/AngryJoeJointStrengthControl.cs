/*
 * Sets the joint drive values for an AngryJoe and switches the spine and both arms between normal
 * strength and a much stiffer attack strength. Neither switch touches the legs or the head.
 */
using UnityEngine;

public class AngryJoeJointStrengthControl : HumanJointStrengthControl
{
    /// <summary>
    /// A JointDrive struct whose fields stay zero until initJointDrives fills them.
    /// </summary>
    private JointDrive attackStrength;

    protected override void initJointDrives()
    {
        armsNormalStrength.maximumForce = 10000000f;
        armsNormalStrength.positionSpring = 250;
        armsNormalStrength.positionDamper = 2f;
        
        legsNormalStrength.maximumForce = 10000000f;
        legsNormalStrength.positionSpring = 10000;
        legsNormalStrength.positionDamper = 100;
        
        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 100;
        spineNormalStrength.positionDamper = 5;
        
        headNormalStrength.maximumForce = 10000000f;
        headNormalStrength.positionSpring = 10;
        headNormalStrength.positionDamper = 0.5f;

        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = 200;
        partialStrength.positionDamper = 15;
        
        tempBreakStrength.maximumForce = 10000000f;
        tempBreakStrength.positionSpring = 1;
        tempBreakStrength.positionDamper = 0.5f;
        
        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 1;
        deadStrength.positionDamper = 0.5f;
        
        attackStrength.maximumForce = 10000000f;
        // Spring 500000 with damper 200, against 250 and 2 for normal arms, holds the arms and
        // spine firmly in their pose during an attack.
        attackStrength.positionSpring = 500000;
        attackStrength.positionDamper = 200;
    }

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
        // The upper spine's current spring serves as a marker: once it equals the attack spring,
        // all five joints are taken as set, so the per-frame calls from the fight state reapply
        // nothing after the first.
        if (joints.upperSpine.angularXDrive.positionSpring != attackStrength.positionSpring)
        {
            
            setJointStrength(joints.upperSpine, attackStrength);
            setJointStrength(joints.upperArmL, attackStrength);
            setJointStrength(joints.lowerArmL, attackStrength);
            setJointStrength(joints.upperArmR, attackStrength);
            setJointStrength(joints.lowerArmR, attackStrength);
        }
        
    }
}
