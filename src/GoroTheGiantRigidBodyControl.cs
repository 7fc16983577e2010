/*
 * Holds the giant's seventeen body-part Rigidbodies for its rigid-body base class and registers
 * them in a RigidBodyMap. It keeps a running mass total along with the total from the previous
 * computation. On death the damage processor rewrites the part masses and then calls
 * computeTotalMass, so both totals are refreshed together.
 */
using UnityEngine;

public class GoroTheGiantRigidBodyControl : IAnimalRigidBodyControl {
    public Rigidbody lowerSpineRigidBody;
    public Rigidbody upperSpineRigidBody;
    public Rigidbody headRigidBody;

    public Rigidbody tibiaRRigidBody;
    public Rigidbody fibulaRRigidBody;
    public Rigidbody footRRigidBody;

    public Rigidbody tibiaLRigidBody;
    public Rigidbody fibulaLRigidBody;
    public Rigidbody footLRigidBody;

    public Rigidbody upperArmRRigidBody;
    public Rigidbody lowerArmRRigidBody;
    public Rigidbody handRRigidBody;
    public Rigidbody fingersRRigidBody;

    public Rigidbody upperArmLRigidBody;
    public Rigidbody lowerArmLRigidBody;
    public Rigidbody handLRigidBody;
    public Rigidbody fingersLRigidBody;


    /// <summary>
    /// Both totals start at 0 and change only in computeTotalMass. Before the first call both
    /// getters return 0, and after it the previous total is still 0.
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
    /// Shifts the current total into previousMass before summing, so the previous value always
    /// trails by one call. Destroyed Rigidbodies compare equal to null and are left out. After the
    /// death masses are set, the sum is 17.2 if all seventeen bodies remain, and 13.2 without the
    /// head.
    /// </summary>
    public override void computeTotalMass() {
        previousMass = totalMass;
        totalMass = 0f;

        if(lowerSpineRigidBody != null) {
            totalMass += lowerSpineRigidBody.mass;
        }

        if(upperSpineRigidBody != null) {
            totalMass += upperSpineRigidBody.mass;
        }

        if(headRigidBody != null) {
            totalMass += headRigidBody.mass;
        }

        if(tibiaRRigidBody != null) {
            totalMass += tibiaRRigidBody.mass;
        }

        if(fibulaRRigidBody != null) {
            totalMass += fibulaRRigidBody.mass;
        }

        if(footRRigidBody != null) {
            totalMass += footRRigidBody.mass;
        }

        if(tibiaLRigidBody != null) {
            totalMass += tibiaLRigidBody.mass;
        }

        if(fibulaLRigidBody != null) {
            totalMass += fibulaLRigidBody.mass;
        }

        if(footLRigidBody != null) {
            totalMass += footLRigidBody.mass;
        }

        if(upperArmRRigidBody != null) {
            totalMass += upperArmRRigidBody.mass;
        }

        if(lowerArmRRigidBody != null) {
            totalMass += lowerArmRRigidBody.mass;
        }

        if(handRRigidBody != null) {
            totalMass += handRRigidBody.mass;
        }

        if(fingersRRigidBody != null) {
            totalMass += fingersRRigidBody.mass;
        }

        if(upperArmLRigidBody != null) {
            totalMass += upperArmLRigidBody.mass;
        }

        if(lowerArmLRigidBody != null) {
            totalMass += lowerArmLRigidBody.mass;
        }

        if(handLRigidBody != null) {
            totalMass += handLRigidBody.mass;
        }

        if(fingersLRigidBody != null) {
            totalMass += fingersLRigidBody.mass;
        }
    }

    /// <summary>
    /// Creates a new map on each call and adds the bodies in a fixed order: spine and head, right
    /// leg, left leg, right arm, left arm.
    /// </summary>
    public override void initRigidBodiesMap() {
        rigidBodies = new RigidBodyMap();

        rigidBodies.add(lowerSpineRigidBody);
        rigidBodies.add(upperSpineRigidBody);
        rigidBodies.add(headRigidBody);

        rigidBodies.add(tibiaRRigidBody);
        rigidBodies.add(fibulaRRigidBody);
        rigidBodies.add(footRRigidBody);

        rigidBodies.add(tibiaLRigidBody);
        rigidBodies.add(fibulaLRigidBody);
        rigidBodies.add(footLRigidBody);

        rigidBodies.add(upperArmRRigidBody);
        rigidBodies.add(lowerArmRRigidBody);
        rigidBodies.add(handRRigidBody);
        rigidBodies.add(fingersRRigidBody);

        rigidBodies.add(upperArmLRigidBody);
        rigidBodies.add(lowerArmLRigidBody);
        rigidBodies.add(handLRigidBody);
        rigidBodies.add(fingersLRigidBody);
    }

}
