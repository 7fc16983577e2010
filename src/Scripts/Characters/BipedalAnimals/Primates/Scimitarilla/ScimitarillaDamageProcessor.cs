/*
 * Handles the Scimitarilla's death on top of the base damage-taking processor, with an initial
 * health of 800. On death it lowers the alive count, detaches the helmet and scimitar, and loosens
 * the hook spring under gravity. It then removes joint copying and the thirteen damage-taking
 * objects, fades the animators to idle and drops all joint strength. Coroutines lighten the body
 * parts and destroy the animators one second later, and a third starts after three seconds.
 */
using UnityEngine;
using System.Collections;

public class ScimitarillaDamageProcessor : IDamageTakerProcessor {
	
	public ScimitarillaJointStrengthControl jointStrengthControl;
	public PrimatesRigidBodyControl primatesRigidBodyControl;
	
	public JointAngleCopyPrimates jointAngleCopy;
	public ScimitarillaHelmet helmet;
	public Scimitar scimitar;
	
	public Animator legsAnimator;
	public Animator armsAnimator;
	public Animator headAnimator;
	
	public SpringJoint hookSpring;
	public Rigidbody hookRigidBody;
	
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
	
	public override void startExtraProcessing() {}
	
	public override void processDamageExtraExtra(float damage) {}
	
	public override float getDefaultInitHealth() {
		return 800;
	}
	
	public override void processDeathExtra() {
		animalScript.decreaseAliveCount();
		
		helmet.detach();
		scimitar.detach();
		
		hookSpring.spring = 1000.0f;
		hookSpring.damper = 50.0f;
		hookRigidBody.useGravity = true;
		
		Destroy (jointAngleCopy);
		Destroy (damageTaker1);
		Destroy (damageTaker2);
		Destroy (damageTaker3);
		Destroy (damageTaker4);
		
		Destroy (damageTaker5);
		Destroy (damageTaker6);
		Destroy (damageTaker7);
		Destroy (damageTaker8);
		
		Destroy (damageTaker9);
		Destroy (damageTaker10);
		Destroy (damageTaker11);
		Destroy (damageTaker12);
		Destroy (damageTaker13);
		
		// Layer 0 with time offset 0: each animator starts its idle state from the beginning over
		// a 0.2 normalized transition.
		legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0);
		armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0);
		headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0);
		
		// Make sure to have complete loose of joint strength
		jointStrengthControl.breakAllLimbs ();
		
		// Dead bodies weigh less. No need of animation control
		StartCoroutine (changeMass (1.0f));
		StartCoroutine (destroyAnimators (1.0f)); // some delay so that the falling can be noticed
		StartCoroutine (showBloodPool(3.0f)); // some more delay for the whole animal to fall 
	}
	
	/// <summary>
	/// After the delay, sets fixed low masses and then recomputes the total, so the previous total
	/// holds the living mass and the total holds the reduced one.
	/// </summary>
	private IEnumerator changeMass(float waitTime) {
		
		yield return new WaitForSeconds(waitTime);
		
		primatesRigidBodyControl.lowerSpineRigidBody.mass = 1;
		primatesRigidBodyControl.upperSpineRigidBody.mass = 1;
		primatesRigidBodyControl.headRigidBody.mass = 0.5f;
		
		primatesRigidBodyControl.tibiaRRigidBody.mass = 0.2f;
		primatesRigidBodyControl.fibulaRRigidBody.mass = 0.2f;
		primatesRigidBodyControl.footRRigidBody.mass = 0.5f;
		
		primatesRigidBodyControl.tibiaLRigidBody.mass = 0.2f;
		primatesRigidBodyControl.fibulaLRigidBody.mass = 0.2f;
		primatesRigidBodyControl.footLRigidBody.mass = 0.5f;
		
		primatesRigidBodyControl.upperArmRRigidBody.mass = 0.2f;
		primatesRigidBodyControl.lowerArmRRigidBody.mass = 0.5f;
		
		primatesRigidBodyControl.upperArmLRigidBody.mass = 0.2f;
		primatesRigidBodyControl.lowerArmLRigidBody.mass = 0.5f;
		
		primatesRigidBodyControl.computeTotalMass();
	}
	
	/// <summary>
	/// After the delay, destroys the three Animator components, which ends animation on the legs,
	/// arms and head.
	/// </summary>
	private IEnumerator destroyAnimators(float waitTime) {
		
		yield return new WaitForSeconds(waitTime);
		
		Destroy (legsAnimator);
		Destroy (armsAnimator);
		Destroy (headAnimator);
	}
}
