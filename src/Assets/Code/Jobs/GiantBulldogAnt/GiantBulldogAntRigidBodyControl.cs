/*
 * Totals the masses of the ant's twelve rigidbodies: two antennas, head, neck, torso, rear and six
 * legs. It also registers them in the inherited rigidBodies map. The damage processor calls
 * computeTotalMass after lightening the dead body, and the previous total stays available through
 * getPreviousTotalMass. Fields that compare equal to null add nothing.
 */
using UnityEngine;

public class GiantBulldogAntRigidBodyControl : IAnimalRigidBodyControl
{
    public Rigidbody antenna1;
    public Rigidbody antenna2;
    public Rigidbody head;
    public Rigidbody neck;
    public Rigidbody torso;
    public Rigidbody ass;
    public Rigidbody legR1;
    public Rigidbody legL1;
    public Rigidbody legR2;
    public Rigidbody legL2;
    public Rigidbody legR3;
    public Rigidbody legL3;

    private float previousMass = 0.0f;
    private float totalMass = 0.0f;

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
        // For example, totals of 20 and then 3 leave previousMass = 20 and totalMass = 3.
        previousMass = totalMass;
        totalMass = 0.0f;

        // Unity's overloaded == treats destroyed or unassigned bodies as null, so missing parts
        // are skipped.
        if (antenna1 != null)
        {
            totalMass += antenna1.mass;
        }
        if (antenna2 != null)
        {
            totalMass += antenna2.mass;
        }
        if (head != null)
        {
            totalMass += head.mass;
        }
        if (neck != null)
        {
            totalMass += neck.mass;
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
    }

    public override void initRigidBodiesMap()
    {
        // A new map on every call, so repeat calls replace the old entries instead of adding to
        // them.
        rigidBodies = new RigidBodyMap();

        rigidBodies.add(antenna1);
        rigidBodies.add(antenna2);
        rigidBodies.add(head);
        rigidBodies.add(neck);
        rigidBodies.add(torso);
        rigidBodies.add(ass);
        rigidBodies.add(legR1);
        rigidBodies.add(legL1);
        rigidBodies.add(legR2);
        rigidBodies.add(legL2);
        rigidBodies.add(legR3);
        rigidBodies.add(legL3);
    }
}
