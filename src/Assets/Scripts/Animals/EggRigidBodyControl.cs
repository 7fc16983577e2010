/*
 * Reports a fixed total mass of 500 for both current and previous, so computeTotalMass has nothing
 * to do, and registers an empty rigidbody map.
 */
using UnityEngine;

public class EggRigidBodyControl : IAnimalRigidBodyControl {
    public override float getPreviousTotalMass() {
        return 500f;
    }

    public override float getTotalMass() {
        return 500f;
    }

    public override void computeTotalMass() {
    }

    public override void initRigidBodiesMap() {
        rigidBodies = new RigidBodyMap();
    }
}
