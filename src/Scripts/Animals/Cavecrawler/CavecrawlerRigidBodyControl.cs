/*
 * Holds the 28 rigidbodies of the Cavecrawler's physical model, keeps a total of their mass and
 * registers them in the inherited rigidBodies map. computeTotalMass shifts the last total into
 * previousMass before summing anew. Callers comparing getTotalMass with getPreviousTotalMass
 * therefore see the change since the previous computation. Before the first computation both
 * values are 0.
 */
using UnityEngine;

// holds the rigidbodies of the Cavecrawler and computes its total mass
public class CavecrawlerRigidBodyControl : IAnimalRigidBodyControl {
    //rigidbodies of the physical model
    public Rigidbody ass;
    /// <summary>
    /// lowerSpine has no matching joint in CavecrawlerJointAngleCopy, yet it is counted in the mass
    /// sum and added to the map like every other body.
    /// </summary>
    public Rigidbody lowerSpine;
    public Rigidbody upperSpine;
    public Rigidbody leg1A;
    public Rigidbody leg1B;
    public Rigidbody leg1C;
    public Rigidbody leg2A;
    public Rigidbody leg2B;
    public Rigidbody leg2C;
    public Rigidbody leg3A;
    public Rigidbody leg3B;
    public Rigidbody leg3C;
    public Rigidbody leg4A;
    public Rigidbody leg4B;
    public Rigidbody leg4C;
    public Rigidbody leg5A;
    public Rigidbody leg5B;
    public Rigidbody leg5C;
    public Rigidbody leg6A;
    public Rigidbody leg6B;
    public Rigidbody leg6C;
    public Rigidbody leftArm1;
    public Rigidbody leftArm2;
    public Rigidbody leftArm3;
    public Rigidbody rightArm1;
    public Rigidbody rightArm2;
    public Rigidbody rightArm3;
    public Rigidbody neck;
    private float previousMass;
    private float totalMass;

    public override float getPreviousTotalMass() {
        return previousMass;
    }

    public override float getTotalMass() {
        return totalMass;
    }

    public override void computeTotalMass() {
        // The shift must happen before the sum. Example: totals of 12 and then 11 on two calls
        // give previousMass 0 and totalMass 12 after the first call, then previousMass 12 and
        // totalMass 11 after the second. Every field must be assigned, or reading its mass throws.
        previousMass = totalMass;
        totalMass = ass.mass
            + lowerSpine.mass
            + upperSpine.mass
            + leg1A.mass
            + leg1B.mass
            + leg1C.mass
            + leg2A.mass
            + leg2B.mass
            + leg2C.mass
            + leg3A.mass
            + leg3B.mass
            + leg3C.mass
            + leg4A.mass
            + leg4B.mass
            + leg4C.mass
            + leg5A.mass
            + leg5B.mass
            + leg5C.mass
            + leg6A.mass
            + leg6B.mass
            + leg6C.mass
            + leftArm1.mass
            + leftArm2.mass
            + leftArm3.mass
            + rightArm1.mass
            + rightArm2.mass
            + rightArm3.mass
            + neck.mass;
    }

    // map of all rigidbodies of this animal
    public override void initRigidBodiesMap() {
        // Each call replaces any earlier map with a fresh one, then adds the same 28 bodies in the
        // order of the mass sum.
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(ass);
        rigidBodies.add(lowerSpine);
        rigidBodies.add(upperSpine);
        rigidBodies.add(leg1A);
        rigidBodies.add(leg1B);
        rigidBodies.add(leg1C);
        rigidBodies.add(leg2A);
        rigidBodies.add(leg2B);
        rigidBodies.add(leg2C);
        rigidBodies.add(leg3A);
        rigidBodies.add(leg3B);
        rigidBodies.add(leg3C);
        rigidBodies.add(leg4A);
        rigidBodies.add(leg4B);
        rigidBodies.add(leg4C);
        rigidBodies.add(leg5A);
        rigidBodies.add(leg5B);
        rigidBodies.add(leg5C);
        rigidBodies.add(leg6A);
        rigidBodies.add(leg6B);
        rigidBodies.add(leg6C);
        rigidBodies.add(leftArm1);
        rigidBodies.add(leftArm2);
        rigidBodies.add(leftArm3);
        rigidBodies.add(rightArm1);
        rigidBodies.add(rightArm2);
        rigidBodies.add(rightArm3);
        rigidBodies.add(neck);
    }
}
