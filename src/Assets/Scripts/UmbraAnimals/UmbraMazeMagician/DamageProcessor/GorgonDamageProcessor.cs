/*
 * Handles the Gorgon's death on the damage-processing side, while hits taken and the
 * extra-processing hook do nothing here. processDeathExtra first records the death and destroys
 * the horn and damage-taker objects along with the joint-angle copier. It then settles the three
 * animators into idle, makes the limbs go limp and starts three timers. At one second the body
 * masses are lightened and the animators are removed. The blood pool is shown at three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GorgonDamageProcessor : IDamageTakerProcessor
{
    public QuadripedRigidBodyControl rigidBodyControl;

    public MammalsJointAngleCopy jointAngleCopy;
    public Animator backLegsAnimator;
    public Animator frontLegsAnimator;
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
    public GorgonJointStrengthControl jointStrengthControl;
    public GameObject hornPierce1;
    public GameObject hornPierce2;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    /// <summary>
    /// Fixed starting health of 1200, the same on every call.
    /// </summary>
    public override float getDefaultInitHealth()
    {
        return 1200f;
    }

    public override void processDeathExtra()
    {
        // The alive count is updated before any of the teardown below.
        animalScript.decreaseAliveCount();
        Destroy(hornPierce1);
        Destroy(hornPierce2);

        // Destroy on a component removes only that component, leaving its GameObject in place.
        Destroy(jointAngleCopy);

        // Unity performs each Destroy at the end of the current frame, so these objects still
        // exist for the rest of this call.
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

        // Each animator blends on layer 0 into its idle state from the state's start, over 0.2 of
        // the target state's length. They only keep playing until destroyAnimators removes them
        // one second later.
        backLegsAnimator.CrossFade("BackIdle", 0.2f, 0, 0f);
        frontLegsAnimator.CrossFade("FrontIdle", 0.2f, 0, 0f);
        headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
        jointStrengthControl.breakAllLimbs();

        // The three coroutines run independently from this moment: the mass change and the
        // animator removal both at 1 s, the blood pool at 3 s.
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Sets fixed masses on sixteen bodies: 0.3 for tibias, fibulas and neck, 1 for hooves and
        // head, 2 for each spine part. computeTotalMass must come after the last assignment so the
        // total includes every new value.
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
        rigidBodyControl.computeTotalMass();
    }

    /// <summary>
    /// Removes the three Animator components one second after death, so they no longer drive the
    /// bones.
    /// </summary>
    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(backLegsAnimator);
        Destroy(frontLegsAnimator);
        Destroy(headAnimator);
    }
}
