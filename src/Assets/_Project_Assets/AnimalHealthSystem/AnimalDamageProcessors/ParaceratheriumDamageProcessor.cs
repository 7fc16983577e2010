/*
 * Handles this animal's death on top of a shared damage-taking base class. It supplies a default
 * health of 3000, and when death is processed it loosens the body's physics joints. Death removes
 * the joint-angle copier and the damage-taker objects, fades the three Animators to idle and drops
 * every joint drive to its dead strength. It then starts timed coroutines that set new bone
 * masses, remove the Animators and show a blood pool. The members animalScript, showBloodPool,
 * Destroy and StartCoroutine come from the base class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParaceratheriumDamageProcessor : IDamageTakerProcessor
{
    public ParaceratheriumRigidbodyControl rigidBodyControl;
    public ParaceratheriumJointAngleCopy jointAngleCopy;
    public ParaceratheriumJointStrengthControl jointStrengthControl;
    public Animator backLegsAnimator;
    public Animator frontLegsAnimator;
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

    /// <summary>
    /// Empty hooks: this species adds no extra setup or per-hit work.
    /// </summary>
    public override void startExtraProcessing()
    {

    }

    public override void processDamageExtraExtra(float damage)
    {

    }

    public override float getDefaultInitHealth()
    {
        return 3000;
    }

    /// <summary>
    /// Order matters here. Destroying jointAngleCopy first stops its FixedUpdate from writing
    /// target rotations, so the joints no longer follow the reference pose once breakAllLimbs
    /// weakens their drives.
    /// </summary>
    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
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
        // Cross-fading to idle over 0.2 seconds happens well before destroyAnimators removes the
        // Animators one second later.
        backLegsAnimator.CrossFade("BackIdle", 0.2f);
        frontLegsAnimator.CrossFade("FrontIdle", 0.2f);
        headAnimator.CrossFade("HeadIdle", 0.2f);
        // This also marks the strength control as Dying, after which its restore methods do
        // nothing.
        jointStrengthControl.breakAllLimbs();
        // Both of these coroutines wait 1 second, so the mass change and the Animator removal
        // happen together. The blood pool appears two seconds after them.
        StartCoroutine(changeMass(1.0f));
        StartCoroutine(destroyAnimators(1.0f));
        StartCoroutine(showBloodPool(3.0f));
    }

    /// <summary>
    /// After waitTime seconds, sets fixed masses on the leg, spine, neck and head bodies. It then
    /// calls computeTotalMass so the control can recompute its total from the new values.
    /// </summary>
    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        rigidBodyControl.backTibiaL.mass = 0.3f;
        rigidBodyControl.backFibulaL.mass = 0.3f;
        rigidBodyControl.backFootL.mass = 1f;
        rigidBodyControl.backTibiaR.mass = 0.3f;
        rigidBodyControl.backFibulaR.mass = 0.3f;
        rigidBodyControl.backFootR.mass = 1f;
        rigidBodyControl.backSpine.mass = 2f;
        rigidBodyControl.frontSpine.mass = 2f;
        rigidBodyControl.frontTibiaL.mass = 0.3f;
        rigidBodyControl.frontFibulaL.mass = 0.3f;
        rigidBodyControl.frontFootL.mass = 1f;
        rigidBodyControl.frontTibiaR.mass = 0.3f;
        rigidBodyControl.frontFibulaR.mass = 0.3f;
        rigidBodyControl.frontFootR.mass = 1f;
        rigidBodyControl.neck1.mass = 0.3f;
        rigidBodyControl.neck2.mass = 0.3f;
        rigidBodyControl.neck3.mass = 0.3f;
        rigidBodyControl.head.mass = 1f;
        rigidBodyControl.computeTotalMass();
    }

    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(backLegsAnimator);
        Destroy(frontLegsAnimator);
        Destroy(headAnimator);
    }
}
