/*
 * Death handling for a creature with four legs, a tail and a head. On death it lowers the alive
 * count and removes the tail and jaw inflicters, the angle copier and 23 damage takers. It then
 * cross-fades four animators to idle clips and breaks every limb through the joint strength
 * control. After 1 second it resets masses and removes the animators; after 3 seconds it shows the
 * blood pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PurussaurusDamageProcessor : IDamageTakerProcessor
{
	public PurussaurusJointStrengthControl jointStrengthControl;
	public CerapodsJointAngleCopy jointAngleCopy;
	public CerapodsRigidBodyControl rigidBodyControl;
	public Animator backLegsAnimator, frontLegsAnimator, tailAnimator, headAnimator;
	public GameObject damageTaker1, damageTaker2, damageTaker3, damageTaker4, damageTaker5;
	public GameObject damageTaker6, damageTaker7, damageTaker8, damageTaker9, damageTaker10;
	public GameObject damageTaker11, damageTaker12, damageTaker13, damageTaker14, damageTaker15;
	public GameObject damageTaker16, damageTaker17, damageTaker18, damageTaker19, damageTaker20;
	public GameObject damageTaker21, damageTaker22, damageTaker23;
	public GameObject tailDamageInflicter1, tailDamageInflicter2, tailDamageInflicter3, tailDamageInflicter4, tailDamageInflicter5;
	public GameObject jawBite;

	public override void startExtraProcessing()
	{}

	public override void processDamageExtraExtra(float damage)
	{
	}

	public override float getDefaultInitHealth()
	{
		// A fixed 3000 health, independent of any scale or inspector value.
		return 3000f;
	}

	public override void processDeathExtra()
	{
		// The alive count drops by one on each call to this method.
		animalScript.decreaseAliveCount();

		Destroy(tailDamageInflicter1);
		Destroy(tailDamageInflicter2);
		Destroy(tailDamageInflicter3);
		Destroy(tailDamageInflicter4);
		Destroy(tailDamageInflicter5);
		Destroy(jawBite);

		// Removing the copier stops joint targets from following the animated reference
		// transforms.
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
		Destroy(damageTaker23);
		
		// Each animator blends to its idle clip over 0.2 seconds and keeps running until
		// destroyAnimators removes it one second later.
		backLegsAnimator.CrossFade("BackIdle", 0.2f);
		frontLegsAnimator.CrossFade("FrontIdle", 0.2f);
		tailAnimator.CrossFade("TailIdle", 0.2f);
		headAnimator.CrossFade("HeadIdle", 0.2f);

		jointStrengthControl.breakAllLimbs();

		StartCoroutine(changeMass(1f));
		StartCoroutine(destroyAnimators(1f));
		StartCoroutine(showBloodPool(3f));
	}

	/// <summary>
	/// Sets fixed masses: 2 for the spine segments, 1 for the feet, head and last tail segment, and
	/// 0.3 for the rest. It then recomputes the total, so getPreviousTotalMass returns the
	/// pre-death sum and getTotalMass the new one.
	/// </summary>
	IEnumerator changeMass(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		rigidBodyControl.backTibiaL.mass = 0.3f;
		rigidBodyControl.backFibulaL.mass = 0.3f;
		rigidBodyControl.backFootL.mass = 1f;

		rigidBodyControl.backTibiaR.mass = 0.3f;
		rigidBodyControl.backFibulaR.mass = 0.3f;
		rigidBodyControl.backFootR.mass = 1f;

		rigidBodyControl.frontTibiaL.mass = 0.3f;
		rigidBodyControl.frontFibulaL.mass = 0.3f;
		rigidBodyControl.frontFootL.mass = 1f;

		rigidBodyControl.frontTibiaR.mass = 0.3f;
		rigidBodyControl.frontFibulaR.mass = 0.3f;
		rigidBodyControl.frontFootR.mass = 1f;

		rigidBodyControl.neck.mass = 0.3f;
		rigidBodyControl.head.mass = 1f;

		rigidBodyControl.backSpine.mass = 2f;
		rigidBodyControl.frontSpine.mass = 2f;

		rigidBodyControl.tail1.mass = 0.3f;
		rigidBodyControl.tail2.mass = 0.3f;
		rigidBodyControl.tail3.mass = 0.3f;
		rigidBodyControl.tail4.mass = 0.3f;
		rigidBodyControl.tail5.mass = 1f;

		rigidBodyControl.computeTotalMass();
	}

	/// <summary>
	/// Runs at the same one-second delay as changeMass, so both start together after the idle
	/// cross-fade.
	/// </summary>
	IEnumerator destroyAnimators(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		Destroy(backLegsAnimator);
		Destroy(frontLegsAnimator);
		Destroy(tailAnimator);
		Destroy(headAnimator);
	}
}
