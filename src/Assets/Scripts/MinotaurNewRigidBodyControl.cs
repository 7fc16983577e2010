/*
 * Gives the physics code access to the minotaur's seventeen limb rigidbodies, both as a registry
 * map and as a summed mass. computeTotalMass moves the last total into previousMass before summing
 * again. Comparing getTotalMass with getPreviousTotalMass therefore shows how the mass changed
 * between two calls. initRigidBodiesMap replaces the inherited rigidBodies map with a fresh one
 * holding the same bodies in the same order.
 */
using UnityEngine;

public class MinotaurNewRigidBodyControl : IAnimalRigidBodyControl {

    /// <summary>
    /// Every field must be assigned before either computeTotalMass or initRigidBodiesMap runs,
    /// since both read them all without checks. The lower spine has a body here but no joint in the
    /// strength and angle-copy classes.
    /// </summary>
    public Rigidbody tibiaLRigidBody, fibulaLRigidBody, footLRigidBody, footL2RigidBody, tibiaRRigidBody, fibulaRRigidBody,
        footRRigidBody, footR2RigidBody, lowerSpineRigidBody, upperSpineRigidBody, upperArmLRigidBody, lowerArmLRigidBody,
        palmLRigidBody, upperArmRRigidBody, lowerArmRRigidBody, palmRRigidBody, neckRigidBody;

    float previousMass;
    float totalMass;

    public override float getPreviousTotalMass() {
        return previousMass;
    }

    public override float getTotalMass() {
        return totalMass;
    }

    /// <summary>
    /// Before the first call both values are zero; after it, previousMass is still zero and
    /// totalMass holds the sum.
    /// </summary>
    public override void computeTotalMass() {
        previousMass = totalMass;
        totalMass = 0;

        totalMass += tibiaLRigidBody.mass;
        totalMass += fibulaLRigidBody.mass;
        totalMass += footLRigidBody.mass;
        totalMass += footL2RigidBody.mass;
        totalMass += tibiaRRigidBody.mass;
        totalMass += fibulaRRigidBody.mass;
        totalMass += footRRigidBody.mass;
        totalMass += footR2RigidBody.mass;

        totalMass += lowerSpineRigidBody.mass;
        totalMass += upperSpineRigidBody.mass;

        totalMass += upperArmLRigidBody.mass;
        totalMass += lowerArmLRigidBody.mass;
        totalMass += palmLRigidBody.mass;

        totalMass += upperArmRRigidBody.mass;
        totalMass += lowerArmRRigidBody.mass;
        totalMass += palmRRigidBody.mass;

        totalMass += neckRigidBody.mass;
    }

    /// <summary>
    /// Builds a new map on each call, so a second call discards the earlier contents instead of
    /// adding duplicates.
    /// </summary>
    public override void initRigidBodiesMap() {
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(tibiaLRigidBody);
        rigidBodies.add(fibulaLRigidBody);
        rigidBodies.add(footLRigidBody);
        rigidBodies.add(footL2RigidBody);
        rigidBodies.add(tibiaRRigidBody);
        rigidBodies.add(fibulaRRigidBody);
        rigidBodies.add(footRRigidBody);
        rigidBodies.add(footR2RigidBody);

        rigidBodies.add(lowerSpineRigidBody);
        rigidBodies.add(upperSpineRigidBody);

        rigidBodies.add(upperArmLRigidBody);
        rigidBodies.add(lowerArmLRigidBody);
        rigidBodies.add(palmLRigidBody);

        rigidBodies.add(upperArmRRigidBody);
        rigidBodies.add(lowerArmRRigidBody);
        rigidBodies.add(palmRRigidBody);

        rigidBodies.add(neckRigidBody);
    }

}
