/*
 * Holds the elephant's damage hooks: a fixed default health and a death sequence that turns the
 * animal into a limp, falling body. On death it moves the spine centers of mass and removes the
 * joint-angle driver, the damage-taker objects and, after a delay, the animators. It then breaks
 * the neck, spine and leg joints. Timed coroutines later lighten the body and start the blood
 * pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MAElephantDamageProcessor : IDamageTakerProcessor
{
    public QuadripedRigidBodyControl rigidBodyControl;

    /// <summary>
    /// Only their local positions are read, as the spine rigidbodies' new centers of mass when the
    /// elephant dies.
    /// </summary>
    public Transform backSpineFallCOG;
    public Transform frontSpineFallCOG;

    public Animator frontLegsAnimator;
    public Animator backLegsAnimator;
    public Animator headAnimator;

    /// <summary>
    /// All sixteen are destroyed on death, so the dead body stops taking further hits through them.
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

    public MAJointAngleCopy jointAngleCopy;
    public ElephantMAJointStrengthControl1 jointStrengthControl;

    public override void startExtraProcessing()
    {
        
    }

    public override void processDamageExtraExtra(float damage)
    {
     
        
    }

    /// <summary>
    /// Health the elephant starts with, 4000, unless something else overrides it.
    /// </summary>
    public override float getDefaultInitHealth()
    {
        return 4000;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        rigidBodyControl.backSpineRigidBody.centerOfMass = backSpineFallCOG.localPosition;
        rigidBodyControl.frontSpineRigidBody.centerOfMass = frontSpineFallCOG.localPosition;

        // Removing the angle copier stops its FixedUpdate from driving joint targets, so the legs
        // and neck no longer hold a pose.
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

        // Blends each animator to Idle over 0.2 of the state's length (layer 0, from the start)
        // before the animators are destroyed one second later.
        frontLegsAnimator.CrossFade("Idle", 0.2f,0,0);
        backLegsAnimator.CrossFade("Idle", 0.2f, 0, 0);
        headAnimator.CrossFade("Idle", 0.2f, 0, 0);

        jointStrengthControl.breakNeckSpine();
        jointStrengthControl.breakFrontLegs();
        jointStrengthControl.breakHindLegs();

        // All three are coroutines on this component, started together, so each delay counts from
        // the moment of death.
        StartCoroutine(changeMass(1));
        StartCoroutine(disableAnimators(1));
        StartCoroutine(showBloodPool(3));
    }

    /// <summary>
    /// After the delay, it raises the spine angular drag to 50 and sets fixed low masses on the
    /// spine, neck and leg bodies. It then recomputes the total mass kept by rigidBodyControl.
    /// </summary>
    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.backSpineRigidBody.angularDrag = 50;
        rigidBodyControl.frontSpineRigidBody.angularDrag = 50;

        rigidBodyControl.backSpineRigidBody.mass = 10;
        rigidBodyControl.frontSpineRigidBody.mass = 7;

        rigidBodyControl.neckRigidBody.mass = 2;

        rigidBodyControl.tibiaRFrontRigidBody.mass = 2;
        rigidBodyControl.fibulaRFrontRigidBody.mass = 2;

        rigidBodyControl.tibiaLFrontRigidBody.mass = 2;
        rigidBodyControl.fibulaLFrontRigidBody.mass = 2;

        rigidBodyControl.tibiaRBackRigidBody.mass = 2;
        rigidBodyControl.fibulaRBackRigidBody.mass = 2;

        rigidBodyControl.tibiaLBackRigidBody.mass = 2;
        rigidBodyControl.fibulaLBackRigidBody.mass = 2;

        rigidBodyControl.computeTotalMass(); 
    }

    /// <summary>
    /// The one-second wait leaves time for the Idle crossfade started at death before the animators
    /// are removed.
    /// </summary>
    IEnumerator disableAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
       
        Destroy(frontLegsAnimator);
        Destroy(backLegsAnimator);
        Destroy(headAnimator);
    }
}
