/*
 * Sets and switches the spring strength of a physical rig's joints according to a small state per
 * body part. Awake fills eight JointDrive presets and gives the legs, neck, head, jaw and front
 * spine their upright strength. The break methods swap groups to a zero-spring drive, while the
 * restore and stiffen methods reapply presets only where the recorded state allows, so a part
 * marked broken stays limp. breakLimbsTemporarily changes drives without touching any state, which
 * lets restoreLimbsStrength bring each part back to what its state says.
 */
using UnityEngine;

public class DaeoJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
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
    public ConfigurableJoint neck;
    public ConfigurableJoint head;
    public ConfigurableJoint jaw;
    public ConfigurableJoint frontSpine;

    private int frontLegsState = 1; // 1 Top 2 Broken
    private int hindLegsState = 1; // 1 Top 2 Broken
    /// <summary>
    /// spineState is only ever set to 1 or 3 in this class, and both spine restores test for 1
    /// alone.
    /// </summary>
    private int spineState = 1; // 1 Top 3 Broken
    private int neckState = 1; // 1 Top 2 Attack 3 Broken
    private int headState = 1; // 1 Top 2 Attack 3 Broken

    /// <summary>
    /// JointDrive is a struct, so each preset starts with zero force, spring and damper, and
    /// setJointStrength hands joints a copy. Changing a preset later does not reach a joint until
    /// it is applied again.
    /// </summary>
    private JointDrive limbsTopStrength;
    private JointDrive spineTopStrength;
    private JointDrive neckTopStrength;
    private JointDrive headTopStrength;
    private JointDrive neckAttackStrength;
    private JointDrive headAttackStrength;
    private JointDrive jawAttackStrength;
    private JointDrive deadStrength;


    /// <summary>
    /// The presets must be filled before the setJointStrength calls below, or the joints would get
    /// zeroed drives. The hoof joints are given no drive anywhere in this class.
    /// </summary>
    void Awake()
    {
        limbsTopStrength.maximumForce = 10000000;
        limbsTopStrength.positionSpring = 20000;
        limbsTopStrength.positionDamper = 100;

        spineTopStrength.maximumForce = 10000000;
        spineTopStrength.positionSpring = 30000;
        spineTopStrength.positionDamper = 100;

        neckTopStrength.maximumForce = 10000000;
        neckTopStrength.positionSpring = 5000;
        neckTopStrength.positionDamper = 50;

        headTopStrength.maximumForce = 10000000;
        headTopStrength.positionSpring = 5000;
        headTopStrength.positionDamper = 10;

        neckAttackStrength.maximumForce = 10000000;
        // The attack presets raise the spring tenfold over the top presets (50000 against 5000).
        // They also change the damper, from 50 to 25 for the neck and from 10 to 25 for the head.
        neckAttackStrength.positionSpring = 50000;
        neckAttackStrength.positionDamper = 25;

        headAttackStrength.maximumForce = 10000000;
        headAttackStrength.positionSpring = 50000;
        headAttackStrength.positionDamper = 25;

        jawAttackStrength.maximumForce = 10000000;
        jawAttackStrength.positionSpring = 30000;
        jawAttackStrength.positionDamper = 25;

        // With spring and damper at zero the drive exerts no pull toward the target rotation, so
        // the joint goes limp whatever maximumForce is.
        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 0 ;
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
        setJointStrength(jaw, limbsTopStrength);
        setJointStrength(frontSpine, spineTopStrength);
    }

    /// <summary>
    /// State 3 makes every restore and stiffen method skip these parts from now on.
    /// </summary>
    public void breakHeadNeckSpine()
    {
        spineState = 3;
        neckState = 3;
        headState = 3;

        setJointStrength(neck, deadStrength);
        setJointStrength(head, deadStrength);
        setJointStrength(jaw, deadStrength);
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
    /// Makes every driven joint limp but leaves all states as they were. restoreLimbsStrength then
    /// returns each part to its state's preset: for example, a neck in state 2 comes back with
    /// neckAttackStrength, and broken front legs stay limp.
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
        setJointStrength(jaw, deadStrength);
        setJointStrength(frontSpine, deadStrength);
    }


    // impl IJointStrengthControl
    public void restoreNeckAndHeadStrength()
    {
        // State 2 is included so that this call also ends an attack stiffening, setting the state
        // back to 1.
        if (neckState == 1 || neckState == 2)
        {
            neckState = 1;
            setJointStrength(neck, neckTopStrength);
        } 
        if (headState == 1 || headState == 2)
        {
            headState = 1;
            setJointStrength(head, headTopStrength);
            setJointStrength(jaw, limbsTopStrength);
        }
    }
    /// <summary>
    /// Only parts at state 1 are stiffened, so broken parts keep zero strength and a repeated call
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
            setJointStrength(jaw, jawAttackStrength);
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
            setJointStrength(jaw, limbsTopStrength);
        }
        else if (headState == 2)
        {
            setJointStrength(head, headAttackStrength);
            setJointStrength(jaw, jawAttackStrength);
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
    /// Writes the same drive to both angular drives. Every joint passed in must be assigned, since
    /// writing the property on a missing joint throws.
    /// </summary>
    private void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }

    /// <summary>
    /// The neck and head are first brought back from attack to top strength. Both leg pairs are
    /// then made limp and marked broken, so later restores leave them limp.
    /// </summary>
    public void breakAllLimbs()
    {
        restoreNeckAndHeadStrength();
        breakFrontLegs();
        breakHindLegs();
    }

    public void restoreLimbsStrengthPartial()
    {
    }
}
