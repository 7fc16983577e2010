/*
 * Holds the fourteen rigidbodies of the legged robot. It adds up their masses for the base
 * rigidbody control and registers them in a map with fixed ids 1 to 14. Each mass computation
 * first saves the old total as the previous total, so callers can compare the two after parts are
 * lost. Null parts are skipped in the sum.
 */
using UnityEngine;

public class RobotML3RigidBodyControl : IAnimalRigidBodyControl
{
    public Rigidbody backTibiaL;
    public Rigidbody backFibulaL;
    public Rigidbody backFootL;
    public Rigidbody backTibiaR;
    public Rigidbody backFibulaR;
    public Rigidbody backFootR;
    public Rigidbody frontTibiaL;
    public Rigidbody frontFibulaL;
    public Rigidbody frontFootL;
    public Rigidbody frontTibiaR;
    public Rigidbody frontFibulaR;
    public Rigidbody frontFootR;
    public Rigidbody backSpine;
    public Rigidbody frontSpine;
    /// <summary>
    /// Total from before the latest computeTotalMass. Both values start at 0, so after the first
    /// call the previous total is still 0.
    /// </summary>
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
        // The old total is saved before the reset. If the total was 120 and a foot of mass 5 has
        // since been destroyed, the next call gives a previous total of 120 and a total of 115.
        previousMass = totalMass;
        totalMass = 0;
        // Unity's overloaded != also reports destroyed rigidbodies as null, so lost parts drop out
        // of the sum.
        if (backTibiaL != null)
        {
            totalMass += backTibiaL.mass;
        }
        if (backFibulaL != null)
        {
            totalMass += backFibulaL.mass;
        }
        if (backFootL != null)
        {
            totalMass += backFootL.mass;
        }
        if (backTibiaR != null)
        {
            totalMass += backTibiaR.mass;
        }
        if (backFibulaR != null)
        {
            totalMass += backFibulaR.mass;
        }
        if (backFootR != null)
        {
            totalMass += backFootR.mass;
        }
        if (frontTibiaL != null)
        {
            totalMass += frontTibiaL.mass;
        }
        if (frontFibulaL != null)
        {
            totalMass += frontFibulaL.mass;
        }
        if (frontFootL != null)
        {
            totalMass += frontFootL.mass;
        }
        if (frontTibiaR != null)
        {
            totalMass += frontTibiaR.mass;
        }
        if (frontFibulaR != null)
        {
            totalMass += frontFibulaR.mass;
        }
        if (frontFootR != null)
        {
            totalMass += frontFootR.mass;
        }
        if (backSpine != null)
        {
            totalMass += backSpine.mass;
        }
        if (frontSpine != null)
        {
            totalMass += frontSpine.mass;
        }
    }

    public override void initRigidBodiesMap()
    {
        // Creates a new map on each call. Ids follow the field order, so reordering these lines
        // changes the id a part gets.
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(backTibiaL, 1);
        rigidBodies.add(backFibulaL, 2);
        rigidBodies.add(backFootL, 3);
        rigidBodies.add(backTibiaR, 4);
        rigidBodies.add(backFibulaR, 5);
        rigidBodies.add(backFootR, 6);
        rigidBodies.add(frontTibiaL, 7);
        rigidBodies.add(frontFibulaL, 8);
        rigidBodies.add(frontFootL, 9);
        rigidBodies.add(frontTibiaR, 10);
        rigidBodies.add(frontFibulaR, 11);
        rigidBodies.add(frontFootR, 12);
        rigidBodies.add(backSpine, 13);
        rigidBodies.add(frontSpine, 14);
    }
}
