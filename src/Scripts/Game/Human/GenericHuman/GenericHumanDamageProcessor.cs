/*
 * Handles the death of a generic human. Health starts at 300. On death it removes the angle-copy
 * component and twelve damage-taker objects, eases the animators to idle, breaks all limbs, and
 * then, after timed delays, lightens the ragdoll and destroys the capsule and animators. The work
 * is staged with coroutines, so these steps finish over the following seconds rather than in one
 * call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenericHumanDamageProcessor : IDamageTakerProcessor
{
    public GameObject FPSCapsule;
    public PrimatesRigidBodyControl rigidBodyControl;
    public JointAngleCopyHumans jointAngleCopy;
    public GenericHumanJointStrengthControl jointStrengthControl;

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

    public override void startExtraProcessing()
    {
        
    }

    public override void processDamageExtraExtra(float damage)
    {
        
    }

    public override float getDefaultInitHealth()
    {
        return 300;
    }

    public override void processDeathExtra()
    {
        // Keeps the class-wide live count in step; pairs with increaseAliveCount.
        animalScript.decreaseAliveCount();

        //destroy scripts and stop rebuilding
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
        // Fades to idle poses over 0.2 s on layer 0 from time 0, well before the animators are
        // destroyed 1 s later.
        legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0);
        armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0);
        jointStrengthControl.breakAllLimbs();

        // The mass change and the animator/capsule removal both fire after 1 s; the blood pool
        // starts after 3 s.
        StartCoroutine(changeMass(1.0f));
        StartCoroutine(destroyAnimatorsAndFPSCapsule(1.0f));
        StartCoroutine(showBloodPool(3.0f));
    }

    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Angular drag of 50 on the spine damps the limp body's spinning. Each part's mass is set
        // to a small fixed value, and the total is recomputed at the end so it matches the new
        // sum.
        rigidBodyControl.lowerSpineRigidBody.angularDrag = 50;
        rigidBodyControl.upperSpineRigidBody.angularDrag = 50;

        rigidBodyControl.lowerSpineRigidBody.mass = 0.2f;
        rigidBodyControl.upperSpineRigidBody.mass = 0.05f;
        rigidBodyControl.headRigidBody.mass = 0.2f;
        rigidBodyControl.tibiaRRigidBody.mass = 0.05f;
        rigidBodyControl.fibulaRRigidBody.mass = 0.05f;
        rigidBodyControl.footRRigidBody.mass = 0.1f;
        rigidBodyControl.tibiaLRigidBody.mass = 0.05f;
        rigidBodyControl.fibulaLRigidBody.mass = 0.05f;
        rigidBodyControl.footLRigidBody.mass = 0.1f;
        rigidBodyControl.upperArmRRigidBody.mass = 0.05f;
        rigidBodyControl.lowerArmRRigidBody.mass = 0.1f;
        rigidBodyControl.upperArmLRigidBody.mass = 0.05f;
        rigidBodyControl.lowerArmLRigidBody.mass = 0.1f;

        rigidBodyControl.computeTotalMass();
    }

    IEnumerator destroyAnimatorsAndFPSCapsule(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Destroying the GameObject removes the whole capsule; the animators are removed only as
        // components.
        Destroy(FPSCapsule);

        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }
}
