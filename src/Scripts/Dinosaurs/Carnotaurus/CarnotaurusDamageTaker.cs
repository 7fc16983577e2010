/*
 * Tears down a Carnotaurus's active parts when it dies and leaves a limp body. processDeathExtra
 * lowers the alive count, calls bloodSplash.destroyBlood and destroys the joint-angle copier, the
 * bite object and the 33 damage-taker objects. It then blends the three animators toward idle and
 * drops every joint drive to its dead preset through jointStrengthControl. Three timed coroutines
 * follow: after one second changeMass rewrites the body masses and destroyAnimators removes the
 * animators, and after three seconds showBloodPool starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarnotaurusDamageTaker : IDamageTakerProcessor
{
	public TheropodsRigidBodyControl rigidBodyControl;
	public CarnotaurusJointStrengthControl jointStrengthControl;
	public Animator legsAnimator;
	public Animator tailAnimator;
	public Animator headAnimator;
	public TheropodJointAngleCopy jointAngleCopy;
	public BloodSplash bloodSplash;
	public GameObject jawBite;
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

	public override void startExtraProcessing ()
	{
	}

	public override void processDamageExtraExtra (float damage)
	{
		
	}

	/// <summary>
	/// Returns a fixed 1250 for every instance; nothing in this class scales it.
	/// </summary>
	public override float getDefaultInitHealth ()
	{
		return 1250f;
	}

	public override void processDeathExtra ()
	{
		animalScript.decreaseAliveCount ();
		bloodSplash.destroyBlood ();
		// Object.Destroy is deferred to the end of the current frame, so the objects destroyed
		// here can still be read by the calls later in this method.
		GameObject.Destroy (jointAngleCopy);
		GameObject.Destroy (jawBite);
		GameObject.Destroy (damageTaker1);
		GameObject.Destroy (damageTaker2);
		GameObject.Destroy (damageTaker3);
		GameObject.Destroy (damageTaker4);
		GameObject.Destroy (damageTaker5);
		GameObject.Destroy (damageTaker6);
		GameObject.Destroy (damageTaker7);
		GameObject.Destroy (damageTaker8);
		GameObject.Destroy (damageTaker9);
		GameObject.Destroy (damageTaker10);
		GameObject.Destroy (damageTaker11);
		GameObject.Destroy (damageTaker12);
		GameObject.Destroy (damageTaker13);
		GameObject.Destroy (damageTaker14);
		GameObject.Destroy (damageTaker15);
		GameObject.Destroy (damageTaker16);
		GameObject.Destroy (damageTaker17);
		GameObject.Destroy (damageTaker18);
		GameObject.Destroy (damageTaker19);
		GameObject.Destroy (damageTaker20);
		GameObject.Destroy (damageTaker21);
		GameObject.Destroy (damageTaker22);
		GameObject.Destroy (damageTaker23);
		GameObject.Destroy (damageTaker24);
		GameObject.Destroy (damageTaker25);
		GameObject.Destroy (damageTaker26);
		GameObject.Destroy (damageTaker27);
		GameObject.Destroy (damageTaker28);
		GameObject.Destroy (damageTaker29);
		GameObject.Destroy (damageTaker30);
		GameObject.Destroy (damageTaker31);
		GameObject.Destroy (damageTaker32);
		GameObject.Destroy (damageTaker33);
		// Each 0.2-second blend has time to complete before destroyAnimators removes these
		// animators one second later.
		legsAnimator.CrossFade ("LegsIdle", 0.2f);
		tailAnimator.CrossFade ("TailIdle", 0.2f);
		headAnimator.CrossFade ("HeadIdle", 0.2f);
		// Puts every listed joint on the dead drive (spring 20, damper 10) and clears the
		// control's alive flag, so any later restore call on it does nothing.
		jointStrengthControl.breakAllLimbs ();
		// WaitForSeconds counts scaled game time: masses and animators change at 1 s and the third
		// coroutine starts at 3 s, all measured from this call.
		StartCoroutine (changeMass (1));
		StartCoroutine (destroyAnimators (1));
		StartCoroutine (showBloodPool (3));
	}

	/// <summary>
	/// After the delay, sets angular drag on both spine bodies to 50 and rewrites every listed part
	/// mass to 0.5 or 1. computeTotalMass is called last so that it sees all the new values.
	/// </summary>
	private IEnumerator changeMass(float waitTime){
		yield return new WaitForSeconds (waitTime);
		rigidBodyControl.backSpineRigidBody.angularDrag = 50;
		rigidBodyControl.frontSpineRigidBody.angularDrag = 50;
		rigidBodyControl.tibiaL.mass = 0.5f;
		rigidBodyControl.fibulaL.mass = 0.5f;
		rigidBodyControl.footL.mass = 0.5f;
		rigidBodyControl.footL2.mass = 1f;
		rigidBodyControl.tibiaR.mass = 0.5f;
		rigidBodyControl.fibulaR.mass = 0.5f;
		rigidBodyControl.footR.mass = 0.5f;
		rigidBodyControl.footR2.mass = 1f;
		rigidBodyControl.neck.mass = 0.5f;
		rigidBodyControl.neck2.mass = 0.5f;
		rigidBodyControl.head.mass = 1;
		rigidBodyControl.jaw.mass = 1;

		rigidBodyControl.backSpineRigidBody.mass = 1;
		rigidBodyControl.frontSpineRigidBody.mass = 1;

		rigidBodyControl.tail1.mass = 0.5f;
		rigidBodyControl.tail2.mass = 0.5f;
		rigidBodyControl.tail3.mass = 0.5f;
		rigidBodyControl.tail4.mass = 0.5f;
		rigidBodyControl.tail5.mass = 1;
		rigidBodyControl.computeTotalMass ();
	}

	private IEnumerator destroyAnimators(float waitTime){
		yield return new WaitForSeconds (waitTime);
		GameObject.Destroy (legsAnimator);
		GameObject.Destroy (tailAnimator);
		GameObject.Destroy (headAnimator);
	}
}
