/*
 * Lists the piranha's three bone rigidbodies for the shared rigid body control and keeps their
 * summed mass. Each recomputation saves the prior sum first, so callers can compare the two.
 */
using UnityEngine;

public class PiranhaRigidBodyControl : IAnimalRigidBodyControl
{
	public Rigidbody bone1;

	public Rigidbody bone2;

	public Rigidbody bone3;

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
		previousMass = totalMass;
		totalMass = 0f;
		totalMass += bone1.mass;
		totalMass += bone2.mass;
		totalMass += bone3.mass;
	}

	public override void initRigidBodiesMap()
	{
		rigidBodies = new RigidBodyMap();
		rigidBodies.add(bone1);
		rigidBodies.add(bone2);
		rigidBodies.add(bone3);
	}
}
