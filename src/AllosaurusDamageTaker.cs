/*
 * Handles this animal's death: processDeathExtra disables its attacks and hit areas and turns the
 * body into a ragdoll, and two coroutines finish the job later. On death it decreases the alive
 * count, destroys the angle-copy component, the bite, the claw-hook and all 39 damage-taker
 * objects, breaks every limb, and cross-fades each of the four animators to an idle state. One
 * second later changeMass lightens the bones and destroyAnimators removes the animators. A blood
 * pool is shown at three seconds. The start and per-damage hooks do nothing, and starting health
 * is fixed at 1600.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllosaurusDamageTaker : IDamageTakerProcessor
{
	/// <summary>
	/// Holds the bone rigidbodies whose mass and angular drag changeMass rewrites after death.
	/// </summary>
	public TheropodsRigidBodyControl rigidBodyControl;
	public AllosaurusJointStrengthControl jointStrengthControl;
	public TheropodJointAngleCopy jointAngleCopy;
	public Animator legsAnimator;
	public Animator armsAnimator;
	public Animator tailAnimator;
	public Animator headAnimator;
	public GameObject jawBite;
	public GameObject clawHook1;
	public GameObject clawHook2;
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
	public GameObject damageTaker26;
	public GameObject damageTaker27;
	public GameObject damageTaker28;
	public GameObject damageTaker29;
	public GameObject damageTaker30;
	public GameObject damageTaker31;
	public GameObject damageTaker32;
	public GameObject damageTaker33;
	public GameObject damageTaker34;
	public GameObject damageTaker35;
	public GameObject damageTaker36;
	public GameObject damageTaker37;
	public GameObject damageTaker38;
	public GameObject damageTaker39;

	/// <summary>
	/// Left empty, so startup adds nothing beyond what the base class does.
	/// </summary>
	public override void startExtraProcessing()
	{
	}

	public override void processDamageExtraExtra(float damage)
	{
	}

	/// <summary>
	/// Fixed starting health for this animal, used as the default.
	/// </summary>
	public override float getDefaultInitHealth()
	{
		return 1600f;
	}

	public override void processDeathExtra()
	{
		animalScript.decreaseAliveCount();
		// Destroying the bite, claw-hook and damage-taker objects here means none of them stays
		// active on the corpse.
		Destroy(jointAngleCopy);
		Destroy(jawBite);
		Destroy(clawHook1);
		Destroy(clawHook2);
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
		Destroy(damageTaker33);
		Destroy(damageTaker34);
		Destroy(damageTaker35);
		Destroy(damageTaker36);
		Destroy(damageTaker37);
		Destroy(damageTaker38);
		Destroy(damageTaker39);
		// The limbs are broken before the animators cross-fade to their idle states over 0.2
		// seconds, so the limp body settles from a neutral pose.
		jointStrengthControl.breakAllLimbs();
		legsAnimator.CrossFade("LegsIdle", 0.2f);
		armsAnimator.CrossFade("ArmsIdle", 0.2f);
		tailAnimator.CrossFade("TailIdle", 0.2f);
		headAnimator.CrossFade("HeadIdle", 0.2f);
		// Timing: mass change and animator removal both start after 1 second, long after the 0.2
		// second cross-fade ends, and the blood pool appears at 3 seconds.
		StartCoroutine(changeMass(1f));
		StartCoroutine(destroyAnimators(1f));
		StartCoroutine(showBloodPool(3f));
	}

	/// <summary>
	/// After the wait, sets angular drag to 50 on both spine bodies to damp spinning, and gives
	/// every listed bone a small mass between 0.5 and 5.
	/// </summary>
	IEnumerator changeMass(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		rigidBodyControl.backSpineRigidBody.angularDrag = 50f;
		rigidBodyControl.frontSpineRigidBody.angularDrag = 50f;
		rigidBodyControl.tibiaL.mass = 0.5f;
		rigidBodyControl.fibulaL.mass = 0.5f;
		rigidBodyControl.footL.mass = 0.5f;
		rigidBodyControl.footL2.mass = 1f;
		rigidBodyControl.tibiaR.mass = 0.5f;
		rigidBodyControl.fibulaR.mass = 0.5f;
		rigidBodyControl.footR.mass = 0.5f;
		rigidBodyControl.footR2.mass = 1f;
		rigidBodyControl.upperArmL.mass = 0.5f;
		rigidBodyControl.lowerArmL.mass = 1f;
		rigidBodyControl.upperArmR.mass = 0.5f;
		rigidBodyControl.lowerArmR.mass = 1f;
		rigidBodyControl.neck.mass = 0.5f;
		rigidBodyControl.neck2.mass = 0.5f;
		rigidBodyControl.head.mass = 2f;
		rigidBodyControl.jaw.mass = 1f;
		rigidBodyControl.backSpineRigidBody.mass = 5f;
		rigidBodyControl.frontSpineRigidBody.mass = 3f;
		rigidBodyControl.tail1.mass = 0.5f;
		rigidBodyControl.tail2.mass = 0.5f;
		rigidBodyControl.tail3.mass = 0.5f;
		rigidBodyControl.tail4.mass = 0.5f;
		rigidBodyControl.tail5.mass = 1f;
		// Must run after every mass assignment so the stored total matches the new values.
		rigidBodyControl.computeTotalMass();
	}

	/// <summary>
	/// Removes the animators only after the wait, so the idle cross-fade has time to finish first.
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
