/*
 * Keeps the creature's six rigidbodies in a map and tracks their summed mass, along with the sum
 * from the call before.
 */
using UnityEngine;

public class ExportRigidBodyControl : IAnimalRigidBodyControl
{

    public Rigidbody Upper;
    public Rigidbody Lower;

    public Rigidbody legR1;
    public Rigidbody legL1;

    public Rigidbody legR2;
    public Rigidbody legL2;

    private float previousMass = 0;
    private float totalMass = 0;

    public override float getPreviousTotalMass()
    {
        return previousMass;
    }

    public override float getTotalMass()
    {
        return totalMass;
    }

    /// <summary>
    /// Moves the current total into previousMass before summing, so calling this twice in a row
    /// makes the two values equal. Before the first call, both are 0. Unassigned bodies add
    /// nothing; after the death lightening, the total is 0.5 + 0.5 + 4 × 0.2 = 1.8.
    /// </summary>
    public override void computeTotalMass()
    {
        previousMass = totalMass;
        totalMass = 0;

        if(Upper != null)
        {
            totalMass += Upper.mass;
        }

        if(Lower != null)
        {
            totalMass += Lower.mass;
        }

        if(legR1 != null)
        {
            totalMass += legR1.mass;
        }

        if(legL1 != null)
        {
            totalMass += legL1.mass;
        }

        if(legR2 != null)
        {
            totalMass += legR2.mass;
        }

        if(legL2 != null)
        {
            totalMass += legL2.mass;
        }
    }

    /// <summary>
    /// Builds a new map each call, adding the bodies in a fixed order: the two main bodies, then
    /// the first and second leg pairs.
    /// </summary>
    public override void initRigidBodiesMap()
    {
       rigidBodies = new RigidBodyMap();

       rigidBodies.add(Upper);
       rigidBodies.add(Lower);

       rigidBodies.add(legR1);
       rigidBodies.add(legL1);

       rigidBodies.add(legR2);
       rigidBodies.add(legL2);
    }
}
