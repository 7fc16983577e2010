/*
 * Adds velociraptor death handling to the inherited damage processing; the other overrides do
 * nothing beyond returning a fixed starting health of 300. On death it lowers the alive count and
 * removes the joint angle copy component. It destroys the claw, jaw and damage-taker objects,
 * fades all four animators to idle and breaks the limbs. Coroutines then lighten the body parts
 * and remove the animators after one second, and start the blood pool after three. The one-second
 * wait lets the 0.2 idle cross-fades finish before the animators are removed.
 */
using System.Collections;
using UnityEngine;

public class VelociraptorDamageProcessor : IDamageTakerProcessor
{
    public VelociraptorJointStrengthControl jointStrengthControl;
    public RaptorsJointAngleCopy jointAngleCopy;
    public RaptorsRigidBodyControl rigidBodyControl;
    public Animator tailAnimator;
    public Animator legsAnimator;
    public Animator armsAnimator;
    public Animator headAnimator;
    public GameObject clawHook1;
    public GameObject clawHook2;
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
    public GameObject damageTaker19;
    public GameObject damageTaker20;
    public GameObject damageTaker21;
    
    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 300f;
    }

    public override void processDeathExtra()
    {
        // Runs first, so the count drops as soon as death is processed, before any object is
        // destroyed.
        animalScript.decreaseAliveCount();
        
        // Destroying a component removes only that component, while the claw, jaw and damage-taker
        // calls destroy whole GameObjects along with their children.
        Destroy(jointAngleCopy);
        Destroy(clawHook1);
        Destroy(clawHook2);
        Destroy(jawBite);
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
        
        // Fades each body-part animator to its idle state over 0.2; the same animators are
        // destroyed by destroyAnimators one second later.
        tailAnimator.CrossFade("TailIdle", 0.2f);
        legsAnimator.CrossFade("LegsIdle", 0.2f);
        armsAnimator.CrossFade("ArmsIdle", 0.2f);
        headAnimator.CrossFade("HeadIdle", 0.2f);
        
        // The three coroutines run on this component, so they stop if it is destroyed or its
        // GameObject is deactivated before their waits end.
        jointStrengthControl.breakAllLimbs();
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    /// <summary>
    /// After the wait, sets a fixed mass on each bone. computeTotalMass is called last so the total
    /// is recomputed from these new values.
    /// </summary>
    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        rigidBodyControl.tail1.mass = 0.5f;
        rigidBodyControl.tail2.mass = 0.2f;
        rigidBodyControl.tail3.mass = 0.2f;
        rigidBodyControl.tibiaL.mass = 0.2f;
        rigidBodyControl.fibulaL.mass = 0.2f;
        rigidBodyControl.footL.mass = 0.5f;
        rigidBodyControl.tibiaR.mass = 0.2f;
        rigidBodyControl.fibulaR.mass = 0.2f;
        rigidBodyControl.footR.mass = 0.5f;
        rigidBodyControl.backSpineRigidBody.mass = 1f;
        rigidBodyControl.frontSpineRigidBody.mass = 1f;
        rigidBodyControl.armL1.mass = 0.2f;
        rigidBodyControl.armL2.mass = 0.2f;
        rigidBodyControl.armL3.mass = 0.5f;
        rigidBodyControl.armR1.mass = 0.2f;
        rigidBodyControl.armR2.mass = 0.2f;
        rigidBodyControl.armR3.mass = 0.5f;
        rigidBodyControl.neck.mass = 0.2f;
        rigidBodyControl.head.mass = 1f;
        rigidBodyControl.jaw.mass = 0.1f;

        rigidBodyControl.computeTotalMass();
    }

    /// <summary>
    /// Waits out the delay so the idle cross-fades started at death have completed, then removes
    /// all four animators.
    /// </summary>
    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        Destroy(tailAnimator);
        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }
}
