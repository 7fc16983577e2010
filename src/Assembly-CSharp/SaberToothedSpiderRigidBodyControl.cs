/*
 * Holds the spider's eleven body rigidbodies and gives the base class a map of them and a running
 * mass total.
 */
using UnityEngine;

public class SaberToothedSpiderRigidBodyControl : IAnimalRigidBodyControl
{
	// Animal components
	public Rigidbody fangs;
	public Rigidbody torso;
	public Rigidbody ass;
	public Rigidbody legR1;
	public Rigidbody legL1;
	public Rigidbody legR2;
	public Rigidbody legL2;
	public Rigidbody legR3;
	public Rigidbody legL3;
	public Rigidbody legR4;
	public Rigidbody legL4;
	// End components

	// internal use
	private float previousMass;
	/// <summary>
	/// Only updated by computeTotalMass; previousMass holds the value from before the last call.
	/// </summary>
	private float totalMass;

	// IAnimalRigidBodyControl methods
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
		// The old total is saved before the sum is rebuilt, so getPreviousTotalMass reflects the
		// state before this change.
		previousMass = totalMass;
		totalMass = 0;
		// Missing or destroyed parts add nothing; for example, losing a 0.2 leg lowers the total
		// by 0.2.
		if (fangs != null)
		{
			totalMass += fangs.mass;
		}
		if (torso != null)
		{
			totalMass += torso.mass;
		}
		if (ass != null)
		{
			totalMass += ass.mass;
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
		// Replaces any earlier map and adds parts in a fixed order: fangs, torso, ass, then the
		// legs right and left from 1 to 4.
		rigidBodies = new RigidBodyMap();
		rigidBodies.add(fangs);
		rigidBodies.add(torso);
		rigidBodies.add(ass);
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
