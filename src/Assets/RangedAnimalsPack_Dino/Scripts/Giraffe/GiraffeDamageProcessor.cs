/*
 * Handles a giraffe's death and sets its starting health; the start and damage hooks are empty. On
 * death it lowers the alive count, destroys the joint-angle copier and the twenty damage-taker
 * objects, cross-fades the three animators to their idle states and breaks every limb. It then
 * starts three coroutines that run side by side, each timed from the death call. At 1 s the
 * ragdoll masses are lowered and the total recomputed, also at 1 s the animators are removed, and
 * at 3 s the blood pool is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiraffeDamageProcessor : IDamageTakerProcessor
{
    /// <summary>
    /// Holds the ragdoll rigidbodies whose masses changeMass rewrites after death; nothing else
    /// here touches it.
    /// </summary>
    public QuadripedRigidBodyControl rigidBodyControl;

    public MammalsJointAngleCopy jointAngleCopy;

    public Animator backLegsAnimator;

    public Animator frontLegsAnimator;

    public Animator headAnimator;

    /// <summary>
    /// The twenty damage-taker objects are used here only in processDeathExtra, where every one is
    /// destroyed.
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

    public GameObject damageTaker12;

    public GameObject damageTaker13;

    public GameObject damageTaker14;

    public GameObject damageTaker15;

    public GameObject damageTaker16;

    public GameObject damageTaker17;

    public GameObject damageTaker18;

    public GameObject damageTaker19;

    public GameObject damageTaker20;

    public GiraffeJointStrengthControl jointStrengthControl;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        // Default starting health, 750 against the horse's 550.
        return 750f;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        // Unity's Destroy is deferred to the end of the current frame, so these removals and the
        // cross-fades below take effect in the same frame.
        UnityEngine.Object.Destroy((UnityEngine.Object)jointAngleCopy);

        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker1);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker2);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker3);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker4);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker5);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker6);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker7);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker8);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker9);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker10);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker11);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker12);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker13);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker14);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker15);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker16);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker17);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker18);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker19);
        UnityEngine.Object.Destroy((UnityEngine.Object)damageTaker20);

        // Layer 0 with normalized time 0 starts each idle state from its beginning over 0.2 s,
        // which finishes well before destroyAnimators removes the animators at 1 s.
        backLegsAnimator.CrossFade("BackIdle", 0.2f, 0, 0.0f);
        frontLegsAnimator.CrossFade("FrontIdle", 0.2f, 0, 0.0f);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0.0f);

        jointStrengthControl.breakAllLimbs();

        // The waits are independent, not chained: both 1 s coroutines finish together and the 3 s
        // one two seconds later. Unity stops them if this component's GameObject is destroyed or
        // deactivated first.
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Shin segments and neck get 0.3, hooves and head 1, and each spine half 2, so after the
        // change the spine halves are the heaviest bodies.
        rigidBodyControl.tibiaLBackRigidBody.mass = 0.3f;
        rigidBodyControl.fibulaLBackRigidBody.mass = 0.3f;
        rigidBodyControl.hooveLBackRigidBody.mass = 1f;

        rigidBodyControl.tibiaRBackRigidBody.mass = 0.3f;
        rigidBodyControl.fibulaRBackRigidBody.mass = 0.3f;
        rigidBodyControl.hooveRBackRigidBody.mass = 1f;

        rigidBodyControl.tibiaLFrontRigidBody.mass = 0.3f;
        rigidBodyControl.fibulaLFrontRigidBody.mass = 0.3f;
        rigidBodyControl.hooveLFrontRigidBody.mass = 1f;

        rigidBodyControl.tibiaRFrontRigidBody.mass = 0.3f;
        rigidBodyControl.fibulaRFrontRigidBody.mass = 0.3f;
        rigidBodyControl.hooveRFrontRigidBody.mass = 1f;

        rigidBodyControl.neckRigidBody.mass = 0.3f;
        rigidBodyControl.headRigidBody.mass = 1f;
        rigidBodyControl.backSpineRigidBody.mass = 2f;
        rigidBodyControl.frontSpineRigidBody.mass = 2f;

        // Runs after every mass is written so the total it computes uses the new values.
        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Only the Animator components are destroyed; their GameObjects and the bones they posed
        // remain.
        UnityEngine.Object.Destroy(backLegsAnimator);
        UnityEngine.Object.Destroy(frontLegsAnimator);
        UnityEngine.Object.Destroy(headAnimator);
    }
}
