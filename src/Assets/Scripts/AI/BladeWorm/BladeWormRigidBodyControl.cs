/*
 * Keeps the worm's nine rigidbodies (the head and bone0–bone7). It adds up their masses and
 * registers them in the base class's rigidBodies map. Each computeTotalMass call moves the last
 * total into previousMass before summing again, so callers can compare the mass before and after a
 * change.
 */
using UnityEngine;


public class BladeWormRigidBodyControl : IAnimalRigidBodyControl
{
    public Rigidbody head;
    public Rigidbody bone0;
    public Rigidbody bone1;
    public Rigidbody bone2;
    public Rigidbody bone3;
    public Rigidbody bone4;
    public Rigidbody bone5;
    public Rigidbody bone6;
    public Rigidbody bone7;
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
    /// Null or destroyed bodies are skipped. Example: with a head of 0.5 and eight bones of 0.3,
    /// the total is 2.9, and previousMass holds the total from the call before.
    /// </summary>
    public override void computeTotalMass()
    {
        previousMass = totalMass;
        totalMass = 0f;
        if (head != null)
            totalMass += head.mass;
        if (bone0 != null)
            totalMass += bone0.mass;
        if (bone1 != null)
            totalMass += bone1.mass;
        if (bone2 != null)
            totalMass += bone2.mass;
        if (bone3 != null)
            totalMass += bone3.mass;
        if (bone4 != null)
            totalMass += bone4.mass;
        if (bone5 != null)
            totalMass += bone5.mass;
        if (bone6 != null)
            totalMass += bone6.mass;
        if (bone7 != null)
            totalMass += bone7.mass;
    }

    /// <summary>
    /// This builds a new map each call and adds the head first, then the bones in order. There is
    /// no null check, unlike in computeTotalMass.
    /// </summary>
    public override void initRigidBodiesMap()
    {
        rigidBodies = new RigidBodyMap();

        rigidBodies.add(head);
        rigidBodies.add(bone0);
        rigidBodies.add(bone1);
        rigidBodies.add(bone2);
        rigidBodies.add(bone3);
        rigidBodies.add(bone4);
        rigidBodies.add(bone5);
        rigidBodies.add(bone6);
        rigidBodies.add(bone7);
    }
}
