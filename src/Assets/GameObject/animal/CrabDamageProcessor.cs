/*
 * Handles the crab's health and death on top of the shared damage-taker base. On death it lowers
 * the alive count and breaks all limbs. It then destroys the angle-copy scripts, the sixteen
 * damage-taker objects and both animators. It finally starts two timed coroutines: one lightens
 * the rigidbodies after 1 second, and the other shows a blood pool after 3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrabDamageProcessor : IDamageTakerProcessor {
    public CrabJointStrengthControl jointStrengthControl;
    public CrabRigidBodyControl rigidBodyControl;
    public CrabJointAngleCopy jointAngleCopy;
    public ArmAngleCopy armAngleCopy;
    public Animator legsAnimator;
    public Animator armsAnimator;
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
    public GameObject damageTaker16;

    public override void startExtraProcessing() {}

    public override void processDamageExtraExtra(float damage) {}


    /// <summary>
    /// Starting health used by the base class when no other value is given.
    /// </summary>
    public override float getDefaultInitHealth(){
        return 1800f;
    }

    /// <summary>
    /// Destroy in Unity is deferred to the end of the frame, so these objects still exist for the
    /// rest of this call.
    /// </summary>
    public override void processDeathExtra() {
        animalScript.decreaseAliveCount();
        jointStrengthControl.breakAllLimbs();

        Destroy(jointAngleCopy);
        Destroy(armAngleCopy);

        // Removing the damage takers means the dead body can no longer receive hits.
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
        Destroy(damageTaker11);
        Destroy(damageTaker12);
        Destroy(damageTaker13);
        Destroy(damageTaker14);
        Destroy(damageTaker15);
        Destroy(damageTaker16);

        Destroy(legsAnimator);
        Destroy(armsAnimator);

        
        // Both coroutines run on this component from the same moment. They stop if the component
        // is disabled or destroyed before their waits end.
        StartCoroutine(changeMass(1f));
        StartCoroutine(showBloodPool(3f));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so pausing through Time.timeScale also delays the mass
    /// change.
    /// </summary>
    private IEnumerator changeMass(float waitTime){
        yield return new WaitForSeconds(waitTime);
        rigidBodyControl.tibiaLRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaLRigidBody.mass = 0.5f;
        rigidBodyControl.footLRigidBody.mass = 1f;
        rigidBodyControl.tibiaRRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaRRigidBody.mass = 0.5f;
        rigidBodyControl.footRRigidBody.mass = 1f;
        rigidBodyControl.lowerSpineRigidBody.mass = 2f;
        rigidBodyControl.upperSpineRigidBody.mass = 2f;
        rigidBodyControl.upperArm1LRigidBody.mass = 0.5f;
        rigidBodyControl.upperArm1RRigidBody.mass = 0.5f;
        rigidBodyControl.upperArm2LRigidBody.mass = 0.5f;
        rigidBodyControl.upperArm2RRigidBody.mass = 0.5f;
        rigidBodyControl.jawRigidBody.mass = 0.5f;
        rigidBodyControl.headRigidBody.mass = 0.5f;

        // Must follow the assignments so that the recomputed total reflects the new masses.
        rigidBodyControl.computeTotalMass();
    }

}
