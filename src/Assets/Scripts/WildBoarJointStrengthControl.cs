/*
 * Sets the spring drives on a boar's leg, neck and front-spine joints. It supports temporary
 * limpness during falls and permanent limpness on death. Small state codes record the permanent
 * changes (1 normal, 2 legs broken or neck stiffened for attack, 3 neck or spine broken).
 * breakLimbsTemporarily leaves those codes alone, so restoreLimbsStrength can bring back exactly
 * the drives the boar had before it fell, including an attack-stiffened neck, while permanently
 * broken parts stay limp.
 */
using UnityEngine;

public class WildBoarJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public ConfigurableJoint frontTibiaR;
    public ConfigurableJoint frontFibulaR;
    public ConfigurableJoint frontTibiaL;
    public ConfigurableJoint frontFibulaL;
    public ConfigurableJoint backTibiaR;
    public ConfigurableJoint backFibulaR;
    public ConfigurableJoint backTibiaL;
    public ConfigurableJoint backFibulaL;
    public ConfigurableJoint neck;
    public ConfigurableJoint frontSpine;

    private int frontLegsState = 1;
    private int hindLegsState = 1;
    private int spineState = 1;
    private int neckState = 1;
    /// <summary>
    /// JointDrive is a struct, so each field holds its own copy and setJointStrength hands each
    /// joint a separate value.
    /// </summary>
    private JointDrive limbsTopStrength;
    private JointDrive spineTopStrength;
    private JointDrive neckTopStrength;
    private JointDrive neckAttackStrength;
    private JointDrive deadStrength;

    private void Awake()
    {
        limbsTopStrength.maximumForce = 10000000;
        limbsTopStrength.positionSpring = 50000;
        limbsTopStrength.positionDamper = 100;

        spineTopStrength.maximumForce = 10000000;
        spineTopStrength.positionSpring = 1000;
        spineTopStrength.positionDamper = 50;

        neckTopStrength.maximumForce = 10000000;
        neckTopStrength.positionSpring = 200;
        neckTopStrength.positionDamper = 25;

        neckAttackStrength.maximumForce = 10000000;
        neckAttackStrength.positionSpring = 1000;
        neckAttackStrength.positionDamper = 25;

        deadStrength.maximumForce = 10000000;
        // With zero spring and damper the drive applies no force, so the joint swings freely.
        deadStrength.positionSpring = 0;
        deadStrength.positionDamper = 0;

        // The joints start at full strength in Awake, before other scripts' Start runs.
        setJointStrength(frontTibiaR, limbsTopStrength);
        setJointStrength(frontFibulaR, limbsTopStrength);
        setJointStrength(frontTibiaL, limbsTopStrength);
        setJointStrength(frontFibulaL, limbsTopStrength);
        setJointStrength(backTibiaR, limbsTopStrength);
        setJointStrength(backFibulaR, limbsTopStrength);
        setJointStrength(backTibiaL, limbsTopStrength);
        setJointStrength(backFibulaL, limbsTopStrength);
        setJointStrength(neck, neckTopStrength);
        setJointStrength(frontSpine, spineTopStrength);
    }

    public void breakNeckSpine()
    {
        // Code 3 blocks every later restore and stiffen call for the neck and spine.
        spineState = 3;
        neckState = 3;
        setJointStrength(neck, deadStrength);
        setJointStrength(frontSpine, deadStrength);
    }

    public void breakFrontLegs()
    {
        frontLegsState = 2;
        setJointStrength(frontTibiaR, deadStrength);
        setJointStrength(frontFibulaR, deadStrength);
        setJointStrength(frontTibiaL, deadStrength);
        setJointStrength(frontFibulaL, deadStrength);
    }

    public void breakHindLegs()
    {
        hindLegsState = 2;
        setJointStrength(backTibiaR, deadStrength);
        setJointStrength(backFibulaR, deadStrength);
        setJointStrength(backTibiaL, deadStrength);
        setJointStrength(backFibulaL, deadStrength);
    }

    public void breakLimbsTemporarily()
    {
        // The state codes are left unchanged on purpose; restoreLimbsStrength relies on them to
        // undo this.
        setJointStrength(frontTibiaR, deadStrength);
        setJointStrength(frontFibulaR, deadStrength);
        setJointStrength(frontTibiaL, deadStrength);
        setJointStrength(frontFibulaL, deadStrength);
        setJointStrength(backTibiaR, deadStrength);
        setJointStrength(backFibulaR, deadStrength);
        setJointStrength(backTibiaL, deadStrength);
        setJointStrength(backFibulaL, deadStrength);
        setJointStrength(neck, deadStrength);
        setJointStrength(frontSpine, deadStrength);
    }

    public void restoreNeckAndHeadStrength()
    {
        // Returns an attack-stiffened neck (2) to normal; a broken neck (3) stays limp.
        if (neckState == 1 || neckState == 2)
        {
            neckState = 1;
            setJointStrength(neck, neckTopStrength);
        }
    }

    public void stiffenNeckAndHeadStrength()
    {
        // Stiffening is possible only from normal, so a broken neck can't be revived by an attack.
        if (neckState == 1)
        {
            neckState = 2;
            setJointStrength(neck, neckAttackStrength);
        }
    }

    public void restoreSpineStrength()
    {
        if (spineState == 1)
        {
            setJointStrength(frontSpine, spineTopStrength);
        }
    }

    public void restoreLimbsStrength()
    {
        if (spineState == 1)
        {
            setJointStrength(frontSpine, spineTopStrength);
        }
        if (neckState == 1)
        {
            setJointStrength(neck, neckTopStrength);
        }
        else if (neckState == 2)
        {
            setJointStrength(neck, neckAttackStrength);
        }
        if (frontLegsState == 1)
        {
            setJointStrength(frontTibiaR, limbsTopStrength);
            setJointStrength(frontFibulaR, limbsTopStrength);
            setJointStrength(frontTibiaL, limbsTopStrength);
            setJointStrength(frontFibulaL, limbsTopStrength);
        }
        if (hindLegsState == 1)
        {
            setJointStrength(backTibiaR, limbsTopStrength);
            setJointStrength(backFibulaR, limbsTopStrength);
            setJointStrength(backTibiaL, limbsTopStrength);
            setJointStrength(backFibulaL, limbsTopStrength);
        }
    }

    /// <summary>
    /// Only the X and YZ angular drives are set, and Unity applies these only when the joint's
    /// rotation drive mode is XYAndZ rather than Slerp.
    /// </summary>
    private void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }

    public void breakAllLimbs()
    {
        breakNeckSpine();
        breakFrontLegs();
        breakHindLegs();
    }

    public void restoreLimbsStrengthPartial()
    {

    }
}
