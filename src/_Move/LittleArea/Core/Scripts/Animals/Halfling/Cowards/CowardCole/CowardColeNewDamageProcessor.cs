/*
 * Handles death for the newer variant by lowering the alive count and turning the carried umbrella
 * into a separate physics object with its weapon enabled. It then removes the damage takers and
 * joint angle copier, and lets the body go limp. Lighter masses and animator removal follow after
 * one second, and the blood pool after three, through coroutines started at the end. Starting
 * health is 60.
 */
using System;
using System.Collections;
using UnityEngine;

public class CowardColeNewDamageProcessor : IDamageTakerProcessor
{
	public PrimatesRigidBodyControl rigidBodyControl;

	public GameObject umbrella;

	public Animator legsAnimator;

	public Animator armsAnimator;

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

	public JointAngleCopyHumans jointAngleCopy;

	public CowardColeNewJointStrengthControl jointStrengthControl;

	public override void startExtraProcessing()
	{
	}

	public override void processDamageExtraExtra(float damage)
	{
	}

	public override float getDefaultInitHealth()
	{
		return 60f;
	}

	public override void processDeathExtra()
	{
		this.animalScript.decreaseAliveCount();
		// The umbrella is moved under the animal's root object, given its own Rigidbody (mass 0.5,
		// angular drag 0.5) and has its IWeapon component enabled. It must carry an IWeapon, or
		// the cast gives null and the assignment throws before any teardown below runs.
		this.umbrella.transform.parent = this.getAnimalScript().gameObject.transform;
		Rigidbody rigidbody = this.umbrella.AddComponent<Rigidbody>();
		rigidbody.mass = 0.5f;
		rigidbody.angularDrag = 0.5f;
		((IWeapon)this.umbrella.GetComponent(typeof(IWeapon))).enabled = true;
		UnityEngine.Object.Destroy(this.jointAngleCopy);
		UnityEngine.Object.Destroy(this.damageTaker1);
		UnityEngine.Object.Destroy(this.damageTaker2);
		UnityEngine.Object.Destroy(this.damageTaker3);
		UnityEngine.Object.Destroy(this.damageTaker4);
		UnityEngine.Object.Destroy(this.damageTaker5);
		UnityEngine.Object.Destroy(this.damageTaker6);
		UnityEngine.Object.Destroy(this.damageTaker7);
		UnityEngine.Object.Destroy(this.damageTaker8);
		UnityEngine.Object.Destroy(this.damageTaker9);
		UnityEngine.Object.Destroy(this.damageTaker10);
		UnityEngine.Object.Destroy(this.damageTaker11);
		// Legs, arms and head fade to their idle states with a 0.2 normalized transition from
		// normalized time 0. This happens a second before destroyAnimators removes the animators.
		this.legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0f);
		this.armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0f);
		this.headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);
		this.jointStrengthControl.breakAllLimbs();
		base.StartCoroutine(this.changeMass(1f));
		base.StartCoroutine(this.destroyAnimators(1f));
		base.StartCoroutine(this.showBloodPool(3f));
	}

	/// <summary>
	/// Spine, head, feet and lower arms get 0.3, while the remaining limb segments get 0.1. Angular
	/// drag on both spine bodies rises to 50, and computeTotalMass runs after every write.
	/// </summary>
	private IEnumerator changeMass(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.rigidBodyControl.lowerSpineRigidBody.angularDrag = 50f;
		this.rigidBodyControl.upperSpineRigidBody.angularDrag = 50f;
		this.rigidBodyControl.lowerSpineRigidBody.mass = 0.3f;
		this.rigidBodyControl.upperSpineRigidBody.mass = 0.3f;
		this.rigidBodyControl.headRigidBody.mass = 0.3f;
		this.rigidBodyControl.tibiaRRigidBody.mass = 0.1f;
		this.rigidBodyControl.fibulaRRigidBody.mass = 0.1f;
		this.rigidBodyControl.footRRigidBody.mass = 0.3f;
		this.rigidBodyControl.tibiaLRigidBody.mass = 0.1f;
		this.rigidBodyControl.fibulaLRigidBody.mass = 0.1f;
		this.rigidBodyControl.footLRigidBody.mass = 0.3f;
		this.rigidBodyControl.upperArmRRigidBody.mass = 0.1f;
		this.rigidBodyControl.lowerArmRRigidBody.mass = 0.3f;
		this.rigidBodyControl.upperArmLRigidBody.mass = 0.1f;
		this.rigidBodyControl.lowerArmLRigidBody.mass = 0.3f;
		this.rigidBodyControl.computeTotalMass();
		yield break;
	}

	private IEnumerator destroyAnimators(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		UnityEngine.Object.Destroy(this.legsAnimator);
		UnityEngine.Object.Destroy(this.armsAnimator);
		UnityEngine.Object.Destroy(this.headAnimator);
		yield break;
	}
}
