/*
 * Holds the archer's joint drive presets and switches the upper spine and four arm joints between
 * a normal and an attack preset. initJointDrives gives every preset the same very large maximum
 * force but different spring and damper values. The two setters apply one preset to the same five
 * joints; legs and head are not touched here.
 */
using UnityEngine;

public class ArchieTheArcherJointStrengthControl : HumanJointStrengthControl
{
    private JointDrive attackStrength;

    protected override void initJointDrives ()
    {
        this.armsNormalStrength.maximumForce = 10000000;
        this.armsNormalStrength.positionSpring = 25;
        this.armsNormalStrength.positionDamper = 2;

        this.legsNormalStrength.maximumForce = 10000000;
        this.legsNormalStrength.positionSpring = 10000;
        this.legsNormalStrength.positionDamper = 100;

        this.spineNormalStrength.maximumForce = 10000000;
        this.spineNormalStrength.positionSpring = 100;
        this.spineNormalStrength.positionDamper = 5;

        this.headNormalStrength.maximumForce = 10000000;
        this.headNormalStrength.positionSpring = 10;
        this.headNormalStrength.positionDamper = 0.5f;

        this.partialStrength.maximumForce = 10000000;
        this.partialStrength.positionSpring = 200;
        this.partialStrength.positionDamper = 10;

        this.tempBreakStrength.maximumForce = 10000000;
        this.tempBreakStrength.positionSpring = 1;
        this.tempBreakStrength.positionDamper = 0.5f;

        this.deadStrength.maximumForce = 10000000;
        this.deadStrength.positionSpring = 1;
        this.deadStrength.positionDamper = 0.5f;

        // Attack drive is far stiffer than normal: spring 20000 and damper 500, against 25 and 2
        // for the arms and 100 and 5 for the spine.
        this.attackStrength.maximumForce = 10000000;
        this.attackStrength.positionSpring = 20000;
        this.attackStrength.positionDamper = 500;
    }

    public void setJointNormalStrength ()
    {
        this.setJointStrength (this.joints.upperSpine, spineNormalStrength);
        this.setJointStrength (this.joints.upperArmL, armsNormalStrength);
        this.setJointStrength (this.joints.lowerArmL, armsNormalStrength);
        this.setJointStrength (this.joints.upperArmR, armsNormalStrength);
        this.setJointStrength (this.joints.lowerArmR, armsNormalStrength);
    }

    public void setJointAttackStrength ()
    {
        // Called every frame while aiming, so the upper spine's spring acts as a marker. If it
        // already equals the attack spring, the five joints were set together and reassignment is
        // skipped.
        if (this.joints.upperSpine.angularXDrive.positionSpring != this.attackStrength.positionSpring) {
            this.setJointStrength (this.joints.upperSpine, attackStrength);
            this.setJointStrength (this.joints.upperArmL, attackStrength);
            this.setJointStrength (this.joints.lowerArmL, attackStrength);
            this.setJointStrength (this.joints.upperArmR, attackStrength);
            this.setJointStrength (this.joints.lowerArmR, attackStrength);
        }
    }
}
