/*
 * Handles a gorilla's death. It lowers the shared alive count, removes the joint-angle copier and
 * the eight damage-taker objects, fades all three animators to idle, and breaks every limb. Three
 * coroutines start in the same frame, so their waits all count from the death: after 1 s the body
 * is made light and the animators are destroyed, and after 3 s the blood pool appears. Health
 * starts at 350.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class BerserkerGorillaDamageProcessor : IDamageTakerProcessor
{
    public PrimatesRigidBodyControl primatesRigidBodyControl;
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
    public JointAngleCopyPrimates jointAngleCopy;
    public BerserkerGorillaJointStrengthControl jointStrengthControl;



    public override void startExtraProcessing()
    {
    }



    public override void processDamageExtraExtra(float damage)
    {
    }



    public override float getDefaultInitHealth()
    {
        return 350;
    }



    public override void processDeathExtra()
    {
        // Done first, so the gorilla sound periods are recomputed for one fewer living gorilla.
        animalScript.decreaseAliveCount();
        
        Destroy(jointAngleCopy);

        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        Destroy(damageTaker5);
        Destroy(damageTaker6);
        Destroy(damageTaker7);
        Destroy(damageTaker8);

        // Crossfades to idle from time 0 on layer 0. The crossfades finish well before the
        // animators are destroyed 1 s later.
        legsAnimator.CrossFade("LegsIdle", .2f, 0, 0);
        armsAnimator.CrossFade("HandsIdle", .2f, 0, 0);
        headAnimator.CrossFade("HeadIdle", .2f, 0, 0);

        jointStrengthControl.breakAllLimbs();
        
        StartCoroutine(changeMass(1.0f));
        StartCoroutine(disableAnimators(1.0f));
        StartCoroutine(showBloodPool(3f));
    }



    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // High angular drag on the spine damps its spin once the limbs are broken.
        primatesRigidBodyControl.lowerSpineRigidBody.angularDrag = 50;
        primatesRigidBodyControl.upperSpineRigidBody.angularDrag = 50;
        primatesRigidBodyControl.lowerSpineRigidBody.mass = .50f;
        primatesRigidBodyControl.upperSpineRigidBody.mass = .50f;
        primatesRigidBodyControl.headRigidBody.mass = .50f;
        primatesRigidBodyControl.tibiaRRigidBody.mass = .50f;
        primatesRigidBodyControl.fibulaRRigidBody.mass = .50f;
        primatesRigidBodyControl.footRRigidBody.mass = .50f;
        primatesRigidBodyControl.tibiaLRigidBody.mass = .50f;
        primatesRigidBodyControl.fibulaLRigidBody.mass = .50f;
        primatesRigidBodyControl.footLRigidBody.mass = .50f;
        primatesRigidBodyControl.upperArmRRigidBody.mass = .50f;
        primatesRigidBodyControl.lowerArmRRigidBody.mass = .50f;
        primatesRigidBodyControl.upperArmLRigidBody.mass = .50f;
        primatesRigidBodyControl.lowerArmLRigidBody.mass = .50f;

        // Recomputes the total only after all thirteen masses are set, so it reflects the new
        // values.
        primatesRigidBodyControl.computeTotalMass();
    }



    private IEnumerator disableAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }
}
