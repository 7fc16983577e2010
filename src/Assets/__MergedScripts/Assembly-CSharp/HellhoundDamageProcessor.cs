/*
 * Hellhound death handling: health starts at a fixed 1500, the start-up and per-hit extras do
 * nothing, and all the work happens in processDeathExtra. On death it lowers the alive count,
 * destroys the horn, bite, angle-copy and damage-taker objects, blends the three animators to idle
 * and breaks every limb through jointStrengthControl. It then starts three timed coroutines on
 * this behaviour. After 1 s changeMass sets fixed masses and recomputes the total and
 * destroyAnimators removes the animators; after 3 s showBloodPool runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HellhoundDamageProcessor : IDamageTakerProcessor
{
	public override void startExtraProcessing()
	{
	}

	public override void processDamageExtraExtra(float damage)
	{
	}

	public override float getDefaultInitHealth()
	{
		return 1500f;
	}

	public override void processDeathExtra()
	{
		this.animalScript.decreaseAliveCount();
		Object.Destroy(this.horn1);
		Object.Destroy(this.horn2);
		Object.Destroy(this.horn3);
		Object.Destroy(this.horn4);
		Object.Destroy(this.horn5);
		Object.Destroy(this.horn6);
		Object.Destroy(this.horn7);
		Object.Destroy(this.horn8);
		Object.Destroy(this.horn9);
		Object.Destroy(this.horn10);
		Object.Destroy(this.horn11);
		Object.Destroy(this.horn12);
		Object.Destroy(this.horn13);
		Object.Destroy(this.horn14);
		Object.Destroy(this.horn15);
		Object.Destroy(this.horn16);
		Object.Destroy(this.jawBite);
		// jointAngleCopy is a component, so Destroy removes only that component and leaves its
		// GameObject in place, unlike the GameObject fields destroyed around it.
		Object.Destroy(this.jointAngleCopy);
		Object.Destroy(this.damageTaker1);
		Object.Destroy(this.damageTaker2);
		Object.Destroy(this.damageTaker3);
		Object.Destroy(this.damageTaker4);
		Object.Destroy(this.damageTaker5);
		Object.Destroy(this.damageTaker6);
		Object.Destroy(this.damageTaker7);
		Object.Destroy(this.damageTaker8);
		Object.Destroy(this.damageTaker9);
		Object.Destroy(this.damageTaker10);
		Object.Destroy(this.damageTaker11);
		Object.Destroy(this.damageTaker12);
		Object.Destroy(this.damageTaker13);
		Object.Destroy(this.damageTaker14);
		Object.Destroy(this.damageTaker15);
		Object.Destroy(this.damageTaker16);
		Object.Destroy(this.damageTaker17);
		Object.Destroy(this.damageTaker18);
		Object.Destroy(this.damageTaker19);
		Object.Destroy(this.damageTaker20);
		Object.Destroy(this.damageTaker21);
		Object.Destroy(this.damageTaker22);
		// A 0.2 s cross-fade to idle states that must exist under these names in each controller;
		// it finishes well inside the 1 s before destroyAnimators removes the animators.
		this.backLegsAnimator.CrossFade("BackIdle", 0.2f);
		this.frontLegsAnimator.CrossFade("FrontIdle", 0.2f);
		this.headAnimator.CrossFade("HeadIdle", 0.2f);
		this.jointStrengthControl.breakAllLimbs();
		// The three coroutines run side by side, each timed from this call rather than one after
		// another, and they stop if this object is disabled or destroyed before they fire.
		base.StartCoroutine(this.changeMass(1f));
		base.StartCoroutine(this.destroyAnimators(1f));
		base.StartCoroutine(this.showBloodPool(3f));
	}

	/// <summary>
	/// Waits, then sets fixed masses: 0.3 for each tibia, each fibula, the neck and tail1, 1 for
	/// the hooves, head and tail2, and 2 for each spine body. The rigidBodyControl bodies listed
	/// here add up to 4 × (0.3 + 0.3 + 1) + 2 + 2 + 0.3 + 1 = 11.7.
	/// </summary>
	private IEnumerator changeMass(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.tail1.mass = 0.3f;
		this.tail2.mass = 1f;
		this.rigidBodyControl.tibiaLBackRigidBody.mass = 0.3f;
		this.rigidBodyControl.fibulaLBackRigidBody.mass = 0.3f;
		this.rigidBodyControl.hooveLBackRigidBody.mass = 1f;
		this.rigidBodyControl.tibiaRBackRigidBody.mass = 0.3f;
		this.rigidBodyControl.fibulaRBackRigidBody.mass = 0.3f;
		this.rigidBodyControl.hooveRBackRigidBody.mass = 1f;
		this.rigidBodyControl.tibiaLFrontRigidBody.mass = 0.3f;
		this.rigidBodyControl.fibulaLFrontRigidBody.mass = 0.3f;
		this.rigidBodyControl.hooveLFrontRigidBody.mass = 1f;
		this.rigidBodyControl.tibiaRFrontRigidBody.mass = 0.3f;
		this.rigidBodyControl.fibulaRFrontRigidBody.mass = 0.3f;
		this.rigidBodyControl.hooveRFrontRigidBody.mass = 1f;
		this.rigidBodyControl.backSpineRigidBody.mass = 2f;
		this.rigidBodyControl.frontSpineRigidBody.mass = 2f;
		this.rigidBodyControl.neckRigidBody.mass = 0.3f;
		this.rigidBodyControl.headRigidBody.mass = 1f;
		// Called only after every assignment so the recomputed total sees all the new masses.
		this.rigidBodyControl.computeTotalMass();
		yield break;
	}

	/// <summary>
	/// Removes only the Animator components, once the idle cross-fade has had time to finish, so
	/// animation no longer drives the body.
	/// </summary>
	private IEnumerator destroyAnimators(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Object.Destroy(this.backLegsAnimator);
		Object.Destroy(this.frontLegsAnimator);
		Object.Destroy(this.headAnimator);
		yield break;
	}

	/// <summary>
	/// Used here only on death, to break all limbs.
	/// </summary>
	public HellhoundJointStrengthControl jointStrengthControl;

	public QuadripedRigidBodyControl rigidBodyControl;

	public MammalsJointAngleCopy jointAngleCopy;

	public Animator backLegsAnimator;

	public Animator frontLegsAnimator;

	public Animator headAnimator;

	/// <summary>
	/// Only their masses are touched, in changeMass.
	/// </summary>
	public Rigidbody tail1;

	public Rigidbody tail2;

	/// <summary>
	/// horn1 to horn16 and jawBite are only destroyed on death in this class.
	/// </summary>
	public GameObject horn1;

	public GameObject horn2;

	public GameObject horn3;

	public GameObject horn4;

	public GameObject horn5;

	public GameObject horn6;

	public GameObject horn7;

	public GameObject horn8;

	public GameObject horn9;

	public GameObject horn10;

	public GameObject horn11;

	public GameObject horn12;

	public GameObject horn13;

	public GameObject horn14;

	public GameObject horn15;

	public GameObject horn16;

	public GameObject jawBite;

	/// <summary>
	/// damageTaker1 to damageTaker22 are destroyed on death and used nowhere else in this class.
	/// </summary>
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
}
