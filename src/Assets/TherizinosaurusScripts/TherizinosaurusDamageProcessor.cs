/*
 * Handles a Therizinosaurus's health and death, with a default starting health of 2400. On death
 * it lowers the shared alive count and removes the claw hooks, poke sound, joint-angle copier and
 * the thirty damage-taker objects. It then fades the animators toward idle, breaks the limbs and
 * clears both hands' blood. Coroutines finish the job: after one second they lighten the body and
 * remove the animators, and after three seconds they start the blood pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TherizinosaurusDamageProcessor : IDamageTakerProcessor {

    //joint strength
    public TherizinosaurusJointStrengthControl jointStrengthControl;

    //rigid body strength control
    public TheropodsRigidBodyControl rigidBodyControl;

    //joint copy
    public TheropodJointAngleCopy jointAngleCopy;

    //animators
    public Animator legsAnimator;
    public Animator armsAnimator;
    public Animator tailAnimator;
    public Animator headAnimator;

    //blood splash
    public BloodSplash leftHandBloodSplash;
    public BloodSplash rightHandBloodSplash;

    //claw
    public ClawHook clawHook1;
    public ClawHook clawHook2;

    //poke audio
    public GameObject pokeSound;

    //damage takers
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

    //methods
    public override void startExtraProcessing() {
        
    }

    public override void processDamageExtraExtra(float damage) {

    }

    public override float getDefaultInitHealth() {
        return 2400f;
    }

    public override void processDeathExtra() {
        
        //decrease count
        animalScript.decreaseAliveCount();

        //destroy animal parts
        Destroy(jointAngleCopy);
        Destroy(clawHook1);
        Destroy(clawHook2);
        Destroy(pokeSound);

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

        //animations
        legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0);
        // Each animator fades over 0.2 s to its idle state on layer 0, starting from the clip's
        // beginning. destroyAnimators removes them a second later, after the fade has finished.
        armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0);
        tailAnimator.CrossFade("TailIdle", 0.2f, 0, 0);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0);

        //destroy joints
        jointStrengthControl.breakAllLimbs();

        //blood destroy
        leftHandBloodSplash.destroyBlood();
        rightHandBloodSplash.destroyBlood();
        

        //coroutines
        StartCoroutine(changeMass(1f));
        // changeMass and destroyAnimators both fire after 1 s and showBloodPool after 3 s, each
        // counted in scaled game time by WaitForSeconds.
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }


    /// <summary>
    /// Sets angular drag on both spine bodies to 50 and every listed body's mass to 0.5 or 1.
    /// computeTotalMass is called last so it sees the new masses.
    /// </summary>
    private IEnumerator changeMass(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        
        rigidBodyControl.backSpineRigidBody.angularDrag = 50f;
        rigidBodyControl.frontSpineRigidBody.angularDrag = 50f;

        rigidBodyControl.tibiaL.mass = 0.5f;
        rigidBodyControl.fibulaL.mass = 0.5f;
        rigidBodyControl.footL.mass = 0.5f;
        rigidBodyControl.footL2.mass = 1f;

        rigidBodyControl.tibiaR.mass = 0.5f;
        rigidBodyControl.fibulaR.mass = 0.5f;
        rigidBodyControl.footR.mass = 0.5f;
        rigidBodyControl.footR2.mass = 1f;

        rigidBodyControl.upperArmL.mass = 0.5f;
        rigidBodyControl.lowerArmL.mass = 1f;

        rigidBodyControl.upperArmR.mass = 0.5f;
        rigidBodyControl.lowerArmR.mass = 1f;

        rigidBodyControl.neck.mass = 0.5f;
        rigidBodyControl.head.mass = 1f;

        rigidBodyControl.backSpineRigidBody.mass = 1f;
        rigidBodyControl.frontSpineRigidBody.mass = 1f;

        rigidBodyControl.tail1.mass = 0.5f;
        rigidBodyControl.tail2.mass = 0.5f;
        rigidBodyControl.tail3.mass = 0.5f;
        rigidBodyControl.tail4.mass = 0.5f;
        rigidBodyControl.tail5.mass = 1f;

        rigidBodyControl.computeTotalMass();
    }


    /// <summary>
    /// Removes the four animator components once the death fade has had a second to play.
    /// </summary>
    private IEnumerator destroyAnimators(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(tailAnimator);
        Destroy(headAnimator);
    }
}
