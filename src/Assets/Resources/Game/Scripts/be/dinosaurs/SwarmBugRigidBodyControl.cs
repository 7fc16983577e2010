/*
 * Treats the torso as the only rigid body: the map holds just the torso, and the total mass is its
 * mass.
 */
using UnityEngine;

public class SwarmBugRigidBodyControl : IAnimalRigidBodyControl
{
    public Rigidbody torso;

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
        // Keeps the value from the previous call, so the first call leaves `previousMass` at 0.
        previousMass = totalMass;
        totalMass = torso.mass;
    }

    public override void initRigidBodiesMap()
    {
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(torso);
    }
}
