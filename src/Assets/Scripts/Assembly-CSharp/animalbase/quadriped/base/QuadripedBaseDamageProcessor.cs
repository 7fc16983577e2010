/*
 * Handles the death of a four-legged animal: it removes the joint-angle follower and the listed
 * damage-taker objects, then either detaches the lower-leg joints or softens all of them, and
 * starts coroutines that later reset body masses, remove the leg animators and show a blood pool.
 * startExtraProcessing builds the shared soft drive that setJointStrength applies, so it must run
 * before processDeathExtra. Incoming damage gets no extra handling here, and starting health comes
 * from an assigned field.
 */
using UnityEngine;
using System.Collections;

public class QuadripedBaseDamageProcessor : IDamageTakerProcessor {
	public float defaultInitHealth;
	public QuadripedBaseRigidBodyControl rigidBodyControl;
	public QuadripedBaseJointAngleCopy jointAngleCopy;
	public Animator backLegsAnimator;
	public Animator frontLegsAnimator;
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

	public bool detachBonesOnDeath;

	/// <summary>
	/// Soft drive given to the remaining joints after death; JointDrive is a struct, so each joint
	/// gets its own copy of these values.
	/// </summary>
	private JointDrive deadJoint;

	public override void startExtraProcessing(){
		// The very high force cap means the low spring (2) and damper (1) alone decide stiffness,
		// which leaves the limbs nearly slack.
		deadJoint = new JointDrive();
		deadJoint.maximumForce = 10000000;
		deadJoint.positionSpring = 2f;
		deadJoint.positionDamper = 1f;
	}

	public override void processDamageExtraExtra(float damage){
	}

	public override float getDefaultInitHealth(){
		return defaultInitHealth;
	}

	public override void processDeathExtra(){
		//remove damageTakers
		Destroy(jointAngleCopy);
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

		if (detachBonesOnDeath){
			backLegsAnimator.Play("LegsIdle");
			frontLegsAnimator.Play("LegsIdle");
			// Removing the twelve leg ConfigurableJoint components frees those segments from their
			// joints.
			Destroy(jointAngleCopy.backTibiaL);
			Destroy(jointAngleCopy.backFibulaL);
			Destroy(jointAngleCopy.backFootL);
			Destroy(jointAngleCopy.backTibiaR);
			Destroy(jointAngleCopy.backFibulaR);
			Destroy(jointAngleCopy.backFootR);
			Destroy(jointAngleCopy.frontTibiaL);
			Destroy(jointAngleCopy.frontFibulaL);
			Destroy(jointAngleCopy.frontFootL);
			Destroy(jointAngleCopy.frontTibiaR);
			Destroy(jointAngleCopy.frontFibulaR);
			Destroy(jointAngleCopy.frontFootR);
			// In this branch the front spine is the only joint that is softened instead of
			// removed.
			setJointStrength(jointAngleCopy.frontSpine);
		}
		else{
			// In this branch all thirteen joints stay attached but get the soft drive.
			setJointStrength(jointAngleCopy.backTibiaL);
			setJointStrength(jointAngleCopy.backFibulaL);
			setJointStrength(jointAngleCopy.backFootL);
			setJointStrength(jointAngleCopy.backTibiaR);
			setJointStrength(jointAngleCopy.backFibulaR);
			setJointStrength(jointAngleCopy.backFootR);
			setJointStrength(jointAngleCopy.frontTibiaL);
			setJointStrength(jointAngleCopy.frontFibulaL);
			setJointStrength(jointAngleCopy.frontFootL);
			setJointStrength(jointAngleCopy.frontTibiaR);
			setJointStrength(jointAngleCopy.frontFibulaR);
			setJointStrength(jointAngleCopy.frontFootR);
			setJointStrength(jointAngleCopy.frontSpine);
		}

		// The delays are 1 s for the mass reset and animator removal, and 3 s for the blood pool;
		// each coroutine runs on this component.
		StartCoroutine(changeMass(1f));
		StartCoroutine(destroyAnimators(1f));
		StartCoroutine(showBloodPool(3f));
	}

	/// <summary>
	/// Sets fixed masses rather than scaling them. Spines get 2, tibias and fibulas 0.3, feet 0.6,
	/// so the bodies total 2×2 + 8×0.3 + 4×0.6 = 8.8.
	/// </summary>
	private IEnumerator changeMass(float waitTime){
		yield return new WaitForSeconds(waitTime);

		rigidBodyControl.backSpine.mass = 2f;
		rigidBodyControl.frontSpine.mass = 2f;
		rigidBodyControl.backTibiaL.mass = 0.3f;
		rigidBodyControl.backFibulaL.mass = 0.3f;
		rigidBodyControl.backFootL.mass = 0.6f;
		rigidBodyControl.backTibiaR.mass = 0.3f;
		rigidBodyControl.backFibulaR.mass = 0.3f;
		rigidBodyControl.backFootR.mass = 0.6f;
		rigidBodyControl.frontTibiaL.mass = 0.3f;
		rigidBodyControl.frontFibulaL.mass = 0.3f;
		rigidBodyControl.frontFootL.mass = 0.6f;
		rigidBodyControl.frontTibiaR.mass = 0.3f;
		rigidBodyControl.frontFibulaR.mass = 0.3f;
		rigidBodyControl.frontFootR.mass = 0.6f;
	}

	private IEnumerator destroyAnimators(float waitTime){
		yield return new WaitForSeconds(waitTime);
		Destroy(backLegsAnimator);
		Destroy(frontLegsAnimator);
	}

	/// <summary>
	/// Overwrites both angular drives with deadJoint; joint must be non-null.
	/// </summary>
	private void setJointStrength(ConfigurableJoint joint){
		joint.angularXDrive = deadJoint;
		joint.angularYZDrive = deadJoint;
	}
}
