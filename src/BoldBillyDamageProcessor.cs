/*
 * Handles this character's death and base health of 200. processDeathExtra decrements the shared
 * alive count, destroys the joint-angle copier and all eleven damage-taker objects, fades the
 * three animators to idle and breaks every limb. It then starts three delayed coroutines: after 1
 * s the body is made lighter and the animators are removed, and after 3 s a blood pool is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoldBillyDamageProcessor : IDamageTakerProcessor
{
    public PrimatesRigidBodyControl rigidBodyControl;

    public Animator legsAnimator;

    public Animator armsAnimator;

    public Animator headAnimator;

    /// <summary>
    /// Destroyed on death, presumably so a corpse stops registering hits; they are not otherwise
    /// used here.
    /// </summary>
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

    public JointAngleCopyHumans jointAngleCopy;

    public BoldBillyJointStrengthProcessor jointStrengthControl;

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
        animalScript.decreaseAliveCount();
        Object.Destroy(jointAngleCopy);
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
        // Layer 0 with normalized time 0 makes each animator fade into idle from the start of the
        // clip.
        legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0f);
        armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0f);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
        jointStrengthControl.breakAllLimbs();
        // All three coroutines start together, so the 1 s timers run in parallel and the mass
        // change and animator removal happen at the same moment.
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Heavy angular drag stops the lightened spine from spinning freely. computeTotalMass must
        // run after the mass edits so the aggregate matches the new values.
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
        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Object.Destroy(legsAnimator);
        Object.Destroy(armsAnimator);
        Object.Destroy(headAnimator);
    }
}
