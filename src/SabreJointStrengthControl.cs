/*
 * Sets the angular drive spring and damper of the animal's fifteen joints, moving them between
 * full, stiffened, partial and limp strength. Four integer states remember lasting damage. The
 * legs go from 1 to 2 when broken. The head goes from 1 to 2 when stiffened and back again, and
 * the head and spine go to 3 when broken. No method returns a broken part to 1. The temporary
 * break methods only swap drives and leave the states alone, so a later restore reapplies strength
 * wherever the state still allows it. Whenever the jaw is set, it gets the full head drive.
 */
using UnityEngine;

public class SabreJointStrengthControl : MonoBehaviour, IJointStrengthControl
{

    /// <summary>
    /// 1 means intact; breakFrontLegs and breakHindLegs set these to 2, after which every restore
    /// method skips that pair of legs.
    /// </summary>
    private int frontLegsState = 1;
    private int hindLegsState = 1;
    /// <summary>
    /// 1 means intact and 3 broken; for the head, 2 means stiffened, which the restore methods
    /// still accept and reset to 1.
    /// </summary>
    private int spineState = 1;
    private int headState = 1;

    public ConfigurableJoint frontTibiaR;
    public ConfigurableJoint frontFibulaR;
    public ConfigurableJoint frontHooveR;
    public ConfigurableJoint frontTibiaL;
    public ConfigurableJoint frontFibulaL;
    public ConfigurableJoint frontHooveL;
    public ConfigurableJoint backTibiaR;
    public ConfigurableJoint backFibulaR;
    public ConfigurableJoint backHooveR;
    public ConfigurableJoint backTibiaL;
    public ConfigurableJoint backFibulaL;
    public ConfigurableJoint backHooveL;
    public ConfigurableJoint jaw;
    public ConfigurableJoint head;
    public ConfigurableJoint frontSpine;

    /// <summary>
    /// Drive presets built once in Awake. JointDrive is a struct, so each joint receives its own
    /// copy, and later edits to a preset do not reach joints already set. Springs run from 40000
    /// for the spine down to 20 when dead. The partial preset has spring and damper both at 5000,
    /// so it pulls more weakly and is more heavily damped than full strength.
    /// </summary>
    private JointDrive limbsTopStrength;
    private JointDrive spineTopStrength;
    private JointDrive headTopStrength;
    private JointDrive headAttackStrength;
    private JointDrive partialStrength;
    private JointDrive deadStrength;

    private void Awake()
    {
        this.limbsTopStrength = new JointDrive();
        this.limbsTopStrength.maximumForce = 10000000f;
        this.limbsTopStrength.positionSpring = 30000f;
        this.limbsTopStrength.positionDamper = 100f;

        this.spineTopStrength = new JointDrive();
        this.spineTopStrength.maximumForce = 10000000f;
        this.spineTopStrength.positionSpring = 40000f;
        this.spineTopStrength.positionDamper = 800f;

        this.headTopStrength = new JointDrive();
        this.headTopStrength.maximumForce = 10000000f;
        this.headTopStrength.positionSpring = 15000f;
        this.headTopStrength.positionDamper = 100f;

        this.headAttackStrength = new JointDrive();
        this.headAttackStrength.maximumForce = 10000000f;
        this.headAttackStrength.positionSpring = 10000f;
        this.headAttackStrength.positionDamper = 100f;

        this.partialStrength = new JointDrive();
        this.partialStrength.maximumForce = 10000000f;
        this.partialStrength.positionSpring = 5000f;
        this.partialStrength.positionDamper = 5000f;

        this.deadStrength = new JointDrive();
        this.deadStrength.maximumForce = 10000000f;
        this.deadStrength.positionSpring = 20f;
        this.deadStrength.positionDamper = 10f;

        // Every joint starts at full strength; setJointStrength does not check for null, so all
        // fifteen joint fields must be assigned before Awake runs.
        setJointStrength(frontTibiaR, limbsTopStrength);
        setJointStrength(frontFibulaR, limbsTopStrength);
        setJointStrength(frontHooveR, limbsTopStrength);
        setJointStrength(frontTibiaL, limbsTopStrength);
        setJointStrength(frontFibulaL, limbsTopStrength);
        setJointStrength(frontHooveL, limbsTopStrength);
        setJointStrength(backTibiaR, limbsTopStrength);
        setJointStrength(backFibulaR, limbsTopStrength);
        setJointStrength(backHooveR, limbsTopStrength);
        setJointStrength(backTibiaL, limbsTopStrength);
        setJointStrength(backFibulaL, limbsTopStrength);
        setJointStrength(backHooveL, limbsTopStrength);
        setJointStrength(head, headTopStrength);
        setJointStrength(jaw, headTopStrength);
        setJointStrength(frontSpine, spineTopStrength);

    }

    public void breakHeadSpine()
    {
        // State 3 is never cleared, so the head and spine stay limp through any later restore.
        this.spineState = 3;
        this.headState = 3;
        setJointStrength(head, deadStrength);
        // The jaw keeps full head strength even though the head itself goes limp.
        setJointStrength(jaw, headTopStrength);
        setJointStrength(frontSpine, deadStrength);
    }

    public void breakFrontLegs()
    {
        this.frontLegsState = 2;
        setJointStrength(frontTibiaR, deadStrength);
        setJointStrength(frontFibulaR, deadStrength);
        setJointStrength(frontHooveR, deadStrength);
        setJointStrength(frontTibiaL, deadStrength);
        setJointStrength(frontFibulaL, deadStrength);
        setJointStrength(frontHooveL, deadStrength);
    }

    public void breakHindLegs()
    {
        this.hindLegsState = 2;
        setJointStrength(backTibiaR, deadStrength);
        setJointStrength(backFibulaR, deadStrength);
        setJointStrength(backHooveR, deadStrength);
        setJointStrength(backTibiaL, deadStrength);
        setJointStrength(backFibulaL, deadStrength);
        setJointStrength(backHooveL, deadStrength);
    }

    /// <summary>
    /// Leaves all states unchanged, so a restore can undo it; the back hooves, the head and all
    /// front leg joints keep their current drives.
    /// </summary>
    public void breakSomeLimbsTemporarily()
    {
        setJointStrength(backTibiaR, deadStrength);
        setJointStrength(backFibulaR, deadStrength);
        setJointStrength(backTibiaL, deadStrength);
        setJointStrength(backFibulaL, deadStrength);
        setJointStrength(frontSpine, deadStrength);
    }

    /// <summary>
    /// Makes every joint except the jaw limp without touching states, so a later restore brings
    /// back each part that was never broken.
    /// </summary>
    public void breakLimbsTemporarily()
    {
        setJointStrength(frontTibiaR, deadStrength);
        setJointStrength(frontFibulaR, deadStrength);
        setJointStrength(frontHooveR, deadStrength);
        setJointStrength(frontTibiaL, deadStrength);
        setJointStrength(frontFibulaL, deadStrength);
        setJointStrength(frontHooveL, deadStrength);
        setJointStrength(backTibiaR, deadStrength);
        setJointStrength(backFibulaR, deadStrength);
        setJointStrength(backHooveR, deadStrength);
        setJointStrength(backTibiaL, deadStrength);
        setJointStrength(backFibulaL, deadStrength);
        setJointStrength(backHooveL, deadStrength);
        setJointStrength(head, deadStrength);
        setJointStrength(jaw, headTopStrength);
        setJointStrength(frontSpine, deadStrength);
    }

    /// <summary>
    /// Accepts state 2 as well, so a stiffened head is relaxed to full strength and its state
    /// returns to 1; a broken head at 3 is left alone.
    /// </summary>
    public void restoreHeadStrength()
    {
        if (this.headState == 1 || this.headState == 2)
        {
            this.headState = 1;
            setJointStrength(head, headTopStrength);
            setJointStrength(jaw, headTopStrength);
        }
    }

    /// <summary>
    /// Only a head at state 1 can stiffen, so a second call, or a call on a broken head, changes
    /// nothing.
    /// </summary>
    public void stiffenHeadStrength()
    {
        if (this.headState == 1)
        {
            this.headState = 2;
            setJointStrength(head, headAttackStrength);
            setJointStrength(jaw, headTopStrength);
        }
    }

    /// <summary>
    /// Checks only state 1, since the spine has no stiffened state, and changes no state itself.
    /// </summary>
    public void restoreSpineStrength()
    {
        if (this.spineState == 1)
        {
            setJointStrength(frontSpine, spineTopStrength);
        }
    }

    /// <summary>
    /// Spine and head are restored first under their own checks, then each leg pair still at state
    /// 1 returns to full strength. Example: after breakFrontLegs and then breakLimbsTemporarily,
    /// only the hind legs, spine and head regain strength, and the front legs stay limp.
    /// </summary>
    public void restoreLimbsStrength()
    {
        restoreSpineStrength();
        restoreHeadStrength();

        if (frontLegsState == 1)
        {
            setJointStrength(frontTibiaR, limbsTopStrength);
            setJointStrength(frontFibulaR, limbsTopStrength);
            setJointStrength(frontHooveR, limbsTopStrength);
            setJointStrength(frontTibiaL, limbsTopStrength);
            setJointStrength(frontFibulaL, limbsTopStrength);
            setJointStrength(frontHooveL, limbsTopStrength);
        }

        if (hindLegsState == 1)
        { 
            setJointStrength(backTibiaR, limbsTopStrength);
            setJointStrength(backFibulaR, limbsTopStrength);
            setJointStrength(backHooveR, limbsTopStrength);
            setJointStrength(backTibiaL, limbsTopStrength);
            setJointStrength(backFibulaL, limbsTopStrength);
            setJointStrength(backHooveL, limbsTopStrength);
        }
    }

    /// <summary>
    /// Writes the same drive to both the X and YZ angular drives; Unity applies these only when the
    /// joint's rotation drive mode is X and YZ, not Slerp.
    /// </summary>
    private void setJointStrength(ConfigurableJoint joint, JointDrive drive)
    {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }

    /// <summary>
    /// Marks the head, spine and both leg pairs as broken, so no restore method can strengthen any
    /// joint except the jaw afterwards.
    /// </summary>
    public void breakAllLimbs()
    {
        breakHeadSpine();
        breakFrontLegs();
        breakHindLegs();
    }

    /// <summary>
    /// Same state checks as restoreLimbsStrength but with the partial preset, and a stiffened head
    /// is reset to state 1 here as well.
    /// </summary>
    public void restoreLimbsStrengthPartial()
    {
        if (this.headState == 1 || this.headState == 2)
        {
            this.headState = 1;
            setJointStrength(head, partialStrength);
            setJointStrength(jaw, headTopStrength);
        }

        if (this.spineState == 1)
        {
            setJointStrength(frontSpine, partialStrength);
        }

        if (frontLegsState == 1)
        {
            setJointStrength(frontTibiaR, partialStrength);
            setJointStrength(frontFibulaR, partialStrength);
            setJointStrength(frontHooveR, partialStrength);
            setJointStrength(frontTibiaL, partialStrength);
            setJointStrength(frontFibulaL, partialStrength);
            setJointStrength(frontHooveL, partialStrength);
        }

        if (hindLegsState == 1)
        {
            setJointStrength(backTibiaR, partialStrength);
            setJointStrength(backFibulaR, partialStrength);
            setJointStrength(backHooveR, partialStrength);
            setJointStrength(backTibiaL, partialStrength);
            setJointStrength(backFibulaL, partialStrength);
            setJointStrength(backHooveL, partialStrength);
        }
    }
}
