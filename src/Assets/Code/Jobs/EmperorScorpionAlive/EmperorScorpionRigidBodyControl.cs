/*
 * Totals the masses of the scorpion's eighteen rigidbodies: two arms, torso, six tail segments,
 * sting and eight legs. It also registers the same bodies in the inherited rigidBodies map.
 * computeTotalMass keeps the last total in previousMass before summing again, so callers can
 * compare the two values after each call. Fields that compare equal to null are skipped in the
 * sum.
 */
using UnityEngine;

public class EmperorScorpionRigidBodyControl : IAnimalRigidBodyControl
{
	public Rigidbody armR;
	public Rigidbody armL;

	public Rigidbody torso;
	public Rigidbody tail1;
	public Rigidbody tail2;
	public Rigidbody tail3;
	public Rigidbody tail4;
	public Rigidbody tail5;
	public Rigidbody tail6;
	public Rigidbody sting;

	public Rigidbody legR1;
	public Rigidbody legL1;
	public Rigidbody legR2;
	public Rigidbody legL2;
	public Rigidbody legR3;
	public Rigidbody legL3;
	public Rigidbody legR4;
	public Rigidbody legL4;

	/// <summary>
	/// Both fields start at 0, so before the first computeTotalMass call the getters return 0.
	/// </summary>
	private float previousMass = 0.0f;
	private float totalMass = 0.0f;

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
		// The old total moves to previousMass first. For example, calls that give 12 and then 9
		// leave previous = 12 and total = 9.
		previousMass = totalMass;
		totalMass = 0.0f;

		// Unity's overloaded == makes unassigned or destroyed components compare equal to null, so
		// those parts add nothing to the sum.
		if (armR != null)
		{
			totalMass += armR.mass;
		}
		if (armL != null)
		{
			totalMass += armL.mass;
		}

		if (torso != null)
		{
			totalMass += torso.mass;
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
		if (tail6 != null)
		{
			totalMass += tail6.mass;
		}
		if (sting != null)
		{
			totalMass += sting.mass;
		}
		if (legR1 != null)
		{
			totalMass += legR1.mass;
		}
		if (legL1 != null)
		{
			totalMass += legL1.mass;
		}
		if (legR2 != null)
		{
			totalMass += legR2.mass;
		}
		if (legL2 != null)
		{
			totalMass += legL2.mass;
		}
		if (legR3 != null)
		{
			totalMass += legR3.mass;
		}
		if (legL3 != null)
		{
			totalMass += legL3.mass;
		}
		if (legR4 != null)
		{
			totalMass += legR4.mass;
		}
		if (legL4 != null)
		{
			totalMass += legL4.mass;
		}
	}

	public override void initRigidBodiesMap()
	{
		// Each call builds a fresh map, so calling it again drops earlier entries instead of
		// adding duplicates.
		rigidBodies = new RigidBodyMap();

		rigidBodies.add(armR);
		rigidBodies.add(armL);

		rigidBodies.add(torso);
		rigidBodies.add(tail1);
		rigidBodies.add(tail2);
		rigidBodies.add(tail3);
		rigidBodies.add(tail4);
		rigidBodies.add(tail5);
		rigidBodies.add(tail6);
		rigidBodies.add(sting);

		rigidBodies.add(legR1);
		rigidBodies.add(legL1);
		rigidBodies.add(legR2);
		rigidBodies.add(legL2);
		rigidBodies.add(legR3);
		rigidBodies.add(legL3);
		rigidBodies.add(legR4);
		rigidBodies.add(legL4);
	}
}
