using System.Collections;
using UnityEngine;

/// <summary>
/// On death, detaches helmet and flail, removes the damage takers and spine copy, and goes limp.
/// After 1 s it lightens the body and removes the animators, and after 3 s it shows the blood pool.
/// </summary>
public class FlailGorillaDamageProcessor : IDamageTakerProcessor
{
	public FlailGorillaJointStrengthControl jointStrengthControl;
	public PrimatesRigidBodyControl 		primatesRigidBodyControl;
	public JointAngleCopyPrimates 			jointAngleCopy;
	
	public HelmetFlailGorilla	helmet;
	public FlailGorillaFlail 	flail;

	public Animator legsAnimator;
	public Animator armsAnimator;
	public Animator headAnimator;
	
	
	// The damage taker colliders controls how the animal takes damage and how we calculate the
	// damage multiplier.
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

	
	// Do any extra start up processing.
	public override void startExtraProcessing()
	{
		
	}
		
	// Do any extra damage processing.
	public override void processDamageExtraExtra(float damage)
	{
	}
	
	// This function returns the initial health.
	public override float getDefaultInitHealth()
	{
		return 650f;
	}
	
	// Processes everything we need to do on the animal's death.
	public override void processDeathExtra()
	{
		animalScript.decreaseAliveCount();
		
		helmet.detach();

		flail.detach();
		
		// Destory the spine copy joints.
		Destroy(jointAngleCopy);
		

		
		// Destroy all damage taker scripts.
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
		
		
		// Enter idle state.
		legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0f);
		armsAnimator.CrossFade("ArmsIdle", 0.2f, 0, 0f);
		headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);

		
		// Disable movement.
		jointStrengthControl.breakAllLimbs();
		
		// All three waits start together. The animators keep posing the limp body for 1 s before
		// removal. Unity stops these coroutines if this GameObject is deactivated or destroyed
		// first.
		StartCoroutine(changeMass(1f));
		StartCoroutine(destroyAnimators(1f));
		StartCoroutine(showBloodPool(3f));
	}
	
	
    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
		
		// Change mass of animal so ragdoll effect does not appear.
		primatesRigidBodyControl.lowerSpineRigidBody.mass = 1f;
		primatesRigidBodyControl.upperSpineRigidBody.mass = 1f;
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
		
		// Recomputed after the masses change so the stored total matches them.
		primatesRigidBodyControl.computeTotalMass();
    }
	
    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
		
		// Destroy animator so it will not mess up joint motions.
		Destroy(legsAnimator);
		Destroy(armsAnimator);
		Destroy(headAnimator);
    }
}
