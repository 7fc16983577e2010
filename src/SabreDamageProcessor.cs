/*
 * Handles this animal's death and supplies its default health of 1600, leaving the extra start and
 * damage hooks empty. On death it first lowers the alive count, then removes the pose-copy
 * component, the bite object and all twenty damage-taker objects. It cross-fades the three body
 * animators to idle and slackens every joint through the strength control. It then starts three
 * independent coroutines: after one second changeMass lowers the body masses and recomputes the
 * total and destroyAnimators removes the animators, and after three seconds showBloodPool runs.
 * The joint, rigid body and animator fields are used without checks, so they must all be assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SabreDamageProcessor : IDamageTakerProcessor
{
    public SabreJointStrengthControl jointStrengthControl;
    public SabreRigidBodyControl rigidBodyControl;
    public SabreJointAngleCopy jointAngleCopy;
    public Animator frontLegsAnimator;
    public Animator backLegsAnimator;
    public Animator headAnimator;
    public Animator jawAnimator;


    // body parts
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
    public GameObject jawBite;


    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    
    }

    public override float getDefaultInitHealth()
    {
        return 1600f;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
        // Removing the pose copier stops joint targets from following the reference skeleton, so
        // the limbs sag under the dead drives set below; Unity's Destroy takes effect at the end
        // of the frame, not at once.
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

        // Each animator blends to its idle state on layer 0 from the state's start, over 0.2 of
        // normalized transition time; the jaw animator is left as it is.
        frontLegsAnimator.CrossFade("FrontIdle", .2f, 0, 0);
        backLegsAnimator.CrossFade("BackIdle", .2f, 0, 0);
        headAnimator.CrossFade("HeadIdle", .2f, 0, 0);

        jointStrengthControl.breakAllLimbs();
        // These coroutines run on this component in parallel, so the mass change and the animator
        // removal happen in the same second, two seconds before the blood pool.
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        rigidBodyControl.tibiaBackL.mass = 0.5f;
        rigidBodyControl.fibulaBackL.mass = 0.5f;
        rigidBodyControl.footBackL.mass = 0.5f;
        rigidBodyControl.tibiaBackR.mass = 0.5f;
        rigidBodyControl.fibulaBackR.mass = 0.5f;
        rigidBodyControl.footBackR.mass = 0.5f;
        rigidBodyControl.tibiaFrontL.mass = 0.5f;
        rigidBodyControl.fibulaFrontL.mass = 0.5f;
        rigidBodyControl.footFrontL.mass = 0.5f;
        rigidBodyControl.tibiaFrontR.mass = 0.5f;
        rigidBodyControl.fibulaFrontR.mass = 0.5f;
        rigidBodyControl.footFrontR.mass = 0.5f;
        // With these values the listed bodies sum to 12 × 0.5 + 2 + 5 + 3 + 0.5 + 0.5 = 17; the
        // jaw keeps its own mass and is added on top of that in the total.
        rigidBodyControl.head.mass = 2f;
        rigidBodyControl.backSpineRigidBody.mass = 5f;
        rigidBodyControl.frontSpineRigidBody.mass = 3f;
        rigidBodyControl.tail1RigidBody.mass = .5f;
        rigidBodyControl.tail2RigidBody.mass = .5f;
        // Recomputing here moves the total from before this change into the previous-mass slot, so
        // the pair of values describes the drop caused by these new masses.
        rigidBodyControl.computeTotalMass();

    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Runs one second after the idle cross-fade began, so the animators have had time to blend
        // before they are removed.
        Destroy(frontLegsAnimator);
        Destroy(backLegsAnimator);
        Destroy(headAnimator);

    }
}
