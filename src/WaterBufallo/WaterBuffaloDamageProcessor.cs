/*
 * Handles the buffalo's death. It reports the death to the animal script, moves the spine centres
 * of mass to fall positions, removes the damage-taking objects and the joint-angle copier, sends
 * every animator to Idle and makes every joint limp. Timed coroutines then set the fall masses and
 * destroy the animators after one second, and show the blood pool after three. Starting health is
 * 150.
 */
using UnityEngine;
using System.Collections;
public class WaterBuffaloDamageProcessor : IDamageTakerProcessor {
    public QuadripedRigidBodyControl rigidBodyControl;
    public Transform backSpineFallCOG, frontSpineFallCOG;
    public Animator frontLegsAnimator, backLegsAnimator, headAnimator;
    public GameObject damageTaker1, damageTaker2, damageTaker3, damageTaker4, damageTaker5, damageTaker6, damageTaker7, damageTaker8, damageTaker9, damageTaker10;
    public JointAngleCopy jointAngleCopy;
    public WaterBuffaloJointStrengthControl jointStrengthControl;

    public override void startExtraProcessing() {
    }

    public override void processDamageExtraExtra(float damage) {
    }

    public override float getDefaultInitHealth() {
        return 150;
    }

    public override void processDeathExtra() {
        // Keeps the shared alive count, and with it the audio periods, up to date.
        animalScript.decreaseAliveCount();
        rigidBodyControl.backSpineRigidBody.centerOfMass = backSpineFallCOG.localPosition;
        rigidBodyControl.frontSpineRigidBody.centerOfMass = frontSpineFallCOG.localPosition;
        Destroy(jointAngleCopy);
        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        Destroy(damageTaker5);
        Destroy(damageTaker6);
        Destroy(damageTaker7);
        Destroy(damageTaker8);
        Destroy(damageTaker9);
        Destroy(damageTaker10);

        // Uses layer 0 at normalized time 0, so Idle starts from its beginning; the animators run
        // for one more second before disableAnimators destroys them.
        frontLegsAnimator.CrossFade("Idle", 0.2f, 0, 0f);
        backLegsAnimator.CrossFade("Idle", 0.2f, 0, 0f);
        headAnimator.CrossFade("Idle", 0.2f, 0, 0f);

        jointStrengthControl.breakHeadNeckSpine();
        jointStrengthControl.breakFrontLegs();
        jointStrengthControl.breakHindLegs();

        StartCoroutine(changeMass(1));
        StartCoroutine(disableAnimators(1));
        StartCoroutine(showBloodPool(3));

    }

    private IEnumerator changeMass(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        // An angular drag of 50 damps the spine bodies' rotation; computeTotalMass is called last
        // so the total reflects the new masses.
        rigidBodyControl.backSpineRigidBody.angularDrag = 50;
        rigidBodyControl.frontSpineRigidBody.angularDrag = 50;
        rigidBodyControl.backSpineRigidBody.mass = 3;
        rigidBodyControl.frontSpineRigidBody.mass = 2;
        rigidBodyControl.headRigidBody.mass = 0.5f;
        rigidBodyControl.tibiaRFrontRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaRFrontRigidBody.mass = 0.5f;
        rigidBodyControl.tibiaLFrontRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaLFrontRigidBody.mass = 0.5f;
        rigidBodyControl.tibiaRBackRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaRBackRigidBody.mass = 0.5f;
        rigidBodyControl.tibiaLBackRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaLBackRigidBody.mass = 0.5f;
        rigidBodyControl.computeTotalMass();
    }
    private IEnumerator disableAnimators(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Destroy(frontLegsAnimator);
        Destroy(backLegsAnimator);
        Destroy(headAnimator);
    }
}
