/*
 * Turns a hinged part on the host with a motor. Start scales the rotator's mass and motor force by
 * the cube of the x scale and connects the hinge to the parent body. activateExtra removes the
 * limits and enables the motor. deactivate zeroes the motor, divides the mass by 20 and destroys
 * the component.
 */
using UnityEngine;

public class Rotator : IAttachedWeapon
{
	public Rigidbody rotatorRigidbody;

	public HingeJoint joint;

	public GameObject delRef;

	private float scale;

	private void Start()
	{
		// At scale 2, mass and motor force both grow 8 times, keeping them in proportion.
		scale = ((Component)this).transform.lossyScale.x * ((Component)this).transform.lossyScale.x * ((Component)this).transform.lossyScale.x;
		rotatorRigidbody.mass *= scale;
		((Joint)joint).connectedBody = parentRigidBody;
		// JointMotor is a struct and joint.motor returns a copy, so a new motor has to be built
		// and assigned back.
		JointMotor motor = default(JointMotor);
		motor.targetVelocity = joint.motor.targetVelocity;
		motor.force = joint.motor.force * scale;
		motor.freeSpin = false;
		joint.motor = motor;
	}

	protected override void process()
	{
	}

	protected override void activateExtra()
	{
		Object.Destroy((Object)delRef);
		joint.useLimits = false;
		joint.useMotor = true;
	}

	public override void deactivate(bool detach)
	{
		JointMotor motor = default(JointMotor);
		motor.targetVelocity = 0f;
		motor.force = 0f;
		motor.freeSpin = false;
		joint.motor = motor;
		rotatorRigidbody.mass /= 20f;
		Object.Destroy((Object)this);
	}

	protected override void deactivateExtra()
	{
	}

	public override float getPrice()
	{
		return 0f;
	}

	public override void earlyInit()
	{
		animalScript.rigidBodyControlScript.addRigidBody(rotatorRigidbody);
	}

	protected override void onDestroyImp()
	{
		// Replaces this weapon's entry in the rigid-body control script and resets
		// damageMultiplier to 1.
		animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4193, 1f, 1f, default(Vector3), default(Quaternion), 1));
		damageMultiplier = 1f;
	}
}
