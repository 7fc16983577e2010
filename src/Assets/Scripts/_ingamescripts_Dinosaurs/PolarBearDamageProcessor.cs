using UnityEngine;
using System.Collections;

public class PolarBearDamageProcessor : IDamageTakerProcessor
{
	public QuadripedRigidBodyControl rigidBodyControl;

	public Transform backSpineFallCOG;

	public Transform frontSpineFallCOG;

	public Animator frontLegsAnimator;

	public Animator backLegsAnimator;

	public Animator headAnimator;

	public Animator jawAnimator;

	public GameObject jawBite;

	public BloodSplash bloodSplash;

	public GameObject damageTaker1;

	public GameObject damageTaker2;

	public GameObject damageTaker3;

	public GameObject damageTaker4;

	public GameObject damageTaker5;

	public GameObject damageTaker6;

	public GameObject damageTaker7;

	public GameObject damageTaker8;

	public JointAngleCopy jointAngleCopy;

	public PolarBearJointStrengthControl jointStrengthControl;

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
	/// The order matters: the joints are weakened at once, while the mass change and the animator
	/// removal wait one second.
	/// </summary>
	public override void processDeathExtra()
	{
		animalScript.decreaseAliveCount();
		// The centers of mass are set from the local positions of the fall markers, so the marker
		// placement decides how the body tips over.
		rigidBodyControl.backSpineRigidBody.centerOfMass = backSpineFallCOG.localPosition;
		rigidBodyControl.frontSpineRigidBody.centerOfMass = frontSpineFallCOG.localPosition;
		bloodSplash.destroyBlood();
		Destroy(jointAngleCopy);
		Destroy(jawBite);
		Destroy(damageTaker1);
		Destroy(damageTaker2);
		Destroy(damageTaker3);
		Destroy(damageTaker4);
		Destroy(damageTaker5);
		Destroy(damageTaker6);
		Destroy(damageTaker7);
		Destroy(damageTaker8);
		// Layer 0 and normalized time 0 start each idle clip from its first frame.
		frontLegsAnimator.CrossFade("Idle", 0.2f, 0, 0f);
		backLegsAnimator.CrossFade("Idle", 0.2f, 0, 0f);
		headAnimator.CrossFade("Idle", 0.2f, 0, 0f);
		jawAnimator.CrossFade("JawIdle", 0.2f, 0, 0f);
		// These three calls together match breakAllLimbs: every joint gets the near-limp dead
		// drive and its state is marked broken.
		jointStrengthControl.breakHeadNeckSpine();
		jointStrengthControl.breakFrontLegs();
		jointStrengthControl.breakHindLegs();
		// Each coroutine waits on its own, so the mass change and the animator removal both happen
		// one second after death and the blood pool after three.
		StartCoroutine(changeMass(1f));
		StartCoroutine(disableAnimators(1f));
		StartCoroutine(showBloodPool(3f));
	}

	private IEnumerator changeMass(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Angular drag of 50 damps spinning, and the low masses leave the spines heaviest.
		rigidBodyControl.backSpineRigidBody.angularDrag = 50f;
		rigidBodyControl.frontSpineRigidBody.angularDrag = 50f;
		rigidBodyControl.backSpineRigidBody.mass = 5f;
		rigidBodyControl.frontSpineRigidBody.mass = 3f;
		rigidBodyControl.neckRigidBody.mass = 0.5f;
		rigidBodyControl.headRigidBody.mass = 0.5f;
		rigidBodyControl.tibiaRFrontRigidBody.mass = 0.5f;
		rigidBodyControl.fibulaRFrontRigidBody.mass = 0.5f;
		rigidBodyControl.tibiaLFrontRigidBody.mass = 0.5f;
		rigidBodyControl.fibulaLFrontRigidBody.mass = 0.5f;
		rigidBodyControl.tibiaRBackRigidBody.mass = 0.5f;
		rigidBodyControl.fibulaRBackRigidBody.mass = 0.5f;
		rigidBodyControl.tibiaLBackRigidBody.mass = 0.5f;
		rigidBodyControl.fibulaLBackRigidBody.mass = 0.5f;
		// Recomputed after the individual masses change, so it must stay the last step.
		rigidBodyControl.computeTotalMass();
	}

	private IEnumerator disableAnimators(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// The one-second wait lets the 0.2 s crossfades to idle finish before the animators are
		// removed.
		Destroy(frontLegsAnimator);
		Destroy(backLegsAnimator);
		Destroy(headAnimator);
		Destroy(jawAnimator);
	}
}
