/*
 * Models the body as one rigid body, rigidBodyForExplosionForce, whose mass serves as both the
 * current and the previous total, so computeTotalMass has nothing to do.
 */
using UnityEngine;

public class ABoxRigidBodyControl : IAnimalRigidBodyControl {

	public override void computeTotalMass () {
	}

	public override float getPreviousTotalMass () {
		return this.rigidBodyForExplosionForce.mass;
	}
	
	public override float getTotalMass () {
		return this.rigidBodyForExplosionForce.mass;
	}

	public override void initRigidBodiesMap () {
		this.rigidBodies = new RigidBodyMap();
		this.rigidBodies.add(this.rigidBodyForExplosionForce);
	}
}
