/*
 * Handles a Pteranodon's death so that the body becomes a limp ragdoll, on the same pattern as the
 * other animals: lower the shared alive count, strip the hit and bite objects, send the animators
 * to idle, break the limbs, then reset masses and remove the animators after one second and show
 * the blood pool after three. Starting health is 300.
 */
using System.Collections;
using UnityEngine;

public class PteranodonDamageTakerProcessor : IDamageTakerProcessor
{
	public PteranodonRigidBodyControl rigidBodyControl;

	public PteranodonJointAngleCopy jointAngleCopy;

	public PteranodonJointStrengthControl jointStrengthControl;

	public Animator legsAnimator;

	public Animator wingsAnimator;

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

	public GameObject jawBite;

	public Collider topJawCollider;

	public Collider bottomJawCollider;

	public override void startExtraProcessing()
	{
	}

	public override void processDamageExtraExtra(float damage)
	{
	}

	public override float getDefaultInitHealth()
	{
		return 300f;
	}

	public override void processDeathExtra()
	{
		base.animalScript.decreaseAliveCount();
		// Pteranodon turns the jaw colliders off while airborne, so a Pteranodon that dies in the
		// air would otherwise keep them disabled.
		topJawCollider.enabled = true;
		bottomJawCollider.enabled = true;
		Object.Destroy(jawBite);
		Object.Destroy(jointAngleCopy);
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
		// The extra arguments (layer 0, normalized time 0) start each idle state from its
		// beginning instead of carrying over the current state's progress.
		legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0f);
		wingsAnimator.CrossFade("WingsIdle", 0.2f, 0, 0f);
		headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
		jointStrengthControl.breakAllLimbs();
		StartCoroutine(changeMass(1f));
		StartCoroutine(destroyAnimators(1f));
		StartCoroutine(showBloodPool(3f));
	}

	/// <summary>
	/// After the delay, every body part gets a fixed light mass (0.1 to 0.5), and computeTotalMass
	/// recalculates the total from these values.
	/// </summary>
	private IEnumerator changeMass(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		rigidBodyControl.tibiaL.mass = 0.1f;
		rigidBodyControl.fibulaL.mass = 0.1f;
		rigidBodyControl.footL1.mass = 0.3f;
		rigidBodyControl.tibiaR.mass = 0.1f;
		rigidBodyControl.fibulaR.mass = 0.1f;
		rigidBodyControl.footR1.mass = 0.3f;
		rigidBodyControl.backSpine.mass = 0.5f;
		rigidBodyControl.frontSpine.mass = 0.5f;
		rigidBodyControl.leftArm1.mass = 0.1f;
		rigidBodyControl.leftArm2.mass = 0.1f;
		rigidBodyControl.leftArm3.mass = 0.3f;
		rigidBodyControl.rightArm1.mass = 0.1f;
		rigidBodyControl.rightArm2.mass = 0.1f;
		rigidBodyControl.rightArm3.mass = 0.3f;
		rigidBodyControl.neck1.mass = 0.1f;
		rigidBodyControl.neck2.mass = 0.1f;
		rigidBodyControl.head.mass = 0.5f;
		rigidBodyControl.computeTotalMass();
	}

	private IEnumerator destroyAnimators(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Object.Destroy(legsAnimator);
		Object.Destroy(wingsAnimator);
		Object.Destroy(headAnimator);
	}
}
