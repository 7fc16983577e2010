/*
 * Sets the spring and damper of the giant's ConfigurableJoints, which decide how hard each joint
 * chases the target rotation written by the angle copier; the joints are read from that copier's
 * fields. Preset JointDrive values are filled in Awake and the normal presets applied per body
 * group. Public methods then switch groups to temporary-break, partial, dead or action presets.
 * Per-group state integers gate the restore methods: breakAllLimbs marks every group as 2, after
 * which restoring does nothing, while breakLimbsTemporarily leaves them at 1 so a later restore
 * works.
 */
using UnityEngine;

public class GoroTheGiantJointStrengthControl : MonoBehaviour, IJointStrengthControl {
    public GoroTheGiantJointAngleCopy joints;



    /*NORMAL STRENGTHS*********************/
    protected JointDrive armsNormalStrength;
    protected JointDrive legsNormalStrength;
    protected JointDrive spineNormalStrength;
    protected JointDrive headNormalStrength;
    protected JointDrive handsNormalStrength;
    /**********************************/

    /* PARTIAL STRENGTH********************/
    protected JointDrive partialStrength;
    /******************************************/

    /*TEMPORARY BREAK STRENGTH***************/
    protected JointDrive tempBreakStrength;
    /*****************************************/

    /*DEAD STRENGTH****************************/
    protected JointDrive deadStrength;
    /*****************************************/

    /*ACTION STRENGTHS*************************/
    protected JointDrive spineAttackStrength;
    protected JointDrive spineGrabStrength;
    protected JointDrive armsGrabStrength;
    protected JointDrive armsPunchStrength;
    protected JointDrive armsHoldStrength;
    protected JointDrive headPunchStrength;
    /******************************************/


    void Awake() {
        // initJointDrives must run first. JointDrive is a struct whose fields start at zero, so
        // applying a preset before it is filled would give the joints zero spring and damper.
        initJointDrives();
        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);

        setJointStrength(joints.tibiaL, legsNormalStrength);
        setJointStrength(joints.fibulaL, legsNormalStrength);
        setJointStrength(joints.tibiaR, legsNormalStrength);
        setJointStrength(joints.fibulaR, legsNormalStrength);

        setJointStrength(joints.handL, handsNormalStrength);
        setJointStrength(joints.fingersL, handsNormalStrength);
        setJointStrength(joints.handR, handsNormalStrength);
        setJointStrength(joints.fingersR, handsNormalStrength);

        setJointStrength(joints.upperSpine, spineNormalStrength);

        setJointStrength(joints.head, headNormalStrength);
    }

    /// <summary>
    /// Group states: 1 lets a group be restored to normal or partial strength, while 2 means it
    /// stays broken. Only breakAllLimbs changes them, and nothing sets them back to 1.
    /// </summary>
    private int arsmState = 1;
    private int legsState = 1;
    private int spineState = 1;
    private int headState = 1;
    private int handsState = 1;

    /// <summary>
    /// Sets every group's state to 2 first, then applies the dead drive (spring 50, damper 10,
    /// against 5e5 and 2e4 for normal arms). The limbs hang loose, and no later restore call can
    /// stiffen them again.
    /// </summary>
    public void breakAllLimbs() {
        arsmState = 2;
        legsState = 2;
        spineState = 2;
        headState = 2;
        handsState = 2;

        setJointStrength(joints.tibiaL,deadStrength);
        setJointStrength(joints.fibulaL,deadStrength);
        setJointStrength(joints.tibiaR,deadStrength);
        setJointStrength(joints.fibulaR,deadStrength);

        setJointStrength(joints.upperArmL,deadStrength);
        setJointStrength(joints.lowerArmL,deadStrength);
        setJointStrength(joints.upperArmR,deadStrength);
        setJointStrength(joints.lowerArmR,deadStrength);

        setJointStrength(joints.handL,deadStrength);
        setJointStrength(joints.fingersL,deadStrength);
        setJointStrength(joints.handR,deadStrength);
        setJointStrength(joints.fingersR,deadStrength);

        setJointStrength(joints.upperSpine,deadStrength);

        setJointStrength(joints.head,deadStrength);
    }

    /// <summary>
    /// Uses the same spring and damper as the dead drive but changes no state, so either restore
    /// method can bring the joints back afterward.
    /// </summary>
    public void breakLimbsTemporarily() {
        setJointStrength(joints.tibiaL,tempBreakStrength);
        setJointStrength(joints.fibulaL,tempBreakStrength);
        setJointStrength(joints.tibiaR,tempBreakStrength);
        setJointStrength(joints.fibulaR,tempBreakStrength);

        setJointStrength(joints.upperArmL,tempBreakStrength);
        setJointStrength(joints.lowerArmL,tempBreakStrength);
        setJointStrength(joints.upperArmR,tempBreakStrength);
        setJointStrength(joints.lowerArmR,tempBreakStrength);

        setJointStrength(joints.handL,tempBreakStrength);
        setJointStrength(joints.fingersL,tempBreakStrength);
        setJointStrength(joints.handR,tempBreakStrength);
        setJointStrength(joints.fingersR,tempBreakStrength);

        setJointStrength(joints.upperSpine,tempBreakStrength);

        setJointStrength(joints.head,tempBreakStrength);
    }

    /// <summary>
    /// Puts each group still at state 1 back on its own normal preset and skips broken groups.
    /// Called after an action setter, it also replaces that action's preset.
    /// </summary>
    public void restoreLimbsStrength() {
        if(spineState == 1) {
            setJointStrength(joints.upperSpine, spineNormalStrength);
        }

        if(headState == 1) {
            setJointStrength(joints.head,headNormalStrength);
        }

        if(arsmState == 1) {
            setJointStrength(joints.upperArmL,armsNormalStrength);
            setJointStrength(joints.lowerArmL,armsNormalStrength);
            setJointStrength(joints.upperArmR,armsNormalStrength);
            setJointStrength(joints.lowerArmR,armsNormalStrength);
        }

        if(handsState == 1) {
            setJointStrength(joints.handL,handsNormalStrength);
            setJointStrength(joints.fingersL,handsNormalStrength);
            setJointStrength(joints.handR,handsNormalStrength);
            setJointStrength(joints.fingersR,handsNormalStrength);
        }

        if(legsState == 1) {
            setJointStrength(joints.tibiaL,legsNormalStrength);
            setJointStrength(joints.fibulaL,legsNormalStrength);
            setJointStrength(joints.tibiaR,legsNormalStrength);
            setJointStrength(joints.fibulaR,legsNormalStrength);
        }

    }

    /// <summary>
    /// Gives every group at state 1 the same partial drive. It keeps the normal arm spring of 5e5
    /// but uses a damper of 4e5, twenty times the arms' 2e4, so joints approach their targets far
    /// more slowly.
    /// </summary>
    public void restoreLimbsStrengthPartial() {
        if(spineState == 1) {
            setJointStrength(joints.upperSpine, partialStrength);
        }

        if(headState == 1) {
            setJointStrength(joints.head,partialStrength);
        }

        if(arsmState == 1) {
            setJointStrength(joints.upperArmL,partialStrength);
            setJointStrength(joints.lowerArmL,partialStrength);
            setJointStrength(joints.upperArmR,partialStrength);
            setJointStrength(joints.lowerArmR,partialStrength);
        }

        if(handsState == 1) {
            setJointStrength(joints.handL,partialStrength);
            setJointStrength(joints.fingersL,partialStrength);
            setJointStrength(joints.handR,partialStrength);
            setJointStrength(joints.fingersR,partialStrength);
        }

        if(legsState == 1) {
            setJointStrength(joints.tibiaL,partialStrength);
            setJointStrength(joints.fibulaL,partialStrength);
            setJointStrength(joints.tibiaR,partialStrength);
            setJointStrength(joints.fibulaR,partialStrength);
        }

    }

    /// <summary>
    /// Writes one drive to both the X and the YZ angular drives. JointDrive is a struct, so the
    /// joint keeps a copy, and later changes to a preset field do not reach joints that already
    /// hold it.
    /// </summary>
    protected void setJointStrength(ConfigurableJoint joint, JointDrive drive) {
        joint.angularXDrive = drive;
        joint.angularYZDrive = drive;
    }

    /// <summary>
    /// Every preset keeps maximumForce at 1e7 and differs only in spring and damper. The float
    /// literals read, for example, 50e4 = 500000 and 10e5 = 1000000.
    /// </summary>
    protected void initJointDrives() {
        armsNormalStrength.maximumForce = (float)1e7;
        armsNormalStrength.positionSpring = (float)50e4;
        armsNormalStrength.positionDamper = (float)2e4;

        legsNormalStrength.maximumForce = (float)1e7;
        legsNormalStrength.positionSpring = (float)50e4;
        legsNormalStrength.positionDamper = (float)2e4;

        spineNormalStrength.maximumForce = (float)1e7;
        spineNormalStrength.positionSpring = (float)5e4;
        spineNormalStrength.positionDamper = (float)2e3;

        headNormalStrength.maximumForce = (float)1e7;
        headNormalStrength.positionSpring = (float)2e3;
        headNormalStrength.positionDamper = (float)5e1;

        handsNormalStrength.maximumForce = (float)1e7;
        handsNormalStrength.positionSpring = (float)1e4;
        handsNormalStrength.positionDamper = (float)5e2;

        partialStrength.maximumForce = (float)1e7;
        partialStrength.positionSpring = (float)50e4;
        partialStrength.positionDamper = (float)400e3;

        tempBreakStrength.maximumForce = (float)1e7;
        tempBreakStrength.positionSpring = (float)50;
        tempBreakStrength.positionDamper = (float)10;

        deadStrength.maximumForce = (float)1e7;
        deadStrength.positionSpring = (float)50;
        deadStrength.positionDamper = (float)10;

        spineAttackStrength.maximumForce = (float)1e7;
        spineAttackStrength.positionSpring = (float)50e4;
        spineAttackStrength.positionDamper = (float)2e4;

        spineGrabStrength.maximumForce = (float)1e7;
        spineGrabStrength.positionSpring = (float)2e4;
        spineGrabStrength.positionDamper = (float)1e3;

        armsGrabStrength.maximumForce = (float)1e7;
        armsGrabStrength.positionSpring = (float)1e3;
        armsGrabStrength.positionDamper = (float)1e2;

        armsPunchStrength.maximumForce = (float)1e7;
        armsPunchStrength.positionSpring = (float)10e5;
        armsPunchStrength.positionDamper = (float)5e4;
        headPunchStrength.maximumForce = (float)1e7;
        headPunchStrength.positionSpring = (float)50e4;
        headPunchStrength.positionDamper = (float)2e4;

    }


    /*ACTION STRENGTH METHODS********************/
    public void setSpineAttackStrength() {
        // Only the YZ drive's positionSpring is compared, so any current drive with the same
        // spring counts as already applied and is left in place. With the spine on its normal 5e4
        // spring, the 5e5 attack preset is applied.
        if(joints.upperSpine.angularYZDrive.positionSpring != spineAttackStrength.positionSpring) {
            setJointStrength(joints.upperSpine, spineAttackStrength);
        }
    }

    public void setSpineGrabStrength() {
        if(joints.upperSpine.angularYZDrive.positionSpring != spineGrabStrength.positionSpring) {
            setJointStrength(joints.upperSpine, spineGrabStrength);
        }
    }

    public void setArmsGrabStrength() {
        // The left lower arm is the only marker checked for all four arm joints, so the four are
        // assumed to share one drive.
        if(joints.lowerArmL.angularYZDrive.positionSpring != armsGrabStrength.positionSpring) {
            setJointStrength(joints.upperArmL, armsGrabStrength);
            setJointStrength(joints.lowerArmL, armsGrabStrength);
            setJointStrength(joints.upperArmR, armsGrabStrength);
            setJointStrength(joints.lowerArmR, armsGrabStrength);
        }
    }

    public void setArmsAndHandPunchStrength() {
        // The left upper arm is the marker here. The punch spring of 1e6 differs from the normal
        // 5e5, so the switch happens once, and repeated calls do nothing until another drive
        // replaces it.
        if(joints.upperArmL.angularYZDrive.positionSpring != armsPunchStrength.positionSpring) {
            setJointStrength(joints.upperArmL, armsPunchStrength);
            setJointStrength(joints.lowerArmL, armsPunchStrength);
            setJointStrength(joints.upperArmR, armsPunchStrength);
            setJointStrength(joints.lowerArmR, armsPunchStrength);

            setJointStrength(joints.handL, armsPunchStrength);
            setJointStrength(joints.fingersL, armsPunchStrength);
            setJointStrength(joints.handR, armsPunchStrength);
            setJointStrength(joints.fingersR, armsPunchStrength);
        }
    }


    public void setHeadPunchStrength() {
        // The head's normal spring is 2e3, so the first call switches it to the 5e5 punch preset
        // and later calls skip.
        if(joints.head.angularYZDrive.positionSpring != headPunchStrength.positionSpring) {
            setJointStrength(joints.head, headPunchStrength);
        }
    }
    /********************************/
}
