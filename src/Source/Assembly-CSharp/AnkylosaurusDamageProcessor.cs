/*
 * Handles ankylosaurus health and death, starting from 1200 health. On death it lowers the shared
 * alive count, destroys the joint-angle copy and all 27 damage-taker objects, crossfades the four
 * animators to idle and breaks every limb. Delayed coroutines then lighten the body, destroy the
 * animators and swing colliders after 1 s, and start the inherited showBloodPool after 3 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnkylosaurusDamageProcessor : IDamageTakerProcessor
{
    public AnkylosaurusJointStrengthControl jointStrengthControl;
    public CerapodsRigidBodyControl rigidBodyControl;
    public CerapodsJointAngleCopy jointAngleCopy;

    public Animator backLegsAnimator, frontLegsAnimator, tailAnimator, headAnimator;

    public GameObject damageTaker1, damageTaker2, damageTaker3, damageTaker4, damageTaker5;
    public GameObject damageTaker6, damageTaker7, damageTaker8, damageTaker9, damageTaker10;
    public GameObject damageTaker11, damageTaker12, damageTaker13, damageTaker14, damageTaker15;
    public GameObject damageTaker16, damageTaker17, damageTaker18, damageTaker19, damageTaker20;
    public GameObject damageTaker21, damageTaker22, damageTaker23, damageTaker24, damageTaker25;
    public GameObject damageTaker26, damageTaker27;

    public GameObject swingCollider1, swingCollider2, swingCollider3, swingCollider4;

    public override void startExtraProcessing()
    {

    }

    /// <summary>
    /// Damage needs no species-specific handling beyond what the base class does.
    /// </summary>
    public override void processDamageExtraExtra(float damage) 
    {
    }

    public override float getDefaultInitHealth ()
	{
		return 1200.0f;
	}

    public override void processDeathExtra()
    {
        // Lowering the count first makes the shared sound periods reflect that this animal is
        // gone.
        animalScript.decreaseAliveCount();

        Object.Destroy(jointAngleCopy);

        // Removing every damage taker means nothing can hit or target the corpse.
        Object.Destroy(damageTaker1);
        Object.Destroy(damageTaker2);
        Object.Destroy(damageTaker3);
        Object.Destroy(damageTaker4);
        Object.Destroy(damageTaker5);
        Object.Destroy(damageTaker6);
        Object.Destroy(damageTaker7);
        Object.Destroy(damageTaker8);
        Object.Destroy(damageTaker9);
        Object.Destroy(damageTaker10);
        Object.Destroy(damageTaker11);
        Object.Destroy(damageTaker12);
        Object.Destroy(damageTaker13);
        Object.Destroy(damageTaker14);
        Object.Destroy(damageTaker15);
        Object.Destroy(damageTaker16);
        Object.Destroy(damageTaker17);
        Object.Destroy(damageTaker18);
        Object.Destroy(damageTaker19);
        Object.Destroy(damageTaker20);
        Object.Destroy(damageTaker21);
        Object.Destroy(damageTaker22);
        Object.Destroy(damageTaker23);
        Object.Destroy(damageTaker24);
        Object.Destroy(damageTaker25);
        Object.Destroy(damageTaker26);
        Object.Destroy(damageTaker27);

        // This overload takes a normalized transition duration, a layer and a normalized time
        // offset, so each animator blends from the start of its idle clip on layer 0.
        backLegsAnimator.CrossFade("BackIdle", 0.2f, 0, 0);
        frontLegsAnimator.CrossFade("FrontIdle", 0.2f, 0, 0);
        tailAnimator.CrossFade("TailIdle", 0.2f, 0, 0);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0);

        jointStrengthControl.breakAllLimbs();

        // The animators are destroyed only after 1 s, which leaves time for the idle crossfade to
        // play while the limbs go slack.
        StartCoroutine(changeMass(1));
        StartCoroutine(destroyAnimators(1));
        StartCoroutine(destroySwingObjects(1));
        StartCoroutine(showBloodPool(3));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Leg bones drop to 0.3 and feet to 1, the head and tail tip to 1, and the spines to 2,
        // which makes the whole body light.
        rigidBodyControl.backTibiaL.mass = 0.3f;
        rigidBodyControl.backFibulaL.mass = 0.3f;
        rigidBodyControl.backFootL.mass = 1;

        rigidBodyControl.backTibiaR.mass = 0.3f;
        rigidBodyControl.backFibulaR.mass = 0.3f;
        rigidBodyControl.backFootR.mass = 1;

        rigidBodyControl.frontTibiaL.mass = 0.3f;
        rigidBodyControl.frontFibulaL.mass = 0.3f;
        rigidBodyControl.frontFootL.mass = 1;

        rigidBodyControl.frontTibiaR.mass = 0.3f;
        rigidBodyControl.frontFibulaR.mass = 0.3f;
        rigidBodyControl.frontFootR.mass = 1;

        rigidBodyControl.neck.mass = 0.3f;
        rigidBodyControl.head.mass = 1.0f;

        rigidBodyControl.backSpine.mass = 2;
        rigidBodyControl.frontSpine.mass = 2;

        rigidBodyControl.tail1.mass = 0.3f;
        rigidBodyControl.tail2.mass = 0.3f;
        rigidBodyControl.tail3.mass = 0.3f;
        rigidBodyControl.tail4.mass = 0.3f;
        rigidBodyControl.tail5.mass = 1.0f;

        // Called after every mass is set, so any total it derives uses the new values.
        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroySwingObjects(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // The swing colliders are destroyed 1 s after death.
        Object.Destroy(swingCollider1);
        Object.Destroy(swingCollider2);
        Object.Destroy(swingCollider3);
        Object.Destroy(swingCollider4);
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Object.Destroy(backLegsAnimator);
        Object.Destroy(frontLegsAnimator);
        Object.Destroy(tailAnimator);
        Object.Destroy(headAnimator);
    }
}
