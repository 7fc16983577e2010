/*
 * Turns a dying boar into a limp ragdoll. On death it removes the boar from the shared alive
 * count, moves the spine centers of mass to fall markers, destroys the angle-copy component and
 * five damage-taker objects, blends every animator to Idle and zeroes all joint drives. One second
 * later it lightens the bodies and destroys the animators, and showBloodPool is started with a 3 s
 * delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WildBoarDamageProcessor : IDamageTakerProcessor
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
    public JointAngleCopy jointAngleCopy;
    public WildBoarJointStrengthControl jointStrengthControl;

    public override void startExtraProcessing()
    {

    }

    public override void processDamageExtraExtra(float damage)
    {

    }

    public override float getDefaultInitHealth()
    {
        // This value also scales fall damage in WildBoar, so changing it changes how much damage a
        // fall deals.
        return 100;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
        // The centers of mass move before the joints go limp, so the collapse follows the fall
        // markers.
        rigidBodyControl.backSpineRigidBody.centerOfMass = backSpineFallCOG.localPosition;
        rigidBodyControl.frontSpineRigidBody.centerOfMass = frontSpineFallCOG.localPosition;
        Destroy(jointAngleCopy);
        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        Destroy(damageTaker5);
        // Arguments are layer 0 and normalized time offset 0, so each animator blends over 0.2
        // from the start of its Idle state.
        frontLegsAnimator.CrossFade("Idle", 0.2f, 0, 0);
        backLegsAnimator.CrossFade("Idle", 0.2f, 0, 0);
        headAnimator.CrossFade("Idle", 0.2f, 0, 0);
        jointStrengthControl.breakNeckSpine();
        jointStrengthControl.breakFrontLegs();
        jointStrengthControl.breakHindLegs();
        // All three coroutines start together, so their delays are counted from the moment of
        // death, not from one another.
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // High angular drag and low masses stop the corpse from spinning or jittering once it
        // rests.
        rigidBodyControl.backSpineRigidBody.angularDrag = 50;
        rigidBodyControl.frontSpineRigidBody.angularDrag = 50;
        rigidBodyControl.backSpineRigidBody.mass = 1;
        rigidBodyControl.frontSpineRigidBody.mass = 0.5f;
        rigidBodyControl.headRigidBody.mass = 0.2f;
        rigidBodyControl.tibiaRFrontRigidBody.mass = 0.1f;
        rigidBodyControl.fibulaRFrontRigidBody.mass = 0.1f;
        rigidBodyControl.tibiaLFrontRigidBody.mass = 0.1f;
        rigidBodyControl.fibulaLFrontRigidBody.mass = 0.1f;
        rigidBodyControl.tibiaRBackRigidBody.mass = 0.1f;
        rigidBodyControl.fibulaRBackRigidBody.mass = 0.1f;
        rigidBodyControl.tibiaLBackRigidBody.mass = 0.1f;
        rigidBodyControl.fibulaLBackRigidBody.mass = 0.1f;
        // Called after the mass changes so the rigidbody control sees the new total mass.
        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        // The one-second wait lets the 0.2 s Idle blend finish before the animators are removed.
        yield return new WaitForSeconds(waitTime);
        Destroy(frontLegsAnimator);
        Destroy(backLegsAnimator);
        Destroy(headAnimator);
    }
}
