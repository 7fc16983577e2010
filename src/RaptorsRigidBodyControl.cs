/*
 * Holds the raptor's body parts as twenty Rigidbody references and derives two values from them:
 * the summed mass and the sum from the call before. Both getters only return stored fields, so
 * computeTotalMass must run to refresh them. initRigidBodiesMap registers each body under a fixed
 * id from 1 to 20 in the inherited rigidBodies map.
 */
using UnityEngine;

public class RaptorsRigidBodyControl : IAnimalRigidBodyControl
{
    public Rigidbody tail1;
    public Rigidbody tail2;
    public Rigidbody tail3;
    public Rigidbody tibiaL;
    public Rigidbody fibulaL;
    public Rigidbody footL;
    public Rigidbody tibiaR;
    public Rigidbody fibulaR;
    public Rigidbody footR;
    public Rigidbody backSpineRigidBody;
    public Rigidbody frontSpineRigidBody;
    public Rigidbody armL1;
    public Rigidbody armL2;
    public Rigidbody armL3;
    public Rigidbody armR1;
    public Rigidbody armR2;
    public Rigidbody armR3;
    public Rigidbody neck;
    public Rigidbody head;
    public Rigidbody jaw;

    /// <summary>
    /// Total from the call before the latest computeTotalMass; it stays zero until computeTotalMass
    /// has run twice.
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

    public override void computeTotalMass()
    {
        // Saved before the reset so callers can compare; if the stored total is 50 and the bodies
        // now weigh 45 in all, afterwards getPreviousTotalMass returns 50 and getTotalMass 45.
        previousMass = totalMass;
        totalMass = 0f;
        // Unassigned bodies add nothing, so with every field null the total is 0.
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
        if (tibiaL != null)
        {
            totalMass += tibiaL.mass;
        }
        if (fibulaL != null)
        {
            totalMass += fibulaL.mass;
        }
        if (footL != null)
        {
            totalMass += footL.mass;
        }
        if (tibiaR != null)
        {
            totalMass += tibiaR.mass;
        }
        if (fibulaR != null)
        {
            totalMass += fibulaR.mass;
        }
        if (footR != null)
        {
            totalMass += footR.mass;
        }
        if (backSpineRigidBody != null)
        {
            totalMass += backSpineRigidBody.mass;
        }
        if (frontSpineRigidBody != null)
        {
            totalMass += frontSpineRigidBody.mass;
        }
        if (armL1 != null)
        {
            totalMass += armL1.mass;
        }
        if (armL2 != null)
        {
            totalMass += armL2.mass;
        }
        if (armL3 != null)
        {
            totalMass += armL3.mass;
        }
        if (armR1 != null)
        {
            totalMass += armR1.mass;
        }
        if (armR2 != null)
        {
            totalMass += armR2.mass;
        }
        if (armR3 != null)
        {
            totalMass += armR3.mass;
        }
        if (neck != null)
        {
            totalMass += neck.mass;
        }
        if (head != null)
        {
            totalMass += head.mass;
        }
        if (jaw != null)
        {
            totalMass += jaw.mass;
        }
    }

    public override void initRigidBodiesMap()
    {
        // Each call builds a new map, dropping earlier entries; ids follow field order, tail1 as 1
        // through jaw as 20, and all twenty fields are added, null ones included.
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(tail1, 1);
        rigidBodies.add(tail2, 2);
        rigidBodies.add(tail3, 3);
        rigidBodies.add(tibiaL, 4);
        rigidBodies.add(fibulaL, 5);
        rigidBodies.add(footL, 6);
        rigidBodies.add(tibiaR, 7);
        rigidBodies.add(fibulaR, 8);
        rigidBodies.add(footR, 9);
        rigidBodies.add(backSpineRigidBody, 10);
        rigidBodies.add(frontSpineRigidBody, 11);
        rigidBodies.add(armL1, 12);
        rigidBodies.add(armL2, 13);
        rigidBodies.add(armL3, 14);
        rigidBodies.add(armR1, 15);
        rigidBodies.add(armR2, 16);
        rigidBodies.add(armR3, 17);
        rigidBodies.add(neck, 18);
        rigidBodies.add(head, 19);
        rigidBodies.add(jaw, 20);
    }
}
