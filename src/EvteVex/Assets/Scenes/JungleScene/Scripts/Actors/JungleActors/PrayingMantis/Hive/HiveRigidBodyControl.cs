/*
 * Reports a fixed 500 as both the current and previous total mass, keeps an empty rigid body map,
 * and never recomputes mass.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HiveRigidBodyControl : IAnimalRigidBodyControl
{
    public override float getPreviousTotalMass() {
        return 500;
    }

    public override float getTotalMass() {
        return 500;
    }

    public override void computeTotalMass() {

    }

    public override void initRigidBodiesMap() {
        rigidBodies = new RigidBodyMap();
    }
}
