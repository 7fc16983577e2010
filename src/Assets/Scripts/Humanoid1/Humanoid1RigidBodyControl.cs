/*
 * Exposes seven rigidbodies, the lower spine and three per leg, to the base class.
 * initRigidBodiesMap registers them, and computeTotalMass sums their masses while keeping the
 * prior sum. Both totals stay 0 until computeTotalMass first runs.
 */
using UnityEngine;

public class Humanoid1RigidBodyControl : IAnimalRigidBodyControl
{
	public Rigidbody lowerSpineRigidBody;
	public Rigidbody tibiaLRigidBody, fibulaLRigidBody, footLRigidBody;
	public Rigidbody tibiaRRigidBody, fibulaRRigidBody, footRRigidBody;

	private float previousMass;
	private float totalMass;

	public override float getPreviousTotalMass()
	{
		return previousMass;
	}

	public override float getTotalMass()
	{
		return totalMass;
	}

	public override void computeTotalMass()
	{
		// The old total is saved before the reset. With sums of 10 then 12 over two calls,
		// previous becomes 10 and total becomes 12.
		previousMass = totalMass;
		totalMass = 0f;

		totalMass += lowerSpineRigidBody.mass;
		totalMass += tibiaLRigidBody.mass;
		totalMass += fibulaLRigidBody.mass;
		totalMass += footLRigidBody.mass;
		totalMass += tibiaRRigidBody.mass;
		totalMass += fibulaRRigidBody.mass;
		totalMass += footRRigidBody.mass;
	}

	public override void initRigidBodiesMap()
	{
		rigidBodies = new RigidBodyMap();
		rigidBodies.add(lowerSpineRigidBody);
		rigidBodies.add(tibiaLRigidBody);
		rigidBodies.add(fibulaLRigidBody);
		rigidBodies.add(footLRigidBody);
		rigidBodies.add(tibiaRRigidBody);
		rigidBodies.add(fibulaRRigidBody);
		rigidBodies.add(footRRigidBody);
	}
}
