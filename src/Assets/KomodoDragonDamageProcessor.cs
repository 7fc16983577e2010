/*
 * Sets the Komodo dragon's default health and handles its death. On death it lowers the alive
 * count, destroys the jaw bite, the venom injector, the joint angle copier and twenty-two
 * damage-taker objects, eases the animators to idle and breaks every limb. Coroutines finish the
 * collapse: after 1 s the part masses are lowered and the animators destroyed, and after 3 s a
 * blood pool is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KomodoDragonDamageProcessor : IDamageTakerProcessor
{
	public KomodoDragonJointStrengthControl jointStrengthControl;

	public CerapodsJointAngleCopy jointAngleCopy;

	public CerapodsRigidBodyControl rigidBodyControl;

	public Animator backLegsAnimator;

	public Animator frontLegsAnimator;

	public Animator tailAnimator;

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

	public GameObject damageTaker17;

	public GameObject damageTaker18;

	public GameObject damageTaker19;

	public GameObject damageTaker20;

	public GameObject damageTaker21;

	public GameObject damageTaker22;

	public GameObject jawBite;

	public GameObject venomInjector;


    public override void startExtraProcessing()
    {
    }

    public override float getDefaultInitHealth() {
		return 600.0f;
    }

    public override void processDamageExtraExtra(float damage) {}

    /// <summary>
    /// Destroying jointAngleCopy stops animation poses reaching the joints. The animators are
    /// crossfaded to idle now but destroyed only a second later, which leaves the crossfade time to
    /// play.
    /// </summary>
    public override void processDeathExtra()
    {
		animalScript.decreaseAliveCount();
		Destroy(jawBite);
		Destroy(venomInjector);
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
		Destroy(damageTaker19);
		Destroy(damageTaker20);
		Destroy(damageTaker21);
		Destroy(damageTaker22);
		backLegsAnimator.CrossFade("BackIdle", 0.2f);
		frontLegsAnimator.CrossFade("FrontIdle", 0.2f);
		tailAnimator.CrossFade("TailIdle", 0.2f);
		headAnimator.CrossFade("HeadIdle", 0.2f);
		jointStrengthControl.breakAllLimbs();

		StartCoroutine(changeMass(1.0f));
		StartCoroutine(destroyAnimators(1.0f));
		StartCoroutine(showBloodPool(3.0f));
    }

	/// <summary>
	/// For the first second the limp body keeps its live masses. computeTotalMass is called only
	/// after every mass is set, so the stored total reflects the new values.
	/// </summary>
	private IEnumerator changeMass(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		rigidBodyControl.backTibiaL.mass = 0.2f;
		rigidBodyControl.backFibulaL.mass = 0.2f;
		rigidBodyControl.backFootL.mass = 0.5f;
		rigidBodyControl.backTibiaR.mass = 0.2f;
		rigidBodyControl.backFibulaR.mass = 0.2f;
		rigidBodyControl.backFootR.mass = 0.5f;
		rigidBodyControl.frontTibiaL.mass = 0.2f;
		rigidBodyControl.frontFibulaL.mass = 0.2f;
		rigidBodyControl.frontFootL.mass = 0.5f;
		rigidBodyControl.frontTibiaR.mass = 0.2f;
		rigidBodyControl.frontFibulaR.mass = 0.2f;
		rigidBodyControl.frontFootR.mass = 0.5f;
		rigidBodyControl.neck.mass = 0.3f;
		rigidBodyControl.head.mass = 0.3f;
		rigidBodyControl.backSpine.mass = 1;
		rigidBodyControl.frontSpine.mass = 1;
		rigidBodyControl.tail1.mass = 0.2f;
		rigidBodyControl.tail2.mass = 0.2f;
		rigidBodyControl.tail3.mass = 0.2f;
		rigidBodyControl.tail4.mass = 0.2f;
		rigidBodyControl.tail5.mass = 0.5f;
		rigidBodyControl.computeTotalMass();
	}

	private IEnumerator destroyAnimators(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		Destroy(backLegsAnimator);
		Destroy(frontLegsAnimator);
		Destroy(tailAnimator);
		Destroy(headAnimator);
	}
}
