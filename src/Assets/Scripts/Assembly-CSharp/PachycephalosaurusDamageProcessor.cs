/*
 * Handles this animal's death and sets its default health to 600. On death it lowers the alive
 * count, destroys the joint angle copier and the 25 damage-taker objects, puts the animators into
 * idle poses and breaks all limbs. Coroutines on this component then wait before making further
 * changes: after 1 s they lighten the ragdoll and remove the animators, and a third starts after 3
 * s. The empty overrides add nothing to ordinary damage handling.
 */
using System;
using System.Collections;
using UnityEngine;

public class PachycephalosaurusDamageProcessor : IDamageTakerProcessor
{
	public TheropodsRigidBodyControl rigidBodyControl;

	public Animator legsAnimator;

	public Animator tailAnimator;

	public Animator headAnimator;

	public TheropodJointAngleCopy jointAngleCopy;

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

	public GameObject damageTaker23;

	public GameObject damageTaker24;

	public GameObject damageTaker25;

	public PachycephalosaurusJointStrengthControl jointStrengthControl;

	public override void startExtraProcessing()
	{
	}

	public override void processDamageExtraExtra(float damage)
	{
	}

	public override float getDefaultInitHealth()
	{
		return 600f;
	}

	public override void processDeathExtra()
	{
		// This pairs with increaseAliveCount, so the shared audio periods shrink again once this
		// animal dies.
		animalScript.decreaseAliveCount();
		UnityEngine.Object.Destroy(jointAngleCopy);
		UnityEngine.Object.Destroy(damageTaker1);
		UnityEngine.Object.Destroy(damageTaker2);
		UnityEngine.Object.Destroy(damageTaker3);
		UnityEngine.Object.Destroy(damageTaker4);
		UnityEngine.Object.Destroy(damageTaker5);
		UnityEngine.Object.Destroy(damageTaker6);
		UnityEngine.Object.Destroy(damageTaker7);
		UnityEngine.Object.Destroy(damageTaker8);
		UnityEngine.Object.Destroy(damageTaker9);
		UnityEngine.Object.Destroy(damageTaker10);
		UnityEngine.Object.Destroy(damageTaker11);
		UnityEngine.Object.Destroy(damageTaker12);
		UnityEngine.Object.Destroy(damageTaker13);
		UnityEngine.Object.Destroy(damageTaker14);
		UnityEngine.Object.Destroy(damageTaker15);
		UnityEngine.Object.Destroy(damageTaker16);
		UnityEngine.Object.Destroy(damageTaker17);
		UnityEngine.Object.Destroy(damageTaker18);
		UnityEngine.Object.Destroy(damageTaker19);
		UnityEngine.Object.Destroy(damageTaker20);
		UnityEngine.Object.Destroy(damageTaker21);
		UnityEngine.Object.Destroy(damageTaker22);
		UnityEngine.Object.Destroy(damageTaker23);
		UnityEngine.Object.Destroy(damageTaker24);
		UnityEngine.Object.Destroy(damageTaker25);
		// Crossfading to idle on layer 0 from normalized time 0 gives a neutral pose for the
		// second before the animators are destroyed.
		legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0f);
		tailAnimator.CrossFade("TailIdle", 0.2f, 0, 0f);
		headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
		// Limbs are broken before the delayed coroutines start. The mass change and the animator
		// removal both wait 1 s; the blood-pool coroutine waits 3 s.
		jointStrengthControl.breakAllLimbs();
		StartCoroutine(changeMass(1f));
		StartCoroutine(destroyAnimators(1f));
		StartCoroutine(showBloodPool(3f));
	}

	/// <summary>
	/// After the delay, sets a fixed mass for each listed body and an angular drag of 50 on both
	/// spine bodies. It calls computeTotalMass only after all of those values are set.
	/// </summary>
	private IEnumerator changeMass(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		rigidBodyControl.backSpineRigidBody.angularDrag = 50f;
		rigidBodyControl.frontSpineRigidBody.angularDrag = 50f;
		rigidBodyControl.tibiaL.mass = 0.3f;
		rigidBodyControl.fibulaL.mass = 0.3f;
		rigidBodyControl.footL.mass = 0.3f;
		rigidBodyControl.footL2.mass = 1f;
		rigidBodyControl.tibiaR.mass = 0.3f;
		rigidBodyControl.fibulaR.mass = 0.3f;
		rigidBodyControl.footR.mass = 0.3f;
		rigidBodyControl.footR2.mass = 1f;
		rigidBodyControl.neck.mass = 0.2f;
		rigidBodyControl.head.mass = 1f;
		rigidBodyControl.backSpineRigidBody.mass = 1f;
		rigidBodyControl.frontSpineRigidBody.mass = 1f;
		rigidBodyControl.upperArmL.mass = 0.5f;
		rigidBodyControl.upperArmR.mass = 0.5f;
		rigidBodyControl.tail1.mass = 0.3f;
		rigidBodyControl.tail2.mass = 0.3f;
		rigidBodyControl.tail3.mass = 0.3f;
		rigidBodyControl.tail4.mass = 0.3f;
		rigidBodyControl.tail5.mass = 1f;
		rigidBodyControl.computeTotalMass();
	}

	/// <summary>
	/// Destroys only the Animator components, leaving their GameObjects and rigid bodies in place.
	/// </summary>
	private IEnumerator destroyAnimators(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		UnityEngine.Object.Destroy(legsAnimator);
		UnityEngine.Object.Destroy(tailAnimator);
		UnityEngine.Object.Destroy(headAnimator);
	}
}
