/*
 * Handles the Minotaur's death. It lowers the alive count, removes the hooks, the joint-angle
 * copier and the sixteen damage-taker objects, sends every animator back to idle and breaks all
 * limbs. Three coroutines then finish the ragdoll from the moment of death: after 1 s the body
 * masses are lightened and the total recomputed, also after 1 s the animators are destroyed, and
 * after 3 s the blood pool is shown. Object.Destroy in Unity takes effect at the end of the frame,
 * not immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MinotaurDamageProcessor : IDamageTakerProcessor
{
    public MinotaurJointStrengthControl jointStrengthControl;
    public PrimatesRigidBodyControl primatesRigidBodyControl;
    public JointAngleCopyPrimates jointAngleCopy;
    public GameObject hook1;
    public GameObject hook2;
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

    public override void startExtraProcessing()
    {

    }

    public override void processDamageExtraExtra(float damage)
    {

    }

    public override float getDefaultInitHealth()
    {
        return 800f;
    }

    /// <summary>
    /// The animators are sent to idle here and destroyed a second later, so the crossfade has time
    /// to settle the pose first.
    /// </summary>
    public override void processDeathExtra()
    {
        this.animalScript.decreaseAliveCount();

        Object.Destroy(this.hook1);
        Object.Destroy(this.hook2);
        Object.Destroy(this.jointAngleCopy);
        Object.Destroy(this.damageTaker1);
        Object.Destroy(this.damageTaker2);
        Object.Destroy(this.damageTaker3);
        Object.Destroy(this.damageTaker4);
        Object.Destroy(this.damageTaker5);
        Object.Destroy(this.damageTaker6);
        Object.Destroy(this.damageTaker7);
        Object.Destroy(this.damageTaker8);
        Object.Destroy(this.damageTaker9);
        Object.Destroy(this.damageTaker10);
        Object.Destroy(this.damageTaker11);
        Object.Destroy(this.damageTaker12);
        Object.Destroy(this.damageTaker13);
        Object.Destroy(this.damageTaker14);
        Object.Destroy(this.damageTaker15);
        Object.Destroy(this.damageTaker16);

        // The overload arguments are layer 0 and normalized time 0, so each idle state starts from
        // its beginning.
        this.legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0f);
        this.armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0f);
        this.headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);

        this.jointStrengthControl.breakAllLimbs();

        // The coroutines all start in the same frame and wait in parallel, so their delays count
        // from the death and not from each other.
        this.StartCoroutine(this.changeMass(1f));
        this.StartCoroutine(this.destroyAnimators(1f));
        this.StartCoroutine(this.showBloodPool(3f));
    }

    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        this.primatesRigidBodyControl.lowerSpineRigidBody.mass = 1f;
        this.primatesRigidBodyControl.upperSpineRigidBody.mass = 1f;
        this.primatesRigidBodyControl.headRigidBody.mass = 0.5f;

        this.primatesRigidBodyControl.tibiaRRigidBody.mass = 0.2f;
        this.primatesRigidBodyControl.fibulaRRigidBody.mass = 0.2f;
        this.primatesRigidBodyControl.footRRigidBody.mass = 0.5f;

        this.primatesRigidBodyControl.tibiaLRigidBody.mass = 0.2f;
        this.primatesRigidBodyControl.fibulaLRigidBody.mass = 0.2f;
        this.primatesRigidBodyControl.footLRigidBody.mass = 0.5f;

        this.primatesRigidBodyControl.upperArmRRigidBody.mass = 0.2f;
        this.primatesRigidBodyControl.lowerArmRRigidBody.mass = 0.5f;

        this.primatesRigidBodyControl.upperArmLRigidBody.mass = 0.2f;
        this.primatesRigidBodyControl.lowerArmLRigidBody.mass = 0.5f;

        // Recomputing after the mass change makes the total match the lighter body. The control's
        // previous total then holds the mass from before death.
        this.primatesRigidBodyControl.computeTotalMass();
    }

    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Object.Destroy(this.legsAnimator);
        Object.Destroy(this.armsAnimator);
        Object.Destroy(this.headAnimator);
    }
}
