/*
 * Sets the drive strength of ten configurable joints (eight leg joints, the head and the front
 * spine) from preset JointDrive values. State integers per group record permanent breaks, so the
 * restore methods skip broken groups. The temporary break methods change drives without touching
 * that state, so a later restore brings them back. Awake applies the top strengths at start.
 */
using UnityEngine;

public class TigerJointStrengthControl : MonoBehaviour, IJointStrengthControl {
    public ConfigurableJoint frontTibiaR, frontFibulaR, frontTibiaL, frontFibulaL;
    public ConfigurableJoint backTibiaR, backFibulaR, backTibiaL, backFibulaL;
    public ConfigurableJoint head, frontSpine;

    /// <summary>
    /// JointDrive is a struct, so these stay all zero until Awake fills them.
    /// </summary>
    private JointDrive limbsTopStrength, spineTopStrength;
    private JointDrive headTopStrength, headAttackStrength;
    private JointDrive partialStrength;
    private JointDrive deadStrength;
    /// <summary>
    /// 1 means intact. For the legs 2 means broken. For the head 2 means stiffened and 3 broken.
    /// For the spine 3 means broken.
    /// </summary>
    private int frontLegsState = 1, hindLegsState = 1, spineState = 1, headState = 1;

    void Awake() {
        // The force cap is very large so the spring and damper set the joint's behaviour.
        limbsTopStrength.maximumForce = 10000000f;
        limbsTopStrength.positionSpring = 2000f;
        limbsTopStrength.positionDamper = 50f;

        spineTopStrength.maximumForce = 10000000f;
        spineTopStrength.positionSpring = 1000f;
        spineTopStrength.positionDamper = 50f;

        headTopStrength.maximumForce = 10000000f;
        headTopStrength.positionSpring = 50f;
        headTopStrength.positionDamper = 10f;

        headAttackStrength.maximumForce = 10000000f;
        headAttackStrength.positionSpring = 2000f;
        headAttackStrength.positionDamper = 30f;

        partialStrength.maximumForce = 10000000f;
        partialStrength.positionSpring = 1000f;
        // Partial strength damps as hard as it springs (1000/1000), against 50 damping for the top
        // strengths.
        partialStrength.positionDamper = 1000f;

        deadStrength.maximumForce = 10000000f;
        // Zero spring and damper leave the joints free to swing.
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
        setJointStrength(head, headTopStrength);
        setJointStrength(frontSpine, spineTopStrength);
    }

  

    /// <summary>
    /// State 3 stops restoreHeadStrength, stiffenHeadStrength and restoreSpineStrength from ever
    /// affecting these joints again.
    /// </summary>
    public void breakHeadSpine() {
        spineState = 3;
        headState = 3;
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
    /// Temporary: only the hind legs and front spine go limp, and no state changes, so
    /// restoreLimbsStrength undoes it.
    /// </summary>
    public void breakSomeLimbsTemporarily() {
        setJointStrength(backTibiaR, deadStrength);
        setJointStrength(backFibulaR, deadStrength);
        setJointStrength(backTibiaL, deadStrength);
        setJointStrength(backFibulaL, deadStrength);
        setJointStrength(frontSpine, deadStrength);
    }
    public void breakLimbsTemporarily() {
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

    public void restoreHeadStrength() {
        // A stiffened head (2) returns to 1 with top strength. A broken head (3) stays limp.
        if (headState == 1 || headState == 2) {
            headState = 1;
            setJointStrength(head, headTopStrength);
        }
    }
    public void stiffenHeadStrength() {
        // Works only from state 1, so a second call or a broken head does nothing. Callers restore
        // first to get back to state 1.
        if (headState == 1) {
            headState = 2;
            setJointStrength(head, headAttackStrength);
        }
    }
    public void restoreSpineStrength() {
        if (spineState == 1) {
            setJointStrength(frontSpine, spineTopStrength);
        }
    }
    /// <summary>
    /// Undoes every temporary break on groups that are still intact. A stiffened head is also reset
    /// to top strength.
    /// </summary>
    public void restoreLimbsStrength() {
        restoreSpineStrength();
        restoreHeadStrength();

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

    /// <summary>
    /// The same drive goes to both the X and the YZ axes.
    /// </summary>
    private void setJointStrength(ConfigurableJoint joint, JointDrive drive) {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }



    public void breakAllLimbs() {
        breakHeadSpine();
        breakFrontLegs();
        breakHindLegs();
    }


    /// <summary>
    /// Follows the same state rules as restoreLimbsStrength but uses partialStrength. It also
    /// resets a stiffened head (2) back to 1.
    /// </summary>
    public void restoreLimbsStrengthPartial() {
        if (headState == 1 || headState == 2) {
            headState = 1;
            setJointStrength(head, partialStrength);
        }
        if (spineState == 1) {
            setJointStrength(frontSpine, partialStrength);
        }
        if (frontLegsState == 1) {
            setJointStrength(frontTibiaR, partialStrength);
            setJointStrength(frontFibulaR, partialStrength);
            setJointStrength(frontTibiaL, partialStrength);
            setJointStrength(frontFibulaL, partialStrength);
        }
        if (hindLegsState == 1) {
            setJointStrength(backTibiaR, partialStrength);
            setJointStrength(backFibulaR, partialStrength);
            setJointStrength(backTibiaL, partialStrength);
            setJointStrength(backFibulaL, partialStrength);
        }
    }
}
