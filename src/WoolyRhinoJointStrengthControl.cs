/*
 * Builds joint drive presets in Awake and applies them to the leg, head and front spine joints.
 * The break methods drop joint groups to dead strength and set state flags. The restore methods
 * re-strengthen only the groups whose flags show them unbroken. breakLimbsTemporarily makes
 * everything limp without touching the flags, so a later restore brings back exactly what was not
 * broken.
 */
using UnityEngine;

public class WoolyRhinoJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    /// <summary>
    /// Leg states: 1 normal, 2 broken. Head: 1 normal, 2 stiffened for attack, 3 broken. Spine: 1
    /// normal, 3 broken.
    /// </summary>
    private int frontLegsState = 1;
    private int hindLegsState = 1;
    private int spineState = 1;
    private int headState = 1;

    public ConfigurableJoint frontTibiaR;

    public ConfigurableJoint frontFibulaR;

    public ConfigurableJoint frontTibiaL;

    public ConfigurableJoint frontFibulaL;

    public ConfigurableJoint backTibiaR;

    public ConfigurableJoint backFibulaR;

    public ConfigurableJoint backTibiaL;

    public ConfigurableJoint backFibulaL;

    public ConfigurableJoint frontHooveR;

    public ConfigurableJoint frontHooveL;

    public ConfigurableJoint backHooveR;

    public ConfigurableJoint backHooveL;

    public ConfigurableJoint head;

    public ConfigurableJoint frontSpine;

    /// <summary>
    /// JointDrive is a struct, so each preset is copied by value into a joint when applied.
    /// </summary>
    JointDrive limbsTopStrength;

    JointDrive spineTopStrength;

    JointDrive headTopStrength;

    JointDrive headAttackStrength;

    JointDrive partialStrength;

    JointDrive deadStrength;

    /// <summary>
    /// Built in Awake so the presets exist before any restore call. All share the same maximum
    /// force; dead strength is close to zero, and partial strength has equal spring and damper, so
    /// joints move back slowly.
    /// </summary>
    void Awake()
    {
        limbsTopStrength.maximumForce = 10000000;
        limbsTopStrength.positionSpring = 100000;
        limbsTopStrength.positionDamper = 2000;

        spineTopStrength.maximumForce = 10000000;
        spineTopStrength.positionSpring = 100000;
        spineTopStrength.positionDamper = 10000;

        headTopStrength.maximumForce = 10000000;
        headTopStrength.positionSpring = 10000;
        headTopStrength.positionDamper = 1000;

        headAttackStrength.maximumForce = 10000000;
        headAttackStrength.positionSpring = 50000;
        headAttackStrength.positionDamper = 5000;

        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 30000;
        partialStrength.positionDamper = 30000;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 10;
        deadStrength.positionDamper = 5;


        setJointStrength(frontTibiaR, limbsTopStrength);
        setJointStrength(frontFibulaR, limbsTopStrength);
        setJointStrength(frontTibiaL, limbsTopStrength);
        setJointStrength(frontFibulaL, limbsTopStrength);
        setJointStrength(backTibiaR, limbsTopStrength);
        setJointStrength(backFibulaR, limbsTopStrength);
        setJointStrength(backTibiaL, limbsTopStrength);
        setJointStrength(backFibulaL, limbsTopStrength);
        setJointStrength(head, headTopStrength);
        setJointStrength(frontSpine, spineTopStrength);

    }

    public void breakHeadSpine()
    {
        // State 3 blocks restoreHeadStrength, stiffenHeadStrength and both restore-limbs methods,
        // so the break is permanent.
        spineState = 3;
        headState = 3;
        setJointStrength(head, deadStrength);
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
        // Sets no flags; pair it with restoreLimbsStrength or restoreLimbsStrengthPartial to
        // recover.
        setJointStrength(frontTibiaR, deadStrength);
        setJointStrength(frontFibulaR, deadStrength);
        setJointStrength(frontTibiaL, deadStrength);
        setJointStrength(frontFibulaL, deadStrength);
        setJointStrength(backTibiaR, deadStrength);
        setJointStrength(backFibulaR, deadStrength);
        setJointStrength(backTibiaL, deadStrength);
        setJointStrength(backFibulaL, deadStrength);
        setJointStrength(head, deadStrength);
        setJointStrength(frontSpine, deadStrength);
    }

    public void restoreHeadStrength()
    {
        // Returns a stiffened head (2) to normal; a broken head (3) is ignored.
        if (headState == 1 || headState == 2)
        {
            headState = 1;
            setJointStrength(head, headTopStrength);
        }
    }

    public void stiffenHeadStrength()
    {
        // Works only from state 1, so repeated calls, or a call on a broken head, do nothing.
        if (headState == 1)
        {
            headState = 2;
            setJointStrength(head, headAttackStrength);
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
        // The head returns to whichever drive its state records, normal or attack.
        if (headState == 1)
        {
            setJointStrength(head, headTopStrength);
        }
        else if (headState == 2)
        {
            setJointStrength(head, headAttackStrength);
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

    private void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        // The same drive goes on both the X and the YZ angular axes.
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }

    public void breakAllLimbs()
    {
        breakHeadSpine();
        breakFrontLegs();
        breakHindLegs();
    }

    public void restoreLimbsStrengthPartial()
    {
        if (spineState == 1)
        {
            setJointStrength(frontSpine, partialStrength);
        }
        // A stiffened head also gets the partial drive, but its state stays 2, so a later full
        // restore brings back the attack drive.
        if (headState == 1 || headState == 2)
        {
            setJointStrength(head, partialStrength);
        }
        if (frontLegsState == 1)
        {
            setJointStrength(frontTibiaR, partialStrength);
            setJointStrength(frontFibulaR, partialStrength);
            setJointStrength(frontTibiaL, partialStrength);
            setJointStrength(frontFibulaL, partialStrength);

        }
        if (hindLegsState == 1)
        {
            setJointStrength(backTibiaR, partialStrength);
            setJointStrength(backFibulaR, partialStrength);
            setJointStrength(backTibiaL, partialStrength);
            setJointStrength(backFibulaL, partialStrength);
        }
    }
}
