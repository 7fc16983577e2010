/*
 * Handles this creature's death on top of the base damage processor, with a default health of
 * 1600. processDeathExtra lowers the shared alive count, calls breakAllLimbs and detaches the axe.
 * It then destroys the joint angle copier, the attack and hit objects and all three animators, and
 * starts two delayed coroutines. One lightens the limb, spine and neck bodies after a second and
 * recomputes the total mass; the other runs showBloodPool with a three-second wait.
 */
using System.Collections;
using UnityEngine;

public class MinotaurNewDamageProcessor : IDamageTakerProcessor {
    public MinotaurNewJointStrengthControl jointStrengthControl;

    public MinotaurNewRigidBodyControl rigidBodyControl;

    public MinotaurNewJointAngleCopy jointAngleCopy;

    public DetachableWeapon axe;

    public GameObject damageInflicters;

    public GameObject piercer1;

    public GameObject piercer2;

    public Animator legsAnimator;

    public Animator armsAnimator;

    public Animator headAnimator;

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

    public GameObject damageTaker17;

    public GameObject damageTaker18;

    public GameObject damageTaker19;

    public GameObject damageTaker20;

    public GameObject damageTaker21;

    public GameObject damageTaker22;

    public GameObject damageTaker23;

    public GameObject damageTaker24;

    public GameObject damageTaker25;

    public GameObject damageTaker26;

    public GameObject damageTaker27;

    public GameObject damageTaker28;

    public GameObject damageTaker29;

    public GameObject damageTaker30;

    public GameObject damageTaker31;

    public GameObject damageTaker32;

    public override void startExtraProcessing() {
    }

    public override void processDamageExtraExtra(float damage) {
    }

    public override float getDefaultInitHealth() {
        return 1600f;
    }

    public override void processDeathExtra() {
        animalScript.decreaseAliveCount();
        jointStrengthControl.breakAllLimbs();
        // The null check lets the death path run even when the axe slot is empty.
        if (axe != null) {
            axe.detach();
        }

        // Destroys only the component here, while the piercers, inflicters and damage takers are
        // whole GameObjects. Unity removes each one at the end of the frame.
        Destroy(jointAngleCopy);
        Destroy(damageInflicters);
        Destroy(piercer1);
        Destroy(piercer2);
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
        Destroy(damageTaker17);
        Destroy(damageTaker18);
        Destroy(damageTaker19);
        Destroy(damageTaker20);
        Destroy(damageTaker21);
        Destroy(damageTaker22);
        Destroy(damageTaker23);
        Destroy(damageTaker24);
        Destroy(damageTaker25);
        Destroy(damageTaker26);
        Destroy(damageTaker27);
        Destroy(damageTaker28);
        Destroy(damageTaker29);
        Destroy(damageTaker30);
        Destroy(damageTaker31);
        Destroy(damageTaker32);
        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
        // Both coroutines run on this component, so they stop if it or its GameObject is destroyed
        // before they finish.
        StartCoroutine(changeMass(1f));
        StartCoroutine(showBloodPool(3f));
    }

    /// <summary>
    /// After waitTime seconds, sets seventeen bodies to 0.2, 0.5 or 1. It then recomputes the total
    /// so the rig's stored mass matches; the recompute must stay after the assignments.
    /// </summary>
    private IEnumerator changeMass(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        rigidBodyControl.tibiaLRigidBody.mass = 0.2f;
        rigidBodyControl.fibulaLRigidBody.mass = 0.2f;
        rigidBodyControl.footLRigidBody.mass = 0.2f;
        rigidBodyControl.footL2RigidBody.mass = 0.5f;
        rigidBodyControl.tibiaRRigidBody.mass = 0.2f;
        rigidBodyControl.fibulaRRigidBody.mass = 0.2f;
        rigidBodyControl.footRRigidBody.mass = 0.2f;
        rigidBodyControl.footR2RigidBody.mass = 0.5f;
        rigidBodyControl.lowerSpineRigidBody.mass = 1f;
        rigidBodyControl.upperSpineRigidBody.mass = 1f;
        rigidBodyControl.upperArmLRigidBody.mass = 0.2f;
        rigidBodyControl.lowerArmLRigidBody.mass = 0.2f;
        rigidBodyControl.palmLRigidBody.mass = 0.5f;
        rigidBodyControl.upperArmRRigidBody.mass = 0.2f;
        rigidBodyControl.lowerArmRRigidBody.mass = 0.2f;
        rigidBodyControl.palmRRigidBody.mass = 0.5f;
        rigidBodyControl.neckRigidBody.mass = 0.5f;
        rigidBodyControl.computeTotalMass();
    }
}
