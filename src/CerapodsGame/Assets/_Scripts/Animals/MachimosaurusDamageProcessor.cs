/*
 * Handles a Machimosaurus's death so that the body becomes a limp physics ragdoll.
 * processDeathExtra runs once at death: it removes the hit-detection and bite objects, sends every
 * animator to its idle state, calls breakAllLimbs and then starts three delayed coroutines. After
 * one second the body masses are reset and the animators are removed, and after three seconds the
 * base class's showBloodPool runs. The other overrides are empty except getDefaultInitHealth,
 * which gives a starting health of 2250.
 */
using System.Collections;
using UnityEngine;

public class MachimosaurusDamageProcessor : IDamageTakerProcessor
{
	public MachimosaurusJointStrengthControl jointStrengthControl;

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

	public GameObject damageTaker23;

	public GameObject damageTaker24;

	public GameObject bloodSplash;

	public GameObject jawBite;

	public override void startExtraProcessing()
	{
	}

	public override void processDamageExtraExtra(float damage)
	{
	}

	public override float getDefaultInitHealth()
	{
		return 2250f;
	}

	public override void processDeathExtra()
	{
		// The shared alive count is lowered before anything else, so it changes even if a later
		// Destroy or CrossFade call throws.
		base.animalScript.decreaseAliveCount();
		Object.Destroy(bloodSplash);
		Object.Destroy(jawBite);
		// This removes only the CerapodsJointAngleCopy component and not its GameObject.
		Object.Destroy(jointAngleCopy);
		// Each of the 24 damage-taker GameObjects is destroyed, so the corpse stops receiving hits
		// through them. Unity defers each Destroy to the end of the frame.
		Object.Destroy(damageTaker1);
		Object.Destroy(damageTaker2);
		Object.Destroy(damageTaker3);
		Object.Destroy(damageTaker4);
		Object.Destroy(damageTaker5);
		Object.Destroy(damageTaker6);
		Object.Destroy(damageTaker7);
		Object.Destroy(damageTaker8);
		Object.Destroy(damageTaker9);
		Object.Destroy(damageTaker10);
		Object.Destroy(damageTaker11);
		Object.Destroy(damageTaker12);
		Object.Destroy(damageTaker13);
		Object.Destroy(damageTaker14);
		Object.Destroy(damageTaker15);
		Object.Destroy(damageTaker16);
		Object.Destroy(damageTaker17);
		Object.Destroy(damageTaker18);
		Object.Destroy(damageTaker19);
		Object.Destroy(damageTaker20);
		Object.Destroy(damageTaker21);
		Object.Destroy(damageTaker22);
		Object.Destroy(damageTaker23);
		Object.Destroy(damageTaker24);
		// The 0.2 second cross-fades end well before destroyAnimators removes the animators one
		// second later, so the limbs are left in idle poses rather than mid-animation.
		backLegsAnimator.CrossFade("BackIdle", 0.2f);
		frontLegsAnimator.CrossFade("FrontIdle", 0.2f);
		tailAnimator.CrossFade("TailIdle", 0.2f);
		headAnimator.CrossFade("HeadIdle", 0.2f);
		jointStrengthControl.breakAllLimbs();
		// The 1 second delays use Unity's scaled time, so pausing or slowing the game also delays
		// the mass change and the animator removal.
		StartCoroutine(changeMass(1f));
		StartCoroutine(destroyAnimators(1f));
		StartCoroutine(showBloodPool(3f));
	}

	/// <summary>
	/// Waits waitTime seconds, then gives every body segment a fixed mass (0.3 for thin parts, 1
	/// for feet, head and tail tip, 2 for each spine half) and calls computeTotalMass so the stored
	/// total matches the new values.
	/// </summary>
	private IEnumerator changeMass(float waitTime)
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
	/// Removes only the Animator components after the delay and leaves their GameObjects in place.
	/// </summary>
	private IEnumerator destroyAnimators(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Object.Destroy(backLegsAnimator);
		Object.Destroy(frontLegsAnimator);
		Object.Destroy(tailAnimator);
		Object.Destroy(headAnimator);
	}
}
