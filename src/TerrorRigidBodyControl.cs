/*
 * Holds the rigid bodies of the body parts, sums their masses on request and registers them in a
 * RigidBodyMap under fixed numeric ids.
 */
using UnityEngine;

public class TerrorRigidBodyControl : IAnimalRigidBodyControl {
	public Rigidbody tibiaL;
	public Rigidbody fibulaL;
	public Rigidbody footL;

	public Rigidbody tibiaR;
	public Rigidbody fibulaR;
	public Rigidbody footR;

	public Rigidbody neck1;
	public Rigidbody neck2;
	public Rigidbody neck3;
	public Rigidbody head;
	public Rigidbody jaw;
	
	public Rigidbody backSpineRigidBody;
	public Rigidbody frontSpineRigidBody;
	
	public Rigidbody tail1;

	private float previousMass;
	private float totalMass;

	public override float getPreviousTotalMass ()
	{
		return previousMass;
	}

	public override float getTotalMass ()
	{
		return totalMass;
	}

	/// <summary>
	/// Shifts the last total into previousMass before summing anew, so totals of 500 then 480 from
	/// two calls leave previous 500 and total 480; before any call both are 0. Unassigned bodies
	/// add nothing.
	/// </summary>
	public override void computeTotalMass ()
	{
		previousMass = totalMass;
		totalMass = 0;
		if (tibiaL != null)
			totalMass += tibiaL.mass;
		if (fibulaL != null)
			totalMass += fibulaL.mass;
		if (footL != null)
			totalMass += footL.mass;

		if (tibiaR != null)
			totalMass += tibiaR.mass;
		if (fibulaR != null)
			totalMass += fibulaR.mass;
		if (footR != null)
			totalMass += footR.mass;

		if (neck1 != null)
			totalMass += neck1.mass;
		if (neck2 != null)
			totalMass += neck2.mass;
		if (neck3 != null)
			totalMass += neck3.mass;
		if (head != null)
			totalMass += head.mass;
		if (jaw != null)
			totalMass += jaw.mass;
		
		if (backSpineRigidBody != null)
			totalMass += backSpineRigidBody.mass;
		if (frontSpineRigidBody != null)
			totalMass += frontSpineRigidBody.mass;

		if (tail1 != null)
			totalMass += tail1.mass;
	}

	public override void initRigidBodiesMap ()
	{
		// A new map replaces any earlier one; ids run 1 to 14 with no gaps, and the jaw takes 14
		// although it is declared with the head fields.
		rigidBodies = new RigidBodyMap ();
		rigidBodies.add (tibiaL, 1);
		rigidBodies.add (fibulaL, 2);
		rigidBodies.add (footL, 3);

		rigidBodies.add (tibiaR, 4);
		rigidBodies.add (fibulaR, 5);
		rigidBodies.add (footR, 6);

		rigidBodies.add (neck1, 7);
		rigidBodies.add (neck2, 8);
		rigidBodies.add (neck3, 9);
		rigidBodies.add (head, 10);

		rigidBodies.add (backSpineRigidBody, 11);
		rigidBodies.add (frontSpineRigidBody, 12);

		rigidBodies.add (tail1, 13);

		rigidBodies.add (jaw, 14);
	}
}
