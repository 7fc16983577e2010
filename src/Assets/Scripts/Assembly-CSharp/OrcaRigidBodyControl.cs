/*
 * Lists the orca's eleven body rigidbodies for the shared rigid body control, and keeps their
 * summed mass along with the sum from the previous computation.
 */
using UnityEngine;

public class OrcaRigidBodyControl : IAnimalRigidBodyControl
{
	public Rigidbody tailFinRight;

	public Rigidbody tailFinLeft;

	public Rigidbody tail2;

	public Rigidbody tail1;

	public Rigidbody topFin;

	public Rigidbody backSpine;

	public Rigidbody frontSpine;

	public Rigidbody leftFin;

	public Rigidbody rightFin;

	public Rigidbody head;

	public Rigidbody jaw;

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
		// The old total is saved before recomputing so callers can compare the two; on the first
		// call the previous mass is 0. For example, eleven parts of 50 each give a total of 550.
		previousMass = totalMass;
		totalMass = 0f;
		totalMass += tailFinRight.mass;
		totalMass += tailFinLeft.mass;
		totalMass += tail2.mass;
		totalMass += tail1.mass;
		totalMass += topFin.mass;
		totalMass += backSpine.mass;
		totalMass += frontSpine.mass;
		totalMass += leftFin.mass;
		totalMass += rightFin.mass;
		totalMass += head.mass;
		totalMass += jaw.mass;
	}

	public override void initRigidBodiesMap()
	{
		// Each call replaces the map with a new one that holds the eleven parts in a fixed order.
		rigidBodies = new RigidBodyMap();
		rigidBodies.add(tailFinRight);
		rigidBodies.add(tailFinLeft);
		rigidBodies.add(tail2);
		rigidBodies.add(tail1);
		rigidBodies.add(topFin);
		rigidBodies.add(backSpine);
		rigidBodies.add(frontSpine);
		rigidBodies.add(leftFin);
		rigidBodies.add(rightFin);
		rigidBodies.add(head);
		rigidBodies.add(jaw);
	}
}
