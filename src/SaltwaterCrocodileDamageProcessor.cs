/*
 * Handles the crocodile's death. First, it lowers the shared alive count and destroys the blood
 * splash, jaw bite, joint-angle copier and all 22 damage-taker objects. It then crossfades the
 * four animators to idle and breaks every limb joint. Next, it starts three timed coroutines:
 * after 1 s the masses are lightened and the animators removed, and after 3 s the blood pool is
 * shown.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SaltwaterCrocodileDamageProcessor : IDamageTakerProcessor {

	public CerapodsRigidBodyControl rigidBodyControl;

	public CerapodsJointAngleCopy jointAngleCopy;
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

	public GameObject bloodSplash;

	public GameObject jawBite;

	public SaltwaterCrocodileJointStrengthControl jointStrengthControl;

	public override void startExtraProcessing () {
	}
	public override void processDamageExtraExtra(float damage) {
	}

	public override float getDefaultInitHealth() {
		// Starting health for the crocodile.
		return 700f;
	}

	public override void processDeathExtra() {
		// The alive count drops first, so the shared sound periods shrink even though the rest of
		// the teardown is still pending.
		animalScript.decreaseAliveCount();

		GameObject.Destroy(bloodSplash);

		GameObject.Destroy(jawBite);

		// Destroy on a component removes only that component, leaving its GameObject in place.
		GameObject.Destroy(jointAngleCopy);

		GameObject.Destroy(damageTaker1);
		GameObject.Destroy(damageTaker2);
		GameObject.Destroy(damageTaker3);
		GameObject.Destroy(damageTaker4);
		GameObject.Destroy(damageTaker5);
		GameObject.Destroy(damageTaker6);
		GameObject.Destroy(damageTaker7);
		GameObject.Destroy(damageTaker8);
		GameObject.Destroy(damageTaker9);
		GameObject.Destroy(damageTaker10);
		GameObject.Destroy(damageTaker11);
		GameObject.Destroy(damageTaker12);
		GameObject.Destroy(damageTaker13);
		GameObject.Destroy(damageTaker14);
		GameObject.Destroy(damageTaker15);
		GameObject.Destroy(damageTaker16);
		GameObject.Destroy(damageTaker17);
		GameObject.Destroy(damageTaker18);
		GameObject.Destroy(damageTaker19);
		GameObject.Destroy(damageTaker20);
		GameObject.Destroy(damageTaker21);
		GameObject.Destroy(damageTaker22);

		// The 0.2 s crossfades finish well before destroyAnimators removes the animators at 1 s,
		// so the body is left in the idle pose.
		backLegsAnimator.CrossFade("BackIdle", 0.2f, 0, 0f);
		frontLegsAnimator.CrossFade("FrontIdle", 0.2f, 0, 0f);
		tailAnimator.CrossFade("TailIdle", 0.2f, 0, 0f);
		headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
		jointStrengthControl.breakAllLimbs();

		StartCoroutine(changeMass(1f));
		StartCoroutine(destroyAnimators(1f));
		StartCoroutine(showBloodPool(3f));
	}

	/// <summary>
	/// After a 1 s delay, the spine gets 2, the feet, head and last tail segment get 1, and the
	/// remaining bones get 0.3. computeTotalMass runs last so any stored total reflects the new
	/// values.
	/// </summary>
	private IEnumerator changeMass(float waitTime) {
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

	private IEnumerator destroyAnimators(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		GameObject.Destroy(backLegsAnimator);
		GameObject.Destroy(frontLegsAnimator);
		GameObject.Destroy(tailAnimator);
		GameObject.Destroy(headAnimator);
	}
}
