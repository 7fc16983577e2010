/*
 * Turns a dead tiger into a limp ragdoll. It lowers the alive count, moves the centres of mass to
 * the fall points and removes blood. It then destroys the joint-copy component, the bite object
 * and all nine damage takers, snaps each animator to Idle and makes all joints limp. Coroutines
 * then lighten the bodies and remove the animators after 1 s, and start the blood pool after 3 s.
 */
using UnityEngine;

public class TigerDamageProcessor : IDamageTakerProcessor {
    public QuadripedRigidBodyControl rigidBodyControl;
    public Transform backSpineFallCOG;
    public Transform frontSpineFallCOG;
    public Animator frontLegsAnimator, backLegsAnimator, headAnimator, jawAnimator;
    public GameObject jawBite;
    public BloodSplash bloodSplash;
    public GameObject damageTaker1, damageTaker2, damageTaker3, damageTaker4, damageTaker5, damageTaker6, damageTaker7, damageTaker8, damageTaker9;
    public JointAngleCopy jointAngleCopy;
    public TigerJointStrengthControl jointStrengthControl; 

    public override void startExtraProcessing() { }

    public override void processDamageExtraExtra(float damage) {
       
    }

    public override float getDefaultInitHealth() {
        // Also scales Tiger's landing damage through getDefaultInitHealth.
        return 400f;
    }

    public override void processDeathExtra() {
        // Keeps the shared alive count, and so the audio timing, in step with deaths.
        animalScript.decreaseAliveCount();

        rigidBodyControl.backSpineRigidBody.centerOfMass = backSpineFallCOG.localPosition;
        rigidBodyControl.frontSpineRigidBody.centerOfMass = frontSpineFallCOG.localPosition;

        bloodSplash.destroyBlood();

        // Destroy on a component removes only that component, while on a GameObject it removes the
        // whole object. Unity applies both at the end of the frame.
        Destroy(jointAngleCopy);
        Destroy(jawBite);
        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        Destroy(damageTaker5);
        Destroy(damageTaker6);
        Destroy(damageTaker7);
        Destroy(damageTaker8);
        Destroy(damageTaker9);

        // The arguments are layer 0 and normalised time 0, so Idle starts from its beginning.
        frontLegsAnimator.CrossFade("Idle", 0.2f, 0, 0f);
        backLegsAnimator.CrossFade("Idle", 0.2f, 0, 0f);
        headAnimator.CrossFade("Idle", 0.2f, 0, 0f);
        jawAnimator.CrossFade("Idle", 0.5f, 0, 0f);


        jointStrengthControl.breakHeadSpine();
        jointStrengthControl.breakFrontLegs();
        jointStrengthControl.breakHindLegs();

        // Both 1-second coroutines run on this component, and WaitForSeconds follows the time
        // scale.
        StartCoroutine(changeMass(1f));
        StartCoroutine(disableAnimators(1f));

        StartCoroutine(showBloodPool(3f));

    }

    /// <summary>
    /// Angular drag of 50 damps spinning of the two spine bodies. computeTotalMass is called only
    /// after every mass is written, so it sees the new values.
    /// </summary>
    private System.Collections.IEnumerator changeMass(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        rigidBodyControl.backSpineRigidBody.angularDrag = 50f;
        rigidBodyControl.frontSpineRigidBody.angularDrag = 50f;
        rigidBodyControl.backSpineRigidBody.mass = 3f;
        rigidBodyControl.frontSpineRigidBody.mass = 2f;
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

    /// <summary>
    /// The 1 s delay lets the Idle cross-fades finish before the animators are removed.
    /// </summary>
    private System.Collections.IEnumerator disableAnimators(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Destroy(frontLegsAnimator);
        Destroy(backLegsAnimator);
        Destroy(headAnimator);
        Destroy(jawAnimator);
    }


    

}
