/*
 * On death, removes the theropod's assigned damage-taker objects. It then either destroys the
 * eight leg joints or gives them a weak spring drive, and afterwards starts delayed coroutines
 * that lighten the bodies, remove the legs animator and show a blood pool. deadJoint is built in
 * startExtraProcessing and must exist before processDeathExtra applies it through
 * setJointStrength.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TheropodBaseDamageProcessor: IDamageTakerProcessor {

    public float defaultInitHealth;
    public TheropodBaseRigidBodyControl rigidBodyControl;
    public TheropodBaseJointAngleCopy jointAngleCopy;
    public Animator legsAnimator;
    public GameObject damageTaker1;
    public GameObject damageTaker2;
    public GameObject damageTaker3;
    public GameObject damageTaker4;
    public GameObject damageTaker5;
    public GameObject damageTaker6;
    public GameObject damageTaker7;
    public GameObject damageTaker8;
    public GameObject damageTaker9;
    public GameObject damageTaker10;
    public GameObject damageTaker11;
    public GameObject damageTaker12;
    public GameObject damageTaker13;
    public GameObject damageTaker14;
    public GameObject damageTaker15;
    /// <summary>
    /// When true, the leg joints are destroyed on death; otherwise they keep working with
    /// deadJoint's weak drive.
    /// </summary>
    public bool detachBonesOnDeath;
    private JointDrive deadJoint;

    public override void startExtraProcessing() {
        // A spring of 20, damper of 2 and high force cap leave each dead joint only loosely pulled
        // toward its target.
        deadJoint = new JointDrive();
        deadJoint.maximumForce = 10000000;
        deadJoint.positionSpring = 20;
        deadJoint.positionDamper = 2;
    }

    public override void processDamageExtraExtra(float damage) {}

    public override float getDefaultInitHealth() {
        return this.defaultInitHealth;
    }

    public override void processDeathExtra() {
        // Removing the copier stops it from writing joint targets. Destroy is deferred to the end
        // of the frame, so its joint fields are still readable below.
        Destroy(this.jointAngleCopy);
        // Each of the fifteen slots is null-checked, so unassigned slots are skipped.
        if (this.damageTaker1 != null) {
            Destroy(this.damageTaker1);
        }
        if (this.damageTaker2 != null) {
            Destroy(this.damageTaker2);
        }
        if (this.damageTaker3 != null) {
            Destroy(this.damageTaker3);
        }
        if (this.damageTaker4 != null) {
            Destroy(this.damageTaker4);
        }
        if (this.damageTaker5 != null) {
            Destroy(this.damageTaker5);
        }
        if (this.damageTaker6 != null) {
            Destroy(this.damageTaker6);
        }
        if (this.damageTaker7 != null) {
            Destroy(this.damageTaker7);
        }
        if (this.damageTaker8 != null) {
            Destroy(this.damageTaker8);
        }
        if (this.damageTaker9 != null) {
            Destroy(this.damageTaker9);
        }
        if (this.damageTaker10 != null) {
            Destroy(this.damageTaker10);
        }
        if (this.damageTaker11 != null) {
            Destroy(this.damageTaker11);
        }
        if (this.damageTaker12 != null) {
            Destroy(this.damageTaker12);
        }
        if (this.damageTaker13 != null) {
            Destroy(this.damageTaker13);
        }
        if (this.damageTaker14 != null) {
            Destroy(this.damageTaker14);
        }
        if (this.damageTaker15 != null) {
            Destroy(this.damageTaker15);
        }
        if (this.detachBonesOnDeath) {
            // The legs animator is switched to LegsIdle before the joints are destroyed.
            this.legsAnimator.Play("LegsIdle");
            Destroy(this.jointAngleCopy.tibiaL);
            Destroy(this.jointAngleCopy.fibulaL);
            Destroy(this.jointAngleCopy.footL1);
            Destroy(this.jointAngleCopy.footL2);
            Destroy(this.jointAngleCopy.tibiaR);
            Destroy(this.jointAngleCopy.fibulaR);
            Destroy(this.jointAngleCopy.footR1);
            Destroy(this.jointAngleCopy.footR2);
        } else {
            this.setJointStrength(this.jointAngleCopy.tibiaL);
            this.setJointStrength(this.jointAngleCopy.fibulaL);
            this.setJointStrength(this.jointAngleCopy.footL1);
            this.setJointStrength(this.jointAngleCopy.footL2);
            this.setJointStrength(this.jointAngleCopy.tibiaR);
            this.setJointStrength(this.jointAngleCopy.fibulaR);
            this.setJointStrength(this.jointAngleCopy.footR1);
            this.setJointStrength(this.jointAngleCopy.footR2);
        }
        // The masses change and the animator is removed 1 s after death, and the blood pool
        // follows at 3 s. All three run as coroutines on this component.
        StartCoroutine(this.changeMass(1));
        StartCoroutine(this.destroyAnimators(1));
        StartCoroutine(this.showBloodPool(3));
    }

    private IEnumerator changeMass(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        // Spine 2, six leg segments at 0.3 and the two second foot parts at 1 each, 5.8 in total.
        this.rigidBodyControl.backSpineRigidBody.mass = 2;
        this.rigidBodyControl.tibiaLRigidBody.mass = 0.3f;
        this.rigidBodyControl.fibulaLRigidBody.mass = 0.3f;
        this.rigidBodyControl.footL1RigidBody.mass = 0.3f;
        this.rigidBodyControl.footL2RigidBody.mass = 1;
        this.rigidBodyControl.tibiaRRigidBody.mass = 0.3f;
        this.rigidBodyControl.fibulaRRigidBody.mass = 0.3f;
        this.rigidBodyControl.footR1RigidBody.mass = 0.3f;
        this.rigidBodyControl.footR2RigidBody.mass = 1;
    }

    private IEnumerator destroyAnimators(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Destroy(this.legsAnimator);
    }

    private void setJointStrength(ConfigurableJoint joint) {
        // JointDrive is a struct, so each axis receives its own copy of deadJoint.
        joint.angularXDrive = this.deadJoint;
        joint.angularYZDrive = this.deadJoint;
    }

}
