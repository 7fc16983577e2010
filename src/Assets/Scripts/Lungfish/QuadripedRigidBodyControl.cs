/*
 * This holds the sixteen rigid bodies of a quadruped, totals their mass and registers them under
 * numeric ids. computeTotalMass moves the last total into previousMass before summing again, so
 * the two getters report the current sum and the one before it. Both getters read 0 until
 * computeTotalMass has been called. initRigidBodiesMap fills the inherited rigidBodies map, giving
 * each body a fixed id from 1 to 16.
 */
using UnityEngine;

public class QuadripedRigidBodyControl : IAnimalRigidBodyControl
{
    //rigid bodies, coccyx, thorax, head, tibia-fibula-foot
    public Rigidbody backSpineRigidBody;
    public Rigidbody frontSpineRigidBody;
    public Rigidbody headRigidBody;
    public Rigidbody neckRigidBody;
    public Rigidbody tibiaLBackRigidBody;
    public Rigidbody fibulaLBackRigidBody;
    public Rigidbody hooveLBackRigidBody;
    public Rigidbody tibiaRBackRigidBody;
    public Rigidbody fibulaRBackRigidBody;
    public Rigidbody hooveRBackRigidBody;
    public Rigidbody tibiaLFrontRigidBody;
    public Rigidbody fibulaLFrontRigidBody;
    public Rigidbody hooveLFrontRigidBody;
    public Rigidbody tibiaRFrontRigidBody;
    public Rigidbody fibulaRFrontRigidBody;
    public Rigidbody hooveRFrontRigidBody;

    
    /// <summary>
    /// This is the total from the computeTotalMass call before the latest one. Comparing it with
    /// totalMass shows the mass lost or gained between calls: for example, 40 then 38 once a hoof
    /// body of mass 2 is gone.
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
        previousMass = totalMass;
        // Resetting before summing keeps repeated calls from accumulating. Unassigned bodies are
        // skipped. Unity's overloaded null comparison also treats destroyed bodies as null, so a
        // removed part drops out of the next total.
        totalMass = 0;
        if (backSpineRigidBody != null){
            totalMass = totalMass + backSpineRigidBody.mass;
        }
        if (frontSpineRigidBody != null){
            totalMass = totalMass + frontSpineRigidBody.mass;
        }
        if (headRigidBody != null){
            totalMass = totalMass + headRigidBody.mass;
        }
        if (neckRigidBody != null){
            totalMass = totalMass + neckRigidBody.mass;
        }
        if (tibiaLBackRigidBody != null){
            totalMass = totalMass + tibiaLBackRigidBody.mass;
        }
        if (fibulaLBackRigidBody != null){
            totalMass = totalMass + fibulaLBackRigidBody.mass;
        }
        if (hooveLBackRigidBody != null){
            totalMass = totalMass + hooveLBackRigidBody.mass;
        }
        if (tibiaRBackRigidBody != null){
            totalMass = totalMass + tibiaRBackRigidBody.mass;
        }
        if (fibulaRBackRigidBody != null){
            totalMass = totalMass + fibulaRBackRigidBody.mass;
        }
        if (hooveRBackRigidBody != null){
            totalMass = totalMass + hooveRBackRigidBody.mass;
        }
        if (tibiaLFrontRigidBody != null){
            totalMass = totalMass + tibiaLFrontRigidBody.mass;
        }
        if (fibulaLFrontRigidBody != null){
            totalMass = totalMass + fibulaLFrontRigidBody.mass;
        }
        if (hooveLFrontRigidBody != null){
            totalMass = totalMass + hooveLFrontRigidBody.mass;
        }
        if (tibiaRFrontRigidBody != null){
            totalMass = totalMass + tibiaRFrontRigidBody.mass;
        }
        if (fibulaRFrontRigidBody != null){
            totalMass = totalMass + fibulaRFrontRigidBody.mass;
        }
        if (hooveRFrontRigidBody != null){
            totalMass = totalMass + hooveRFrontRigidBody.mass;
        }
    }

    public override void initRigidBodiesMap()
    {
        // A fresh map is built on each call, replacing any earlier one. Ids follow field order:
        // back spine 1, front spine 2, head 3, neck 4. Each leg's tibia, fibula and hoof then
        // follow in the order back left, back right, front left, front right, covering 5 to 16.
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(backSpineRigidBody, 1);
        rigidBodies.add(frontSpineRigidBody, 2);
        rigidBodies.add(headRigidBody, 3);
        rigidBodies.add(neckRigidBody, 4);
        rigidBodies.add(tibiaLBackRigidBody, 5);
        rigidBodies.add(fibulaLBackRigidBody, 6);
        rigidBodies.add(hooveLBackRigidBody, 7);
        rigidBodies.add(tibiaRBackRigidBody, 8);
        rigidBodies.add(fibulaRBackRigidBody, 9);
        rigidBodies.add(hooveRBackRigidBody, 10);
        rigidBodies.add(tibiaLFrontRigidBody, 11);
        rigidBodies.add(fibulaLFrontRigidBody, 12);
        rigidBodies.add(hooveLFrontRigidBody, 13);
        rigidBodies.add(tibiaRFrontRigidBody, 14);
        rigidBodies.add(fibulaRFrontRigidBody, 15);
        rigidBodies.add(hooveRFrontRigidBody, 16);
    }
}
