/*
 * Holds the drive strengths for the buffalo's leg, neck, head and front-spine ConfigurableJoints
 * and switches them between fixed presets. The per-part state fields record what each group should
 * return to. Leg groups use 1 for normal and 2 for broken. Neck and head use 1 for normal, 2 for
 * stiffened for attack and 3 for broken. The spine uses 1 for normal and 3 for broken. The break
 * methods set state and go limp, while breakLimbsTemporarily goes limp without touching state. The
 * restore methods then reapply drives only where the state allows, so a permanently broken part
 * stays limp.
 */
using UnityEngine;

public class JointStrengthControl : MonoBehaviour, IJointStrengthControl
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
    public ConfigurableJoint head;
    public ConfigurableJoint frontSpine;

    private int frontLegsState = 1;
    private int hindLegsState = 1;
    private int spineState = 1;
    private int neckState = 1;
    private int headState = 1;

    private JointDrive limbsTopStrength;
    private JointDrive spineTopStrength;
    private JointDrive neckTopStrength;
    private JointDrive headTopStrength;
    private JointDrive neckAttackStrength;
    private JointDrive headAttackStrength;
    private JointDrive partialStrength;
    private JointDrive deadStrength;

    /// <summary>
    /// Awake builds every drive preset before applying the top strengths. A JointDrive is a struct,
    /// so each preset is copied into the joint when it is assigned. All presets share the same
    /// force cap and differ only in spring and damper. The legs are by far the stiffest, and the
    /// dead preset is nearly limp.
    /// </summary>
    void Awake()
    {
        limbsTopStrength.maximumForce = 10000000;
        limbsTopStrength.positionSpring = 200000;
        limbsTopStrength.positionDamper = 500;

        spineTopStrength.maximumForce = 10000000;
        spineTopStrength.positionSpring = 10000;
        spineTopStrength.positionDamper = 100;

        neckTopStrength.maximumForce = 10000000;
        neckTopStrength.positionSpring = 150;
        neckTopStrength.positionDamper = 15;

        headTopStrength.maximumForce = 10000000;
        headTopStrength.positionSpring = 500;
        headTopStrength.positionDamper = 25;

        neckAttackStrength.maximumForce = 10000000;
        neckAttackStrength.positionSpring = 1000;
        neckAttackStrength.positionDamper = 50;

        headAttackStrength.maximumForce = 10000000;
        headAttackStrength.positionSpring = 1000;
        headAttackStrength.positionDamper = 50;

        // The partial preset has a damper equal to its spring, so it resists motion much more than
        // it pulls toward the target pose.
        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 20000;
        partialStrength.positionDamper = 20000;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 10;
        deadStrength.positionDamper = 1;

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

    /// <summary>
    /// State 3 marks these parts as permanently broken, so none of the restore methods strengthen
    /// them again.
    /// </summary>
    public void breakHeadNeckSpine()
    {
        spineState = 3;
        neckState = 3;
        headState = 3;

        setJointStrength(neck, deadStrength);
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

    /// <summary>
    /// Only the drives change, not the state fields. This lets restoreLimbsStrength or
    /// restoreLimbsStrengthPartial later bring back exactly the parts that were not broken, keeping
    /// attack stiffness on the neck and head if they were in state 2.
    /// </summary>
    public void breakLimbsTemporarily()
    {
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

    /// <summary>
    /// State 2 (attack) drops back to 1, while state 3 (broken) is left untouched.
    /// </summary>
    public void restoreNeckAndHeadStrength()
    {
        if (neckState == 1 || neckState == 2)
        {
            neckState = 1;
            setJointStrength(neck, neckTopStrength);
        }

        if (headState == 1 || headState == 2)
        {
            headState = 1;
            setJointStrength(head, headTopStrength);
        }
    }

    /// <summary>
    /// Only parts in the normal state stiffen, so calling this every frame, or on a broken part,
    /// changes nothing.
    /// </summary>
    public void stiffenNeckAndHeadStrength()
    {
        if (neckState == 1)
        {
            neckState = 2;
            setJointStrength(neck, neckAttackStrength);
        }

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

        if (neckState == 1)
        {
            setJointStrength(neck, neckTopStrength);
        }
        else if (neckState == 2)
        {
            setJointStrength(neck, neckAttackStrength);
        }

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

    /// <summary>
    /// The same drive is applied to both angular axes; linear drives are not changed.
    /// </summary>
    private void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }

    public void breakAllLimbs()
    {
        breakHeadNeckSpine();
        breakFrontLegs();
        breakHindLegs();
    }

    public void restoreLimbsStrengthPartial()
    {
        if (spineState == 1)
        {
            setJointStrength(frontSpine, partialStrength);
        }

        if (neckState == 1)
        {
            setJointStrength(neck, partialStrength);
        }
        else if (neckState == 2)
        {
            setJointStrength(neck, partialStrength);
        }

        if (headState == 1)
        {
            setJointStrength(head, partialStrength);
        }
        else if (headState == 2)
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
