/*
 * Sets the rhino's joint drives (spring, damper and force limit) for the legs, head and front
 * spine, and tracks a state per body group. Every change goes through setJointStrength. Break
 * methods set a group's state and a weak drive. Restore methods reapply a strong or partial drive
 * only to groups whose state allows it, so a broken part stays limp. breakLimbsTemporarily weakens
 * every joint without touching state, which lets a later restore bring back the previous drives.
 */
using UnityEngine;

public class RhinoJointStrengthControl : MonoBehaviour, IJointStrengthControl
{

    private const int STRENGTH_STATE_TOP = 1;
    private const int STRENGTH_STATE_STIFF = 2;
    private const int STRENGTH_STATE_LEGS_BROKEN = 2;
    private const int STRENGTH_STATE_BROKEN = 3;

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
    /// JointDrive is a struct, so these start with every field at zero until Awake fills them in.
    /// </summary>
    JointDrive limbsTopStrength;
    JointDrive spineTopStrength;
    JointDrive headTopStrength;
    JointDrive headAttackStrength;
    JointDrive partialStrength;
    JointDrive deadStrength;

    private int frontLegsState = STRENGTH_STATE_TOP;
    private int hindLegsState = STRENGTH_STATE_TOP;
    private int spineState = STRENGTH_STATE_TOP;
    private int headState = STRENGTH_STATE_TOP;



  
    /// <summary>
    /// The drives must be filled in before any setJointStrength call, because each call copies the
    /// struct as it is at that moment.
    /// </summary>
    private void Awake()
    {


        // Leg drives are the stiffest, with a spring of 200000 against the spine's 30000, the
        // head's 1000 and the dead drive's 10.
        limbsTopStrength.maximumForce = 10000000;
        limbsTopStrength.positionSpring = 200000;
        limbsTopStrength.positionDamper = 500;

        spineTopStrength.maximumForce = 10000000;
        spineTopStrength.positionSpring = 30000;
        spineTopStrength.positionDamper = 100;


        headTopStrength.maximumForce = 10000000;
        headTopStrength.positionSpring = 1000;
        headTopStrength.positionDamper = 50;


        headAttackStrength.maximumForce = 10000000;
        headAttackStrength.positionSpring = 5000;
        headAttackStrength.positionDamper = 100;


        // The partial drive has a damper as large as its spring (30000 each), so joints return to
        // pose slowly rather than snapping back.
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

        spineState = STRENGTH_STATE_BROKEN;
        headState = STRENGTH_STATE_BROKEN;

        setJointStrength(head, deadStrength);
        setJointStrength(frontSpine, deadStrength);
        
    }

    public void breakFrontLegs()
    {

        frontLegsState = STRENGTH_STATE_LEGS_BROKEN;

        setJointStrength(frontTibiaR, deadStrength);
        setJointStrength(frontFibulaR, deadStrength);

        setJointStrength(frontTibiaL, deadStrength);
        setJointStrength(frontFibulaL, deadStrength);



    }

    public void breakHindLegs()
    {
        hindLegsState = STRENGTH_STATE_LEGS_BROKEN;

        setJointStrength(backTibiaR, deadStrength);
        setJointStrength(backFibulaR, deadStrength);

        setJointStrength(backTibiaL, deadStrength);
        setJointStrength(backFibulaL, deadStrength);


    }


    /// <summary>
    /// Leaves every state field unchanged, unlike the break methods.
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


        setJointStrength(head, deadStrength);
        setJointStrength(frontSpine, deadStrength);


    }


    /// <summary>
    /// Moves a stiff head back to the normal head drive. A broken head is left untouched.
    /// </summary>
    public void restoreHeadStrength()
    {

        if(headState == STRENGTH_STATE_TOP || headState == STRENGTH_STATE_STIFF)
        {

            headState = STRENGTH_STATE_TOP;
            setJointStrength(head, headTopStrength);

        }

        





    }


    /// <summary>
    /// Only a head in the normal state is stiffened, so repeated calls while stiff or broken do
    /// nothing.
    /// </summary>
    public void stiffenHeadStrength()
    {

        if (headState == STRENGTH_STATE_TOP)
        {

            headState = STRENGTH_STATE_STIFF;
            setJointStrength(head, headAttackStrength);

        }
        


    }

    public void restoreSpineStrength()
    {

        if(spineState == STRENGTH_STATE_TOP)
        {

            setJointStrength(frontSpine, spineTopStrength);

        }

    }

    /// <summary>
    /// Each group gets its strong drive back only if its state is still top. A stiff head returns
    /// to the attack drive rather than the normal one, so a fall during an attack keeps the
    /// stiffened head.
    /// </summary>
    public void restoreLimbsStrength()
    {


        if (spineState == STRENGTH_STATE_TOP)
        {

            setJointStrength(frontSpine, spineTopStrength);

        }


        if (headState == STRENGTH_STATE_TOP)
        {

            setJointStrength(head, headTopStrength);

        }
        else if (headState == STRENGTH_STATE_STIFF)
        {

            setJointStrength(head, headAttackStrength);
        }


        if (frontLegsState == STRENGTH_STATE_TOP)
        {

            setJointStrength(frontTibiaR, limbsTopStrength);
            setJointStrength(frontFibulaR, limbsTopStrength);

            setJointStrength(frontTibiaL, limbsTopStrength);
            setJointStrength(frontFibulaL, limbsTopStrength);

        }


        if (hindLegsState == STRENGTH_STATE_TOP)
        {

            setJointStrength(backTibiaR, limbsTopStrength);
            setJointStrength(backFibulaR, limbsTopStrength);

            setJointStrength(backTibiaL, limbsTopStrength);
            setJointStrength(backFibulaL, limbsTopStrength);
        }

    }


    /// <summary>
    /// The same drive goes to both the X and YZ angular drives, so the joint has one stiffness
    /// about all axes.
    /// </summary>
    private void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {

        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;

    }


    public void breakAllLimbs()
    {

        breakHeadSpine();

        breakFrontLegs();

        breakHindLegs(); 

    }

    /// <summary>
    /// Applies the partial drive to every group that isn't broken. A stiff head is treated like a
    /// normal one here and gets the same partial drive.
    /// </summary>
    public void restoreLimbsStrengthPartial()
    {


        if (spineState == STRENGTH_STATE_TOP)
        {

            setJointStrength(frontSpine, partialStrength);

        }


        if (headState == STRENGTH_STATE_TOP|| headState == STRENGTH_STATE_STIFF)
        {

            setJointStrength(head, partialStrength);

        }    


        if (frontLegsState == STRENGTH_STATE_TOP)
        {

            setJointStrength(frontTibiaR, partialStrength);
            setJointStrength(frontFibulaR, partialStrength);

            setJointStrength(frontTibiaL, partialStrength);
            setJointStrength(frontFibulaL, partialStrength);

        }


        if (hindLegsState == STRENGTH_STATE_TOP)
        {

            setJointStrength(backTibiaR, partialStrength);
            setJointStrength(backFibulaR, partialStrength);

            setJointStrength(backTibiaL, partialStrength);
            setJointStrength(backFibulaL, partialStrength);
        }


    }



}
