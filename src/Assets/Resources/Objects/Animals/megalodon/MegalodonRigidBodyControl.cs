/*
 * Gathers the megalodon's fifteen part rigidbodies for the shared rigidbody-control base class,
 * summing their masses on request and registering them in a fresh RigidBodyMap.
 */
using UnityEngine;
using UnityEngine.AI;

public class MegalodonRigidBodyControl : IAnimalRigidBodyControl
{
	public Rigidbody backFin2;
	public Rigidbody backFin1;

	public Rigidbody tail3;
	public Rigidbody tail2;
	public Rigidbody tail1;

	public Rigidbody smallFin1;
	public Rigidbody smallFin2;

	public Rigidbody topFin;

	public Rigidbody mainRigidBody;
	public Rigidbody leftFin;
	public Rigidbody rightFin;
	public Rigidbody front;
	public Rigidbody head;
	public Rigidbody upperJaw;
	public Rigidbody lowerJaw;

	float previousMass;
	float totalMass;

	public override float getPreviousTotalMass()
	{
		return previousMass;
	}

	public override float getTotalMass()
	{
		return totalMass;
	}

	/// <summary>
	/// Moves the old sum into previousMass before rebuilding it, so getPreviousTotalMass and
	/// getTotalMass let a caller compare two successive calls. On the first call the previous value
	/// is 0.
	/// </summary>
	public override void computeTotalMass()
	{
		previousMass = totalMass;
		totalMass = 0F;

		totalMass+=backFin2.mass;
		totalMass+=backFin1.mass;

		totalMass+=tail3.mass;
		totalMass+=tail2.mass;
		totalMass+=tail1.mass;

		totalMass+=smallFin1.mass;
		totalMass+=smallFin2.mass;

		totalMass+=topFin.mass;

		totalMass+=mainRigidBody.mass;
		totalMass+=leftFin.mass;
		totalMass+=rightFin.mass;
		totalMass+=front.mass;
		totalMass+=head.mass;
		totalMass+=upperJaw.mass;
		totalMass+=lowerJaw.mass;
	}


	public override void initRigidBodiesMap()
	{
		// Each call replaces the map with a new one, so repeated calls never register a body
		// twice.
		rigidBodies = new RigidBodyMap();

		rigidBodies.add(backFin2);
		rigidBodies.add(backFin1);

		rigidBodies.add(tail3);
		rigidBodies.add(tail2);
		rigidBodies.add(tail1);

		rigidBodies.add(smallFin1);
		rigidBodies.add(smallFin2);

		rigidBodies.add(topFin);

		rigidBodies.add(mainRigidBody);
		rigidBodies.add(leftFin);
		rigidBodies.add(rightFin);
		rigidBodies.add(front);
		rigidBodies.add(head);
		rigidBodies.add(upperJaw);
		rigidBodies.add(lowerJaw);
	}
}
