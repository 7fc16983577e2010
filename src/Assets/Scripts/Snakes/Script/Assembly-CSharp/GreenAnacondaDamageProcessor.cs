/*
 * Handles an anaconda's death: it lowers the shared alive count, destroys the bite object, the
 * joint-angle copier and all 25 damage-taker objects, and breaks every limb at once. After that it
 * runs three timed coroutines that lighten every body at 1 s, remove the animators at 1 s and show
 * a blood pool at 3 s. The head dies at 500 health.
 */
using System.Collections;

using UnityEngine;

public class GreenAnacondaDamageProcessor : IDamageTakerProcessor
{
	/// <summary>
	/// Supplies the head, jaw and 24 bone rigidbodies that changeMass lightens.
	/// </summary>
	public SnakesRigidBodyControl rigidBodyControl;

	public Animator bodyAnimator;

	public Animator headAnimator;

	public Animator jawAnimator;

	public GameObject jawBite;

	/// <summary>
	/// The 25 damage-taker objects are listed one by one and destroyed on death.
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

	public GameObject damageTaker23;

	public GameObject damageTaker24;

	public GameObject damageTaker25;

	public JointAngleCopySnakes jointAngleCopy;

	public GreenAnacondaJointStrengthControl jointStrengthControl;

	public override void startExtraProcessing()
	{
	}

	public override void processDamageExtraExtra(float damage)
	{
	}

	public override float getDefaultInitHealth()
	{
		return 500f;
	}

	/// <summary>
	/// Destroying jointAngleCopy first stops its FixedUpdate from driving joint targets from the
	/// animated pose, so the broken limbs can go limp.
	/// </summary>
	public override void processDeathExtra()
	{
		animalScript.decreaseAliveCount();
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
		Object.Destroy(damageTaker21);
		Object.Destroy(damageTaker22);
		Object.Destroy(damageTaker23);
		Object.Destroy(damageTaker24);
		Object.Destroy(damageTaker25);
		jointStrengthControl.breakAllLimbs();
		// The three coroutines start in the same frame and run side by side, so the mass change
		// and animator removal both land at 1 s and the blood pool at 3 s.
		StartCoroutine(changeMass(1f));
		StartCoroutine(destroyAnimators(1f));
		StartCoroutine(showBloodPool(3f));
	}

	/// <summary>
	/// Sets the head, jaw and all 24 bones to 0.1, then calls computeTotalMass so the stored total
	/// matches the new per-body masses.
	/// </summary>
	private IEnumerator changeMass(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		rigidBodyControl.head.mass = 0.1f;
		rigidBodyControl.jaw.mass = 0.1f;
		rigidBodyControl.bone1.mass = 0.1f;
		rigidBodyControl.bone2.mass = 0.1f;
		rigidBodyControl.bone3.mass = 0.1f;
		rigidBodyControl.bone4.mass = 0.1f;
		rigidBodyControl.bone5.mass = 0.1f;
		rigidBodyControl.bone6.mass = 0.1f;
		rigidBodyControl.bone7.mass = 0.1f;
		rigidBodyControl.bone8.mass = 0.1f;
		rigidBodyControl.bone9.mass = 0.1f;
		rigidBodyControl.bone10.mass = 0.1f;
		rigidBodyControl.bone11.mass = 0.1f;
		rigidBodyControl.bone12.mass = 0.1f;
		rigidBodyControl.bone13.mass = 0.1f;
		rigidBodyControl.bone14.mass = 0.1f;
		rigidBodyControl.bone15.mass = 0.1f;
		rigidBodyControl.bone16.mass = 0.1f;
		rigidBodyControl.bone17.mass = 0.1f;
		rigidBodyControl.bone18.mass = 0.1f;
		rigidBodyControl.bone19.mass = 0.1f;
		rigidBodyControl.bone20.mass = 0.1f;
		rigidBodyControl.bone21.mass = 0.1f;
		rigidBodyControl.bone22.mass = 0.1f;
		rigidBodyControl.bone23.mass = 0.1f;
		rigidBodyControl.bone24.mass = 0.1f;
		rigidBodyControl.computeTotalMass();
	}

	/// <summary>
	/// Destroys only the Animator components, not their GameObjects.
	/// </summary>
	private IEnumerator destroyAnimators(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Object.Destroy(bodyAnimator);
		Object.Destroy(headAnimator);
		Object.Destroy(jawAnimator);
	}
}
