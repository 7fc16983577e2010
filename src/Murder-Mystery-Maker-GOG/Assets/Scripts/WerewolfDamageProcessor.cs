/*
 * Gives a werewolf 650 starting health and handles its death. processDeathExtra removes it from
 * the alive count and destroys its biting, clawing and damage-taking objects. It then sets the
 * animators to idle poses, breaks every limb and starts delayed clean-up through coroutines. After
 * one second the body parts get light masses and the animators are destroyed, and showBloodPool is
 * started with 3. The other extra hooks do nothing here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WerewolfDamageProcessor : IDamageTakerProcessor
{
    public WerewolfJointStrengthControl jointStrengthControl;
    public PrimatesRigidBodyControl primatesRigidBodyControl;
    public JointAngleCopyPrimates jointAngleCopy;
    public GameObject jawBite;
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
    public GameObject damageTaker17;

    public override void startExtraProcessing()
    {

    }

    public override void processDamageExtraExtra(float damage)
    {

    }

    public override float getDefaultInitHealth()
    {
        return 650;
    }

    public override void processDeathExtra()
    {
        // Decrementing here keeps the static count used for WerewolfAudio timing in step with
        // deaths.
        animalScript.decreaseAliveCount();
        Destroy(jawBite);
        Destroy(hook1);
        Destroy(hook2);
        // jointAngleCopy is a component reference, so only that component is removed and its
        // GameObject remains.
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
        // CrossFade on layer 0 with normalized time 0 starts each idle state from its beginning.
        legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0f);
        armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0f);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
        jointStrengthControl.breakAllLimbs();
        StartCoroutine(changeMass(1));
        StartCoroutine(destroyAnimators(1));
        StartCoroutine(showBloodPool(3));
    }

    /// <summary>
    /// Waits waitTime seconds, then sets the spine to 1, the head, feet and lower arms to 0.5, and
    /// the tibias, fibulas and upper arms to 0.2. computeTotalMass runs last so the total reflects
    /// the new values.
    /// </summary>
    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        primatesRigidBodyControl.lowerSpineRigidBody.mass = 1;
        primatesRigidBodyControl.upperSpineRigidBody.mass = 1;
        primatesRigidBodyControl.headRigidBody.mass = 0.5f;
        primatesRigidBodyControl.tibiaRRigidBody.mass = 0.2f;
        primatesRigidBodyControl.fibulaRRigidBody.mass = 0.2f;
        primatesRigidBodyControl.footRRigidBody.mass = 0.5f;
        primatesRigidBodyControl.tibiaLRigidBody.mass = 0.2f;
        primatesRigidBodyControl.fibulaLRigidBody.mass = 0.2f;
        primatesRigidBodyControl.footLRigidBody.mass = 0.5f;
        primatesRigidBodyControl.upperArmRRigidBody.mass = 0.2f;
        primatesRigidBodyControl.lowerArmRRigidBody.mass = 0.5f;
        primatesRigidBodyControl.upperArmLRigidBody.mass = 0.2f;
        primatesRigidBodyControl.lowerArmLRigidBody.mass = 0.5f;
        primatesRigidBodyControl.computeTotalMass();
    }

    /// <summary>
    /// Uses the same one-second delay as the mass change, so the idle cross-fades started at death
    /// play for a second before the animators are destroyed.
    /// </summary>
    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }
}
