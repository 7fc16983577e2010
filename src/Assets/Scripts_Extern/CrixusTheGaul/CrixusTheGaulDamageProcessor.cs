/*
 * Handles this fighter's health and death: it reports 200 as the default starting health. On death
 * it lowers the alive count, detaches the axe and shield, destroys the joint angle copy and all
 * sixteen damage-taker objects, blends the animators to idle poses and breaks every limb.
 * Coroutines then finish the ragdoll later: after 1 s the body masses and drag change and the
 * animators are destroyed, and after 3 s showBloodPool starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrixusTheGaulDamageProcessor : IDamageTakerProcessor
{
    public PrimatesRigidBodyControl rigidBodyControl;

    public Sword axe;
    public Shield shield;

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

    public JointAngleCopyHumans jointAngleCopy;
    public CrixusTheGaulJointStrengthControl jointStrengthControl;

    //---------------------------------
    // OVERRIDE FUNCTIONS
    //---------------------------------

    public override void startExtraProcessing()
    {

    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 200f;
    }

    public override void processDeathExtra()
    {
        // animalScript is not declared here, so it comes from the base class; this matches the
        // increase in the fighter script.
        animalScript.decreaseAliveCount();

        axe.detach();
        shield.detach();

        // Destroys the joint angle copy component, so that object is removed before the limbs are
        // broken below.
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

        // CrossFade on layer 0 from normalized time 0 starts each idle clip from its beginning
        // over 0.2 s. The animators keep playing for 1 s before they are destroyed.
        legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0f);
        armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0f);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
        // Breaking the limbs after the crossfades lets the body fall from an idle pose.
        jointStrengthControl.breakAllLimbs();

        // changeMass and destroyAnimators both wait 1 s; showBloodPool waits 3 s.
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // High angular drag and light masses make the spine and limbs settle instead of flailing.
        // Masses range from 0.1 for upper arms and lower legs to 0.3 for the spine, head, feet and
        // forearms.
        rigidBodyControl.lowerSpineRigidBody.angularDrag = 50f;
        rigidBodyControl.upperSpineRigidBody.angularDrag = 50f;
        rigidBodyControl.lowerSpineRigidBody.mass = 0.3f;
        rigidBodyControl.upperSpineRigidBody.mass = 0.3f;

        rigidBodyControl.headRigidBody.mass = 0.3f;

        rigidBodyControl.tibiaRRigidBody.mass = 0.1f;
        rigidBodyControl.fibulaRRigidBody.mass = 0.1f;
        rigidBodyControl.footRRigidBody.mass = 0.3f;
        rigidBodyControl.tibiaLRigidBody.mass = 0.1f;
        rigidBodyControl.fibulaLRigidBody.mass = 0.1f;
        rigidBodyControl.footLRigidBody.mass = 0.3f;

        rigidBodyControl.upperArmRRigidBody.mass = 0.1f;
        rigidBodyControl.lowerArmRRigidBody.mass = 0.3f;

        rigidBodyControl.upperArmLRigidBody.mass = 0.1f;
        rigidBodyControl.lowerArmLRigidBody.mass = 0.3f;

        // Must run after the mass changes so the stored total matches the new per-body values.
        rigidBodyControl.computeTotalMass();
    }

    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }

}
