/*
 * Turns a dying elephant into a limp ragdoll. processDeathExtra lowers the shared alive count and
 * moves both spine centers of mass to the fall COG points. It destroys the jointAngleCopy
 * component and the sixteen damage-taker objects, fades all three animators to Idle and breaks the
 * neck, front-leg and hind-leg joints. Three coroutines then finish the job: after 1 s masses and
 * drag change and the animators are destroyed, and after 3 s the blood pool is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElephantDamageProcessor : IDamageTakerProcessor
{
    public QuadripedRigidBodyControl rigidBodyControl;
    public Transform backSpineFallCOG;
    public Transform frontSpineFallCOG;
    public Animator frontLegsAnimator;
    public Animator backLegsAnimator;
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
    public JointAngleCopy jointAngleCopy;
    public ElephantJointStrengthControl jointStrengthControl;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    /// <summary>
    /// The Elephant's landing damage is scaled by this value, so changing it also changes fall
    /// damage.
    /// </summary>
    public override float getDefaultInitHealth()
    {
        return 1600f;
    }

    public override void processDeathExtra()
    {
        // Lowering the shared count makes ElephantAudio recompute its sound periods for the
        // elephants still alive.
        animalScript.decreaseAliveCount();

        rigidBodyControl.backSpineRigidBody.centerOfMass = backSpineFallCOG.localPosition;
        rigidBodyControl.frontSpineRigidBody.centerOfMass = frontSpineFallCOG.localPosition;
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

        // The 0.2 s fades finish well before the animators are destroyed one second later.
        frontLegsAnimator.CrossFade("Idle", 0.2f);
        backLegsAnimator.CrossFade("Idle", 0.2f);
        headAnimator.CrossFade("Idle", 0.2f);

        jointStrengthControl.breakNeckSpine();
        jointStrengthControl.breakFrontLegs();
        jointStrengthControl.breakHindLegs();

        // The coroutines run on this component, and both 1 s steps use the same delay as each
        // other.
        StartCoroutine(changeMass(1f));
        StartCoroutine(disableAnimators(1f));
        StartCoroutine(showBloodPool(3F));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        // High angular drag and light masses let the broken ragdoll settle quickly instead of
        // tumbling.
        rigidBodyControl.backSpineRigidBody.angularDrag = 50F;
        rigidBodyControl.frontSpineRigidBody.angularDrag = 50F;
        rigidBodyControl.backSpineRigidBody.mass = 10F;
        rigidBodyControl.frontSpineRigidBody.mass = 7F;
        rigidBodyControl.neckRigidBody.mass = 2F;
        rigidBodyControl.tibiaRFrontRigidBody.mass = 2F;
        rigidBodyControl.fibulaRFrontRigidBody.mass = 2F;
        rigidBodyControl.tibiaLFrontRigidBody.mass = 2F;
        rigidBodyControl.fibulaLFrontRigidBody.mass = 2F;
        rigidBodyControl.tibiaRBackRigidBody.mass = 2F;
        rigidBodyControl.fibulaRBackRigidBody.mass = 2F;
        rigidBodyControl.tibiaLBackRigidBody.mass = 2F;
        rigidBodyControl.fibulaLBackRigidBody.mass = 2F;
        
        // Called after every mass is reassigned so that the total it computes reflects the new
        // values.
        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator disableAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Destroying the components, rather than only fading them, stops the animators from moving
        // the bones of the dead ragdoll.
        Destroy(frontLegsAnimator);
        Destroy(backLegsAnimator);
        Destroy(headAnimator);
    }
}
