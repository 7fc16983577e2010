/*
 * Holds the ragdoll's rigidbodies, sums their masses on request and registers them under numeric
 * ids in an inherited map. computeTotalMass moves the last total into previousMass before summing
 * again, so the two getters return the current total and the one before it.
 */
using UnityEngine;

public class CerapodsRigidBodyControl : IAnimalRigidBodyControl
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
    public Rigidbody neck;
    public Rigidbody head;
    /// <summary>
    /// backSpine is counted and mapped as 15 here, though the joint components have no matching
    /// entry.
    /// </summary>
    public Rigidbody backSpine;
    public Rigidbody frontSpine;
    public Rigidbody tail1;
    public Rigidbody tail2;
    public Rigidbody tail3;
    public Rigidbody tail4;
    public Rigidbody tail5;

    /// <summary>
    /// Both start at 0, so after the first computeTotalMass call getPreviousTotalMass returns 0.
    /// </summary>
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
    /// Null bodies add nothing. With only neck (mass 2) and head (mass 3) assigned, the total is 5.
    /// A later call after head is set to null gives a total of 2 and a previous total of 5.
    /// </summary>
    public override void computeTotalMass()
    {
        previousMass = totalMass;
        totalMass = 0f;
        // Each body is tested for null before its mass is read, so unassigned or destroyed bodies
        // are skipped instead of stopping the sum.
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
        if (neck != null)
        {
            totalMass += neck.mass;
        }
        if (head != null)
        {
            totalMass += head.mass;
        }
        if (backSpine != null)
        {
            totalMass += backSpine.mass;
        }
        if (frontSpine != null)
        {
            totalMass += frontSpine.mass;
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

    public override void initRigidBodiesMap()
    {
        // Each call replaces any previous map with a new one. Ids run 1 to 21 in field order, so
        // code that looks bodies up by id relies on these numbers staying fixed.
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
        rigidBodies.add(neck, 13);
        rigidBodies.add(head, 14);
        rigidBodies.add(backSpine, 15);
        rigidBodies.add(frontSpine, 16);
        rigidBodies.add(tail1, 17);
        rigidBodies.add(tail2, 18);
        rigidBodies.add(tail3, 19);
        rigidBodies.add(tail4, 20);
        rigidBodies.add(tail5, 21);
    }

}
