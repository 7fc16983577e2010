/*
 * Sets the angular drives of the buffalo's configurable joints to named strength presets and
 * tracks, for each body group, whether it is at normal, attack or broken strength. The break
 * methods zero the drives. breakLimbsTemporarily also zeroes them but leaves the states alone, so
 * restoreLimbsStrength can later return each group to the strength its state names. The restore
 * and stiffen methods check the state first, so a permanent break made at death is not undone.
 */
using UnityEngine;

public class WaterBuffaloJointStrengthControl : MonoBehaviour, IJointStrengthControl {
    public ConfigurableJoint frontTibiaR, frontFibulaR, frontTibiaL, frontFibulaL, backTibiaR, backFibulaR, backTibiaL, backFibulaL, frontHooveR, frontHooveL, backHooveR, backHooveL;
    public ConfigurableJoint neck, head, frontSpine;

    /// <summary>
    /// State codes: 1 is normal; 2 is attack strength for neck and head but broken for the legs; 3
    /// is broken for the spine, neck and head.
    /// </summary>
    private int frontLegsState = 1, hindLegsState = 1, spineState = 1, neckState = 1, headState = 1;

    /// <summary>
    /// JointDrive is a struct, so these start zeroed until Awake fills them, and each is copied
    /// when assigned.
    /// </summary>
    private JointDrive limbsTopStrength, spineTopStrength, neckTopStrength, headTopStrength, neckAttackStrength, headAttackStrength, deadStrength;

    private void Awake() {
        limbsTopStrength.maximumForce = 10000000;
        limbsTopStrength.positionSpring = 10000;
        limbsTopStrength.positionDamper = 100;

        spineTopStrength.maximumForce = 10000000;
        spineTopStrength.positionSpring = 4000;
        spineTopStrength.positionDamper = 100;

        neckTopStrength.maximumForce = 10000000;
        // The neck and head are far softer than the limbs (spring 20 and 100, against 10000),
        // while the attack presets raise both to 300.
        neckTopStrength.positionSpring = 20;
        neckTopStrength.positionDamper = 5;

        headTopStrength.maximumForce = 10000000;
        headTopStrength.positionSpring = 100;
        headTopStrength.positionDamper = 10;

        neckAttackStrength.maximumForce = 10000000;
        neckAttackStrength.positionSpring = 300;
        neckAttackStrength.positionDamper = 25;

        headAttackStrength.maximumForce = 10000000;
        headAttackStrength.positionSpring = 300;
        headAttackStrength.positionDamper = 25;

        deadStrength.maximumForce = 10000000;
        // Zero spring and zero damper leave the joint free to flop.
        deadStrength.positionSpring = 0;
        deadStrength.positionDamper = 0;

        setJointStrength(frontTibiaR, limbsTopStrength);
        setJointStrength(frontFibulaR, limbsTopStrength);
        setJointStrength(frontTibiaL, limbsTopStrength);
        setJointStrength(frontFibulaL, limbsTopStrength);
        setJointStrength(backTibiaR, limbsTopStrength);
        setJointStrength(backFibulaR, limbsTopStrength);
        setJointStrength(backTibiaL, limbsTopStrength);
        setJointStrength(backFibulaL, limbsTopStrength);
        setJointStrength(neck, neckTopStrength);
        setJointStrength(head, headTopStrength);
        setJointStrength(frontSpine, spineTopStrength);
    }

    public void breakHeadNeckSpine() {
        spineState = 3;
        neckState = 3;
        headState = 3;
        setJointStrength(neck, deadStrength);
        setJointStrength(head, deadStrength);
        setJointStrength(frontSpine, deadStrength);


    }

    public void breakFrontLegs() {
        frontLegsState = 2;
        setJointStrength(frontTibiaR, deadStrength);
        setJointStrength(frontFibulaR, deadStrength);
        setJointStrength(frontTibiaL, deadStrength);
        setJointStrength(frontFibulaL, deadStrength);
    }

    public void breakHindLegs() {
        hindLegsState = 2;
        setJointStrength(backTibiaR, deadStrength);
        setJointStrength(backFibulaR, deadStrength);
        setJointStrength(backTibiaL, deadStrength);
        setJointStrength(backFibulaL, deadStrength);
    }

    /// <summary>
    /// Unlike the break methods, this one leaves every state unchanged, which is what lets
    /// restoreLimbsStrength bring each group back.
    /// </summary>
    public void breakLimbsTemporarily() {
        setJointStrength(frontTibiaR, deadStrength);
        setJointStrength(frontFibulaR, deadStrength);
        setJointStrength(frontTibiaL, deadStrength);
        setJointStrength(frontFibulaL, deadStrength);
        setJointStrength(backTibiaR, deadStrength);
        setJointStrength(backFibulaR, deadStrength);
        setJointStrength(backTibiaL, deadStrength);
        setJointStrength(backFibulaL, deadStrength);
        setJointStrength(neck, deadStrength);
        setJointStrength(head, deadStrength);
        setJointStrength(frontSpine, deadStrength);
    }

    public void restoreNeckAndHeadStrength() {
        // A neck or head in state 2 (attack) drops back to normal; one in state 3 stays broken.
        if(neckState == 1 || neckState == 2) {
            neckState = 1;
            setJointStrength(neck, neckTopStrength);
        }
        if(headState == 1 || headState == 2) {
            headState = 1;
            setJointStrength(head, headTopStrength);
        }
    }

    public void stiffenNeckAndHeadStrength() {
        // Only a neck or head at normal strength is stiffened; a broken one stays limp.
        if (neckState == 1) {
            neckState = 2;
            setJointStrength(neck, neckAttackStrength);
        }
        if (headState == 1) {
            headState = 2;
            setJointStrength(head, headAttackStrength);
        }
    }

    public void restoreSpineStrength() {
        // spineState changes only in breakHeadNeckSpine, to 3, so after death the spine stays
        // limp.
        if(spineState == 1) {
            setJointStrength(frontSpine, spineTopStrength);
        }
    }

    public void restoreLimbsStrength() {
        if (spineState == 1) {
            setJointStrength(frontSpine, spineTopStrength);
        }
        if(neckState == 1) {
            setJointStrength(neck, neckTopStrength);
        } else if(neckState == 2) {
            setJointStrength(neck, neckAttackStrength);
        }
        if (headState == 1) {
            setJointStrength(head, headTopStrength);
        }
        else if (headState == 2) {
            setJointStrength(head, headAttackStrength);
        }
        // Legs broken to state 2 stay limp.
        if (frontLegsState == 1) {
            setJointStrength(frontTibiaR, limbsTopStrength);
            setJointStrength(frontFibulaR, limbsTopStrength);
            setJointStrength(frontTibiaL, limbsTopStrength);
            setJointStrength(frontFibulaL, limbsTopStrength);
        }
        if (hindLegsState == 1) {
            setJointStrength(backTibiaR, limbsTopStrength);
            setJointStrength(backFibulaR, limbsTopStrength);
            setJointStrength(backTibiaL, limbsTopStrength);
            setJointStrength(backFibulaL, limbsTopStrength);
        }
    }

    private void setJointStrength(ConfigurableJoint joint, JointDrive drive) {
        // The same preset goes to both the X-axis drive and the YZ drive.
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }

    public void breakAllLimbs() {
        // The neck and head return to normal strength, while both leg pairs are broken for good.
        restoreNeckAndHeadStrength();
        breakFrontLegs();
        breakHindLegs();
    }

    public void restoreLimbsStrengthPartial() {

    }
}
