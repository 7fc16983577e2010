/*
 * Death handling for Humanoid1. On death it removes the joint-angle copier and six damage takers
 * and softens every leg joint to a weak drive. After 1 second it sets fixed masses and removes the
 * legs animator; after 3 seconds it shows the blood pool. deadJoint is built in
 * startExtraProcessing and must exist before processDeathExtra runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Humanoid1DamageProcessor : IDamageTakerProcessor
{
	public Humanoid1RigidBodyControl rigidBodyControl;
	public Humanoid1JointAngleCopy jointAngleCopy;
	public Animator legsAnimator;
	public float defaultInitHealth;
	public GameObject damageTaker1, damageTaker2, damageTaker3, damageTaker4, damageTaker5, damageTaker6;

	/// <summary>
	/// Spring 20 and damper 2, far below the living drives, so the legs go limp.
	/// </summary>
	private JointDrive deadJoint;

	public override void startExtraProcessing()
	{
		deadJoint = new JointDrive();
		deadJoint.maximumForce = 10000000f;
		deadJoint.positionSpring = 20f;
		deadJoint.positionDamper = 2f;
	}

	public override void processDamageExtraExtra(float damage)
	{}

	public override float getDefaultInitHealth()
	{
		return defaultInitHealth;
	}

	public override void processDeathExtra()
	{
		// Destroy is deferred to the end of the frame, so the joint fields read from
		// jointAngleCopy below still work in this call. Once it is gone, FixedUpdate stops writing
		// leg target rotations.
		Destroy(jointAngleCopy);

		Destroy(damageTaker1);
		Destroy(damageTaker2);
		Destroy(damageTaker3);
		Destroy(damageTaker4);
		Destroy(damageTaker5);
		Destroy(damageTaker6);

		setJointStrength(jointAngleCopy.tibiaL);
		setJointStrength(jointAngleCopy.fibulaL);
		setJointStrength(jointAngleCopy.footL);
		setJointStrength(jointAngleCopy.tibiaR);
		setJointStrength(jointAngleCopy.fibulaR);
		setJointStrength(jointAngleCopy.footR);

		StartCoroutine(changeMass(1f));

		StartCoroutine(destroyAnimators(1f));
		StartCoroutine(showBloodPool(3f));
	}

	IEnumerator changeMass(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		// These masses are absolute, not multiplied by scale3D. They overwrite the scaling done at
		// start.
		rigidBodyControl.lowerSpineRigidBody.mass = 2f;
		rigidBodyControl.tibiaLRigidBody.mass = 0.3f;
		rigidBodyControl.fibulaLRigidBody.mass = 0.3f;
		rigidBodyControl.footLRigidBody.mass = 1f;
		rigidBodyControl.tibiaRRigidBody.mass = 0.3f;
		rigidBodyControl.fibulaRRigidBody.mass = 0.3f;
		rigidBodyControl.footRRigidBody.mass = 1f;
	}

	IEnumerator destroyAnimators(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		Destroy(legsAnimator);
	}

	void setJointStrength(ConfigurableJoint joint)
	{
		joint.angularXDrive = deadJoint;
		joint.angularYZDrive = deadJoint;
	}
}
