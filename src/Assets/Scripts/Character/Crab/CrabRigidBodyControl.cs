/*
 * This keeps the crab's body-part Rigidbodies for the IAnimalRigidBodyControl base.
 * initRigidBodiesMap fills the inherited rigidBodies map with them, and computeTotalMass sums
 * their masses. Each call to computeTotalMass first moves the last total into previousMass. A
 * caller can then compare getTotalMass with getPreviousTotalMass to see how the mass changed
 * between two calls.
 */
using UnityEngine;

public class CrabRigidBodyControl : IAnimalRigidBodyControl
{
    public Rigidbody tibiaLRigidBody;
    public Rigidbody fibulaLRigidBody;
    public Rigidbody footLRigidBody;
    public Rigidbody tibiaRRigidBody;
    public Rigidbody fibulaRRigidBody;
    public Rigidbody footRRigidBody;
    public Rigidbody lowerSpineRigidBody;
    public Rigidbody upperSpineRigidBody;

    public Rigidbody upperArm1LRigidBody;
    public Rigidbody upperArm2LRigidBody;
    public Rigidbody upperArm1RRigidBody;
    public Rigidbody upperArm2RRigidBody;
    public Rigidbody jawRigidBody;
    public Rigidbody headRigidBody;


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
    /// <summary>
    /// Example: if the summed bodies weigh 12 in total, the first call gives total 12 and previous
    /// 0, the field's default. If one part then gains 1, the next call gives 13 and 12. Every
    /// summed body must be assigned, because a null one throws before the sum finishes.
    /// </summary>
    public override void computeTotalMass()
    {
        previousMass = totalMass;   // backup the last mass computation
        totalMass = 0;

        totalMass += tibiaLRigidBody.mass;
        totalMass += fibulaLRigidBody.mass;
        totalMass += footLRigidBody.mass;
        totalMass += tibiaRRigidBody.mass;
        totalMass += fibulaRRigidBody.mass;
        totalMass += footRRigidBody.mass;
        totalMass += lowerSpineRigidBody.mass;
        totalMass += upperSpineRigidBody.mass;

        totalMass += upperArm1LRigidBody.mass;
        totalMass += upperArm2LRigidBody.mass;

        totalMass += upperArm1RRigidBody.mass;
        totalMass += upperArm2RRigidBody.mass;
        totalMass += headRigidBody.mass;
    }

    /// <summary>
    /// Builds a new map on each call, replacing any earlier one, with the same 13 bodies that
    /// computeTotalMass sums.
    /// </summary>
    public override void initRigidBodiesMap()
    {   
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(tibiaLRigidBody);
        rigidBodies.add(fibulaLRigidBody);
        rigidBodies.add(footLRigidBody);
        rigidBodies.add(tibiaRRigidBody);
        rigidBodies.add(fibulaRRigidBody);
        rigidBodies.add(footRRigidBody);
        rigidBodies.add(lowerSpineRigidBody);
        rigidBodies.add(upperSpineRigidBody);
        rigidBodies.add(upperArm1LRigidBody);
        rigidBodies.add(upperArm2LRigidBody);
        rigidBodies.add(upperArm1RRigidBody);
        rigidBodies.add(upperArm2RRigidBody);
        rigidBodies.add(headRigidBody);
    }
}
