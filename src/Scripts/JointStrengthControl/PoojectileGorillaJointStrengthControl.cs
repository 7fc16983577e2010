/*
 * Sets the gorilla's joint drive profiles. Every profile has the same large force cap and differs
 * only in spring and damper. Legs are stiffest (spring 5000), followed by arms and then spine,
 * while head and partial strength are soft. The temporary-break profile is nearly limp, and the
 * dead profile has no spring, only damping.
 */
using UnityEngine;

public class PoojectileGorillaJointStrengthControl : PrimatesJointStrengthControl {

    protected override void initJointDrives() {
        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = 100;
        partialStrength.positionDamper = 15;

        armsNormalStrength.maximumForce = 10000000f;
        armsNormalStrength.positionSpring = 2000;
        armsNormalStrength.positionDamper = 50;

        legsNormalStrength.maximumForce = 10000000f;
        legsNormalStrength.positionSpring = 5000;
        legsNormalStrength.positionDamper = 25;

        spineNormalStrength.maximumForce = 10000000f;
        spineNormalStrength.positionSpring = 1000;
        spineNormalStrength.positionDamper = 50;

        headNormalStrength.maximumForce = 10000000f;
        headNormalStrength.positionSpring = 100;
        headNormalStrength.positionDamper = 5;

        tempBreakStrength.maximumForce = 10000000f;
        tempBreakStrength.positionSpring = 2;
        tempBreakStrength.positionDamper = 1;

        deadStrength.maximumForce = 10000000f;
        deadStrength.positionSpring = 0;
        deadStrength.positionDamper = 10;
    }
}
