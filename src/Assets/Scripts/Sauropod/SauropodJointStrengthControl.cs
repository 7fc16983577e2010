/*
 * Switches a sauropod's ragdoll joints between preset drive strengths: normal per body region,
 * partial, temporary break and dead. A subclass supplies the JointDrive values through
 * initJointDrives, which Awake calls before it applies the normal drives, so every public method
 * depends on those fields having been filled. Each public method walks the same 25 joints held by
 * the joints reference and hands each one to setJointStrength. breakAllLimbs moves the private
 * state to dead, and both restore methods check that state, so once the animal is dead no restore
 * call in this class can stiffen it again.
 */
using UnityEngine;

public abstract class SauropodJointStrengthControl : MonoBehaviour, IJointStrengthControl {
    
    /// <summary>
    /// State codes for the state field; only breakAllLimbs changes it, and nothing in this class
    /// sets it back to ALIVE.
    /// </summary>
    private const int ALIVE = 1;
    private const int DEAD = 2;

    //The current state of the animal. 1 = Alive, 2 = Dead
    private int state = ALIVE;
    //Joints reference
    public SauropodJointAngleCopy joints;

    //The joints normal strength
    protected JointDrive tailNormalStrength;
    /// <summary>
    /// Normal drives are grouped by region: the five tail joints use tailNormalStrength, the six
    /// joints of each leg pair use legsNormalStrength, frontSpine alone uses spineNormalStrength,
    /// and the six neck joints plus head use headNeckNormalStrength.
    /// </summary>
    protected JointDrive spineNormalStrength;
    protected JointDrive legsNormalStrength;
    protected JointDrive headNeckNormalStrength;
    //The strength used to restore the normal strength but in a partial way
    //Used to restore the strenght gradually when not using an external source (Secondary animations)
    protected JointDrive partialStrength;
    //The joints temporary break strength (aka "paralyzed strength")
    protected JointDrive tempBreakStrength;
    //The joint strength when totally dead
    protected JointDrive deadStrength;

    /// <summary>
    /// Must assign all seven protected JointDrive fields; it runs once from Awake, and any field it
    /// leaves untouched keeps the default JointDrive, whose spring, damper and maximum force are
    /// all zero.
    /// </summary>
    protected abstract void initJointDrives();

    /// <summary>
    /// Joints and every joint it lists must already be assigned when this runs, or the first
    /// setJointStrength call dereferences null.
    /// </summary>
    private void Awake() {
        // Has to come first, because the drives applied below are read from fields this call
        // fills.
        initJointDrives();

        //Set the joins to the right drive
        setJointStrength(joints.tail1, tailNormalStrength);
        setJointStrength(joints.tail2, tailNormalStrength);
        setJointStrength(joints.tail3, tailNormalStrength);
        setJointStrength(joints.tail4, tailNormalStrength);
        setJointStrength(joints.tail5, tailNormalStrength);

        setJointStrength(joints.backTibiaL, legsNormalStrength);
        setJointStrength(joints.backFibulaL, legsNormalStrength);
        setJointStrength(joints.backFootL, legsNormalStrength);
        setJointStrength(joints.backTibiaR, legsNormalStrength);
        setJointStrength(joints.backFibulaR, legsNormalStrength);
        setJointStrength(joints.backFootR, legsNormalStrength);

        setJointStrength(joints.frontSpine, spineNormalStrength);

        setJointStrength(joints.frontTibiaL, legsNormalStrength);
        setJointStrength(joints.frontFibulaL, legsNormalStrength);
        setJointStrength(joints.frontFootL, legsNormalStrength);
        setJointStrength(joints.frontTibiaR, legsNormalStrength);
        setJointStrength(joints.frontFibulaR, legsNormalStrength);
        setJointStrength(joints.frontFootR, legsNormalStrength);

        setJointStrength(joints.neck1, headNeckNormalStrength);
        setJointStrength(joints.neck2, headNeckNormalStrength);
        setJointStrength(joints.neck3, headNeckNormalStrength);
        setJointStrength(joints.neck4, headNeckNormalStrength);
        setJointStrength(joints.neck5, headNeckNormalStrength);
        setJointStrength(joints.neck6, headNeckNormalStrength);
        setJointStrength(joints.head, headNeckNormalStrength);
    }

    //Weaken all the joints to make all its limbs break and make it fall
    public void breakAllLimbs() {
        // Set before the joints change, so restoreLimbsStrength and restoreLimbsStrengthPartial do
        // nothing from here on; the dead state is permanent for this component.
        state = DEAD;

        setJointStrength(joints.tail1, deadStrength);
        setJointStrength(joints.tail2, deadStrength);
        setJointStrength(joints.tail3, deadStrength);
        setJointStrength(joints.tail4, deadStrength);
        setJointStrength(joints.tail5, deadStrength);

        setJointStrength(joints.backTibiaL, deadStrength);
        setJointStrength(joints.backFibulaL, deadStrength);
        setJointStrength(joints.backFootL, deadStrength);
        setJointStrength(joints.backTibiaR, deadStrength);
        setJointStrength(joints.backFibulaR, deadStrength);
        setJointStrength(joints.backFootR, deadStrength);

        setJointStrength(joints.frontSpine, deadStrength);

        setJointStrength(joints.frontTibiaL, deadStrength);
        setJointStrength(joints.frontFibulaL, deadStrength);
        setJointStrength(joints.frontFootL, deadStrength);
        setJointStrength(joints.frontTibiaR, deadStrength);
        setJointStrength(joints.frontFibulaR, deadStrength);
        setJointStrength(joints.frontFootR, deadStrength);

        setJointStrength(joints.neck1, deadStrength);
        setJointStrength(joints.neck2, deadStrength);
        setJointStrength(joints.neck3, deadStrength);
        setJointStrength(joints.neck4, deadStrength);
        setJointStrength(joints.neck5, deadStrength);
        setJointStrength(joints.neck6, deadStrength);
        setJointStrength(joints.head, deadStrength);
    }

    /// <summary>
    /// Applies tempBreakStrength to all 25 joints without reading state, so it takes effect whether
    /// or not breakAllLimbs has run; undoing it is left to the caller through one of the restore
    /// methods.
    /// </summary>
    public void breakLimbsTemporarily() {
        setJointStrength(joints.tail1, tempBreakStrength);
        setJointStrength(joints.tail2, tempBreakStrength);
        setJointStrength(joints.tail3, tempBreakStrength);
        setJointStrength(joints.tail4, tempBreakStrength);
        setJointStrength(joints.tail5, tempBreakStrength);

        setJointStrength(joints.backTibiaL, tempBreakStrength);
        setJointStrength(joints.backFibulaL, tempBreakStrength);
        setJointStrength(joints.backFootL, tempBreakStrength);
        setJointStrength(joints.backTibiaR, tempBreakStrength);
        setJointStrength(joints.backFibulaR, tempBreakStrength);
        setJointStrength(joints.backFootR, tempBreakStrength);

        setJointStrength(joints.frontSpine, tempBreakStrength);

        setJointStrength(joints.frontTibiaL, tempBreakStrength);
        setJointStrength(joints.frontFibulaL, tempBreakStrength);
        setJointStrength(joints.frontFootL, tempBreakStrength);
        setJointStrength(joints.frontTibiaR, tempBreakStrength);
        setJointStrength(joints.frontFibulaR, tempBreakStrength);
        setJointStrength(joints.frontFootR, tempBreakStrength);

        setJointStrength(joints.neck1, tempBreakStrength);
        setJointStrength(joints.neck2, tempBreakStrength);
        setJointStrength(joints.neck3, tempBreakStrength);
        setJointStrength(joints.neck4, tempBreakStrength);
        setJointStrength(joints.neck5, tempBreakStrength);
        setJointStrength(joints.neck6, tempBreakStrength);
        setJointStrength(joints.head, tempBreakStrength);
    }

    /// <summary>
    /// Puts each joint back on its region's normal drive, the same assignments Awake makes, but
    /// only while state is ALIVE.
    /// </summary>
    public void restoreLimbsStrength() {
        if(state == ALIVE) {
            setJointStrength(joints.tail1, tailNormalStrength);
            setJointStrength(joints.tail2, tailNormalStrength);
            setJointStrength(joints.tail3, tailNormalStrength);
            setJointStrength(joints.tail4, tailNormalStrength);
            setJointStrength(joints.tail5, tailNormalStrength);

            setJointStrength(joints.backTibiaL, legsNormalStrength);
            setJointStrength(joints.backFibulaL, legsNormalStrength);
            setJointStrength(joints.backFootL, legsNormalStrength);
            setJointStrength(joints.backTibiaR, legsNormalStrength);
            setJointStrength(joints.backFibulaR, legsNormalStrength);
            setJointStrength(joints.backFootR, legsNormalStrength);

            setJointStrength(joints.frontSpine, spineNormalStrength);

            setJointStrength(joints.frontTibiaL, legsNormalStrength);
            setJointStrength(joints.frontFibulaL, legsNormalStrength);
            setJointStrength(joints.frontFootL, legsNormalStrength);
            setJointStrength(joints.frontTibiaR, legsNormalStrength);
            setJointStrength(joints.frontFibulaR, legsNormalStrength);
            setJointStrength(joints.frontFootR, legsNormalStrength);

            setJointStrength(joints.neck1, headNeckNormalStrength);
            setJointStrength(joints.neck2, headNeckNormalStrength);
            setJointStrength(joints.neck3, headNeckNormalStrength);
            setJointStrength(joints.neck4, headNeckNormalStrength);
            setJointStrength(joints.neck5, headNeckNormalStrength);
            setJointStrength(joints.neck6, headNeckNormalStrength);
            setJointStrength(joints.head, headNeckNormalStrength);
        }
    }

    /// <summary>
    /// Gives all 25 joints the one partialStrength drive instead of the per-region drives used by
    /// restoreLimbsStrength; like that method it does nothing once state is DEAD.
    /// </summary>
    public void restoreLimbsStrengthPartial() {
        if(state == ALIVE) {
            setJointStrength(joints.tail1, partialStrength);
            setJointStrength(joints.tail2, partialStrength);
            setJointStrength(joints.tail3, partialStrength);
            setJointStrength(joints.tail4, partialStrength);
            setJointStrength(joints.tail5, partialStrength);

            setJointStrength(joints.backTibiaL, partialStrength);
            setJointStrength(joints.backFibulaL, partialStrength);
            setJointStrength(joints.backFootL, partialStrength);
            setJointStrength(joints.backTibiaR, partialStrength);
            setJointStrength(joints.backFibulaR, partialStrength);
            setJointStrength(joints.backFootR, partialStrength);

            setJointStrength(joints.frontSpine, partialStrength);

            setJointStrength(joints.frontTibiaL, partialStrength);
            setJointStrength(joints.frontFibulaL, partialStrength);
            setJointStrength(joints.frontFootL, partialStrength);
            setJointStrength(joints.frontTibiaR, partialStrength);
            setJointStrength(joints.frontFibulaR, partialStrength);
            setJointStrength(joints.frontFootR, partialStrength);

            setJointStrength(joints.neck1, partialStrength);
            setJointStrength(joints.neck2, partialStrength);
            setJointStrength(joints.neck3, partialStrength);
            setJointStrength(joints.neck4, partialStrength);
            setJointStrength(joints.neck5, partialStrength);
            setJointStrength(joints.neck6, partialStrength);
            setJointStrength(joints.head, partialStrength);
        }
    }

    /// <summary>
    /// Writes the same drive to both angular drives of the joint, so twist about X and swing about
    /// Y and Z get equal spring, damper and force limit; JointDrive is a struct, so later edits to
    /// a drive field reach a joint only when this is called again.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive) {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }
}
