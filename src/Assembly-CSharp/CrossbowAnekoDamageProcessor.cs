/*
 * Handles this character's death. It lowers the alive count, detaches the crossbow, destroys the
 * angle copier and all twelve damage-taker objects, snaps the three animators to their idle clips
 * and breaks every limb. Three coroutines then finish the ragdoll: after 1 s the body masses drop
 * and the spine angular drag rises, the animators are destroyed at the same time, and
 * showBloodPool is started with a 3 s wait.
 */
using System.Collections;
using UnityEngine;

public class CrossbowAnekoDamageProcessor : IDamageTakerProcessor
{
    public PrimatesRigidBodyControl rigidBodyControl;
    public Crossbow crossbow;
    public Animator legsAnimator, armsAnimator, headAnimator;
    public GameObject damageTaker1, damageTaker2, damageTaker3, damageTaker4, damageTaker5, damageTaker6,
        damageTaker7, damageTaker8, damageTaker9, damageTaker10, damageTaker11, damageTaker12;
    public JointAngleCopyHumans jointAngleCopy;
    public CrossbowAnekoJointStrengthControl jointStrengthControl;

    public override void startExtraProcessing() { }

    public override void processDamageExtraExtra(float damage) { }

    public override float getDefaultInitHealth()
    {
        // Starting health when no other value is given.
        return 60f;
    }

    public override void processDeathExtra()
    {
        // Lowers the static count kept by the character's class.
        animalScript.decreaseAliveCount();
        crossbow.detach();
        Destroy(jointAngleCopy);//Kill it
        Destroy(damageTaker1);//Kill it
        Destroy(damageTaker2);//Kill it
        Destroy(damageTaker3);//Kill it
        Destroy(damageTaker4);//Kill it
        Destroy(damageTaker5);//Kill it
        Destroy(damageTaker6);//Kill it
        Destroy(damageTaker7);//Kill it
        Destroy(damageTaker8);//Kill it
        Destroy(damageTaker9);//Kill it
        Destroy(damageTaker10);//Kill it
        Destroy(damageTaker11);//Kill it
        Destroy(damageTaker12);//Kill it
        // Layer 0 and normalized time 0 restart each idle clip from its start over 0.2 s, before
        // the animators are destroyed.
        legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0f);
        armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0f);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
        jointStrengthControl.breakAllLimbs();
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // High angular drag on both spine bodies damps the ragdoll's spin after death.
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
        // Recalculates the total after every individual mass is set, so it must come last.
        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Runs 1 s after death, once the 0.2 s crossfade to idle has finished.
        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }
}
