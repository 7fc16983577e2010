/*
 * Holds the 23 rigid bodies of a theropod ragdoll for the base rigid-body control.
 * computeTotalMass sums the mass of the assigned bodies and keeps the previous sum, so callers can
 * compare the two totals. initRigidBodiesMap registers every body in a new RigidBodyMap under
 * fixed ids from 1 (tibiaL) to 23 (tail5).
 */
using UnityEngine;

public class TheropodsRigidBodyControl : IAnimalRigidBodyControl
{
	public Rigidbody tibiaL;
	public Rigidbody fibulaL;
	public Rigidbody footL;
	public Rigidbody footL2;
	public Rigidbody tibiaR;
	public Rigidbody fibulaR;
	public Rigidbody footR;
	public Rigidbody footR2;
	public Rigidbody upperArmL;
	public Rigidbody lowerArmL;
	public Rigidbody upperArmR;
	public Rigidbody lowerArmR;
	public Rigidbody neck;
	public Rigidbody neck2;
	public Rigidbody head;
	public Rigidbody jaw;
	public Rigidbody backSpineRigidBody;
	public Rigidbody frontSpineRigidBody;
	public Rigidbody tail1;
	public Rigidbody tail2;
	public Rigidbody tail3;
	public Rigidbody tail4;
	public Rigidbody tail5;

	/// <summary>
	/// Holds the total from before the most recent computeTotalMass call. It is 0 until two calls
	/// have run.
	/// </summary>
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

	public override void computeTotalMass()
	{
		// The old total is saved before resetting. For example, if bodies of 10 and 5 later lose
		// the 5, two calls leave previous 15 and total 10.
		previousMass = totalMass;
		totalMass = 0;
		// Each body is checked for null, so an unassigned body (such as a missing jaw) simply adds
		// nothing instead of throwing.
		if (tibiaL != null)
		{
			totalMass += tibiaL.mass;
		}

		if (fibulaL != null)
		{
			totalMass += fibulaL.mass;
		}

		if (footL != null)
		{
			totalMass += footL.mass;
		}

		if (footL2 != null)
		{
			totalMass += footL2.mass;
		}

		if (tibiaR != null)
		{
			totalMass += tibiaR.mass;
		}

		if (fibulaR != null)
		{
			totalMass += fibulaR.mass;
		}

		if (footR != null)
		{
			totalMass += footR.mass;
		}

		if (footR2 != null)
		{
			totalMass += footR2.mass;
		}

		if (upperArmL != null)
		{
			totalMass += upperArmL.mass;
		}
		if (lowerArmL != null)
		{
			totalMass += lowerArmL.mass;
		}
		if (upperArmR != null)
		{
			totalMass += upperArmR.mass;
		}
		if (lowerArmR != null)
		{
			totalMass += lowerArmR.mass;
		}
		if (neck != null)
		{
			totalMass += neck.mass;
		}
		if (neck2 != null)
		{
			totalMass += neck2.mass;
		}
		if (head != null)
		{
			totalMass += head.mass;
		}
		if (jaw != null)
		{
			totalMass += jaw.mass;
		}
		if (backSpineRigidBody != null)
		{
			totalMass += backSpineRigidBody.mass;
		}
		if (frontSpineRigidBody != null)
		{
			totalMass += frontSpineRigidBody.mass;
		}
		if (tail1 != null)
		{
			totalMass += tail1.mass;
		}
		if (tail2 != null)
		{
			totalMass += tail2.mass;
		}
		if (tail3 != null)
		{
			totalMass += tail3.mass;
		}
		if (tail4 != null)
		{
			totalMass += tail4.mass;
		}
		if (tail5 != null)
		{
			totalMass += tail5.mass;
		}

	}

	/// <summary>
	/// Ids are fixed by field order and must stay stable for anything that looks bodies up by
	/// number. Unlike computeTotalMass, this passes unassigned fields to add without a null check.
	/// </summary>
	public override void initRigidBodiesMap()
	{
		rigidBodies = new RigidBodyMap();
		rigidBodies.add(tibiaL, 1);
		rigidBodies.add(fibulaL, 2);
		rigidBodies.add(footL, 3);
		rigidBodies.add(footL2, 4);
		rigidBodies.add(tibiaR, 5);
		rigidBodies.add(fibulaR, 6);
		rigidBodies.add(footR, 7);
		rigidBodies.add(footR2, 8);
		rigidBodies.add(upperArmL, 9);
		rigidBodies.add(lowerArmL, 10);
		rigidBodies.add(upperArmR, 11);
		rigidBodies.add(lowerArmR, 12);
		rigidBodies.add(neck, 13);
		rigidBodies.add(neck2, 14);
		rigidBodies.add(head, 15);
		rigidBodies.add(jaw, 16);
		rigidBodies.add(backSpineRigidBody, 17);
		rigidBodies.add(frontSpineRigidBody, 18);
		rigidBodies.add(tail1, 19);
		rigidBodies.add(tail2, 20);
		rigidBodies.add(tail3, 21);
		rigidBodies.add(tail4, 22);
		rigidBodies.add(tail5, 23);


	}
}
