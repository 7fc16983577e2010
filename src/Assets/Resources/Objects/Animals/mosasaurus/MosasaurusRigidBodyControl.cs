/*
 * Collects the mosasaurus's sixteen part rigidbodies for the shared rigidbody-control base,
 * summing their masses and registering them in a map.
 */
using UnityEngine;
using UnityEngine.AI;

public class MosasaurusRigidBodyControl : IAnimalRigidBodyControl
{
	public Rigidbody back8;
	public Rigidbody back7;
	public Rigidbody back6;
	public Rigidbody back5;
	public Rigidbody back4;
	public Rigidbody back3;
	public Rigidbody back2;
	public Rigidbody back1;

	public Rigidbody backLeftFin;
	public Rigidbody backRightFin;

	public Rigidbody mainRigidBody;
	public Rigidbody leftFin;
	public Rigidbody rightFin;
	public Rigidbody head;
	public Rigidbody upperHead;
	public Rigidbody jaw;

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
	/// Moves the last total into previousMass before summing again, so a caller can compare
	/// consecutive results. The first call leaves previousMass at 0. For example, sixteen parts of
	/// 100 mass each give a total of 1600.
	/// </summary>
	public override void computeTotalMass()
	{
		previousMass = totalMass;
		totalMass = 0F;

		totalMass+=back8.mass;
		totalMass+=back7.mass;
		totalMass+=back6.mass;
		totalMass+=back5.mass;
		totalMass+=back4.mass;
		totalMass+=back3.mass;
		totalMass+=back2.mass;
		totalMass+=back1.mass;

		totalMass+=backLeftFin.mass;
		totalMass+=backRightFin.mass;
		
		totalMass+=mainRigidBody.mass;
		totalMass+=leftFin.mass;
		totalMass+=rightFin.mass;
		totalMass+=head.mass;
		totalMass+=upperHead.mass;
		totalMass+=jaw.mass;
	}


	public override void initRigidBodiesMap()
	{
		// A new map is built on each call, replacing the previous one rather than adding to it.
		rigidBodies = new RigidBodyMap();

		rigidBodies.add(back8);
		rigidBodies.add(back7);
		rigidBodies.add(back6);
		rigidBodies.add(back5);
		rigidBodies.add(back4);
		rigidBodies.add(back3);
		rigidBodies.add(back2);
		rigidBodies.add(back1);

		rigidBodies.add(backLeftFin);
		rigidBodies.add(backRightFin);

		rigidBodies.add(mainRigidBody);
		rigidBodies.add(leftFin);
		rigidBodies.add(rightFin);
		rigidBodies.add(head);
		rigidBodies.add(upperHead);
		rigidBodies.add(jaw);
	}
}
