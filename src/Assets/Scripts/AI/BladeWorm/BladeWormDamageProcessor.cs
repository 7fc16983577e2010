/*
 * Handles the blade worm's health and death on top of the IDamageTakerProcessor base. On death it
 * lowers the shared alive count, destroys the bite and damage-taker objects and the joint-angle
 * copier, weakens every joint, and cross-fades the head and tail animators. Three coroutines then
 * run on delays: after 1 s the body masses are lowered and the total is recomputed, also after 1 s
 * both animators are removed, and after 3 s the base class's showBloodPool runs. The mass change
 * depends on rigidBodyControl exposing the same head and bone0–bone7 bodies that it sums.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BladeWormDamageProcessor : IDamageTakerProcessor
{
    public BladeWormRigidBodyControl rigidBodyControl;
    public Animator headAnimator;
    public Animator tailAnimator;

    public GameObject jawBite;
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
    public BladeWormJointAngleCopy jointAngleCopy;
    public BladeWormJointStrengthControl jointStrengthControl;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        // The base class reads this as the starting health, so the worm starts at 900.
        return 900f;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        Destroy(jawBite);
        // Destroying the copier stops its FixedUpdate from writing animated target rotations into
        // the joints, so the body stops following the animation.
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
        // This sets the joint state to dead, so a later restoreLimbsStrength call leaves the
        // joints limp.
        jointStrengthControl.breakAllLimbs();
        // In Animator.CrossFade the second argument is a normalized transition time, so each blend
        // takes half the length of the target state.
        headAnimator.CrossFade("HeadDead", 0.5f);
        tailAnimator.CrossFade("TailIdle", 0.5f);

        // The delays give the cross-fades and the limp joints time to act before the masses change
        // and the animators are removed.
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    /// <summary>
    /// The masses set here add up to 2.9 (0.5 for the head plus 8 × 0.3). computeTotalMass moves
    /// the old total into previousMass before it stores the new one.
    /// </summary>
    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.head.mass = 0.5f;

        rigidBodyControl.bone0.mass = 0.3f;
        rigidBodyControl.bone1.mass = 0.3f;
        rigidBodyControl.bone2.mass = 0.3f;
        rigidBodyControl.bone3.mass = 0.3f;
        rigidBodyControl.bone4.mass = 0.3f;
        rigidBodyControl.bone5.mass = 0.3f;
        rigidBodyControl.bone6.mass = 0.3f;
        rigidBodyControl.bone7.mass = 0.3f;

        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        Destroy(headAnimator);
        Destroy(tailAnimator);
    }

}
