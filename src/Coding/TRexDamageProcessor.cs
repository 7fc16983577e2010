/*
 * Handles the creature's damage and death, starting it at 3000 health. On death it removes the
 * bite and hit-receiving objects and crossfades the body parts to idle. It then breaks all limbs
 * and starts timed coroutines that lighten the rigid bodies, remove the animators and show a blood
 * pool. The delays set the order of the collapse: animators blend to idle first, masses change and
 * animators go after one second, and the blood pool appears after three.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TRexDamageProcessor : IDamageTakerProcessor{
    public TRexJointStrengthControl jointStrengthControl;
    public TheropodsRigidBodyControl rigidBodyControl;
    public TheropodJointAngleCopy jointAngleCopy;

    public Animator legsAnimator, armsAnimator, tailAnimator, headAnimator;
    public GameObject damageTaker1, damageTaker2, damageTaker3, damageTaker4, damageTaker5,
    damageTaker6, damageTaker7, damageTaker8, damageTaker9, damageTaker10, damageTaker11,
    damageTaker12, damageTaker13, damageTaker14, damageTaker15, damageTaker16, damageTaker17,
    damageTaker18, damageTaker19, damageTaker20, damageTaker21, damageTaker22, damageTaker23,
    damageTaker24, damageTaker25, damageTaker26, damageTaker27, damageTaker28, damageTaker29,
    damageTaker30, damageTaker31, damageTaker32, jawBite;


	// Use this for initialization
	public override void startExtraProcessing () {
	}

    public override void processDamageExtraExtra(float damage)
    {

    }

    /// <summary>
    /// Starting health handed back to the base processor.
    /// </summary>
    public override float getDefaultInitHealth()
    {
        return 3000f;
    }

    public override void processDeathExtra()
    {
        // Destroy on the hit-receiving and jaw bite GameObjects removes them from the scene.
        // jointAngleCopy is a component, so only that component goes, not its GameObject.
        animalScript.decreaseAliveCount();
        Destroy(jointAngleCopy);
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
        Destroy(damageTaker22);
        Destroy(damageTaker23);
        Destroy(damageTaker24);
        Destroy(damageTaker25);
        Destroy(damageTaker26);
        Destroy(damageTaker27);
        Destroy(damageTaker28);
        Destroy(damageTaker29);
        Destroy(damageTaker30);
        Destroy(damageTaker31);
        Destroy(damageTaker32);


        // Blending to idle over 0.2 s, about a second before the animators are destroyed, eases
        // the body out of whatever pose it was in.
        legsAnimator.CrossFade("LegsIdle", 0.2f);
        armsAnimator.CrossFade("ArmsIdle", 0.2f);
        tailAnimator.CrossFade("TailIdle", 0.2f);
        headAnimator.CrossFade("HeadIdle", 0.2f);
        jointStrengthControl.breakAllLimbs();

        // All three coroutines start together, so their waits overlap: masses and animators change
        // 1 s after death, the blood pool 3 s after.
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));

    }
    /// <summary>
    /// After the delay, gives each bone a fixed ragdoll mass. The spine pieces are heaviest at 5
    /// and 3, and the outer feet, head and last tail segment are at 2.
    /// </summary>
    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        rigidBodyControl.tibiaL.mass = 0.5f;
        rigidBodyControl.fibulaL.mass = 0.5f;
        rigidBodyControl.footL.mass = 0.5f;
        rigidBodyControl.footL2.mass = 2;
        rigidBodyControl.tibiaR.mass = 0.5f;
        rigidBodyControl.fibulaR.mass = 0.5f;
        rigidBodyControl.footR.mass = 0.5f;
        rigidBodyControl.footR2.mass = 2;
        rigidBodyControl.upperArmL.mass = 0.3f;
        rigidBodyControl.upperArmR.mass = 0.3f;
        rigidBodyControl.neck.mass = 0.5f;
        rigidBodyControl.neck2.mass = 0.5f;
        rigidBodyControl.head.mass = 2f;
        rigidBodyControl.jaw.mass = 0.5f;
        rigidBodyControl.backSpineRigidBody.mass = 5;
        rigidBodyControl.frontSpineRigidBody.mass = 3;
        rigidBodyControl.tail1.mass = 0.5f;
        rigidBodyControl.tail2.mass = 0.5f;
        rigidBodyControl.tail3.mass = 0.5f;
        rigidBodyControl.tail4.mass = 0.5f;
        rigidBodyControl.tail5.mass = 2;
        // Must come after the assignments so the stored total reflects the new masses.
        rigidBodyControl.computeTotalMass();
    }
    /// <summary>
    /// Removes the four Animator components, leaving the body to physics.
    /// </summary>
    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(tailAnimator);
        Destroy(headAnimator);
    }
}
