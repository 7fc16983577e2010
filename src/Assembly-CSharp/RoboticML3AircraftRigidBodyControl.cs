/*
 * Tracks a single torso rigidbody. The total mass is the torso's mass, the old total is kept as
 * the previous total before each update, and the map holds only the torso.
 */
using UnityEngine;

public class RoboticML3AircraftRigidBodyControl : IAnimalRigidBodyControl
{
    public Rigidbody torso;
    private float previousMass = 0f;
    private float totalMass = 0;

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
        totalMass = torso.mass;
    }

    public override void initRigidBodiesMap()
    {
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(torso);
    }
}
