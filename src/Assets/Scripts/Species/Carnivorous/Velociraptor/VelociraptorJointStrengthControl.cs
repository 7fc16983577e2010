/*
 * Tunes the raptor's joint drives. initJointDrives fills every inherited strength preset plus two
 * attack-only presets for the arms and the head and neck. The two public methods swap the six arm
 * joints and the neck and head joints between the attack and normal presets. The Velociraptor
 * fight logic switches to attack strength when a pierce lands, and back to normal at the start of
 * the fight run and of the idle, search and forced-move modes.
 */
using UnityEngine;

public class VelociraptorJointStrengthControl : RaptorsJointStrengthControl
{
    /// <summary>
    /// Attack presets that exist only in this subclass and are far stiffer than the normal ones:
    /// arm spring goes from 20 to 50000 and head/neck spring from 50 to 5000.
    /// </summary>
    protected JointDrive armsAttackStrength;
    protected JointDrive headNeckAttackStrength;
    
    /// <summary>
    /// JointDrive is a struct, so these member assignments change the stored fields themselves.
    /// Every preset shares the same maximum force, so only spring and damper set them apart. Tail,
    /// arms and head are soft, while legs, spine and the partial preset stay stiff.
    /// </summary>
    protected override void initJointDrives()
    {
        tailNormalStrength.maximumForce = 10000000f;
        tailNormalStrength.positionSpring = 100f;
        tailNormalStrength.positionDamper = 5f;
        
        legsNormalStrength.maximumForce = 10000000f;
        legsNormalStrength.positionSpring = 40000f;
        legsNormalStrength.positionDamper = 200f;
        
        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 20000f;
        spineNormalStrength.positionDamper = 1000f;
        
        armsNormalStrength.maximumForce = 10000000f;
        armsNormalStrength.positionSpring = 20f;
        armsNormalStrength.positionDamper = 2f;
        
        headNeckNormalStrength.maximumForce = 10000000f;
        headNeckNormalStrength.positionSpring = 50f;
        headNeckNormalStrength.positionDamper = 5f;
        
        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = 20000f;
        partialStrength.positionDamper = 1000f;
        
        tempBreakStrength.maximumForce = 10000000f;
        tempBreakStrength.positionSpring = 10f;
        tempBreakStrength.positionDamper = 1f;
        
        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 5f;
        deadStrength.positionDamper = 1f;
        
        armsAttackStrength.maximumForce = 10000000f;
        armsAttackStrength.positionSpring = 50000f;
        armsAttackStrength.positionDamper = 5000f;
        
        headNeckAttackStrength.maximumForce = 10000000f;
        headNeckAttackStrength.positionSpring = 5000f;
        headNeckAttackStrength.positionDamper = 1000f;
    }

    /// <summary>
    /// Used when the jaw or a claw starts piercing. The arm segments get the arms preset, and the
    /// neck and head get the head/neck preset.
    /// </summary>
    public void setHeadArmsAttackStrength()
    {
        setJointStrength(joints.armL1, armsAttackStrength);
        setJointStrength(joints.armL2, armsAttackStrength);
        setJointStrength(joints.armL3, armsAttackStrength);
        setJointStrength(joints.armR1, armsAttackStrength);
        setJointStrength(joints.armR2, armsAttackStrength);
        setJointStrength(joints.armR3, armsAttackStrength);
        setJointStrength(joints.neck, headNeckAttackStrength);
        setJointStrength(joints.head, headNeckAttackStrength);
    }
    
    /// <summary>
    /// Counterpart of the attack setter. The joints keep whatever preset was last set, so without
    /// this call the arms and head stay at attack stiffness.
    /// </summary>
    public void setHeadArmsNormalStrength()
    {
        setJointStrength(joints.armL1, armsNormalStrength);
        setJointStrength(joints.armL2, armsNormalStrength);
        setJointStrength(joints.armL3, armsNormalStrength);
        setJointStrength(joints.armR1, armsNormalStrength);
        setJointStrength(joints.armR2, armsNormalStrength);
        setJointStrength(joints.armR3, armsNormalStrength);
        setJointStrength(joints.neck, headNeckNormalStrength);
        setJointStrength(joints.head, headNeckNormalStrength);
    }
}
