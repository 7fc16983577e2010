/*
 * Holds the animal's eighteen rigid bodies, registers them by name in a map and keeps a running
 * total of their mass. computeTotalMass moves the last total into previousMass before summing
 * again. Callers can compare the two values to see how much mass changed between two computations.
 * Both totals stay zero until the first computation. The mass getters only return stored values
 * and do not recompute.
 */
using UnityEngine;

public class SabreRigidBodyControl : IAnimalRigidBodyControl
{
    public Rigidbody tibiaBackL;
    public Rigidbody fibulaBackL;
    public Rigidbody footBackL;

    public Rigidbody tibiaBackR;
    public Rigidbody fibulaBackR;
    public Rigidbody footBackR;

    public Rigidbody tibiaFrontL;
    public Rigidbody fibulaFrontL;
    public Rigidbody footFrontL;

    public Rigidbody tibiaFrontR;
    public Rigidbody fibulaFrontR;
    public Rigidbody footFrontR;

    public Rigidbody head;
    public Rigidbody jaw;
    public Rigidbody backSpineRigidBody;
    public Rigidbody frontSpineRigidBody;
    public Rigidbody tail1RigidBody;
    public Rigidbody tail2RigidBody;

    /// <summary>
    /// previousMass holds the total from the computation before the latest one.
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
        // Shifting first means two calls with no change in between leave previousMass equal to
        // totalMass.
        previousMass = totalMass;
        totalMass = 0;

        // Unassigned bodies, and bodies whose objects were destroyed (Unity's == reports those as
        // null), are skipped, so removed parts drop out of the total. Example: after the death
        // mass change the seventeen listed bodies sum to 17, so with a jaw of mass 1 the total
        // becomes 18.
        if (tibiaBackL != null)
        {
            totalMass = totalMass + tibiaBackL.mass;
        }
        if (fibulaBackL != null)
        {
            totalMass = totalMass + fibulaBackL.mass;
        }
        if (footBackL != null)
        {
            totalMass = totalMass + footBackL.mass;
        }

        if (tibiaBackR != null)
        {
            totalMass = totalMass + tibiaBackR.mass;
        }
        if (fibulaBackR != null)
        {
            totalMass = totalMass + fibulaBackR.mass;
        }
        if (footBackR != null)
        {
            totalMass = totalMass + footBackR.mass;
        }

        if (tibiaFrontL != null)
        {
            totalMass = totalMass + tibiaFrontL.mass;
        }
        if (fibulaFrontL != null)
        {
            totalMass = totalMass + fibulaFrontL.mass;
        }
        if (footFrontL != null)
        {
            totalMass = totalMass + footFrontL.mass;
        }

        if (tibiaFrontR != null)
        {
            totalMass = totalMass + tibiaFrontR.mass;
        }
        if (fibulaFrontR != null)
        {
            totalMass = totalMass + fibulaFrontR.mass;
        }
        if (footFrontR != null)
        {
            totalMass = totalMass + footFrontR.mass;
        }

        if (head != null)
        {
            totalMass = totalMass + head.mass;
        }

        // The jaw is counted even though the death mass change leaves its mass as it was.
        if (jaw != null)
        {
            totalMass = totalMass + jaw.mass;
        }

        if (backSpineRigidBody != null)
        {
            totalMass = totalMass + backSpineRigidBody.mass;
        }

        if (frontSpineRigidBody != null)
        {
            totalMass = totalMass + frontSpineRigidBody.mass;
        }
        if (tail1RigidBody != null)
        {
            totalMass = totalMass + tail1RigidBody.mass;
        }
        if (tail2RigidBody != null)
        {
            totalMass = totalMass + tail2RigidBody.mass;
        }
    }

    public override void initRigidBodiesMap()
    {
        // Each call builds a fresh map, so anything registered before is dropped; all eighteen
        // fields are passed, assigned or not, each under its own name.
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(tibiaBackL, RigidBodyMap.RigidBodyName.TIBIA_BACK_L);
        rigidBodies.add(fibulaBackL, RigidBodyMap.RigidBodyName.FIBULA_BACK_L);
        rigidBodies.add(footBackL, RigidBodyMap.RigidBodyName.FOOT_BACK_L);
        rigidBodies.add(tibiaBackR, RigidBodyMap.RigidBodyName.TIBIA_BACK_R);
        rigidBodies.add(fibulaBackR, RigidBodyMap.RigidBodyName.FIBULA_BACK_R);
        rigidBodies.add(footBackR, RigidBodyMap.RigidBodyName.FOOT_BACK_R);
        rigidBodies.add(tibiaFrontL, RigidBodyMap.RigidBodyName.TIBIA_FRONT_L);
        rigidBodies.add(fibulaFrontL, RigidBodyMap.RigidBodyName.FIBULA_FRONT_L);
        rigidBodies.add(footFrontL, RigidBodyMap.RigidBodyName.FOOT_FRONT_L);
        rigidBodies.add(tibiaFrontR, RigidBodyMap.RigidBodyName.TIBIA_FRONT_R);
        rigidBodies.add(fibulaFrontR, RigidBodyMap.RigidBodyName.FIBULA_FRONT_R);
        rigidBodies.add(footFrontR, RigidBodyMap.RigidBodyName.FOOT_FRONT_R);
        rigidBodies.add(head, RigidBodyMap.RigidBodyName.HEAD);
        rigidBodies.add(backSpineRigidBody, RigidBodyMap.RigidBodyName.BACK_SPINE_RIGID_BODY);
        rigidBodies.add(frontSpineRigidBody, RigidBodyMap.RigidBodyName.FRONT_SPINE_RIGID_BODY);
        rigidBodies.add(jaw, RigidBodyMap.RigidBodyName.JAW);
        rigidBodies.add(tail1RigidBody, RigidBodyMap.RigidBodyName.TAIL1);
        rigidBodies.add(tail2RigidBody, RigidBodyMap.RigidBodyName.TAIL2);
    }
}
