/*
 * Handles damage for this creature, with a starting health of 850; the main work is the death
 * sequence. On death it lowers the shared alive count, removes the angle-copy component and the
 * eight damage-taker objects, and snaps all three animators to idle. It then breaks every limb and
 * starts timed coroutines: after 1 s the bodies are lightened and the animators destroyed, and
 * after 3 s the blood pool is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KingKhungDamageProcessor : IDamageTakerProcessor
{
    public PrimatesRigidBodyControl primatesRigidBodyControl;
    public Animator legsAnimator;
    public Animator armsAnimator;
    public Animator headAnimator;
    public JointAngleCopyPrimates jointAngleCopy;
    public GameObject damageTaker1;
    public GameObject damageTaker2;
    public GameObject damageTaker3;
    public GameObject damageTaker4;
    public GameObject damageTaker5;
    public GameObject damageTaker6;
    public GameObject damageTaker7;
    public GameObject damageTaker8;
    public KingKhungJointStrengthControl jointStrengthControl;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 850f;
    }

    public override void processDeathExtra()
    {
        // Keeps the shared alive count, and through it the audio periods, in step with deaths.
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
        // The CrossFade calls use layer 0 and normalizedTime 0, so each idle state restarts from
        // its beginning.
        legsAnimator.CrossFade("LegsIdle",0.2f,0,0f);
        armsAnimator.CrossFade("HandsIdle",0.2f,0,0f);
        headAnimator.CrossFade("HeadIdle",0.2f,0,0f);
        jointStrengthControl.breakAllLimbs();
        // Both 1 s waits are longer than the 0.2 s crossfades above, so the idle blends finish
        // before the animators are destroyed.
        StartCoroutine(changeMass(1));
        StartCoroutine(disableAnimators(1));
        StartCoroutine(showBloodPool(3));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Heavy angular drag on the spine plus 0.5 mass on every listed body; computeTotalMass
        // runs last, so the control's total reflects the new masses.
        primatesRigidBodyControl.lowerSpineRigidBody.angularDrag = 50;
        primatesRigidBodyControl.upperSpineRigidBody.angularDrag = 50;
        primatesRigidBodyControl.lowerSpineRigidBody.mass = 0.5f;
        primatesRigidBodyControl.upperSpineRigidBody.mass = 0.5f;
        primatesRigidBodyControl.headRigidBody.mass = 0.5f;
        primatesRigidBodyControl.tibiaRRigidBody.mass = 0.5f;
        primatesRigidBodyControl.fibulaRRigidBody.mass = 0.5f;
        primatesRigidBodyControl.footRRigidBody.mass = 0.5f;
        primatesRigidBodyControl.tibiaLRigidBody.mass = 0.5f;
        primatesRigidBodyControl.fibulaLRigidBody.mass = 0.5f;
        primatesRigidBodyControl.footLRigidBody.mass = 0.5f;
        primatesRigidBodyControl.upperArmRRigidBody.mass = 0.5f;
        primatesRigidBodyControl.lowerArmRRigidBody.mass = 0.5f;
        primatesRigidBodyControl.upperArmLRigidBody.mass = 0.5f;
        primatesRigidBodyControl.lowerArmLRigidBody.mass = 0.5f;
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
