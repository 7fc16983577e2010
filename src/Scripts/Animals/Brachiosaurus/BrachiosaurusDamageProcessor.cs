/*
 * Handles this animal's death: it lowers the alive count and destroys the pose-copying component,
 * the damage-taker objects and the sound objects. It then crossfades the four animators to their
 * idle states and breaks all limbs. Three timed coroutines finish the job: after one second the
 * body part masses are lowered and the total recomputed, the animators are destroyed after the
 * same delay, and showBloodPool is started with 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrachiosaurusDamageProcessor : IDamageTakerProcessor
{
    public SauropodRigidBodyControl rigidBodyControl;
    public SauropodJointAngleCopy jointAngleCopy;

    public BrachiosaurusJointStrengthControl jointStrengthControl;

    public Animator backLegsAnimator;
    public Animator frontLegsAnimator;
    public Animator tailAnimator;
    public Animator headAnimator;

    public GameObject stompSound1;
    public GameObject stompSound2;
    public GameObject kickSound1;
    public GameObject kickSound2;
    public GameObject neckSound1;
    public GameObject neckSound2;
    public GameObject neckSound3;
    public GameObject neckSound4;


    //Damage takers:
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
    public GameObject damageTaker33;
    public GameObject damageTaker34;
    public GameObject damageTaker35;
    public GameObject damageTaker36;
    public GameObject damageTaker37;
    public GameObject damageTaker38;

    public override void startExtraProcessing()
    {

    }

    public override void processDamageExtraExtra(float damage)
    {

    }

    /// <summary>
    /// A fixed 4200; unlike the kick and stomp damage, no multiplier is applied to this value here.
    /// </summary>
    public override float getDefaultInitHealth()
    {
        return 4200;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        // Destroying the angle copier ends its FixedUpdate, so joint target rotations stop
        // following the animated reference bones and the broken limbs can fall freely.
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
        Destroy(damageTaker33);
        Destroy(damageTaker34);
        Destroy(damageTaker35);
        Destroy(damageTaker36);
        Destroy(damageTaker37);
        Destroy(damageTaker38);
        Destroy(stompSound1);
        Destroy(stompSound2);
        Destroy(kickSound1);
        Destroy(kickSound2);
        Destroy(neckSound1);
        Destroy(neckSound2);
        Destroy(neckSound3);
        Destroy(neckSound4);


        //Play dead animation:
        backLegsAnimator.CrossFade("BackIdle", 0.2f);
        frontLegsAnimator.CrossFade("FrontIdle", 0.2f);
        tailAnimator.CrossFade("TailIdle", 0.2f);
        headAnimator.CrossFade("HeadIdle", 0.2f);

        //Apply ragdoll:
        jointStrengthControl.breakAllLimbs();

        // The one-second delay gives the 0.2 second crossfades time to finish before masses
        // change.
        StartCoroutine(changeMass(1));

        // Started with the same delay as changeMass, so both land about one second after death;
        // keeping the animators until then lets the idle crossfades run first.
        StartCoroutine(destroyAnimators(1));

        StartCoroutine(showBloodPool(3));
    }

    /// <summary>
    /// After waitTime seconds sets lighter masses: 0.3 for tail, tibia, fibula and neck segments,
    /// 1.0 for the last tail segment, the feet and the head, and 2.0 for both spine pieces.
    /// computeTotalMass comes last so the total reflects every new value.
    /// </summary>
    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.tail1.mass = 0.3f;
        rigidBodyControl.tail2.mass = 0.3f;
        rigidBodyControl.tail3.mass = 0.3f;
        rigidBodyControl.tail4.mass = 0.3f;
        rigidBodyControl.tail5.mass = 1.0f;

        rigidBodyControl.backTibiaL.mass = 0.3f;
        rigidBodyControl.backFibulaL.mass = 0.3f;
        rigidBodyControl.backFootL.mass = 1.0f;
        rigidBodyControl.backTibiaR.mass = 0.3f;
        rigidBodyControl.backFibulaR.mass = 0.3f;
        rigidBodyControl.backFootR.mass = 1.0f;
        rigidBodyControl.backSpine.mass = 2.0f;
        rigidBodyControl.frontSpine.mass = 2.0f;

        rigidBodyControl.frontTibiaL.mass = 0.3f;
        rigidBodyControl.frontFibulaL.mass = 0.3f;
        rigidBodyControl.frontFootL.mass = 1.0f;
        rigidBodyControl.frontTibiaR.mass = 0.3f;
        rigidBodyControl.frontFibulaR.mass = 0.3f;
        rigidBodyControl.frontFootR.mass = 1.0f;

        rigidBodyControl.neck1.mass = 0.3f;
        rigidBodyControl.neck2.mass = 0.3f;
        rigidBodyControl.neck3.mass = 0.3f;
        rigidBodyControl.neck4.mass = 0.3f;
        rigidBodyControl.neck5.mass = 0.3f;
        rigidBodyControl.neck6.mass = 0.3f;
        rigidBodyControl.head.mass = 1.0f;

        rigidBodyControl.computeTotalMass();
    }

    /// <summary>
    /// Destroying the Animator components leaves their GameObjects and bones in place, so only the
    /// animation driving stops.
    /// </summary>
    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        //Stop all limb animations that could interfere with ragdoll effect:
        Destroy(backLegsAnimator);
        Destroy(frontLegsAnimator);
        Destroy(tailAnimator);
        Destroy(headAnimator);
    }
}
