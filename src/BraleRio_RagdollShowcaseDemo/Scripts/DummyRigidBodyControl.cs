/*
 * Rigid-body control stub that reports a constant mass of 1 and holds an empty rigid body map.
 */
using UnityEngine;

public class DummyRigidBodyControl : IAnimalRigidBodyControl
{
	public override float getPreviousTotalMass()
	{
		return 1f;
	}

	public override float getTotalMass()
	{
		return 1f;
	}

	public override void computeTotalMass()
	{

	}

	public override void initRigidBodiesMap()
	{
		rigidBodies = new RigidBodyMap();
	}
}
