/*
 * Tracks the summed mass of nine named rigidbodies and registers the same nine in a RigidBodyMap.
 * computeTotalMass moves the current total into previousMass before summing again, so previousMass
 * reads 0 until the second call. After the death-time mass change in TheropodBaseDamageProcessor,
 * the total is 2 + 6 × 0.3 + 2 × 1 = 5.8.
 */
using UnityEngine;

public class TheropodBaseRigidBodyControl: IAnimalRigidBodyControl {

    public Rigidbody backSpineRigidBody;
    public Rigidbody tibiaLRigidBody;
    public Rigidbody fibulaLRigidBody;
    public Rigidbody footL1RigidBody;
    public Rigidbody footL2RigidBody;
    public Rigidbody tibiaRRigidBody;
    public Rigidbody fibulaRRigidBody;
    public Rigidbody footR1RigidBody;
    public Rigidbody footR2RigidBody;

    private float previousMass;
    private float totalMass;

    public override float getPreviousTotalMass() {
        return this.previousMass;
    }

    public override float getTotalMass() {
        return this.totalMass;
    }

    public override void computeTotalMass() {
        this.previousMass = this.totalMass;
        this.totalMass = 0;
        this.totalMass += this.backSpineRigidBody.mass;
        this.totalMass += this.tibiaLRigidBody.mass;
        this.totalMass += this.fibulaLRigidBody.mass;
        this.totalMass += this.footL1RigidBody.mass;
        this.totalMass += this.footL2RigidBody.mass;
        this.totalMass += this.tibiaRRigidBody.mass;
        this.totalMass += this.fibulaRRigidBody.mass;
        this.totalMass += this.footR1RigidBody.mass;
        this.totalMass += this.footR2RigidBody.mass;
    }

    public override void initRigidBodiesMap() {
        // Replaces any earlier map and then adds the bodies in a fixed order, spine first.
        this.rigidBodies = new RigidBodyMap();
        this.rigidBodies.add(this.backSpineRigidBody);
        this.rigidBodies.add(this.tibiaLRigidBody);
        this.rigidBodies.add(this.fibulaLRigidBody);
        this.rigidBodies.add(this.footL1RigidBody);
        this.rigidBodies.add(this.footL2RigidBody);
        this.rigidBodies.add(this.tibiaRRigidBody);
        this.rigidBodies.add(this.fibulaRRigidBody);
        this.rigidBodies.add(this.footR1RigidBody);
        this.rigidBodies.add(this.footR2RigidBody);
    }

}
