/*
 * Holds the seventeen body-part rigidbodies, which are the jointed parts plus the lower spine. It
 * sums their masses into a cached total and registers them in the inherited RigidBodyMap. The
 * getters return only cached values, so they stay at zero until computeTotalMass has run.
 */
using UnityEngine;

public class DunkallRigidBodyControl : IAnimalRigidBodyControl {
    public Rigidbody tibiaLRigidBody;
    public Rigidbody fibulaLRigidBody;
    public Rigidbody footLRigidBody;
    public Rigidbody tibiaRRigidBody;
    public Rigidbody fibulaRRigidBody;
    public Rigidbody footRRigidBody;
    public Rigidbody lowerSpineRigidBody;
    public Rigidbody upperSpineRigidBody;
    public Rigidbody upperArmLRigidBody;
    public Rigidbody lowerArmLRigidBody;
    public Rigidbody handLRigidBody;
    public Rigidbody fingersLRigidBody;
    public Rigidbody upperArmRRigidBody;
    public Rigidbody lowerArmRRigidBody;
    public Rigidbody handRRigidBody;
    public Rigidbody fingersRRigidBody;
    public Rigidbody headRigidBody;
    /// <summary>
    /// Both start at zero; computeTotalMass is the only place that writes them.
    /// </summary>
    private float previousMass;
    private float totalMass;

    public override float getPreviousTotalMass() {
        return previousMass;
    }

    public override float getTotalMass() {
        return totalMass;
    }

    /// <summary>
    /// The old total moves into previousMass before the new sum, so callers can compare consecutive
    /// results. For example, if the total was 100 and one part's mass grows by 5, the next call
    /// leaves previous at 100 and total at 105. On the first call previous is 0.
    /// </summary>
    public override void computeTotalMass() {
        previousMass = totalMass;
        totalMass = 0;
        totalMass += tibiaLRigidBody.mass;
        totalMass += fibulaLRigidBody.mass;
        totalMass += footLRigidBody.mass;
        totalMass += tibiaRRigidBody.mass;
        totalMass += fibulaRRigidBody.mass;
        totalMass += footRRigidBody.mass;
        totalMass += lowerSpineRigidBody.mass;
        totalMass += upperSpineRigidBody.mass;
        totalMass += upperArmLRigidBody.mass;
        totalMass += lowerArmLRigidBody.mass;
        totalMass += handLRigidBody.mass;
        totalMass += fingersLRigidBody.mass;
        totalMass += upperArmRRigidBody.mass;
        totalMass += lowerArmRRigidBody.mass;
        totalMass += handRRigidBody.mass;
        totalMass += fingersRRigidBody.mass;
        totalMass += headRigidBody.mass;
    }

    /// <summary>
    /// Creates a new map on each call and adds the bodies in a fixed order, legs, then spines, then
    /// arms, then head.
    /// </summary>
    public override void initRigidBodiesMap() {
        rigidBodies = new RigidBodyMap();
        rigidBodies.add(tibiaLRigidBody);
        rigidBodies.add(fibulaLRigidBody);
        rigidBodies.add(footLRigidBody);
        rigidBodies.add(tibiaRRigidBody);
        rigidBodies.add(fibulaRRigidBody);
        rigidBodies.add(footRRigidBody);
        rigidBodies.add(lowerSpineRigidBody);
        rigidBodies.add(upperSpineRigidBody);
        rigidBodies.add(upperArmLRigidBody);
        rigidBodies.add(lowerArmLRigidBody);
        rigidBodies.add(handLRigidBody);
        rigidBodies.add(fingersLRigidBody);
        rigidBodies.add(upperArmRRigidBody);
        rigidBodies.add(lowerArmRRigidBody);
        rigidBodies.add(handRRigidBody);
        rigidBodies.add(fingersRRigidBody);
        rigidBodies.add(headRigidBody);
    }
}
